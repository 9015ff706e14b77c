/*
 * Wraps three nullable properties of an IIsmBuiltUpSectionComponent (a mirror flag, a placement
 * point and a rotation) in WellaNor nullable interfaces. Each wrapper forwards reads, writes and
 * Clear to the component it was built with and caches nothing, so it always shows the component's
 * current value. Value throws a plain Exception when the property is null, so callers check
 * HasValue first.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia {
    /// <summary>
    /// Writable bool wrapper: false is a stored value, distinct from null, which only Clear
    /// produces here.
    /// </summary>
    internal class CIIsmBuiltUpSectionComponent_MirrorShapeAboutYAxis : INullableBool {
    
        /// <summary>
        /// The component that every call goes to. A null here fails on first member access, not at
        /// construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent mOriginal;
        
        public CIIsmBuiltUpSectionComponent_MirrorShapeAboutYAxis(Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  bool Value {
            get {
                if (this.mOriginal.MirrorShapeAboutYAxis.HasValue) {
                    return this.mOriginal.MirrorShapeAboutYAxis.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                this.mOriginal.MirrorShapeAboutYAxis = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.MirrorShapeAboutYAxis.HasValue;
            }
        }
        
        public  void Clear() {
            this.mOriginal.MirrorShapeAboutYAxis = null;
        }
    }

    internal class CIIsmBuiltUpSectionComponent_PlacementPoint : INullableIsmSectionPlacementPoint {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent mOriginal;
        
        public CIIsmBuiltUpSectionComponent_PlacementPoint(Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  IsmSectionPlacementPoint Value {
            get {
                if (this.mOriginal.PlacementPoint.HasValue) {
                    // Returns the IsmSectionPlacementPoint as stored on the component.
                    return this.mOriginal.PlacementPoint.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                this.mOriginal.PlacementPoint = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.PlacementPoint.HasValue;
            }
        }
        
        public  void Clear() {
            this.mOriginal.PlacementPoint = null;
        }
    }

    internal class CIIsmBuiltUpSectionComponent_Rotation : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent mOriginal;
        
        public CIIsmBuiltUpSectionComponent_Rotation(Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // A rotation of 0.0 is a real value and is returned. Only null throws.
                if (this.mOriginal.Rotation.HasValue) {
                    return this.mOriginal.Rotation.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // The double is forwarded with no range check or normalisation, so 450 is passed
                // on as 450.
                this.mOriginal.Rotation = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.Rotation.HasValue;
            }
        }
        
        public  void Clear() {
            // Writes null to the rotation, the state that makes Value throw.
            this.mOriginal.Rotation = null;
        }
    }
}
