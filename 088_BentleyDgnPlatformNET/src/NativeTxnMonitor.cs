/*
 * Declares an internal 16-byte opaque block that has only a pointer field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct NativeTxnMonitor
    {
        private IntPtr m_data;
    }
}
