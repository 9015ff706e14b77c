/*
 * Enumerates 2D curve kinds; same-named IsmCurve3DType members differ in value (CircularArc is 100
 * here and 20 there), so casting between the two enums mismatches.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("8866EB3D-6E44-4616-B117-E6C78BB64177")]
    public enum IsmCurve2DType
    {
        Unset = 0,
        CircularArc = 100,
        CurveChain = 200,
        EllipticalArc = 250,
        LineSegment = 300,
        Polyline = 400
    }
}
