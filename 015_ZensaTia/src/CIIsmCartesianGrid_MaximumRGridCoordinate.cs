/*
 * Exposes the minimum and maximum R and S grid coordinates of an IIsmCartesianGrid as read-only
 * WellaNor nullable doubles. Each wrapper reads its property from the live grid on every access,
 * so the result follows any later change to the grid. Value throws a plain Exception when the
 * property is null. Every setter and Clear also throws, so these wrappers read the bounds but
 * never change them.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia {
    /// <summary>
    /// Read-only wrapper for MaximumRGridCoordinate.
    /// </summary>
    internal class CIIsmCartesianGrid_MaximumRGridCoordinate : INullableDouble {
    
        /// <summary>
        /// The grid being read. A null passed in fails on first access, not at construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid mOriginal;
        
        public CIIsmCartesianGrid_MaximumRGridCoordinate(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // For a maximum of 30.0 the check passes and 30.0 is returned; null takes the
                // throwing branch.
                if (this.mOriginal.MaximumRGridCoordinate.HasValue) {
                    return this.mOriginal.MaximumRGridCoordinate.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // Writes are refused regardless of the value.
                throw new Exception("It's readonly");
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.MaximumRGridCoordinate.HasValue;
            }
        }
        
        public  void Clear() {
            throw new Exception("It's readonly");
        }
    }

    internal class CIIsmCartesianGrid_MaximumSGridCoordinate : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid mOriginal;
        
        public CIIsmCartesianGrid_MaximumSGridCoordinate(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (this.mOriginal.MaximumSGridCoordinate.HasValue) {
                    return this.mOriginal.MaximumSGridCoordinate.Value;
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
                return this.mOriginal.MaximumSGridCoordinate.HasValue;
            }
        }
        
        public  void Clear() {
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Minimum counterpart on the R axis. Nothing here compares it with the maximum.
    /// </summary>
    internal class CIIsmCartesianGrid_MinimumRGridCoordinate : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid mOriginal;
        
        public CIIsmCartesianGrid_MinimumRGridCoordinate(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (this.mOriginal.MinimumRGridCoordinate.HasValue) {
                    return this.mOriginal.MinimumRGridCoordinate.Value;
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
                return this.mOriginal.MinimumRGridCoordinate.HasValue;
            }
        }
        
        public  void Clear() {
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// S-axis minimum, following the same read-only pattern.
    /// </summary>
    internal class CIIsmCartesianGrid_MinimumSGridCoordinate : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid mOriginal;
        
        public CIIsmCartesianGrid_MinimumSGridCoordinate(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (this.mOriginal.MinimumSGridCoordinate.HasValue) {
                    return this.mOriginal.MinimumSGridCoordinate.Value;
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
                return this.mOriginal.MinimumSGridCoordinate.HasValue;
            }
        }
        
        public  void Clear() {
            // Clear throws too, so a bound cannot be unset through this wrapper.
            throw new Exception("It's readonly");
        }
    }
}
