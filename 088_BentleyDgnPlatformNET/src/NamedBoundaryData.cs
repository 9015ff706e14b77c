/*
 * Declares four internal opaque blocks for named boundaries and their groups: two enumerators of
 * 48 and 56 bytes, and two event blocks of 32 bytes each. Each has only a pointer field, and
 * StructLayout Size sets the full byte count.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass][StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct NamedBoundaryEnumeratorImpl
    {
        private IntPtr m_data;
    }

    [NativeCppClass][StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NamedBoundaryEvents
    {
        private IntPtr m_data;
    }

    [NativeCppClass][StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct NamedBoundaryGroupEnumeratorImpl
    {
        private IntPtr m_data;
    }

    [NativeCppClass][StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NamedBoundaryGroupEvents
    {
        private IntPtr m_data;
    }
}
