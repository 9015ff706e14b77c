/*
 * Exposes nullable properties of an IIsmCartesianGridLine through WellaNor nullable interfaces,
 * with one wrapper class per property. Coordinate and the effective extents are declared on the
 * grid line itself, while the bubble and IsMajor members are reached by casting to its
 * IIsmGridLine view. The Coordinate, bubble and IsMajor wrappers forward writes and map Clear to
 * null. The two effective-extent wrappers are read-only and throw on set and on Clear. Every read
 * goes to the live grid line, and Value throws a plain Exception when the property is null.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia {
    /// <summary>
    /// Writable wrapper for the grid line's Coordinate.
    /// </summary>
    internal class CIIsmCartesianGridLine_Coordinate : INullableDouble {
    
        /// <summary>
        /// Held by reference, so another wrapper built over the same grid line works on the same
        /// object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_Coordinate(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // A coordinate of 0.0 passes the check and is returned; null takes the throwing
                // branch.
                if (this.mOriginal.Coordinate.HasValue) {
                    return this.mOriginal.Coordinate.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // The coordinate is forwarded as given, with no check against the effective
                // extents.
                this.mOriginal.Coordinate = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.Coordinate.HasValue;
            }
        }
        
        public  void Clear() {
            // Writes null to Coordinate, after which Value takes its throwing branch if the line
            // reports no value.
            this.mOriginal.Coordinate = null;
        }
    }

    /// <summary>
    /// Read-only wrapper for EffectiveMaximumExtent: reads pass through, while set and Clear throw.
    /// </summary>
    internal class CIIsmCartesianGridLine_EffectiveMaximumExtent : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_EffectiveMaximumExtent(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (this.mOriginal.EffectiveMaximumExtent.HasValue) {
                    return this.mOriginal.EffectiveMaximumExtent.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // Any write throws, whatever the value.
                throw new Exception("It's readonly");
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.EffectiveMaximumExtent.HasValue;
            }
        }
        
        public  void Clear() {
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Read-only counterpart for EffectiveMinimumExtent. Nothing here relates it to the maximum or
    /// checks their order.
    /// </summary>
    internal class CIIsmCartesianGridLine_EffectiveMinimumExtent : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_EffectiveMinimumExtent(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (this.mOriginal.EffectiveMinimumExtent.HasValue) {
                    return this.mOriginal.EffectiveMinimumExtent.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                throw new Exception("It's readonly");
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.EffectiveMinimumExtent.HasValue;
            }
        }
        
        public  void Clear() {
            // Clear is refused in the same way as the setter.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Writable bool wrapper for EndBubble, reached through IIsmGridLine.
    /// </summary>
    internal class CIIsmCartesianGridLine_EndBubble : INullableBool {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_EndBubble(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  bool Value {
            get {
                // The cast to IIsmGridLine is repeated on each access, once for the check and once
                // for the read.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubble.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubble.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubble = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubble.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubble = null;
        }
    }

    /// <summary>
    /// Writable double wrapper for EndBubbleOffset through IIsmGridLine. It is independent of the
    /// EndBubble flag here, so an offset can be set whether the flag is true, false or null.
    /// </summary>
    internal class CIIsmCartesianGridLine_EndBubbleOffset : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_EndBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubbleOffset.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubbleOffset.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubbleOffset = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubbleOffset.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).EndBubbleOffset = null;
        }
    }

    /// <summary>
    /// Writable bool wrapper for IsMajor, reached through IIsmGridLine.
    /// </summary>
    internal class CIIsmCartesianGridLine_IsMajor : INullableBool {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        
        public CIIsmCartesianGridLine_IsMajor(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  bool Value {
            get {
                // The property has three states: true, false or null. Only null throws, so false
                // does not mean unset.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).IsMajor.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).IsMajor.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).IsMajor = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).IsMajor.HasValue;
            }
        }
        
        /// <summary>
        /// Writes null to IsMajor through IIsmGridLine.
        /// </summary>
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)(this.mOriginal)).IsMajor = null;
        }
    }
}
