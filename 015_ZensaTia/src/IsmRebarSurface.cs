/*
 * Enumerates rebar surface finishes Deformed and Smooth, with Other at 1000 and Unset at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("C662138B-E70E-420A-B128-48547D368420")]
    public enum IsmRebarSurface
    {
        Unset = 0,
        Deformed = 10,
        Smooth = 20,
        Other = 1000
    }
}
