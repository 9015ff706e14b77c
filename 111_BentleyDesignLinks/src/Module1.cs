/*
 * Gathers the static helpers of Module1 that connect native structures, handed in by pointer, with
 * the managed Design Links objects. They cover string and GCHandle marshalling, reference-counted
 * string slots, XML and transaction forwarding, progress reporting, cache keys, link naming and
 * print-set import. A native string lives in a slot whose GCHandle is created by _gcRootAlloc,
 * filled by _gcRootAssign, read through _getGCRootString or the ANSI and wide converters, and
 * released by _gcRootFree, in that order. The cache helpers build one "configVar|filter" key
 * through _constructCacheKey for HarvestCache, while FilesCache is keyed by the configuration
 * variable alone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DesignLinks;
using MicroStation = Bentley.MicroStation;

internal partial class Module1
    {
    #region LinkManagerMonitor EventEscort
    /// <summary>
    /// The session-monitor handlers in this region have empty bodies, and each VBA callback returns
    /// false without doing any other work.
    /// </summary>
    internal static unsafe void _onModuleLoaded (Bentley.Ustn.SessionMonitor* monitor, Bentley.Ustn.MSDgnFile* args)
        {
        }

    internal static unsafe void _onModuleUnLoaded (Bentley.Ustn.SessionMonitor* monitor, Bentley.Ustn.MSDgnFile* args)
        {
        }

    internal static unsafe void _onModuleUnLoading (Bentley.Ustn.SessionMonitor* sender, Bentley.bw* args)
        {
        }

    internal static unsafe bool callWhenVbaRunStarted (Bentley.Ustn.SessionMonitor* sender)
        {
        return false;
        }

    internal static unsafe bool callWhenVbaRunFinished (Bentley.Ustn.SessionMonitor* sender)
        {
        return false;
        }

    internal static unsafe bool callWhenVbaRunAborted (Bentley.Ustn.SessionMonitor* sender)
        {
        return false;
        }

    internal static unsafe bool callWhenVbaInited (Bentley.Ustn.SessionMonitor* sender)
        {
        return false;
        }

    internal static unsafe bool callWhenVbaTerminated (Bentley.Ustn.SessionMonitor* sender)
        {
        return false;
        }
    #endregion

    #region StaticFuncs
    /// <summary>
    /// Returns zero when the byte at offset 4 is non-zero. Otherwise it makes an ANSI copy of the
    /// string held by the GCHandle slot at offset 8 once, stores its address in the int at offset
    /// 12, and returns that cached address on every later call. The slot must therefore be assigned
    /// before the first call.
    /// </summary>
    internal static unsafe IntPtr _nativeToManagedSByteString (Bentley.Interop.ScopedString* nativeString)
        {
        byte* raw = (byte*)nativeString;

        if (0 != *(raw + 4))
            return IntPtr.Zero;

        // A zero cache field means no ANSI copy exists yet, so one is made; a non-zero field is
        // reused as it is.
        if (0 == *(int*)(raw + 12))
            {
            IntPtr result = Marshal.StringToHGlobalAnsi (_getGCRootString ((ca*)(raw + 8)));
            *(int*)(raw + 12) = result.ToInt32 ();
            }

        return new IntPtr (*(int*)(raw + 12));
        }

    /// <summary>
    /// Repeats the offset-4 test so the null result comes back without a call, then hands out the
    /// cached ANSI buffer as an sbyte pointer.
    /// </summary>
    internal static unsafe sbyte* _nativeToSByteStar (Bentley.Interop.ScopedString* nativeString)
        {
        if (0 != *((byte*)nativeString + 4))
            return (sbyte*)0;
        IntPtr sbyteFromUnmanged = _nativeToManagedSByteString (nativeString);
        return (sbyte*)sbyteFromUnmanged.ToPointer ();
        }

    /// <summary>
    /// Uses the same lazy scheme as the ANSI converter but for UTF-16. The copy is cached in the
    /// int at offset 16, separate from the ANSI cache at offset 12, so both forms can exist for the
    /// same string.
    /// </summary>
    internal static unsafe char* _nativeToManagedWString (Bentley.Interop.ScopedString* nativeString)
        {
        byte* raw = (byte*)nativeString;

        if (0 != *(raw + 4))
            return (char*)0;

        if (0 == *(int*)(raw + 16))
            {
            IntPtr wFromUnmanged = Marshal.StringToHGlobalUni (_getGCRootString ((ca*)(raw + 8)));
            *(int*)(raw + 16) = wFromUnmanged.ToInt32 ();
            }
        return (char*)*(int*)(raw + 16);
        }
    #endregion

    #region ProgressBar
    /// <summary>
    /// Update the progress meter GUI
    /// </summary>
    internal static unsafe void UpdateProgress (Bentley.DesignLinks.ProgressBar* state)
        {
        // Works on the progress state as raw bytes: the int at offset 52 counts calls, and the int
        // at offset 56 is the count at which the current span ends.
        byte* raw = (byte*)state;
        int* progress = (int*)(raw + 52);
        int* stepEnd = (int*)(raw + 56);

        ++*progress;

        // When the count reaches the span end, bwg and bwe are called and the end is doubled from
        // the current count. Example: count 9 and end 10 become 10 and 20, so the bar drops from
        // 0.9 to 0.5. With an end of 0, the first call gives count 1, end 2 and fraction 0.5, so
        // the fraction stays below 1 and the divisor is never zero.
        if (*stepEnd <= *progress)
            {
            bwg ((ProgressBarDialogMgr*)state);
            bwe ((ProgressBarDialogMgr*)state);
            *stepEnd = *progress << 1;
            }

        // Sends the count as a fraction of the current span end.
        bwf ((ProgressBarDialogMgr*)state, (double)*progress / (double)*stepEnd);
        }
    #endregion

    #region Cache keys
    /// <summary>
    /// Formatting a filter for serialization
    /// </summary>
    internal static string _constructCacheKey (string configVarString, string filterString)
        {
        // Both parts are required; a null in either gives a null key, which the cache functions
        // below handle separately. The filter text is passed through LinkTypeFilter, and its
        // Format output, not the raw text, goes into the key after the '|' separator.
        if (null != configVarString && null != filterString)
            {
            LinkTypeFilter ltf = new LinkTypeFilter (filterString);
            filterString = ltf.Format ();
            return configVarString + "|" + filterString;
            }

        return null;
        }

    /// <summary>
    /// Splits at the first '|', so the configuration part can't contain '|' while the filter part
    /// may. A key without '|' returns false and leaves both ref arguments untouched.
    /// harvestCacheKey must not be null.
    /// </summary>
    internal static bool _deconstructCacheKey (ref string configVarString, ref string filterString, string harvestCacheKey)
        {
        int index = harvestCacheKey.IndexOf ('|');
        if (index < 0)
            return false;

        configVarString = harvestCacheKey.Substring (0, index);
        filterString = harvestCacheKey.Substring (index + 1);
        return true;
        }
    #endregion

    #region Paths
    /// <summary>
    /// Report whether the file path starts with one of the ';'-separated paths
    /// </summary>
    internal static bool _isFileInPaths (string filePath, string pathsToCheck)
        {
        // Matching is a case-insensitive prefix test, with ToLower applied to both sides. An empty
        // entry, such as one after a trailing ';', is a prefix of every path and so returns true.
        // Example: "C:\Proj\a.dgn" against "d:\x;c:\proj" is true on the second entry.
        string lowerCaseFilePath = filePath.ToLower ();

        foreach (var allowedPath in pathsToCheck.Split (';'))
            {
            if (lowerCaseFilePath.StartsWith (allowedPath.ToLower ()))
                return true;
            }

        return false;
        }

    /// <summary>
    /// Return the path of the file link without the first of the given paths it starts with
    /// </summary>
    internal static string _stripLeadingPath (IFileLink file, string[] paths)
        {
        // Returns null for a missing or empty link path.
        string path = file.GetPath ();
        if (string.IsNullOrEmpty (path))
            return null;

        string lowerCasePath = path.ToLower ();

        // Entries are tried in array order and the first case-insensitive prefix wins. An entry
        // equal to the whole path is skipped, so the result is never empty. Example:
        // "C:\Proj\a.dgn" with { "c:\proj\" } gives "a.dgn"; with no match, the path comes back
        // unchanged.
        foreach (var leadingPath in paths)
            {
            string lowerCaseLeadingPath = leadingPath.ToLower ();
            if (lowerCasePath.StartsWith (lowerCaseLeadingPath) && lowerCaseLeadingPath.Length < lowerCasePath.Length)
                return path.Substring (leadingPath.Length);
            }

        return path;
        }
    #endregion

    #region HarvestCacheMonitor
    /// <summary>
    /// These monitor callbacks have empty bodies and ignore all their arguments.
    /// </summary>
    internal static unsafe void _modelSwitched (Bentley.DesignLinks.HarvestCacheMonitor* info, Bentley.Ustn.DgnModelRef* newMR, Bentley.Ustn.DgnModelRef* oldMR)
        {
        }

    internal static unsafe void _activeModelChanged_assertCacheInvalid (Bentley.DesignLinks.HarvestCacheMonitor* info, Bentley.Ustn.DgnModelRef* newMR, Bentley.Ustn.DgnModelRef* previousMR)
        {
        }

    internal static unsafe void _onTermination (Bentley.DesignLinks.HarvestCacheMonitor* info, Bentley.Ustn.MSDgnFile* file)
        {
        }

    internal static unsafe void _activeFileChanged_assertCacheInvalid (Bentley.DesignLinks.HarvestCacheMonitor* info, Bentley.Ustn.MSDgnFile* newFile, bool flag)
        {
        }
    #endregion

    #region ConfigVarLinkHarvester
    /// <summary>
    /// Builds a new harvester on each call, so no settings carry over between calls. The harvest
    /// starts at the source tree's root, and sourceTree must not be null.
    /// </summary>
    internal static ILinkTree _harvestLinks (ILinkTree sourceTree, string configVarString, string filterString, bool showProgress)
        {
        ConfigVarLinkHarvester _harvester = new ConfigVarLinkHarvester ();
        _harvester.ConfigVarString = configVarString;
        _harvester.FilterString = filterString;
        _harvester.ShowProgress = showProgress;

        return _harvester.Yield (sourceTree.GetRoot ());
        }

    internal static void assertCacheInvalidAfterModelChange ()
        {
        }

    /// <summary>
    /// Invalidates the cached model links of the file that owns the changed model.
    /// </summary>
    internal static unsafe void handleModelChangeEvents (Bentley.Ustn.DgnModelRef* modelRef, int changeType)
        {
        // A null model reference is ignored.
        if (null == modelRef)
            return;

        // Only the change types listed below invalidate anything; every other value falls through
        // to the empty default.
        switch (changeType)
            {
            case 1:
            case 3:
            case 6:
            case 8:
            case 9:
            case 10:
            case 19:
                {
                // Invalidation is per file, not per model, so a change in one model invalidates
                // the model links of that kind in the whole file. A model without a file does
                // nothing.
                Bentley.DgnFile* file = mdlModelRef_getDgnFile (modelRef);
                if (null == file)
                    return;

                // Model type 1 switches the filter to sheet models; every other model type uses
                // the design filter.
                string refMode = DesignLinks.LINK_FILTERTYPE_Model_Design;
                // sheet model
                if (1 == mdlModelRef_getModelType (modelRef))
                    refMode = DesignLinks.LINK_FILTERTYPE_Model_Sheet;

                LinkTypeFilter filter = new LinkTypeFilter (DesignLinks.LINK_FILTERTYPE_Model, refMode);
                HarvestCache.Get ().Invalidate (file, filter);
                break;
                }

            default:
                break;
            }
        }
    #endregion

    #region HarvestCache
    /// <summary>
    /// Remove cache elements that match the given configuration variable and filter.
    /// </summary>
    internal static void discardHarvestCache (string configVarString, string filterString)
        {
        // Discards only when the key is valid, so a null configuration variable or filter does
        // nothing. The files cache is discarded by configuration variable alone, so it drops the
        // files entry shared by every filter of that variable.
        var harvestCacheKey = _constructCacheKey (configVarString, filterString);
        if (null != harvestCacheKey)
            {
            HarvestCache.Get ().Discard (harvestCacheKey);
            FilesCache.Get ().Discard (configVarString);
            }
        }

    /// <summary>
    /// Report whether the cache elements matching the given configuration variable and filter are valid.
    /// </summary>
    internal static bool isLinkTreeValid (string configVarString, string filterString)
        {
        // A null key counts as valid. Otherwise both caches must report not invalid: the harvest
        // entry under the combined key and the files entry under the configuration variable.
        var harvestCacheKey = _constructCacheKey (configVarString, filterString);
        if (null == harvestCacheKey)
            return true;

        return (false == HarvestCache.Get().IsInvalid(harvestCacheKey) &&
                false == FilesCache.Get().IsInvalid (configVarString));
        }

    /// <summary>
    /// Mark cache elements that match the given configuration variable and filter as invalid.
    /// </summary>
    internal static void invalidateHarvestCache (string configVarString, string filterString)
        {
        // Without a complete key, no single entry can be named, so
        // HarvestCache.CallICacheInvalidationAsynch is called instead and nothing is invalidated
        // by key here.
        string harvestCacheKey = _constructCacheKey (configVarString, filterString);
        if (null == harvestCacheKey)
            {
            HarvestCache.CallICacheInvalidationAsynch ();
            return;
            }

        // Uses the same pairing as discardHarvestCache: the harvest entry by full key, the files
        // entry by configuration variable.
        HarvestCache.Get ().Invalidate (harvestCacheKey);
        FilesCache.Get ().Invalidate (configVarString);
        }
    #endregion

    #region marshals GCHandle
    /// <summary>
    /// Creates a normal GCHandle with no target and writes its value into the first four bytes of
    /// the slot. _gcRootAssign later sets the target, and _gcRootFree must eventually run to
    /// release the handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ca* _gcRootAlloc (ca* root)
        {
        IntPtr handle = (IntPtr)GCHandle.Alloc (null);
        *(int*)root = handle.ToInt32 ();
        return root;
        }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void _gcRootFree (ca* root)
        {
        // Reads the handle back from the slot, frees it and zeroes the slot. The slot must hold a
        // handle from _gcRootAlloc that has not yet been freed.
        IntPtr handlePtr = new System.IntPtr (*(int*)root);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free ();
        *(int*)root = 0;
        }

    /// <summary>
    /// Initialize a GC pointer to the given string
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ca* _gcRootAssign (ca* root, string t)
        {
        // Changes only the target of the existing handle, so the same slot can be reassigned many
        // times without allocating. The slot must have been set up by _gcRootAlloc.
        IntPtr handlePtr = new System.IntPtr (*(int*)root);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;
        return root;
        }

    /// <summary>
    /// Translate given GC pointer to a managed string
    /// </summary>
    internal static unsafe string _getGCRootString (ca* root)
        {
        // Casts the target to string, so the slot must hold a string or nothing; a null target
        // gives null.
        IntPtr handlePtr = new System.IntPtr (*(int*)root);
        GCHandle handle = (GCHandle)handlePtr;
        return (string)(handle.Target);
        }
    #endregion

    #region Xml references
    /// <summary>
    /// Only the outer pointer is checked, and the node it points to is passed on as it is;
    /// _freeXmlDom and _freeXmlNodeList work the same way.
    /// </summary>
    internal static unsafe void _freeXmlNode (CXmlNode** nodeRef)
        {
        if (null != nodeRef)
            mdlXMLDomNode_free (*nodeRef);
        }

    /// <summary>
    /// The two overloads set up the node holder either empty or from an existing node. Each returns
    /// the same pointer so the call can be chained.
    /// </summary>
    internal static unsafe Bentley.DesignLinks.XmlNodeRefPtr* _initXmlNodeRefPtr (Bentley.DesignLinks.XmlNodeRefPtr* refPtr)
        {
        bxz ((Bentley.Ustn.dn*)refPtr);
        return refPtr;
        }

    internal static unsafe Bentley.DesignLinks.XmlNodeRefPtr* _initXmlNodeRefPtr (Bentley.DesignLinks.XmlNodeRefPtr* refPtr, CXmlNode* from)
        {
        bxz ((Bentley.Ustn.dn*)refPtr, from);
        return refPtr;
        }

    internal static unsafe void _freeXmlDom (CXmlDom** domRef)
        {
        if (null != domRef)
            mdlXMLDom_free (*domRef);
        }

    internal static unsafe Bentley.DesignLinks.XmlDomRefPtr* _initXmlDomRefPtr (Bentley.DesignLinks.XmlDomRefPtr* refPtr)
        {
        byd ((Bentley.Ustn.dp*)refPtr);
        return refPtr;
        }

    internal static unsafe void _freeXmlNodeList (CXmlNodeList** nodeList)
        {
        if (null != nodeList)
            mdlXMLDomNodeList_free (*nodeList);
        }

    internal static unsafe Bentley.DesignLinks.XmlNodeListRefPtr* _initXmlNodeListRefPtr (Bentley.DesignLinks.XmlNodeListRefPtr* refPtr)
        {
        byh ((Bentley.Ustn.dq*)refPtr);
        return refPtr;
        }
    #endregion

    #region DesignLinksTxn
    /// <summary>
    /// The transaction forwarders pass the call on only while the byte at offset 8 is non-zero;
    /// when it is zero, the notification is dropped.
    /// </summary>
    internal static unsafe void _txnNotifyIfEnabled (Bentley.DesignLinks.DesignLinksTxn* txn)
        {
        if (0 != *((byte*)txn + 8))
            bxq ((Bentley.Ustn.Element.TxnFilter*)txn);
        }

    internal static unsafe void _txnElementChanged (Bentley.DesignLinks.DesignLinksTxn* txn, msElementDescr* oldEdP, msElementDescr* newEdP, CHANGE_TRACK_Action action, bool undoable)
        {
        if (0 != *((byte*)txn + 8))
            bxr ((Bentley.Ustn.Element.TxnFilter*)txn, oldEdP, newEdP, action, undoable);
        }

    internal static unsafe void _txnXAttributeChanged (Bentley.DesignLinks.DesignLinksTxn* txn, CHANGE_TRACK_Action action, Bentley.IElementRef* elRef, Bentley.Ustn.Element.XAttributeHandlerId handlerID, uint id, uint dataSize, long addr)
        {
        if (0 != *((byte*)txn + 8))
            bxs ((Bentley.Ustn.Element.TxnFilter*)txn, action, elRef, handlerID, id, dataSize, addr);
        }

    internal static unsafe void _txnXAttributeReplaced (Bentley.DesignLinks.DesignLinksTxn* txn, CHANGE_TRACK_Action action, Bentley.IElementRef* elRef, Bentley.Ustn.Element.XAttributeHandlerId handlerID, uint id, uint dataSize, long addr, uint offsetOrPostSize, byte* start, int len)
        {
        if (0 != *((byte*)txn + 8))
            bxt ((Bentley.Ustn.Element.TxnFilter*)txn, action, elRef, handlerID, id, dataSize, addr, offsetOrPostSize, start, len);
        }

    /// <summary>
    /// Unlike the other transaction helpers, destruction is forwarded whatever the offset-8 byte
    /// holds.
    /// </summary>
    internal static unsafe void _txnDestroy (Bentley.DesignLinks.DesignLinksTxn* txn)
        {
        bxv ((Bentley.Ustn.Element.TxnFilter*)txn);
        }
    #endregion

    #region Release of references
    /// <summary>
    /// Each release helper casts its holder to the same native type used by the matching _init
    /// helper and forwards it.
    /// </summary>
    internal static unsafe void _releaseXmlDomRefPtr (Bentley.DesignLinks.XmlDomRefPtr* refPtr)
        {
        bye ((Bentley.Ustn.dp*)refPtr);
        }

    internal static unsafe void _releaseXmlNodeRefPtr (Bentley.DesignLinks.XmlNodeRefPtr* refPtr)
        {
        bya ((Bentley.Ustn.dn*)refPtr);
        }

    internal static unsafe void _releaseXmlNodeListRefPtr (Bentley.DesignLinks.XmlNodeListRefPtr* refPtr)
        {
        byi ((Bentley.Ustn.dq*)refPtr);
        }
    #endregion

    #region LinkManager
    /// <summary>
    /// Ignores both timer arguments; each tick asks the link manager to notify its node-change
    /// handlers.
    /// </summary>
    internal static void _onNodeChangeTimer (int userArg, int timerHandle)
        {
        LinkManager.Get ().NotifyNodeChangeHandlers ();
        }

    /// <summary>
    /// These three getters forward the file pointer, plus the model ID for attachments, to the
    /// matching LinkManager static.
    /// </summary>
    internal static unsafe ILinkTreeBranch _getSavedViewsInDgnFile (Bentley.DgnFile* file)
        {
        return LinkManager.GetSavedViewsInDgnFile (file);
        }

    internal static unsafe ILinkTreeBranch _getDrawingTitlesInDgnFile (Bentley.DgnFile* file)
        {
        return LinkManager.GetDrawingTitlesInDgnFile (file);
        }

    internal static unsafe ILinkTreeBranch _getAttachmentsInDgnFile (Bentley.DgnFile* file, int modelID)
        {
        return LinkManager.GetAttachmentsInDgnFile (file, modelID);
        }

    /// <summary>
    /// Each _destroy overload forwards the object to its own native routine.
    /// </summary>
    internal static unsafe void _destroy (Bentley.Managed.dr* obj)
        {
        asv (obj);
        }

    internal static unsafe void _destroy (Bentley.Managed.ds* obj)
        {
        asw (obj);
        }

    internal static unsafe void _destroy (Bentley.Managed.dt* obj)
        {
        asx (obj);
        }

    internal static unsafe void _destroy (Bentley.Managed.dv* obj)
        {
        asy (obj);
        }
    #endregion

    #region Link tree utilities
    /// <summary>
    /// Write each non-empty line of the text to the console, preceded by the indent
    /// </summary>
    internal static void _printIndented (string multiLineStr, string indent)
        {
        // Environment.NewLine is split into its separate characters, so with "\r\n" an empty
        // string appears between each pair of lines. The empty-string test drops those as well as
        // real blank lines; for example, "a\r\nb" prints the indent plus "a", then the indent plus
        // "b".
        foreach (string line in multiLineStr.Split (Environment.NewLine.ToCharArray ()))
            {
            if (0 != string.Compare (line, string.Empty))
                Console.WriteLine ("{0}{1}", indent, line);
            }
        }

    /// <summary>
    /// Recursively search the branch for a leaf that passes the test.
    /// Returns 0 when found, -160 otherwise.
    /// </summary>
    internal static unsafe int _findLeaf (ref ILinkTreeBranch owningBranch, ref ILinkTreeLeaf leafFound, int* leafIndex, ILinkTreeBranch root, LinkTreeLeafTestDelegate test)
        {
        // Searches depth first in child order: leaves are tested as they are met, and each branch
        // is searched fully before the siblings after it.
        for (int index = 0; index < root.GetChildCount (); ++index)
            {
            ILinkTreeNode child = root.GetChild (index);
            ILinkTreeLeaf leaf = child as ILinkTreeLeaf;
            // leafFound is overwritten for every child, with null for branches, so it names the
            // match only when the method returns 0.
            leafFound = leaf;

            if (null != leaf)
                {
                if (test (leaf))
                    {
                    // On a match, the owning branch and index refer to the innermost branch
                    // holding the leaf, not to the root passed in at the top.
                    owningBranch = root;
                    *leafIndex = index;
                    return 0;
                    }
                }
            else
                {
                ILinkTreeBranch branch = child as ILinkTreeBranch;
                if (null != branch && 0 == _findLeaf (ref owningBranch, ref leafFound, leafIndex, branch, test))
                    return 0;
                }
            }

        // Returns -160 when nothing passes the test, including for an empty branch.
        return -160;
        }

    internal static void designLinks_registerLinkSetHandlers ()
        {
        LinkFolderHandler.RegisterHandler ();
        PrintLinkFolderHandler.RegisterHandler ();
        }

    internal static void designLinks_registerUserDataHandlers ()
        {
        StringUserDataHandler.RegisterHandler ();
        }
    #endregion

    #region GUI
    /// <summary>
    /// Looks up the named image, adding it through the handler if it isn't found.
    /// </summary>
    internal static int GetNamedImageForTreeview (
            Bentley.UI.Controls.WinForms.NamedImageList imageList,
            Bentley.UI.Controls.WinForms.IImageHandler imageHandler,
            string name)
        {
        // Returns -1 for a missing image list, or when the name is absent and no handler is given.
        // Otherwise it returns the existing index or whatever the handler's add returns.
        if (null == imageList)
            return -1;

        int index = imageList.GetNamedImage (name);
        if (-1 != index)
            return index;

        if (null == imageHandler)
            return -1;

        return imageHandler.AddNamedImage (imageList, name);
        }
    #endregion

    #region Link names and messages
    /// <summary>
    /// Create a text representation of the given link using brief or full context (ancestor names)
    /// </summary>
    internal static string GetLinkNameWithContext (ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
        // Names are joined outward: each ancestry entry is placed in front of the text built so
        // far, separated by ", ".
        string linkName = null;
        if (fullContext == false)
            {
            // brief context, adds ancestor names until the name is not found in parent
            ILinkTargetSpec targetSpecOfLeaf = link.GetTargetSpec ();
            if (null == contextParent)
                return targetSpecOfLeaf.GetNameString ();

            // Brief mode skips null or empty names and stops as soon as the joined name is not
            // among contextParent's children. Example: with names "Default" then "plan.dgn", if
            // the parent already has a child called "Default" the result is "plan.dgn, Default";
            // otherwise it is "Default". If every name is empty, the result is null.
            System.Collections.ArrayList ancestry = link.GetTargetAncestry ();
            for (int index = 0; index < ancestry.Count; ++index)
                {
                object spec = ancestry[index];

                string comp_name = (spec as ILinkTargetSpec).GetNameString ();
                if (null != comp_name && 0 < comp_name.Length)
                    {
                    if (null == linkName)
                        linkName = comp_name;
                    else
                        linkName = comp_name + ", " + linkName;

                    if (0 > contextParent.FindChildIndex (linkName))
                        break;
                    }
                }

            return linkName;
            }

        // full context, writes all ancestors
        System.Collections.ArrayList fullAncestry = link.GetTargetAncestry ();
        int nCount = fullAncestry.Count;

        for (int index = 0; index < nCount; ++index)
            {
            object spec = fullAncestry[index];
            string comp_name = (spec as ILinkTargetSpec).GetNameString ();
            if (null == linkName)
                linkName = comp_name;
            else
                linkName = comp_name + ", " + linkName;
            }

        return linkName;
        }

    internal static void _AppendCommonErrorString (ILinkFollowLog log, string errMsg, string logMsg)
        {
        // always append to the visible Log table
        log.AppendToLogString (logMsg);

        // Set the error string only if it was supplied
        if (null != errMsg)
            log.SetErrorString (errMsg);
        }

    /// <summary>
    /// With localized text "Cannot open {0}", name "a.dgn" and a non-zero status, both the log and
    /// the error string get "Cannot open a.dgn". With status 0, only the log gets it.
    /// </summary>
    internal static void _AppendCommonErrorString (ILinkFollowLog log, string strKey, string name, int status)
        {
        string strLogMsg = DesignLinks.GetLocalizedString (strKey);
        string strErrMsg = null;

        // no name means key embodies the entire string already
        if (null != name)
            strLogMsg = String.Format (strLogMsg, name);

        // set error message only if error status said it was bad
        if (0 != status)
            strErrMsg = strLogMsg;

        _AppendCommonErrorString (log, strErrMsg, strLogMsg);
        }

    /// <summary>
    /// Format localized user message
    /// </summary>
    internal static string _FormatString (string key, string arg)
        {
        // A null argument returns the localized text untouched, so any braces in it are not
        // treated as format items.
        string strLogMsg = DesignLinks.GetLocalizedString (key);
        if (null == arg)
            return strLogMsg;

        return String.Format (strLogMsg, arg);
        }

    internal static Bentley.Ustn.MSDocumentOpenMode _GetDocumentOpenMode ()
        {
        Bentley.Ustn.MSDocumentOpenMode result;

        // ReadWrite is chosen only when both feature-aspect queries return 0; a non-zero result
        // from either gives Read.
        if (0 == featureAspect_isAllowed (-2096444561) && 0 == featureAspect_isAllowed (237772381))
            result = Bentley.Ustn.MSDocumentOpenMode.ReadWrite;
        else
            result = Bentley.Ustn.MSDocumentOpenMode.Read;

        return result;
        }

    /// <summary>
    /// Get the receiving link tree's file name. If null, assume the master file.
    /// </summary>
    internal static unsafe string _GetTargetTreeFileName (ILinkTree linkTree)
        {
        string targetTreeFileName;

        // The null case reads the master file's name through native wide-string calls and copies
        // it into a managed string.
        if (null != linkTree)
            targetTreeFileName = linkTree.GetOwningFile ();
        else
            targetTreeFileName = new string (dgnFileObj_wGetName (mdlDgnFileObj_getMasterFile ()));

        return targetTreeFileName;
        }
    #endregion

    #region Filters
    /// <summary>
    /// Map the given file format to its link filter type
    /// </summary>
    internal static string _determineFileFilterEntry (DgnFileFormatType format)
        {
        // Relies on the enum's numeric order: any format from V7 through V8 inclusive is DGN, and
        // any from DWG through DXF is DWG. Everything outside both ranges is Other.
        if (DgnFileFormatType.V7 <= format && format <= DgnFileFormatType.V8)
            return DesignLinks.LINK_FILTERTYPE_File_DGN;

        if (DgnFileFormatType.DWG <= format && format <= DgnFileFormatType.DXF)
            return DesignLinks.LINK_FILTERTYPE_File_DWG;

        return DesignLinks.LINK_FILTERTYPE_File_Other;
        }
    #endregion

    #region Model links
    internal static int _toNamespaceIndex (int modelType)
        {
        // Types 0 to 3 map to themselves and any other value maps to 4, so unknown model types
        // sort after all known ones.
        switch (modelType)
            {
            case 0:
                return 0;

            case 1:
                return 1;

            case 2:
                return 2;

            case 3:
                return 3;

            default:
                return 4;
            }
        }

    internal static string _ModelTypeToString (int modelType, int isMarkup)
        {
        switch (modelType)
            {
            // Type 1 gives markup only when isMarkup is exactly 1; type 2 and any unlisted type
            // give null.
            case 0:
                return DesignLinks.LINK_FILTERTYPE_Model_Design;

            case 1:
                if (1 == isMarkup)
                    return DesignLinks.LINK_FILTERTYPE_Model_Markup;
                return DesignLinks.LINK_FILTERTYPE_Model_Sheet;

            case 3:
                return DesignLinks.LINK_FILTERTYPE_Model_Drawing;

            default:
                return null;
            }
        }

    /// <summary>
    /// Orders two model links by namespace index first. Example: design (0) against sheet (1) gives
    /// -1, so design sorts first. Equal indexes, missing links, or links that are not model links
    /// fall back to att.
    /// </summary>
    internal static int _compareLinks (ILinkTreeLeaf first, ILinkTreeLeaf second)
        {
        ILink linkA = first.GetLink ();
        ILink linkB = second.GetLink ();

        if (null != linkA && null != linkB)
            {
            IModelLink A = linkA as IModelLink;
            IModelLink B = linkB as IModelLink;

            if (null != A && null != B)
                {
                int strategy = _toNamespaceIndex (A.GetModelType ()) - _toNamespaceIndex (B.GetModelType ());
                if (0 == strategy)
                    return att (first, second);

                return strategy;
                }
            }

        return att (first, second);
        }

    /// <summary>
    /// Create a model link - raw factory method
    /// </summary>
    internal static ILinkTreeLeaf _createModelLink (string moniker, string modelName, int modelType, int isMarkup)
        {
        // Forwards its arguments unchanged to ModelLink.CreateModelLink.
        return ModelLink.CreateModelLink (moniker, modelName, modelType, isMarkup);
        }
    #endregion

    #region LinkTypeFilter
    /// <summary>
    /// Decide whether the filters in target are specific enough to stand in for the more specific source.
    /// </summary>
    internal static bool _compareAPair (LinkTypeFilter source, LinkTypeFilter target, string arg)
        {
        // Don't investigate
        if (string.IsNullOrEmpty (arg))
            return true;

        // Filter does not want to look for argument, so source is at least as broad as target
        if (false == source.Arguments.ContainsKey (arg))
            return true;

        // Target doesn't require the resolution that source requires
        if (false == target.Arguments.ContainsKey (arg))
            return false;

        // Both ContainsKey checks have passed, so these indexer reads find the key.
        string sourceValue = source.Arguments[arg];

        // If source has no value specified (e.g., file vs file::model) it's always a subset of target's corresponding value 
        if (string.IsNullOrEmpty (sourceValue))
            return true;

        string targetValue = target.Arguments[arg];

        // Target doesn't contain value specific enough for source
        if (string.IsNullOrEmpty (targetValue))
            return false;

        // Values must match exactly, case included, under string.Compare. Example: source
        // "Default" with target "Default" gives true, while target "Sheet1" gives false.
        if (0 == string.Compare (sourceValue, targetValue))
            return true;

        return false;
        }
    #endregion

    #region Regions
    /// <summary>
    /// Returns the filter type string for the given region type
    /// </summary>
    internal static string _regionTypeToString (RegionType rt)
        {
        // Any region type not listed returns null.
        switch (rt)
            {
            case RegionType.View:
                return DesignLinks.LINK_FILTERTYPE_Region_View;

            case RegionType.Fence:
                return DesignLinks.LINK_FILTERTYPE_Region_Fence;

            case RegionType.Reference:
                return DesignLinks.LINK_FILTERTYPE_Region_Reference;

            case RegionType.Drawing:
                return DesignLinks.LINK_FILTERTYPE_Region_Drawing;

            default:
                return null;
            }
        }

    /// <summary>
    /// Forwards the object to its native destroy routine.
    /// </summary>
    internal static unsafe void _destroy (Bentley.Managed.en* obj)
        {
        auj (obj);
        }
    #endregion

    #region Print
    /// <summary>
    /// Returns the base name, or the base name with " (n)" appended if it is already used
    /// </summary>
    internal static string _createUniqueName (string baseName, List<string> usedNames)
        {
        // Suffixes count up from 1 until an unused name is found. Example: with "Plan" and "Plan
        // (1)" already used, "Plan (2)" is returned. The list is only read, so the caller must add
        // the result.
        string uniqueName = baseName;

        for (int suffix = 1; usedNames.Contains (uniqueName); ++suffix)
            uniqueName = baseName + string.Format (" ({0})", suffix);

        return uniqueName;
        }

    /// <summary>
    /// Recursively add the content in folder as print definitions to the given link tree branch
    /// </summary>
    internal static void _addPrintSettingsLinkSet (
        ILinkManager designLinksManager,
        MicroStation.Print.IFolder printSetFolder,
        ILinkTreeBranch linkSet,
        IFileLink printSetFile,
        string printSetUfs)
        {
        // usedNames is local to each call, so names are made unique only among print definitions
        // directly in this folder. Folder names, and definitions in other folders, are not
        // checked.
        List<string> usedNames = new List<string> ();
        string tempName;

        foreach (var printSetMemb in printSetFolder.Items)
            {
            MicroStation.Print.IFolder folder_memb = printSetMemb as MicroStation.Print.IFolder;

            if (null != folder_memb)
                {
                // create a container of "LinkSet" type
                ILinkTreeBranch tempContainer = designLinksManager.CreateLinkSet (DesignLinks.LINKSET_TYPEKEY_PrintFolder);
                tempContainer.SetName (folder_memb.Name);

                // A non-zero result from AddChild skips this folder and all of its content.
                if (0 != linkSet.AddChild (tempContainer, -1))
                    continue;

                // The new container's print link set receives the source folder and the print set
                // moniker, then the recursive call fills the container with that folder's items.
                IPrintLinkFolder printLinkSet = tempContainer.GetLinkSet () as IPrintLinkFolder;

                printLinkSet.PrintFolder = folder_memb;
                printLinkSet.PrintSetMonikerString = printSetUfs;

                _addPrintSettingsLinkSet (designLinksManager, folder_memb, tempContainer, printSetFile, printSetUfs);
                continue;
                }

            // Items that are neither folders nor CAD print definitions are skipped.
            MicroStation.Print.ICadPrintDefinition printSetMembCPD = printSetMemb as MicroStation.Print.ICadPrintDefinition;
            if (null == printSetMembCPD)
                continue;

            // create a single link "PrintDefinition" type
            ILinkTreeLeaf tempLink = designLinksManager.CreateLink (DesignLinks.LINK_TYPEKEY_PrintDefinition);
            IPrintDefinitionLink printLink = tempLink.GetLink () as IPrintDefinitionLink;

            // The link is added to the branch before its settings are filled in, and a failed add
            // skips the item.
            if (0 != linkSet.AddChild (tempLink, -1))
                continue;

            if (null == printLink)
                continue;

            printLink.PrintSetMonikerString = printSetUfs;
            printLink.PrintDefinition = printSetMembCPD;
            // The name is recorded only after it is applied, so the next duplicate gets the next
            // suffix.
            tempName = _createUniqueName (printSetMembCPD.Name, usedNames);
            tempLink.SetName (tempName);
            usedNames.Add (tempName);
            }
        }

    /// <summary>
    /// Performs a recursive search for a print definition in the given print set items.
    /// </summary>
    internal static MicroStation.Print.IPrintDefinition _findPrintDefinitionForGuid (MicroStation.Print.IPrintSetItems items, string guid)
        {
        // Returns null at once for missing items or a null or empty guid.
        if (null == items || null == guid || "" == guid)
            return null;

        // Searches depth first: a folder's contents are searched fully before the items after it.
        foreach (var item in items)
            {
            MicroStation.Print.IPrintDefinition result;
            MicroStation.Print.IFolder folder = (item as MicroStation.Print.IFolder);

            if (null != folder)
                {
                result = _findPrintDefinitionForGuid (folder.Items, guid);
                if (null != result)
                    return result;
                continue;
                }

            // Compares against Guid.ToString(), which gives the lowercase hyphenated form without
            // braces, using case-sensitive ==, so the guid argument must be in that form. A
            // matching key on an item that is not an IPrintDefinition returns null and ends the
            // search.
            System.Guid nextGuid = item.Key;
            if (guid == nextGuid.ToString ())
                return item as MicroStation.Print.IPrintDefinition;
            }

        return null;
        }
    #endregion

    #region _bstr_t
    /// <summary>
    /// Copies the data pointer from source into bstr and adds a reference, so both slots share one
    /// data block; whatever bstr held before is overwritten without a release.
    /// </summary>
    internal static unsafe _bstr_t* _bstrAssign (_bstr_t* bstr, _bstr_t* source)
        {
        *(int*)bstr = *(int*)source;
        _bstrAddRef (bstr);
        return bstr;
        }

    internal static unsafe _bstr_t* _bstrConstruct (_bstr_t* bstr, sbyte* s)
        {
        _bstr_t.Data_t* data;
        // Allocates a 12-byte block and passes it to auy. The success flag lets the finally block
        // delete the block only when auy throws; otherwise the returned pointer is stored in the
        // slot.
        _bstr_t.Data_t* allocated = (_bstr_t.Data_t*)@new (12u);
        bool success = false;
        try
            {
            data = (null != allocated) ? auy (allocated, s) : null;
            success = true;
            }
        finally
            {
            if (!success)
                delete ((void*)allocated);// in case an exception was thrown
            }

        *(int*)bstr = (int)data;
        // A null result, from a failed allocation or from auy, raises the COM error after the slot
        // has already been set to null.
        if (null == data)
            _com_issue_error (unchecked ((int)0x8007000E)); // E_OUTOFMEMORY

        return bstr;
        }

    /// <summary>
    /// Builds the slot the same way from a wide string.
    /// </summary>
    internal static unsafe _bstr_t* _bstrConstruct (_bstr_t* bstr, char* s)
        {
        _bstr_t.Data_t* data;
        _bstr_t.Data_t* allocated = (_bstr_t.Data_t*)@new (12u);
        bool success = false;
        try
            {
            data = (null != allocated) ? auy (allocated, s) : null;
            success = true;
            }
        finally
            {
            if (!success)
                delete ((void*)allocated);// in case an exception was thrown
            }

        *(int*)bstr = (int)data;
        if (null == data)
            _com_issue_error (unchecked ((int)0x8007000E)); // E_OUTOFMEMORY

        return bstr;
        }

    /// <summary>
    /// Builds the slot the same way, passing the copy flag through to auy.
    /// </summary>
    internal static unsafe _bstr_t* _bstrConstruct (_bstr_t* bstr, char* source, bool fCopy)
        {
        _bstr_t.Data_t* data;
        _bstr_t.Data_t* allocated = (_bstr_t.Data_t*)@new (12u);
        bool success = false;
        try
            {
            data = (null != allocated) ? auy (allocated, source, fCopy) : null;
            success = true;
            }
        finally
            {
            if (!success)
                delete ((void*)allocated);// in case an exception was thrown
            }

        *(int*)bstr = (int)data;
        if (null == data)
            _com_issue_error (unchecked ((int)0x8007000E)); // E_OUTOFMEMORY

        return bstr;
        }

    internal static unsafe void _bstrDestruct (_bstr_t* bstr)
        {
        // Destruction is just a release, which also zeroes the slot.
        _bstrRelease (bstr);
        }

    internal static unsafe void _bstrAddRef (_bstr_t* bstr)
        {
        // Reads the data pointer from the slot as a 32-bit value. An empty slot is left alone;
        // otherwise the counter at offset 8 of the data block is incremented atomically.
        uint data = (uint)*(int*)bstr;
        if (0u != data)
            InterlockedIncrement (data + 8u);
        }

    internal static unsafe void _bstrRelease (_bstr_t* bstr)
        {
        // Ignores an empty slot; otherwise it passes the data to auz and zeroes the slot, so a
        // second release on the same slot does nothing.
        uint data = (uint)*(int*)bstr;
        if (0u != data)
            {
            auz (data);
            *(int*)bstr = 0;
            }
        }
    #endregion
    }
