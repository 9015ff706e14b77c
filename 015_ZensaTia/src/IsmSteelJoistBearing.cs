/*
 * Enumerates joist bearing; Top is 20 here but 30 in IsmPlacementSurface, so casting between them
 * mismatches.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("A843E5D7-A272-4019-BFC0-80D08FD4934E")]
    public enum IsmSteelJoistBearing
    {
        Unset = 0,
        Bottom = 10,
        Top = 20
    }
}
