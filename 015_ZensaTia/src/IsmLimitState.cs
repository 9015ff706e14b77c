/*
 * Enumerates the Service and Ultimate limit states, with Unset as the zero default.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("8483372C-8FD1-4EEC-B3F9-EDBCE964F510")]
    public enum IsmLimitState
    {
        Unset = 0,
        Service = 10,
        Ultimate = 20
    }
}
