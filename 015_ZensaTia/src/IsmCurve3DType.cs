/*
 * Enumerates 3D curve kinds, adding Bspline at 300 to the names in IsmCurve2DType but with
 * different numbers for the shared names.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("F630D76E-A3C4-49FB-9200-4B122B82EFA1")]
    public enum IsmCurve3DType
    {
        Unset = 0,
        CircularArc = 20,
        CurveChain = 30,
        EllipticalArc = 40,
        LineSegment = 100,
        Polyline = 200,
        Bspline = 300
    }
}
