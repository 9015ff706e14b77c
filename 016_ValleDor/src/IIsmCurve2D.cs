/*
 * Declares the shared 2D curve contract. It covers a type tag, end points and directions, length,
 * sampling by distance or ratio, planar transforms, polyline conversion, and closure and equality
 * tests. It also declares IIsmCurve2D_Array, an indexable wrapper over an array of curves. Derived
 * interfaces such as IIsmCircularArc2D and IIsmCurveChain2D redeclare the transforms with their
 * own return type.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("4F173244-0DC6-481A-A545-0A1737FB2A3B")]
    public interface IIsmCurve2D : IIsmGeometric2D
    {
        IsmCurve2DType CurveType { get; }
        IIsmPoint2D StartPoint { get; }
        IIsmPoint2D EndPoint { get; }
        IIsmPoint2D StartDirection { get; }
        IIsmPoint2D EndDirection { get; }
        Double Length { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurve2D GetInterface();
        /// <summary>
        /// Sampling comes in four forms: point or direction, each by a distance or by a ratio.
        /// </summary>
        IIsmPoint2D PointAlongLength(Double distance);
        IIsmPoint2D PointAlongRatio(Double ratio);
        IIsmPoint2D DirectionAlongLength(Double distance);
        IIsmPoint2D DirectionAlongRatio(Double ratio);
        IIsmCurve2D Offset(IIsmPoint2D distance);
        IIsmCurve2D RotatedAbout(IIsmPoint2D center, Double angle);
        IIsmCurve2D Rotated(Double angle);
        IIsmCurve2D MirroredAboutYAxis();
        IIsmPolyline2D ToPolyline(Double maxError);
        /// <summary>
        /// IsClosed and Equals both take a proportional and an absolute tolerance rather than
        /// testing exactly.
        /// </summary>
        Boolean IsClosed(Double proportionalTolerance, Double absoluteTolerance);
        Boolean Equals(IIsmCurve2D other, Double proportionalTolerance, Double absoluteTolerance);
    }
    /// <summary>
    /// Array wrapper with a get and set indexer and a Length; its GetInterface returns the
    /// underlying Bentley array and is hidden from COM.
    /// </summary>
    [Guid("294E5D32-5AC8-4FB8-ACBA-D449A8B6A770")]
    public interface IIsmCurve2D_Array
    {
        IIsmCurve2D this[Int32 Index] { get; set; }
        Int32 Length { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurve2D[] GetInterface();
    }
}
