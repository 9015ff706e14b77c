/*
 * Declares a public 8-byte opaque block, marked CLSCompliant(false), whose only field is a
 * pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [CLSCompliant(false)]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct LightListener
    {
        private IntPtr m_data;
    }
}
