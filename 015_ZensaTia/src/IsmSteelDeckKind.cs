/*
 * Enumerates steel deck kinds Custom, SineWave and Standard, with Unknown at 1000 separate from
 * Unset.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("C32B9DC1-0B47-4661-9A10-394820BBD2DF")]
    public enum IsmSteelDeckKind
    {
        Unset = 0,
        Custom = 100,
        SineWave = 200,
        Standard = 300,
        Unknown = 1000
    }
}
