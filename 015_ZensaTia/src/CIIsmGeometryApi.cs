/*
 * Exposes a Bentley ISM 5.0 geometry API object through the unqualified IIsmGeometryApi interface
 * that this class implements, so callers build 2D and 3D geometry with the local types instead of
 * the Bentley ones. Every factory method follows the same path. Each local argument is turned into
 * the Bentley object it holds by calling its GetInterface, and the call is forwarded to the stored
 * Bentley object. The returned value is then cast to the matching Bentley interface, and a
 * non-null result is wrapped in a new object of the C-prefixed local class of the same name.
 * Numbers, flags and the extrusion placement pass through unchanged. The single field set by the
 * constructor is the only state, and no member reassigns it.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
  
// ************************************
// *
// * CLASS: CIIsmGeometryApi
// *
// ************************************
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmGeometryApi
  : ITypeCast,
    IIsmGeometryApi
{
  /// <summary>
  /// Target of every forwarded call. It is set only in the constructor, and nothing checks it for
  /// null, so a null passed at construction shows up later as a NullReferenceException at the first
  /// factory call rather than when the object is built.
  /// </summary>
  private Bentley.Structural.Ism.Api_5_0.IIsmGeometryApi mIIsmGeometryApi;

  /// <summary>
  /// Stores the given reference as is, with no validation, so the caller decides which Bentley
  /// geometry API instance all later calls reach.
  /// </summary>
  public CIIsmGeometryApi(Bentley.Structural.Ism.Api_5_0.IIsmGeometryApi IIsmGeometryApi)
  {
    mIIsmGeometryApi = IIsmGeometryApi;
  }

 /// <summary>
 /// Hands back the exact reference the constructor received, typed as the Bentley interface.
 /// Callers that need to pass this object straight to Bentley code can use it without a cast.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
  public Bentley.Structural.Ism.Api_5_0.IIsmGeometryApi GetInterface()
  {
    return mIIsmGeometryApi;
  }

  /// <summary>
  /// All factory members are explicit interface implementations, so they can only be called through
  /// a reference typed as IIsmGeometryApi; a variable of type CIIsmGeometryApi does not expose
  /// NewPoint2D or any of its siblings.
  /// </summary>
  IIsmPoint2D
  IIsmGeometryApi.NewPoint2D(double x, double y)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint2D result;
      // The cast comes before the null test because a null reference passes any reference cast
      // unchanged. A non-null object that does not implement the Bentley point interface would
      // instead throw InvalidCastException here.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)mIIsmGeometryApi.NewPoint2D(x, y);
      // A null from Bentley becomes a null for the caller, never a wrapper around null, so every
      // factory result in this class has to be null-checked by whoever uses it.
      if (result == null)
        return null;
      // Each call builds a fresh CIIsmPoint2D. Two calls with the same x and y give two distinct
      // wrapper objects, so comparing the results by reference is false even when the coordinates
      // match.
      return new CIIsmPoint2D((Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)result);
  }
  /// <summary>
  /// Coordinate overload. The four doubles go straight to Bentley in the order start x, start y,
  /// end x, end y, with no check that the two ends differ.
  /// </summary>
  IIsmLineSegment2D
  IIsmGeometryApi.NewLineSegment2D(double x0, double y0, double x1, double y1)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D)mIIsmGeometryApi.NewLineSegment2D(x0, y0, x1, y1);
      if (result == null)
        return null;
      return new CIIsmLineSegment2D((Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D)result);
  }
  IIsmLineSegment2D
  IIsmGeometryApi.NewLineSegment2D(IIsmPoint2D point0, IIsmPoint2D point1)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D result;
      // Both points are unwrapped through GetInterface before the call. A null point0 or point1
      // therefore throws NullReferenceException here and Bentley is never reached, while a point
      // whose GetInterface returns something other than a Bentley 2D point throws
      // InvalidCastException.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D)mIIsmGeometryApi.NewLineSegment2D((Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)point0.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)point1.GetInterface());
      if (result == null)
        return null;
      return new CIIsmLineSegment2D((Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D)result);
  }
  /// <summary>
  /// The x and y arrays are unwrapped separately and passed without any comparison of their
  /// lengths. For example, three x values and two y values reach Bentley exactly as given, and
  /// whatever happens then is decided there.
  /// </summary>
  IIsmPolyline2D
  IIsmGeometryApi.NewPolyline2D(WellaNor.double_Array x, WellaNor.double_Array y)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)mIIsmGeometryApi.NewPolyline2D(x.GetInterface(), y.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline2D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)result);
  }
  /// <summary>
  /// Point-array overload. The array's GetInterface result is passed without a cast, so the
  /// argument type expected by the Bentley method must match what that array object returns.
  /// </summary>
  IIsmPolyline2D
  IIsmGeometryApi.NewPolyline2D(IIsmPoint2D_Array points)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)mIIsmGeometryApi.NewPolyline2D(points.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline2D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)result);
  }
  /// <summary>
  /// Takes the same coordinate arrays as NewPolyline2D but forwards to Bentley's closed variant.
  /// Both variants return IIsmPolyline2D wrapped in CIIsmPolyline2D, so the result type alone does
  /// not tell an open polyline from a closed one.
  /// </summary>
  IIsmPolyline2D
  IIsmGeometryApi.NewClosedPolyline2D(WellaNor.double_Array x, WellaNor.double_Array y)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)mIIsmGeometryApi.NewClosedPolyline2D(x.GetInterface(), y.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline2D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)result);
  }
  /// <summary>
  /// Point-array form of the closed polyline. As with the open version, the array is unwrapped and
  /// passed uncast.
  /// </summary>
  IIsmPolyline2D
  IIsmGeometryApi.NewClosedPolyline2D(IIsmPoint2D_Array points)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)mIIsmGeometryApi.NewClosedPolyline2D(points.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline2D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D)result);
  }
  /// <summary>
  /// The radius and both angles are forwarded unchecked. This method does not set their units or
  /// sign conventions; for example, a zero or negative radius reaches Bentley untouched.
  /// </summary>
  IIsmCircularArc2D
  IIsmGeometryApi.NewCircularArc2D(IIsmPoint2D center, double radius, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D)mIIsmGeometryApi.NewCircularArc2D((Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)center.GetInterface(), radius, startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmCircularArc2D((Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D)result);
  }
  /// <summary>
  /// Same arc as the point-based overload, but the center is given as two doubles. It needs no
  /// local point object, so there is no GetInterface call that could throw.
  /// </summary>
  IIsmCircularArc2D
  IIsmGeometryApi.NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D)mIIsmGeometryApi.NewCircularArc2D(centerX, centerY, radius, startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmCircularArc2D((Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D)result);
  }
  /// <summary>
  /// Separate radii along the x and y axes are forwarded alongside the center and angles. This
  /// method does not compare them, so equal radii still produce an elliptical arc object, not a
  /// circular one.
  /// </summary>
  IIsmEllipticalArc2D
  IIsmGeometryApi.NewEllipticalArc2D(IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D)mIIsmGeometryApi.NewEllipticalArc2D((Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)center.GetInterface(), xAxisRadius, yAxisRadius, startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmEllipticalArc2D((Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D)result);
  }
  IIsmEllipticalArc2D
  IIsmGeometryApi.NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D)mIIsmGeometryApi.NewEllipticalArc2D(centerX, centerY, xAxisRadius, yAxisRadius, startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmEllipticalArc2D((Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D)result);
  }
  /// <summary>
  /// The curve array is unwrapped once and handed over as a whole. Whether its curves must connect
  /// end to end is left to Bentley.
  /// </summary>
  IIsmCurveChain2D
  IIsmGeometryApi.NewCurveChain2D(IIsmCurve2D_Array curves)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D)mIIsmGeometryApi.NewCurveChain2D(curves.GetInterface());
      if (result == null)
        return null;
      return new CIIsmCurveChain2D((Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D)result);
  }
  /// <summary>
  /// Unlike the polyline factories, NewPolygon2D returns a surface. The result is wrapped in
  /// CIIsmSurface2D, the same wrapper used by all six surface-returning factories in this class:
  /// the two polygon, two circle and two NewSurface2D overloads.
  /// </summary>
  IIsmSurface2D
  IIsmGeometryApi.NewPolygon2D(WellaNor.double_Array x, WellaNor.double_Array y)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewPolygon2D(x.GetInterface(), y.GetInterface());
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  IIsmSurface2D
  IIsmGeometryApi.NewPolygon2D(IIsmPoint2D_Array points)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewPolygon2D(points.GetInterface());
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  /// <summary>
  /// A circle is returned as a filled surface, not as a curve, so it is interchangeable with
  /// polygon results wherever an IIsmSurface2D is expected, for example as the base of
  /// NewSolidExtrusion3D.
  /// </summary>
  IIsmSurface2D
  IIsmGeometryApi.NewCircle2D(double centerX, double centerY, double radius)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewCircle2D(centerX, centerY, radius);
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  IIsmSurface2D
  IIsmGeometryApi.NewCircle2D(IIsmPoint2D center, double radius)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewCircle2D((Bentley.Structural.Ism.Api_5_0.IIsmPoint2D)center.GetInterface(), radius);
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  /// <summary>
  /// The outer perimeter can be any local curve whose GetInterface yields a Bentley IIsmCurve2D,
  /// such as a polyline, arc or curve chain built by this class.
  /// </summary>
  IIsmSurface2D
  IIsmGeometryApi.NewSurface2D(IIsmCurve2D outerPerimeter)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)outerPerimeter.GetInterface());
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  IIsmSurface2D
  IIsmGeometryApi.NewSurface2D(IIsmCurve2D outerPerimeter, IIsmCurve2D_Array holes)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result;
      // The perimeter is cast to a Bentley curve, while the holes array is unwrapped without a
      // cast. A null holes argument throws NullReferenceException, so a caller with no holes
      // should use the single-argument overload.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmGeometryApi.NewSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)outerPerimeter.GetInterface(), holes.GetInterface());
      if (result == null)
        return null;
      return new CIIsmSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)result);
  }
  /// <summary>
  /// Groups several surfaces into one multi-surface. The surfaces array is unwrapped and passed
  /// uncast, like the other array arguments.
  /// </summary>
  IIsmMultiSurface2D
  IIsmGeometryApi.NewMultiSurface2D(IIsmSurface2D_Array surfaces)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D)mIIsmGeometryApi.NewMultiSurface2D(surfaces.GetInterface());
      if (result == null)
        return null;
      return new CIIsmMultiSurface2D((Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D)result);
  }
  /// <summary>
  /// The 3D factories mirror the 2D ones above, with an added z coordinate, and keep the same
  /// unwrap, forward, cast and wrap sequence.
  /// </summary>
  IIsmPoint3D
  IIsmGeometryApi.NewPoint3D(double x, double y, double z)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)mIIsmGeometryApi.NewPoint3D(x, y, z);
      if (result == null)
        return null;
      return new CIIsmPoint3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)result);
  }
  /// <summary>
  /// The six doubles are forwarded in the order x0, y0, z0, x1, y1, z1.
  /// </summary>
  IIsmLineSegment3D
  IIsmGeometryApi.NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D)mIIsmGeometryApi.NewLineSegment3D(x0, y0, z0, x1, y1, z1);
      if (result == null)
        return null;
      return new CIIsmLineSegment3D((Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D)result);
  }
  IIsmLineSegment3D
  IIsmGeometryApi.NewLineSegment3D(IIsmPoint3D point0, IIsmPoint3D point1)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D result;
      // Each end point is unwrapped and cast to a Bentley 3D point. Passing a 2D point object here
      // fails at that cast, not inside Bentley.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D)mIIsmGeometryApi.NewLineSegment3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)point0.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)point1.GetInterface());
      if (result == null)
        return null;
      return new CIIsmLineSegment3D((Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D)result);
  }
  IIsmPolyline3D
  IIsmGeometryApi.NewPolyline3D(WellaNor.double_Array x, WellaNor.double_Array y, WellaNor.double_Array z)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result;
      // The three coordinate arrays are unwrapped independently, and no length comparison happens
      // here, just as in the 2D array overloads.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)mIIsmGeometryApi.NewPolyline3D(x.GetInterface(), y.GetInterface(), z.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline3D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)result);
  }
  IIsmPolyline3D
  IIsmGeometryApi.NewClosedPolyline3D(WellaNor.double_Array x, WellaNor.double_Array y, WellaNor.double_Array z)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result;
      // Forwards to Bentley's closed 3D variant but returns the same CIIsmPolyline3D wrapper as
      // the open one.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)mIIsmGeometryApi.NewClosedPolyline3D(x.GetInterface(), y.GetInterface(), z.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline3D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)result);
  }
  IIsmPolyline3D
  IIsmGeometryApi.NewPolyline3D(IIsmPoint3D_Array points)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)mIIsmGeometryApi.NewPolyline3D(points.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline3D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)result);
  }
  IIsmPolyline3D
  IIsmGeometryApi.NewClosedPolyline3D(IIsmPoint3D_Array points)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D result;
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)mIIsmGeometryApi.NewClosedPolyline3D(points.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPolyline3D((Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D)result);
  }
  IIsmCircularArc3D
  IIsmGeometryApi.NewCircularArc3D(IIsmPoint3D center, double radius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D result;
      // The rAxis and tAxis directions are passed as 3D point objects and go through the same
      // GetInterface and cast as the center. Any of the three being null throws
      // NullReferenceException before the call.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D)mIIsmGeometryApi.NewCircularArc3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)center.GetInterface(), radius, (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)rAxis.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)tAxis.GetInterface(), startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmCircularArc3D((Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D)result);
  }
  IIsmEllipticalArc3D
  IIsmGeometryApi.NewEllipticalArc3D(IIsmPoint3D center, double rAxisRadius, double sAxisRadius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D result;
      // Two radii, one for each of the r and s axes, are forwarded together with the two axis
      // directions. No check is made here that the axes are perpendicular or non-zero.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D)mIIsmGeometryApi.NewEllipticalArc3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)center.GetInterface(), rAxisRadius, sAxisRadius, (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)rAxis.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)tAxis.GetInterface(), startAngle, sweepAngle);
      if (result == null)
        return null;
      return new CIIsmEllipticalArc3D((Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D)result);
  }
  IIsmBsplineCurve3D
  IIsmGeometryApi.NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints, WellaNor.IList_double_ weights, WellaNor.IList_double_ knots, int order, bool isClosed)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D result;
      // Each list is cast to its own declared type, which leaves the reference unchanged, and then
      // unwrapped. The order and isClosed values are forwarded as given.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D)mIIsmGeometryApi.NewBsplineCurve3D(((IList_IIsmPoint3D_)controlPoints).GetInterface(), ((WellaNor.IList_double_)weights).GetInterface(), ((WellaNor.IList_double_)knots).GetInterface(), order, isClosed);
      if (result == null)
        return null;
      return new CIIsmBsplineCurve3D((Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D)result);
  }
  IIsmBsplineCurve3D
  IIsmGeometryApi.NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D result;
      // Control-points-only overload. Weights, knots, order and closure are not supplied here, so
      // their values are whatever the Bentley method uses for this form.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D)mIIsmGeometryApi.NewBsplineCurve3D(((IList_IIsmPoint3D_)controlPoints).GetInterface());
      if (result == null)
        return null;
      return new CIIsmBsplineCurve3D((Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D)result);
  }
  IIsmCurveChain3D
  IIsmGeometryApi.NewCurveChain3D(IIsmCurve3D_Array curves)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D result;
      // Builds a 3D chain from a curve array, unwrapped as a whole in the same way as the 2D
      // chain.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D)mIIsmGeometryApi.NewCurveChain3D(curves.GetInterface());
      if (result == null)
        return null;
      return new CIIsmCurveChain3D((Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D)result);
  }
  IIsmPlane3D
  IIsmGeometryApi.NewPlane3D(IIsmPoint3D originPoint, IIsmPoint3D normalVector)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmPlane3D result;
      // The normal is supplied as a point object and converted like any other point. This method
      // does not normalise it or reject a zero vector.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmPlane3D)mIIsmGeometryApi.NewPlane3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)originPoint.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)normalVector.GetInterface());
      if (result == null)
        return null;
      return new CIIsmPlane3D((Bentley.Structural.Ism.Api_5_0.IIsmPlane3D)result);
  }
  IIsmCylinder3D
  IIsmGeometryApi.NewCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double radius)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D result;
      // A cylinder takes its placement from a coordinate-system wrapper instead of separate
      // points; the radius is forwarded unchecked.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D)mIIsmGeometryApi.NewCylinder3D((Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)coordinateSystem.GetInterface(), radius);
      if (result == null)
        return null;
      return new CIIsmCylinder3D((Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D)result);
  }
  IIsmEllipticalCylinder3D
  IIsmGeometryApi.NewEllipticalCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D result;
      // Same placement input as NewCylinder3D, with two radii along the coordinate system's r and
      // s axes instead of one.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D)mIIsmGeometryApi.NewEllipticalCylinder3D((Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)coordinateSystem.GetInterface(), rAxisRadius, sAxisRadius);
      if (result == null)
        return null;
      return new CIIsmEllipticalCylinder3D((Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D)result);
  }
  IIsmTrimmedSurface3D
  IIsmGeometryApi.NewTrimmedSurface3D(IIsmCurve3D boundary)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result;
      // The first of three trimmed-surface overloads. All three return CIIsmTrimmedSurface3D and
      // differ only in whether an underlying surface and one or two boundaries are supplied.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)mIIsmGeometryApi.NewTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)boundary.GetInterface());
      if (result == null)
        return null;
      return new CIIsmTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)result);
  }
  IIsmTrimmedSurface3D
  IIsmGeometryApi.NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result;
      // Surface and boundary are unwrapped in that order, so a null surface throws before the
      // boundary is examined.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)mIIsmGeometryApi.NewTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)surface.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)boundary.GetInterface());
      if (result == null)
        return null;
      return new CIIsmTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)result);
  }
  IIsmTrimmedSurface3D
  IIsmGeometryApi.NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary1, IIsmCurve3D boundary2)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D result;
      // Takes two boundaries, which are forwarded in the order given; this method does not decide
      // their roles.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)mIIsmGeometryApi.NewTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmSurface3D)surface.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)boundary1.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)boundary2.GetInterface());
      if (result == null)
        return null;
      return new CIIsmTrimmedSurface3D((Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D)result);
  }
  IIsmHalfPlaneSpace3D
  IIsmGeometryApi.NewHalfPlaneSpace3D(IIsmPoint3D referencePoint, IIsmPoint3D normalVector)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D result;
      // Built from a reference point and a normal in the same way as NewPlane3D, but it returns a
      // half-space wrapper instead of a plane.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D)mIIsmGeometryApi.NewHalfPlaneSpace3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)referencePoint.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)normalVector.GetInterface());
      if (result == null)
        return null;
      return new CIIsmHalfPlaneSpace3D((Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D)result);
  }
  IIsmVolumeExtrusion3D
  IIsmGeometryApi.NewVolumeExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmShape2D baseShape, double thickness, IsmExtrusionPlacement placement)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D result;
      // The placement is converted to the Bentley enum by its underlying numeric value, not by
      // member name. If the two enums ever numbered their members differently, a member would map
      // to whichever Bentley member has the same number.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D)mIIsmGeometryApi.NewVolumeExtrusion3D((Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)coordinateSystem.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmShape2D)baseShape.GetInterface(), thickness, (Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement)placement);
      if (result == null)
        return null;
      return new CIIsmVolumeExtrusion3D((Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D)result);
  }
  IIsmSolidExtrusion3D
  IIsmGeometryApi.NewSolidExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmSurface2D baseSurface, double thickness, IsmExtrusionPlacement placement)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D result;
      // Differs from the volume extrusion in taking an IIsmSurface2D base instead of an
      // IIsmShape2D, so surfaces from the 2D polygon, circle or surface factories can be used here
      // directly.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D)mIIsmGeometryApi.NewSolidExtrusion3D((Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)coordinateSystem.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)baseSurface.GetInterface(), thickness, (Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement)placement);
      if (result == null)
        return null;
      return new CIIsmSolidExtrusion3D((Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D)result);
  }
  IIsmAxesOrientation3D
  IIsmGeometryApi.NewAxesOrientation3D(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D result;
      // Axis directions given as point objects. Only r and s are supplied, so any third axis is
      // derived by Bentley, not here.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D)mIIsmGeometryApi.NewAxesOrientation3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)rAxis.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)sAxis.GetInterface());
      if (result == null)
        return null;
      return new CIIsmAxesOrientation3D((Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D)result);
  }
  IIsmAxesOrientation3D
  IIsmGeometryApi.NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D result;
      // Coordinate form of the same orientation, with the r components followed by the s
      // components.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D)mIIsmGeometryApi.NewAxesOrientation3D(rX, rY, rZ, sX, sY, sZ);
      if (result == null)
        return null;
      return new CIIsmAxesOrientation3D((Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D)result);
  }
  IIsmCoordinateSystem3D
  IIsmGeometryApi.NewCoordinateSystem3D(IIsmPoint3D origin, IIsmAxesOrientation3D axes)
  {
      Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D result;
      // Within this class, the usual way to get the coordinate system needed by the cylinder and
      // extrusion factories is to call NewPoint3D, then NewAxesOrientation3D, then this method,
      // and pass the result on.
      result = (Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)mIIsmGeometryApi.NewCoordinateSystem3D((Bentley.Structural.Ism.Api_5_0.IIsmPoint3D)origin.GetInterface(), (Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D)axes.GetInterface());
      if (result == null)
        return null;
      return new CIIsmCoordinateSystem3D((Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D)result);
  }
 
 /// <summary>
 /// Returns the same field as GetInterface but typed as System.Object, so a caller must cast it
 /// back to the Bentley interface before using it.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
  public System.Object GetOriginalObject()
  {
    return mIIsmGeometryApi;
  }
}
}
