/*
 * Exposes managed DesignLinks objects (events, logs, tree specs, trees, nodes, branches, leaves,
 * links and typed links) to native callers through static functions that take a wrapper pointer
 * named self. Each function steps a fixed number of bytes from self, hands that address to a
 * helper that yields the managed object, and forwards the call to it. Incoming char* and
 * Bentley.WString* arguments become managed strings, and outgoing strings go to bab together with
 * the caller's buffer and numChars. Functions that return a new wrapper call @new for a fixed
 * size, return null if that gives null, run a construct helper, and in a finally block call delete
 * only if that helper did not return. Each wrapper kind keeps one offset throughout: +4 for
 * events, logs, specs, lists, arrays and trees; -8 for nodes, target specs and links; -16 for file
 * and folder links; and +16 for branches, leaves and the other typed links.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.DesignLinks;
using Bentley.DesignLinks.Native;
using Native = Bentley.DesignLinks.Native;

internal partial class Module1
{
    internal unsafe static int NodeChangeEventGetLinkPath(INodeChangeEventImpl* self, char* buffer, int numChars)
    {
        // The event object is reached through bpp at self + 4. A null link path returns 32768 and
        // never calls bab, so the caller's buffer is left as it was. Otherwise the path goes to
        // bab and the result is 0.
        string linkPath = bpp((di*)((byte*)self + 4)).GetLinkPath();
        if (null == linkPath)
            return 32768;
        bab(buffer, numChars, linkPath);
        return 0;
    }

    internal unsafe static int NodeChangeEventArrayGetCount(INodeChangeEventArrayImpl* self)
    {
        // Count is read from the managed array on every call and is not cached here, so it matches
        // whatever GetEntry sees at that moment.
        return bpt((dj*)((byte*)self + 4)).Count;
    }

    internal unsafe static INodeChangeEventRef* NodeChangeEventArrayGetEntry(INodeChangeEventArrayImpl* self, int iEntry)
    {
        // An 8-byte wrapper is requested first. A null pointer from @new ends the call with null
        // before GetEntry runs.
        INodeChangeEventImpl* entry = (INodeChangeEventImpl*)@new(8u);
        if (entry == null)
            return null;
        // constructed becomes true only after bcd returns. GetEntry is evaluated as bcd's argument
        // after the allocation, so if either GetEntry or bcd throws, the finally block passes
        // entry to delete and the exception still propagates. On success the wrapper is returned
        // and not deleted here.
        bool constructed = false;
        try
        {
            INodeChangeEventImpl* result = bcd(entry, bpt((dj*)((byte*)self + 4)).GetEntry(iEntry));
            constructed = true;
            return (INodeChangeEventRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(entry);
        }
    }

    internal unsafe static Native.ChangeType TreeChangeEventGetChangeType(ITreeChangeEventImpl* self)
    {
        // The managed value is cast directly to the Native enum, so the two enums must keep the
        // same underlying values. The action-type and action-progress getters below depend on the
        // same rule.
        return (Native.ChangeType)bpx((dk*)((byte*)self + 4)).GetChangeType();
    }

    internal unsafe static Native.ActionType TreeChangeEventGetActionType(ITreeChangeEventImpl* self)
    {
        return (Native.ActionType)bpx((dk*)((byte*)self + 4)).GetActionType();
    }

    internal unsafe static Native.ActionProgress TreeChangeEventGetActionProgress(ITreeChangeEventImpl* self)
    {
        return (Native.ActionProgress)bpx((dk*)((byte*)self + 4)).GetActionProgress();
    }

    internal unsafe static ILinkTreeSpecRef* TreeChangeEventGetTreeSpec(ITreeChangeEventImpl* self)
    {
        // This uses the same allocate, construct, delete-on-throw pattern as
        // NodeChangeEventArrayGetEntry. GetTreeSpec runs after @new, so if it throws, spec is
        // freed as well.
        ILinkTreeSpecImpl* spec = (ILinkTreeSpecImpl*)@new(8u);
        if (spec == null)
            return null;
        bool constructed = false;
        try
        {
            ILinkTreeSpecImpl* result = bcz(spec, bpx((dk*)((byte*)self + 4)).GetTreeSpec());
            constructed = true;
            return (ILinkTreeSpecRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(spec);
        }
    }

    internal unsafe static Native.FollowState LinkFollowEventGetFollowState(ILinkFollowEventImpl* self)
    {
        // This is another direct enum cast, so FollowState values must match on both sides.
        return (Native.FollowState)bqf((dl*)((byte*)self + 4)).GetFollowState();
    }

    internal unsafe static int LinkFollowEventGetLinkPath(ILinkFollowEventImpl* self, char* buffer, int numChars)
    {
        // This follows the same contract as NodeChangeEventGetLinkPath: 32768 and no write for a
        // null path, 0 after bab.
        string linkPath = bqf((dl*)((byte*)self + 4)).GetLinkPath();
        if (null == linkPath)
            return 32768;
        bab(buffer, numChars, linkPath);
        return 0;
    }

    internal unsafe static ILinkRef* LinkFollowEventGetLink(ILinkFollowEventImpl* self)
    {
        // GetLink's result goes directly to bag. Unlike LinkGetTreeNode, this method makes no null
        // test of its own.
        return bag(bqf((dl*)((byte*)self + 4)).GetLink());
    }

    internal unsafe static void LinkFollowLogGetErrorString(ILinkFollowLogImpl* self, char* buffer, int numChars)
    {
        // The log getters return nothing, so the caller gets no status. The error string is passed
        // to bab exactly as GetErrorString returns it.
        bab(buffer, numChars, bqb((gt*)((byte*)self + 4)).GetErrorString());
    }

    internal unsafe static void LinkFollowLogSetErrorString(ILinkFollowLogImpl* self, char* text)
    {
        // text is read as a null-terminated UTF-16 string by the string(char*) constructor, so the
        // caller must terminate it.
        bqb((gt*)((byte*)self + 4)).SetErrorString(new string(text));
    }

    internal unsafe static void LinkFollowLogGetLogString(ILinkFollowLogImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bqb((gt*)((byte*)self + 4)).GetLogString());
    }

    internal unsafe static void LinkFollowLogAppendToLogString(ILinkFollowLogImpl* self, char* text)
    {
        // Each call converts its text afresh and forwards it. No text is kept on this side between
        // calls.
        bqb((gt*)((byte*)self + 4)).AppendToLogString(new string(text));
    }

    internal unsafe static XLinkTreeKey LinkTreeSpecGetTypeKey(ILinkTreeSpecImpl* self)
    {
        // The managed key is cast to XLinkTreeKey, which must share its underlying values.
        return (XLinkTreeKey)bon((gp*)((byte*)self + 4)).GetTypeKey();
    }

    internal unsafe static void LinkTreeSpecGetTreeName(ILinkTreeSpecImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bon((gp*)((byte*)self + 4)).GetTreeName());
    }

    internal unsafe static void LinkTreeSpecGetFilePath(ILinkTreeSpecImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bon((gp*)((byte*)self + 4)).GetFilePath());
    }

    internal unsafe static void LinkTreeSpecGetModelName(ILinkTreeSpecImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bon((gp*)((byte*)self + 4)).GetModelName());
    }

    internal unsafe static ulong LinkTreeSpecGetElementID(ILinkTreeSpecImpl* self)
    {
        // The element ID passes through as a ulong with no conversion.
        return bon((gp*)((byte*)self + 4)).GetElementID();
    }

    internal unsafe static int LinkTreeSpecListGetCount(ILinkTreeSpecListImpl* self)
    {
        // This uses the same bmi helper and +4 offset that LinkTargetAncestryGetCount uses for the
        // ancestry wrapper.
        return bmi((gb*)((byte*)self + 4)).Count;
    }

    internal unsafe static ILinkTreeSpecRef* LinkTreeSpecListGetEntry(ILinkTreeSpecListImpl* self, int index)
    {
        // The entry is tested with as, so an index holding null or a non-ILinkTreeSpec object
        // returns null. This happens before any allocation, so nothing needs freeing on that path.
        ILinkTreeSpec treeSpec = bmi((gb*)((byte*)self + 4))[index] as ILinkTreeSpec;
        if (null == treeSpec)
            return null;
        // Allocation comes only after the type check, so an 8-byte wrapper is created only for a
        // real spec.
        ILinkTreeSpecImpl* spec = (ILinkTreeSpecImpl*)@new(8u);
        if (spec == null)
            return null;
        bool constructed = false;
        try
        {
            ILinkTreeSpecImpl* result = bcz(spec, treeSpec);
            constructed = true;
            return (ILinkTreeSpecRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(spec);
        }
    }

    /// <summary>
    /// searchProxyTrees is marshalled as a one-byte bool (U1), matching a native one-byte bool
    /// rather than a four-byte one.
    /// </summary>
    internal unsafe static ILinkTreeNodeRef* LinkTreeFindNode(ILinkTreeImpl* self, char* path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
    {
        string nodePath = new string(path);
        // The node found by FindNode, whatever it is, goes directly to bai. Only LinkGetTreeNode
        // tests for null before calling bai.
        return bai(bos((gq*)((byte*)self + 4)).FindNode(nodePath, searchProxyTrees));
    }

    internal unsafe static void LinkTreeGetOwningFile(ILinkTreeImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bos((gq*)((byte*)self + 4)).GetOwningFile());
    }

    internal unsafe static void LinkTreeGetOwningModel(ILinkTreeImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bos((gq*)((byte*)self + 4)).GetOwningModel());
    }

    internal unsafe static ulong LinkTreeGetOwningElement(ILinkTreeImpl* self)
    {
        // The owning element ID is returned unchanged as a ulong.
        return bos((gq*)((byte*)self + 4)).GetOwningElement();
    }

    internal unsafe static ILinkTreeSpecRef* LinkTreeGetTreeSpec(ILinkTreeImpl* self)
    {
        // This follows the same pattern as TreeChangeEventGetTreeSpec. Here GetTreeSpec is reached
        // through bos at self + 4.
        ILinkTreeSpecImpl* spec = (ILinkTreeSpecImpl*)@new(8u);
        if (spec == null)
            return null;
        bool constructed = false;
        try
        {
            ILinkTreeSpecImpl* result = bcz(spec, bos((gq*)((byte*)self + 4)).GetTreeSpec());
            constructed = true;
            return (ILinkTreeSpecRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(spec);
        }
    }

    internal unsafe static void LinkTreeDumpDiagnostics(ILinkTreeImpl* self, ILinkTreeNodeArrayRef* selectedNodes, [MarshalAs(UnmanagedType.U1)] bool verbose)
    {
        // selectedNodes is optional. A null pointer sends null to DumpDiagnostics, and otherwise
        // the array is read at selectedNodes + 4 through bpk.
        ILinkTreeNodeArray nodes = null;
        if (null != selectedNodes)
            nodes = bpk((dh*)((byte*)selectedNodes + 4));
        bos((gq*)((byte*)self + 4)).DumpDiagnostics(nodes, verbose);
    }

    internal unsafe static int LinkTreeNodeArrayGetCount(ILinkTreeNodeArrayImpl* self)
    {
        return bpl((dh*)((byte*)self + 4)).Count;
    }

    internal unsafe static ILinkTreeRef* LinkTreeNodeGetTree(ILinkTreeNodeImpl* self)
    {
        // The node lives at self - 8. GetTree runs before @new, so if it throws, nothing has been
        // allocated yet.
        ILinkTree tree = box((dg*)((byte*)self - 8)).GetTree();
        ILinkTreeImpl* treeImpl = (ILinkTreeImpl*)@new(8u);
        if (treeImpl == null)
            return null;
        bool constructed = false;
        try
        {
            // bdm wraps the tree. If it throws, treeImpl is deleted in the finally block.
            // Otherwise the new wrapper belongs to the caller.
            ILinkTreeImpl* result = bdm(treeImpl, tree);
            constructed = true;
            return (ILinkTreeRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(treeImpl);
        }
    }

    internal unsafe static void LinkTreeNodeGetPathName(ILinkTreeNodeImpl* self, char* buffer, int numChars)
    {
        // Every node getter uses the same box helper at self - 8 and returns its string through
        // bab without checking it.
        bab(buffer, numChars, box((dg*)((byte*)self - 8)).GetPathName());
    }

    internal unsafe static void LinkTreeNodeGetHybridPathName(ILinkTreeNodeImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, box((dg*)((byte*)self - 8)).GetHybridPathName());
    }

    internal unsafe static void LinkTreeNodeGetName(ILinkTreeNodeImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, box((dg*)((byte*)self - 8)).GetName());
    }

    internal unsafe static int LinkTreeNodeSetName(ILinkTreeNodeImpl* self, char* name)
    {
        string nodeName = new string(name);
        // SetName's int result is returned unchanged. This layer adds no status codes of its own.
        return box((dg*)((byte*)self - 8)).SetName(nodeName);
    }

    internal unsafe static ILinkTreeNodeRef* LinkTreeNodeGetNextSibling(ILinkTreeNodeImpl* self)
    {
        return bai(box((dg*)((byte*)self - 8)).GetNextSibling());
    }

    internal unsafe static int LinkTreeNodeGetUserDataCount(ILinkTreeNodeImpl* self, uint* pAppID, uint* pSubID)
    {
        // pAppID and pSubID pass through as raw pointers. This layer neither reads nor checks
        // them.
        return box((dg*)((byte*)self - 8)).GetUserDataCount(pAppID, pSubID);
    }

    internal unsafe static IUserDataRef* LinkTreeNodeGetUserData(ILinkTreeNodeImpl* self, uint* pAppID, uint* pSubID, int index)
    {
        // index is cast from int to uint without a range check, so -1 reaches GetUserData as
        // 4294967295.
        return bah(box((dg*)((byte*)self - 8)).GetUserData(pAppID, pSubID, (uint)index));
    }

    internal unsafe static int LinkTreeBranchGetChildCount(ILinkTreeBranchImpl* self)
    {
        // Branch wrappers reach their managed object through bpc at self + 16. Every branch method
        // below uses the same offset.
        return bpc((gr*)((byte*)self + 16)).GetChildCount();
    }

    internal unsafe static ILinkTreeNodeRef* LinkTreeBranchGetChild(ILinkTreeBranchImpl* self, int iChild)
    {
        // The child returned for iChild goes directly to bai. No bounds check is made here.
        return bai(bpc((gr*)((byte*)self + 16)).GetChild(iChild));
    }

    internal unsafe static ILinkTreeNodeRef* LinkTreeBranchFindChildNode(ILinkTreeBranchImpl* self, char* path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
    {
        string nodePath = new string(path);
        // The path is converted before the call, and searchProxyTrees is passed on as received.
        return bai(bpc((gr*)((byte*)self + 16)).FindChildNode(nodePath, searchProxyTrees));
    }

    internal unsafe static int LinkTreeBranchFindChildIndex(ILinkTreeBranchImpl* self, char* name)
    {
        string childName = new string(name);
        // The index FindChildIndex returns, including any value it uses for a missing name, passes
        // through unchanged.
        return bpc((gr*)((byte*)self + 16)).FindChildIndex(childName);
    }

    internal unsafe static int LinkTreeBranchDropChild(ILinkTreeBranchImpl* self, int iChild)
    {
        // DropChild's int result is returned unchanged.
        return bpc((gr*)((byte*)self + 16)).DropChild(iChild);
    }

    internal unsafe static void LinkTreeBranchGetUniqueChildName(ILinkTreeBranchImpl* self, char* name, int numChars, char* nameRoot)
    {
        // nameRoot is optional. A null pointer sends a null root to GetUniqueChildName, and the
        // result goes to bab either way.
        string root = null;
        if (null != nameRoot)
            root = new string(nameRoot);
        bab(name, numChars, bpc((gr*)((byte*)self + 16)).GetUniqueChildName(root));
    }

    internal unsafe static ILinkSetRef* LinkTreeBranchGetLinkSet(ILinkTreeBranchImpl* self)
    {
        // The managed link set goes directly to baf.
        return baf(bpc((gr*)((byte*)self + 16)).GetLinkSet());
    }

    internal unsafe static ILinkTreeBranchRef* LinkTreeBranchDeepCopy(ILinkTreeBranchImpl* self, ILinkTreeSpecRef* spec)
    {
        // A null spec returns null before any managed work. The spec is read at spec + 4 through
        // bom, a different helper from the bon used when a spec wrapper is self.
        if (null == spec)
            return null;
        ILinkTreeSpec treeSpec = bom((gp*)((byte*)spec + 4));
        // DeepCopy runs before allocation. A null copy returns null with nothing allocated or
        // freed.
        ILinkTreeBranch copy = bpc((gr*)((byte*)self + 16)).DeepCopy(treeSpec);
        if (null == copy)
            return null;
        // This wrapper asks @new for 28 bytes instead of the 8 used for the other wrappers here.
        // beu receives the copy and the literal 1.
        ILinkTreeBranchImpl* branch = (ILinkTreeBranchImpl*)@new(28u);
        if (branch == null)
            return null;
        bool constructed = false;
        try
        {
            // As in the other builders, delete runs only if beu throws. The returned branch
            // belongs to the caller.
            ILinkTreeBranchImpl* result = beu(branch, copy, 1);
            constructed = true;
            return (ILinkTreeBranchRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(branch);
        }
    }

    internal unsafe static ILinkRef* LinkTreeLeafGetLink(ILinkTreeLeafImpl* self)
    {
        // Leaf wrappers use bpg at self + 16. The link goes to bag without a null test.
        return bag(bpg((gs*)((byte*)self + 16)).GetLink());
    }

    internal unsafe static void LinkTargetSpecGetAncestryKey(ILinkTargetSpecImpl* self, char* key, int numChars)
    {
        // Target-spec wrappers use bme at self - 8, the same negative offset as links.
        bab(key, numChars, bme((ga*)((byte*)self - 8)).GetAncestryKey());
    }

    internal unsafe static void LinkTargetSpecGetTypeString(ILinkTargetSpecImpl* self, char* type, int numChars)
    {
        bab(type, numChars, bme((ga*)((byte*)self - 8)).GetTypeString());
    }

    internal unsafe static void LinkTargetSpecGetNameString(ILinkTargetSpecImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bme((ga*)((byte*)self - 8)).GetNameString());
    }

    internal unsafe static void LinkTargetSpecGetLocationString(ILinkTargetSpecImpl* self, char* location, int numChars)
    {
        bab(location, numChars, bme((ga*)((byte*)self - 8)).GetLocationString());
    }

    internal unsafe static void LinkGetShortDescription(ILinkImpl* self, char* descr, int numChars)
    {
        // Link wrappers reach their managed object through bmn at self - 8.
        bab(descr, numChars, bmn((gc*)((byte*)self - 8)).GetShortDescription());
    }

    /// <summary>
    /// The bool result is marshalled as a single byte (U1).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool LinkIsTargetValid(ILinkImpl* self)
    {
        return bmn((gc*)((byte*)self - 8)).IsTargetValid();
    }

    internal unsafe static ILinkTargetAncestryRef* LinkGetTargetAncestry(ILinkImpl* self)
    {
        // A null ancestry list returns null before any allocation.
        ArrayList ancestry = bmn((gc*)((byte*)self - 8)).GetTargetAncestry();
        if (null == ancestry)
            return null;
        ILinkTargetAncestryImpl* ancestryImpl = (ILinkTargetAncestryImpl*)@new(8u);
        if (ancestryImpl == null)
            return null;
        bool constructed = false;
        try
        {
            // bgn wraps the ArrayList. LinkTargetAncestryGetCount later reads its Count through
            // bmi at +4 of this wrapper.
            ILinkTargetAncestryImpl* result = bgn(ancestryImpl, ancestry);
            constructed = true;
            return (ILinkTargetAncestryRef*)result;
        }
        finally
        {
            if (!constructed)
                delete(ancestryImpl);
        }
    }

    internal unsafe static ILinkTreeNodeRef* LinkGetTreeNode(ILinkImpl* self)
    {
        // Unlike the other node-returning methods, this one tests the node for null and returns
        // null without calling bai.
        ILinkTreeNode treeNode = bmn((gc*)((byte*)self - 8)).GetTreeNode();
        if (null == treeNode)
            return null;
        return bai(treeNode);
    }

    internal unsafe static int LinkTargetAncestryGetCount(ILinkTargetAncestryImpl* self)
    {
        // The count is read live from the ArrayList each time.
        return bmi((gb*)((byte*)self + 4)).Count;
    }

    internal unsafe static void FileLinkSetPath(IFileLinkImpl* self, char* path)
    {
        string filePath = new string(path);
        // File and folder links sit 16 bytes before self, unlike the other typed links, which sit
        // 16 bytes after it.
        bmr((gd*)((byte*)self - 16)).SetPath(filePath);
    }

    internal unsafe static void FileLinkGetPath(IFileLinkImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bmr((gd*)((byte*)self - 16)).GetPath());
    }

    internal unsafe static void FileLinkSetMonikerString(IFileLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bmr((gd*)((byte*)self - 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void FileLinkGetMonikerString(IFileLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bmr((gd*)((byte*)self - 16)).GetMonikerString());
    }

    internal unsafe static void FolderLinkSetPath(IFolderLinkImpl* self, char* path)
    {
        string folderPath = new string(path);
        // The folder link uses bmv at self - 16 and mirrors the four file-link methods above.
        bmv((ge*)((byte*)self - 16)).SetPath(folderPath);
    }

    internal unsafe static void FolderLinkGetPath(IFolderLinkImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bmv((ge*)((byte*)self - 16)).GetPath());
    }

    internal unsafe static void FolderLinkSetMonikerString(IFolderLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bmv((ge*)((byte*)self - 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void FolderLinkGetMonikerString(IFolderLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bmv((ge*)((byte*)self - 16)).GetMonikerString());
    }

    internal unsafe static void ModelLinkSetModelName(IModelLinkImpl* self, char* name)
    {
        string modelName = new string(name);
        // Model link wrappers use bmz at self + 16.
        bmz((gf*)((byte*)self + 16)).SetModelName(modelName);
    }

    internal unsafe static void ModelLinkGetModelName(IModelLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bmz((gf*)((byte*)self + 16)).GetModelName());
    }

    internal unsafe static int ModelLinkGetModelType(IModelLinkImpl* self)
    {
        // The model type is returned as a plain int, not as an enum cast.
        return bmz((gf*)((byte*)self + 16)).GetModelType();
    }

    internal unsafe static void ModelLinkSetPath(IModelLinkImpl* self, char* path)
    {
        string modelPath = new string(path);
        bmz((gf*)((byte*)self + 16)).SetPath(modelPath);
    }

    internal unsafe static void ModelLinkGetPath(IModelLinkImpl* self, char* path, int numChars)
    {
        bab(path, numChars, bmz((gf*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void ModelLinkSetMonikerString(IModelLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bmz((gf*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void ModelLinkGetMonikerString(IModelLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bmz((gf*)((byte*)self + 16)).GetMonikerString());
    }

    internal unsafe static void RegionLinkSetTarget(IRegionLinkImpl* self, XRegionType regionType, char* targetName, char* subTypeFilter)
    {
        // targetName must be a valid null-terminated string. subTypeFilter may be null, in which
        // case filter stays null.
        string target = new string(targetName);
        string filter;
        if (null != subTypeFilter)
            filter = new string(subTypeFilter);
        else
            filter = null;
        // The address is computed once and reused for both calls, so both operate on the same
        // managed region link.
        gg* regionLink = (gg*)((byte*)self + 16);
        // SetTarget and SetLinkSubTypeFilter run as two separate calls in that order. If SetTarget
        // throws, the filter is not set.
        bnd(regionLink).SetTarget((RegionType)regionType, target);
        bnd(regionLink).SetLinkSubTypeFilter(filter);
    }

    internal unsafe static XRegionType RegionLinkGetTargetType(IRegionLinkImpl* self)
    {
        // The managed RegionType is cast back to XRegionType, so the two enums must keep matching
        // values.
        return (XRegionType)bnd((gg*)((byte*)self + 16)).GetTargetType();
    }

    internal unsafe static void RegionLinkGetTargetName(IRegionLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bnd((gg*)((byte*)self + 16)).GetTargetName());
    }

    internal unsafe static void RegionLinkSetModelName(IRegionLinkImpl* self, char* name)
    {
        string modelName = new string(name);
        bnd((gg*)((byte*)self + 16)).SetModelName(modelName);
    }

    internal unsafe static void RegionLinkGetModelName(IRegionLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bnd((gg*)((byte*)self + 16)).GetModelName());
    }

    internal unsafe static int RegionLinkGetModelType(IRegionLinkImpl* self)
    {
        // This mirrors ModelLinkGetModelType: an int passed through unchanged.
        return bnd((gg*)((byte*)self + 16)).GetModelType();
    }

    internal unsafe static void RegionLinkSetPath(IRegionLinkImpl* self, char* path)
    {
        string regionPath = new string(path);
        bnd((gg*)((byte*)self + 16)).SetPath(regionPath);
    }

    internal unsafe static void RegionLinkGetPath(IRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnd((gg*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void RegionLinkSetMonikerString(IRegionLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bnd((gg*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void RegionLinkGetMonikerString(IRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnd((gg*)((byte*)self + 16)).GetMonikerString());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WordRegionLinkSetTarget(IWordRegionLinkImpl* self, XWordRegionType regionType, char* targetName, int match)
    {
        string target = new string(targetName);
        // match is forwarded unchanged, and SetTarget's bool result returns to the caller as one
        // byte.
        return bnh((gh*)((byte*)self + 16)).SetTarget((WordRegionType)regionType, target, match);
    }

    internal unsafe static XWordRegionType WordRegionLinkGetTargetType(IWordRegionLinkImpl* self)
    {
        // Word region links use bnh at self + 16, and their target type is cast to
        // XWordRegionType.
        return (XWordRegionType)bnh((gh*)((byte*)self + 16)).GetTargetType();
    }

    internal unsafe static void WordRegionLinkGetTargetName(IWordRegionLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bnh((gh*)((byte*)self + 16)).GetTargetName());
    }

    internal unsafe static void WordRegionLinkGetStyle(IWordRegionLinkImpl* self, char* name, int numChars)
    {
        // The style string is passed to bab just as GetStyle returns it.
        bab(name, numChars, bnh((gh*)((byte*)self + 16)).GetStyle());
    }

    internal unsafe static void WordRegionLinkSetPath(IWordRegionLinkImpl* self, char* path)
    {
        string documentPath = new string(path);
        bnh((gh*)((byte*)self + 16)).SetPath(documentPath);
    }

    internal unsafe static void WordRegionLinkGetPath(IWordRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnh((gh*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void WordRegionLinkSetMonikerString(IWordRegionLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bnh((gh*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void WordRegionLinkGetMonikerString(IWordRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnh((gh*)((byte*)self + 16)).GetMonikerString());
    }

    internal unsafe static void ExcelSheetLinkSetSheetName(IExcelSheetLinkImpl* self, char* name)
    {
        string sheetName = new string(name);
        // Excel sheet links use bnl at self + 16. The remaining methods follow the path and
        // moniker pattern of the other typed links.
        bnl((gi*)((byte*)self + 16)).SetSheetName(sheetName);
    }

    internal unsafe static void ExcelSheetLinkGetSheetName(IExcelSheetLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bnl((gi*)((byte*)self + 16)).GetSheetName());
    }

    internal unsafe static void ExcelSheetLinkSetPath(IExcelSheetLinkImpl* self, char* path)
    {
        string workbookPath = new string(path);
        bnl((gi*)((byte*)self + 16)).SetPath(workbookPath);
    }

    internal unsafe static void ExcelSheetLinkGetPath(IExcelSheetLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnl((gi*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void ExcelSheetLinkSetMonikerString(IExcelSheetLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bnl((gi*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void ExcelSheetLinkGetMonikerString(IExcelSheetLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnl((gi*)((byte*)self + 16)).GetMonikerString());
    }

    internal unsafe static XPDFRegionType PdfRegionLinkGetTargetType(IPDFRegionLinkImpl* self)
    {
        // PDF region links use bnp at self + 16, with the target type cast to XPDFRegionType.
        return (XPDFRegionType)bnp((gj*)((byte*)self + 16)).GetTargetType();
    }

    internal unsafe static void PdfRegionLinkGetTargetName(IPDFRegionLinkImpl* self, char* name, int numChars)
    {
        bab(name, numChars, bnp((gj*)((byte*)self + 16)).GetTargetName());
    }

    internal unsafe static void PdfRegionLinkSetPath(IPDFRegionLinkImpl* self, char* path)
    {
        string documentPath = new string(path);
        bnp((gj*)((byte*)self + 16)).SetPath(documentPath);
    }

    internal unsafe static void PdfRegionLinkGetPath(IPDFRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnp((gj*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void PdfRegionLinkSetMonikerString(IPDFRegionLinkImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bnp((gj*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void PdfRegionLinkGetMonikerString(IPDFRegionLinkImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnp((gj*)((byte*)self + 16)).GetMonikerString());
    }

    internal unsafe static void UrlLinkGetAddress(IURLLinkImpl* self, char* path, int numChars)
    {
        // URL links use bnt at self + 16.
        bab(path, numChars, bnt((gk*)((byte*)self + 16)).GetAddress());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool UrlLinkSetAddress(IURLLinkImpl* self, char* path)
    {
        string address = new string(path);
        // SetAddress reports its result as a bool, returned as one byte, unlike the void path
        // setters of the other link types.
        return bnt((gk*)((byte*)self + 16)).SetAddress(address);
    }

    internal unsafe static void LinkLinkSetSetLinkSetPath(ILinkLinkSetImpl* self, Bentley.WString* linksetPath)
    {
        // These setters take a Bentley.WString* instead of a char*. The pointer is cast to std.y*,
        // passed through bvy, and the result is copied into a new managed string assigned to the
        // property.
        bnw((gl*)((byte*)self + 16)).LinkSetPath = new string(bvy((std.y*)linksetPath));
    }

    internal unsafe static void LinkLinkSetSetLinkSetName(ILinkLinkSetImpl* self, Bentley.WString* linksetName)
    {
        bnw((gl*)((byte*)self + 16)).LinkSetName = new string(bvy((std.y*)linksetName));
    }

    internal unsafe static void LinkLinkSetSetPath(ILinkLinkSetImpl* self, char* path)
    {
        string linkSetPath = new string(path);
        // The char*-based path setter uses bnw at self + 16, the same as the WString property
        // setters above.
        bnw((gl*)((byte*)self + 16)).SetPath(linkSetPath);
    }

    internal unsafe static void LinkLinkSetGetPath(ILinkLinkSetImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnw((gl*)((byte*)self + 16)).GetPath());
    }

    internal unsafe static void LinkLinkSetSetMonikerString(ILinkLinkSetImpl* self, char* moniker)
    {
        string monikerString = new string(moniker);
        bnw((gl*)((byte*)self + 16)).SetMonikerString(monikerString);
    }

    internal unsafe static void LinkLinkSetGetMonikerString(ILinkLinkSetImpl* self, char* buffer, int numChars)
    {
        bab(buffer, numChars, bnw((gl*)((byte*)self + 16)).GetMonikerString());
    }

    internal unsafe static void ConfigurationVariableLinkSetName(IConfigurationVariableLinkImpl* self, Bentley.WString* name)
    {
        // Configuration-variable links use bnz at self + 16, and Name is assigned as a property,
        // not through a setter method.
        bnz((gm*)((byte*)self + 16)).Name = new string(bvy((std.y*)name));
    }

    internal unsafe static void ConfigurationVariableLinkSetFilterString(IConfigurationVariableLinkImpl* self, Bentley.WString* filterString)
    {
        bnz((gm*)((byte*)self + 16)).FilterString = new string(bvy((std.y*)filterString));
    }

    internal unsafe static void ConfigurationVariableLinkInitialize(IConfigurationVariableLinkImpl* self, Bentley.WString* configVar, Bentley.WString* filter)
    {
        // Both WString arguments are converted left to right before Initialize is called. If
        // converting either one throws, Initialize does not run.
        bnz((gm*)((byte*)self + 16)).Initialize(new string(bvy((std.y*)configVar)), new string(bvy((std.y*)filter)));
    }
}
