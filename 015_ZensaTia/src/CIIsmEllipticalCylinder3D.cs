using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	/// <summary>
	/// COM wrapper for .NET object: Bentley_Structural_Ism_Api_5_0.IIsmEllipticalCylinder3D.
	/// </summary>
    [ComVisible(false)]
    public class CIIsmEllipticalCylinder3D : ITypeCast, IIsmEllipticalCylinder3D
    {
        /// <summary>
        /// Holds the wrapped surface. Every member reads from or forwards to it, and no member
        /// reassigns it after construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D mIIsmEllipticalCylinder3D;
         /// <summary>
          /// Initialize an instance of CIIsmEllipticalCylinder3D.
        /// Typically you should wrap each .NET object just once.  Don't create a lot of wraps
        /// if you can help it.
          /// </summary>
        public CIIsmEllipticalCylinder3D(Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D IIsmEllipticalCylinder3D)
        {
            // No null check is made here, so a null argument only fails later, on the first member
            // that reads through it.
            mIIsmEllipticalCylinder3D = IIsmEllipticalCylinder3D;
        }
        /// <summary>
        /// A fresh wrapper is built on every read, so two reads give different wrapper instances
        /// around the same coordinate system, and reference comparison of the results is never
        /// true.
        /// </summary>
        IIsmCoordinateSystem3D IIsmEllipticalCylinder3D.CoordinateSystem
        {get{return mIIsmEllipticalCylinder3D.CoordinateSystem == null ? null : new CIIsmCoordinateSystem3D(mIIsmEllipticalCylinder3D.CoordinateSystem);}}
        public  double  RAxisRadius{get{return mIIsmEllipticalCylinder3D.RAxisRadius;}}
        public  double  SAxisRadius{get{return mIIsmEllipticalCylinder3D.SAxisRadius;}}
        IsmSurface3DType IIsmSurface3D.SurfaceType{get{return mIIsmEllipticalCylinder3D.SurfaceType;}}
        public bool IsPlanar{get{return mIIsmEllipticalCylinder3D.IsPlanar;}}
        /// <summary>
        /// Get the original .NET object out of the wraps we created on top of it.
        /// Extreme care should be exercised if you are going to go outside of our COM API and do
        /// something directly to the original .NET object.  For example, directly changing a property
        /// of a .NET object won't inform any of our COM event handlers of the property change.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D GetInterface()
        {
            return mIIsmEllipticalCylinder3D;
        }
        /// <summary>
        /// The argument is unwrapped with GetInterface before the call, so a null point throws here
        /// rather than reaching the surface. A null result stays null instead of being wrapped.
        /// </summary>
        IIsmPoint3D IIsmSurface3D.ClosestPoint(IIsmPoint3D point)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmEllipticalCylinder3D.ClosestPoint(point.GetInterface());
            return result == null ? null : new CIIsmPoint3D(result);
        }
        IIsmPoint3D IIsmSurface3D.NormalVectorAt(IIsmPoint3D point)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmEllipticalCylinder3D.NormalVectorAt(point.GetInterface());
            return result == null ? null : new CIIsmPoint3D(result);
        }
        /// <summary>
        /// Tolerance is passed through unchanged. The wrapper puts no bounds or units on it.
        /// </summary>
        bool IIsmSurface3D.IsPointOnSurface(IIsmPoint3D point, double tolerance)
        {return mIIsmEllipticalCylinder3D.IsPointOnSurface(point.GetInterface(), tolerance);}
        bool IIsmSurface3D.IsCurveOnSurface(IIsmCurve3D curve, double tolerance)
        {return mIIsmEllipticalCylinder3D.IsCurveOnSurface(curve.GetInterface(), tolerance);}
        /// <summary>
        /// The offset surface comes back as the general surface wrapper, not as an elliptical
        /// cylinder wrapper, even if the underlying result is one.
        /// </summary>
        IIsmSurface3D IIsmSurface3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = mIIsmEllipticalCylinder3D.Offset(distance.GetInterface());
            return result == null ? null : new CIIsmSurface3D(result);
        }
        IIsmSurface3D IIsmSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = mIIsmEllipticalCylinder3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmSurface3D(result);
        }
        IIsmSurface3D IIsmSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface3D result = mIIsmEllipticalCylinder3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmSurface3D(result);
        }
        /// <summary>
        /// The other object is unwrapped first, so comparison happens between the underlying
        /// geometry objects, not between wrappers. A null argument throws before the comparison
        /// runs.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {return mIIsmEllipticalCylinder3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);}

        // Calling interface work-around functions
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurface3D IIsmSurface3D.GetInterface()
        {
            return mIIsmEllipticalCylinder3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmEllipticalCylinder3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmEllipticalCylinder3D;
        }
        [ComVisible(false)]
        public object GetOriginalObject()
        {
			return mIIsmEllipticalCylinder3D;
		}
    }
}
