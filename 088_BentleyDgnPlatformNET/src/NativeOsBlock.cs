/*
 * Declares an internal 24-byte opaque block whose only managed field is a pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeOsBlock
    {
        private IntPtr m_data;
    }
}
