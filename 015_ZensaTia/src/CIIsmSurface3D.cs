/*
 * Adapts one Bentley ISM three-dimensional surface to the ZensaTia IIsmSurface3D interface and its
 * bases IIsmGeometric3D and IIsmGeometric. Every member forwards to the single wrapped field.
 * Point, curve and coordinate-system arguments are unwrapped with GetInterface, and point or
 * surface results come back in new CIIsmPoint3D or CIIsmSurface3D wrappers, with null staying
 * null.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
 	[ComVisible(false)]
	public class CIIsmSurface3D : ITypeCast, IIsmSurface3D
	{
		Bentley.Structural.Ism.Api_5_0.IIsmSurface3D mIIsmSurface3D;

		public CIIsmSurface3D(Bentley.Structural.Ism.Api_5_0.IIsmSurface3D IIsmSurface3D)
		{
			mIIsmSurface3D = IIsmSurface3D;
		}
				
		IsmSurface3DType IIsmSurface3D.SurfaceType
		{
			get {
				return mIIsmSurface3D.SurfaceType;
			}
		}
			
		public bool IsPlanar
		{
			get {
				return mIIsmSurface3D.IsPlanar;
			}
		}
			
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSurface3D GetInterface()
		{
			return mIIsmSurface3D;
		}
			
		/// <summary>
		/// The Bentley result is read once into a local, and a null result is returned as null
		/// rather than wrapped. NormalVectorAt follows the same pattern, wrapping the normal as a
		/// CIIsmPoint3D.
		/// </summary>
		IIsmPoint3D IIsmSurface3D.ClosestPoint(IIsmPoint3D point)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Result = mIIsmSurface3D.ClosestPoint(point.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmPoint3D(Result);
		}

		IIsmPoint3D IIsmSurface3D.NormalVectorAt(IIsmPoint3D point)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Result = mIIsmSurface3D.NormalVectorAt(point.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmPoint3D(Result);
		}

		/// <summary>
		/// tolerance goes to Bentley unchanged. A null point, or a null curve in IsCurveOnSurface,
		/// throws NullReferenceException from GetInterface before the call.
		/// </summary>
		bool IIsmSurface3D.IsPointOnSurface(IIsmPoint3D point, double tolerance)
		{
			return mIIsmSurface3D.IsPointOnSurface(point.GetInterface(), tolerance);
		}

		bool IIsmSurface3D.IsCurveOnSurface(IIsmCurve3D curve, double tolerance)
		{
			return mIIsmSurface3D.IsCurveOnSurface(curve.GetInterface(), tolerance);
		}

		IIsmSurface3D IIsmSurface3D.Offset(IIsmPoint3D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface3D Result = mIIsmSurface3D.Offset(distance.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface3D(Result);
		}

		/// <summary>
		/// InLocalCoordinates and InGlobalCoordinates each return a new wrapper and leave this
		/// one's field untouched.
		/// </summary>
		IIsmSurface3D IIsmSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface3D Result = mIIsmSurface3D.InLocalCoordinates(coordinateSystem.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface3D(Result);
		}

		IIsmSurface3D IIsmSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface3D Result = mIIsmSurface3D.InGlobalCoordinates(coordinateSystem.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface3D(Result);
		}

		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmSurface3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}
		
		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
		{
			return mIIsmSurface3D;
		}

		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmSurface3D;
		}

		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmSurface3D;
		}
	}
}
