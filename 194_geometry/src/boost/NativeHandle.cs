/*
 * Releases a native handle by reading the unsigned 32-bit value stored four bytes into this 8-byte
 * struct, and passes it on only when it is non-zero.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost {
    [StructLayout(LayoutKind.Sequential, Size=8)]
    [NativeCppClass]
    public unsafe struct NativeHandle
    {
        [SpecialName]
        public static void release(NativeHandle* handle) {
            uint index = *(uint*)((byte*)handle + 4);
            if (index != 0) {
                NativeMethods.ReleaseHandle(index);
            }
        }
    }
}
