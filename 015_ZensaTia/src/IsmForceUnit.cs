/*
 * Enumerates force units; Kilogram here is 50, while IsmMassUnit.Kilogram is 10, so the two never
 * match by cast.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("8046D12C-705A-476F-AA91-5DB6FD4085F4")]
    public enum IsmForceUnit
    {
        Unset = 0,
        Newton = 10,
        KiloNewton = 20,
        Pound = 30,
        Kip = 40,
        Kilogram = 50,
        MetricTon = 60
    }
}
