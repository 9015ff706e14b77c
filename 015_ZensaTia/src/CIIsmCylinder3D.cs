/*
 * Wraps a cylinder surface from the Bentley ISM 5.0 API so it can be used through this namespace's
 * surface and geometry interfaces. Each member forwards to the one stored API object. Point, curve
 * and coordinate-system arguments are unwrapped with GetInterface. Returned points, surfaces and
 * coordinate systems get new wrappers, and null is passed through as null.
 */
using System;

namespace ZensaTia
{
    using WellaNor;
    [System.Runtime.InteropServices.ComVisible(false)] 
    public class CIIsmCylinder3D : ITypeCast, IIsmCylinder3D
    {
        /// <summary>
        /// Set only by the constructor; all GetInterface members and GetOriginalObject return this
        /// same reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D mIIsmCylinder3D;

        public CIIsmCylinder3D(Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D IIsmCylinder3D)
        {
            this.mIIsmCylinder3D = IIsmCylinder3D;
        }

        #region IIsmCylinder3D Members

        IIsmCoordinateSystem3D IIsmCylinder3D.CoordinateSystem
        {
            // Each non-null read produces a new CIIsmCoordinateSystem3D, and the null test and the
            // wrapped value come from two separate reads.
            get { return mIIsmCylinder3D.CoordinateSystem == null? null : new CIIsmCoordinateSystem3D(mIIsmCylinder3D.CoordinateSystem); }
        }

        public double Radius
        {
            get { return mIIsmCylinder3D.Radius; }
        }

        #endregion

        #region IIsmSurface3D Members

        IsmSurface3DType IIsmSurface3D.SurfaceType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).SurfaceType; }
        }

        public bool IsPlanar
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).IsPlanar; }
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        public Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D GetInterface()
        {
            return this.mIIsmCylinder3D;
        }

        /// <summary>
        /// These surface queries unwrap the point with GetInterface, so it must not be null, and
        /// they store the API result in a local so the API is called once before the null test.
        /// </summary>
        IIsmPoint3D IIsmSurface3D.ClosestPoint(IIsmPoint3D point)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).ClosestPoint(point.GetInterface());
            return result == null? null : new CIIsmPoint3D(result);
        }

        IIsmPoint3D IIsmSurface3D.NormalVectorAt(IIsmPoint3D point)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).NormalVectorAt(point.GetInterface());
            return result == null? null : new CIIsmPoint3D(result);
        }

        bool IIsmSurface3D.IsPointOnSurface(IIsmPoint3D point, double tolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).IsPointOnSurface(point.GetInterface(), tolerance);
        }

        bool IIsmSurface3D.IsCurveOnSurface(IIsmCurve3D curve, double tolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).IsCurveOnSurface(curve.GetInterface(), tolerance);
        }

        /// <summary>
        /// Results are wrapped in the general CIIsmSurface3D class, not CIIsmCylinder3D, so the
        /// returned object is of that class even when the API returns a cylinder.
        /// </summary>
        IIsmSurface3D IIsmSurface3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).Offset(distance.GetInterface());
            return result == null? null : new CIIsmSurface3D(result);
        }

        IIsmSurface3D IIsmSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return result == null? null : new CIIsmSurface3D(result);
        }

        IIsmSurface3D IIsmSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmCylinder3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return result == null? null : new CIIsmSurface3D(result);
        }

        #endregion

        #region IIsmGeometric Members

        /// <summary>
        /// An explicit three-argument overload under IIsmGeometric; it does not override
        /// object.Equals or GetHashCode, and other is unwrapped, so it must not be null.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmCylinder3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        #endregion

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmSurface3D IIsmSurface3D.GetInterface()
        {
            return this.mIIsmCylinder3D;
        }

        /// <summary>
        /// The IIsmGeometric3D accessor also returns the cylinder reference, typed for that
        /// interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return this.mIIsmCylinder3D;
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return this.mIIsmCylinder3D;
        }

        #region ITypeCast Members

        [System.Runtime.InteropServices.ComVisible(false)] 
        public object GetOriginalObject()
        {
            return this.mIIsmCylinder3D;
        }

        #endregion
    }
}
