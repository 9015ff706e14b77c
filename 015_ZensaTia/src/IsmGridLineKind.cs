/*
 * Enumerates grid line kinds in steps of ten, from Circular at 10 to Custom at 50.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("7135B7B8-D514-43AB-BAC4-FFD7062975A2")]
    public enum IsmGridLineKind
    {
        Unset = 0,
        Circular = 10,
        R = 20,
        Radial = 30,
        S = 40,
        Custom = 50
    }
}
