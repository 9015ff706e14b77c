/*
 * Bridges native callers to the managed link-manager API by turning native handles and strings
 * into managed objects and wrapping managed results in fixed-size native blocks. Native handles
 * keep a managed reference at offset 4, which bqo, bom and bor turn back into the ILinkManager,
 * ILinkTreeSpec and ILinkTree that each call is forwarded to. Most Manager* methods follow one
 * sequence: call the managed method, then on status 0 or a non-null result allocate a block with
 * @new and pass it with the object to a routine such as bdm. If that routine throws, the block is
 * deleted and the exception is rethrown. Output pointers are written only when the managed status
 * is 0. The BSTR helpers keep a reference count at offset 8 that ReleaseBstrData decrements, and
 * the strings and the block are freed when it reaches zero.
 */
using System;
using System.Runtime.InteropServices;

    internal unsafe partial class Module1
    {
        /// <summary>
        /// Starts a fresh block: the field at offset 4 is zeroed, the count at offset 8 is set to 1
        /// and cey's result for s is stored at offset 0. ReleaseBstrData later decrements that
        /// count, and FreeBstrData frees offset 0 with Marshal.FreeBSTR, so whatever is stored
        /// there has to be freeable that way.
        /// </summary>
        internal static unsafe _bstr_t.Data_t* InitBstrData(_bstr_t.Data_t* data, sbyte* s)
        {
            *(int*)((IntPtr)data + 4) = 0;
            *(int*)((IntPtr)data + 8) = 1;
            *(int*)data = (int)cey(s);
            return(_bstr_t.Data_t*)data;
        }
        /// <summary>
        /// Same layout as the sbyte overload, but s is duplicated with SysAllocString. A null s
        /// gives a null copy and no error. Only a failed copy of a non-null s raises the error
        /// through _com_issue_error, and by then the block's fields have already been written.
        /// </summary>
        internal static unsafe _bstr_t.Data_t* InitBstrData(_bstr_t.Data_t* data, char* s)
        {
            *(int*)((IntPtr)data + 4) = 0;
            *(int*)((IntPtr)data + 8) = 1;
            char* copy = SysAllocString(s);
            *(int*)data = (int)copy;
            if (((IntPtr)copy == IntPtr.Zero) && ((IntPtr)s != IntPtr.Zero))
            {
                _com_issue_error(-2147024882);
            }
            return(_bstr_t.Data_t*)data;
        }
        /// <summary>
        /// When fCopy is set and bstr is non-null, the string is duplicated byte for byte using its
        /// BSTR byte length, so embedded null characters and an odd byte count survive the copy.
        /// Otherwise bstr itself is stored and the block takes it over. For example, with fCopy
        /// false and a live bstr, FreeBstrData frees that same bstr once the count reaches zero, so
        /// the caller must not free it separately.
        /// </summary>
        internal static unsafe _bstr_t.Data_t* InitBstrData(_bstr_t.Data_t* data, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
        {
            *(int*)((IntPtr)data + 4) = 0;
            *(int*)((IntPtr)data + 8) = 1;
            if (fCopy && ((IntPtr)bstr != IntPtr.Zero))
            {
                char* copy = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
                *(int*)data = (int)copy;
                // Only reached for a non-null source, so a null copy here always means the
                // allocation failed.
                if ((IntPtr)copy == IntPtr.Zero)
                {
                    _com_issue_error(-2147024882);
                }
            }
            else
            {
                *(int*)data = (int)bstr;
            }
            return(_bstr_t.Data_t*)data;
        }
        /// <summary>
        /// Drops one reference and returns the count that is left. At zero, FreeBstrData runs
        /// before the block is deleted, because it still reads the block's fields. Starting from
        /// InitBstrData's count of 1, a single release returns 0 and frees everything, while a
        /// block shared by two holders survives the first release with 1.
        /// </summary>
        internal static unsafe uint ReleaseBstrData(_bstr_t.Data_t* data)
        {
            uint remaining;
            // InterlockedDecrement makes the decrement atomic, so two threads releasing the last
            // two references cannot both see the same value and free the block twice.
            remaining = (uint)InterlockedDecrement((int*)((IntPtr)data + 8));
            if ((remaining == 0U) && ((IntPtr)data != IntPtr.Zero))
            {
                FreeBstrData(data);
                delete((void*)data);
            }
            return(uint)remaining;
        }
        /// <summary>
        /// Frees whatever each of the two string fields holds and skips any field that is zero. The
        /// fields keep their old values and the block itself stays allocated; ReleaseBstrData
        /// deletes it right afterwards.
        /// </summary>
        internal static unsafe void FreeBstrData(_bstr_t.Data_t* data)
        {
            uint wideString;
            uint narrowString;
            wideString = (uint)(*(int*)data);
            if (wideString != 0)
            {
                // Offset 0 holds a BSTR. It is released through the same system BSTR allocator
                // that SysAllocString and SysAllocStringByteLen use in the InitBstrData overloads.
                System.Runtime.InteropServices.Marshal.FreeBSTR(new IntPtr(wideString));
            }
            narrowString = (uint)(*(int*)((IntPtr)data + 4));
            if (narrowString != 0)
            {
                // Every InitBstrData overload sets offset 4 to zero, so bwh is called only when
                // something has since stored a non-zero value there.
                bwh(narrowString);
            }
        }
        /// <summary>
        /// Writes the type tag 8 into the first short and stores cey's result for pSrc at offset 8.
        /// The other fields of the variant are not touched, and ClearVariant is the matching
        /// release.
        /// </summary>
        internal static unsafe _variant_t* InitVariantFromAnsi(_variant_t* variant, sbyte* pSrc)
        {
            *(short*)variant = 8;
            *(int*)((IntPtr)variant + 8) = (int)cey(pSrc);
            return(_variant_t*)variant;
        }
        internal static unsafe void ClearVariant(_variant_t* variant)
        {
            // VariantClear releases whatever the variant holds according to its type tag and
            // resets the variant, so a later clear does not free the same contents again.
            VariantClear((tagVARIANT*)variant);
        }
        internal static unsafe void RegisterExitCleanup()
        {
            _atexit_m(&avp);
        }
        internal static unsafe void FreeBstrWrap(Bentley.DesignLinks.BSTRWrap* wrap)
        {
            // The BSTR pointer sits at offset 4 of the wrap. Only the string is freed; the wrap's
            // own memory and its other fields are left as they are.
            System.Runtime.InteropServices.Marshal.FreeBSTR(*(IntPtr*)((IntPtr)wrap + 4));
        }
        internal static unsafe string BstrToString(char* bstr)
        {
            // The length comes from the BSTR's length prefix instead of a scan for a terminator,
            // so embedded null characters stay in the managed string.
            return System.Runtime.InteropServices.Marshal.PtrToStringBSTR(new IntPtr(bstr));
        }
        internal static unsafe Bentley.DesignLinks.ILinkTreeNodeArray GetManagedNodeArray(Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl* nodeArray)
        {
            // Passes the address of the field at offset 4, where the managed array reference
            // lives, to bpk.
            return bpk((dh*)((IntPtr)nodeArray + 4));
        }
        internal static unsafe Bentley.DesignLinks.Native.ILinkManagerRef* GetLinkManager()
        {
            if ((IntPtr)aju == IntPtr.Zero)
            {
                // The 8-byte block is handed to bae together with the managed manager from
                // GetManager().
                Bentley.DesignLinks.Native.ILinkManagerImpl* allocated = (Bentley.DesignLinks.Native.ILinkManagerImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        aju = bae(allocated, Bentley.DesignLinks.DesignLinks.GetManager());
                    }
                    else
                    {
                        aju = (Bentley.DesignLinks.Native.ILinkManagerImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkManagerRef*)aju;
        }
        /// <summary>
        /// Only link sets that are also ILinkFolder are wrapped, in a 20-byte block passed to bfr
        /// with an extra argument of 1. Any other ILinkSet gives a null pointer without allocating,
        /// and so does null, because the as cast yields null.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkSetRef* WrapLinkSet(Bentley.DesignLinks.ILinkSet linkSet)
        {
            Bentley.DesignLinks.Native.ILinkFolderImpl* allocated;
            Bentley.DesignLinks.ILinkFolder folder = linkSet as Bentley.DesignLinks.ILinkFolder;
            if (null != folder)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkFolderImpl*)@new(20u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        return(Bentley.DesignLinks.Native.ILinkSetRef*)bfr(allocated, folder, 1);
                    }
                    else
                    {
                        return(Bentley.DesignLinks.Native.ILinkSetRef*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkSetRef*)IntPtr.Zero;
        }
        internal static unsafe Bentley.DesignLinks.Native.ILinkFollowLogRef* WrapLinkFollowLog(Bentley.DesignLinks.ILinkFollowLog log)
        {
            Bentley.DesignLinks.Native.ILinkFollowLogImpl* allocated = (Bentley.DesignLinks.Native.ILinkFollowLogImpl*)@new(8u);
            try
            {
                if ((IntPtr)allocated != IntPtr.Zero)
                {
                    return(Bentley.DesignLinks.Native.ILinkFollowLogRef*)bcs(allocated, log);
                }
                else
                {
                    return(Bentley.DesignLinks.Native.ILinkFollowLogRef*)IntPtr.Zero;
                }
            }
            catch
            {
                delete((void*)allocated);
                throw;
            }
        }
        /// <summary>
        /// The managed call fills node through its ref parameter. The handle from bai is written to
        /// *result only when status is 0 and result is non-null, so a caller passing a null result
        /// just gets the status. Any other status leaves *result untouched.
        /// </summary>
        internal static unsafe int ManagerReadNodeFromActiveProjectTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeNodeRef** result, char* hybridPath)
        {
            Bentley.DesignLinks.ILinkTreeNode node;
            int status;
            node = null;
            // bqo turns the field at offset 4 of the manager block into the ILinkManager; every
            // Manager* method starts from this same step.
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadNodeFromActiveProjectTree(ref node, new string(hybridPath));
            if ((0 == status) && ((IntPtr)result != IntPtr.Zero))
            {
                *(int*)result = (int)bai(node);
            }
            return(int)status;
        }
        /// <summary>
        /// On status 0 the tree is wrapped in an 8-byte block by bdm and written to *result, which
        /// must therefore be non-null. Any other status returns immediately and leaves *result as
        /// it was.
        /// </summary>
        internal static unsafe int ManagerReadActiveProjectLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadActiveProjectLinkTree(ref tree, create);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        // If @new fails, *result receives a null pointer while the method still
                        // returns 0, so callers need to check both the status and the pointer.
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecRef* ManagerGetActiveProject(Bentley.DesignLinks.Native.ILinkManagerImpl* manager)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* allocated;
            Bentley.DesignLinks.ILinkTreeSpec spec = bqo((gu*)((IntPtr)manager + 4)).GetActiveProject();
            if (null != spec)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)bcz(allocated, spec);
                    }
                    else
                    {
                        return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)IntPtr.Zero;
        }
        internal static unsafe int ManagerSetActiveProject(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeSpecRef* specRef)
        {
            Bentley.DesignLinks.ILinkTreeSpec spec;
            if ((IntPtr)specRef == IntPtr.Zero)
            {
                return(int)32768;
            }
            spec = bom((gp*)((IntPtr)specRef + 4));
            return(int)bqo((gu*)((IntPtr)manager + 4)).SetActiveProject(spec);
        }
        /// <summary>
        /// Same success and failure path as ManagerReadActiveProjectLinkTree, with element passed
        /// to ReadLinkTreeDirect in place of the create flag.
        /// </summary>
        internal static unsafe int ManagerReadLinkTreeDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.IElementRef* element)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadLinkTreeDirect(ref tree, element);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        /// <summary>
        /// A null treeName is passed on as a null string rather than being converted, so the
        /// managed call can receive null. dgnFile and create are forwarded unchanged, and the
        /// wrapping follows the other readers.
        /// </summary>
        internal static unsafe int ManagerReadProjectTreeDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.DgnFile* dgnFile, char* treeName, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            string name;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            name = null;
            if ((IntPtr)treeName != IntPtr.Zero)
            {
                name = new string(treeName);
            }
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadProjectTreeDirect(ref tree, dgnFile, name, create);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        /// <summary>
        /// The tree is read for an IElementRef. On status 0 it is wrapped like the other readers
        /// and written to *result.
        /// </summary>
        internal static unsafe int ManagerReadAnnotationLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.IElementRef* element, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadAnnotationLinkTree(ref tree, element, create);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        /// <summary>
        /// Overload taking an ElemHandle in place of an IElementRef; the status handling and the
        /// wrapping are otherwise identical.
        /// </summary>
        internal static unsafe int ManagerReadAnnotationLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.Ustn.Element.ElemHandle* element, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            status = (int)bqo((gu*)((IntPtr)manager + 4)).ReadAnnotationLinkTree(ref tree, element, create);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        /// <summary>
        /// Builds the tree from cache and wraps it the same way. A non-zero status leaves *result
        /// alone and is returned unchanged.
        /// </summary>
        internal static unsafe int ManagerBuildBookmarkLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.DgnCache* cache)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            int status;
            Bentley.DesignLinks.ILinkTree tree = null;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            status = (int)bqo((gu*)((IntPtr)manager + 4)).BuildBookmarkLinkTree(ref tree, cache);
            if (0 == status)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
            }
            return(int)status;
        }
        /// <summary>
        /// Unlike the other readers, ReadLinkTree returns the tree directly instead of a status, so
        /// this method produces its own: 32768 when specRef or result is null or no tree comes
        /// back, and 0 once *result is written. For example, a valid spec whose tree comes back
        /// null returns 32768 and allocates nothing.
        /// </summary>
        internal static unsafe int ManagerReadLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef** result, Bentley.DesignLinks.Native.ILinkTreeSpecRef* specRef, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            if (((IntPtr)specRef != IntPtr.Zero) && ((IntPtr)result != IntPtr.Zero))
            {
                Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
                // bom turns the spec handle's field at offset 4 into the ILinkTreeSpec that the
                // managed call expects.
                Bentley.DesignLinks.ILinkTree tree = bqo((gu*)((IntPtr)manager + 4)).ReadLinkTree(bom((gp*)((IntPtr)specRef + 4)), create);
                if (null == tree)
                {
                    return(int)32768;
                }
                allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdm(allocated, tree);
                    }
                    else
                    {
                        // An allocation failure here still ends in a 0 return with *result set to
                        // null.
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
                *(int*)result = (int)wrapped;
                return(int)0;
            }
            return(int)32768;
        }
        /// <summary>
        /// bor recovers the ILinkTree from the handle's field at offset 4. treeRef is dereferenced
        /// without a null check, so it must point to a valid handle, and the managed status is
        /// returned unchanged.
        /// </summary>
        internal static unsafe int ManagerWriteLinkTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef* treeRef)
        {
            Bentley.DesignLinks.ILinkTree tree;
            tree = bor((gq*)((IntPtr)treeRef + 4));
            return(int)bqo((gu*)((IntPtr)manager + 4)).WriteLinkTree(tree);
        }
        /// <summary>
        /// Same handle conversion as ManagerWriteLinkTree; element and cache go straight to
        /// WriteAnnotationLinkTreeDirect.
        /// </summary>
        internal static unsafe int ManagerWriteAnnotationLinkTreeDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef* treeRef, Bentley.IElementRef* element, Bentley.DgnCache* cache)
        {
            Bentley.DesignLinks.ILinkTree tree;
            tree = bor((gq*)((IntPtr)treeRef + 4));
            return(int)bqo((gu*)((IntPtr)manager + 4)).WriteAnnotationLinkTreeDirect(tree, element, cache);
        }
        /// <summary>
        /// Same handle conversion again, with an EditElemHandle as the element passed to
        /// ScheduleAnnotationLinkTreeDirect.
        /// </summary>
        internal static unsafe int ManagerScheduleAnnotationLinkTreeDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkTreeRef* treeRef, Bentley.Ustn.Element.EditElemHandle* element)
        {
            Bentley.DesignLinks.ILinkTree tree;
            tree = bor((gq*)((IntPtr)treeRef + 4));
            return(int)bqo((gu*)((IntPtr)manager + 4)).ScheduleAnnotationLinkTreeDirect(tree, element);
        }
        /// <summary>
        /// xml starts as an empty string and is copied into xmlString through bac only when
        /// Serialize returns 0. On failure xmlString keeps its prior contents and the non-zero
        /// status is returned.
        /// </summary>
        internal static unsafe int ManagerSerialize(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.WString* xmlString, Bentley.DesignLinks.Native.ILinkTreeRef* linkTree)
        {
            int status;
            string xml;
            Bentley.DesignLinks.ILinkTree tree;
            xml = "";
            tree = bor((gq*)((IntPtr)linkTree + 4));
            status = (int)bqo((gu*)((IntPtr)manager + 4)).Serialize(ref xml, tree);
            if (0 != status)
            {
                return(int)status;
            }
            bac(xmlString, xml);
            return(int)0;
        }
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeRef* ManagerDeserialize(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.WString* xmlString)
        {
            Bentley.DesignLinks.Native.ILinkTreeImpl* allocated;
            string xml;
            Bentley.DesignLinks.Native.ILinkTreeImpl* wrapped;
            xml = new string(bvy((std.y*)xmlString));
            allocated = (Bentley.DesignLinks.Native.ILinkTreeImpl*)@new(8u);
            try
            {
                if ((IntPtr)allocated != IntPtr.Zero)
                {
                    wrapped = bdm(allocated, bqo((gu*)((IntPtr)manager + 4)).Deserialize(xml));
                }
                else
                {
                    wrapped = (Bentley.DesignLinks.Native.ILinkTreeImpl*)IntPtr.Zero;
                }
            }
            catch
            {
                delete((void*)allocated);
                throw;
            }
            return(Bentley.DesignLinks.Native.ILinkTreeRef*)wrapped;
        }
        /// <summary>
        /// wrapped starts null, so a null list from the managed side returns null without
        /// allocating. Otherwise bdh receives the ArrayList together with an 8-byte block.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecListRef* ManagerListLibraryProjectTrees(Bentley.DesignLinks.Native.ILinkManagerImpl* manager)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* allocated;
            System.Collections.ArrayList specs;
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
            specs = bqo((gu*)((IntPtr)manager + 4)).ListLibraryProjectTrees();
            if (null != specs)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdh(allocated, specs);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecListRef*)wrapped;
        }
        /// <summary>
        /// Follows the same shape as ManagerListLibraryProjectTrees, with a single spec wrapped by
        /// bcz. A null spec from FindLibraryProjectTree gives a null pointer.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecRef* ManagerFindLibraryProjectTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* name)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* allocated;
            Bentley.DesignLinks.ILinkTreeSpec spec;
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
            spec = bqo((gu*)((IntPtr)manager + 4)).FindLibraryProjectTree(new string(name));
            if (null != spec)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bcz(allocated, spec);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)wrapped;
        }
        /// <summary>
        /// fileName is converted without a null check, unlike treeName in
        /// ManagerReadProjectTreeDirect; a null managed list again means a null return.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecListRef* ManagerListProjectTrees(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* fileName)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* allocated;
            System.Collections.ArrayList specs;
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
            specs = bqo((gu*)((IntPtr)manager + 4)).ListProjectTrees(new string(fileName));
            if (null != specs)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdh(allocated, specs);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecListRef*)wrapped;
        }
        /// <summary>
        /// Same as ManagerListProjectTrees, but the trees are listed for a DgnFile pointer that is
        /// passed through unconverted.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecListRef* ManagerListProjectTreesDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DgnFile* dgnFile)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* allocated;
            System.Collections.ArrayList specs;
            Bentley.DesignLinks.Native.ILinkTreeSpecListImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
            specs = bqo((gu*)((IntPtr)manager + 4)).ListProjectTreesDirect(dgnFile);
            if (null != specs)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdh(allocated, specs);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecListImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecListRef*)wrapped;
        }
        /// <summary>
        /// Both names are converted to managed strings, and a found spec is wrapped in an 8-byte
        /// block by bcz.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecRef* ManagerFindProjectTree(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* treeName, char* fileName)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* allocated;
            Bentley.DesignLinks.ILinkTreeSpec spec;
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
            spec = bqo((gu*)((IntPtr)manager + 4)).FindProjectTree(new string(treeName), new string(fileName));
            if (null != spec)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bcz(allocated, spec);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)wrapped;
        }
        /// <summary>
        /// Like ManagerFindProjectTree, except that the file is given as a DgnFile pointer instead
        /// of a name.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecRef* ManagerFindProjectTreeDirect(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* name, Bentley.DgnFile* dgnFile)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* allocated;
            Bentley.DesignLinks.ILinkTreeSpec spec;
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
            spec = bqo((gu*)((IntPtr)manager + 4)).FindProjectTreeDirect(new string(name), dgnFile);
            if (null != spec)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bcz(allocated, spec);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)wrapped;
        }
        /// <summary>
        /// Link sets, links and string user data use 28-byte blocks, and their wrappers receive an
        /// extra argument of 1 besides the managed object. A null branch from CreateLinkSet returns
        /// null without allocating.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeBranchRef* ManagerCreateLinkSet(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* key)
        {
            Bentley.DesignLinks.Native.ILinkTreeBranchImpl* allocated;
            Bentley.DesignLinks.ILinkTreeBranch branch;
            Bentley.DesignLinks.Native.ILinkTreeBranchImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeBranchImpl*)IntPtr.Zero;
            branch = bqo((gu*)((IntPtr)manager + 4)).CreateLinkSet(new string(key));
            if (null != branch)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeBranchImpl*)@new(28u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = beu(allocated, branch, 1);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeBranchImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeBranchRef*)wrapped;
        }
        /// <summary>
        /// Same pattern as ManagerCreateLinkSet, with the leaf wrapped by bfi.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeLeafRef* ManagerCreateLink(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* key)
        {
            Bentley.DesignLinks.Native.ILinkTreeLeafImpl* allocated;
            Bentley.DesignLinks.ILinkTreeLeaf leaf;
            Bentley.DesignLinks.Native.ILinkTreeLeafImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeLeafImpl*)IntPtr.Zero;
            leaf = bqo((gu*)((IntPtr)manager + 4)).CreateLink(new string(key));
            if (null != leaf)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeLeafImpl*)@new(28u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bfi(allocated, leaf, 1);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeLeafImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeLeafRef*)wrapped;
        }
        /// <summary>
        /// subID is passed through as-is and text is converted to a managed string. The user data
        /// is then wrapped by blj in the same 28-byte layout.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.IStringUserDataRef* ManagerCreateStringUserData(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, uint subID, char* text)
        {
            Bentley.DesignLinks.Native.IStringUserDataImpl* allocated;
            Bentley.DesignLinks.IStringUserData userData;
            Bentley.DesignLinks.Native.IStringUserDataImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.IStringUserDataImpl*)IntPtr.Zero;
            userData = bqo((gu*)((IntPtr)manager + 4)).CreateStringUserData(subID, new string(text));
            if (null != userData)
            {
                allocated = (Bentley.DesignLinks.Native.IStringUserDataImpl*)@new(28u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = blj(allocated, userData, 1);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.IStringUserDataImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.IStringUserDataRef*)wrapped;
        }
        /// <summary>
        /// Node arrays are wrapped in an 8-byte block by bdx. GetManagedNodeArray takes the same
        /// ILinkTreeNodeArrayImpl type and reads its offset 4.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeNodeArrayRef* ManagerCreateLinkNodeArray(Bentley.DesignLinks.Native.ILinkManagerImpl* manager)
        {
            Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl* allocated;
            Bentley.DesignLinks.ILinkTreeNodeArray nodeArray;
            Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl* wrapped;
            wrapped = (Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl*)IntPtr.Zero;
            nodeArray = bqo((gu*)((IntPtr)manager + 4)).CreateLinkNodeArray();
            if (null != nodeArray)
            {
                allocated = (Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl*)@new(8u);
                try
                {
                    if ((IntPtr)allocated != IntPtr.Zero)
                    {
                        wrapped = bdx(allocated, nodeArray);
                    }
                    else
                    {
                        wrapped = (Bentley.DesignLinks.Native.ILinkTreeNodeArrayImpl*)IntPtr.Zero;
                    }
                }
                catch
                {
                    delete((void*)allocated);
                    throw;
                }
            }
            return(Bentley.DesignLinks.Native.ILinkTreeNodeArrayRef*)wrapped;
        }
        /// <summary>
        /// Returns null early when CreateProjectTreeSpec gives null, so no block is allocated in
        /// that case.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ILinkTreeSpecRef* ManagerCreateProjectTreeSpec(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* treeName, char* fileName)
        {
            Bentley.DesignLinks.Native.ILinkTreeSpecImpl* allocated;
            Bentley.DesignLinks.ILinkTreeSpec spec = bqo((gu*)((IntPtr)manager + 4)).CreateProjectTreeSpec(new string(treeName), new string(fileName));
            if (null == spec)
            {
                return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)IntPtr.Zero;
            }
            allocated = (Bentley.DesignLinks.Native.ILinkTreeSpecImpl*)@new(8u);
            try
            {
                if ((IntPtr)allocated != IntPtr.Zero)
                {
                    return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)bcz(allocated, spec);
                }
                else
                {
                    return(Bentley.DesignLinks.Native.ILinkTreeSpecRef*)IntPtr.Zero;
                }
            }
            catch
            {
                delete((void*)allocated);
                throw;
            }
        }
        /// <summary>
        /// No managed call is made first. A block is allocated on every call, and size goes
        /// straight to bbz.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.INamedImageListRef* ManagerCreateNamedImageList(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, int size)
        {
            Bentley.DesignLinks.Native.INamedImageListImpl* allocated;
            allocated = (Bentley.DesignLinks.Native.INamedImageListImpl*)@new(8u);
            try
            {
                if ((IntPtr)allocated != IntPtr.Zero)
                {
                    return(Bentley.DesignLinks.Native.INamedImageListRef*)bbz(allocated, size);
                }
                else
                {
                    return(Bentley.DesignLinks.Native.INamedImageListRef*)IntPtr.Zero;
                }
            }
            catch
            {
                delete((void*)allocated);
                throw;
            }
        }
        /// <summary>
        /// Handler registrations go to the object that EventMulticast.Get() returns, not through
        /// the ILinkManager, and its status is returned unchanged. Each Remove method below pairs
        /// with the Add method before it.
        /// </summary>
        internal static unsafe int ManagerAddNodeChangeHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.INodeChangeHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().AddNodeChangeHandler(handler);
        }
        internal static unsafe int ManagerRemoveNodeChangeHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.INodeChangeHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().RemoveNodeChangeHandler(handler);
        }
        internal static unsafe int ManagerAddTreeChangeHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ITreeChangeHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().AddTreeChangeHandler(handler);
        }
        internal static unsafe int ManagerRemoveTreeChangeHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ITreeChangeHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().RemoveTreeChangeHandler(handler);
        }
        internal static unsafe int ManagerAddLinkFollowHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkFollowHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().AddLinkFollowHandler(handler);
        }
        internal static unsafe int ManagerRemoveLinkFollowHandler(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.ILinkFollowHandlerRef* handler)
        {
            return(int)Bentley.DesignLinks.Native.EventMulticast.Get().RemoveLinkFollowHandler(handler);
        }
        /// <summary>
        /// Wraps the native creatorRef in a managed InteropDocumentCreator, which is the type
        /// ILinkManager.RegisterDocumentCreator is given here.
        /// </summary>
        internal static unsafe int ManagerRegisterDocumentCreator(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, Bentley.DesignLinks.Native.IDocumentCreatorRef* creatorRef)
        {
            Bentley.DesignLinks.Native.InteropDocumentCreator creator;
            Bentley.DesignLinks.ILinkManager linkManager;
            creator = new Bentley.DesignLinks.Native.InteropDocumentCreator(creatorRef);
            linkManager = bqo((gu*)((IntPtr)manager + 4));
            return(int)linkManager.RegisterDocumentCreator(creator);
        }
        internal static unsafe int ManagerDeregisterDocumentCreator(Bentley.DesignLinks.Native.ILinkManagerImpl* manager)
        {
            return(int)bqo((gu*)((IntPtr)manager + 4)).DeregisterDocumentCreator();
        }
        /// <summary>
        /// linkSpec is converted to a managed string and showErrorMessage is passed through; the
        /// managed status is returned as is.
        /// </summary>
        internal static unsafe int ManagerFollowLinkBySpec(Bentley.DesignLinks.Native.ILinkManagerImpl* manager, char* linkSpec, [MarshalAs(UnmanagedType.U1)] bool showErrorMessage)
        {
            return(int)bqo((gu*)((IntPtr)manager + 4)).FollowLinkBySpec(new string(linkSpec), showErrorMessage);
        }
        /// <summary>
        /// Checks index against the image count of the managed list reached through offset 4 and
        /// returns null past the end. For example, with 3 images, index 3 returns null while index
        /// 2 yields an icon. The image is copied into a new Bitmap, and the icon handle from
        /// GetHicon outlives that Bitmap's disposal in finally and belongs to the caller.
        /// </summary>
        internal static unsafe void* GetNamedImageIcon(Bentley.DesignLinks.Native.INamedImageListImpl* imageList, int index)
        {
            System.Drawing.Bitmap bitmap;
            Bentley.DesignLinks.Native.INamedImageListImpl* inner;
            inner = (Bentley.DesignLinks.Native.INamedImageListImpl*)((IntPtr)imageList + 4);
            if (index >= bqk((dm*)inner).ImageList.Images.Count)
            {
                return(void*)IntPtr.Zero;
            }
            bitmap = new System.Drawing.Bitmap(bqk((dm*)inner).ImageList.Images[index]);
            try
            {
                return(void*)bitmap.GetHicon();
            }
            finally
            {
                ((IDisposable)bitmap).Dispose();
            }
        }
        /// <summary>
        /// bpp recovers the managed event from offset 4, and its change type is cast to the native
        /// ChangeType, so the two enums must keep matching numeric values.
        /// </summary>
        internal static unsafe Bentley.DesignLinks.Native.ChangeType GetNodeChangeType(Bentley.DesignLinks.Native.INodeChangeEventImpl* changeEvent)
        {
            return((Bentley.DesignLinks.Native.ChangeType)bpp((di*)((IntPtr)changeEvent + 4)).GetChangeType());
        }
    }
#pragma warning restore 1591
