/*
 * Enumerates 2D shape kinds: MultiSurface at 100 and Surface at 200, with Unset at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("4698171B-0CE8-4F3E-BEEB-F6063EF83E26")]
    public enum IsmShape2DType
    {
        Unset = 0,
        MultiSurface = 100,
        Surface = 200
    }
}
