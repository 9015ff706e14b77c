/*
 * Wraps native link and link-tree objects in managed classes that hold raw native pointers and
 * forward each call to a NativeMethods entry point, converting enums, integers and status codes on
 * the way back. Tree nodes find their native node lazily: either the pointer is handed in
 * directly, or it is fetched on first use from a 16-byte native handle that the base constructor
 * allocates and PostDispose frees. InitFromTreeSpecAndLinkPath holds the one piece of real logic.
 * It splits a delimited string into a file, a title, a tree key and an optional node path, builds
 * a tree spec, reads the tree, and returns either its root or a found node. The static
 * DgnLinkManager methods shown unwrap their managed arguments to native pointers before calling
 * native code, and copy native status values into StatusInt. Disposing calls go to PreDispose and
 * non-disposing calls go to PostDispose, and derived classes chain to the base inside a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{ 
internal sealed partial class WordHeadingLink : DgnPlatformNET.DgnLink
    {
    /// <summary>
    /// Returns null only when managed is null and allowNull is true. A caller that passes false
    /// must supply a non-null object, because the field read on managed is not guarded.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.WordHeadingLink* GetNativeWordHeadingLinkP(WordHeadingLink managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return (Bentley.DgnPlatform.WordHeadingLink*)managed.m_native;
        }

    /// <summary>
    /// The native link pointer goes to the DgnLink base, and this class later reads it back as
    /// m_native and through GetNativeP.
    /// </summary>
    internal unsafe WordHeadingLink(Bentley.DgnPlatform.NativeLink* native) : base(native)
        {
        }

    /// <summary>
    /// Empty hook that the Dispose override runs on the disposing path before it chains to the
    /// base.
    /// </summary>
    private void PreDispose ()
        {
        }
    
    /// <summary>
    /// Empty hook that the Dispose override runs on the non-disposing path before it chains to the
    /// base.
    /// </summary>
    private void PostDispose ()
        {
        }
    
    
    /// <summary>
    /// Each call wraps the native result in a new DgnFileLink, so two calls return two distinct
    /// managed objects.
    /// </summary>
    public unsafe DgnFileLink GetFileLink ()
        {
        
            var   __unmanagedReturn = NativeMethods.WordHeadingLink_GetFileLink((Bentley.DgnPlatform.WordHeadingLink*)this.GetNativeP());
            return new DgnFileLink (__unmanagedReturn);
        }
    
    /// <summary>
    /// branch must be non-null. Its native node is resolved through GetNativeDgnLinkTreeNodeP,
    /// which may fetch and cache it from the branch's owner handle at this point.
    /// </summary>
    public unsafe void SetBranch (DgnLinkTreeBranch branch )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeBranch*   __unmanaged_branch = (Bentley.DgnPlatform.DgnLinkTreeBranch*)branch.GetNativeDgnLinkTreeNodeP();
            NativeMethods.WordHeadingLink_SetBranch((Bentley.DgnPlatform.WordHeadingLink*)this.GetNativeP(), __unmanaged_branch);
        }
    
    /// <summary>
    /// The native value is cast straight to WordRegionType with no range check, so an unknown
    /// native value becomes an unnamed enum value.
    /// </summary>
    public unsafe WordRegionType GetTargetType ()
        {
        
            var   __unmanagedReturn = NativeMethods.WordHeadingLink_GetTargetType((Bentley.DgnPlatform.WordHeadingLink*)this.GetNativeP());
            return (WordRegionType) __unmanagedReturn;
        }
    
    /// <summary>
    /// The getter queries native code on each read. The unchecked cast wraps any out-of-range
    /// native value instead of throwing OverflowException.
    /// </summary>
    public unsafe Int32 Match
        {
        get
            {
            
                var   __unmanagedReturn = NativeMethods.WordHeadingLink_GetMatch((Bentley.DgnPlatform.WordHeadingLink*)this.GetNativeP());
                return unchecked((Int32)__unmanagedReturn);
            }
        }

    /// <summary>
    /// The base Dispose runs in a finally block, so the base releases its state even if the local
    /// hook throws. The disposing flag picks PreDispose or PostDispose.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected sealed override void Dispose(System.Boolean A_0)
        {
        if (A_0)
            {
            try
                {
                
                // PreDispose
                this.PreDispose();
                
                }
            finally{
    
                base.Dispose(true);
    
            }
            }
        else
            {
            try
                {
                
                // PostDispose
                this.PostDispose();
                
                }
            finally{
    
                base.Dispose(false);
    
            }
            }
        }
        }
internal sealed partial class WordBookmarkLink : DgnPlatformNET.DgnLink
    {
    /// <summary>
    /// Same null rule as the heading-link accessor. A null object is accepted only with allowNull
    /// true, and the result is the base m_native pointer cast to the bookmark type.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.WordBookmarkLink* GetNativeWordBookmarkLinkP(WordBookmarkLink managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return (Bentley.DgnPlatform.WordBookmarkLink*)managed.m_native;
        }

    /// <summary>
    /// Hands the native pointer to the DgnLink base, which owns it from then on.
    /// </summary>
    internal unsafe WordBookmarkLink(Bentley.DgnPlatform.NativeLink* native) : base(native)
        {
        }

    private void PreDispose ()
        {
        }
    
    private void PostDispose ()
        {
        }
    
    
    /// <summary>
    /// Builds a fresh DgnFileLink around the native result on every call.
    /// </summary>
    public unsafe DgnFileLink GetFileLink ()
        {
        
            var   __unmanagedReturn = NativeMethods.WordBookmarkLink_GetFileLink((Bentley.DgnPlatform.WordBookmarkLink*)this.GetNativeP());
            return new DgnFileLink (__unmanagedReturn);
        }
    
    /// <summary>
    /// This is an unchecked enum conversion of the native target type.
    /// </summary>
    public unsafe WordRegionType GetTargetType ()
        {
        
            var   __unmanagedReturn = NativeMethods.WordBookmarkLink_GetTargetType((Bentley.DgnPlatform.WordBookmarkLink*)this.GetNativeP());
            return (WordRegionType) __unmanagedReturn;
        }
    
    /// <summary>
    /// The value is read from native code on each access and narrowed with unchecked, so it wraps
    /// instead of throwing.
    /// </summary>
    public unsafe Int32 Match
        {
        get
            {
            
                var   __unmanagedReturn = NativeMethods.WordBookmarkLink_GetMatch((Bentley.DgnPlatform.WordBookmarkLink*)this.GetNativeP());
                return unchecked((Int32)__unmanagedReturn);
            }
        }

    /// <summary>
    /// The hook runs first, then base.Dispose in a finally block, so the base cleanup is reached
    /// even when the hook fails.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected sealed override void Dispose(System.Boolean A_0)
        {
        if (A_0)
            {
            try
                {
                
                // PreDispose
                this.PreDispose();
                
                }
            finally{
    
                base.Dispose(true);
    
            }
            }
        else
            {
            try
                {
                
                // PostDispose
                this.PostDispose();
                
                }
            finally{
    
                base.Dispose(false);
    
            }
            }
        }
        }
/// <summary>
/// Base managed tree node. It holds either a direct native node pointer or a temporary native owner
/// handle, and the node is fetched from that handle the first time it is needed.
/// </summary>
public class DgnLinkTreeNode : System.IDisposable
    {
    /// <summary>
    /// On the first call with no cached node, it asks the owner handle for its node and stores the
    /// result in m_nativeNode. Later calls return the cached pointer without calling native code
    /// again.
    /// </summary>
    internal virtual unsafe Bentley.DgnPlatform.DgnLinkTreeNode* GetNativeDgnLinkTreeNodeP()
        {
        if (this.m_nativeNode == null)
            {
            m_nativeNode = NativeMethods.NativeTreeNodeHandle_GetNode((Bentley.DgnPlatform.NativeTreeNodeHandle*)m_tempNativeOwner);
            }
        return m_nativeNode;
        }

    /// <summary>
    /// This is the 16-byte native block created by the handle constructor. PostDispose frees it and
    /// sets the field back to null.
    /// </summary>
    private protected unsafe Bentley.DgnPlatform.ITempObjectOwner* m_tempNativeOwner;
    /// <summary>
    /// Cached native node. It is set directly by the pointer constructor, or filled lazily by
    /// GetNativeDgnLinkTreeNodeP.
    /// </summary>
    private protected unsafe Bentley.DgnPlatform.DgnLinkTreeNode* m_nativeNode;
    /// <summary>
    /// Makes PreDispose release the owner block once, even if Dispose is called repeatedly.
    /// </summary>
    private protected bool m_isDisposed;
    /// <summary>
    /// Leaves both pointers null for derived classes that set them up themselves.
    /// </summary>
    protected DgnLinkTreeNode()
        {
        }

    /// <summary>
    /// Allocates a 16-byte block, constructs a NativeTreeNodeHandle in it from the handle that
    /// native refers to, and stores the result as the owner. The cached node is cleared so that
    /// first access goes through the owner.
    /// </summary>
    internal unsafe DgnLinkTreeNode(Bentley.DgnPlatform.NativeTreeNodeHandle* native)
        {
    // This size must match the 16 bytes passed to delete both in the finally block below and in
    // PostDispose.
    var tempNativeOwner = (Bentley.DgnPlatform.NativeTreeNodeHandle*)NativeMethods.@new(16ul);
    // The flag is set only after the native construct call returns. If that call throws, the flag
    // stays false and the finally block frees the raw block.
    bool callSuperDispose = false;
    Bentley.DgnPlatform.NativeTreeNodeHandle* __unmanagedReturn;
    try
        {
        if (tempNativeOwner != null)
            {
            __unmanagedReturn = NativeMethods.NativeTreeNodeHandle_Construct(tempNativeOwner, NativeMethods.NativeTreeNodeHandle_Get(native));
            callSuperDispose = true;
            }
        else
            {
            // When allocation returned null, the owner is stored as null and nothing needs to be
            // freed.
            __unmanagedReturn = null;
            callSuperDispose = true;
            }
        }
    finally
        {
        // The raw block is deleted here only when construction was interrupted before either
        // branch set the flag.
        if (!callSuperDispose)
            {
            NativeMethods.delete((void*)tempNativeOwner, 16ul);
            }
        }
    // Stored under the ITempObjectOwner type. The lazy getters cast it back to the concrete handle
    // type before asking it for the node.
    this.m_tempNativeOwner = (Bentley.DgnPlatform.ITempObjectOwner*)__unmanagedReturn;
    this.m_nativeNode = null;
    }

    /// <summary>
    /// Uses the given node pointer as is. No owner block is allocated, so m_tempNativeOwner stays
    /// null.
    /// </summary>
    internal unsafe DgnLinkTreeNode(Bentley.DgnPlatform.DgnLinkTreeNode* native)
        {
        m_nativeNode = native;
        }

    /// <summary>
    /// The first disposing call frees the owner block through PostDispose and sets the flag. Later
    /// calls do nothing.
    /// </summary>
    private void PreDispose()
        {
        if (!m_isDisposed)
            {
            PostDispose();
            m_isDisposed = true;
            }
        }
    
    /// <summary>
    /// Also runs directly on the non-disposing path of Dispose, where no flag is checked.
    /// </summary>
    private unsafe void PostDispose()
        {
        // The size passed here matches the 16 bytes the constructor allocated.
        NativeMethods.delete((void*)m_tempNativeOwner, 16ul);
        // Clearing the field means any later call passes null instead of the address that was just
        // freed.
        m_tempNativeOwner = null;
        }
    
    /// <summary>
    /// Example: "plan.dgn,Project,1" splits into three fields (file, title, key 1) and returns the
    /// tree root. "plan.dgn,Project,1;Links" has a fourth field, so the method returns the node
    /// found at path "Links". Any field count other than exactly four, including five or more,
    /// returns the root.
    /// </summary>
    public static DgnLinkTreeNode InitFromTreeSpecAndLinkPath(string linkpath)
        {
        // A null or empty string returns null before any splitting.
        if (string.IsNullOrEmpty(linkpath))
            return null;

        // Both ',' and ';' separate fields, and empty fields are dropped. For example "a,,b;c"
        // yields the three fields a, b, c, so doubled separators shift later fields left instead
        // of leaving gaps.
        string[] ids = linkpath.Split(",;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // At least the file, title and key fields are required, otherwise the method returns null.
        if (ids.Length < 3)
            return null;

        string nodeReference = ids[0];

        string title = ids[1];

        // The moniker is built from the first field alone, with a null second argument. A null
        // moniker ends the lookup with null.
        var docMoniker = DgnDocumentMoniker.CreateFromFileName(nodeReference, null);
        if (null == docMoniker)
            {
            return null;
            }

        uint typeKeyId;
        // The key must parse as an unsigned integer from 1 to 4. For example "0", "5", "-1" and
        // "x" all return null.
        if ((false == UInt32.TryParse(ids[2], out typeKeyId)) || (0 == typeKeyId) || (4 < typeKeyId))
            {
            return null;
            }

        /// create tree spec
        var treeSpec = DgnLinkManager.CreateTreeSpec(title, docMoniker, (DgnLinkTreeKey)typeKeyId);
        if (null == treeSpec)
            {
            return null;
            }

        /// create and populate tree from tree spec
        var tree = DgnLinkManager.ReadLinkTree(treeSpec, false);
        if (null == tree)
            {
            return null;
            }

        /// return root to compare against
        if (4 != ids.Length)
            {
            return tree.GetRoot();
            }
        else /// find specific node hyperlink in the tree
            {
            string myPath = ids[3];
            // The path is searched with true as the second argument. When nothing matches, the
            // method returns null instead of the root.
            var node = tree.FindNode(myPath, true);
            if (null == node)
                {
                return null;
                }
            else
                {
                return node;
                }
            }
        
        }

    /// <summary>
    /// Returns null when no native node can be resolved. Otherwise it converts the native owning
    /// tree to its managed wrapper.
    /// </summary>
    internal unsafe DgnLinkTree GetTree()
        {
        var native = GetNativeDgnLinkTreeNodeP();
        if (null == native)
            {
            return null;
            }
        else
            {
            return Convert.DgnLinkTreeToManaged(NativeMethods.DgnLinkTreeNode_GetTree((Bentley.DgnPlatform.DgnLinkTreeNode*)native));
            }
        }

    /// <summary>
    /// The converted parent is cast explicitly to DgnLinkTreeBranch. A null result passes through
    /// the cast, but a non-branch object would raise InvalidCastException.
    /// </summary>
    internal unsafe DgnLinkTreeBranch GetParent()
        {
        var native = GetNativeDgnLinkTreeNodeP();
        if (null == native)
            {
            return null;
            }
        else
            {
            return (DgnLinkTreeBranch)Convert.DgnLinkTreeNodeToManaged((Bentley.DgnPlatform.DgnLinkTreeNode*)NativeMethods.DgnLinkTreeNode_GetParent((Bentley.DgnPlatform.DgnLinkTreeNode*)native));
            }
        }

    /// <summary>
    /// When no native node is available, the node is reported as dirty (true) rather than clean.
    /// </summary>
    internal unsafe bool IsDirty()
        {
        var native = GetNativeDgnLinkTreeNodeP();
        if (null == native)
            {
            return true;
            }
        else
            {
            return NativeMethods.DgnLinkTreeNode_IsDirty((Bentley.DgnPlatform.DgnLinkTreeNode*)native);
            }
        }

    /// <summary>
    /// The getter's pointer is passed straight to native code, and the native id is narrowed to
    /// int.
    /// </summary>
    internal unsafe int GetNodeId()
        {
        return (int)NativeMethods.DgnLinkTreeNode_GetNodeId((Bentley.DgnPlatform.DgnLinkTreeNode*)this.GetNativeDgnLinkTreeNodeP());
        }

    /// <summary>
    /// A disposing call goes through the guarded PreDispose, so the block is freed once. A
    /// non-disposing call runs PostDispose directly.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(System.Boolean A_0)
        {
        if (A_0)
            {
            this.PreDispose();
            }
        else
            {  
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    /// <summary>
    /// After the explicit dispose, tells the GC not to run a finalizer for this object.
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
internal sealed partial class DgnLinkTreeLeaf : DgnPlatformNET.DgnLinkTreeNode
    {
    /// <summary>
    /// Fetches the node from the owner handle through the leaf-native accessor on first use, then
    /// caches it in m_nativeNode.
    /// </summary>
    internal override sealed unsafe Bentley.DgnPlatform.DgnLinkTreeNode* GetNativeDgnLinkTreeNodeP()
        {
        if (this.m_nativeNode == null)
            {
            m_nativeNode = (Bentley.DgnPlatform.DgnLinkTreeNode*)NativeMethods.DgnLinkTreeLeafNative_GetNode((Bentley.DgnPlatform.DgnLinkTreeLeafNative*)m_tempNativeOwner);
            }
        return m_nativeNode;
        }

    /// <summary>
    /// Empty hook called before the base Dispose on the disposing path.
    /// </summary>
    private void PreDispose ()
        {
        }
    
    /// <summary>
    /// Empty hook called before the base Dispose on the non-disposing path.
    /// </summary>
    private void PostDispose ()
        {
        }
    
    
    /// <summary>
    /// Returns null in two cases: when there is no native node, and when the native leaf has no
    /// link. Otherwise the link is converted to its managed type.
    /// </summary>
    public unsafe DgnLink GetLink ()
        {
        
            var native = GetNativeDgnLinkTreeNodeP();
            if (null == native)
                {
                return null;
                }
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeLeaf_GetLink((Bentley.DgnPlatform.DgnLinkTreeLeaf*)native);
            if (null == __unmanagedReturn)
                {
                return null;
                }
            return Convert.DgnLinkToManaged (__unmanagedReturn);
        }
    
    /// <summary>
    /// Reports false when no native node can be resolved.
    /// </summary>
    public unsafe bool GetValidFlag ()
        {
        
            var native = GetNativeDgnLinkTreeNodeP();
            if (null == native)
                {
                return false;
                }
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeLeaf_GetValidFlag((Bentley.DgnPlatform.DgnLinkTreeLeaf*)native);
            return __unmanagedReturn;
        }
    
    /// <summary>
    /// Does nothing when no native node can be resolved, so the flag change is silently dropped.
    /// </summary>
    public unsafe void SetValidFlag (Boolean val )
        {
        
            var native = GetNativeDgnLinkTreeNodeP();
            if (null != native)
                {
                NativeMethods.DgnLinkTreeLeaf_SetValidFlag((Bentley.DgnPlatform.DgnLinkTreeLeaf*)native, val);
                }
        }
    
    /// <summary>
    /// Returns -1 as the "no node" value. Otherwise the native number is narrowed to int with
    /// unchecked.
    /// </summary>
    public unsafe Int32 GetSequenceNumber ()
        {
        
            var native = GetNativeDgnLinkTreeNodeP();
            if (null == native)
                {
                return -1;
                }
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeLeaf_GetSequenceNumber((Bentley.DgnPlatform.DgnLinkTreeLeaf*)native);
            return unchecked((Int32)__unmanagedReturn);
        }

    /// <summary>
    /// The base Dispose runs in a finally block, so the owner block held by the base is freed even
    /// if the leaf hook throws.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected sealed override void Dispose(System.Boolean A_0)
        {
        if (A_0)
            {
            try
                {
                
                // PreDispose
                this.PreDispose();
                
                }
            finally{
    
                base.Dispose(true);
    
            }
            }
        else
            {
            try
                {
                
                // PostDispose
                this.PostDispose();
                
                }
            finally{
    
                base.Dispose(false);
    
            }
            }
        }
        }
internal sealed partial class DgnLinkTreeBranch : DgnPlatformNET.DgnLinkTreeNode
    {
    /// <summary>
    /// Resolves the node from the owner handle on first call and caches it, the same way the leaf
    /// does.
    /// </summary>
    internal override sealed unsafe Bentley.DgnPlatform.DgnLinkTreeNode* GetNativeDgnLinkTreeNodeP()
        {
        if (this.m_nativeNode == null)
            {
            m_nativeNode = (Bentley.DgnPlatform.DgnLinkTreeNode*)NativeMethods.DgnLinkTreeLeafNative_GetNode((Bentley.DgnPlatform.DgnLinkTreeLeafNative*)m_tempNativeOwner);
            }
        return m_nativeNode;
        }

    /// <summary>
    /// Empty hook, called before the base Dispose on the disposing path.
    /// </summary>
    private void PreDispose ()
        {
        }
    
    /// <summary>
    /// Empty hook, called before the base Dispose on the non-disposing path.
    /// </summary>
    private void PostDispose ()
        {
        }
    
    
    /// <summary>
    /// newNode must be non-null. index is widened to UInt64 with unchecked, so -1 becomes
    /// 18446744073709551615. The native result is cast to DgnLinkAddChildStatus.
    /// </summary>
    public unsafe DgnLinkAddChildStatus AddChild (DgnLinkTreeNode newNode, int index )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeNode*   __unmanaged_newNode = (Bentley.DgnPlatform.DgnLinkTreeNode*)newNode.GetNativeDgnLinkTreeNodeP();
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeBranch_AddChild((Bentley.DgnPlatform.DgnLinkTreeBranch*)this.GetNativeDgnLinkTreeNodeP(), __unmanaged_newNode, unchecked((System.UInt64)index));
            return (DgnLinkAddChildStatus) __unmanagedReturn;
        }
    
    /// <summary>
    /// The native count is narrowed to int with unchecked, so a value above Int32.MaxValue would
    /// wrap to a negative number.
    /// </summary>
    public unsafe int GetChildCount ()
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeBranch_GetChildCount((Bentley.DgnPlatform.DgnLinkTreeBranch*)this.GetNativeDgnLinkTreeNodeP());
            return unchecked((Int32)__unmanagedReturn);
        }
    
    /// <summary>
    /// The index is converted to UInt64 the same way AddChild converts it. The native result goes
    /// to the converter with no null check here.
    /// </summary>
    public unsafe DgnLinkTreeNode GetChild (int iChild )
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeBranch_GetChild((Bentley.DgnPlatform.DgnLinkTreeBranch*)this.GetNativeDgnLinkTreeNodeP(), unchecked((System.UInt64)iChild));
            return Convert.DgnLinkTreeNodeToManaged (__unmanagedReturn);
        }
    
    /// <summary>
    /// The index is converted unchecked to UInt64, so a negative index becomes a very large
    /// unsigned value before it reaches native code.
    /// </summary>
    public unsafe StatusInt DropChild (int iChild )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeBranch* native = (Bentley.DgnPlatform.DgnLinkTreeBranch*)this.GetNativeDgnLinkTreeNodeP();
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeBranch_DropChild(native, unchecked((System.UInt64)iChild));
            // The native status code is copied into the m_status field of a new StatusInt.
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// Converts the native link set of this branch into its managed form on each call.
    /// </summary>
    public unsafe DgnLinkSet GetLinkSet ()
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeBranch_GetLinkSet((Bentley.DgnPlatform.DgnLinkTreeBranch*)this.GetNativeDgnLinkTreeNodeP());
            return Convert.DgnLinkSetToManaged (__unmanagedReturn);
        }

    /// <summary>
    /// Runs the local hook, then chains to the base Dispose in a finally block on both paths.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected sealed override void Dispose(System.Boolean A_0)
        {
        if (A_0)
            {
            try
                {
                
                // PreDispose
                this.PreDispose();
                
                }
            finally{
    
                base.Dispose(true);
    
            }
            }
        else
            {
            try
                {
                
                // PostDispose
                this.PostDispose();
                
                }
            finally{
    
                base.Dispose(false);
    
            }
            }
        }
        }
internal sealed partial class DgnLinkTreeSpec : System.IDisposable
    {
    /// <summary>
    /// Returns m_native, or null only for a null object when allowNull is true. With allowNull
    /// false the object must be non-null.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DgnLinkTreeSpec* GetNativeDgnLinkTreeSpecP(DgnLinkTreeSpec managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    /// <summary>
    /// Every method of this class passes this pointer to native code without a null check.
    /// </summary>
    private unsafe Bentley.DgnPlatform.DgnLinkTreeSpec* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;
    public unsafe DgnLinkTreeKey GetTypeKey ()
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeSpec_GetTypeKey(this.m_native);
            return (DgnLinkTreeKey) __unmanagedReturn;
        }
    
    /// <summary>
    /// otherSpec must be non-null. Both native specs go to the native comparison, and its integer
    /// result is narrowed to int with unchecked.
    /// </summary>
    public unsafe int Compare (DgnLinkTreeSpec otherSpec )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeSpec*   __unmanaged_otherSpec = otherSpec.m_native;
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeSpec_Compare(this.m_native, __unmanaged_otherSpec);
            return unchecked((Int32)__unmanagedReturn);
        }
    
    /// <summary>
    /// Starts from a default ElementId and fills only its m_elementId field from the native value.
    /// </summary>
    public unsafe ElementId GetElementId ()
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTreeSpec_GetElementId(this.m_native);
            ElementId ___retVal = default(ElementId);
            ___retVal.m_elementId = __unmanagedReturn;
            return ___retVal;
        }

    /// <summary>
    /// A disposing call takes PreDispose, and any other call takes PostDispose.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    /// <summary>
    /// Runs the disposing path, then tells the GC not to run a finalizer for this object.
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
internal sealed partial class DgnLinkTree : System.IDisposable
    {
    /// <summary>
    /// Returns m_native, or null for a null object when allowNull is true.
    /// DgnLinkManager.WriteLinkTree passes false, so it needs a non-null tree.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DgnLinkTree* GetNativeDgnLinkTreeP(DgnLinkTree managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkTree* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;
    /// <summary>
    /// Returns null when this wrapper has no native tree. Otherwise it converts the native root and
    /// casts it to DgnLinkTreeBranch.
    /// </summary>
    public unsafe DgnLinkTreeBranch GetRoot ()
        {
        
            var native = this.m_native;
            DgnLinkTreeBranch   __retVal;
            if (null != native)
            {
            
            var   __unmanagedReturn = NativeMethods.DgnLinkTree_GetRoot(native);
            __retVal = (DgnLinkTreeBranch)Convert.DgnLinkTreeNodeToManaged ((Bentley.DgnPlatform.DgnLinkTreeNode*)__unmanagedReturn);
            
            }
            else
            {
            __retVal = null;
            }
            return __retVal;
        }
    
    /// <summary>
    /// nodeId is converted unchecked to UInt32, so -1 becomes 4294967295. A null native result
    /// comes back as null instead of going through the converter.
    /// </summary>
    public unsafe DgnLinkTreeNode FindNodeById (int nodeId )
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTree_FindNodeById(this.m_native, unchecked((System.UInt32)nodeId));
            DgnLinkTreeNode ___retVal;
            if (null != __unmanagedReturn)
                ___retVal = Convert.DgnLinkTreeNodeToManaged (__unmanagedReturn);
            else
                ___retVal = null;
            return ___retVal;
        }
    
    /// <summary>
    /// The native tree id is narrowed to int with unchecked.
    /// </summary>
    public unsafe int GetTreeId ()
        {
        
            var   __unmanagedReturn = NativeMethods.DgnLinkTree_GetTreeId(this.m_native);
            return unchecked((Int32)__unmanagedReturn);
        }

    /// <summary>
    /// The disposing flag picks PreDispose or PostDispose.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    /// <summary>
    /// Runs the disposing path, then tells the GC not to run a finalizer for this object.
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
/// <summary>
/// Holds a native validation-center pointer supplied by the caller. Disposing only sets
/// m_isDisposed and does not release the native object.
/// </summary>
internal sealed class DgnLinkValidationCenter : System.IDisposable
    {
    /// <summary>
    /// Gives DgnLinkManager.ValidateLinkTarget the native pointer. With allowNull false, the object
    /// must be non-null.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DgnLinkValidationCenter* GetNativDgnLinkValidationCenterP(DgnLinkValidationCenter managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkValidationCenter* m_native;
    private bool m_isDisposed;
    /// <summary>
    /// The wrapper stores the peer pointer without copying or taking ownership of it.
    /// </summary>
    internal unsafe DgnLinkValidationCenter(Bentley.DgnPlatform.DgnLinkValidationCenter* peer)
        {
        m_native = peer;
        }

    /// <summary>
    /// Sets the disposed flag the first time it runs. Later runs change nothing.
    /// </summary>
    private void PreDispose ()
        {
        if (!this.m_isDisposed)
        {
        this.m_isDisposed = true;
        }
        }
    
    private void PostDispose ()
        {
        }
    
    /// <summary>
    /// The disposing path sets the flag, and the other path calls an empty hook.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
/// <summary>
/// Read-only view of a native tree-change event. Each property reads from the native event every
/// time it is accessed.
/// </summary>
internal sealed class DgnLinkTreeChangeEvent : System.IDisposable
    {
    internal static unsafe Bentley.DgnPlatform.DgnLinkTreeChangeEvent* GetNativDgnLinkTreeChangeEventP(DgnLinkTreeChangeEvent managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkTreeChangeEvent* m_native;
    private bool m_isDisposed;
    /// <summary>
    /// Stores the peer pointer without taking ownership, and nothing here releases it.
    /// </summary>
    internal unsafe DgnLinkTreeChangeEvent(Bentley.DgnPlatform.DgnLinkTreeChangeEvent* peer)
        {
        m_native = peer;
        }

    private void PostDispose ()
        {
        }
    
    private void PreDispose ()
        {
        if (!this.m_isDisposed)
        {
        this.m_isDisposed = true;
        }
        }
    
    public unsafe DgnLinkChangeType ChangeType
        {
        get
            {
            
                var   __unmanagedReturn = NativeMethods.DgnLinkTreeChangeEvent_GetChangeType(this.m_native);
                return (DgnLinkChangeType) __unmanagedReturn;
            }
        }
    
    public unsafe DgnLinkTreeSpec TreeSpec
        {
        get
            {
            
                // Converts the native tree spec to a managed DgnLinkTreeSpec on every read.
                var   __unmanagedReturn = NativeMethods.DgnLinkTreeChangeEvent_GetTreeSpec(this.m_native);
                return Convert.DgnLinkTreeSpecToManaged (__unmanagedReturn);
            }
        }
    
    public unsafe DgnLinkActionProgress ActionProgress
        {
        get
            {
            
                // The native progress value is cast to DgnLinkActionProgress with no range check.
                var   __unmanagedReturn = NativeMethods.DgnLinkTreeChangeEvent_GetActionProgress(this.m_native);
                return (DgnLinkActionProgress) __unmanagedReturn;
            }
        }

    /// <summary>
    /// Dispose only changes the flag or calls an empty hook, so the native event is left alone.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
/// <summary>
/// Abstract handler. Subclasses implement OnNodeChange, which receives the tree spec, the tree as
/// it was before the change, the action type and a list of node events. Registration passes this
/// handler's native peer to DgnLinkManager.
/// </summary>
internal abstract class DgnLinkNodeChangeHandler : System.IDisposable
    {
    public abstract void OnNodeChange(DgnLinkTreeSpec treeSpec, DgnLinkTree preChange, DgnLinkActionType actionType, NodeChangeEventArray nodeEvents);
    
    /// <summary>
    /// Returns the native peer that DgnLinkManager registers and unregisters. With allowNull false,
    /// the handler must be non-null.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DgnLinkNodeChangeHandler* GetNativDgnLinkNodeChangeHandlerP(DgnLinkNodeChangeHandler managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkNodeChangeHandler* m_native;
    private bool m_isDisposed;
    /// <summary>
    /// Stores the peer pointer as given. Dispose does not release it.
    /// </summary>
    internal unsafe DgnLinkNodeChangeHandler(Bentley.DgnPlatform.DgnLinkNodeChangeHandler* peer)
        {
        m_native = peer;
        }

    private void PostDispose ()
        {
        }
    
    private void PreDispose ()
        {
        if (!this.m_isDisposed)
        {
        this.m_isDisposed = true;
        }
        }
    
    /// <summary>
    /// Virtual so that subclasses can extend cleanup. The base only sets a flag or calls an empty
    /// hook.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
/// <summary>
/// Non-abstract handler wrapper that carries a native peer pointer, which DgnLinkManager adds to or
/// removes from native code.
/// </summary>
internal class DgnLinkTreeChangeHandler : System.IDisposable
    {
    internal static unsafe Bentley.DgnPlatform.DgnLinkTreeChangeHandler* GetNativDgnLinkTreeChangeHandlerP(DgnLinkTreeChangeHandler managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkTreeChangeHandler* m_native;
    private bool m_isDisposed;
    /// <summary>
    /// Stores the peer pointer as given, and nothing in this class frees it.
    /// </summary>
    internal unsafe DgnLinkTreeChangeHandler(Bentley.DgnPlatform.DgnLinkTreeChangeHandler* peer)
        {
        m_native = peer;
        }

    private void PostDispose ()
        {
        }
    
    private void PreDispose ()
        {
        if (!this.m_isDisposed)
        {
        this.m_isDisposed = true;
        }
        }
    
    /// <summary>
    /// Virtual disposal hook. Here it only marks the object disposed or calls an empty hook.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
/// <summary>
/// Read-only view of a single native node-change event. Its ChangeType is read from native code on
/// each access.
/// </summary>
internal sealed class DgnLinkNodeChangeEvent : System.IDisposable
    {
    internal static unsafe Bentley.DgnPlatform.DgnLinkNodeChangeEvent* GetNativDgnLinkNodeChangeEventP(DgnLinkNodeChangeEvent managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    private unsafe Bentley.DgnPlatform.DgnLinkNodeChangeEvent* m_native;
    private bool m_isDisposed;
    /// <summary>
    /// Keeps the peer pointer without taking ownership of it.
    /// </summary>
    internal unsafe DgnLinkNodeChangeEvent(Bentley.DgnPlatform.DgnLinkNodeChangeEvent* peer)
        {
        m_native = peer;
        }

    private void PostDispose ()
        {
        }
    
    private void PreDispose ()
        {
        if (!this.m_isDisposed)
        {
        this.m_isDisposed = true;
        }
        }
    
    public unsafe DgnLinkChangeType ChangeType
        {
        get
            {
            
                // The native change type is cast to DgnLinkChangeType with no range check.
                var   __unmanagedReturn = NativeMethods.DgnLinkNodeChangeEvent_GetChangeType(this.m_native);
                return (DgnLinkChangeType) __unmanagedReturn;
            }
        }

    /// <summary>
    /// The disposing flag picks between setting the flag and calling an empty hook. The native
    /// event is not touched.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(System.Boolean disposing)
        {
        if (disposing)
            {
            
            // PreDispose
            this.PreDispose();
            
            }
        else
            {
            // PostDispose
            this.PostDispose();
            }
        }
    
    #region IDisposable Members
    
    
    public void Dispose()
        {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }
    
    #endregion
    }
internal partial class DgnLinkManager
    {
    /// <summary>
    /// The tree is unwrapped with allowNull false, so a null tree is not accepted. The native
    /// status code is copied into a StatusInt.
    /// </summary>
    public static unsafe StatusInt WriteLinkTree (DgnLinkTree linkTree )
        {
        
            Bentley.DgnPlatform.DgnLinkTree* __unmanaged_linkTree = DgnLinkTree.GetNativeDgnLinkTreeP (linkTree, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_WriteLinkTree(__unmanaged_linkTree);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// treeSpec must be non-null because the accessor is called with allowNull false. The native
    /// status code is returned as a StatusInt.
    /// </summary>
    public static unsafe StatusInt DeleteProjectTree (DgnLinkTreeSpec treeSpec )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeSpec* __unmanaged_treeSpec = DgnLinkTreeSpec.GetNativeDgnLinkTreeSpecP (treeSpec, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_DeleteProjectTree(__unmanaged_treeSpec);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// The link is unwrapped through GetNativeP, and the logger must be non-null. The native bool
    /// is returned as is.
    /// </summary>
    public static unsafe bool ValidateLinkTarget (DgnLink link, DgnLinkValidationCenter logger )
        {
        
            Bentley.DgnPlatform.DgnLink* __unmanaged_link = link.GetNativeP();
            Bentley.DgnPlatform.DgnLinkValidationCenter* __unmanaged_logger = DgnLinkValidationCenter.GetNativDgnLinkValidationCenterP (logger, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_ValidateLinkTarget(__unmanaged_link, __unmanaged_logger);
            return __unmanagedReturn;
        }
    
    /// <summary>
    /// Registers the handler's native peer. The same handler object must be passed to
    /// RemoveNodeChangeHandler so that the same native pointer is removed.
    /// </summary>
    public static unsafe StatusInt AddNodeChangeHandler(DgnLinkNodeChangeHandler nodeChangeHandler)
        {
        
            Bentley.DgnPlatform.DgnLinkNodeChangeHandler* __unmanaged_nodeChangeHandler = DgnLinkNodeChangeHandler.GetNativDgnLinkNodeChangeHandlerP (nodeChangeHandler, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_AddNodeChangeHandler(__unmanaged_nodeChangeHandler);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// Unregisters by native pointer, so this must be the same handler object that was added.
    /// </summary>
    public static unsafe StatusInt RemoveNodeChangeHandler(DgnLinkNodeChangeHandler nodeChangeHandler )
        {
        
            Bentley.DgnPlatform.DgnLinkNodeChangeHandler* __unmanaged_nodeChangeHandler = DgnLinkNodeChangeHandler.GetNativDgnLinkNodeChangeHandlerP (nodeChangeHandler, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_RemoveNodeChangeHandler(__unmanaged_nodeChangeHandler);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// Registers the native peer of the tree-change handler and returns the native status.
    /// </summary>
    public static unsafe StatusInt AddTreeChangeHandler(DgnLinkTreeChangeHandler treeChangeHandler )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeChangeHandler* __unmanaged_treeChangeHandler = DgnLinkTreeChangeHandler.GetNativDgnLinkTreeChangeHandlerP (treeChangeHandler, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_AddTreeChangeHandler(__unmanaged_treeChangeHandler);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    
    /// <summary>
    /// Removes the native peer that the matching AddTreeChangeHandler call registered.
    /// </summary>
    public static unsafe StatusInt RemoveTreeChangeHandler(DgnLinkTreeChangeHandler treeChangeHnadler )
        {
        
            Bentley.DgnPlatform.DgnLinkTreeChangeHandler* __unmanaged_treeChangeHnadler = DgnLinkTreeChangeHandler.GetNativDgnLinkTreeChangeHandlerP (treeChangeHnadler, false);
            var   __unmanagedReturn = NativeMethods.DgnLinkManager_RemoveTreeChangeHandler(__unmanaged_treeChangeHnadler);
            StatusInt _rval_; unsafe { _rval_.m_status =   __unmanagedReturn; }
            return _rval_;
        }
    }
/// <summary>
/// A plain list of node-change events, with no added members. The DefaultMember attribute names
/// Item as its default member, and the list is the event argument of OnNodeChange.
/// </summary>
[System.Reflection.DefaultMember("Item")]
internal class NodeChangeEventArray : System.Collections.Generic.List<DgnLinkNodeChangeEvent>
    {
    }
}
