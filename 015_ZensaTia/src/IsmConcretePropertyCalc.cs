/*
 * Enumerates whether concrete properties are PerCode or Specified, defaulting to Unset at zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("6B2BAF5A-D618-4E2C-AD63-6B1AF98EE156")]
    public enum IsmConcretePropertyCalc
    {
        Unset = 0,
        PerCode = 10,
        Specified = 20
    }
}
