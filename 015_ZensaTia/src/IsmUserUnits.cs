/*
 * Enumerates unit systems Imperial, Metric and SI at 100, 200 and 300, with Unset at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("3282B6F4-E19E-4648-94E6-A50E44EBFB5E")]
    public enum IsmUserUnits
    {
        Unset = 0,
        Imperial = 100,
        Metric = 200,
        SI = 300
    }
}
