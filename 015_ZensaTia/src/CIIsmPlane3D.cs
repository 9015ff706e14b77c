/*
 * Presents a model-side plane through the ZensaTia plane, surface and geometric interfaces. Point,
 * curve and coordinate-system arguments are unwrapped through their GetInterface before each call.
 * Returned model objects are wrapped afresh, and a null result is passed back as null.
 */
using System;
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
/// <summary>
/// Wraps a model plane so it can be used through the ZensaTia surface and geometry interfaces. The
/// wrapper holds only the model reference, and every member forwards to it.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmPlane3D : ITypeCast, IIsmPlane3D
{
	/// <summary>
	/// Set only in the constructor. Every GetInterface overload and GetOriginalObject return this
	/// same reference.
	/// </summary>
	Bentley.Structural.Ism.Api_5_0.IIsmPlane3D		mIIsmPlane3D;

	public CIIsmPlane3D(Bentley.Structural.Ism.Api_5_0.IIsmPlane3D IIsmPlane3D)
	{
		mIIsmPlane3D = IIsmPlane3D;
	}

	/// <summary>
	/// Builds a new CIIsmPoint3D on each read, so repeated reads give distinct wrapper instances.
	/// </summary>
	IIsmPoint3D IIsmPlane3D.OriginPoint
	{
		get
		{
			return ((mIIsmPlane3D.OriginPoint == null) ? null : new CIIsmPoint3D(mIIsmPlane3D.OriginPoint));
		}
	}

	/// <summary>
	/// The normal is carried as a point-typed vector and wrapped the same way as the origin.
	/// </summary>
	IIsmPoint3D IIsmPlane3D.NormalVector
	{
		get
		{
			return ((mIIsmPlane3D.NormalVector == null) ? null : new CIIsmPoint3D(mIIsmPlane3D.NormalVector));
		}
	}

	IsmSurface3DType IIsmSurface3D.SurfaceType
	{
		get
		{
			// The cast is to the model-side IIsmSurface3D, like the casts used by the other members.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).SurfaceType;
		}
	}

	public bool IsPlanar
	{
		get
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).IsPlanar;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmPlane3D GetInterface()
	{
		return mIIsmPlane3D;
	}

	/// <summary>
	/// The query point is unwrapped, and a null model result becomes null rather than an empty
	/// wrapper.
	/// </summary>
	IIsmPoint3D IIsmSurface3D.ClosestPoint(IIsmPoint3D point)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D closestPoint = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).ClosestPoint(point.GetInterface());
		IIsmPoint3D retVal = ((closestPoint == null) ? null : new CIIsmPoint3D(closestPoint));
		return retVal;
	}

	IIsmPoint3D IIsmSurface3D.NormalVectorAt(IIsmPoint3D point)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D normalVector = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).NormalVectorAt(point.GetInterface());
		IIsmPoint3D retVal = ((normalVector == null) ? null : new CIIsmPoint3D(normalVector));
		return retVal;
	}

	bool IIsmSurface3D.IsPointOnSurface(IIsmPoint3D point, double tolerance)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).IsPointOnSurface(point.GetInterface(), tolerance);
		return retVal;
	}

	bool IIsmSurface3D.IsCurveOnSurface(IIsmCurve3D curve, double tolerance)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).IsCurveOnSurface(curve.GetInterface(), tolerance);
		return retVal;
	}

	/// <summary>
	/// Results are wrapped as a generic CIIsmSurface3D, not a CIIsmPlane3D, so the returned object
	/// is typed to expose only IIsmSurface3D members, even when the input was a plane.
	/// </summary>
	IIsmSurface3D IIsmSurface3D.Offset(IIsmPoint3D distance)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmSurface3D surface = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).Offset(distance.GetInterface());
		IIsmSurface3D retVal = ((surface == null) ? null : new CIIsmSurface3D(surface));
		return retVal;
	}

	IIsmSurface3D IIsmSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmSurface3D surface = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).InLocalCoordinates(coordinateSystem.GetInterface());
		IIsmSurface3D retVal = ((surface == null) ? null : new CIIsmSurface3D(surface));
		return retVal;
	}

	IIsmSurface3D IIsmSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmSurface3D surface = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)mIIsmPlane3D).InGlobalCoordinates(coordinateSystem.GetInterface());
		IIsmSurface3D retVal = ((surface == null) ? null : new CIIsmSurface3D(surface));
		return retVal;
	}

	/// <summary>
	/// This is an explicit implementation, so calling Equals with one argument on the class
	/// resolves to object.Equals. A tolerance comparison needs an IIsmGeometric reference, and the
	/// other geometry is unwrapped before the model compares them.
	/// </summary>
	bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
	{
		bool retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmPlane3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		return retVal;
	}

	/// <summary>
	/// Each of these overloads returns the one model plane, typed as the interface being unwrapped.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmSurface3D IIsmSurface3D.GetInterface()
	{
		return mIIsmPlane3D;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
	{
		return mIIsmPlane3D;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
	{
		return mIIsmPlane3D;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public object GetOriginalObject()
	{
		return (object)mIIsmPlane3D;
	}
}
}
