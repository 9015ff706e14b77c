namespace ZensaTia {
    using System;
    using ZensaTia;
    using WellaNor;
    
    
    /// <summary>
    /// <p><para>
    /// A composite class that combines a plane 3D with curves to show the boundaries on the surface of
    /// that plane.
    /// </para></p>
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmTrimmedSurface3D : ITypeCast, IIsmTrimmedSurface3D, IIsmGeometric3D, IIsmGeometric {
        
        /// <summary>
        /// The wrapped library surface; every member forwards to it and the stored reference is
        /// never replaced.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D mIIsmTrimmedSurface3D;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CIIsmTrimmedSurface3D(Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D IIsmTrimmedSurface3D) {
            this.mIIsmTrimmedSurface3D = IIsmTrimmedSurface3D;
        }
        
        IIsmSurface3D IIsmTrimmedSurface3D.Surface {
            get {
                // Null passes through, so a trimmed surface without an underlying surface gives
                // null, not a wrapper.
                if ((this.mIIsmTrimmedSurface3D.Surface == null)) {
                    return null;
                }
                else {
                    return new CIIsmSurface3D(this.mIIsmTrimmedSurface3D.Surface);
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The curves that form the perimeter or &lt;I&gt;trimmings&lt;/I&gt; of the surface forming
        /// this trimmed surface.  The first curve acts as an external perimeter, and
        /// all additional curves are &lt;I&gt;holes&lt;/I&gt; on this surface.  If the first curve is
        /// not planar, only the triangulation derived from the first planar contained in
        /// the first curve will be used for trimming and the remaining parts will be
        /// discarded.
        /// </para></p>
        /// </summary>
        IIsmCurve3D_Array IIsmTrimmedSurface3D.Boundaries {
            get {
                // The array is read twice, once for the test and once for wrapping; the first
                // element is the outer perimeter, the rest are holes.
                if ((this.mIIsmTrimmedSurface3D.Boundaries == null)) {
                    return null;
                }
                else {
                    return new CIIsmCurve3D_Array(this.mIIsmTrimmedSurface3D.Boundaries);
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D GetInterface() {
            return mIIsmTrimmedSurface3D;
        }
        
        /// <summary>
        /// <p><para>
        /// Returns a copy of this object, with any 3D positional data instead having values
        /// such that they are positioned in the local coordinate system.   May return self if
        /// copy operation is unsupported (such as on analysis results).
        /// If this object is a curve (or planar shape) that has a surface, the values returned
        /// will be in the local coordinate system of the curve (or planar shape), and not the surface.
        /// </para></p>
        /// <returns>
        /// copied object
        /// </returns>
        IIsmTrimmedSurface3D IIsmTrimmedSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            // coordinateSystem is unwrapped without a null check, so null throws here.
            Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result = this.mIIsmTrimmedSurface3D.InLocalCoordinates(coordinateSystem.GetInterface());
            // The library may return this same object when copying is unsupported; it is still
            // wrapped anew, so wrapper identity does not show whether a copy was made.
            if ((result == null)) {
                return null;
            }
            else {
                return new CIIsmTrimmedSurface3D(result);
            }
        }
        
        /// <summary>
        /// <p><para>
        /// Returns a copy of this object, with any 3D positional data instead having values
        /// such that they are positioned based on the global coordinate system.   May return self if
        /// copy operation is unsupported (such as on analysis results).
        /// </para></p>
        /// </summary>
        /// <returns>
        /// copied object
        /// </returns>
        IIsmTrimmedSurface3D IIsmTrimmedSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result = this.mIIsmTrimmedSurface3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if ((result == null)) {
                return null;
            }
            else {
                return new CIIsmTrimmedSurface3D(result);
            }
        }
        
        /// <summary>
        /// Both overloads unwrap every argument unguarded; null inputs throw in the wrapper.
        /// </summary>
        IIsmTrimmedSurface3D IIsmTrimmedSurface3D.CreateOpeningLocation(IIsmCurve3D openingBoundary) {
            Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result = this.mIIsmTrimmedSurface3D.CreateOpeningLocation(openingBoundary.GetInterface());
            if ((result == null)) {
                return null;
            }
            else {
                return new CIIsmTrimmedSurface3D(result);
            }
        }
        
        IIsmTrimmedSurface3D IIsmTrimmedSurface3D.CreateOpeningLocation(IIsmCurve3D openingBoundary, IIsmPoint3D projectionDirection) {
            Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result = this.mIIsmTrimmedSurface3D.CreateOpeningLocation(openingBoundary.GetInterface(), projectionDirection.GetInterface());
            if ((result == null)) {
                return null;
            }
            else {
                return new CIIsmTrimmedSurface3D(result);
            }
        }
        
        /// <summary>
        /// <p><para>
        /// Returns true if the two objects are equivalent to the precision described by
        /// the tolerance used, or false if not.  Because some of the underlying implementations
        /// differ between objects, values will be compared to the lower precision.  All numerics in
        /// all objects are double precision.
        /// </para></p>
        /// </summary>
        /// <param name="other">
        /// <p><para>
        /// The other object to compare with.  Will not cast to an IIsmGeometricObject.
        /// </para></p>
        /// </param>
        /// <param name="proportionalTolerance">
        /// <p><para>
        /// How close each of the values of this object needs to be to the other object to
        /// be considered equivalent.
        /// </para></p>
        /// </param>
        /// <param name="absoluteTolerance">
        /// <p><para>
        /// How close each of the values of this object needs to be to the other object to
        /// be considered equivalent.  This is unit-specific, a distance of 0.0001 for a value
        /// measured in centimeters is not necessarily close.  You can use MKS to get values
        /// that are known to be in meters, and have an absoluteTolerance of 0.0001m.
        /// </para></p>
        /// </param>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
            // other is unwrapped as IIsmGeometric; a null other throws before the tolerances are
            // used.
            return this.mIIsmTrimmedSurface3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        
        #region ITypeCast
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface() {
            return mIIsmTrimmedSurface3D;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface() {
            return mIIsmTrimmedSurface3D;
        }
        
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            return mIIsmTrimmedSurface3D;
        }
        #endregion

    }
}
