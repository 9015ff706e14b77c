/*
 * Keeps managed link objects reachable from native memory by storing a GCHandle's value in the h
 * field of a root block passed in by pointer. Each kind of object has its own root type and a
 * matching set of helpers. Init allocates the handle, either empty or already holding a given
 * object. Assign swaps the handle's target while h stays the same. Get and Deref read the target
 * back, cast to the expected interface. Free releases the handle and clears h, so a root must be
 * initialized before any other call and freed last. The user-data helpers at the top receive a
 * native interface pointer, find the matching root at a fixed byte offset from it, and forward the
 * call to the managed object stored there.
 */
using LinkTreeInfo = global::Bentley.DesignLinks.Native.LinkTreeInfo;
using ILinkTreeRef = global::Bentley.DesignLinks.Native.ILinkTreeRef;

using System.Runtime.InteropServices;
using System.Text;
using System;

internal partial class Module1
{
    /// <summary>
    /// Steps back 8 bytes from the interface pointer to reach the user-data root, then asks the
    /// managed object for its application id. For example, an impl at byte 1000 reads the root at
    /// byte 992. The root must already hold an object, because calling GetAppID on a null target
    /// throws NullReferenceException.
    /// </summary>
    internal static unsafe uint GetUserDataAppId(Bentley.DesignLinks.Native.IUserDataImpl* impl)
    {
        return DerefUserDataRoot((gn*)((nint)impl - 8)).GetAppID();
    }
    /// <summary>
    /// Uses the same 8-byte step back as GetUserDataAppId, so both calls read the same managed
    /// object. This one returns its sub id.
    /// </summary>
    internal static unsafe uint GetUserDataSubId(Bentley.DesignLinks.Native.IUserDataImpl* impl)
    {
        return DerefUserDataRoot((gn*)((nint)impl - 8)).GetSubID();
    }
    /// <summary>
    /// The result is marshalled as a single byte (U1), so the native caller gets 0 or 1 rather than
    /// a 4-byte BOOL. The root is found by the same 8-byte step back as the other user-data
    /// accessors.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUserDataPersistent(Bentley.DesignLinks.Native.IUserDataImpl* impl)
    {
        return DerefUserDataRoot((gn*)((nint)impl - 8)).IsPersistent();
    }
    /// <summary>
    /// Unlike the plain user-data accessors, the string root lies 16 bytes after the interface
    /// pointer. For an impl at byte 1000 it is read at byte 1016. The managed string is then handed
    /// to bab together with the caller's buffer and numChars.
    /// </summary>
    internal static unsafe void CopyStringUserDataString(Bentley.DesignLinks.Native.IStringUserDataImpl* impl, char* path, int numChars)
    {
        bab(path, numChars, GetStringUserDataRoot((go*)((nint)impl + 16)).GetString());
    }
    internal static unsafe void SetStringUserDataString(Bentley.DesignLinks.Native.IStringUserDataImpl* impl, char* path)
    {
        // new string(char*) reads characters up to the first null, so path must be
        // null-terminated. The characters are copied into the new string, so the caller's buffer
        // is not referenced after this line.
        string str = new string(path);
        // Uses the same +16 offset as CopyStringUserDataString, so a string written here is the
        // one that method later copies out.
        GetStringUserDataRoot((go*)((nint)impl + 16)).SetString(str);
    }
    /// <summary>
    /// Only writes the three pointer values into storage the caller owns; nothing is allocated and
    /// nothing the pointers refer to is copied. It returns the same info pointer so the call can be
    /// used inside an expression.
    /// </summary>
    internal static unsafe LinkTreeInfo* InitLinkTreeInfo(LinkTreeInfo* info, ILinkTreeRef* linkTree, global::Bentley.IElementRef* namedGroupElementRef, global::Bentley.Ustn.DgnModelRef* modelRef)
    {
        info->linkTree = linkTree;
        info->namedGroupElementRef = namedGroupElementRef;
        info->modelRef = modelRef;
        return info;
    }
    /// <summary>
    /// Allocates a Normal GCHandle with no target yet, which is why a Get straight after Init
    /// returns null. The handle stays allocated until the matching Free, and later Assign calls
    /// change only its target. The other Init methods that take no value follow this same shape.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe fy* InitLinkSetRoot(fy* root)
    {
        // Casting a GCHandle to IntPtr gives its opaque handle value, not the address of an
        // object. Only a cast back to GCHandle can turn it into something usable, which is what
        // every other helper here does with h.
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Frees the handle, so it no longer keeps its target alive, and then clears h. After that,
    /// casting h back to GCHandle meets a zero value and throws InvalidOperationException. Any
    /// later Assign, Get or Free on this root therefore fails instead of reaching a released
    /// handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkSetRoot(fy* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the target inside the existing handle instead of allocating a new one, so h keeps
    /// its value and every native copy of it sees the new object. Passing null drops the reference
    /// but keeps the handle allocated until Free. Returns root so calls can be chained.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe fy* AssignLinkSetRoot(fy* root, global::Bentley.DesignLinks.ILinkSet value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        // The handle stores its target as object, so the ILinkSet type is enforced only by this
        // method's parameter.
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Same empty-handle setup as InitLinkSetRoot, here for ILinkFolder values.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe fz* InitLinkFolderRoot(fz* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Pairs with InitLinkFolderRoot. Because h is cleared right after the handle is freed, a
    /// second call throws rather than freeing a handle value that may already be reused.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkFolderRoot(fz* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Swaps the folder object in the existing handle, leaving h unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe fz* AssignLinkFolderRoot(fz* root, global::Bentley.DesignLinks.ILinkFolder value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Starts a link-target-spec root with an empty handle, so GetLinkTargetSpecRoot returns null
    /// until Assign is called.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ga* InitLinkTargetSpecRoot(ga* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Ends the root's life. Init has to run again before this root can hold an object.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTargetSpecRoot(ga* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Sets or replaces the spec in place; a null value clears it while the handle stays allocated.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ga* AssignLinkTargetSpecRoot(ga* root, global::Bentley.DesignLinks.ILinkTargetSpec value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Reads the handle target and casts it to ILinkTargetSpec. A root that was never assigned
    /// yields null, and a target of another type throws InvalidCastException.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTargetSpec GetLinkTargetSpecRoot(ga* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTargetSpec)handle.Target;
    }
    /// <summary>
    /// Holds a non-generic ArrayList, whose items are stored as object, so code reading them must
    /// cast each item itself.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gb* InitArrayListRoot(gb* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Releases the handle's hold on the list. The list itself stays alive if other code still
    /// references it.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeArrayListRoot(gb* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the list instance itself, not a copy of its items.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gb* AssignArrayListRoot(gb* root, global::System.Collections.ArrayList value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Returns the same list instance that was assigned, so items added through it are seen by
    /// every other reader of this root.
    /// </summary>
    internal static unsafe global::System.Collections.ArrayList GetArrayListRoot(gb* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::System.Collections.ArrayList)handle.Target;
    }
    /// <summary>
    /// Empty handle for a generic ILink. The typed link roots below follow the same pattern for
    /// their more specific interfaces.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gc* InitLinkRoot(gc* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Clears h after freeing, so a stale handle value cannot be used by a later call.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkRoot(gc* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the link object while h stays stable for native holders.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gc* AssignLinkRoot(gc* root, global::Bentley.DesignLinks.ILink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Returns null before any Assign, and throws InvalidCastException if the target does not
    /// implement ILink.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILink GetLinkRoot(gc* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILink)handle.Target;
    }
    /// <summary>
    /// Same steps as GetLinkRoot, so both methods return the same object and fail in the same way
    /// on a freed root.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILink DerefLinkRoot(gc* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILink)handle.Target;
    }
    /// <summary>
    /// File-link root: allocated empty and filled later through AssignFileLinkRoot.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gd* InitFileLinkRoot(gd* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeFileLinkRoot(gd* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// The target must implement IFileLink, or GetFileLinkRoot's cast will later throw.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gd* AssignFileLinkRoot(gd* root, global::Bentley.DesignLinks.IFileLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts back to IFileLink; null if nothing was assigned.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IFileLink GetFileLinkRoot(gd* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IFileLink)handle.Target;
    }
    /// <summary>
    /// Folder-link root using the same empty-handle pattern.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ge* InitFolderLinkRoot(ge* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeFolderLinkRoot(ge* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the folder link held by the handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ge* AssignFolderLinkRoot(ge* root, global::Bentley.DesignLinks.IFolderLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IFolderLink; null before any Assign.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IFolderLink GetFolderLinkRoot(ge* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IFolderLink)handle.Target;
    }
    /// <summary>
    /// Model-link root: empty handle, filled by AssignModelLinkRoot.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gf* InitModelLinkRoot(gf* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeModelLinkRoot(gf* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the model link in the existing handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gf* AssignModelLinkRoot(gf* root, global::Bentley.DesignLinks.IModelLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IModelLink; throws on a freed root because h is then null.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IModelLink GetModelLinkRoot(gf* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IModelLink)handle.Target;
    }
    /// <summary>
    /// Region-link root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gg* InitRegionLinkRoot(gg* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeRegionLinkRoot(gg* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Swaps the region link while h stays the same.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gg* AssignRegionLinkRoot(gg* root, global::Bentley.DesignLinks.IRegionLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IRegionLink.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IRegionLink GetRegionLinkRoot(gg* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IRegionLink)handle.Target;
    }
    /// <summary>
    /// Word-region-link root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gh* InitWordRegionLinkRoot(gh* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeWordRegionLinkRoot(gh* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the word region link, replacing any earlier one.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gh* AssignWordRegionLinkRoot(gh* root, global::Bentley.DesignLinks.IWordRegionLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IWordRegionLink; null if unassigned.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IWordRegionLink GetWordRegionLinkRoot(gh* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IWordRegionLink)handle.Target;
    }
    /// <summary>
    /// Excel-sheet-link root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gi* InitExcelSheetLinkRoot(gi* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeExcelSheetLinkRoot(gi* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the sheet link held by the handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gi* AssignExcelSheetLinkRoot(gi* root, global::Bentley.DesignLinks.IExcelSheetLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IExcelSheetLink.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IExcelSheetLink GetExcelSheetLinkRoot(gi* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IExcelSheetLink)handle.Target;
    }
    /// <summary>
    /// PDF-region-link root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gj* InitPdfRegionLinkRoot(gj* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreePdfRegionLinkRoot(gj* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the IPDFRegionLink value in place.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gj* AssignPdfRegionLinkRoot(gj* root, global::Bentley.DesignLinks.IPDFRegionLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IPDFRegionLink; null before any Assign.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IPDFRegionLink GetPdfRegionLinkRoot(gj* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IPDFRegionLink)handle.Target;
    }
    /// <summary>
    /// URL-link root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gk* InitUrlLinkRoot(gk* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeUrlLinkRoot(gk* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the URL link held by the handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gk* AssignUrlLinkRoot(gk* root, global::Bentley.DesignLinks.IURLLink value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IURLLink.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IURLLink GetUrlLinkRoot(gk* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IURLLink)handle.Target;
    }
    /// <summary>
    /// Unlike the empty-handle Init methods, this one binds the object when the handle is
    /// allocated, so the root holds its value from the start rather than after a separate
    /// assignment step.
    /// </summary>
    internal static unsafe gl* InitLinkLinkSetRoot(gl* root, global::Bentley.DesignLinks.ILinkLinkSet value)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(value));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Releases the handle created with its value by InitLinkLinkSetRoot and clears h.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkLinkSetRoot(gl* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Returns the object bound at Init. If value was null there, this returns null.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkLinkSet GetLinkLinkSetRoot(gl* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkLinkSet)handle.Target;
    }
    /// <summary>
    /// Also binds its value at allocation, like InitLinkLinkSetRoot, instead of starting empty.
    /// </summary>
    internal static unsafe gm* InitConfigVariableLinkRoot(gm* root, global::Bentley.DesignLinks.IConfigurationVariableLink value)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(value));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeConfigVariableLinkRoot(gm* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Casts the target to IConfigurationVariableLink.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IConfigurationVariableLink GetConfigVariableLinkRoot(gm* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IConfigurationVariableLink)handle.Target;
    }
    /// <summary>
    /// Creates the root that GetUserDataAppId, GetUserDataSubId and IsUserDataPersistent reach 8
    /// bytes before an IUserDataImpl pointer. The layout must keep that offset for those calls to
    /// find it.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gn* InitUserDataRoot(gn* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// After this the user-data accessors at the top throw, because h is null.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeUserDataRoot(gn* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Once an object is assigned here, the three user-data accessors stop hitting a null target.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gn* AssignUserDataRoot(gn* root, global::Bentley.DesignLinks.IUserData value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IUserData; null before any Assign.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IUserData GetUserDataRoot(gn* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IUserData)handle.Target;
    }
    /// <summary>
    /// Same steps as GetUserDataRoot. This is the variant the user-data accessors at the top call.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IUserData DerefUserDataRoot(gn* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IUserData)handle.Target;
    }
    /// <summary>
    /// Creates the root that CopyStringUserDataString and SetStringUserDataString reach 16 bytes
    /// after an IStringUserDataImpl pointer.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe go* InitStringUserDataRoot(go* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    /// <summary>
    /// Clears h after freeing; string user-data calls made after this throw
    /// InvalidOperationException.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeStringUserDataRoot(go* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// The object assigned here is the one whose string SetStringUserDataString changes.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe go* AssignStringUserDataRoot(go* root, global::Bentley.DesignLinks.IStringUserData value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to IStringUserData. Copy and Set call GetString and SetString on the
    /// result, so a null target makes them throw.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.IStringUserData GetStringUserDataRoot(go* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.IStringUserData)handle.Target;
    }
    /// <summary>
    /// Link-tree-spec root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gp* InitLinkTreeSpecRoot(gp* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeSpecRoot(gp* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the tree spec in place.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gp* AssignLinkTreeSpecRoot(gp* root, global::Bentley.DesignLinks.ILinkTreeSpec value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTreeSpec.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeSpec GetLinkTreeSpecRoot(gp* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeSpec)handle.Target;
    }
    /// <summary>
    /// Same steps and result as GetLinkTreeSpecRoot.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeSpec DerefLinkTreeSpecRoot(gp* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeSpec)handle.Target;
    }
    /// <summary>
    /// Link-tree root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gq* InitLinkTreeRoot(gq* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeRoot(gq* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the tree object while h stays stable.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gq* AssignLinkTreeRoot(gq* root, global::Bentley.DesignLinks.ILinkTree value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTree; null if unassigned.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTree GetLinkTreeRoot(gq* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTree)handle.Target;
    }
    /// <summary>
    /// Same steps and result as GetLinkTreeRoot.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTree DerefLinkTreeRoot(gq* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTree)handle.Target;
    }
    /// <summary>
    /// Tree-node root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe dg* InitLinkTreeNodeRoot(dg* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeNodeRoot(dg* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the node held by the handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe dg* AssignLinkTreeNodeRoot(dg* root, global::Bentley.DesignLinks.ILinkTreeNode value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTreeNode.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeNode GetLinkTreeNodeRoot(dg* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeNode)handle.Target;
    }
    /// <summary>
    /// Same steps and result as GetLinkTreeNodeRoot.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeNode DerefLinkTreeNodeRoot(dg* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeNode)handle.Target;
    }
    /// <summary>
    /// Tree-branch root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gr* InitLinkTreeBranchRoot(gr* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeBranchRoot(gr* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the branch in the existing handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gr* AssignLinkTreeBranchRoot(gr* root, global::Bentley.DesignLinks.ILinkTreeBranch value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTreeBranch.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeBranch GetLinkTreeBranchRoot(gr* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeBranch)handle.Target;
    }
    /// <summary>
    /// Same steps and result as GetLinkTreeBranchRoot.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeBranch DerefLinkTreeBranchRoot(gr* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeBranch)handle.Target;
    }
    /// <summary>
    /// Tree-leaf root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gs* InitLinkTreeLeafRoot(gs* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeLeafRoot(gs* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Replaces the leaf held by the handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gs* AssignLinkTreeLeafRoot(gs* root, global::Bentley.DesignLinks.ILinkTreeLeaf value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTreeLeaf; null before any Assign.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeLeaf GetLinkTreeLeafRoot(gs* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeLeaf)handle.Target;
    }
    /// <summary>
    /// Node-array root with an empty handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe dh* InitLinkTreeNodeArrayRoot(dh* root)
    {
        IntPtr temp = (IntPtr)(GCHandle.Alloc(null));
        root->h = temp.ToPointer();
        return root;
    }
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLinkTreeNodeArrayRoot(dh* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Free();
        root->h = null;
    }
    /// <summary>
    /// Stores the node array instance, not a copy of its elements.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe dh* AssignLinkTreeNodeArrayRoot(dh* root, global::Bentley.DesignLinks.ILinkTreeNodeArray value)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        handle.Target = value;
        return root;
    }
    /// <summary>
    /// Casts the target to ILinkTreeNodeArray.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeNodeArray GetLinkTreeNodeArrayRoot(dh* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeNodeArray)handle.Target;
    }
    /// <summary>
    /// Same steps and result as GetLinkTreeNodeArrayRoot; both throw InvalidOperationException once
    /// the root has been freed.
    /// </summary>
    internal static unsafe global::Bentley.DesignLinks.ILinkTreeNodeArray DerefLinkTreeNodeArrayRoot(dh* root)
    {
        IntPtr temp = new IntPtr(root->h);
        GCHandle handle = (GCHandle)temp;
        return (global::Bentley.DesignLinks.ILinkTreeNodeArray)handle.Target;
    }
}
