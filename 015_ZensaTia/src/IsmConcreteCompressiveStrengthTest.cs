/*
 * Enumerates the two compressive strength test specimens, cube and cylinder, with Unset as the
 * default zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("734E9DDA-C8B8-46CD-86C5-D2F3FE75FE1B")]
    public enum IsmConcreteCompressiveStrengthTest
    {
        Unset = 0,
        BritishStandardsCube = 10,
        StandardCylinder = 20
    }
}
