// Stands in for the CAD platform's native core: the native values that 088's wrapper helpers read —
// the session's list of managed singletons (the handles of the managed ACS and transaction managers, set once
// wrapped) and an element id's value.
using System;
using System.Runtime.InteropServices;

/// <summary>The session's managed singletons: one block for the whole session whose slots hold handles, allocated
/// empty at first use, that the managed side points at its singleton wrappers.</summary>
public unsafe partial struct ManagedSingletonsImpl
    {
    public void* m__acsMngr;
    public void* m__txnMngr;

    static ManagedSingletonsImpl* s_instance;

    public static ManagedSingletonsImpl* Instance
        {
        get
            {
            if (null == s_instance)
                {
                s_instance = (ManagedSingletonsImpl*)Marshal.AllocHGlobal (sizeof (ManagedSingletonsImpl));
                s_instance->m__acsMngr = (void*)GCHandle.ToIntPtr (GCHandle.Alloc (null));
                s_instance->m__txnMngr = (void*)GCHandle.ToIntPtr (GCHandle.Alloc (null));
                }
            return s_instance;
            }
        }
    }

namespace Bentley.DgnPlatform
    {
    public partial struct ElementId { public ulong m_elementId; }
    }

namespace Bentley.ECObjects
    {
    /// <summary>The native reference-counted base that 088's property-mask wrappers release through.</summary>
    public unsafe partial struct IRefCounted { }
    }

// A smart pointer block (DgnTextStylePtr, ViewInfoPtr …) holds the address of its object in its first pointer-sized
// bytes: NativeInterop.IsValid / Get (NativeFunctions.cs) read it there; null when no object is held.
