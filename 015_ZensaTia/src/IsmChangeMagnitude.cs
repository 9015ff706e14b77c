/*
 * Enumerates change magnitudes Major and Minor; an unassigned field reads as Unset, 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("53CCDD73-E231-4627-A067-57DAA79DB604")]
    public enum IsmChangeMagnitude
    {
        Unset = 0,
        Major = 10,
        Minor = 20
    }
}
