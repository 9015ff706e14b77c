/*
 * Declares a 24-byte sequential struct laid out to match a native C++ type, with a static copy
 * entry taking two MemoryBlock pointers.
 */
namespace Bentley.Memory {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.VisualC;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=0x18), MiscellaneousBits(0x40), DebugInfoInPDB]
    internal struct MemoryBlock
    {
        [SpecialName]
        public static unsafe void CopyFrom(MemoryBlock* p, MemoryBlock* s)
        {
        }
    }
}
