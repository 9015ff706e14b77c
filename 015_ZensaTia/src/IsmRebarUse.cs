/*
 * Enumerates rebar uses Primary, SeismicTie and Tie at 10, 20 and 30.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("3A0C2CC0-E104-495A-A93C-AE64C5A7D123")]
    public enum IsmRebarUse
    {
        Unset = 0,
        Primary = 10,
        SeismicTie = 20,
        Tie = 30
    }
}
