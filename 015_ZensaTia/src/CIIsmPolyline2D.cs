/*
 * Adapts a polyline object from the Api_5_0 interface layer to this program's own 2D polyline,
 * curve and geometric interfaces. The single field holds the wrapped object, and every member
 * forwards to it. Any point, segment, curve or polyline it returns is wrapped in a fresh adapter,
 * and a null result comes back as null. Adapter arguments are unwrapped with GetInterface before
 * the call. The class keeps no other state, so each result reflects the wrapped object at the
 * moment of the call.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	/// <summary>
	/// Kept out of COM. Many members are explicit interface implementations because the polyline
	/// and curve interfaces declare members with the same name but different return types, such as
	/// Offset and Rotated.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmPolyline2D : ITypeCast, IIsmPolyline2D, IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
	{
		/// <summary>
		/// The only state. The constructor sets it, and nothing in the class reassigns it, so
		/// adapters returned by later calls never share this reference; each holds the object its
		/// own call returned.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D mIIsmPolyline2D;

		/// <summary>
		/// The reference is stored as given. A null argument is accepted here, and the first member
		/// access would then throw NullReferenceException.
		/// </summary>
		public CIIsmPolyline2D(Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D IIsmPolyline2D)
		{
			mIIsmPolyline2D = IIsmPolyline2D;
		}

		public int PointCount
		{
			get
			{
				return mIIsmPolyline2D.PointCount;
			}
		}

		public int SegmentCount
		{
			get
			{
				return mIIsmPolyline2D.SegmentCount;
			}
		}

		/// <summary>
		/// This cast to the Api_5_0 curve interface cannot fail. The explicit
		/// IIsmCurve2D.GetInterface below returns the same field with no cast, so the wrapped
		/// polyline type must already derive from the curve type. The cast only chooses which
		/// interface's member is called.
		/// </summary>
		IsmCurve2DType IIsmCurve2D.CurveType
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).CurveType;
			}
		}

		IIsmPoint2D IIsmCurve2D.StartPoint
		{
			get
			{
				// The wrapped property is read twice, once for the null test and once to build the
				// adapter, so each access here makes two calls on the wrapped object.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).StartPoint == null) return null;
				return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).StartPoint);
			}
		}

		IIsmPoint2D IIsmCurve2D.EndPoint
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).EndPoint == null) return null;
				return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).EndPoint);
			}
		}

		IIsmPoint2D IIsmCurve2D.StartDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).StartDirection == null) return null;
				return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).StartDirection);
			}
		}

		IIsmPoint2D IIsmCurve2D.EndDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).EndDirection == null) return null;
				return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).EndDirection);
			}
		}

		public double Length
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).Length;
			}
		}

		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D GetInterface()
		{
			return mIIsmPolyline2D;
		}

		/// <summary>
		/// The wrapped polyline alone decides which indexes are valid; no bounds check is added
		/// here. A null result maps to null rather than to an empty adapter.
		/// </summary>
		IIsmPoint2D IIsmPolyline2D.Point(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmPolyline2D.Point(index);
			if (result == null) return null;
			return new CIIsmPoint2D(result);
		}

		/// <summary>
		/// distance is an adapter and is unwrapped with GetInterface, so passing null throws
		/// NullReferenceException. Through IIsmPolyline2D the result is a polyline adapter; the
		/// IIsmCurve2D version further down returns a curve adapter instead.
		/// </summary>
		IIsmPolyline2D IIsmPolyline2D.Offset(IIsmPoint2D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = mIIsmPolyline2D.Offset(distance.GetInterface());
			if (result == null) return null;
			return new CIIsmPolyline2D(result);
		}

		IIsmPolyline2D IIsmPolyline2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = mIIsmPolyline2D.RotatedAbout(center.GetInterface(), angle);
			if (result == null) return null;
			return new CIIsmPolyline2D(result);
		}

		IIsmPolyline2D IIsmPolyline2D.Rotated(double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = mIIsmPolyline2D.Rotated(angle);
			if (result == null) return null;
			return new CIIsmPolyline2D(result);
		}

		IIsmPolyline2D IIsmPolyline2D.MirroredAboutYAxis()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = mIIsmPolyline2D.MirroredAboutYAxis();
			if (result == null) return null;
			return new CIIsmPolyline2D(result);
		}

		/// <summary>
		/// Each segment is wrapped in a line segment adapter, not a polyline adapter, matching the
		/// return type of IIsmPolyline2D.Segment.
		/// </summary>
		IIsmLineSegment2D IIsmPolyline2D.Segment(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmPolyline2D.Segment(index);
			if (result == null) return null;
			return new CIIsmLineSegment2D(result);
		}

		IIsmPoint2D IIsmCurve2D.PointAlongLength(double distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).PointAlongLength(distance);
			if (result == null) return null;
			return new CIIsmPoint2D(result);
		}

		IIsmPoint2D IIsmCurve2D.PointAlongRatio(double ratio)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).PointAlongRatio(ratio);
			if (result == null) return null;
			return new CIIsmPoint2D(result);
		}

		IIsmPoint2D IIsmCurve2D.DirectionAlongLength(double distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).DirectionAlongLength(distance);
			if (result == null) return null;
			return new CIIsmPoint2D(result);
		}

		IIsmPoint2D IIsmCurve2D.DirectionAlongRatio(double ratio)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).DirectionAlongRatio(ratio);
			if (result == null) return null;
			return new CIIsmPoint2D(result);
		}

		/// <summary>
		/// Same forwarding as the polyline Offset, but called through the curve interface. The
		/// result is therefore always wrapped in CIIsmCurve2D, whatever concrete curve the wrapped
		/// call returns. The rotation and mirroring members below follow the same pattern.
		/// </summary>
		IIsmCurve2D IIsmCurve2D.Offset(IIsmPoint2D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).Offset(distance.GetInterface());
			if (result == null) return null;
			return new CIIsmCurve2D(result);
		}

		IIsmCurve2D IIsmCurve2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).RotatedAbout(center.GetInterface(), angle);
			if (result == null) return null;
			return new CIIsmCurve2D(result);
		}

		IIsmCurve2D IIsmCurve2D.Rotated(double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).Rotated(angle);
			if (result == null) return null;
			return new CIIsmCurve2D(result);
		}

		IIsmCurve2D IIsmCurve2D.MirroredAboutYAxis()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).MirroredAboutYAxis();
			if (result == null) return null;
			return new CIIsmCurve2D(result);
		}

		/// <summary>
		/// The converted result is wrapped in this same adapter class, so calling ToPolyline on a
		/// polyline yields another CIIsmPolyline2D.
		/// </summary>
		IIsmPolyline2D IIsmCurve2D.ToPolyline(double maxError)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).ToPolyline(maxError);
			if (result == null) return null;
			return new CIIsmPolyline2D(result);
		}

		bool IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).IsClosed(proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// other is unwrapped through its curve GetInterface, so the comparison runs between the
		/// two wrapped objects, with both tolerances passed on unchanged. A null other throws
		/// before the wrapped object is reached.
		/// </summary>
		bool IIsmCurve2D.Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D) mIIsmPolyline2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// Same comparison, reached through the base geometric interface. Callers holding only an
		/// IIsmGeometric still compare the underlying objects.
		/// </summary>
		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmPolyline2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// This member, the two below it and the public GetInterface all return the same field,
		/// each typed as a different interface of the wrapped polyline.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmCurve2D IIsmCurve2D.GetInterface()
		{
			return mIIsmPolyline2D;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
		{
			return mIIsmPolyline2D;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmPolyline2D;
		}

		/// <summary>
		/// Returns the wrapped object as a plain object for ITypeCast. Callers can recover the
		/// underlying instance without knowing which interface type it has.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPolyline2D;
		}
	}
}
