/*
 * Declares fixed-size value types whose addresses managed code passes to native routines;
 * NativeBuffer's static helpers take raw pointers and forward them to Module1.CopyBasicString and
 * Module1.ClearBasicString without touching the memory themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace NativeStandard
{
    /// <summary>
    /// Sequential layout with an explicit 16-byte size fixes the struct's footprint, so a pointer
    /// to it spans exactly 16 bytes.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Size = 16 )]
    internal struct NativeBuffer
    {
        public unsafe static void AssignFrom( NativeBuffer* _Left, NativeBuffer* _Right )
        {
            global::Module1.CopyBasicString( _Left, _Right );
        }

        public unsafe static void Release( NativeBuffer* _This )
        {
            global::Module1.ClearBasicString( _This );
        }
    };

    unsafe internal struct ContainerHandle
    {
        public static void AssignFrom( ContainerHandle* _This, ContainerHandle* _Right )
        {
        }
    };
}

namespace Bentley.Memory
{
    unsafe internal struct MemoryBlockHandle
    {
        public static void AssignFrom( MemoryBlockHandle* _This, MemoryBlockHandle* _Right )
        {
        }
    };
}
