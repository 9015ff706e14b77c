/*
 * Enumerates extrusion placement; same names and values as IsmPlacementSurface, yet a distinct
 * type that needs a cast.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("F1B96E61-7062-4B1B-BEEF-74996652AD01")]
    public enum IsmExtrusionPlacement
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30
    }
}
