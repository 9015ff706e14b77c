/*
 * Adapts the Api_5_0 two- and three-dimensional line-segment interfaces to the ZensaTia interface
 * hierarchy. Each wrapper holds one underlying segment and forwards every member call to it.
 * Object arguments are unwrapped through their GetInterface methods before the call. API objects
 * that come back are rewrapped in a new ZensaTia wrapper such as CIIsmPoint2D, CIIsmLineSegment3D
 * or CIIsmPolyline3D, and in most cases a null result is passed back as null, while scalars and
 * booleans are returned unchanged. Members inherited from the general curve and geometric
 * interfaces cast the wrapped object to that API interface and return general curve wrappers
 * instead of segment wrappers.
 */
using Bentley.Structural.Ism.Api_5_0;
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
/// <summary>
/// Wraps one Api_5_0 two-dimensional segment and implements the segment, curve, 2D geometric and
/// base geometric ZensaTia interfaces, mostly explicitly. Those members are reachable only through
/// an interface-typed reference, while Length, GetInterface and GetOriginalObject are public on the
/// class. ComVisible(false) keeps the class hidden from COM clients.
/// </summary>
[ComVisible(false)]
public class CIIsmLineSegment2D : ITypeCast, ZensaTia.IIsmLineSegment2D, ZensaTia.IIsmCurve2D, ZensaTia.IIsmGeometric2D, ZensaTia.IIsmGeometric
{
  /// <summary>
  /// The single wrapped segment, assigned only in the constructor; every member reads through it
  /// and the class holds no other state.
  /// </summary>
  private Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D mIIsmLineSegment2D;
  /// <summary>
  /// Stores the reference without a null test, so a null argument is accepted here and only
  /// surfaces as a NullReferenceException on the first member call.
  /// </summary>
  public CIIsmLineSegment2D(Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D IIsmLineSegment2D)
  {
    mIIsmLineSegment2D = IIsmLineSegment2D;
  }
  /// <summary>
  /// Casts the value reported by the wrapped segment to the API's IsmCurve2DType, so the result is
  /// whatever enum value the segment reports.
  /// </summary>
  global::Bentley.Structural.Ism.Api_5_0.IsmCurve2DType ZensaTia.IIsmCurve2D.CurveType
  {
    get { return (global::Bentley.Structural.Ism.Api_5_0.IsmCurve2DType)mIIsmLineSegment2D.CurveType; }
  }
  /// <summary>
  /// The wrapped StartPoint is read twice, once for the null test and once for construction. Each
  /// read of this property builds a new CIIsmPoint2D, so two reads never yield the same wrapper
  /// reference.
  /// </summary>
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.StartPoint
  {
    get { return mIIsmLineSegment2D.StartPoint == null ? null : new ZensaTia.CIIsmPoint2D(mIIsmLineSegment2D.StartPoint); }
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.EndPoint
  {
    get { return mIIsmLineSegment2D.EndPoint == null ? null : new ZensaTia.CIIsmPoint2D(mIIsmLineSegment2D.EndPoint); }
  }
  /// <summary>
  /// Directions come back as the same IIsmPoint2D wrapper type that positions use, matching the
  /// type of the API property.
  /// </summary>
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.StartDirection
  {
    get { return mIIsmLineSegment2D.StartDirection == null ? null : new ZensaTia.CIIsmPoint2D(mIIsmLineSegment2D.StartDirection); }
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.EndDirection
  {
    get { return mIIsmLineSegment2D.EndDirection == null ? null : new ZensaTia.CIIsmPoint2D(mIIsmLineSegment2D.EndDirection); }
  }
  /// <summary>
  /// Public rather than explicit, so Length can be read on a CIIsmLineSegment2D variable without
  /// first casting to an interface.
  /// </summary>
  public double Length
  {
    get { return mIIsmLineSegment2D.Length; }
  }
  /// <summary>
  /// Returns the stored segment itself, typed at the segment level, so code holding the class type
  /// can hand it back to the API directly.
  /// </summary>
  [ComVisible(false)]
  public Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D GetInterface()
  {
    return mIIsmLineSegment2D;
  }
  /// <summary>
  /// The API computes the vector; this method only converts the returned point into a ZensaTia
  /// point, keeping null as null.
  /// </summary>
  ZensaTia.IIsmPoint2D ZensaTia.IIsmLineSegment2D.Vector()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.Vector();
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmLineSegment2D.UnitVector()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.UnitVector();
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  /// <summary>
  /// The distance is unwrapped with GetInterface before forwarding, so a null distance throws
  /// NullReferenceException here before the API is reached. The same holds for every point, line,
  /// other and coordinateSystem parameter in both classes.
  /// </summary>
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.Offset(ZensaTia.IIsmPoint2D distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.Offset(distance.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  /// <summary>
  /// The field of this wrapper is not reassigned; the rotated result is wrapped in a separate
  /// CIIsmLineSegment2D.
  /// </summary>
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.RotatedAbout(ZensaTia.IIsmPoint2D center, double angle)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.RotatedAbout(center.GetInterface(), angle);
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.Rotated(double angle)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.Rotated(angle);
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.MirroredAboutYAxis()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.MirroredAboutYAxis();
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  /// <summary>
  /// Calls the API member of the same name; ClosestLinePoint and ClosestSegmentPoint differ only in
  /// which API member they call.
  /// </summary>
  ZensaTia.IIsmPoint2D ZensaTia.IIsmLineSegment2D.ClosestLinePoint(ZensaTia.IIsmPoint2D point)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.ClosestLinePoint(point.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmLineSegment2D.ClosestSegmentPoint(ZensaTia.IIsmPoint2D point)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.ClosestSegmentPoint(point.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  /// <summary>
  /// The distance is returned straight from the API with no conversion.
  /// </summary>
  double ZensaTia.IIsmLineSegment2D.DistanceFromLine(ZensaTia.IIsmPoint2D point)
  {
    return mIIsmLineSegment2D.DistanceFromLine(point.GetInterface());
  }
  double ZensaTia.IIsmLineSegment2D.DistanceFromSegment(ZensaTia.IIsmPoint2D point)
  {
    return mIIsmLineSegment2D.DistanceFromSegment(point.GetInterface());
  }
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.SnappedToLine(ZensaTia.IIsmLineSegment2D line)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.SnappedToLine(line.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  /// <summary>
  /// Both ratios are passed through unchecked, so any range rule on startRatio and endRatio is left
  /// to the API.
  /// </summary>
  ZensaTia.IIsmLineSegment2D ZensaTia.IIsmLineSegment2D.Portion(double startRatio, double endRatio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result = mIIsmLineSegment2D.Portion(startRatio, endRatio);
    return result == null ? null : new ZensaTia.CIIsmLineSegment2D(result);
  }
  /// <summary>
  /// In this 2D class, Ratio and LimitedRatio belong to the segment interface, whereas the 3D class
  /// below implements them on the curve interface.
  /// </summary>
  double ZensaTia.IIsmLineSegment2D.Ratio(ZensaTia.IIsmPoint2D point)
  {
    return mIIsmLineSegment2D.Ratio(point.GetInterface());
  }
  double ZensaTia.IIsmLineSegment2D.LimitedRatio(ZensaTia.IIsmPoint2D point)
  {
    return mIIsmLineSegment2D.LimitedRatio(point.GetInterface());
  }
  /// <summary>
  /// PointAlongLength takes a distance and PointAlongRatio takes a ratio; otherwise they differ
  /// only in the API member they call, and the two DirectionAlong members follow the same pattern.
  /// </summary>
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.PointAlongLength(double distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.PointAlongLength(distance);
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.PointAlongRatio(double ratio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.PointAlongRatio(ratio);
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.DirectionAlongLength(double distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.DirectionAlongLength(distance);
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  ZensaTia.IIsmPoint2D ZensaTia.IIsmCurve2D.DirectionAlongRatio(double ratio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result = mIIsmLineSegment2D.DirectionAlongRatio(ratio);
    return result == null ? null : new ZensaTia.CIIsmPoint2D(result);
  }
  /// <summary>
  /// The cast selects the Offset declared on the API curve interface instead of the segment-level
  /// one above. The result is wrapped as a general CIIsmCurve2D, so a caller holding an IIsmCurve2D
  /// gets a curve wrapper, and RotatedAbout, Rotated and MirroredAboutYAxis below work the same
  /// way.
  /// </summary>
  ZensaTia.IIsmCurve2D ZensaTia.IIsmCurve2D.Offset(ZensaTia.IIsmPoint2D distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmLineSegment2D).Offset(distance.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmCurve2D(result);
  }
  ZensaTia.IIsmCurve2D ZensaTia.IIsmCurve2D.RotatedAbout(ZensaTia.IIsmPoint2D center, double angle)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmLineSegment2D).RotatedAbout(center.GetInterface(), angle);
    return result == null ? null : new ZensaTia.CIIsmCurve2D(result);
  }
  ZensaTia.IIsmCurve2D ZensaTia.IIsmCurve2D.Rotated(double angle)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmLineSegment2D).Rotated(angle);
    return result == null ? null : new ZensaTia.CIIsmCurve2D(result);
  }
  ZensaTia.IIsmCurve2D ZensaTia.IIsmCurve2D.MirroredAboutYAxis()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmLineSegment2D).MirroredAboutYAxis();
    return result == null ? null : new ZensaTia.CIIsmCurve2D(result);
  }
  /// <summary>
  /// Forwards maxError unchanged and wraps the API polyline in CIIsmPolyline2D.
  /// </summary>
  ZensaTia.IIsmPolyline2D ZensaTia.IIsmCurve2D.ToPolyline(double maxError)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result = mIIsmLineSegment2D.ToPolyline(maxError);
    return result == null ? null : new ZensaTia.CIIsmPolyline2D(result);
  }
  /// <summary>
  /// Both tolerances reach the API as given; the wrapper adds no default or validation.
  /// </summary>
  bool ZensaTia.IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
  {
    return mIIsmLineSegment2D.IsClosed(proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// Unwraps other at the curve level, so other can be any ZensaTia curve wrapper and not only a
  /// segment. Being an explicit three-argument interface member, it leaves object.Equals untouched.
  /// </summary>
  bool ZensaTia.IIsmCurve2D.Equals(ZensaTia.IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
  {
    return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmLineSegment2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// Performs the same comparison at the base geometric level, unwrapping other through its
  /// IIsmGeometric GetInterface.
  /// </summary>
  bool ZensaTia.IIsmGeometric.Equals(ZensaTia.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
  {
    return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmLineSegment2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// These three explicit GetInterface members all return the same stored object at different
  /// interface levels. Code holding this wrapper as a curve, a 2D geometric or a base geometric can
  /// therefore recover the API object without casting.
  /// </summary>
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmCurve2D ZensaTia.IIsmCurve2D.GetInterface()
  {
    return mIIsmLineSegment2D;
  }
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D ZensaTia.IIsmGeometric2D.GetInterface()
  {
    return mIIsmLineSegment2D;
  }
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric ZensaTia.IIsmGeometric.GetInterface()
  {
    return mIIsmLineSegment2D;
  }
  /// <summary>
  /// Returns the stored segment typed as object; it is the same reference that every GetInterface
  /// member returns.
  /// </summary>
  [ComVisible(false)]
  public object GetOriginalObject()
  {
    return mIIsmLineSegment2D;
  }
}


/// <summary>
/// The 3D counterpart follows the same forwarding, unwrapping and rewrapping rules. It adds
/// control-point, region, scaling, reversal and coordinate-system members, and it has no
/// RotatedAbout, Rotated or MirroredAboutYAxis.
/// </summary>
[ComVisible(false)]
public class CIIsmLineSegment3D : ITypeCast, ZensaTia.IIsmLineSegment3D, ZensaTia.IIsmCurve3D, ZensaTia.IIsmGeometric3D, ZensaTia.IIsmGeometric
{
  /// <summary>
  /// The only state of the class, assigned once by the constructor, which does not test it for
  /// null.
  /// </summary>
  private Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D mIIsmLineSegment3D;
  public CIIsmLineSegment3D(Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D IIsmLineSegment3D)
  {
    mIIsmLineSegment3D = IIsmLineSegment3D;
  }
  /// <summary>
  /// As in the 2D class, the reported value is cast to the API's IsmCurve3DType.
  /// </summary>
  global::Bentley.Structural.Ism.Api_5_0.IsmCurve3DType ZensaTia.IIsmCurve3D.CurveType
  {
    get { return (global::Bentley.Structural.Ism.Api_5_0.IsmCurve3DType)mIIsmLineSegment3D.CurveType; }
  }
  /// <summary>
  /// Each read constructs a new CIIsmPoint3D around the API point, or returns null when the API
  /// point is null.
  /// </summary>
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.StartPoint
  {
    get { return mIIsmLineSegment3D.StartPoint == null ? null : new ZensaTia.CIIsmPoint3D(mIIsmLineSegment3D.StartPoint); }
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.EndPoint
  {
    get { return mIIsmLineSegment3D.EndPoint == null ? null : new ZensaTia.CIIsmPoint3D(mIIsmLineSegment3D.EndPoint); }
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.StartDirection
  {
    get { return mIIsmLineSegment3D.StartDirection == null ? null : new ZensaTia.CIIsmPoint3D(mIIsmLineSegment3D.StartDirection); }
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.EndDirection
  {
    get { return mIIsmLineSegment3D.EndDirection == null ? null : new ZensaTia.CIIsmPoint3D(mIIsmLineSegment3D.EndDirection); }
  }
  public double Length
  {
    get { return mIIsmLineSegment3D.Length; }
  }
  /// <summary>
  /// ControlPointCount and RegionCount are forwarded on every read and never cached, so they always
  /// reflect the wrapped segment.
  /// </summary>
  public int ControlPointCount
  {
    get { return mIIsmLineSegment3D.ControlPointCount; }
  }
  public int RegionCount
  {
    get { return mIIsmLineSegment3D.RegionCount; }
  }
  /// <summary>
  /// Returns the stored segment typed at the segment level.
  /// </summary>
  [ComVisible(false)]
  public Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D GetInterface()
  {
    return mIIsmLineSegment3D;
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmLineSegment3D.Vector()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.Vector();
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmLineSegment3D.UnitVector()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.UnitVector();
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmLineSegment3D.ClosestLinePoint(ZensaTia.IIsmPoint3D point)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.ClosestLinePoint(point.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmLineSegment3D.ClosestSegmentPoint(ZensaTia.IIsmPoint3D point)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.ClosestSegmentPoint(point.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  /// <summary>
  /// As in the 2D Portion, the ratios pass through unchecked and the returned segment gets its own
  /// wrapper.
  /// </summary>
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.Portion(double startRatio, double endRatio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.Portion(startRatio, endRatio);
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  double ZensaTia.IIsmLineSegment3D.DistanceFromLine(ZensaTia.IIsmPoint3D point)
  {
    return mIIsmLineSegment3D.DistanceFromLine(point.GetInterface());
  }
  double ZensaTia.IIsmLineSegment3D.DistanceFromSegment(ZensaTia.IIsmPoint3D point)
  {
    return mIIsmLineSegment3D.DistanceFromSegment(point.GetInterface());
  }
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.SnappedToLine(ZensaTia.IIsmLineSegment3D line)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.SnappedToLine(line.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  /// <summary>
  /// This segment-level Offset calls the API segment member directly and returns a segment wrapper.
  /// The curve-level Offset further down casts first and returns a CIIsmCurve3D instead.
  /// </summary>
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.Offset(ZensaTia.IIsmPoint3D distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.Offset(distance.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  /// <summary>
  /// scaleFactor is forwarded as given; the wrapper does not check for zero or negative factors.
  /// </summary>
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.Scaled(double scaleFactor)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.Scaled(scaleFactor);
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.Reversed()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.Reversed();
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  /// <summary>
  /// Unwraps the coordinate system through its own GetInterface. InLocalCoordinates and
  /// InGlobalCoordinates differ only in the API member they call.
  /// </summary>
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.InLocalCoordinates(coordinateSystem.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  ZensaTia.IIsmLineSegment3D ZensaTia.IIsmLineSegment3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result = mIIsmLineSegment3D.InGlobalCoordinates(coordinateSystem.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmLineSegment3D(result);
  }
  /// <summary>
  /// Forwards other's segment-level interface and both tolerances; the wrapper itself does no
  /// direction handling.
  /// </summary>
  bool ZensaTia.IIsmLineSegment3D.AnyDirectionEquals(ZensaTia.IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance)
  {
    return mIIsmLineSegment3D.AnyDirectionEquals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongLength(double distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.PointAlongLength(distance);
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongRatio(double ratio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.PointAlongRatio(ratio);
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongLength(double distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.DirectionAlongLength(distance);
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongRatio(double ratio)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.DirectionAlongRatio(ratio);
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  /// <summary>
  /// ClosestPoint exists only on the curve interface in this class, while ClosestLinePoint and
  /// ClosestSegmentPoint above call separate API members.
  /// </summary>
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.ClosestPoint(ZensaTia.IIsmPoint3D point)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.ClosestPoint(point.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  double ZensaTia.IIsmCurve3D.Ratio(ZensaTia.IIsmPoint3D point)
  {
    return mIIsmLineSegment3D.Ratio(point.GetInterface());
  }
  double ZensaTia.IIsmCurve3D.LimitedRatio(ZensaTia.IIsmPoint3D point)
  {
    return mIIsmLineSegment3D.LimitedRatio(point.GetInterface());
  }
  /// <summary>
  /// index goes to the API unchecked; no bounds test against ControlPointCount is made here.
  /// </summary>
  ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.ControlPoint(int index)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result = mIIsmLineSegment3D.ControlPoint(index);
    return result == null ? null : new ZensaTia.CIIsmPoint3D(result);
  }
  ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToControlPointPolyline()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmLineSegment3D.ToControlPointPolyline();
    return result == null ? null : new ZensaTia.CIIsmPolyline3D(result);
  }
  /// <summary>
  /// Unlike the other wrapping members, this one has no null test. A CIList_IIsmPoint3D_ is always
  /// constructed around whatever ControlPoints returns, so this method never returns null.
  /// </summary>
  ZensaTia.IList_IIsmPoint3D_ ZensaTia.IIsmCurve3D.ControlPoints()
  {
    return new ZensaTia.CIList_IIsmPoint3D_(mIIsmLineSegment3D.ControlPoints());
  }
  ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToPolyline(double maxError)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmLineSegment3D.ToPolyline(maxError);
    return result == null ? null : new ZensaTia.CIIsmPolyline3D(result);
  }
  /// <summary>
  /// Unlike ToPolyline, it passes no maxError, so any tolerance applied comes from the API.
  /// </summary>
  ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToDefaultPolyline()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result = mIIsmLineSegment3D.ToDefaultPolyline();
    return result == null ? null : new ZensaTia.CIIsmPolyline3D(result);
  }
  /// <summary>
  /// This query and the ones after it return the API's bool or int unchanged.
  /// </summary>
  bool ZensaTia.IIsmCurve3D.HasStandardLocationStartPoint()
  {
    return mIIsmLineSegment3D.HasStandardLocationStartPoint();
  }
  bool ZensaTia.IIsmCurve3D.HasStandardBoundaryStartPoint()
  {
    return mIIsmLineSegment3D.HasStandardBoundaryStartPoint();
  }
  int ZensaTia.IIsmCurve3D.StandardBoundaryStartPointIndex()
  {
    return mIIsmLineSegment3D.StandardBoundaryStartPointIndex();
  }
  bool ZensaTia.IIsmCurve3D.HasStandardBoundaryDirection()
  {
    return mIIsmLineSegment3D.HasStandardBoundaryDirection();
  }
  /// <summary>
  /// index is forwarded to the API unchecked.
  /// </summary>
  bool ZensaTia.IIsmCurve3D.IsRegionLinear(int index)
  {
    return mIIsmLineSegment3D.IsRegionLinear(index);
  }
  bool ZensaTia.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
  {
    return mIIsmLineSegment3D.IsClosed(proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// IsPlanar takes a single tolerance, whereas IsClosed above takes a proportional and an absolute
  /// one.
  /// </summary>
  bool ZensaTia.IIsmCurve3D.IsPlanar(double tolerance)
  {
    return mIIsmLineSegment3D.IsPlanar(tolerance);
  }
  /// <summary>
  /// The curve-level overloads from here through InGlobalCoordinates cast to the API curve
  /// interface to call its member and wrap the result as CIIsmCurve3D, mirroring the 2D class.
  /// </summary>
  ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Offset(ZensaTia.IIsmPoint3D distance)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).Offset(distance.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmCurve3D(result);
  }
  ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Reversed()
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).Reversed();
    return result == null ? null : new ZensaTia.CIIsmCurve3D(result);
  }
  ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Scaled(double scaleFactor)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).Scaled(scaleFactor);
    return result == null ? null : new ZensaTia.CIIsmCurve3D(result);
  }
  ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).InLocalCoordinates(coordinateSystem.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmCurve3D(result);
  }
  ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).InGlobalCoordinates(coordinateSystem.GetInterface());
    return result == null ? null : new ZensaTia.CIIsmCurve3D(result);
  }
  /// <summary>
  /// Unwraps other at the curve level, so any ZensaTia 3D curve wrapper can be compared;
  /// AnyDirectionEquals above is the comparison restricted to segments.
  /// </summary>
  bool ZensaTia.IIsmCurve3D.Equals(ZensaTia.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
  {
    return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmLineSegment3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// Performs the base geometric comparison, unwrapping other through its IIsmGeometric
  /// GetInterface as the 2D class does.
  /// </summary>
  bool ZensaTia.IIsmGeometric.Equals(ZensaTia.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
  {
    return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmLineSegment3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
  }
  /// <summary>
  /// Each explicit GetInterface returns the same stored segment, typed for the curve, 3D geometric
  /// and base geometric levels.
  /// </summary>
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmCurve3D ZensaTia.IIsmCurve3D.GetInterface()
  {
    return mIIsmLineSegment3D;
  }
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D ZensaTia.IIsmGeometric3D.GetInterface()
  {
    return mIIsmLineSegment3D;
  }
  [ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric ZensaTia.IIsmGeometric.GetInterface()
  {
    return mIIsmLineSegment3D;
  }
  /// <summary>
  /// Gives object-typed access to the stored segment, the same reference that the GetInterface
  /// members return.
  /// </summary>
  [ComVisible(false)]
  public object GetOriginalObject()
  {
    return mIIsmLineSegment3D;
  }
}

}
