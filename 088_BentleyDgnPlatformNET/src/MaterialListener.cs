/*
 * Declares an internal 8-byte opaque block laid out for a native listener object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct MaterialListener
    {
        private IntPtr m_data;
    }
}
