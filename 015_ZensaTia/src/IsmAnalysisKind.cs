/*
 * Enumerates analysis kinds; Static is 200, and Unset, 0, is the enum default.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("A8EDD488-4FFC-4A07-9596-FDBE336FAFB4")]
    public enum IsmAnalysisKind
    {
        Unset = 0,
        Static = 200
    }
}
