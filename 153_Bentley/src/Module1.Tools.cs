/*
 * Holds low-level helpers behind a markup-placement tool: raw-memory management for native vectors
 * and red-black tree nodes, default tool callbacks, resource lookup and schema label localisation,
 * GCHandle slots that tie a managed settings dialog to native memory, and path comparisons for
 * document repository users. The vector helpers share one layout: a begin pointer at offset 4, a
 * last pointer at 8 and a capacity-end pointer at 12, each stored as a 32-bit int. The Reserve
 * methods set up that triple and the Release methods delete the buffer and zero it. Dialog handle
 * slots must be filled by AllocateDialogHandle before the Get and Set methods read them, and freed
 * once with FreeDialogHandle. The repository comparisons all read user paths through
 * GetRepositoryPath or GetStringDataConst and compare them case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Xml;
using Bentley.ECObjects.Schema;

internal unsafe partial class Module1
{
    /// <summary>
    /// Resets the vector to empty, then allocates room for _Capacity 16-byte items; begin and last
    /// both point at the new buffer, so it holds no items yet, and capacity-end points 16 *
    /// _Capacity bytes further on. Returns false with all three pointers zero when _Capacity is 0.
    /// The limit 268435455 is the largest count whose byte size, times 16, still fits in 32 bits,
    /// for example 268435455 * 16 = 4294967280.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveItems(std.UpdateSequenceVector* a, uint _Capacity)
    {
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (268435455u < _Capacity)
        {
            ThrowSequenceLengthError();
        }
        Bentley.Markup.UpdateSequenceItem* ptr = AllocateSequenceItems(_Capacity, 0);
        *(int*)((nint)a + 4) = (int)ptr;
        *(int*)((nint)a + 8) = (int)ptr;
        *(int*)((nint)a + 12) = (int)((int)_Capacity * 16 + (nint)ptr);
        return true;
    }

    /// <summary>
    /// Deletes the buffer only when a begin pointer is set; in both branches the begin, last and
    /// end slots end up zero, so calling it twice is harmless.
    /// </summary>
    internal static unsafe void ReleaseItems(std.UpdateSequenceVector* a)
    {
        uint num = (uint)(*(int*)((nint)a + 4));
        if (num != 0u)
        {
            delete(num);
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 8) = 0;
            *(int*)((nint)a + 12) = 0;
            return;
        }
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
    }

    /// <summary>
    /// Offset 33 holds the flag that DestroyTreeNodes tests to stop at a nil node; a nonzero byte
    /// marks the sentinel.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilAddress(std.NodeTreeBase._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 33);
    }

    /// <summary>
    /// The left child link sits at offset 0 of a node, so the node pointer itself is the link's
    /// address.
    /// </summary>
    internal static unsafe std.NodeTreeBase._Node** GetNodeLeftLinkAddress(std.NodeTreeBase._Node* _Pnode)
    {
        return (std.NodeTreeBase._Node**)_Pnode;
    }

    internal static unsafe std.NodeTreeBase._Node** GetNodeRightLinkAddress(std.NodeTreeBase._Node* _Pnode)
    {
        return (std.NodeTreeBase._Node**)((nint)_Pnode + 8);
    }

    internal static unsafe std.NodeTreeBase._Node** GetTreeHeadAddress(std.NodeTree* a)
    {
        // Reads the head node pointer stored at offset 4 of the tree and returns the address 4
        // bytes into that head node, the same slot GetNodeParentLinkAddress returns, so callers
        // get the head's parent link.
        return (std.NodeTreeBase._Node**)(*(int*)((nint)a + 4) + 4);
    }

    internal static unsafe std.NodeTree.iterator* SetIteratorNode(std.NodeTree.iterator* a, std.NodeTreeBase._Node* _Pnode)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe std.NodeTree.iterator* AdvanceIterator(std.NodeTree.iterator* a)
    {
        // Advancing shares the const iterator's increment, since both iterator types start with
        // the same node pointer.
        IncrementConstIterator((std.NodeTree.const_iterator*)a);
        return a;
    }

    /// <summary>
    /// _Count is not used; the whole block is released by a single delete.
    /// </summary>
    internal static unsafe void DeallocateDescrPointers(std.NativeTag* a, msElementDescr** _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DeallocateSequenceItems(std.NativeToken* a, Bentley.Markup.UpdateSequenceItem* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The colour byte sits just before the nil flag at offset 33.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorAddress(std.NodeTreeBase._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 32);
    }

    internal static unsafe std.NodeTreeBase._Node** GetNodeParentLinkAddress(std.NodeTreeBase._Node* _Pnode)
    {
        return (std.NodeTreeBase._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe void DeallocateNode(std.NodeAllocator* a, std.NodeTreeBase._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Returns the number of 16-byte slots from begin to the pointer at offset 12, which
    /// ReserveItems sets to the capacity end; a zero begin pointer gives 0. For example, a span of
    /// 48 bytes gives 48 &gt;&gt; 4 = 3.
    /// </summary>
    internal static unsafe uint GetItemCount(std.UpdateSequenceVector* a)
    {
        uint num = (uint)(*(int*)((nint)a + 4));
        int result;
        if (num == 0u)
        {
            result = 0;
        }
        else
        {
            result = *(int*)((nint)a + 12) - (int)num >> 4;
        }
        return (uint)result;
    }

    internal static unsafe Bentley.Markup.UpdateSequenceItem* UninitFillSequence(std.UpdateSequenceVector* a, Bentley.Markup.UpdateSequenceItem* _Ptr, uint _Count, Bentley.Markup.UpdateSequenceItem* _Val)
    {
        // Fills _Count raw slots with copies of *_Val, then returns the address just past them,
        // _Ptr + 16 * _Count bytes.
        FillSequenceItemsUninit(_Ptr, _Count, _Val, (std.NativeToken*)a);
        return (Bentley.Markup.UpdateSequenceItem*)((int)(_Count * 16u) + (nint)_Ptr);
    }

    /// <summary>
    /// Frees every node below and including _Rootnode: each pass recurses into the right subtree
    /// (offset 8), steps to the left child (offset 0), deletes the current node and stops when the
    /// left child is nil. Recursing only on the right side and looping on the left keeps recursion
    /// depth to the right-hand height. The nil sentinel itself is never deleted.
    /// </summary>
    internal static unsafe void DestroyTreeNodes(std.NodeTree* a, std.NodeTreeBase._Node* _Rootnode)
    {
        std.NodeTreeBase._Node* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 33) == 0)
        {
            for (; ; )
            {
                DestroyTreeNodes(a, *(std.NodeTreeBase._Node**)((nint)ptr + 8));
                ptr = *(std.NodeTreeBase._Node**)ptr;
                delete((void*)_Rootnode);
                _Rootnode = ptr;
                if (*(sbyte*)((nint)ptr + 33) != 0)
                {
                    break;
                }
            }
        }
    }

    internal static unsafe Bentley.Markup.UpdateSequenceItem* UninitCopySequence(std.UpdateSequenceVector* a, std.SequenceConstIterator _First, std.SequenceConstIterator _Last, Bentley.Markup.UpdateSequenceItem* _Ptr)
    {
        return CopySequenceItemsUninit(_First, _Last, _Ptr, (std.NativeToken*)a);
    }

    internal static unsafe msElementDescr** UninitCopyDescrPointers(std.DescrPointerVector* a, msElementDescr** _First, msElementDescr** _Last, msElementDescr** _Ptr)
    {
        return CopyDescrPointersUninit(_First, _Last, _Ptr, (std.NativeTag*)a);
    }

    /// <summary>
    /// Writes the 4-byte value at _Val into each pointer slot from _First up to, but not including,
    /// _Last; an empty range writes nothing.
    /// </summary>
    internal static unsafe void FillDescrPointers(msElementDescr** _First, msElementDescr** _Last, msElementDescr** _Val)
    {
        msElementDescr** ppElmDscr = _First;
        if (_First == _Last)
        {
            return;
        }
        while ((nint)ppElmDscr != (nint)_Last)
        {
            *(int*)ppElmDscr = *(int*)_Val;
            ppElmDscr = (msElementDescr**)((nint)ppElmDscr + 4);
        }
    }

    internal static unsafe Bentley.Markup.UpdateSequenceItem* UninitMoveSequence(std.UpdateSequenceVector* a, Bentley.Markup.UpdateSequenceItem* _First, Bentley.Markup.UpdateSequenceItem* _Last, Bentley.Markup.UpdateSequenceItem* _Ptr)
    {
        return MoveSequenceItemsUninit(_First, _Last, _Ptr, (std.NativeToken*)a);
    }

    /// <summary>
    /// Count-based version of FillDescrPointers: writes *_Val into _Count consecutive 4-byte slots
    /// starting at _First; a count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillDescrPointersCount(msElementDescr** _First, uint _Count, msElementDescr** _Val)
    {
        msElementDescr** ppElmDscr = _First;
        uint num = _Count;
        if (_Count != 0u)
        {
            while (num > 0u)
            {
                *(int*)ppElmDscr = *(int*)_Val;
                num -= 1u;
                ppElmDscr = (msElementDescr**)((nint)ppElmDscr + 4);
            }
        }
    }

    /// <summary>
    /// Copies the range so that it ends at _Dest, as for a backward move inside one buffer: the
    /// target start is _Dest minus the byte length, and memmove_s handles overlapping ranges. For 3
    /// pointers (12 bytes) and _Dest at 0x1010, the data lands at 0x1004 and 0x1004 is returned. An
    /// empty range copies nothing and returns _Dest.
    /// </summary>
    internal static unsafe msElementDescr** MoveBackwardDescrPointers(msElementDescr** _First, msElementDescr** _Last, msElementDescr** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        msElementDescr** ptr = (msElementDescr**)((nint)_Dest - (int)((nint)_Last - (nint)_First));
        if (_First - _Last < 0)
        {
            memmove_s((void*)ptr, (uint)((nint)_Last - (nint)_First), (void*)_First, (uint)((nint)_Last - (nint)_First));
        }
        return ptr;
    }

    internal static unsafe msElementDescr** CopyDescrPointers(msElementDescr** _First, msElementDescr** _Last, msElementDescr** _Dest, std.NativeTag* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        // The byte length is shifted down to whole 4-byte pointers and multiplied back, so any
        // partial pointer at the end is dropped; 12 bytes gives 3 pointers and 12 bytes to copy.
        uint num = (uint)((int)((nint)_Last - (nint)_First) >> 2);
        uint num2 = num *= 4;
        // The returned address is just past the last pointer written, so callers can chain copies.
        msElementDescr** ptr = (msElementDescr**)(num2 + (nint)_Dest);
        if (num > 0u)
        {
            memmove_s((void*)_Dest, num2, (void*)_First, num2);
        }
        return ptr;
    }

    /// <summary>
    /// Increments the 32-bit reference count at offset 4 and returns the new value, with no atomic
    /// operation.
    /// </summary>
    internal static unsafe uint AddRefCount(Bentley.Ustn.UstnRefCountedBase* a)
    {
        *(int*)((nint)a + 4) = *(int*)((nint)a + 4) + 1;
        return (uint)(*(int*)((nint)a + 4));
    }

    internal static unsafe Bentley.Ustn.Text.FontNumMap* GetFontNumMapForModel(Bentley.Ustn.DgnModelRef* modelRef)
    {
        // Resolves the model's file handle first and then asks that file for its font number map.
        return MSDgnFileGetFontNumMap(DgnModelRefGetMSDgnFileHandle(modelRef));
    }

    /// <summary>
    /// Default tool callbacks follow: CanTerminate always allows termination, OnViewUpdated does
    /// nothing, and each event or Supports query below returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanTerminate(Bentley.Ustn.MstnTool* a)
    {
        return true;
    }

    internal static unsafe void OnViewUpdated(Bentley.Ustn.MstnTool* a, Bentley.Ustn.Viewport* vp)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnDataButton(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnResetButton(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnPostResetButton(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnMotionEvent(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnButtonUp(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnMouseWheel(Bentley.Ustn.MstnTool* a, Bentley.Ustn.MstnMouseWheelEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnKeyTransition(Bentley.Ustn.MstnTool* a, [MarshalAs(UnmanagedType.U1)] bool wentDown, int key)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool On3DInput(Bentley.Ustn.MstnTool* a, Bentley.Ustn.Mstn3DInputEvent* b)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsFlyover(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    /// <summary>
    /// Returns a fixed cursor index of 32768 whatever index is asked for.
    /// </summary>
    internal static unsafe int GetToolCursorIndex(Bentley.Ustn.MstnTool* a, int index)
    {
        return 32768;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsIdentify(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsUndoRedo(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsLocate(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsSnap(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SupportsDrop(Bentley.Ustn.MstnTool* a)
    {
        return false;
    }

    /// <summary>
    /// Returns the resource string for key, or a marker such as "XX-Title-XX" for a missing key
    /// "Title", so untranslated text shows up on screen instead of failing.
    /// </summary>
    internal static string getLocalizedString(ResourceManager manager, string key)
    {
        string @string = manager.GetString(key);
        string result;
        if (null != @string)
        {
            result = @string;
        }
        else
        {
            result = string.Format("XX-{0}-XX", key);
        }
        return result;
    }

    /// <summary>
    /// Throws unless the resource exists and its runtime type is exactly Size; a value of any other
    /// type is also rejected.
    /// </summary>
    internal static Size getLocalizedSize(ResourceManager manager, string key)
    {
        object @object = manager.GetObject(key);
        if (@object == null || !(typeof(Size) == @object.GetType()))
        {
            throw new Exception("Cannot find size resource");
        }
        return (Size)@object;
    }

    /// <summary>
    /// The settings dialog handle slot sits at offset 104 of the tool. When the slot holds a
    /// dialog, the dialog is detached from the host, disposed, and the handle's target is set to
    /// null. The GCHandle itself stays allocated, so FreeDialogHandle is still needed later.
    /// </summary>
    internal static unsafe void ReleaseSettingsDialog(Bentley.Markup.PlaceFieldTool* a)
    {
        Bentley.Markup.PlaceFieldTool* ptr = (Bentley.Markup.PlaceFieldTool*)((nint)a + 104);
        if (null != GetDialogInstance((DialogHandle*)ptr))
        {
            GetActiveDialog((DialogHandle*)ptr).DetachFromMicroStation();
            IDisposable dialog = GetDialogInstance((DialogHandle*)ptr);
            if (dialog != null)
            {
                dialog.Dispose();
            }
            SetDialogTarget((DialogHandle*)ptr, null);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPlacemarkLocationProperty(Bentley.ECObjects.Schema.IECProperty markupProperty)
    {
        int result;
        if (string.Compare(markupProperty.Name, "PlacemarkLocation") != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    internal static unsafe DialogHandle* AllocateDialogHandle(DialogHandle* result, Bentley.Markup.PlaceFieldToolSettingsDialog t)
    {
        // A normal GCHandle keeps the dialog reachable from native memory that the garbage
        // collector does not scan; the handle's IntPtr is stored directly in the slot.
        IntPtr value = (IntPtr)GCHandle.Alloc(t);
        *(void**)result = (void*)value;
        return result;
    }

    /// <summary>
    /// Frees the handle in the slot and zeroes the slot; converting a zero IntPtr to GCHandle
    /// throws, so this must run once per AllocateDialogHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeDialogHandle(DialogHandle* result)
    {
        IntPtr pointer = new IntPtr(*(void**)result);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(void**)result = null;
    }

    /// <summary>
    /// Swaps the object the existing handle refers to without reallocating it; passing null lets
    /// the old dialog be collected while the slot stays valid.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe DialogHandle* SetDialogTarget(DialogHandle* result, Bentley.Markup.PlaceFieldToolSettingsDialog t)
    {
        IntPtr pointer = new IntPtr(*(void**)result);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = t;
        return result;
    }

    /// <summary>
    /// Reads the handle from the slot and casts its target; a cleared target gives null, while an
    /// unallocated (zero) slot throws on conversion.
    /// </summary>
    internal static unsafe Bentley.Markup.PlaceFieldToolSettingsDialog GetDialogInstance(DialogHandle* value)
    {
        IntPtr pointer = new IntPtr(*(void**)value);
        GCHandle handle = (GCHandle)pointer;
        return (Bentley.Markup.PlaceFieldToolSettingsDialog)handle.Target;
    }

    /// <summary>
    /// Same lookup as GetDialogInstance, returning the dialog the slot currently holds.
    /// </summary>
    internal static unsafe Bentley.Markup.PlaceFieldToolSettingsDialog GetActiveDialog(DialogHandle* value)
    {
        IntPtr pointer = new IntPtr(*(void**)value);
        GCHandle handle = (GCHandle)pointer;
        return (Bentley.Markup.PlaceFieldToolSettingsDialog)handle.Target;
    }

    /// <summary>
    /// True for a null pointer or for a string whose first UTF-16 unit is the terminator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool stringIsNullOrEmpty(char* str)
    {
        int result;
        if (0 != (nint)str && 0 != (int)(*(ushort*)str))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Always reverses the current transaction first. If the byte at offset 4 is set, the
    /// transaction manager is reinstated to the position stored at offset 0 and nothing else runs.
    /// Otherwise, if the byte at offset 5 is set, a new group is begun and the current command name
    /// is cleared.
    /// </summary>
    internal static unsafe void EndMarkupTransaction(Bentley.Markup.MarkupTxn* a)
    {
        TxnManagerReverse(TxnManagerInstance());
        if (*(byte*)((nint)a + 4) != 0)
        {
            TxnManagerReinstate(TxnManagerInstance(), *(Bentley.Ustn.TxnPos*)a, false);
            return;
        }
        if (*(byte*)((nint)a + 5) != 0)
        {
            TxnManagerBeginGroup(TxnManagerInstance(), true);
            mdlState_setCurrentCommandName(null);
        }
    }

    /// <summary>
    /// True when the first 32-bit word of the value is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCleared(Bentley.ClearableValue* value)
    {
        int num;
        if (0 == (int)(*(uint*)value))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        return (byte)((byte)num == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Same test as IsCleared: true when the first 32-bit word is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsReset(Bentley.ResettableValue* a)
    {
        int num;
        if (0 == *(uint*)a)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        return (byte)((byte)num == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the localised string or the supplied fallback when the key is missing. GetString
    /// still throws if the resource manager finds no resource set at all.
    /// </summary>
    internal static unsafe string GetResourceOrDefault(ResourceManager resource, string key, string englishString)
    {
        string @string = resource.GetString(key);
        if (null != @string)
        {
            return @string;
        }
        return englishString;
    }

    /// <summary>
    /// Rewrites each property's display label and description from an embedded resource set chosen
    /// by schema name and version. For a schema S version 1.2, the resource base name is
    /// "S.01.02.ecschema" and a property P of class C uses keys "Standard:S.01.02:C:P.DisplayLabel"
    /// and "Standard:S.01.02:C:P.Description". Missing keys keep the current text, so running it
    /// twice is harmless.
    /// </summary>
    internal static void LocalizeSchemaLabels(IECSchema schema)
    {
        ResourceManager resourceManager = new ResourceManager(string.Format("{0}.{1:00}.{2:00}.ecschema", schema.Name, schema.VersionMajor, schema.VersionMinor), Assembly.GetExecutingAssembly());
        string text = string.Format("Standard:{0}.{1:00}.{2:00}", schema.Name, schema.VersionMajor, schema.VersionMinor);
        using (IEnumerator<IECClass> enumerator = schema.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                IECClass current = enumerator.Current;
                string text2 = string.Format("{0}:{1}", text, current.Name);
                using (IEnumerator<IECProperty> enumerator2 = current.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        IECProperty current2 = enumerator2.Current;
                        string text3 = string.Format("{0}:{1}", text2, current2.Name);
                        string key = string.Format("{0}.DisplayLabel", text3);
                        current2.DisplayLabel = GetResourceOrDefault(resourceManager, key, current2.DisplayLabel);
                        string key2 = string.Format("{0}.Description", text3);
                        current2.Description = GetResourceOrDefault(resourceManager, key2, current2.Description);
                    }
                }
            }
        }
    }

    internal static unsafe IECClass FindClass(IECSchema schema, string className)
    {
        // A null schema gives null instead of throwing, so callers can pass an unloaded schema.
        if (null == schema)
        {
            return null;
        }
        return schema.GetClass(className);
    }

    internal static unsafe string GetAttributeValue(XmlNode node, string attributeName)
    {
        // Attributes is null for non-element XML nodes, so node must be an element; a missing
        // attribute gives null.
        XmlNode xmlNode = node.Attributes.GetNamedItem(attributeName);
        if (null == xmlNode)
        {
            return null;
        }
        return xmlNode.Value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetBoolAttributeValue(XmlNode node, string attributeName, [MarshalAs(UnmanagedType.U1)] bool defaultValue)
    {
        // Missing or empty attributes give defaultValue; otherwise only a case-insensitive "true"
        // is true, so "TRUE" gives true and "yes" or "1" give false.
        string text = GetAttributeValue(node, attributeName);
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        return (byte)((string.Compare(text, "true", true) == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Chooses which path string represents a user. While the repository flag at offset 64 is zero,
    /// the string at offset 0 is always used. Otherwise the string at offset 28 is used when the
    /// int at offset 48 is nonzero; that int lies 20 bytes into the second string, the slot
    /// CompareRepositoryPaths reads as a string length, so a non-empty second path wins over the
    /// first.
    /// </summary>
    internal static unsafe char* GetRepositoryPath(DocumentRepositoryUser* a)
    {
        if (*(byte*)((nint)GetDocumentRepository() + 64) == 0)
        {
            return GetStringDataConst((std.WideString*)a);
        }
        char* result;
        if (*(int*)((nint)a + 48) != 0)
        {
            result = GetStringDataConst((std.WideString*)((nint)a + 28));
        }
        else
        {
            result = GetStringDataConst((std.WideString*)a);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPathLessThanIgnoreCase(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* value = GetStringDataConst((std.WideString*)right);
        return _wcsicmp(GetStringDataConst((std.WideString*)left), value) < 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPathEqualIgnoreCase(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* value = GetStringDataConst((std.WideString*)right);
        return _wcsicmp(GetStringDataConst((std.WideString*)left), value) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPathPrefixLessThan(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* stringStart = GetStringDataConst((std.WideString*)right);
        char* ptr = stringStart;
        if (0 != (int)(*(ushort*)ptr))
        {
            do
            {
                ptr += 2 / sizeof(char);
            }
            while (0 != (int)(*(ushort*)ptr));
        }
        uint length = (uint)((int)((nint)ptr - (nint)stringStart) >> 1);
        return _wcsnicmp(GetStringDataConst((std.WideString*)left), stringStart, length) < 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPathPrefixEqual(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* stringStart = GetStringDataConst((std.WideString*)right);
        char* ptr = stringStart;
        if (0 != (int)(*(ushort*)ptr))
        {
            do
            {
                ptr += 2 / sizeof(char);
            }
            while (0 != (int)(*(ushort*)ptr));
        }
        uint length = (uint)((int)((nint)ptr - (nint)stringStart) >> 1);
        return _wcsnicmp(GetStringDataConst((std.WideString*)left), stringStart, length) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRepositoryPathLessThan(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        return _wcsicmp(GetRepositoryPath(left), GetRepositoryPath(right)) < 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRepositoryPathEqual(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        return _wcsicmp(GetRepositoryPath(left), GetRepositoryPath(right)) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRepositoryPathPrefixLessThan(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* ptr = GetRepositoryPath(right);
        char* ptr2 = ptr;
        if (0 != (int)(*(ushort*)ptr2))
        {
            do
            {
                ptr2 += 2 / sizeof(char);
            }
            while (0 != (int)(*(ushort*)ptr2));
        }
        uint length = (uint)((int)((nint)ptr2 - (nint)ptr) >> 1);
        return _wcsnicmp(GetRepositoryPath(left), ptr, length) < 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRepositoryPathPrefixEqual(DocumentRepositoryUser* left, DocumentRepositoryUser* right)
    {
        char* ptr = GetRepositoryPath(right);
        char* ptr2 = ptr;
        if (0 != (int)(*(ushort*)ptr2))
        {
            do
            {
                ptr2 += 2 / sizeof(char);
            }
            while (0 != (int)(*(ushort*)ptr2));
        }
        uint length = (uint)((int)((nint)ptr2 - (nint)ptr) >> 1);
        return _wcsnicmp(GetRepositoryPath(left), ptr, length) == 0;
    }

    /// <summary>
    /// Creates the shared repository on first call in a 68-byte native block and caches it in
    /// DocumentRepositoryInstance. The flag and finally block delete the block if construction
    /// throws, and the cache then stays unset so the next call tries again. If allocation returns
    /// null, null is cached and the check repeats on the next call.
    /// </summary>
    internal static unsafe DocumentRepository* GetDocumentRepository()
    {
        if (0 == (nint)DocumentRepositoryInstance)
        {
            DocumentRepository* ptr = (DocumentRepository*)@new(68u);
            bool flag = false;
            DocumentRepository* result;
            try
            {
                if (ptr != null)
                {
                    result = ConstructDocumentRepository(ptr);
                }
                else
                {
                    result = null;
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    delete((void*)ptr);
                }
            }
            DocumentRepositoryInstance = result;
        }
        return DocumentRepositoryInstance;
    }

    internal static unsafe void DestroyUserVector(std.UserCollection* a)
    {
        ReleaseUserBuffer(a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIteratorNotEqual(std.UserIterator* _Left, std.UserIterator* _Right)
    {
        // Iterators are equal when their first 32-bit words, the element pointers, match.
        return (byte)((byte)((int)(*(uint*)_Left) == (int)(*(uint*)_Right) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the number of 4-byte pointer slots between begin and the capacity-end pointer at
    /// offset 12; a zero begin pointer gives 0.
    /// </summary>
    internal static unsafe uint GetUserCount(std.UserCollection* a)
    {
        uint num = (uint)(*(int*)((nint)a + 4));
        int result;
        if (num == 0u)
        {
            result = 0;
        }
        else
        {
            result = *(int*)((nint)a + 12) - (int)num >> 2;
        }
        return (uint)result;
    }

    /// <summary>
    /// Pointer-vector version of ReserveItems with 4-byte slots; 1073741823 is the largest count
    /// whose byte size, times 4, fits in 32 bits. Zero capacity returns false with all pointers
    /// zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveUsers(std.UserCollection* a, uint _Capacity)
    {
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (1073741823u < _Capacity)
        {
            ThrowUserLengthError();
        }
        DocumentRepositoryUser** ptr = AllocateUserPointers(_Capacity, 0);
        *(int*)((nint)a + 4) = (int)ptr;
        *(int*)((nint)a + 8) = (int)ptr;
        *(int*)((nint)a + 12) = (int)((int)_Capacity * 4 + (nint)ptr);
        return true;
    }

    /// <summary>
    /// Zeroes the begin, last and end slots whatever the begin pointer was, deleting the buffer
    /// only when one exists.
    /// </summary>
    internal static unsafe void ReleaseUserBuffer(std.UserCollection* a)
    {
        uint num = (uint)(*(int*)((nint)a + 4));
        if (num != 0u)
        {
            delete(num);
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 8) = 0;
            *(int*)((nint)a + 12) = 0;
            return;
        }
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
    }

    internal static unsafe DocumentRepositoryUser** UninitFillUserPointers(std.UserCollection* a, DocumentRepositoryUser** _Ptr, uint _Count, DocumentRepositoryUser** _Val)
    {
        FillUserPointersCount(_Ptr, _Count, _Val);
        // The returned address is just past the filled slots, _Ptr + 4 * _Count bytes.
        return (DocumentRepositoryUser**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static unsafe void DeallocateUserPointers(std.NativePlaceholder* a, DocumentRepositoryUser** _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStringEqual(std.WideString* _Left, std.WideString* _Right)
    {
        // Exact, case-sensitive equality that also requires equal lengths, because
        // CompareRepositoryPaths treats a shorter matching prefix as unequal.
        return (byte)(CompareRepositoryPaths(_Left, _Right) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe DocumentRepositoryUser** UninitCopyUsers(std.UserCollection* a, std.UserConstIterator _First, std.UserConstIterator _Last, DocumentRepositoryUser** _Ptr)
    {
        return CopyUsersToUninit(_First, _Last, _Ptr, (std.NativePlaceholder*)a);
    }

    internal static unsafe DocumentRepositoryUser** UninitMoveUsers(std.UserCollection* a, DocumentRepositoryUser** _First, DocumentRepositoryUser** _Last, DocumentRepositoryUser** _Ptr)
    {
        return MoveUsersToUninit(_First, _Last, _Ptr, (std.NativePlaceholder*)a);
    }

    internal static unsafe void FillUserPointers(DocumentRepositoryUser** _First, DocumentRepositoryUser** _Last, DocumentRepositoryUser** _Val)
    {
        DocumentRepositoryUser** ppDocRepUser = _First;
        if (_First == _Last)
        {
            return;
        }
        while ((nint)ppDocRepUser != (nint)_Last)
        {
            *(int*)ppDocRepUser = *(int*)_Val;
            ppDocRepUser = (DocumentRepositoryUser**)((nint)ppDocRepUser + 4);
        }
    }

    /// <summary>
    /// Compares the whole of value, from offset 0 over its stored length at offset 20, with the
    /// whole of _Right.
    /// </summary>
    internal static unsafe int CompareRepositoryPaths(std.WideString* value, std.WideString* _Right)
    {
        uint rightLength = (uint)(*(int*)((nint)_Right + 20));
        return CompareStringRange(value, 0u, (uint)(*(int*)((nint)value + 20)), GetStringDataConst(_Right), rightLength);
    }

    /// <summary>
    /// Three-way compare of up to _N0 characters of value, starting at _Off, against _Count
    /// characters at _Ptr. _N0 is clipped to the characters left after _Off, then the shorter
    /// length is compared. If those characters match, the shorter side orders first: "abc" against
    /// "abcd" gives -1, equal lengths give 0, and a longer left gives 1.
    /// </summary>
    internal static unsafe int CompareStringRange(std.WideString* value, uint _Off, uint _N0, char* _Ptr, uint _Count)
    {
        if ((uint)(*(int*)((nint)value + 20)) < _Off)
        {
            ClearSession();
        }
        uint num = (uint)(*(int*)((nint)value + 20)) - _Off;
        if (num < _N0)
        {
            _N0 = num;
        }
        uint num2;
        if (_N0 < _Count)
        {
            num2 = _N0;
        }
        else
        {
            num2 = _Count;
        }
        // The character offset is doubled because each character is 2 bytes.
        uint num3 = (uint)WideStringCompareN((char*)((int)(_Off * 2u) + (nint)GetStringDataConst(value)), _Ptr, num2);
        int result;
        if (num3 != 0u)
        {
            result = (int)num3;
        }
        else
        {
            int num4;
            if (_N0 < _Count)
            {
                num4 = -1;
            }
            else
            {
                bool isLonger = _N0 != _Count;
                num4 = (isLonger ? 1 : 0);
            }
            result = num4;
        }
        return result;
    }

    internal static unsafe DocumentRepositoryUser** MoveUserPointers(DocumentRepositoryUser** _First, DocumentRepositoryUser** _Last, DocumentRepositoryUser** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        // Forward copy of whole 4-byte pointers with memmove_s, so overlapping ranges are handled.
        // The returned address is the end of the written range.
        uint num = (uint)((int)((nint)_Last - (nint)_First) >> 2);
        uint num2 = num *= 4;
        DocumentRepositoryUser** ptr = (DocumentRepositoryUser**)(num2 + (nint)_Dest);
        if (num > 0u)
        {
            memmove_s((void*)_Dest, num2, (void*)_First, num2);
        }
        return ptr;
    }

    internal static unsafe DocumentRepositoryUser** UninitMoveUserPointers(std.UserConstIterator _First, std.UserConstIterator _Last, DocumentRepositoryUser** _Dest, std.NativePlaceholder* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        return UninitMoveUserRange(_First, _Last, _Dest, _Al);
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive pointer slots; zero count writes nothing.
    /// </summary>
    internal static unsafe void FillUserPointersCount(DocumentRepositoryUser** _First, uint _Count, DocumentRepositoryUser** _Val)
    {
        DocumentRepositoryUser** ppDocRepUser = _First;
        uint num = _Count;
        if (_Count != 0u)
        {
            while (num > 0u)
            {
                *(int*)ppDocRepUser = *(int*)_Val;
                num -= 1u;
                ppDocRepUser = (DocumentRepositoryUser**)((nint)ppDocRepUser + 4);
            }
        }
    }

    /// <summary>
    /// Places the range so that it ends at _Dest and returns its new start; for 2 pointers (8
    /// bytes) and _Dest at 0x2008, the copy lands at 0x2000.
    /// </summary>
    internal static unsafe DocumentRepositoryUser** MoveUserPointersBackward(DocumentRepositoryUser** _First, DocumentRepositoryUser** _Last, DocumentRepositoryUser** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        DocumentRepositoryUser** ptr = (DocumentRepositoryUser**)((nint)_Dest - (int)((nint)_Last - (nint)_First));
        if (_First - _Last < 0)
        {
            memmove_s((void*)ptr, (uint)((nint)_Last - (nint)_First), (void*)_First, (uint)((nint)_Last - (nint)_First));
        }
        return ptr;
    }

    internal static unsafe void RotateUsers(std.UserConstIterator _First, std.UserConstIterator _Mid, std.UserConstIterator _Last, std.random_access_iterator_tag iteratorCategory)
    {
        // Rotation is delegated to the shared range routine with both trailing tag arguments
        // passed as 0.
        RotateUserRange(_First, _Mid, _Last, 0, 0);
    }

    internal static unsafe DocumentRepositoryUser** CopyUserPointers(DocumentRepositoryUser** _First, DocumentRepositoryUser** _Last, DocumentRepositoryUser** _Dest, std.NativePlaceholder* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        // Whole-pointer copy like CopyDescrPointers; 8 bytes gives 2 pointers, and the result is
        // _Dest + 8.
        uint num = (uint)((int)((nint)_Last - (nint)_First) >> 2);
        uint num2 = num *= 4;
        DocumentRepositoryUser** ptr = (DocumentRepositoryUser**)(num2 + (nint)_Dest);
        if (num > 0u)
        {
            memmove_s((void*)_Dest, num2, (void*)_First, num2);
        }
        return ptr;
    }
}
