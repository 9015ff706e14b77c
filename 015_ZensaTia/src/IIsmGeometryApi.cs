/*
 * Provides COM clients with a factory for ISM geometry: apart from GetInterface, each member
 * returns a 2D or 3D point, curve, surface, space, volume, axes orientation or coordinate system.
 * These are built from raw coordinates or from geometry objects already made. Many shapes come in
 * two overloads, one taking doubles and one taking point objects, so geometry can be built either
 * way. Arrays and lists pass through named non-generic types such as double_Array and
 * IList_IIsmPoint3D_.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("FBFFF565-5E72-4799-9F73-4EC97CB39856")] public interface IIsmGeometryApi {
        [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometryApi GetInterface();
        IIsmPoint2D NewPoint2D(double x, double y);
        IIsmLineSegment2D NewLineSegment2D(double x0, double y0, double x1, double y1);
        IIsmLineSegment2D NewLineSegment2D(IIsmPoint2D point0, IIsmPoint2D point1);
        /// <summary>
        /// The x and y arrays are parallel coordinate arrays; for example, x = {0, 2} and y = {0,
        /// 3} describe the vertices (0,0) and (2,3).
        /// </summary>
        IIsmPolyline2D NewPolyline2D(double_Array x, double_Array y);
        IIsmPolyline2D NewPolyline2D(IIsmPoint2D_Array points);
        /// <summary>
        /// The closed form returns the same IIsmPolyline2D type as the open form, so closure is
        /// part of the value, not of its type.
        /// </summary>
        IIsmPolyline2D NewClosedPolyline2D(double_Array x, double_Array y);
        IIsmPolyline2D NewClosedPolyline2D(IIsmPoint2D_Array points);
        IIsmCircularArc2D NewCircularArc2D(IIsmPoint2D center, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc2D NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmCurveChain2D NewCurveChain2D(IIsmCurve2D_Array curves);
        /// <summary>
        /// Polygons, circles and general surfaces all return IIsmSurface2D, so their kind cannot be
        /// told from the returned type.
        /// </summary>
        IIsmSurface2D NewPolygon2D(double_Array x, double_Array y);
        IIsmSurface2D NewPolygon2D(IIsmPoint2D_Array points);
        IIsmSurface2D NewCircle2D(double centerX, double centerY, double radius);
        IIsmSurface2D NewCircle2D(IIsmPoint2D center, double radius);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter);
        /// <summary>
        /// This overload adds an array of hole curves to the outer perimeter.
        /// </summary>
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter, IIsmCurve2D_Array holes);
        IIsmMultiSurface2D NewMultiSurface2D(IIsmSurface2D_Array surfaces);
        IIsmPoint3D NewPoint3D(double x, double y, double z);
        IIsmLineSegment3D NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1);
        IIsmLineSegment3D NewLineSegment3D(IIsmPoint3D point0, IIsmPoint3D point1);
        IIsmPolyline3D NewPolyline3D(double_Array x, double_Array y, double_Array z);
        IIsmPolyline3D NewClosedPolyline3D(double_Array x, double_Array y, double_Array z);
        IIsmPolyline3D NewPolyline3D(IIsmPoint3D_Array points);
        IIsmPolyline3D NewClosedPolyline3D(IIsmPoint3D_Array points);
        /// <summary>
        /// Unlike the 2D arc, the 3D arc also takes rAxis and tAxis vectors, since a centre and a
        /// radius alone do not fix its plane in space.
        /// </summary>
        IIsmCircularArc3D NewCircularArc3D(IIsmPoint3D center, double radius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmEllipticalArc3D NewEllipticalArc3D(IIsmPoint3D center, double rAxisRadius, double sAxisRadius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        /// <summary>
        /// The full overload takes weights, knots, order and a closed flag; the short overload
        /// below takes control points only.
        /// </summary>
        IIsmBsplineCurve3D NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints, IList_double_ weights, IList_double_ knots, int order, bool isClosed);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints);
        IIsmCurveChain3D NewCurveChain3D(IIsmCurve3D_Array curves);
        IIsmPlane3D NewPlane3D(IIsmPoint3D originPoint, IIsmPoint3D normalVector);
        IIsmCylinder3D NewCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double radius);
        IIsmEllipticalCylinder3D NewEllipticalCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius);
        /// <summary>
        /// A trimmed surface can be built from one boundary alone, from a surface and one boundary,
        /// or from a surface and two boundaries.
        /// </summary>
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary1, IIsmCurve3D boundary2);
        IIsmHalfPlaneSpace3D NewHalfPlaneSpace3D(IIsmPoint3D referencePoint, IIsmPoint3D normalVector);
        /// <summary>
        /// The volume extrusion takes an IIsmShape2D base and the solid extrusion an IIsmSurface2D
        /// base; both also take a coordinate system, a thickness and an IsmExtrusionPlacement.
        /// </summary>
        IIsmVolumeExtrusion3D NewVolumeExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmShape2D baseShape, double thickness, IsmExtrusionPlacement placement);
        IIsmSolidExtrusion3D NewSolidExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmSurface2D baseSurface, double thickness, IsmExtrusionPlacement placement);
        /// <summary>
        /// The axes come either as two vectors or as six components, r then s, each in x, y, z
        /// order; no t axis is passed.
        /// </summary>
        IIsmAxesOrientation3D NewAxesOrientation3D(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        IIsmAxesOrientation3D NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ);
        /// <summary>
        /// This needs an IIsmAxesOrientation3D, so the orientation has to be built first with
        /// NewAxesOrientation3D.
        /// </summary>
        IIsmCoordinateSystem3D NewCoordinateSystem3D(IIsmPoint3D origin, IIsmAxesOrientation3D axes);
    }
}
