/*
 * Helper routines over raw 32-bit pointers and fixed byte offsets. The Register* methods run fixed
 * sequences of calls on the DWGExtensionManager singleton. Each Ensure* method guards one sequence
 * with a flag byte at offset 4 of its argument, so the sequence runs once per object, and the
 * Ensure*Initialized wrappers test that same byte first. The remaining methods are layout helpers
 * for four structures: a red-black tree keyed by AcRxClass pointers, a small-buffer wide string,
 * element handles, and linked resbuf chains that are built, joined and handed to AcDbObject
 * instances.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class AllModuleFunctions
{
    /// <summary>
    /// Views the holder as its CivilExtensionBase and hands it to yu, the same call every
    /// ReleaseExtension overload below makes.
    /// </summary>
    internal static unsafe void ReleaseCivilExtension(Bentley.Civil.Export.CivilExtensionHolder* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    /// <summary>
    /// Runs aaf on the table viewed as a StdTree, then frees the table's own memory only when bit 0
    /// of flags is set. The pointer is returned either way; after a freeing call it no longer
    /// refers to live memory.
    /// </summary>
    internal static unsafe void* DestroyAndFree(std.ExtensionTable* p, uint flags)
    {
        aaf((std.StdTree*)p);
        // Example: flags 1 or 3 free the table; flags 0 or 2 only run aaf on it.
        if ((flags & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    /// <summary>
    /// Calls five manager methods in a fixed order, and calling it again repeats all five;
    /// EnsureCoreExtensions is the guard here that limits it to one run per flag byte.
    /// </summary>
    internal static void RegisterCoreExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.apm();
        manager.apn();
        manager.apo();
        manager.app();
        manager.apq();
    }

    /// <summary>
    /// These five calls are also made at the end of RegisterSurfaceExtensions, so changing this
    /// list changes the surface sequence too.
    /// </summary>
    internal static void RegisterDrawingExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.apo();
        manager.apr();
        manager.app();
        manager.aps();
        manager.apt();
    }

    internal static void RegisterStyleExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.app();
        manager.apu();
        manager.apv();
        manager.apw();
    }

    /// <summary>
    /// Fifteen calls, apx through aql. Several of them also appear in other sequences: apx in
    /// alignment, aqa and aqc in surface and section, aqd in surface and point, and aqe in profile.
    /// </summary>
    internal static void RegisterTableExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.apx();
        manager.apy();
        manager.apz();
        manager.aqa();
        manager.aqb();
        manager.aqc();
        manager.aqd();
        manager.aqe();
        manager.aqf();
        manager.aqg();
        manager.aqh();
        manager.aqi();
        manager.aqj();
        manager.aqk();
        manager.aql();
    }

    /// <summary>
    /// Ten direct calls, then the drawing sequence. Because of that, apr, app, aps and apt are each
    /// called twice per surface registration.
    /// </summary>
    internal static void RegisterSurfaceExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.aqm();
        manager.aqa();
        manager.aqn();
        manager.aqo();
        manager.aqd();
        manager.aqc();
        manager.apr();
        manager.app();
        manager.aps();
        manager.apt();
        // Adds apo, which the surface list does not call directly, and repeats the four calls
        // already made above.
        RegisterDrawingExtensions();
    }

    internal static void RegisterAlignmentExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.apx();
        manager.apo();
    }

    /// <summary>
    /// Shares only aqe with the table sequence; the other three calls appear nowhere else in this
    /// class.
    /// </summary>
    internal static void RegisterProfileExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.aqp();
        manager.aqq();
        manager.aqr();
        manager.aqe();
    }

    internal static void RegisterSectionExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.aqa();
        manager.aqc();
        manager.apt();
        manager.aps();
    }

    internal static void RegisterPointExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager manager = Bentley.Civil.Export.DWGExtensionManager.Instance;
        manager.aqo();
        manager.aqs();
        manager.aqd();
    }

    /// <summary>
    /// A single call, with no local manager variable.
    /// </summary>
    internal static void RegisterViewExtensions()
    {
        Bentley.Civil.Export.DWGExtensionManager.Instance.aqt();
    }

    /// <summary>
    /// Runs fourteen adapter registrations in alphabetical order from D to Q, with no guard, so
    /// each call of this method repeats all of them.
    /// </summary>
    internal static void RegisterAdapters()
    {
        RegisterAdapterD();
        RegisterAdapterE();
        RegisterAdapterF();
        RegisterAdapterG();
        RegisterAdapterH();
        RegisterAdapterI();
        RegisterAdapterJ();
        RegisterAdapterK();
        RegisterAdapterL();
        RegisterAdapterM();
        RegisterAdapterN();
        RegisterAdapterO();
        RegisterAdapterP();
        RegisterAdapterQ();
    }

    /// <summary>
    /// Reads the byte at offset 4 of p as a done flag. When it is zero, runs RegisterCoreExtensions
    /// and then sets the byte to 1. The flag is written only after registration returns, so an
    /// exception during registration leaves it zero and a later call retries. Returns true on every
    /// path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureCoreExtensions(m* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterCoreExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard as EnsureCoreExtensions, here for the drawing sequence over an n object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDrawingExtensions(n* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterDrawingExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same guard and same drawing sequence as EnsureDrawingExtensions, but over an o object. Its
    /// flag byte is separate, so the drawing sequence can run once for each of the two objects.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDrawingExtensionsOnce(o* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterDrawingExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard over a q object, for the style sequence.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureStyleExtensions(q* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterStyleExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard over an r object, for the table sequence; EnsureTableExtensionsOnce keeps a
    /// separate flag on a u object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureTableExtensions(r* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterTableExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureTableExtensionsOnce(u* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterTableExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard for the surface sequence, which in turn runs the drawing sequence without
    /// touching the n or o flags.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSurfaceExtensions(w* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterSurfaceExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSurfaceExtensionsOnce(x* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterSurfaceExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard over a y object, for the two alignment calls.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureAlignmentExtensions(y* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterAlignmentExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureProfileExtensions(z* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterProfileExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard for the section sequence; EnsureSectionExtensionsOnce keeps its own flag on
    /// an ab object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSectionExtensions(aa* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterSectionExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSectionExtensionsOnce(ab* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterSectionExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsurePointExtensions(ac* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterPointExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Same once-guard over an ad object, for the single view call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureViewExtensions(ad* p)
    {
        if (*(byte*)((nint)p + 4) != 0)
        {
            return true;
        }
        RegisterViewExtensions();
        *(sbyte*)((nint)p + 4) = 1;
        return true;
    }

    /// <summary>
    /// Runs aan on the table viewed as a StdTree and returns the same pointer for chaining.
    /// </summary>
    internal static unsafe std.ExtensionTable* ConstructExtensionTable(std.ExtensionTable* p)
    {
        aan((std.StdTree*)p);
        return p;
    }

    /// <summary>
    /// Copies the node pointer held at offset 4 of the tree into result. GetNodeLeftLink and
    /// GetNodeRightLink index from that same node.
    /// </summary>
    internal static unsafe std.StdTree.iterator* GetTreeEnd(std.StdTree* p, std.StdTree.iterator* result)
    {
        *(int*)result = *(int*)((nint)p + 4);
        return result;
    }

    /// <summary>
    /// The iterator's whole state is one 32-bit node address, which AreIteratorsEqual compares and
    /// GetConstIteratorNode reads back.
    /// </summary>
    internal static unsafe std.StdTree.iterator* InitIterator(std.StdTree.iterator* p, std.af._Node* _Pnode)
    {
        *(int*)p = (int)_Pnode;
        return p;
    }

    /// <summary>
    /// Moves the iterator in place through aap and returns it for chaining.
    /// </summary>
    internal static unsafe std.StdTree.const_iterator* DecrementConstIterator(std.StdTree.const_iterator* p)
    {
        aap(p);
        return p;
    }

    /// <summary>
    /// Two iterators are equal exactly when they hold the same node address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(std.StdTree.const_iterator* p, std.StdTree.const_iterator* _Right)
    {
        return *(int*)p == *(int*)_Right;
    }

    /// <summary>
    /// Node link fields sit at offsets 0, 4 and 8. These accessors return the addresses of those
    /// slots, not the linked nodes.
    /// </summary>
    internal static unsafe std.af._Node** GetNodeParentLink(std.af._Node* _Pnode)
    {
        return (std.af._Node**)_Pnode;
    }

    internal static unsafe std.af._Node** GetNodeRightSlot(std.af._Node* _Pnode)
    {
        return (std.af._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std.af._Node** GetNodeLeftSlot(std.af._Node* _Pnode)
    {
        return (std.af._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// The allocator and count are ignored, and each node is freed on its own with delete.
    /// </summary>
    internal static unsafe void DeallocateNode(std.TreeAllocator* p, std.af._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Offset 21 is the byte DestroyNodeTree tests to end its walk; offset 20 is the one
    /// GetNodeIsNilFlag returns. Keep these accessors and that loop in agreement if the node layout
    /// changes.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorFlag(std.af._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 21);
    }

    /// <summary>
    /// Both accessors dereference the node pointer at offset 4 of the tree and take its slot at
    /// offset 8 or 4. The tree must already be constructed, since a zero pointer there would yield
    /// an address near null.
    /// </summary>
    internal static unsafe std.af._Node** GetNodeRightLink(std.StdTree* p)
    {
        return (std.af._Node**)(*(int*)((nint)p + 4) + 8);
    }

    internal static unsafe std.af._Node** GetNodeLeftLink(std.StdTree* p)
    {
        return (std.af._Node**)(*(int*)((nint)p + 4) + 4);
    }

    internal static unsafe sbyte* GetNodeIsNilFlag(std.af._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 20);
    }

    /// <summary>
    /// Frees a subtree by recursing only into the link at offset 8 and looping along the link at
    /// offset 0, deleting each node once its next node is known. A node whose byte at offset 21 is
    /// nonzero ends the walk and is not freed, so passing that node frees nothing. Example: a root
    /// whose only child is C at offset 0 frees the root, then C, and stops at C's offset-0 link.
    /// </summary>
    internal static unsafe void DestroyNodeTree(std.StdTree* p, std.af._Node* _Rootnode)
    {
        std.af._Node* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 21) == 0)
        {
            do
            {
                DestroyNodeTree(p, (std.af._Node*)*(int*)((nint)node + 8));
                // The next link must be read before delete, because the node's memory is gone
                // afterwards.
                node = (std.af._Node*)*(int*)node;
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 21) == 0);
        }
    }

    /// <summary>
    /// Returns the address stored by InitIterator or GetTreeEnd.
    /// </summary>
    internal static unsafe std.af._Node* GetConstIteratorNode(std.StdTree.const_iterator* p)
    {
        return (std.af._Node*)*(int*)p;
    }

    /// <summary>
    /// Tests the flag before calling the guard, which tests it again. Either check alone keeps the
    /// core sequence to one run per object.
    /// </summary>
    internal static unsafe void EnsureMInitialized(m* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureCoreExtensions(p);
        }
    }

    internal static unsafe void EnsureNInitialized(n* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureDrawingExtensions(p);
        }
    }

    /// <summary>
    /// Same pre-check, routed to EnsureDrawingExtensionsOnce, so an o object uses its own flag
    /// rather than an n object's.
    /// </summary>
    internal static unsafe void EnsureOInitialized(o* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureDrawingExtensionsOnce(p);
        }
    }

    internal static unsafe void EnsureQInitialized(q* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureStyleExtensions(p);
        }
    }

    internal static unsafe void EnsureRInitialized(r* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureTableExtensions(p);
        }
    }

    internal static unsafe void EnsureUInitialized(u* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureTableExtensionsOnce(p);
        }
    }

    /// <summary>
    /// Same pre-check for the surface sequence over a w object; EnsureXInitialized does the same
    /// for an x object with a separate flag.
    /// </summary>
    internal static unsafe void EnsureWInitialized(w* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureSurfaceExtensions(p);
        }
    }

    internal static unsafe void EnsureXInitialized(x* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureSurfaceExtensionsOnce(p);
        }
    }

    internal static unsafe void EnsureYInitialized(y* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureAlignmentExtensions(p);
        }
    }

    internal static unsafe void EnsureZInitialized(z* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureProfileExtensions(p);
        }
    }

    internal static unsafe void EnsureAAInitialized(aa* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureSectionExtensions(p);
        }
    }

    internal static unsafe void EnsureABInitialized(ab* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureSectionExtensionsOnce(p);
        }
    }

    internal static unsafe void EnsureACInitialized(ac* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsurePointExtensions(p);
        }
    }

    internal static unsafe void EnsureADInitialized(ad* p)
    {
        if (*(byte*)((nint)p + 4) == 0)
        {
            EnsureViewExtensions(p);
        }
    }

    /// <summary>
    /// Every overload from here on views its object as a CivilExtensionBase and passes it to yu.
    /// They differ only in the pointer type they accept.
    /// </summary>
    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ah* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ai* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.aj* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ak* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.al* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.am* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.an* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ao* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ap* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.aq* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ar* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.at* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.au* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.av* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.aw* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ax* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ay* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.az* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.ba* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bb* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bc* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bd* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.be* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bf* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bg* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bh* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bi* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bj* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bk* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bl* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bm* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bn* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    internal static unsafe void ReleaseExtension(Bentley.Civil.Export.bo* p)
    {
        yu((Bentley.Civil.Export.CivilExtensionBase*)p);
    }

    /// <summary>
    /// The AcRxClass key is stored at offset 12 of each node, right after the three link slots.
    /// </summary>
    internal static unsafe AcRxClass** GetRxClassNodeSlot(std.af._Node* _Pnode)
    {
        return (AcRxClass**)((nint)_Pnode + 12);
    }

    /// <summary>
    /// Orders keys by their pointer values read as unsigned 32-bit numbers, so the tree sorts
    /// classes by address: a class at a lower address comes first. The comparer object itself is
    /// not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRxClassLess(std.TreeComparer* p, AcRxClass** _Left, AcRxClass** _Right)
    {
        return (uint)(*(int*)_Left) < (uint)(*(int*)_Right);
    }

    /// <summary>
    /// The value's first field is the AcRxClass pointer, so the key slot is the value's own
    /// address.
    /// </summary>
    internal static unsafe AcRxClass** GetRxClassSlot(std.RxClassValue* _Val)
    {
        return (AcRxClass**)_Val;
    }

    /// <summary>
    /// Both increment forms advance in place through IterateConstIterator. The mutable iterator is
    /// passed through the same routine by a pointer cast.
    /// </summary>
    internal static unsafe std.StdTree.const_iterator* IncrementConstIterator(std.StdTree.const_iterator* p)
    {
        IterateConstIterator(p);
        return p;
    }

    internal static unsafe std.StdTree.iterator* IterateIterator(std.StdTree.iterator* p)
    {
        IterateConstIterator((std.StdTree.const_iterator*)p);
        return p;
    }

    /// <summary>
    /// Equal addresses are skipped; swapping a byte with itself would leave it unchanged anyway.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        if ((nint)_Left != (nint)_Right)
        {
            sbyte value = *_Left;
            *_Left = *_Right;
            *_Right = value;
        }
    }

    /// <summary>
    /// The message is read from the d object embedded at offset 12 of the logic_error.
    /// </summary>
    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* p)
    {
        return GetExceptionWhat((std.d*)((nint)p + 12));
    }

    /// <summary>
    /// Returns inPtr as an AcRxClass only when it is non-null and aiu accepts it against
    /// GetRxClassDesc(). Null input or a mismatch gives null, so callers test the result instead of
    /// casting directly.
    /// </summary>
    internal static unsafe AcRxClass* AsRxClass(AcRxObject* inPtr)
    {
        AcRxClass* result;
        if (inPtr != null && aiu(inPtr, GetRxClassDesc()))
        {
            result = (AcRxClass*)inPtr;
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Same pattern as AsRxClass, checked against GetRxDictionaryDesc().
    /// </summary>
    internal static unsafe AcRxDictionary* AsRxDictionary(AcRxObject* inPtr)
    {
        AcRxDictionary* result;
        if (inPtr != null && aiu(inPtr, GetRxDictionaryDesc()))
        {
            result = (AcRxDictionary*)inPtr;
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// The descriptor pointer lives at offset 12, and the byte at offset 21 records whether the
    /// handle owns it. An owned descriptor is freed with mdlElmdscr_freeAll and the flag is
    /// cleared; an unowned one is only forgotten. The pointer is zeroed in both cases, so a second
    /// call does nothing.
    /// </summary>
    internal static unsafe void ClearElemHandleDescr(Bentley.Ustn.Element.ElemHandle* p)
    {
        Bentley.Ustn.Element.ElemHandle* descr = (Bentley.Ustn.Element.ElemHandle*)((nint)p + 12);
        if (*(int*)descr != 0)
        {
            if (*(byte*)((nint)p + 21) != 0)
            {
                mdlElmdscr_freeAll((msElementDescr**)descr);
                *(sbyte*)((nint)p + 21) = 0;
            }
            *(int*)descr = 0;
        }
    }

    /// <summary>
    /// Order matters. The descriptor is cleared first, then the model reference at offset 4 is
    /// released only if it is nonzero, and aiw runs last on the emptied handle.
    /// </summary>
    internal static unsafe void ResetElemHandle(Bentley.Ustn.Element.ElemHandle* p)
    {
        ClearElemHandleDescr(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            ReleaseModelRef(p);
        }
        aiw(p);
    }

    internal static unsafe void ResetElemHandleAlt(Bentley.Ustn.Element.ElemHandle* p)
    {
        ResetElemHandle(p);
    }

    /// <summary>
    /// Reads a pointer to 16-bit units from offset 8 and scans to the first zero unit. It then
    /// stores the address just past that zero back at offset 8, so each call returns the next
    /// string in the stream. Example: for the units a, b, 0 the cursor advances 6 bytes and the old
    /// cursor is returned. The scan stops only at a zero unit, so the data must contain one.
    /// </summary>
    internal static unsafe char* ReadNextString(AbstractDataInternalizer* p)
    {
        char* cursor;
        char* start = (char*)*(int*)((nint)p + 8);
        cursor = start;
        ushort value;
        do
        {
            value = *(ushort*)cursor;
            cursor = (char*)((nint)cursor + 2);
        } while (value != 0);
        *(int*)((nint)p + 8) = (int)cursor;
        return start;
    }

    /// <summary>
    /// The attribute handle is embedded at offset 12 of the iterator and is released in place; the
    /// iterator's own memory is not freed here.
    /// </summary>
    internal static unsafe void ReleaseXAttributeIter(Bentley.Ustn.Element.ElemHandle.XAttributeIter* p)
    {
        Bentley.Ustn.Element.XAttributeIter* handle = (Bentley.Ustn.Element.XAttributeIter*)((nint)p + 12);
        ReleaseXAttributeHandle((Bentley.Ustn.Element.XAttributeHandle*)handle);
    }

    /// <summary>
    /// Releases the WString at offset 20 of DisplayInfo, the same field CreateCivilInfo reads.
    /// </summary>
    internal static unsafe void ReleaseDisplayInfoString(Bentley.Civil.DisplayInfo* p)
    {
        ReleaseWString((Bentley.WString*)((nint)p + 20));
    }

    /// <summary>
    /// Strips handler attributes from acObject using the database obtained from context. Reports
    /// RealDwgSuccess whatever that call does; p and elHandle are not read.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgStatus StripElementXAttr(Bentley.Civil.Export.CivilExtensionHolder* p, AcDbObject* acObject, Bentley.Ustn.Element.ElemHandle* elHandle, Bentley.RealDwg.ConvertFromDgnContext* context)
    {
        StripElementHandlerXAttr(acObject, GetDatabase((Bentley.RealDwg.ConvertContext*)context));
        return Bentley.RealDwg.RealDwgStatus.RealDwgSuccess;
    }

    /// <summary>
    /// The node released sits at offset 4 inside the handle.
    /// </summary>
    internal static unsafe void ReleaseXAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* p)
    {
        ReleaseXAttributeNode((Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)p + 4));
    }

    /// <summary>
    /// Sets the capacity at offset 24 to 7 so the string uses its inline storage, and passes 0 to
    /// aju. It then assigns _Ptr through AssignString, which measures it with GetWideLength.
    /// </summary>
    internal static unsafe std.WStringBuffer* InitStringBuffer(std.WStringBuffer* p, char* _Ptr)
    {
        *(int*)((nint)p + 24) = 7;
        aju(p, 0u);
        AssignString(p, _Ptr);
        return p;
    }

    internal static unsafe Bentley.WString* InitWString(Bentley.WString* p, char* @in)
    {
        InitStringBuffer((std.WStringBuffer*)p, @in);
        return p;
    }

    internal static unsafe void ReleaseWString(Bentley.WString* p)
    {
        ResetStringBuffer((std.WStringBuffer*)p, true, 0u);
    }

    /// <summary>
    /// Same inline setup as the overload above, leaving the content empty.
    /// </summary>
    internal static unsafe std.WStringBuffer* InitStringBuffer(std.WStringBuffer* p)
    {
        *(int*)((nint)p + 24) = 7;
        aju(p, 0u);
        return p;
    }

    internal static unsafe Bentley.WString* InitWString(Bentley.WString* p)
    {
        InitStringBuffer((std.WStringBuffer*)p);
        return p;
    }

    /// <summary>
    /// True only for a pointer in the range from data up to data plus length, where the length at
    /// offset 20 counts characters, hence the factor 2. A pointer at the terminator position or
    /// beyond is false. Example: length 5 with data at 0x100 accepts 0x100 through 0x109.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerInBuffer(std.WStringBuffer* p, char* _Ptr)
    {
        if (_Ptr != null && (nuint)_Ptr >= (nuint)GetStringData(p) && (nuint)(*(int*)((nint)p + 20) * 2 + (nint)GetStringData(p)) > (nuint)_Ptr)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Arguments are destination, destination capacity in characters, source and count, as
    /// EraseString's call shows.
    /// </summary>
    internal static unsafe char* CopyStringRange(char* _First1, uint _Size, char* _First2, uint _Count)
    {
        return NativeMoveChars(_First1, _Size, _First2, _Count);
    }

    /// <summary>
    /// Throws when _Off is past the length at offset 20 and clamps _Count to the characters after
    /// _Off. It then moves the tail down over the erased span and passes the new length to aju.
    /// Example: length 10, _Off 2, _Count 3 moves the 5 characters from index 5 to index 2 and
    /// leaves length 7. _Count uint.MaxValue erases to the end, and _Off equal to the length erases
    /// nothing.
    /// </summary>
    internal static unsafe std.WStringBuffer* EraseString(std.WStringBuffer* p, uint _Off, uint _Count)
    {
        if ((uint)(*(int*)((nint)p + 20)) < _Off)
        {
            ThrowOutOfRange();
        }
        uint remaining = (uint)(*(int*)((nint)p + 20)) - _Off;
        if (remaining < _Count)
        {
            _Count = remaining;
        }
        if (0u < _Count)
        {
            // The destination capacity is the buffer capacity minus _Off, measured from the first
            // erased position.
            CopyStringRange((char*)((int)(_Off * 2u) + (nint)GetStringData(p)), (uint)(*(int*)((nint)p + 24)) - _Off, (char*)((int)((_Off + _Count) * 2u) + (nint)GetStringData(p)), remaining - _Count);
            aju(p, (uint)(*(int*)((nint)p + 20)) - _Count);
        }
        return p;
    }

    /// <summary>
    /// Offset 24 holds the capacity. At 8 or more, the characters are on the heap and offset 4
    /// holds their address; below 8 they sit inline starting at offset 4. GetStringData makes the
    /// same choice.
    /// </summary>
    internal static unsafe char* GetBufferPointer(std.WStringBuffer* p)
    {
        nint data;
        if (8u <= (uint)(*(int*)((nint)p + 24)))
        {
            data = *(int*)((nint)p + 4);
        }
        else
        {
            data = (nint)p + 4;
        }
        return (char*)data;
    }

    /// <summary>
    /// Copies at most _Count characters of _Right, starting at _Roff. Example: length 10, _Roff 2,
    /// _Count 5 keeps characters 2 through 6. When the source is another buffer,
    /// ReserveStringBuffer sizes the target first. The copy runs only for a nonzero length; a zero
    /// length empties the target through that call's zero branch.
    /// </summary>
    internal static unsafe std.WStringBuffer* AssignString(std.WStringBuffer* p, std.WStringBuffer* _Right, uint _Roff, uint _Count)
    {
        if ((uint)(*(int*)((nint)_Right + 20)) < _Roff)
        {
            ThrowOutOfRange();
        }
        uint length = (uint)(*(int*)((nint)_Right + 20)) - _Roff;
        if (_Count < length)
        {
            length = _Count;
        }
        // Self-assignment trims in place, erasing the tail first so that _Roff still indexes the
        // same characters for the second erase.
        if ((nint)p == (nint)_Right)
        {
            EraseString(p, length + _Roff, uint.MaxValue);
            EraseString(p, 0u, _Roff);
        }
        else if (ReserveStringBuffer(p, length, false))
        {
            NativeCopyChars(GetStringData(p), (uint)(*(int*)((nint)p + 24)), (char*)((int)(_Roff * 2u) + (nint)GetBufferPointer(_Right)), length);
            aju(p, length);
        }
        return p;
    }

    /// <summary>
    /// Requests _Count &lt;&lt; 1 bytes, two per character, together with a fixed numeric argument.
    /// </summary>
    internal static unsafe char* AllocateStringBuffer(Bentley.Memory.MemoryBlock* p, uint _Count)
    {
        return (char*)memutil_malloc(_Count << 1, 1299005804);
    }

    /// <summary>
    /// When _Built is true and the string is on the heap, copies the first _Newsize characters back
    /// into the inline area, whose size is given as 8, and frees the heap block with memutil_free.
    /// In every case it then marks the buffer inline with capacity 7 and passes _Newsize to aju.
    /// _Newsize must fit the inline area; ReserveStringBuffer passes less than 8.
    /// </summary>
    internal static unsafe void ResetStringBuffer(std.WStringBuffer* p, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 8u <= (uint)(*(int*)((nint)p + 24)))
        {
            char* heapData;
            std.WStringBuffer* localBuffer = (std.WStringBuffer*)((nint)p + 4);
            // The heap address is read before the copy because the inline characters overwrite the
            // field that holds it.
            heapData = (char*)*(int*)localBuffer;
            if (0u < _Newsize)
            {
                NativeCopyChars((char*)localBuffer, 8u, heapData, _Newsize);
            }
            memutil_free((void*)heapData);
        }
        *(int*)((nint)p + 24) = 7;
        aju(p, _Newsize);
    }

    /// <summary>
    /// Throws a length error above 2147483646 characters. A target above the capacity goes through
    /// ajq with the current length. With _Trim and a target under 8, it returns to inline storage
    /// keeping the smaller of _Newsize and the length. A zero target without trim empties the
    /// string. Any other case changes nothing. Returns whether _Newsize is nonzero, which
    /// AssignString uses to decide whether to copy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveStringBuffer(std.WStringBuffer* p, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
    {
        if (2147483646u < _Newsize)
        {
            ThrowLengthError();
        }
        if ((uint)(*(int*)((nint)p + 24)) < _Newsize)
        {
            ajq(p, _Newsize, (uint)(*(int*)((nint)p + 20)));
        }
        else if (_Trim && _Newsize < 8u)
        {
            uint keep;
            uint length = (uint)(*(int*)((nint)p + 20));
            if (_Newsize < length)
            {
                keep = _Newsize;
            }
            else
            {
                keep = length;
            }
            ResetStringBuffer(p, true, keep);
        }
        else if (_Newsize == 0u)
        {
            aju(p, 0u);
        }
        return 0u < _Newsize;
    }

    /// <summary>
    /// Same argument order as CopyStringRange, routed to NativeCopyChars.
    /// </summary>
    internal static unsafe char* MoveStringRange(char* _First1, uint _Size, char* _First2, uint _Count)
    {
        return NativeCopyChars(_First1, _Size, _First2, _Count);
    }

    internal static unsafe char* GetStringData(std.WStringBuffer* p)
    {
        nint data;
        if (8u <= (uint)(*(int*)((nint)p + 24)))
        {
            data = *(int*)((nint)p + 4);
        }
        else
        {
            data = (nint)p + 4;
        }
        return (char*)data;
    }

    /// <summary>
    /// The length comes from GetWideLength, so _Ptr must be zero-terminated; ajo performs the
    /// assignment with that length.
    /// </summary>
    internal static unsafe std.WStringBuffer* AssignString(std.WStringBuffer* p, char* _Ptr)
    {
        return ajo(p, _Ptr, GetWideLength(_Ptr));
    }

    /// <summary>
    /// Allocates a resbuf with restype 1000 and sets its string field at offset 8 from stringVal
    /// through acutUpdString.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* CreateStringResBuf(char* stringVal)
    {
        Bentley.RealDwg.RealDwgResBuf* result = (Bentley.RealDwg.RealDwgResBuf*)acutNewRb(1000);
        acutUpdString(stringVal, (char**)((nint)result + 8));
        return result;
    }

    /// <summary>
    /// The start and end marker builders both use restype 1002 and differ only in the string they
    /// store: wg here, wf in CreateXDataEndResBuf. CreateXDataChain places these markers around the
    /// data.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* CreateXDataStartResBuf()
    {
        Bentley.RealDwg.RealDwgResBuf* result = (Bentley.RealDwg.RealDwgResBuf*)acutNewRb(1002);
        acutUpdString(wg, (char**)((nint)result + 8));
        return result;
    }

    internal static unsafe Bentley.RealDwg.RealDwgResBuf* CreateXDataEndResBuf()
    {
        Bentley.RealDwg.RealDwgResBuf* result = (Bentley.RealDwg.RealDwgResBuf*)acutNewRb(1002);
        acutUpdString(wf, (char**)((nint)result + 8));
        return result;
    }

    /// <summary>
    /// Follows the next links at offset 0 until one is zero and returns that node; a single-node
    /// chain returns p itself. p must not be null.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* FindLastResBuf(Bentley.RealDwg.RealDwgResBuf* p)
    {
        uint current;
        Bentley.RealDwg.RealDwgResBuf* last = p;
        uint next = (uint)(*(int*)p);
        if (0u != next)
        {
            current = next;
            do
            {
                last = (Bentley.RealDwg.RealDwgResBuf*)current;
                current = (uint)(*(int*)last);
            } while (0u != current);
        }
        return last;
    }

    /// <summary>
    /// Null is accepted and ignored; any other pointer goes to acutRelRb.
    /// </summary>
    internal static unsafe void ReleaseResBuf(Bentley.RealDwg.RealDwgResBuf* resBuf)
    {
        if (resBuf != null)
        {
            acutRelRb((resbuf*)resBuf);
        }
    }

    /// <summary>
    /// Looks for the first node after pStart whose restype at offset 4 is 1001, the code
    /// CreateRegApp uses, and returns it or null; pStart itself is never tested. The out slot ends
    /// as the node before the match, or as the last node when there is none. Example: pStart, then
    /// A with 1000, then B with 1001 returns B and leaves A in the out slot.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* FindFirstAppResBuf(Bentley.RealDwg.RealDwgResBuf* pStart, Bentley.RealDwg.RealDwgResBuf** pLastInCurrAppRB)
    {
        *(int*)pLastInCurrAppRB = (int)pStart;
        Bentley.RealDwg.RealDwgResBuf* current = (Bentley.RealDwg.RealDwgResBuf*)*(int*)pStart;
        if (current != null)
        {
            while (1001 != *(short*)((nint)current + 4))
            {
                *(int*)pLastInCurrAppRB = (int)current;
                current = (Bentley.RealDwg.RealDwgResBuf*)*(int*)current;
                if (current == null)
                {
                    break;
                }
            }
        }
        return current;
    }

    /// <summary>
    /// A chain counts as empty when it is null or its first node has no successor. If both chains
    /// are non-empty, the second is linked after the last node of the first and the first is
    /// returned. A non-empty first with an empty second is returned unchanged, and the second is
    /// not linked. An empty first returns the second as is, and a lone first node is neither linked
    /// nor released.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* ConcatResBufChains(Bentley.RealDwg.RealDwgResBuf* pFirstXData, Bentley.RealDwg.RealDwgResBuf* pSecondXData)
    {
        if (pFirstXData != null && 0 != *(int*)pFirstXData)
        {
            if (pSecondXData != null && 0 != *(int*)pSecondXData)
            {
                *(int*)FindLastResBuf(pFirstXData) = (int)pSecondXData;
                return pFirstXData;
            }
            return pFirstXData;
        }
        return pSecondXData;
    }

    /// <summary>
    /// resType goes to offset 0, the key pointer to 4 and the resbuf to 16. The words at 8, 12 and
    /// 20 and the bytes at 24 and 25 start at zero.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgXDataUtil.FindMSDataTraverseArg* InitFindMSDataArg(Bentley.RealDwg.RealDwgXDataUtil.FindMSDataTraverseArg* p, int resType, char* xDataKey, Bentley.RealDwg.RealDwgResBuf* pResBuf)
    {
        *(int*)p = resType;
        *(int*)((nint)p + 4) = (int)xDataKey;
        *(int*)((nint)p + 16) = (int)pResBuf;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
        *(int*)((nint)p + 20) = 0;
        *(sbyte*)((nint)p + 24) = 0;
        *(sbyte*)((nint)p + 25) = 0;
        return p;
    }

    /// <summary>
    /// Builds a chain of key string node, start marker, the nodes of pNewXData, then end marker,
    /// and returns the key node. pNewXData must be non-null, because FindLastResBuf dereferences
    /// it.
    /// </summary>
    internal static unsafe Bentley.RealDwg.RealDwgResBuf* CreateXDataChain(Bentley.RealDwg.RealDwgResBuf* pNewXData, AcString* xDataKey)
    {
        Bentley.RealDwg.RealDwgResBuf* last, end, start;
        Bentley.RealDwg.RealDwgResBuf* head = CreateStringResBuf(GetAcStringChars(xDataKey));
        start = CreateXDataStartResBuf();
        *(int*)head = (int)start;
        *(int*)start = (int)pNewXData;
        end = CreateXDataEndResBuf();
        last = FindLastResBuf(pNewXData);
        // FindLastResBuf stops at a node whose link is zero, so rest is zero here. The end marker
        // therefore becomes the tail, and the final store writes zero into its own link.
        Bentley.RealDwg.RealDwgResBuf* rest = (Bentley.RealDwg.RealDwgResBuf*)*(int*)last;
        *(int*)last = (int)end;
        *(int*)FindLastResBuf(end) = (int)rest;
        return head;
    }

    /// <summary>
    /// Release goes through ReleaseResBufAutoPtrBuffer, which zeroes the stored pointer, so
    /// releasing twice frees once.
    /// </summary>
    internal static unsafe void ReleaseResBufAutoPtr(RealDwgResBufAutoPtr* p)
    {
        ReleaseResBufAutoPtrBuffer(p);
    }

    internal static unsafe void ReleaseResBufAutoPtrBuffer(RealDwgResBufAutoPtr* p)
    {
        uint buffer = (uint)(*(int*)p);
        if (0u != buffer)
        {
            acutRelRb((resbuf*)buffer);
            *(int*)p = 0;
        }
    }

    /// <summary>
    /// Builds a restype 1001 node with appName in the string field at offset 8; FindFirstAppResBuf
    /// searches for this restype.
    /// </summary>
    internal static unsafe resbuf* CreateRegApp(char* appName)
    {
        resbuf* result = acutNewRb(1001);
        acutUpdString(appName, (char**)((nint)result + 8));
        return result;
    }

    /// <summary>
    /// Builds a restype 1000 node from the wide string at offset 20 of info. It reads the string
    /// through GetBufferPointer, so both inline and heap storage work.
    /// </summary>
    internal static unsafe resbuf* CreateCivilInfo(Bentley.Civil.DisplayInfo* info)
    {
        resbuf* result = acutNewRb(1000);
        acutUpdString(GetBufferPointer((std.WStringBuffer*)((nint)info + 20)), (char**)((nint)result + 8));
        return result;
    }

    /// <summary>
    /// Starts at the head stored in p and follows links at offset 0 to the tail; the head must be
    /// non-null. Each Append method below walks the whole chain this way before linking.
    /// </summary>
    internal static unsafe resbuf* FindLastResBufInChain(ResBufPtr* p)
    {
        uint next;
        resbuf* last = (resbuf*)*(int*)p;
        next = (uint)(*(int*)last);
        if (0u != next)
        {
            do
            {
                last = (resbuf*)next;
                next = (uint)(*(int*)last);
            } while (0u != next);
        }
        return last;
    }

    /// <summary>
    /// CreateOpenGroup and CreateCloseGroup build the group nodes, and each is linked after the
    /// current tail.
    /// </summary>
    internal static unsafe void AppendOpenGroup(ResBufPtr* p)
    {
        resbuf* group = CreateOpenGroup();
        *(int*)FindLastResBufInChain(p) = (int)group;
    }

    internal static unsafe void AppendCloseGroup(ResBufPtr* p)
    {
        resbuf* group = CreateCloseGroup();
        *(int*)FindLastResBufInChain(p) = (int)group;
    }

    internal static unsafe void AppendCivilInfo(ResBufPtr* p, Bentley.Civil.DisplayInfo* v)
    {
        resbuf* info = CreateCivilInfo(v);
        *(int*)FindLastResBufInChain(p) = (int)info;
    }

    /// <summary>
    /// Hands the chain to Append with acObject and then zeroes the stored head, so a later
    /// ReleaseResBufPtr on this holder releases nothing. An empty holder is left alone.
    /// </summary>
    internal static unsafe void AttachResBufToObject(ResBufPtr* p, AcDbObject* acObject)
    {
        uint buffer = (uint)(*(int*)p);
        if (0u != buffer)
        {
            Append((resbuf*)buffer, acObject);
            *(int*)p = 0;
        }
    }

    /// <summary>
    /// Releases the chain but keeps the stored head, unlike ReleaseResBufAutoPtrBuffer, which also
    /// zeroes it.
    /// </summary>
    internal static unsafe void ReleaseResBufPtr(ResBufPtr* p)
    {
        uint buffer = (uint)(*(int*)p);
        if (0u != buffer)
        {
            acutRelRb((resbuf*)buffer);
        }
    }
}
