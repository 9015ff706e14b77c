/*
 * Bridges native callers to managed code. Small helpers copy-assign containers and allocate or
 * free fixed-size node blocks and buffers, and entry points that take a besTheDarkSide pointer
 * open managed dialogs, read and write EC instance XML, and render element previews. Most entry
 * points return 1 or 0 as an int status. The ___GetInstance dialogs are shown, then their
 * singleton is dropped with ___DeleteInstance, usually followed by a forced garbage collection.
 * Strings go to native code as HGlobal blocks, and the static fields refStringBuffer and
 * ecInstanceXmlBuffer each keep the latest block so that the next call can free it.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1 {
    /// <summary>
    /// Does no work and returns 0 unconditionally, so the result carries no information about
    /// initialization.
    /// </summary>
    internal static int _AfxInitManaged() {
        return 0;
    }

    /// <summary>
    /// The body is empty, so the object is neither released nor touched; DisposeObject and
    /// DumpObject below are empty in the same way.
    /// </summary>
    internal static void ReleaseObject(CObject* c) {
    }

    internal static void FreeRawMemory(void* p) {
        // Unlike the sized delete calls further down, no byte count is passed here.
        delete(p);
    }

    internal static void DisposeObject(CObject* c) {
    }

    internal static void DumpObject(CObject* c, CDumpContext* dc) {
    }

    internal static void RegisterAtExitHandler() {
        // Registers OnModuleExit with the managed at-exit list, so it runs when the module shuts
        // down rather than now.
        _atexit_m(&OnModuleExit);
    }

    internal static void RegisterSymbolsProvider() {
        // Builds a new BRCMSymbolProvider on each call and hands it to the expression evaluator.
        Bentley.Expressions.ExpressionEvaluator.AddSymbolsProvider(new Bentley.RCM.TDS.BRCMSymbolProvider());
    }

    /// <summary>
    /// Reinterprets both containers as Native.ax and delegates to CopyAssignTreeAx, then returns c
    /// so the call can be used like an assignment operator; the Az and Bb variants below follow the
    /// same pattern.
    /// </summary>
    internal static Native.bm* CopyAssignContainer(Native.bm* c, Native.bm* _Right) {
        CopyAssignTreeAx((Native.ax*)c, (Native.ax*)_Right);
        return c;
    }

    internal static Native.bl* CopyAssignContainerAz(Native.bl* c, Native.bl* _Right) {
        CopyAssignTreeAz((Native.az*)c, (Native.az*)_Right);
        return c;
    }

    internal static Native.bk* CopyAssignContainerBk(Native.bk* c, Native.bk* _Right) {
        CopyAssignTreeBb((Native.bb*)c, (Native.bb*)_Right);
        return c;
    }

    internal static void NoOpCleanup(Native.bu* c) {
    }

    internal static void FreeNodeBlock40(Native.bx* c) {
        // The node block pointer is read from the first pointer-sized field of c and freed as a
        // 40-byte block.
        FreeNodeBlock40Raw((Native.bw*)c, *(Native.ci**)c);
    }

    internal static Native.ax* CopyAssignTreeAx(Native.ax* c, Native.ax* _Right) {
        // The self-assignment guard is required: without it, TidyContainerAx would empty _Right
        // before CopyContainerAx reads from it, so a = a would leave an empty container.
        if (c != _Right) {
            TidyContainerAx(c);
            // The tag is a default value that only selects the copy overload; it carries no data.
            Native.ax._Copy_tag tag = default;
            CopyContainerAx(c, _Right, tag);
        }
        return c;
    }

    internal static void FreeNodeBlock48(Native.ca* c) {
        // As in FreeNodeBlock40, the block pointer is taken from offset 0 of c, and here it is
        // freed with a size of 48.
        FreeNodeBlock48Raw((Native.bz*)c, *(Native.ck**)c);
    }

    internal static Native.az* CopyAssignTreeAz(Native.az* c, Native.az* _Right) {
        // Same guard and tidy-then-copy order as CopyAssignTreeAx, applied to Native.az.
        if (c != _Right) {
            TidyContainerAz(c);
            Native.az._Copy_tag tag = default;
            CopyContainerAz(c, _Right, tag);
        }
        return c;
    }

    internal static void FreeMapNodeBlock(Native.cf* c) {
        FreeMapNodeBlock48Raw((Native.ce*)c, *(Native.cc**)c);
    }

    internal static Native.bb* CopyAssignTreeBb(Native.bb* c, Native.bb* _Right) {
        // Same guard and tidy-then-copy order as CopyAssignTreeAx, applied to Native.bb.
        if (c != _Right) {
            TidyContainerBb(c);
            Native.bb._Copy_tag tag = default;
            CopyContainerBb(c, _Right, tag);
        }
        return c;
    }

    internal static void FreeMapNodeBlock40(Native.cg* c) {
        FreeMapNodeBlock40Raw((Native.cp*)c, *(Native.cn**)c);
    }

    internal static void NoOpDestroyBxty(Native.bv._Bxty* c) {
    }

    /// <summary>
    /// Stores only _Pnode at offset 0 of c; _Plist is accepted but never read.
    /// </summary>
    internal static Native.cb* InitNodeList(Native.cb* c, Native.cc* _Pnode, Native.cd* _Plist) {
        *(Native.cc**)c = _Pnode;
        return c;
    }

    internal static ulong MaxNodeCount(Native.br* c) {
        // A fixed limit that ignores c, with the same value for every container.
        return 0x7FFFFFFFFFFFFFFE;
    }

    internal static char* AllocateCharBuffer(Native.co* c, ulong _Count) {
        ulong num1;
        // A count above 0x7FFFFFFFFFFFFFFF would overflow when doubled, so the byte count
        // saturates to ulong.MaxValue instead of wrapping to a small number.
        if (0x7FFFFFFFFFFFFFFF < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 2UL;
        }
        void* voidp;
        // Requests of 4096 bytes or more use the aligned allocator, for example 2048 chars = 4096
        // bytes, while 10 chars = 20 bytes go to AllocateMemory. A count of 0 returns null without
        // allocating.
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (char*)voidp;
    }

    internal static Native.ci* AllocateNodeBlock40(Native.bw* c, ulong _Count) {
        ulong num1;
        // 0x0666666666666666 is ulong.MaxValue / 40 rounded down, the largest count whose 40-byte
        // product fits. For example, 100 nodes = 4000 bytes take the plain path and 103 nodes =
        // 4120 bytes take the aligned path.
        if (0x0666666666666666 < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 40UL;
        }
        void* voidp;
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (Native.ci*)voidp;
    }

    internal static Native.ck* AllocateNodeBlock48(Native.bz* c, ulong _Count) {
        ulong num1;
        // 0x0555555555555555 is ulong.MaxValue / 48 rounded down. For example, 85 nodes = 4080
        // bytes use AllocateMemory and 86 nodes = 4128 bytes use AllocateAlignedMemory.
        if (0x0555555555555555 < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 48UL;
        }
        void* voidp;
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (Native.ck*)voidp;
    }

    internal static Native.cc* AllocateMapNodeBlock48(Native.ce* c, ulong _Count) {
        ulong num1;
        // Same overflow cutoff and 4096-byte split as AllocateNodeBlock48, with 48 bytes per node.
        if (0x0555555555555555 < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 48UL;
        }
        void* voidp;
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (Native.cc*)voidp;
    }

    internal static Native.cn* AllocateMapNodeBlock40(Native.cp* c, ulong _Count) {
        ulong num1;
        // Same overflow cutoff and 4096-byte split as AllocateNodeBlock40, with 40 bytes per node.
        if (0x0666666666666666 < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 40UL;
        }
        void* voidp;
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (Native.cn*)voidp;
    }

    internal static void FreeNodeBlock40Raw(Native.bw* _Al, Native.ci* _Ptr) {
        // The allocator argument is unused. The fixed size of 40 matches a block from
        // AllocateNodeBlock40 with a _Count of 1.
        delete(_Ptr, 40UL);
    }

    internal static void FreeNodeBlock48Raw(Native.bz* _Al, Native.ck* _Ptr) {
        // The fixed size of 48 matches a single node from AllocateNodeBlock48; _Al is unused.
        delete(_Ptr, 48UL);
    }

    internal static void FreeMapNodeBlock48Raw(Native.ce* _Al, Native.cc* _Ptr) {
        // The fixed size of 48 matches a single node from AllocateMapNodeBlock48.
        delete(_Ptr, 48UL);
    }

    internal static void FreeMapNodeBlock40Raw(Native.cp* _Al, Native.cn* _Ptr) {
        // The fixed size of 40 matches a single node from AllocateMapNodeBlock40.
        delete(_Ptr, 40UL);
    }

    internal static void ReleaseNodeBlock40(Native.bx* c, Native.ci* _Pnode) {
        // c is reinterpreted as the allocator only to satisfy the Raw signature, which ignores it.
        FreeNodeBlock40Raw((Native.bw*)c, _Pnode);
    }

    internal static void ReleaseNodeBlock48(Native.ca* c, Native.ck* _Pnode) {
        FreeNodeBlock48Raw((Native.bz*)c, _Pnode);
    }

    internal static void ReleaseMapNodeBlock48(Native.cf* c, Native.cc* _Pnode) {
        FreeMapNodeBlock48Raw((Native.ce*)c, _Pnode);
    }

    /// <summary>
    /// U1 marshaling returns the bool as a single byte to the native caller instead of a 4-byte
    /// value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isCCEnabled() {
        // Reads the current setting through the repository singleton on every call, so nothing is
        // cached here.
        return CCIntegration.CCBrcmRepository.Instance.Settings.IsCCEnabled;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool attachItemType(ulong elementId) {
        // The id is passed as its decimal text, for example 4096UL becomes "4096".
        return CCIntegration.CCBrcmRepository.Instance.AttachItemType(elementId.ToString());
    }

    internal static Native.gu* InitNodeIterator(Native.gu* c, Native.gr* _Pnode, Native.gs* _Plist) {
        *(Native.gr**)c = _Pnode;
        return c;
    }

    internal static void FreeListNodeChain(Native.gt* c, Native.gr* _Pnode) {
        // c is reinterpreted as the list allocator; a single 48-byte node is freed.
        FreeListNodeBlock((Native.gw*)c, _Pnode);
    }

    internal static Native.gr* AllocateListNodes(Native.gw* c, ulong _Count) {
        ulong num1;
        // Same guard as the other 48-byte allocators: counts above ulong.MaxValue / 48 saturate,
        // 4096 bytes or more use aligned memory, and 0 yields null.
        if (0x0555555555555555 < _Count) {
            num1 = 0xFFFFFFFFFFFFFFFF;
        } else {
            num1 = _Count * 48UL;
        }
        void* voidp;
        if (0x1000 <= num1) {
            voidp = AllocateAlignedMemory(num1);
        } else {
            voidp = num1 == 0 ? null : AllocateMemory(num1);
        }
        return (Native.gr*)voidp;
    }

    internal static void FreeListNodeBlock(Native.gw* _Al, Native.gr* _Ptr) {
        delete(_Ptr, 48UL);
    }

    internal static void ClearNodeStorage(Native.NativeRecord* c) {
        TidyNodeStorage(c);
    }

    internal static void ClearPairStorage(Native.OutputBuffer* c) {
        TidyPairStorage(c);
    }

    internal static int CopyMemorySafely(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize) {
        // A zero size returns success before any pointer check, so null pointers are accepted when
        // there is nothing to copy.
        if (_SourceSize == 0UL) {
            return 0;
        }
        // The checks run in the order destination null, then source null, then size. Each failure
        // sets errno and returns the same code: 22 is EINVAL and 34 is ERANGE.
        if (_Destination == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // For example, a destination size of 8 and a source size of 10 returns 34 and copies
        // nothing.
        if (_DestinationSize < _SourceSize) {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // memmove is used, so overlapping source and destination ranges still copy correctly.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static void ReleaseBufferSlot(Native.NativeBuffer* c) {
        TidyBufferSlot(c);
    }

    internal static void ClearVariant(COleVariant* c) {
        // Reinterprets the COleVariant as its underlying VARIANT so that VariantClear releases
        // whatever the variant holds.
        VariantClear((tagVARIANT*)c);
    }

    internal static void ReleaseHandleTable(Native.hz* c) {
        DestroyHandleTable(c);
    }

    internal static besTheDarkSide* ReturnContext(besTheDarkSide* c, besTheDarkSide* A_0) {
        // Returns c unchanged; A_0 is ignored.
        return c;
    }

    /// <summary>
    /// Hands a managed string to native code through a char** slot. Any buffer from the previous
    /// call is always freed first, so a pointer produced by an earlier call stops being valid once
    /// this runs again. A non-null value is copied into a new HGlobal block that this module keeps
    /// ownership of. A null value frees whatever the slot currently points to with FreeMemory,
    /// unless it is the buffer from the previous call, and sets the slot to null, so that slot must
    /// hold memory from that allocator, that buffer, or be null.
    /// </summary>
    internal static void ToRefString(string value, char** @ref) {
        if (refStringBuffer != null) {
            // Clearing the slot before the free keeps it from pointing at released memory and
            // stops the null branch below from freeing the same block again with FreeMemory.
            if (*@ref == refStringBuffer) {
                *@ref = null;
            }
            Marshal.FreeHGlobal((System.IntPtr)refStringBuffer);
            refStringBuffer = null;
        }
        if (value == null) {
            char* current = *@ref;
            if (current != null) {
                // Only reached when the slot held a pointer other than the buffer from the
                // previous call.
                FreeMemory(current);
                *@ref = null;
            }
        } else {
            refStringBuffer = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
            *@ref = refStringBuffer;
        }
    }

    internal static besTheDarkSide* InitializeProjectSingletons(besTheDarkSide* c) {
        // Both GetInstance calls run only for their side effect of creating the singletons; the
        // return values are discarded.
        Bentley.RCM.TDS.Project.GetInstance();
        Bentley.RCM.TDS.Common.GetInstance();
        return c;
    }

    internal static void ReleaseContext(besTheDarkSide* c) {
    }

    internal static int FreeReferenceString(besTheDarkSide* c, char** pi_cVal) {
        // The block is freed with FreeHGlobal, so the slot must hold HGlobal memory, such as the
        // label settings from ShowLabelingDialog. The slot is not nulled, and the method returns 1
        // in every case.
        Marshal.FreeHGlobal((System.IntPtr)(*pi_cVal));
        return 1;
    }

    /// <summary>
    /// Renders the element behind pi_vpDescr into a width × height enhanced metafile, converts it
    /// to a GDI bitmap, and stores the wrapped handle in *po_oppPreview. It returns 1 when no
    /// exception escapes.
    /// </summary>
    internal static int CreatePreviewBitmap(besTheDarkSide* c, void* pi_vpDescr, int pi_iWidth, int pi_iHirght, CBitmap** po_oppPreview) {
        System.Drawing.Bitmap num1 = null;
        HBITMAP__* voidp2;
        System.Drawing.Bitmap image3;
        System.IntPtr num4;
        Bentley.Interop.MicroStationDGN.Element num5;
        System.IntPtr num6;
        num6 = new System.IntPtr(pi_vpDescr);
        num5 = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.MdlCreateElementFromElementDescrP(num6.ToInt64());
        // The metafile handle comes back as an integer and is wrapped in an IntPtr for the
        // Metafile constructor.
        num4 = new System.IntPtr(num5.DrawToEnhancedMetafile(pi_iWidth, pi_iHirght, true));
        // Passing true makes the Metafile delete the enhanced metafile handle when the Metafile is
        // disposed.
        image3 = new System.Drawing.Bitmap(new System.Drawing.Imaging.Metafile(num4, true));
        bool flag2;
        flag2 = false;
        try
        {
            num1 = image3;
            System.IntPtr num8;
            // GetHbitmap creates a new GDI bitmap separate from the managed Bitmap, so the handle
            // stays valid after the Bitmap is disposed below.
            num8 = num1.GetHbitmap();
            voidp2 = (HBITMAP__*)num8.ToPointer();
            *po_oppPreview = (CBitmap*)GetGdiObject(voidp2);
            flag2 = true;
        }
        finally
        {
            // flag2 is still false only when an exception left the try block; the Bitmap is then
            // disposed here and the exception propagates.
            if (!flag2)
            {
                ((System.IDisposable)num1).Dispose();
            }
        }
        ((System.IDisposable)num1).Dispose();
        return 1;
    }

    internal static int UpdateEcInstanceByElementId(besTheDarkSide* c, char* pi_cXml, ulong pi_liElementId) {
        string str1;
        str1 = new string(pi_cXml);
        // The id is cast from ulong to long, so values above long.MaxValue become negative; for
        // example, 0xFFFFFFFFFFFFFFFF is passed as -1.
        if (Bentley.RCM.ECPersistence.getECPersistence().UpdateECInstance(str1, (long)pi_liElementId))
        {
            return 1;
        }
        return 0;
    }

    internal static int UpdateEcInstanceFromElement(besTheDarkSide* c, char* pi_cXml, void* pi_liElementRef, void* pi_liModelRef) {
        Bentley.DgnPlatformNET.Elements.Element elt1 = default;
        string str2;
        try
        {
            System.IntPtr num3;
            System.IntPtr num4;
            num4 = new System.IntPtr(pi_liModelRef);
            num3 = new System.IntPtr(pi_liElementRef);
            elt1 = Bentley.DgnPlatformNET.Elements.Element.GetFromElementRefAndModelRef(num3, num4);
        }
        catch (System.Exception message1)
        {
            // The message is read and then discarded; no error detail reaches the caller.
            _ = message1.Message;
        }
        if (null == elt1)
        {
            return 0;
        }
        str2 = new string(pi_cXml);
        if (Bentley.RCM.ECPersistence.getECPersistence().UpdateECInstance(str2, elt1))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// The string in *pio_cXml is the input to ReadFromECInstance, which can replace it by ref. On
    /// success the slot is redirected to a new HGlobal copy kept in ecInstanceXmlBuffer. On failure
    /// the method returns 0 and leaves both untouched.
    /// </summary>
    internal static int ReadEcInstanceIntoString(besTheDarkSide* c, char** pio_cXml, void* pi_liElementRef, void* pi_liModelRef) {
        Bentley.DgnPlatformNET.Elements.Element elt1;
        string str2;
        str2 = null;
        elt1 = null;
        try
        {
            System.IntPtr num3;
            System.IntPtr num4;
            num4 = new System.IntPtr(pi_liModelRef);
            num3 = new System.IntPtr(pi_liElementRef);
            elt1 = Bentley.DgnPlatformNET.Elements.Element.GetFromElementRefAndModelRef(num3, num4);
        }
        catch (System.Exception message5)
        {
            _ = message5.Message;
        }
        if (null == elt1)
        {
            return 0;
        }
        str2 = new string(*pio_cXml);
        if (!Bentley.RCM.ECPersistence.getECPersistence().ReadFromECInstance(ref str2, elt1))
        {
            return 0;
        }
        // The previous result block is freed first, so a pointer returned by an earlier call
        // becomes invalid once this succeeds again.
        if (ecInstanceXmlBuffer != null)
        {
            Marshal.FreeHGlobal((System.IntPtr)ecInstanceXmlBuffer);
            ecInstanceXmlBuffer = null;
        }
        ecInstanceXmlBuffer = (char*)Marshal.StringToHGlobalUni(str2).ToPointer();
        *pio_cXml = ecInstanceXmlBuffer;
        return 1;
    }

    /// <summary>
    /// Once the element is found, the method returns 1 even when ___SetECProperty reports false;
    /// only the write-back is skipped.
    /// </summary>
    internal static int SetEcPropertyValue(besTheDarkSide* c, void* pi_liElementRef, void* pi_liModelRef, char* pi_cPropertyName, char* pi_cValue) {
        Bentley.DgnPlatformNET.Elements.Element elt1 = default;
        Bentley.RCM.ECPersistence num2;
        Bentley.ECObjects.Instance.IECInstance instance5;
        string str6, str7;
        try
        {
            System.IntPtr num3;
            System.IntPtr num4;
            num4 = new System.IntPtr(pi_liModelRef);
            num3 = new System.IntPtr(pi_liElementRef);
            elt1 = Bentley.DgnPlatformNET.Elements.Element.GetFromElementRefAndModelRef(num3, num4);
        }
        catch (System.Exception message1)
        {
            _ = message1.Message;
        }
        if (null == elt1)
        {
            return 0;
        }
        str6 = new string(pi_cPropertyName);
        str7 = new string(pi_cValue);
        num2 = Bentley.RCM.ECPersistence.getECPersistence();
        instance5 = num2.___GetECInstance(elt1);
        // ___ReplaceECInstance runs only after a successful set, so an unchanged instance is never
        // written back.
        if (num2.___SetECProperty(instance5, str6, str7))
        {
            num2.___ReplaceECInstance(instance5, elt1);
        }
        return 1;
    }

    internal static int ShowRacewayCreationDialog(besTheDarkSide* c, char* pi_wLibPath, char** po_wTempFile) {
        string text1 = default;
        // A null library path reaches the dialog as a null string rather than an empty one.
        if (null == pi_wLibPath)
        {
            text1 = null;
        }
        else
        {
            text1 = Marshal.PtrToStringUni((System.IntPtr)pi_wLibPath);
        }
        Bentley.RCM.UI.DRacewayCreation num2;
        num2 = new Bentley.RCM.UI.DRacewayCreation(text1);
        if (num2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            // The temp file name goes through ToRefString, so the returned pointer stays valid
            // only until the next ToRefString call, and a null name frees the slot's current
            // contents.
            ToRefString(num2.___TempCreationFileName, po_wTempFile);
            if (num2 != null)
            {
                ((System.IDisposable)num2).Dispose();
            }
            System.GC.Collect();
            return 1;
        }
        if (num2 != null)
        {
            ((System.IDisposable)num2).Dispose();
        }
        System.GC.Collect();
        return 0;
    }

    internal static int ShowOutputManagerDialog(besTheDarkSide* c) {
        // The singleton is deleted right after the dialog closes, so the next call starts with a
        // new instance. The method returns 1 whatever the dialog does.
        Bentley.RCM.TDS.ecManagedOutputManagerWrapper.___GetInstance().___ShowDialog();
        Bentley.RCM.TDS.ecManagedOutputManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowEquipmentManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree, ecTree* pi_opCreateTree, char* pi_otherParameter) {
        System.Windows.Forms.DialogResult dlg1;
        // The dialog result is saved before the instance is deleted because it decides the return
        // value below.
        dlg1 = Bentley.RCM.TDS.ecManagedEquipmentManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree, pi_opCreateTree, pi_otherParameter);
        Bentley.RCM.TDS.ecManagedEquipmentManagerWrapper.___DeleteInstance();
        // Runs a collection, waits on the full-GC approach and completion notifications, drains
        // pending finalizers, and then collects again, so objects finalized in between are
        // reclaimed in the same call.
        System.GC.Collect();
        System.GC.WaitForFullGCApproach();
        System.GC.WaitForFullGCComplete();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        // Any result other than Cancel, for example OK, Abort or None, counts as success and
        // returns 1.
        if (dlg1 != System.Windows.Forms.DialogResult.Cancel)
        {
            return 1;
        }
        return 0;
    }

    internal static int ShowIdManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree, int pi_bConceptual) {
        Bentley.RCM.TDS.ecManagedIDManagerWrapper __instance2 = default;
        __instance2 = Bentley.RCM.TDS.ecManagedIDManagerWrapper.___GetInstance();
        // Any nonzero value, such as 1, -1 or 2, sets ___bConceptual to true before the dialog is
        // shown.
        if (0 != pi_bConceptual)
        {
            __instance2.___bConceptual = true;
        }
        else
        {
            __instance2.___bConceptual = false;
        }
        __instance2.___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedIDManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowFindEquipmentNoCableDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedFindEquipmentNoCableWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedFindEquipmentNoCableWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCableManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedCableManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedCableManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowDisplayManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedDisplayManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedDisplayManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCollaborationManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        // OK returns 1 and any other result returns 0; the singleton is deleted and a collection
        // is forced on both paths.
        if (Bentley.RCM.TDS.ecManagedCollaborationManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree) == System.Windows.Forms.DialogResult.OK)
        {
            Bentley.RCM.TDS.ecManagedCollaborationManagerWrapper.___DeleteInstance();
            System.GC.Collect();
            return 1;
        }
        Bentley.RCM.TDS.ecManagedCollaborationManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 0;
    }

    internal static int ShowCableDrumsDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedCableDrumsWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedCableDrumsWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowStatusManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedStatusManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedStatusManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCableSizingDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        System.Windows.Forms.DialogResult dlg1;
        dlg1 = Bentley.RCM.TDS.ecManagedCableSizingWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedCableSizingWrapper.___DeleteInstance();
        System.GC.Collect();
        int num1;
        // Only OK maps to 1; Cancel or any other result gives 0.
        num1 = dlg1 == System.Windows.Forms.DialogResult.OK ? 1 : 0;
        return num1;
    }

    internal static int ShowAutoRouterDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        Bentley.RCM.TDS.ecManagedAutoRouterEPWrapper.___GetInstance().___ShowDialog(pi_opMgrTree);
        Bentley.RCM.TDS.ecManagedAutoRouterEPWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCableSizeLookupDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        // Same OK-to-1 mapping as the collaboration dialog, with the instance deleted on both
        // paths.
        if (Bentley.RCM.TDS.ecManagedCableSizeLookupTableWrapper.___GetInstance().___ShowDialog(pi_opMgrTree) == System.Windows.Forms.DialogResult.OK)
        {
            Bentley.RCM.TDS.ecManagedCableSizeLookupTableWrapper.___DeleteInstance();
            System.GC.Collect();
            return 1;
        }
        Bentley.RCM.TDS.ecManagedCableSizeLookupTableWrapper.___DeleteInstance();
        System.GC.Collect();
        return 0;
    }

    internal static int ShowRoutingManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        // Deletes the instance and collects on both branches; only OK returns 1.
        if (Bentley.RCM.TDS.ecManagedRoutingManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree) == System.Windows.Forms.DialogResult.OK)
        {
            Bentley.RCM.TDS.ecManagedRoutingManagerWrapper.___DeleteInstance();
            System.GC.Collect();
            return 1;
        }
        Bentley.RCM.TDS.ecManagedRoutingManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 0;
    }

    internal static int ShowPanelManagerDialog(besTheDarkSide* c, ecTree* pi_opMgrTree) {
        // Deletes the instance and collects on both branches; only OK returns 1.
        if (Bentley.RCM.TDS.ecManagedPanelManagerWrapper.___GetInstance().___ShowDialog(pi_opMgrTree) == System.Windows.Forms.DialogResult.OK)
        {
            Bentley.RCM.TDS.ecManagedPanelManagerWrapper.___DeleteInstance();
            System.GC.Collect();
            return 1;
        }
        Bentley.RCM.TDS.ecManagedPanelManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 0;
    }

    internal static int ShowRacewayFillInfoDialog(besTheDarkSide* c, ecCableFillCalc* pi_CFC, ecObjectRef* pi_ObjectRef, int pi_bRModel) {
        // The fill-calculation and object-reference pointers pass to the wrapper unchanged; the
        // result is always 1.
        Bentley.RCM.TDS.ecManagedRacewayFillInfoWrapper.___GetInstance().___ShowDialog(pi_CFC, pi_ObjectRef, pi_bRModel);
        Bentley.RCM.TDS.ecManagedRacewayFillInfoWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowOptionsDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedOptionsWrapper ecOptionWrapper1 = default;
        // A new wrapper is created on each call and disposed before returning, so no state from
        // one showing carries over.
        ecOptionWrapper1 = new Bentley.RCM.TDS.ecManagedOptionsWrapper();
        if (System.Windows.Forms.DialogResult.OK == ecOptionWrapper1.___ShowDialog())
        {
            if (ecOptionWrapper1 != null)
            {
                ((System.IDisposable)ecOptionWrapper1).Dispose();
            }
            System.GC.Collect();
            return 1;
        }
        if (ecOptionWrapper1 != null)
        {
            ((System.IDisposable)ecOptionWrapper1).Dispose();
        }
        System.GC.Collect();
        return 0;
    }

    internal static int ShowRacewayRoutingTool(besTheDarkSide* c, ecR5RoutingBaseDataManager* pi_opDataManager, int pi_bIsModel, int pi_bIsShow) {
        // This instance is not deleted here; RefreshRacewayGrid and CloseRacewayRoutingTool call
        // getInstance again to reach the routing tool.
        Bentley.RCM.TDS.ecManagedRacewayRoutingToolWrapper.getInstance().___ShowDialog(pi_opDataManager, pi_bIsModel, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int RefreshRacewayGrid(besTheDarkSide* c, int pi_iGridID) {
        // Only the grid identified by pi_iGridID is refreshed, and no collection is forced.
        Bentley.RCM.TDS.ecManagedRacewayRoutingToolWrapper.getInstance().___RefreshGrid(pi_iGridID);
        return 1;
    }

    internal static int CloseRacewayRoutingTool(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedRacewayRoutingToolWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static int CreateRacewayPreferenceDialog(besTheDarkSide* c) {
        // Create, Show, Update and Close for the preference dialog each go through getInstance,
        // and only Show and Close force a collection.
        Bentley.RCM.TDS.ecManagedRacewayPreferenceWrapper.getInstance().___CreateDialog();
        return 1;
    }

    internal static int ShowRacewayPreferenceDialog(besTheDarkSide* c, ecRWPreferencesManager* pi_opPrefManager, int pi_bIsShow) {
        Bentley.RCM.TDS.ecManagedRacewayPreferenceWrapper.getInstance().___ShowDialog(pi_opPrefManager, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int CloseRacewayPreferenceDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedRacewayPreferenceWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static int UpdateRacewayPreferenceDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedRacewayPreferenceWrapper.getInstance().___UpdateDialog();
        return 1;
    }

    internal static int ShowRouterPartDialog(besTheDarkSide* c, ecR5RWRouterPartManager* pi_opPartManager, int pi_bIsModel, int pi_bIsShow) {
        Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___ShowDialog(pi_opPartManager, pi_bIsModel, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int CreateRouterPartDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___CreateDialog();
        return 1;
    }

    internal static int CloseRouterPartDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static int UpdateRouterPartDialog(besTheDarkSide* c, int pi_iDirection) {
        // 0 pushes data into the dialog with ___UpdateDialog and 1 reads it back with
        // ___UpdateFromDialog; any other value does nothing but still returns 1.
        if (0 == pi_iDirection)
        {
            Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___UpdateDialog();
        }
        else if (1 == pi_iDirection)
        {
            Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___UpdateFromDialog();
        }
        return 1;
    }

    internal static int ShowRouterMessageBox(besTheDarkSide* c, char* cTitle, char* cMsg, int iType, int* iRet) {
        // The raw title, message and result pointers pass to the wrapper unchanged, and this
        // method returns 1 regardless of the box's outcome.
        Bentley.RCM.TDS.ecManagedRWRouterPartWrapper.getInstance().___ShowMessageBox(cTitle, cMsg, iType, iRet);
        return 1;
    }

    internal static int ShowDbConfigDialog(besTheDarkSide* c) {
        Bentley.RCM.TDS.ecManagedDbConfigWrapper ecDbConfig1;
        ecDbConfig1 = new Bentley.RCM.TDS.ecManagedDbConfigWrapper();
        // && short-circuits, so GetReturnCode is queried only after an OK result; both must hold
        // for the method to return 1.
        if (System.Windows.Forms.DialogResult.OK == ecDbConfig1.___ShowDialog() &&
            ecDbConfig1.GetReturnCode())
        {
            if (ecDbConfig1 != null)
            {
                ((System.IDisposable)ecDbConfig1).Dispose();
            }
            System.GC.Collect();
            return 1;
        }
        if (ecDbConfig1 != null)
        {
            ((System.IDisposable)ecDbConfig1).Dispose();
        }
        System.GC.Collect();
        return 0;
    }

    internal static int ShowLabelingDialog(besTheDarkSide* c, char** pi_cLabelSettings) {
        Bentley.RCM.TDS.ecManagedLabelingToolWrapper ecLabeling1;
        ecLabeling1 = new Bentley.RCM.TDS.ecManagedLabelingToolWrapper();
        // Any result other than OK disposes the wrapper and returns 0 without touching
        // *pi_cLabelSettings.
        if (System.Windows.Forms.DialogResult.OK != ecLabeling1.___ShowDialog())
        {
            if (ecLabeling1 != null)
            {
                ((System.IDisposable)ecLabeling1).Dispose();
            }
            System.GC.Collect();
            return 0;
        }
        System.IntPtr num2;
        // Unlike ToRefString, this block is not tracked in a field, so the caller owns it and can
        // release it with FreeReferenceString, which uses FreeHGlobal.
        num2 = Marshal.StringToHGlobalUni(ecLabeling1.GetLabelSettings());
        *pi_cLabelSettings = (char*)num2.ToPointer();
        if (ecLabeling1 != null)
        {
            ((System.IDisposable)ecLabeling1).Dispose();
        }
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCableProductEditDialog(besTheDarkSide* c, ecR5CPDataManager* pi_opCPDataManager, ecTree* pi_opTree, char** pio_cSupportParameters) {
        // The support-parameter slot passes to the wrapper as a raw char**; the result is always
        // 1.
        Bentley.RCM.TDS.ecCPEditToolWrapper.getInstance().___ShowDialog(pi_opCPDataManager, pi_opTree, pio_cSupportParameters);
        System.GC.Collect();
        return 1;
    }

    internal static int ShowCableProductEdit2Dialog(besTheDarkSide* c, ecR5CPDataManager* pi_opCPDataManager, int pi_bForEdit) {
        Bentley.RCM.TDS.ecCPEditTool2Wrapper.getInstance().___ShowDialog(pi_opCPDataManager, pi_bForEdit);
        System.GC.Collect();
        return 1;
    }

    internal static int ShowTrenchSupportPlacement(besTheDarkSide* c, char** pio_cInputValue) {
        // The input slot goes to the dialog as a raw char**, and the instance is deleted
        // afterwards.
        Bentley.RCM.TDS.ecTrenchSupportPlacementWrapper.___GetInstance().___ShowDialog(pio_cInputValue);
        Bentley.RCM.TDS.ecTrenchSupportPlacementWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowRacewayHangerPlacement(besTheDarkSide* c, ecTree* pi_opTree, char** pio_cInputValue) {
        // Passes the tree and the input slot through, then deletes the singleton and collects.
        Bentley.RCM.TDS.ecRacewayHangerPlacementWrapper.___GetInstance().___ShowDialog(pi_opTree, pio_cInputValue);
        Bentley.RCM.TDS.ecRacewayHangerPlacementWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static int ShowDesignFileRegisterDialog(besTheDarkSide* c, int* pio_iType) {
        Bentley.RCM.UI.DDesignFileRegister designFileRegister1;
        designFileRegister1 = new Bentley.RCM.UI.DDesignFileRegister();
        // On any result other than OK, *pio_iType is left unchanged and 0 is returned.
        if (designFileRegister1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            if (designFileRegister1 != null)
            {
                ((System.IDisposable)designFileRegister1).Dispose();
            }
            System.GC.Collect();
            return 0;
        }
        *pio_iType = designFileRegister1.___iType;
        if (designFileRegister1 != null)
        {
            ((System.IDisposable)designFileRegister1).Dispose();
        }
        System.GC.Collect();
        return 1;
    }

    internal static int ShowXlsImportDialog(besTheDarkSide* c, char** pio_cXmlValues, char* pi_cImportType, int pi_bConceptual) {
        Bentley.RCM.UI.DXlsImport dlg1 = default;
        char* wchar4;
        string text2;
        // Both branches read the same inputs and differ only in the final constructor flag, which
        // is true for any nonzero pi_bConceptual.
        if (0 != pi_bConceptual)
        {
            char* str5 = null;
            string text3 = default;
            if (null == pi_cImportType)
            {
                text3 = null;
            }
            else
            {
                text3 = Marshal.PtrToStringUni((System.IntPtr)pi_cImportType);
            }
            // *&pio_cXmlValues[0U] is simply the first slot, whose current string is the dialog's
            // starting XML; a null pointer there becomes a null string.
            str5 = *&pio_cXmlValues[0U];
            string text4 = default;
            if (null == str5)
            {
                text4 = null;
            }
            else
            {
                text4 = Marshal.PtrToStringUni((System.IntPtr)str5);
            }
            dlg1 = new Bentley.RCM.UI.DXlsImport(text4, text3, true);
        }
        else
        {
            if (null == pi_cImportType)
            {
                text2 = null;
            }
            else
            {
                text2 = Marshal.PtrToStringUni((System.IntPtr)pi_cImportType);
            }
            wchar4 = *&pio_cXmlValues[0U];
            string text5 = default;
            if (null == wchar4)
            {
                text5 = null;
            }
            else
            {
                text5 = Marshal.PtrToStringUni((System.IntPtr)wchar4);
            }
            dlg1 = new Bentley.RCM.UI.DXlsImport(text5, text2, false);
        }
        if (dlg1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            if (dlg1 != null)
            {
                ((System.IDisposable)dlg1).Dispose();
            }
            System.GC.Collect();
            return 0;
        }
        // The result replaces slot 0 through ToRefString. If ___cXmlValues is null, the caller's
        // input string is freed with FreeMemory and the slot is set to null.
        ToRefString(dlg1.___cXmlValues, pio_cXmlValues);
        if (dlg1 != null)
        {
            ((System.IDisposable)dlg1).Dispose();
        }
        System.GC.Collect();
        return 1;
    }
}
