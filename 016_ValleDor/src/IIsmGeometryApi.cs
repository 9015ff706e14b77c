/*
 * Factory for the geometry values used across these interfaces: points, axes, coordinate systems,
 * curves, surfaces, spaces and volumes. Many shapes have two overloads, one taking raw doubles and
 * one taking IIsmPoint2D or IIsmPoint3D objects built with NewPoint2D or NewPoint3D. Composite
 * values are built bottom-up: an axes orientation and an origin make a coordinate system, which
 * then places cylinders and extrusions. GetInterface exposes the wrapped library interface and is
 * hidden from COM.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("0D497A17-1208-4877-A7B6-437F3672C613")]
    public interface IIsmGeometryApi
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmGeometryApi GetInterface();
        /// <summary>
        /// Axes are given by the R and S directions only, either as six components (rX, rY, rZ, sX,
        /// sY, sZ) or as two point vectors; no T axis is passed.
        /// </summary>
        IIsmAxesOrientation3D NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ);
        IIsmAxesOrientation3D NewAxesOrientation3D(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        /// <summary>
        /// The one-argument form takes only control points. The full form also takes weights,
        /// knots, an integer order and an isClosed flag.
        /// </summary>
        IIsmBsplineCurve3D NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList_IIsmPoint3D_ controlPoints, CalteRio.IList_double_ weights, CalteRio.IList_double_ knots, int order, bool isClosed);
        /// <summary>
        /// Arcs take a start angle and a sweep angle rather than an end angle.
        /// </summary>
        IIsmCircularArc2D NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc2D NewCircularArc2D(IIsmPoint2D center, double radius, double startAngle, double sweepAngle);
        /// <summary>
        /// The 3D circular arc takes R and T axis vectors with its center and radius, and the 3D
        /// elliptical arc below follows the same pattern with two radii.
        /// </summary>
        IIsmCircularArc3D NewCircularArc3D(IIsmPoint3D center, double radius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmCoordinateSystem3D NewCoordinateSystem3D(IIsmPoint3D origin, IIsmAxesOrientation3D axes);
        /// <summary>
        /// Chains are built from arrays (IIsmCurve2D_Array, IIsmCurve3D_Array) rather than the
        /// IList types used for B-spline control points.
        /// </summary>
        IIsmCurveChain2D NewCurveChain2D(IIsmCurve2D_Array curves);
        IIsmCurveChain3D NewCurveChain3D(IIsmCurve3D_Array curves);
        /// <summary>
        /// Cylinders are placed by a coordinate system; the elliptical form takes separate R and S
        /// radii in place of one radius.
        /// </summary>
        IIsmCylinder3D NewCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double radius);
        IIsmEllipticalArc2D NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc3D NewEllipticalArc3D(IIsmPoint3D center, double rAxisRadius, double sAxisRadius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmEllipticalCylinder3D NewEllipticalCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius);
        /// <summary>
        /// Half-plane spaces and planes are both defined by a point and a normal vector, but they
        /// return different types.
        /// </summary>
        IIsmHalfPlaneSpace3D NewHalfPlaneSpace3D(IIsmPoint3D referencePoint, IIsmPoint3D normalVector);
        IIsmLineSegment2D NewLineSegment2D(double x0, double y0, double x1, double y1);
        IIsmLineSegment2D NewLineSegment2D(IIsmPoint2D point0, IIsmPoint2D point1);
        IIsmLineSegment3D NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1);
        IIsmLineSegment3D NewLineSegment3D(IIsmPoint3D point0, IIsmPoint3D point1);
        /// <summary>
        /// Takes an IIsmSurface2D_Array, so the surfaces are usually built first with the 2D
        /// surface factories below.
        /// </summary>
        IIsmMultiSurface2D NewMultiSurface2D(IIsmSurface2D_Array surfaces);
        IIsmPlane3D NewPlane3D(IIsmPoint3D originPoint, IIsmPoint3D normalVector);
        IIsmPoint2D NewPoint2D(double x, double y);
        IIsmPoint3D NewPoint3D(double x, double y, double z);
        /// <summary>
        /// Closed and open polylines take the same parameters. In the double_Array overloads, the
        /// x, y and, in 3D, z arrays are passed side by side as separate coordinate arrays.
        /// </summary>
        IIsmPolyline2D NewClosedPolyline2D(CalteRio.double_Array x, CalteRio.double_Array y);
        IIsmPolyline2D NewClosedPolyline2D(IIsmPoint2D_Array points);
        IIsmPolyline2D NewPolyline2D(CalteRio.double_Array x, CalteRio.double_Array y);
        IIsmPolyline2D NewPolyline2D(IIsmPoint2D_Array points);
        IIsmPolyline3D NewClosedPolyline3D(CalteRio.double_Array x, CalteRio.double_Array y, CalteRio.double_Array z);
        IIsmPolyline3D NewClosedPolyline3D(IIsmPoint3D_Array points);
        IIsmPolyline3D NewPolyline3D(CalteRio.double_Array x, CalteRio.double_Array y, CalteRio.double_Array z);
        IIsmPolyline3D NewPolyline3D(IIsmPoint3D_Array points);
        /// <summary>
        /// Solid extrusions take a 2D surface, while volume extrusions take a 2D shape. Both need a
        /// coordinate system, a thickness and an IsmExtrusionPlacement.
        /// </summary>
        IIsmSolidExtrusion3D NewSolidExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmSurface2D baseSurface, double thickness, IsmExtrusionPlacement placement);
        /// <summary>
        /// Circles and polygons come back as the general IIsmSurface2D, like the perimeter-based
        /// NewSurface2D overloads, the second of which also takes holes.
        /// </summary>
        IIsmSurface2D NewCircle2D(double centerX, double centerY, double radius);
        IIsmSurface2D NewCircle2D(IIsmPoint2D center, double radius);
        IIsmSurface2D NewPolygon2D(CalteRio.double_Array x, CalteRio.double_Array y);
        IIsmSurface2D NewPolygon2D(IIsmPoint2D_Array points);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter, IIsmCurve2D_Array holes);
        /// <summary>
        /// A trimmed surface can be made from a boundary alone, from a surface and one boundary, or
        /// from a surface and two boundaries.
        /// </summary>
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary1, IIsmCurve3D boundary2);
        IIsmVolumeExtrusion3D NewVolumeExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmShape2D baseShape, double thickness, IsmExtrusionPlacement placement);
    }
}
