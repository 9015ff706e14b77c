/*
 * Enumerates temperature units; Kelvin and Rankine are both absolute scales, with zero at absolute
 * zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("B03983EE-63B3-4499-BA27-B769C32BDCCB")]
    public enum IsmTemperatureUnit
    {
        Unset = 0,
        Kelvin = 10,
        Rankine = 20
    }
}
