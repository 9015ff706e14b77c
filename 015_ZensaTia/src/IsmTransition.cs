/*
 * Enumerates transition profiles: Linear, then parabolic at the start, the end or both ends, in
 * steps of ten.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("A4D694E1-CDCC-4BB4-AD7E-7CEC8DA4DD72")]
    public enum IsmTransition
    {
        Unset = 0,
        Linear = 10,
        ParabolicAtStart = 20,
        ParabolicAtEnd = 30,
        ParabolicAtBothEnds = 40
    }
}
