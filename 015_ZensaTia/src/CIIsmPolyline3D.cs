/*
 * Adapts a 3D polyline from the Api_5_0 interface layer to this program's 3D polyline, curve and
 * geometric interfaces. Every member forwards to the single wrapped field. Returned points,
 * segments, curves and polylines are wrapped in new adapters, and a null result comes back as
 * null. Adapter arguments such as points and coordinate systems are unwrapped with GetInterface
 * first, so they must not be null. Beyond the 2D version, it exposes control points, regions,
 * scaling, reversal, closest-point queries and conversions between local and global coordinates.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	/// <summary>
	/// Kept out of COM. Explicit implementations separate same-named members of IIsmPolyline3D and
	/// IIsmCurve3D, such as Offset, Scaled and Reversed, which differ only in return type.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmPolyline3D : ITypeCast, IIsmPolyline3D, IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
	{
		/// <summary>
		/// The only state. Only the constructor assigns it, and every forwarded call and every
		/// GetInterface variant reads this reference.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D mIIsmPolyline3D;

		/// <summary>
		/// Stores the reference without a null check. A null argument surfaces as
		/// NullReferenceException on first use.
		/// </summary>
		public CIIsmPolyline3D(Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D IIsmPolyline3D)
		{
			mIIsmPolyline3D = IIsmPolyline3D;
		}

		public int PointCount
		{
			get
			{
				return mIIsmPolyline3D.PointCount;
			}
		}

		public int SegmentCount
		{
			get
			{
				return mIIsmPolyline3D.SegmentCount;
			}
		}

		IsmCurve3DType IIsmCurve3D.CurveType
		{
			get
			{
				// Upcast to the Api_5_0 curve interface, which cannot fail because
				// IIsmCurve3D.GetInterface returns the field without a cast. It chooses the curve
				// interface's member of this name.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).CurveType;
			}
		}

		IIsmPoint3D IIsmCurve3D.StartPoint
		{
			get
			{
				// Reads the wrapped property twice: once to test for null and once to wrap the
				// value. The three direction and end-point getters below do the same.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).StartPoint == null) return null;
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).StartPoint);
			}
		}

		IIsmPoint3D IIsmCurve3D.EndPoint
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).EndPoint == null) return null;
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).EndPoint);
			}
		}

		IIsmPoint3D IIsmCurve3D.StartDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).StartDirection == null) return null;
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).StartDirection);
			}
		}

		IIsmPoint3D IIsmCurve3D.EndDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).EndDirection == null) return null;
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).EndDirection);
			}
		}

		public double Length
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Length;
			}
		}

		/// <summary>
		/// Forwarded as is, through the curve interface. Together with RegionCount, it gives the
		/// upper bounds that callers use for ControlPoint and IsRegionLinear indexes.
		/// </summary>
		public int ControlPointCount
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ControlPointCount;
			}
		}

		public int RegionCount
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).RegionCount;
			}
		}

		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D GetInterface()
		{
			return mIIsmPolyline3D;
		}

		/// <summary>
		/// Index validity is left to the wrapped polyline. A null result maps to null.
		/// </summary>
		IIsmPoint3D IIsmPolyline3D.Point(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmPolyline3D.Point(index);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		/// <summary>
		/// Wraps the segment in a line segment adapter, not a polyline adapter.
		/// </summary>
		IIsmLineSegment3D IIsmPolyline3D.Segment(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmPolyline3D.Segment(index);
			if (result == null) return null;
			return new CIIsmLineSegment3D(result);
		}

		/// <summary>
		/// Through IIsmPolyline3D, the polyline-returning transforms here and below keep the result
		/// as a CIIsmPolyline3D. The IIsmCurve3D versions further down wrap the same kind of call
		/// in CIIsmCurve3D instead.
		/// </summary>
		IIsmPolyline3D IIsmPolyline3D.Offset(IIsmPoint3D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmPolyline3D.Offset(distance.GetInterface());
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		IIsmPolyline3D IIsmPolyline3D.Scaled(double scaleFactor)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmPolyline3D.Scaled(scaleFactor);
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		IIsmPolyline3D IIsmPolyline3D.Reversed()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmPolyline3D.Reversed();
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		/// <summary>
		/// The coordinate system adapter is unwrapped with GetInterface, so it must not be null.
		/// The wrapped call performs the transform, and the result is wrapped again.
		/// </summary>
		IIsmPolyline3D IIsmPolyline3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmPolyline3D.InLocalCoordinates(coordinateSystem.GetInterface());
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		IIsmPolyline3D IIsmPolyline3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmPolyline3D.InGlobalCoordinates(coordinateSystem.GetInterface());
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		IIsmPoint3D IIsmCurve3D.PointAlongLength(double distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).PointAlongLength(distance);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		IIsmPoint3D IIsmCurve3D.PointAlongRatio(double ratio)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).PointAlongRatio(ratio);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		IIsmPoint3D IIsmCurve3D.DirectionAlongLength(double distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).DirectionAlongLength(distance);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		IIsmPoint3D IIsmCurve3D.DirectionAlongRatio(double ratio)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).DirectionAlongRatio(ratio);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		/// <summary>
		/// point is unwrapped before the call, and the closest point found by the wrapped curve is
		/// returned as a new point adapter.
		/// </summary>
		IIsmPoint3D IIsmCurve3D.ClosestPoint(IIsmPoint3D point)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ClosestPoint(point.GetInterface());
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		/// <summary>
		/// Returns the wrapped curve's number directly, with no wrapping or null handling; a null
		/// point throws while being unwrapped.
		/// </summary>
		double IIsmCurve3D.Ratio(IIsmPoint3D point)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Ratio(point.GetInterface());
		}

		/// <summary>
		/// Same forwarding as Ratio, to the wrapped curve's LimitedRatio.
		/// </summary>
		double IIsmCurve3D.LimitedRatio(IIsmPoint3D point)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).LimitedRatio(point.GetInterface());
		}

		IIsmPoint3D IIsmCurve3D.ControlPoint(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ControlPoint(index);
			if (result == null) return null;
			return new CIIsmPoint3D(result);
		}

		/// <summary>
		/// The wrapped result is a polyline, so it is wrapped in this same adapter class.
		/// </summary>
		IIsmPolyline3D IIsmCurve3D.ToControlPointPolyline()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ToControlPointPolyline();
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		/// <summary>
		/// Unlike the other members, there is no null test here. The returned list is always
		/// wrapped in CIList_IIsmPoint3D_, even if the wrapped call gives null.
		/// </summary>
		IList_IIsmPoint3D_ IIsmCurve3D.ControlPoints()
		{
			return new CIList_IIsmPoint3D_(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ControlPoints());
		}

		/// <summary>
		/// Both conversions return a polyline adapter of this class; maxError is passed through
		/// unchanged.
		/// </summary>
		IIsmPolyline3D IIsmCurve3D.ToPolyline(double maxError)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ToPolyline(maxError);
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		IIsmPolyline3D IIsmCurve3D.ToDefaultPolyline()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).ToDefaultPolyline();
			if (result == null) return null;
			return new CIIsmPolyline3D(result);
		}

		/// <summary>
		/// The standard-location and standard-boundary queries below return the wrapped curve's
		/// answer directly, with no conversion.
		/// </summary>
		bool IIsmCurve3D.HasStandardLocationStartPoint()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).HasStandardLocationStartPoint();
		}

		bool IIsmCurve3D.HasStandardBoundaryStartPoint()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).HasStandardBoundaryStartPoint();
		}

		int IIsmCurve3D.StandardBoundaryStartPointIndex()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).StandardBoundaryStartPointIndex();
		}

		bool IIsmCurve3D.HasStandardBoundaryDirection()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).HasStandardBoundaryDirection();
		}

		/// <summary>
		/// index is passed straight through; any range check belongs to the wrapped curve.
		/// </summary>
		bool IIsmCurve3D.IsRegionLinear(int index)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).IsRegionLinear(index);
		}

		bool IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).IsClosed(proportionalTolerance, absoluteTolerance);
		}

		bool IIsmCurve3D.IsPlanar(double tolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).IsPlanar(tolerance);
		}

		/// <summary>
		/// Called through the curve interface, so the result is always wrapped in CIIsmCurve3D. The
		/// curve-typed Reversed, Scaled and coordinate conversions below do the same.
		/// </summary>
		IIsmCurve3D IIsmCurve3D.Offset(IIsmPoint3D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Offset(distance.GetInterface());
			if (result == null) return null;
			return new CIIsmCurve3D(result);
		}

		IIsmCurve3D IIsmCurve3D.Reversed()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Reversed();
			if (result == null) return null;
			return new CIIsmCurve3D(result);
		}

		IIsmCurve3D IIsmCurve3D.Scaled(double scaleFactor)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Scaled(scaleFactor);
			if (result == null) return null;
			return new CIIsmCurve3D(result);
		}

		IIsmCurve3D IIsmCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).InLocalCoordinates(coordinateSystem.GetInterface());
			if (result == null) return null;
			return new CIIsmCurve3D(result);
		}

		IIsmCurve3D IIsmCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).InGlobalCoordinates(coordinateSystem.GetInterface());
			if (result == null) return null;
			return new CIIsmCurve3D(result);
		}

		/// <summary>
		/// other is unwrapped through its curve GetInterface, so the two wrapped objects are
		/// compared with the given tolerances. A null other throws first.
		/// </summary>
		bool IIsmCurve3D.Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D) mIIsmPolyline3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// Same comparison, reached through the base geometric interface.
		/// </summary>
		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmPolyline3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// This member, the two below it and the public GetInterface all return one field, typed as
		/// different interfaces of the wrapped polyline.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmCurve3D IIsmCurve3D.GetInterface()
		{
			return mIIsmPolyline3D;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
		{
			return mIIsmPolyline3D;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmPolyline3D;
		}

		/// <summary>
		/// Exposes the wrapped object as a plain object for ITypeCast.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPolyline3D;
		}
	}
}
