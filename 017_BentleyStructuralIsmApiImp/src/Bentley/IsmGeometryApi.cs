/*
 * Provides the geometry factory for two versions of the ISM API contract, Api_4_0 and Api_5_0, by
 * implementing both IIsmGeometryApi interfaces explicitly on one class. Every method is a single
 * return statement: it passes its interface-typed arguments through SC.Cast, forwards raw doubles
 * unchanged, and hands the result to a constructor or a static factory of a concrete Ism geometry
 * type. Both versions build the same concrete types from matching arguments, and Api_5_0 adds
 * B-spline curves. No method reads or writes a field, so calls can come in any order; larger
 * shapes come from feeding the results of earlier calls (points, axes, coordinate systems, curves,
 * surfaces) into later ones. Because the class derives from MarshalByRefObject, a caller in
 * another application domain reaches it through a proxy rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley
{
    namespace Structural
    {
        namespace Ism
        {
            namespace ApiImp
            {
                public partial class IsmGeometryApi : MarshalByRefObject, Api_4_0.IIsmGeometryApi, Api_5_0.IIsmGeometryApi
                {
                    #region Axes orientation 3d

                    /// <summary>
                    /// Explicit implementation, so it is reachable only through an
                    /// Api_4_0.IIsmGeometryApi reference; this lets the same method name exist
                    /// again below for Api_5_0 with a different return type. The returned
                    /// IsmAxesOrientation3D must be convertible to both versions' interfaces, since
                    /// the same constructor serves both. The two vectors are passed r first, then
                    /// s.
                    /// </summary>
                    Api_4_0.IIsmAxesOrientation3D Api_4_0.IIsmGeometryApi.NewAxesOrientation3D(Api_4_0.IIsmPoint3D rAxis, Api_4_0.IIsmPoint3D sAxis)
                    {
                        return new IsmAxesOrientation3D(SC.Cast(rAxis), SC.Cast(sAxis));
                    }

                    /// <summary>
                    /// Component overload of the same factory: rX, rY and rZ form the first vector
                    /// and sX, sY and sZ the second, in that order. This method does not check for
                    /// zero-length or parallel vectors.
                    /// </summary>
                    Api_4_0.IIsmAxesOrientation3D Api_4_0.IIsmGeometryApi.NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ)
                    {
                        return new IsmAxesOrientation3D(rX, rY, rZ, sX, sY, sZ);
                    }
                    #endregion
                    #region 2D Surface

                    /// <summary>
                    /// Circles come from the static IsmPerimeterSurface2D.NewCircle2D rather than
                    /// from a constructor, and the result is typed as the general surface
                    /// interface, not as a circle type. The radius is forwarded with no sign or
                    /// zero check here.
                    /// </summary>
                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewCircle2D(Api_4_0.IIsmPoint2D center, double radius)
                    {
                        return IsmPerimeterSurface2D.NewCircle2D(SC.Cast(center), radius);
                    }

                    /// <summary>
                    /// Same as the point overload, with the center given as two coordinates that go
                    /// straight to the static factory, center first and radius last.
                    /// </summary>
                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewCircle2D(double centerX, double centerY, double radius)
                    {
                        return IsmPerimeterSurface2D.NewCircle2D(centerX, centerY, radius);
                    }
                    #endregion
                    #region Circular Arc

                    /// <summary>
                    /// Both angles are forwarded as given. Their unit and sign convention belong to
                    /// IsmCircularArc2D, and this method rejects neither a zero sweep nor a
                    /// negative radius.
                    /// </summary>
                    Api_4_0.IIsmCircularArc2D Api_4_0.IIsmGeometryApi.NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc2D(centerX, centerY, radius, startAngle, sweepAngle);
                    }

                    /// <summary>
                    /// Point form of the 2D arc. The center goes through SC.Cast, and radius, start
                    /// and sweep keep the same order as the coordinate overload above.
                    /// </summary>
                    Api_4_0.IIsmCircularArc2D Api_4_0.IIsmGeometryApi.NewCircularArc2D(Api_4_0.IIsmPoint2D center, double radius, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc2D(SC.Cast(center), radius, startAngle, sweepAngle);
                    }

                    /// <summary>
                    /// The 3D arc takes an rAxis and a tAxis instead of an orientation object.
                    /// These follow the center and radius in that order, and swapping them would
                    /// still compile because both are points.
                    /// </summary>
                    Api_4_0.IIsmCircularArc3D Api_4_0.IIsmGeometryApi.NewCircularArc3D(Api_4_0.IIsmPoint3D center, double radius, Api_4_0.IIsmPoint3D rAxis, Api_4_0.IIsmPoint3D tAxis, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc3D(SC.Cast(center), radius, SC.Cast(rAxis), SC.Cast(tAxis), startAngle, sweepAngle);
                    }
                    #endregion
                    #region Elliptical Arc

                    /// <summary>
                    /// The two radii are forwarded as xAxisRadius, then yAxisRadius. Exchanging
                    /// them would compile silently and produce a different ellipse.
                    /// </summary>
                    Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmGeometryApi.NewEllipticalArc2D(Api_4_0.IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc2D(SC.Cast(center), xAxisRadius, yAxisRadius, startAngle, sweepAngle);
                    }

                    Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmGeometryApi.NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc2D(centerX, centerY, xAxisRadius, yAxisRadius, startAngle, sweepAngle);
                    }

                    /// <summary>
                    /// Mirrors NewCircularArc3D but takes two radii, rAxisRadius then sAxisRadius.
                    /// Both radii come before the two axis points.
                    /// </summary>
                    Api_4_0.IIsmEllipticalArc3D Api_4_0.IIsmGeometryApi.NewEllipticalArc3D(Api_4_0.IIsmPoint3D center, double rAxisRadius, double sAxisRadius, Api_4_0.IIsmPoint3D rAxis, Api_4_0.IIsmPoint3D tAxis, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc3D(SC.Cast(center), rAxisRadius, sAxisRadius, SC.Cast(rAxis), SC.Cast(tAxis), startAngle, sweepAngle);
                    }
                    #endregion
                    #region Polygon

                    /// <summary>
                    /// Differs from NewPolyline2D only in passing
                    /// IsmPolylineCreationFlags.AddPointToClose instead of None. This method does
                    /// not check the points array for null or for being empty.
                    /// </summary>
                    Api_4_0.IIsmPolyline2D Api_4_0.IIsmGeometryApi.NewClosedPolyline2D(Api_4_0.IIsmPoint2D[] points)
                    {
                        return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
                    }

                    /// <summary>
                    /// Coordinate-array form: x and y are forwarded as separate arrays, and their
                    /// lengths are not compared here. For example, a triangle needs three x values
                    /// and three y values, and any mismatch is left to IsmPolyline2D.
                    /// </summary>
                    Api_4_0.IIsmPolyline2D Api_4_0.IIsmGeometryApi.NewClosedPolyline2D(double[] x, double[] y)
                    {
                        return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.AddPointToClose);
                    }

                    /// <summary>
                    /// 3D counterpart of the closed point overload, with the same closing flag.
                    /// </summary>
                    Api_4_0.IIsmPolyline3D Api_4_0.IIsmGeometryApi.NewClosedPolyline3D(Api_4_0.IIsmPoint3D[] points)
                    {
                        return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
                    }

                    /// <summary>
                    /// Takes three parallel arrays in x, y, z order, with no length check in this
                    /// method.
                    /// </summary>
                    Api_4_0.IIsmPolyline3D Api_4_0.IIsmGeometryApi.NewClosedPolyline3D(double[] x, double[] y, double[] z)
                    {
                        return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.AddPointToClose);
                    }
                    #endregion

                    #region CoordinateSystem3D

                    /// <summary>
                    /// Pairs an origin with an axes orientation, such as one built by
                    /// NewAxesOrientation3D. The result is the input that the cylinder and
                    /// extrusion factories below expect.
                    /// </summary>
                    Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmGeometryApi.NewCoordinateSystem3D(Api_4_0.IIsmPoint3D origin, Api_4_0.IIsmAxesOrientation3D axes)
                    {
                        return new IsmCoordinateSystem3D(SC.Cast(origin), SC.Cast(axes));
                    }
                    #endregion
                    #region Curve Chain

                    /// <summary>
                    /// The curve array is forwarded as a whole. Whether consecutive curves must
                    /// meet end to start is decided by IsmCurveChain2D, not here.
                    /// </summary>
                    Api_4_0.IIsmCurveChain2D Api_4_0.IIsmGeometryApi.NewCurveChain2D(Api_4_0.IIsmCurve2D[] curves)
                    {
                        return new IsmCurveChain2D(SC.Cast(curves));
                    }

                    /// <summary>
                    /// 3D form of the chain, taking 3D curves.
                    /// </summary>
                    Api_4_0.IIsmCurveChain3D Api_4_0.IIsmGeometryApi.NewCurveChain3D(Api_4_0.IIsmCurve3D[] curves)
                    {
                        return new IsmCurveChain3D(SC.Cast(curves));
                    }
                    #endregion
                    #region HalfPlaneSpace3D

                    /// <summary>
                    /// Forwards the reference point first and the normal vector second. Contrast
                    /// NewPlane3D further down, which passes its two points in the reverse of its
                    /// parameter order.
                    /// </summary>
                    Api_4_0.IIsmHalfPlaneSpace3D Api_4_0.IIsmGeometryApi.NewHalfPlaneSpace3D(Api_4_0.IIsmPoint3D referencePoint, Api_4_0.IIsmPoint3D normalVector)
                    {
                        return new IsmHalfPlaneSpace3D(SC.Cast(referencePoint), SC.Cast(normalVector));
                    }
                    #endregion
                    #region Line Segment

                    /// <summary>
                    /// point0 is passed first and point1 second; swapping them would compile
                    /// because both parameters share a type.
                    /// </summary>
                    Api_4_0.IIsmLineSegment2D Api_4_0.IIsmGeometryApi.NewLineSegment2D(Api_4_0.IIsmPoint2D point0, Api_4_0.IIsmPoint2D point1)
                    {
                        return new IsmLineSegment2D(SC.Cast(point0), SC.Cast(point1));
                    }

                    /// <summary>
                    /// Scalar form of the 2D segment: x0 and y0 describe the first point, and x1
                    /// and y1 the second.
                    /// </summary>
                    Api_4_0.IIsmLineSegment2D Api_4_0.IIsmGeometryApi.NewLineSegment2D(double x0, double y0, double x1, double y1)
                    {
                        return new IsmLineSegment2D(x0, y0, x1, y1);
                    }

                    /// <summary>
                    /// 3D segment from two points, passed in parameter order.
                    /// </summary>
                    Api_4_0.IIsmLineSegment3D Api_4_0.IIsmGeometryApi.NewLineSegment3D(Api_4_0.IIsmPoint3D point0, Api_4_0.IIsmPoint3D point1)
                    {
                        return new IsmLineSegment3D(SC.Cast(point0), SC.Cast(point1));
                    }

                    /// <summary>
                    /// Six scalars forwarded in start-then-end order, each as x, y, z.
                    /// </summary>
                    Api_4_0.IIsmLineSegment3D Api_4_0.IIsmGeometryApi.NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1)
                    {
                        return new IsmLineSegment3D(x0, y0, z0, x1, y1, z1);
                    }
                    #endregion
                    #region MultiSurface2D

                    /// <summary>
                    /// Groups several 2D surfaces, for example circles or polygons from the
                    /// factories here, into one object. The whole array goes to IsmMultiSurface2D.
                    /// </summary>
                    Api_4_0.IIsmMultiSurface2D Api_4_0.IIsmGeometryApi.NewMultiSurface2D(Api_4_0.IIsmSurface2D[] surfaces)
                    {
                        return new IsmMultiSurface2D(SC.Cast(surfaces));
                    }
                    #endregion
                    #region Point

                    /// <summary>
                    /// Points feed most other factories in this class. A point from this Api_4_0
                    /// method is typed for the Api_4_0 overloads.
                    /// </summary>
                    Api_4_0.IIsmPoint2D Api_4_0.IIsmGeometryApi.NewPoint2D(double x, double y)
                    {
                        return new IsmPoint2D(x, y);
                    }

                    /// <summary>
                    /// 3D point; its interface type is also used here for vectors such as axes and
                    /// normals.
                    /// </summary>
                    Api_4_0.IIsmPoint3D Api_4_0.IIsmGeometryApi.NewPoint3D(double x, double y, double z)
                    {
                        return new IsmPoint3D(x, y, z);
                    }
                    #endregion
                    #region 2D Perimeter Surface

                    /// <summary>
                    /// Returns a filled surface built by IsmPerimeterSurface2D.NewPolygon2D. In
                    /// contrast, NewClosedPolyline2D returns a polyline curve created with the
                    /// closing flag.
                    /// </summary>
                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewPolygon2D(Api_4_0.IIsmPoint2D[] points)
                    {
                        return IsmPerimeterSurface2D.NewPolygon2D(SC.Cast(points));
                    }

                    /// <summary>
                    /// Coordinate-array form of the polygon surface. The two arrays go to the
                    /// static factory without a length check here.
                    /// </summary>
                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewPolygon2D(double[] x, double[] y)
                    {
                        return IsmPerimeterSurface2D.NewPolygon2D(x, y);
                    }
                    #endregion
                    #region Polyline

                    /// <summary>
                    /// Open polyline: IsmPolylineCreationFlags.None is its only difference from
                    /// NewClosedPolyline2D, so choosing the wrong method changes only the flag
                    /// passed.
                    /// </summary>
                    Api_4_0.IIsmPolyline2D Api_4_0.IIsmGeometryApi.NewPolyline2D(Api_4_0.IIsmPoint2D[] points)
                    {
                        return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.None);
                    }

                    Api_4_0.IIsmPolyline2D Api_4_0.IIsmGeometryApi.NewPolyline2D(double[] x, double[] y)
                    {
                        return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.None);
                    }

                    /// <summary>
                    /// Open 3D polyline from points, using IsmPolylineCreationFlags.None.
                    /// </summary>
                    Api_4_0.IIsmPolyline3D Api_4_0.IIsmGeometryApi.NewPolyline3D(Api_4_0.IIsmPoint3D[] points)
                    {
                        return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.None);
                    }

                    /// <summary>
                    /// Open 3D polyline from three parallel coordinate arrays.
                    /// </summary>
                    Api_4_0.IIsmPolyline3D Api_4_0.IIsmGeometryApi.NewPolyline3D(double[] x, double[] y, double[] z)
                    {
                        return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.None);
                    }
                    #endregion
                    #region SolidExtrusion

                    /// <summary>
                    /// Takes a 2D surface as the base, while NewVolumeExtrusion3D takes the broader
                    /// IIsmShape2D. The placement enum also goes through SC.Cast, like the object
                    /// arguments, before the constructor sees it. Thickness is forwarded unchecked.
                    /// </summary>
                    Api_4_0.IIsmSolidExtrusion3D Api_4_0.IIsmGeometryApi.NewSolidExtrusion3D(Api_4_0.IIsmCoordinateSystem3D coordinateSystem, Api_4_0.IIsmSurface2D baseSurface,
                        double thickness, Api_4_0.IsmExtrusionPlacement placement)
                    {
                        return new IsmSolidExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseSurface), thickness, SC.Cast(placement));
                    }
                    #endregion
                    #region Surface2D

                    /// <summary>
                    /// The outer perimeter and the hole curves reach the constructor as two
                    /// separate arguments, and the holes array goes through SC.Cast.
                    /// </summary>
                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewSurface2D(Api_4_0.IIsmCurve2D outerPerimeter, Api_4_0.IIsmCurve2D[] holes)
                    {
                        return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), SC.Cast(holes));
                    }

                    Api_4_0.IIsmSurface2D Api_4_0.IIsmGeometryApi.NewSurface2D(Api_4_0.IIsmCurve2D outerPerimeter)
                    {
                        // The cast gives null the type IsmCurve2D[], so overload resolution binds
                        // to the perimeter-and-holes constructor. Without the cast, the call could
                        // be ambiguous or could bind to another overload that accepts a null
                        // second argument.
                        return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), (IsmCurve2D[])null);
                    }
                    #endregion
                    #region VolumeExtrusion

                    /// <summary>
                    /// Same argument layout as NewSolidExtrusion3D, but the base is a shape rather
                    /// than a surface, and the object built is an IsmVolumeExtrusion3D.
                    /// </summary>
                    Api_4_0.IIsmVolumeExtrusion3D Api_4_0.IIsmGeometryApi.NewVolumeExtrusion3D(Api_4_0.IIsmCoordinateSystem3D coordinateSystem, Api_4_0.IIsmShape2D baseShape,
                        double thickness, Api_4_0.IsmExtrusionPlacement placement)
                    {
                        return new IsmVolumeExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseShape), thickness, SC.Cast(placement));
                    }

                    #endregion

                    #region Plane3D

                    Api_4_0.IIsmPlane3D Api_4_0.IIsmGeometryApi.NewPlane3D(Api_4_0.IIsmPoint3D originPoint, Api_4_0.IIsmPoint3D normalVector)
                    {
                        // The arguments reach IsmPlane3D in the reverse of this method's parameter
                        // order: normalVector first, originPoint second. Keep this order when
                        // editing, because both values are points and swapping them would compile
                        // but build a different plane.
                        return new IsmPlane3D(SC.Cast(normalVector), SC.Cast(originPoint));
                    }
                    #endregion

                    #region Cylinder3D

                    /// <summary>
                    /// Takes its placement from a coordinate system plus a single radius. The
                    /// elliptical form below takes two radii instead.
                    /// </summary>
                    Api_4_0.IIsmCylinder3D Api_4_0.IIsmGeometryApi.NewCylinder3D(Api_4_0.IIsmCoordinateSystem3D coordinateSystem, double radius)
                    {
                        return new IsmCylinder3D(SC.Cast(coordinateSystem), radius);
                    }
                    #endregion

                    #region Ellipitcal Cylinder 3D

                    /// <summary>
                    /// The two radii are forwarded rAxisRadius then sAxisRadius, after the
                    /// coordinate system.
                    /// </summary>
                    Api_4_0.IIsmEllipticalCylinder3D Api_4_0.IIsmGeometryApi.NewEllipticalCylinder3D(Api_4_0.IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius)
                    {
                        return new IsmEllipticalCylinder3D(SC.Cast(coordinateSystem), rAxisRadius, sAxisRadius);
                    }
                    #endregion

                    #region Trimmed Surface 3D

                    /// <summary>
                    /// The three overloads differ in what they pass: a boundary alone, a surface
                    /// with one boundary, or a surface with two boundaries. Each forwards its
                    /// arguments in the order given.
                    /// </summary>
                    Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_4_0.IIsmCurve3D boundary)
                    {
                        return new IsmTrimmedSurface3D(SC.Cast(boundary));
                    }

                    Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_4_0.IIsmSurface3D surface, Api_4_0.IIsmCurve3D boundary)
                    {
                        return new IsmTrimmedSurface3D(SC.Cast(surface), SC.Cast(boundary));
                    }

                    Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_4_0.IIsmSurface3D surface, Api_4_0.IIsmCurve3D boundary1,
                        Api_4_0.IIsmCurve3D boundary2)
                    {
                        // The two boundaries keep their order, boundary1 then boundary2.
                        return new IsmTrimmedSurface3D(SC.Cast(surface), SC.Cast(boundary1), SC.Cast(boundary2));
                    }
                    #endregion

                    #region Axes Orientation 3D

                    /// <summary>
                    /// From here on, each Api_5_0 method repeats its Api_4_0 counterpart with
                    /// version 5 interface types and calls the same constructor or static factory.
                    /// A change made to one version's method has to be mirrored here to keep both
                    /// versions building identical objects.
                    /// </summary>
                    Api_5_0.IIsmAxesOrientation3D Api_5_0.IIsmGeometryApi.NewAxesOrientation3D(Api_5_0.IIsmPoint3D rAxis, Api_5_0.IIsmPoint3D sAxis)
                    {
                        return new IsmAxesOrientation3D(SC.Cast(rAxis), SC.Cast(sAxis));
                    }

                    Api_5_0.IIsmAxesOrientation3D Api_5_0.IIsmGeometryApi.NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ)
                    {
                        return new IsmAxesOrientation3D(rX, rY, rZ, sX, sY, sZ);
                    }
                    #endregion
                    #region 2D Surface

                    /// <summary>
                    /// As in the Api_4_0 circle, the result comes from the static
                    /// IsmPerimeterSurface2D.NewCircle2D and is typed as a general surface.
                    /// </summary>
                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewCircle2D(Api_5_0.IIsmPoint2D center, double radius)
                    {
                        return IsmPerimeterSurface2D.NewCircle2D(SC.Cast(center), radius);
                    }

                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewCircle2D(double centerX, double centerY, double radius)
                    {
                        return IsmPerimeterSurface2D.NewCircle2D(centerX, centerY, radius);
                    }
                    #endregion
                    #region Circular Arc

                    /// <summary>
                    /// Arc angles are forwarded unchanged, exactly as in the Api_4_0 version.
                    /// </summary>
                    Api_5_0.IIsmCircularArc2D Api_5_0.IIsmGeometryApi.NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc2D(centerX, centerY, radius, startAngle, sweepAngle);
                    }

                    Api_5_0.IIsmCircularArc2D Api_5_0.IIsmGeometryApi.NewCircularArc2D(Api_5_0.IIsmPoint2D center, double radius, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc2D(SC.Cast(center), radius, startAngle, sweepAngle);
                    }

                    /// <summary>
                    /// rAxis and tAxis keep the same position after the center and radius as in the
                    /// Api_4_0 3D arc.
                    /// </summary>
                    Api_5_0.IIsmCircularArc3D Api_5_0.IIsmGeometryApi.NewCircularArc3D(Api_5_0.IIsmPoint3D center, double radius, Api_5_0.IIsmPoint3D rAxis, Api_5_0.IIsmPoint3D tAxis, double startAngle, double sweepAngle)
                    {
                        return new IsmCircularArc3D(SC.Cast(center), radius, SC.Cast(rAxis), SC.Cast(tAxis), startAngle, sweepAngle);
                    }
                    #endregion
                    #region Elliptical Arc

                    Api_5_0.IIsmEllipticalArc2D Api_5_0.IIsmGeometryApi.NewEllipticalArc2D(Api_5_0.IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc2D(SC.Cast(center), xAxisRadius, yAxisRadius, startAngle, sweepAngle);
                    }

                    Api_5_0.IIsmEllipticalArc2D Api_5_0.IIsmGeometryApi.NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc2D(centerX, centerY, xAxisRadius, yAxisRadius, startAngle, sweepAngle);
                    }

                    /// <summary>
                    /// Radii come before the axis points, as in the Api_4_0 3D elliptical arc.
                    /// </summary>
                    Api_5_0.IIsmEllipticalArc3D Api_5_0.IIsmGeometryApi.NewEllipticalArc3D(Api_5_0.IIsmPoint3D center, double rAxisRadius, double sAxisRadius, Api_5_0.IIsmPoint3D rAxis, Api_5_0.IIsmPoint3D tAxis, double startAngle, double sweepAngle)
                    {
                        return new IsmEllipticalArc3D(SC.Cast(center), rAxisRadius, sAxisRadius, SC.Cast(rAxis), SC.Cast(tAxis), startAngle, sweepAngle);
                    }
                    #endregion

                    #region Bsplinecurve3D

                    /// <summary>
                    /// B-spline factory that has no Api_4_0 counterpart. The control points are
                    /// copied with LINQ ToArray before SC.Cast, and ToArray throws
                    /// ArgumentNullException if controlPoints is null. The weights and knots lists
                    /// are handed over as the caller's objects, and order and isClosed are
                    /// forwarded without any check here.
                    /// </summary>
                    Api_5_0.IIsmBsplineCurve3D Api_5_0.IIsmGeometryApi.NewBsplineCurve3D(IList<Api_5_0.IIsmPoint3D> controlPoints, IList<double> weights, IList<double> knots, int order, bool isClosed)
                    {
                        return new IsmBsplineCurve3D(SC.Cast(controlPoints.ToArray()), weights, knots, order, isClosed);
                    }

                    /// <summary>
                    /// Control-points-only overload. It also copies the list with ToArray and
                    /// leaves the weights, knots, order and closure to this IsmBsplineCurve3D
                    /// constructor.
                    /// </summary>
                    Api_5_0.IIsmBsplineCurve3D Api_5_0.IIsmGeometryApi.NewBsplineCurve3D(IList<Api_5_0.IIsmPoint3D> controlPoints)
                    {
                        return new IsmBsplineCurve3D(SC.Cast(controlPoints.ToArray()));
                    }
                    #endregion
                    #region Polygon

                    /// <summary>
                    /// Closed 2D polyline using IsmPolylineCreationFlags.AddPointToClose, as in the
                    /// Api_4_0 version.
                    /// </summary>
                    Api_5_0.IIsmPolyline2D Api_5_0.IIsmGeometryApi.NewClosedPolyline2D(Api_5_0.IIsmPoint2D[] points)
                    {
                        return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
                    }

                    Api_5_0.IIsmPolyline2D Api_5_0.IIsmGeometryApi.NewClosedPolyline2D(double[] x, double[] y)
                    {
                        return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.AddPointToClose);
                    }

                    Api_5_0.IIsmPolyline3D Api_5_0.IIsmGeometryApi.NewClosedPolyline3D(Api_5_0.IIsmPoint3D[] points)
                    {
                        return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
                    }

                    Api_5_0.IIsmPolyline3D Api_5_0.IIsmGeometryApi.NewClosedPolyline3D(double[] x, double[] y, double[] z)
                    {
                        return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.AddPointToClose);
                    }
                    #endregion

                    #region CoordinateSystem3D

                    /// <summary>
                    /// Version 5 coordinate system, fed by the Api_5_0 axes factory above.
                    /// </summary>
                    Api_5_0.IIsmCoordinateSystem3D Api_5_0.IIsmGeometryApi.NewCoordinateSystem3D(Api_5_0.IIsmPoint3D origin, Api_5_0.IIsmAxesOrientation3D axes)
                    {
                        return new IsmCoordinateSystem3D(SC.Cast(origin), SC.Cast(axes));
                    }
                    #endregion
                    #region Curve Chain

                    Api_5_0.IIsmCurveChain2D Api_5_0.IIsmGeometryApi.NewCurveChain2D(Api_5_0.IIsmCurve2D[] curves)
                    {
                        return new IsmCurveChain2D(SC.Cast(curves));
                    }

                    Api_5_0.IIsmCurveChain3D Api_5_0.IIsmGeometryApi.NewCurveChain3D(Api_5_0.IIsmCurve3D[] curves)
                    {
                        return new IsmCurveChain3D(SC.Cast(curves));
                    }
                    #endregion
                    #region HalfPlaneSpace3D

                    /// <summary>
                    /// Reference point first, normal second, unlike NewPlane3D below.
                    /// </summary>
                    Api_5_0.IIsmHalfPlaneSpace3D Api_5_0.IIsmGeometryApi.NewHalfPlaneSpace3D(Api_5_0.IIsmPoint3D referencePoint, Api_5_0.IIsmPoint3D normalVector)
                    {
                        return new IsmHalfPlaneSpace3D(SC.Cast(referencePoint), SC.Cast(normalVector));
                    }
                    #endregion
                    #region Line Segment

                    Api_5_0.IIsmLineSegment2D Api_5_0.IIsmGeometryApi.NewLineSegment2D(Api_5_0.IIsmPoint2D point0, Api_5_0.IIsmPoint2D point1)
                    {
                        return new IsmLineSegment2D(SC.Cast(point0), SC.Cast(point1));
                    }

                    Api_5_0.IIsmLineSegment2D Api_5_0.IIsmGeometryApi.NewLineSegment2D(double x0, double y0, double x1, double y1)
                    {
                        return new IsmLineSegment2D(x0, y0, x1, y1);
                    }

                    Api_5_0.IIsmLineSegment3D Api_5_0.IIsmGeometryApi.NewLineSegment3D(Api_5_0.IIsmPoint3D point0, Api_5_0.IIsmPoint3D point1)
                    {
                        return new IsmLineSegment3D(SC.Cast(point0), SC.Cast(point1));
                    }

                    Api_5_0.IIsmLineSegment3D Api_5_0.IIsmGeometryApi.NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1)
                    {
                        return new IsmLineSegment3D(x0, y0, z0, x1, y1, z1);
                    }
                    #endregion
                    #region MultiSurface2D

                    /// <summary>
                    /// Version 5 surfaces array forwarded whole to IsmMultiSurface2D.
                    /// </summary>
                    Api_5_0.IIsmMultiSurface2D Api_5_0.IIsmGeometryApi.NewMultiSurface2D(Api_5_0.IIsmSurface2D[] surfaces)
                    {
                        return new IsmMultiSurface2D(SC.Cast(surfaces));
                    }
                    #endregion
                    #region Point

                    Api_5_0.IIsmPoint2D Api_5_0.IIsmGeometryApi.NewPoint2D(double x, double y)
                    {
                        return new IsmPoint2D(x, y);
                    }

                    Api_5_0.IIsmPoint3D Api_5_0.IIsmGeometryApi.NewPoint3D(double x, double y, double z)
                    {
                        return new IsmPoint3D(x, y, z);
                    }
                    #endregion
                    #region 2D Perimeter Surface

                    /// <summary>
                    /// Filled polygon surface built by the static IsmPerimeterSurface2D factory,
                    /// not a polyline.
                    /// </summary>
                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewPolygon2D(Api_5_0.IIsmPoint2D[] points)
                    {
                        return IsmPerimeterSurface2D.NewPolygon2D(SC.Cast(points));
                    }

                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewPolygon2D(double[] x, double[] y)
                    {
                        return IsmPerimeterSurface2D.NewPolygon2D(x, y);
                    }
                    #endregion
                    #region Polyline

                    /// <summary>
                    /// Open polyline built with the None flag, as in the Api_4_0 version.
                    /// </summary>
                    Api_5_0.IIsmPolyline2D Api_5_0.IIsmGeometryApi.NewPolyline2D(Api_5_0.IIsmPoint2D[] points)
                    {
                        return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.None);
                    }

                    Api_5_0.IIsmPolyline2D Api_5_0.IIsmGeometryApi.NewPolyline2D(double[] x, double[] y)
                    {
                        return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.None);
                    }

                    Api_5_0.IIsmPolyline3D Api_5_0.IIsmGeometryApi.NewPolyline3D(Api_5_0.IIsmPoint3D[] points)
                    {
                        return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.None);
                    }

                    Api_5_0.IIsmPolyline3D Api_5_0.IIsmGeometryApi.NewPolyline3D(double[] x, double[] y, double[] z)
                    {
                        return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.None);
                    }
                    #endregion
                    #region SolidExtrusion

                    /// <summary>
                    /// Placement goes through SC.Cast here too, from the Api_5_0 enum type.
                    /// </summary>
                    Api_5_0.IIsmSolidExtrusion3D Api_5_0.IIsmGeometryApi.NewSolidExtrusion3D(Api_5_0.IIsmCoordinateSystem3D coordinateSystem, Api_5_0.IIsmSurface2D baseSurface,
                        double thickness, Api_5_0.IsmExtrusionPlacement placement)
                    {
                        return new IsmSolidExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseSurface), thickness, SC.Cast(placement));
                    }
                    #endregion
                    #region Surface2D

                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewSurface2D(Api_5_0.IIsmCurve2D outerPerimeter, Api_5_0.IIsmCurve2D[] holes)
                    {
                        return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), SC.Cast(holes));
                    }

                    Api_5_0.IIsmSurface2D Api_5_0.IIsmGeometryApi.NewSurface2D(Api_5_0.IIsmCurve2D outerPerimeter)
                    {
                        // The null is typed IsmCurve2D[] to fix overload resolution, as in the
                        // Api_4_0 NewSurface2D.
                        return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), (IsmCurve2D[])null);
                    }
                    #endregion
                    #region VolumeExtrusion

                    Api_5_0.IIsmVolumeExtrusion3D Api_5_0.IIsmGeometryApi.NewVolumeExtrusion3D(Api_5_0.IIsmCoordinateSystem3D coordinateSystem, Api_5_0.IIsmShape2D baseShape,
                        double thickness, Api_5_0.IsmExtrusionPlacement placement)
                    {
                        // Volume extrusion over a version 5 shape, in the same argument order as
                        // the solid extrusion.
                        return new IsmVolumeExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseShape), thickness, SC.Cast(placement));
                    }

                    #endregion

                    #region Plane3D

                    Api_5_0.IIsmPlane3D Api_5_0.IIsmGeometryApi.NewPlane3D(Api_5_0.IIsmPoint3D originPoint, Api_5_0.IIsmPoint3D normalVector)
                    {
                        // Same reversed order as the Api_4_0 NewPlane3D: the normal vector goes
                        // first, then the origin point.
                        return new IsmPlane3D(SC.Cast(normalVector), SC.Cast(originPoint));
                    }
                    #endregion

                    #region Cylinder3D

                    Api_5_0.IIsmCylinder3D Api_5_0.IIsmGeometryApi.NewCylinder3D(Api_5_0.IIsmCoordinateSystem3D coordinateSystem, double radius)
                    {
                        // Cylinder built from a coordinate system and one radius.
                        return new IsmCylinder3D(SC.Cast(coordinateSystem), radius);
                    }
                    #endregion

                    #region Ellipitcal Cylinder 3D

                    Api_5_0.IIsmEllipticalCylinder3D Api_5_0.IIsmGeometryApi.NewEllipticalCylinder3D(Api_5_0.IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius)
                    {
                        // rAxisRadius is passed before sAxisRadius.
                        return new IsmEllipticalCylinder3D(SC.Cast(coordinateSystem), rAxisRadius, sAxisRadius);
                    }
                    #endregion

                    #region Trimmed Surface 3D

                    /// <summary>
                    /// Version 5 trimmed surface built from a boundary alone, with no surface
                    /// argument.
                    /// </summary>
                    Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_5_0.IIsmCurve3D boundary)
                    {
                        return new IsmTrimmedSurface3D(SC.Cast(boundary));
                    }

                    Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_5_0.IIsmSurface3D surface, Api_5_0.IIsmCurve3D boundary)
                    {
                        return new IsmTrimmedSurface3D(SC.Cast(surface), SC.Cast(boundary));
                    }

                    Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmGeometryApi.NewTrimmedSurface3D(Api_5_0.IIsmSurface3D surface, Api_5_0.IIsmCurve3D boundary1,
                        Api_5_0.IIsmCurve3D boundary2)
                    {
                        // Two-boundary form: surface first, then boundary1 and boundary2 in order.
                        return new IsmTrimmedSurface3D(SC.Cast(surface), SC.Cast(boundary1), SC.Cast(boundary2));
                    }
                    #endregion
                }
            }
        }
    }
}
