/*
 * Declares an internal 16-byte opaque block that carries a single pointer field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct NativeTraversalHandler
    {
        private IntPtr m_data;
    }
}
