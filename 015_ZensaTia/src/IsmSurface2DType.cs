/*
 * Enumerates 2D surface kinds; PerimeterSurface, 200, is the only kind besides Unset.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("0B7DDA2A-24D6-4E33-B7B0-F9E6199BF353")]
    public enum IsmSurface2DType
    {
        Unset = 0,
        PerimeterSurface = 200
    }
}
