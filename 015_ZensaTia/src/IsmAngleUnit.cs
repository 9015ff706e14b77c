/*
 * Enumerates the angle units Degree and Radian, with Unset as the default zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("7CE87D65-625D-42BD-A135-F46DF7125F98")]
    public enum IsmAngleUnit
    {
        Unset = 0,
        Degree = 10,
        Radian = 20
    }
}
