/*
 * Enumerates surface member modifier uses; ColumnCapital, 100, is the only one besides Unset.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("46B50A43-DD79-483C-AD04-6EE237F1CBBB")]
    public enum IsmSurfaceMemberModifierUse
    {
        Unset = 0,
        ColumnCapital = 100
    }
}
