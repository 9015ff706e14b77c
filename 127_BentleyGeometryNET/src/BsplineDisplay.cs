/*
 * Holds three 32-bit b-spline display settings at fixed byte offsets 0, 4 and 8, giving a fixed
 * layout for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
/// <summary>
/// Structure holding b-spline display parameters.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 8)]
public struct BsplineDisplay
    {
    [FieldOffset (0)]
    public Int32 PolygonDisplay;
    [FieldOffset (4)]
    public Int32 CurveDisplay;
    [FieldOffset (8)]
    public Int32 RulesByLength;
    };
}
