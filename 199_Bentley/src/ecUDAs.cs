/*
 * Native-layout structs for UDA data: ecUDAs is fixed at 48 bytes and its nested ecUDAInstance at
 * 40, though each declares only one long field. Their explicit sizes therefore fix the memory seen
 * through pointers. Copying an instance works on raw pointers and is done entirely by
 * Module1.CopyUDAInstance.
 */
using System;
using System.Runtime;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.ECObjects.Expressions;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;


[StructLayout(LayoutKind.Sequential, Size = 0x30)]
[NativeCppClass]
internal unsafe struct ecUDAs
{
    private long _nativeData;

    /// <summary>
    /// The 40-byte size leaves 32 bytes beyond the declared long, so the whole block counts in
    /// pointer arithmetic and copies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 0x28)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct ecUDAInstance
    {
        private long _nativeData;

        [SpecialName]
        public static void CopyInstance(ecUDAInstance* ptr0, ecUDAInstance* ptr1)
        {
            Module1.CopyUDAInstance(ptr0, ptr1);
        }
    }
}
