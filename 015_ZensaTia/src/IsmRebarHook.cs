/*
 * Enumerates rebar end treatments, both hooks and splices, in steps of ten from 10 to 90, with
 * Other at 1000.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("F4F78163-D76C-4C24-9613-19CFDD76C7FB")]
    public enum IsmRebarHook
    {
        Unset = 0,
        Anchor = 10,
        Hook90 = 20,
        Hook135 = 30,
        Hook180 = 40,
        LapSplice = 50,
        MechanicalSplice = 60,
        /// <summary>
        /// None, 70, is a chosen value and differs from Unset, 0.
        /// </summary>
        None = 70,
        OffsetLapSplice = 80,
        WeldedSplice = 90,
        Other = 1000
    }
}
