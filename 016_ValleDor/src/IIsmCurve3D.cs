/*
 * Declares the shared 3D curve contract that IIsmBsplineCurve3D and IIsmCircularArc3D extend. It
 * covers type tag, end points and directions, length, control points and regions, sampling,
 * closest-point and ratio lookup, polyline conversion, boundary start-point queries, closure and
 * planarity tests, transforms and tolerance-based equality. IIsmCurve3D_Array wraps an indexable
 * array of these curves.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("B2484B20-390A-48E7-A5B8-B1414B08ABD4")]
    public interface IIsmCurve3D : IIsmGeometric3D
    {
        IsmCurve3DType CurveType { get; }
        IIsmPoint3D StartPoint { get; }
        IIsmPoint3D EndPoint { get; }
        IIsmPoint3D StartDirection { get; }
        IIsmPoint3D EndDirection { get; }
        Double Length { get; }
        /// <summary>
        /// ControlPointCount and RegionCount pair with the index-taking ControlPoint and
        /// IsRegionLinear.
        /// </summary>
        Int32 ControlPointCount { get; }
        Int32 RegionCount { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurve3D GetInterface();
        IIsmPoint3D PointAlongLength(Double distance);
        IIsmPoint3D PointAlongRatio(Double ratio);
        IIsmPoint3D DirectionAlongLength(Double distance);
        IIsmPoint3D DirectionAlongRatio(Double ratio);
        /// <summary>
        /// ClosestPoint returns a point, while Ratio and LimitedRatio share one signature returning
        /// a Double for the same kind of input.
        /// </summary>
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        Double Ratio(IIsmPoint3D point);
        Double LimitedRatio(IIsmPoint3D point);
        IIsmPoint3D ControlPoint(Int32 index);
        /// <summary>
        /// Control points are reachable three ways: one by index, all as a list, or joined into a
        /// polyline.
        /// </summary>
        IIsmPolyline3D ToControlPointPolyline();
        IList_IIsmPoint3D_ ControlPoints();
        /// <summary>
        /// ToPolyline takes a maxError, while ToDefaultPolyline takes no argument.
        /// </summary>
        IIsmPolyline3D ToPolyline(Double maxError);
        IIsmPolyline3D ToDefaultPolyline();
        Boolean HasStandardLocationStartPoint();
        Boolean HasStandardBoundaryStartPoint();
        /// <summary>
        /// The one integer-returning member among the Boolean start-point and direction queries.
        /// </summary>
        Int32 StandardBoundaryStartPointIndex();
        Boolean HasStandardBoundaryDirection();
        Boolean IsRegionLinear(Int32 index);
        /// <summary>
        /// IsClosed takes two tolerances, while IsPlanar takes a single one.
        /// </summary>
        Boolean IsClosed(Double proportionalTolerance, Double absoluteTolerance);
        Boolean IsPlanar(Double tolerance);
        IIsmCurve3D Offset(IIsmPoint3D distance);
        IIsmCurve3D Reversed();
        IIsmCurve3D Scaled(Double scaleFactor);
        IIsmCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        Boolean Equals(IIsmCurve3D other, Double proportionalTolerance, Double absoluteTolerance);
    }
    /// <summary>
    /// Array wrapper matching IIsmCurve2D_Array, holding 3D curves.
    /// </summary>
    [Guid("B1A6A3C6-8D2B-4E0F-B932-F6DBD21226EB")]
    public interface IIsmCurve3D_Array
    {
        IIsmCurve3D this[Int32 Index] { get; set; }
        Int32 Length { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurve3D[] GetInterface();
    }
}
