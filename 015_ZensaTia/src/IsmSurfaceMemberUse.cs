/*
 * Enumerates surface member uses in hundreds, from Cladding at 100 to Wall at 600, with
 * Deprecated_SpreadFooting holding 500.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("2045BF7A-8646-477C-9394-414DCD1EB18A")]
    public enum IsmSurfaceMemberUse
    {
        Unset = 0,
        Cladding = 100,
        Footing = 200,
        PileCap = 300,
        Slab = 400,
        Deprecated_SpreadFooting = 500,
        Wall = 600
    }
}
