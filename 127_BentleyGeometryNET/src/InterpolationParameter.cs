/*
 * Packs eight 32-bit b-spline interpolation settings at consecutive 4-byte offsets from 0 to 28,
 * giving a 32-byte fixed layout. The Is-prefixed flags are stored as integers, not bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
/// <summary>
/// Structure holding b-spline interpolation parameters.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 8)]
public struct InterpolationParameter
    {
    [FieldOffset (0)]
    public Int32 Order;
    [FieldOffset (4)]
    public Int32 IsPeriodic;
    [FieldOffset (8)]
    public Int32 NumberPoints;
    [FieldOffset (12)]
    public Int32 NumberKnots;
    [FieldOffset (16)]
    public Int32 IsChordLenKnots;
    [FieldOffset (20)]
    public Int32 IsColinearTangents;
    [FieldOffset (24)]
    public Int32 IsChordLenTangents;
    [FieldOffset (28)]
    public Int32 IsNaturalTangents;
    }
}
