// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// unmanaged storage for its reference-counted objects and bvector arrays.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Bentley
    {
    /// <summary>Header of every reference-counted native object (offset 0, 8 bytes).</summary>
    [StructLayout (LayoutKind.Sequential)]
    public struct IRefCounted
        {
        internal long refCount;
        }

    /// <summary>Defers the release of native objects; here the release happens at once.</summary>
    public partial struct ReleaseMarshaller
        {
        internal int unused;
        static unsafe ReleaseMarshaller* s_marshaller;

        public static unsafe ReleaseMarshaller* GetStatic ()
            {
            if (null == s_marshaller)
                s_marshaller = NativeHeap.Alloc<ReleaseMarshaller> ();
            return s_marshaller;
            }

        public static unsafe void ScheduleRelease (ReleaseMarshaller* marshaller, IRefCounted* target)
            {
            NativeHeap.Release (target);
            }
        }

    /// <summary>Zeroed unmanaged blocks with a reference count at offset 0.</summary>
    public static unsafe class NativeHeap
        {
        public static T* Alloc<T> () where T : unmanaged
            {
            int size = sizeof (T);
            byte* p = (byte*)Marshal.AllocHGlobal (size);
            for (int i = 0; i < size; i++)
                p[i] = 0;
            return (T*)p;
            }

        /// <summary>New object holding one reference.</summary>
        public static T* New<T> () where T : unmanaged
            {
            T* p = Alloc<T> ();
            ((IRefCounted*)p)->refCount = 1;
            return p;
            }

        public static void AddRef (void* p)
            {
            if (null != p)
                Interlocked.Increment (ref ((IRefCounted*)p)->refCount);
            }

        /// <summary>Drops one reference; the block is freed with the last one.</summary>
        public static void Release (void* p)
            {
            if (null != p && 0 == Interlocked.Decrement (ref ((IRefCounted*)p)->refCount))
                Marshal.FreeHGlobal ((IntPtr)p);
            }
        }

    /// <summary>bvector&lt;T&gt;: element storage in unmanaged memory, count and capacity.</summary>
    [StructLayout (LayoutKind.Sequential)]
    public unsafe struct BVector<T> where T : unmanaged
        {
        internal T* data;
        internal uint count;
        internal uint capacity;

        public uint Count { get { return count; } }

        public T* At (uint index) { return data + index; }

        public T* Begin () { return data; }

        public void Clear () { count = 0; }

        public void Add (T value)
            {
            if (count == capacity)
                {
                uint newCapacity = capacity < 8 ? 8 : 2 * capacity;
                data = (T*)(null == data ? Marshal.AllocHGlobal ((int)newCapacity * sizeof (T))
                                         : Marshal.ReAllocHGlobal ((IntPtr)data, (IntPtr)((int)newCapacity * sizeof (T))));
                capacity = newCapacity;
                }
            data[count++] = value;
            }

        public void RemoveAt (uint index)
            {
            if (index >= count)
                return;
            for (uint i = index + 1; i < count; i++)
                data[i - 1] = data[i];
            count--;
            }

        public void CopyFrom (BVector<T>* source)
            {
            Clear ();
            for (uint i = 0; i < source->count; i++)
                Add (source->data[i]);
            }
        }

    /// <summary>Blocking description carried by a blocked vector.</summary>
    [StructLayout (LayoutKind.Sequential)]
    public struct BlockInfo
        {
        public uint NumPerStruct;
        public uint StructsPerRow;
        public uint Tag;
        public uint IndexFamily;
        public uint IndexedBy;
        public bool Active;
        }
    }
