/*
 * Enumerates placement surfaces Bottom, Center and Top at 10, 20 and 30, matching
 * IsmExtrusionPlacement numerically.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("723A26E6-D1C0-4A82-A889-EDC4FC256BE3")]
    public enum IsmPlacementSurface
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30
    }
}
