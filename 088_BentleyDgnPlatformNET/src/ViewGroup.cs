using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
#region ViewGroupEnumerator
namespace Bentley.DgnPlatformNET
{
public partial class ViewGroupEnumerator : System.Collections.Generic.IEnumerator<ViewGroup>
{

    /// <summary>
    /// Native collection being walked; the enumerator holds it but does not free it.
    /// </summary>
    private unsafe Bentley.DgnPlatform.ViewGroupCollection* m_native;

    private DgnFile m_container;

    /// <summary>
    /// False until the first move, so Current is null both before enumeration starts and after
    /// Reset.
    /// </summary>
    private bool m_haveIndex;
    /// <summary>
    /// Native iteration state, an 8-byte block released with OperatorDelete when the enumerator is
    /// disposed or finalized.
    /// </summary>
    unsafe ViewGroupEnumeratorData* m_data;
    private ViewGroup m_current;

    public virtual void Reset()
    {
        // Reset only clears the managed cursor; the native iteration state in m_data is kept.
        m_haveIndex = false;
        m_current = null;
    }

    object System.Collections.IEnumerator.Current
        {
            get
                {
                return m_current;
                }
        }
    public virtual ViewGroup Current
        {
            get
                {
                return m_current;
                }
        }

    unsafe void Finalize_ViewGroupEnumerator()
    {
        // The size passed must match the 8-byte block held in m_data.
        NativeMethods.OperatorDelete ((void*)m_data, 8ul);
    }

    unsafe void ViewGroupEnumerator_Finalize()
    {
        NativeMethods.OperatorDelete ((void*)m_data, 8ul);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // Both the disposing and finalizing paths free the same 8-byte block.
            NativeMethods.OperatorDelete ((void*)m_data, 8ul);
        }
        else
        {
            // Reached only from the finalizer, since Dispose() suppresses finalization after its
            // own call.
            ViewGroupEnumerator_Finalize();
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
        // Prevents the finalizer from freeing m_data a second time after an explicit Dispose.
        System.GC.SuppressFinalize(this);

    }

    ~ViewGroupEnumerator()
    {
        Dispose(false);
    }
}

}
#endregion ViewGroupEnumerator
#region ViewGroupCollection
namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Managed view over a native view-group collection owned by the file; m_container carries that
/// file to each enumerator.
/// </summary>
public class ViewGroupCollection : System.Collections.Generic.IEnumerable<ViewGroup>
{

    private unsafe Bentley.DgnPlatform.ViewGroupCollection* m_native;

    private DgnFile m_container;

    /// <summary>
    /// The peer pointer is borrowed, and nothing in this class frees it.
    /// </summary>
    internal unsafe ViewGroupCollection (Bentley.DgnPlatform.ViewGroupCollection* peer, DgnFile container) { m_native = peer; m_container = container; }

    /// <summary> Save changes made to the ViewGroup(s) in the collection </summary>
    public unsafe ViewGroupStatus SaveChanges()
    {

        ViewGroupStatus retval;
        retval = (ViewGroupStatus)NativeMethods.ViewGroupCollection_SaveChanges (m_native);
        return retval;

    }

    /// <summary> How many ViewGroups are there? </summary>
    public unsafe int Size()
    {

        int retval;
        retval = (int)NativeMethods.ViewGroupCollection_Size (m_native);
        return retval;

    }

    /// <summary> Add a ViewGroup to this collection </summary>
    public unsafe ViewGroupStatus Add(ViewGroup viewGroup)
    {
        // A null viewGroup is passed to the native call as a null pointer rather than throwing
        // here.
        Bentley.DgnPlatform.ViewGroup* viewGroupInternal = ViewGroup.GetNativeViewGroupP (viewGroup, true);

        ViewGroupStatus retval;
        retval = (ViewGroupStatus)NativeMethods.ViewGroupCollection_Add (m_native, viewGroupInternal);
        // Keeps viewGroup alive until the native add has used its pointer.
        System.GC.KeepAlive(viewGroup);
        return retval;

    }

    /// <summary> Delete a ViewGroup from this collection </summary>
    public unsafe ViewGroupStatus Delete(ViewGroup viewGroup)
    {
        // As with Add, a null viewGroup reaches the native delete as a null pointer.
        Bentley.DgnPlatform.ViewGroup* viewGroupInternal = ViewGroup.GetNativeViewGroupP (viewGroup, true);

        ViewGroupStatus retval;
        retval = (ViewGroupStatus)NativeMethods.ViewGroupCollection_Delete (m_native, viewGroupInternal);
        System.GC.KeepAlive(viewGroup);
        return retval;

    }

    /// <summary> Get the active ViewGroup </summary>
    public unsafe ViewGroup GetActive()
    {

        ViewGroup retval;
        retval = Convert.ViewGroupToManaged (NativeMethods.ViewGroupCollection_GetActive (m_native));
        return retval;

    }

    /// <summary> Make a ViewGroup the active one </summary>
    public unsafe ViewGroupStatus MakeActive(ViewGroup newActive, [MarshalAs(UnmanagedType.U1)] bool deferInitialUpdate)
    {
        // A null newActive is forwarded as a null pointer; the returned status reports how the
        // native side handled it.
        Bentley.DgnPlatform.ViewGroup* newActiveInternal = ViewGroup.GetNativeViewGroupP (newActive, true);

        ViewGroupStatus retval;
        // deferInitialUpdate is marshalled as a one-byte bool to match the native signature.
        retval = (ViewGroupStatus)NativeMethods.ViewGroupCollection_MakeActive (m_native, newActiveInternal, deferInitialUpdate);
        System.GC.KeepAlive(newActive);
        return retval;

    }

    /// <summary> Get a view definition (header) from the active ViewGroup's file </summary>
    public unsafe ViewInformation GetActiveViewInformation(int viewNumber)
    {

        ViewInformation retval;
        // viewNumber is cast to uint, so a negative value such as -1 reaches the native side as
        // 4294967295.
        retval = Convert.ActiveViewInfoToManaged (NativeMethods.ViewGroupCollection_GetActiveViewInformation (m_native, (uint)viewNumber), this);
        return retval;

    }

    /// <summary> Get a viewport definition (window) from the active ViewGroup's file </summary>
    public unsafe ViewportInformation GetActiveViewportInformation(int viewNumber)
    {

        ViewportInformation retval;
        // The same cast applies here: negative view numbers become very large unsigned indexes.
        retval = Convert.ActiveViewPortInfoToManaged (NativeMethods.ViewGroupCollection_GetActiveViewportInformation (m_native, (uint)viewNumber), this);
        return retval;

    }

    /// <summary> Get the owning DgnFile </summary>
    public unsafe DgnFile GetDgnFile()
    {

        DgnFile retval;
        retval = Convert.DgnFileToManaged (NativeMethods.ViewGroupCollection_GetDgnFile (m_native));
        return retval;

    }

    public virtual System.Collections.IEnumerator RawGetEnumerator()
    {
        return (GetEnumerator());
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.RawGetEnumerator();
    }

    public virtual unsafe IEnumerator<ViewGroup> GetEnumerator()
    {
        // Each call makes a new enumerator with its own native state, so separate enumerations do
        // not share a cursor.
        return new ViewGroupEnumerator (m_native, m_container);
    }

}

}
#endregion ViewGroupCollection
#region ViewGroupCopyOptions
namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Options for copying a view group; the constructor leaves NewName and NewDescription null.
/// </summary>
public class ViewGroupCopyOptions
{
    /// <summary> Defines what is copied from the source ViewGroup </summary>
    public ViewGroupCopyTypeOption CopyType; //!< How much of the source ViewGroup to copy

    /// <summary> Copy the view clipping? </summary>
    public bool CopyViewClipping; //!< Copy view clipping

    /// <summary> Copy the default and per-view level masks? </summary>
    public bool CopyViewLevels; //!< Copy view and default level masks

    /// <summary> Copy the per-view ACS's? </summary>
    public bool CopyViewACS; //!< Copy view ACS's

    /// <summary> Do not add to the collection (destination ViewGroup). </summary>
    public bool DoNotAddToCollection; //!< Do not add the new ViewGroup to the collection

    /// <summary> Copy the model IDs of each view. </summary>
    public bool CopyModelIds; //!< Copy the model IDs in each view

    /// <summary> New name for destination ViewGroup </summary>
    public string NewName; //!< New name for destination ViewGroup

    /// <summary> New description for destination ViewGroup </summary>
    public string NewDescription; //!< New description for destination ViewGroup

    /// <summary> Constructor </summary>
    public ViewGroupCopyOptions()
    {
        // SourceType keeps the copied group the same kind as its source unless the caller changes
        // it.
        CopyType = ViewGroupCopyTypeOption.SourceType;
        CopyViewClipping = false;
        CopyViewLevels = false;
        CopyViewACS = false;
        CopyModelIds = false;
        DoNotAddToCollection = false;
    }

}


}
#endregion ViewGroupCopyOptions
#region ViewGroup
namespace Bentley.DgnPlatformNET
{
public partial class ViewGroup : System.IDisposable
{

    private unsafe Bentley.DgnPlatform.ViewGroup* m_native;
    /// <summary>
    /// Native marshaller pointer; this class does not set it anywhere.
    /// </summary>
    unsafe ReleaseMarshaller* m_marshaller;

    internal static unsafe Bentley.DgnPlatform.ViewGroup* GetNativeViewGroupP (ViewGroup managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
    {
        // Null is accepted only when allowNull is true; otherwise reading m_native on a null
        // reference throws.
        if ((null == managed) && allowNull)
        {
            return ((Bentley.DgnPlatform.ViewGroup*)0);
        }
        else
        {
            return managed.m_native;
        }
    }

    /// <summary> Get/Set the UI order flag </summary>
    public unsafe uint UIDisplayOrder
        {
            get
                {
                return NativeMethods.ViewGroup_GetUIDisplayOrder (m_native);
                }
            set
                {
                NativeMethods.ViewGroup_SetUIDisplayOrder (m_native, value);
                }
        }

    /// <summary> Get/Set the transient flag </summary>
    public unsafe bool IsTransient
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.ViewGroup_IsTransient (m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.ViewGroup_SetIsTransient (m_native, value);
                }
        }

    /// <summary> Get/Set the default level </summary>
    public unsafe LevelId ActiveLevel
        {
            get
                {
                LevelId retval;
                // LevelId wraps the native uint id, so the value is copied through unchanged in
                // both directions.
                uint nativeRetVal = NativeMethods.ViewGroup_GetActiveLevel (m_native);
                retval = new LevelId();
                retval.m_levelId = nativeRetVal;
                return retval;
                }
            set
                {
                LevelId valueInternal = value;
                NativeMethods.ViewGroup_SetActiveLevel (m_native, valueInternal.m_levelId);
                }
        }

    /// <summary> Get/Set the default color </summary>
    public unsafe uint ActiveColor
        {
            get
                {
                return NativeMethods.ViewGroup_GetActiveColor (m_native);
                }
            set
                {
                NativeMethods.ViewGroup_SetActiveColor (m_native, value);
                }
        }

    /// <summary> Get/Set the default weight </summary>
    public unsafe uint ActiveWeight
        {
            get
                {
                return NativeMethods.ViewGroup_GetActiveWeight (m_native);
                }
            set
                {
                NativeMethods.ViewGroup_SetActiveWeight (m_native, value);
                }
        }

    /// <summary> Get/Set the default style </summary>
    public unsafe int ActiveStyle
        {
            get
                {
                return NativeMethods.ViewGroup_GetActiveStyle (m_native);
                }
            set
                {
                NativeMethods.ViewGroup_SetActiveStyle (m_native, value);
                }
        }

    /// <summary> Get the name </summary>
    public unsafe string Name
        {
            get
                {
                return Convert.WStringToManaged (NativeMethods.ViewGroup_GetName (m_native));
                }
        }

    /// <summary> Get the Description </summary>
    public unsafe string Description
        {
            get
                {
                return Convert.WStringToManaged (NativeMethods.ViewGroup_GetDescription (m_native));
                }
        }

    /// <summary> Get the Id </summary>
    public unsafe ElementId ElementId
        {
            get
                {
                ElementId retval;
                // ElementId is a struct, so assigning its only field is enough to initialise it
                // before it is returned.
                retval.m_elementId = NativeMethods.ViewGroup_GetElementId (m_native);
                return retval;
                }
        }

    /// <summary> Get the DgnFile </summary>
    public unsafe DgnFile GetDgnFile()
    {

        DgnFile retval;
        retval = Convert.DgnFileToManaged (NativeMethods.ViewGroup_GetDgnFile (m_native));
        return retval;

    }

    /// <summary> Get a view definition from the file </summary>
    public unsafe ViewInformation GetViewInformation(int viewNumber)
    {

        ViewInformation retval;
        // viewNumber is cast to uint, so negative numbers wrap to large indexes.
        retval = Convert.ViewInfoToManaged (NativeMethods.ViewGroup_GetViewInformation (m_native, (uint)viewNumber), this);
        return retval;

    }

    /// <summary> Get a viewport definition from the file </summary>
    public unsafe ViewportInformation GetViewportInformation(int viewNumber)
    {

        ViewportInformation retval;
        retval = Convert.ViewPortInfoToManaged (NativeMethods.ViewGroup_GetViewportInformation (m_native, (uint)viewNumber), this);
        return retval;

    }

    /// <summary> Set a view definition </summary>
    public unsafe void SetViewInformation(ViewInformation viewInfo, int viewNumber)
    {
        // allowNull is false, so a null viewInfo throws before the native call is made.
        Bentley.DgnPlatform.ViewInfo* viewInfoInternal = ViewInformation.GetNativeViewInfoP (viewInfo, false);

        NativeMethods.ViewGroup_SetViewInformation (m_native, viewInfoInternal, (uint)viewNumber);
        // Keeps viewInfo alive until the native copy of the view definition is complete.
        System.GC.KeepAlive(viewInfo);

    }

    /// <summary> Set a viewport definition </summary>
    public unsafe void SetViewportInformation(ViewportInformation viewPortInfo, int viewNumber)
    {
        // viewPortInfo is dereferenced directly, so null throws NullReferenceException.
        Bentley.DgnPlatform.ViewPortInfo* viewPortInfoInternal = viewPortInfo.GetNativeP();

        NativeMethods.ViewGroup_SetViewportInformation (m_native, viewPortInfoInternal, (uint)viewNumber);
        System.GC.KeepAlive(viewPortInfo);

    }

    /// <summary> Compare a view to a model </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool MatchesModel(ModelId modelID, [MarshalAs(UnmanagedType.U1)] bool allViewsMatch, int thisViewMatches)
    {
        ModelId modelIDInternal = modelID;

        bool retval;
        retval = NativeMethods.ViewGroup_MatchesModel (m_native, modelIDInternal.m_modelId, allViewsMatch, thisViewMatches);
        return retval;

    }

    /// <summary> In synch the primary attributes of the view with the ViewGroup </summary>
    public unsafe void SynchViewDisplay(int viewNumber, [MarshalAs(UnmanagedType.U1)] bool levelsChanged, [MarshalAs(UnmanagedType.U1)] bool undoable, [MarshalAs(UnmanagedType.U1)] bool synchViewTitle)
    {
        NativeMethods.ViewGroup_SynchViewDisplay (m_native, (uint)viewNumber, levelsChanged, undoable, synchViewTitle);
    }

    /// <summary> Make sure that the effective level mask in the view field and the level mask of supplied dynamic model ref agree </summary>
    public unsafe void EnsureLevelMaskCoverage(DgnModelRef modelRef, [MarshalAs(UnmanagedType.U1)] bool fromExchange)
    {
        // A null modelRef is allowed and is passed on as a null pointer.
        Bentley.DgnPlatform.DgnModelRef* modelRefInternal = DgnModelRef.GetNativeDgnModelRefP(modelRef, true);

        NativeMethods.ViewGroup_EnsureLevelMaskCoverage (m_native, modelRefInternal, fromExchange);
        System.GC.KeepAlive(modelRef);

    }

    /// <summary> Reset all the effective level masks in all views to the current state of the default level mask. Useful for wiping out per-model effective level masks that were not part of the default level mask when a model was attached </summary>
    public unsafe void ResetEffectiveLevelMasks()
    {
        NativeMethods.ViewGroup_ResetEffectiveLevelMasks (m_native);
    }

    /// <summary> Reset all the per-model effective level masks to the current state of the per-model level mask. All child modelrefs also get reset based on the use-default flag </summary>
    public unsafe void ResetEffectiveLevelMasksForModel(DgnModelRef modelRef, [MarshalAs(UnmanagedType.U1)] bool includeChildModelRefs)
    {
        Bentley.DgnPlatform.DgnModelRef* modelRefInternal = DgnModelRef.GetNativeDgnModelRefP(modelRef, true);

        NativeMethods.ViewGroup_ResetEffectiveLevelMasksForModel (m_native, modelRefInternal, includeChildModelRefs);
        System.GC.KeepAlive(modelRef);

    }

    /// <summary> Reset per-model effective level masks for all child modelrefs to the current state of the per-model level mask. </summary>
    public unsafe void ResetEffectiveLevelMasksForChildren(DgnModelRef modelRef)
    {
        Bentley.DgnPlatform.DgnModelRef* modelRefInternal = DgnModelRef.GetNativeDgnModelRefP(modelRef, true);

        NativeMethods.ViewGroup_ResetEffectiveLevelMasksForChildren (m_native, modelRefInternal);
        System.GC.KeepAlive(modelRef);

    }

    /// <summary> Save any changes </summary>
    public unsafe ViewGroupStatus SaveChanges()
    {

        ViewGroupStatus retval;
        retval = (ViewGroupStatus)NativeMethods.ViewGroup_SaveChanges (m_native);
        return retval;

    }

    /// <summary> Write changes to disk in a way that they will not be undone if anything else writes the dgn file before you call SaveChanges. WARNING: You MUST call SaveChanges to synch the version in memory with the version on disk, or inconsistencies will occur. </summary>
    public unsafe ViewGroupStatus WriteImmediatelyToFile()
    {

        // Per the summary, SaveChanges must still follow this call to keep the in-memory and
        // on-disk copies consistent.
        ViewGroupStatus retval;
        retval = (ViewGroupStatus)NativeMethods.ViewGroup_WriteImmediatelyToFile (m_native);
        return retval;

    }

    /// <summary> Get the first document in the DGN file that can be shown in this ViewGroup. The root model is owned by the file, not this ViewGroup. The model is expected to be view independent. </summary>
    public unsafe DgnModel GetFirstRootModel()
    {

        DgnModel retval;
        retval = Convert.DgnModelToManaged (NativeMethods.ViewGroup_GetFirstRootModel (m_native));
        return retval;

    }

    /// <summary> Helper method to get the ViewGroup pointer from a native pointer. </summary>
    public static unsafe ViewGroup GetViewGroup(System.IntPtr nativeViewGroup)
    {

        ViewGroup retval;
        // Wraps a caller-supplied raw pointer; the pointer must point to a live native view group.
        retval = Convert.ViewGroupToManaged ((Bentley.DgnPlatform.ViewGroup*)nativeViewGroup.ToPointer());
        return retval;

    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // The disposing path releases the native peer through ViewGroup_Dispose.
            ViewGroup_Dispose();
        }
        else
        {
            ViewGroup_Finalize();
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
        // Stops the finalizer from releasing the native peer again.
        System.GC.SuppressFinalize(this);

    }

    ~ViewGroup()
    {
        Dispose(false);
    }
}

}
#endregion ViewGroup
#region LevelDefinition
namespace Bentley.DgnPlatformNET
{
/// <summary> Defines fixed values for level color </summary>
public partial class LevelDefinitionColor
{

    private byte[] m_native;

    /// <summary>
    /// Returns the internal array itself, so any change made by the caller alters this object.
    /// </summary>
    internal byte[] GetNative() { return m_native; }

}

public partial class LevelDefinitionLineStyle
{

    private byte[] m_native;

    internal byte[] GetNative() { return m_native; }

}

public class LevelDefinitionMaterial
{

    private byte[] m_native;

    internal byte[] GetNative() { return m_native; }

}

public class LevelDefinitionPlotStyle
{

    private byte[] m_native;

    internal byte[] GetNative() { return m_native; }

}


}
#endregion LevelDefinition
#region LevelHandle
namespace Bentley.DgnPlatformNET
{
/// <summary> Read-only access to a standard level </summary>
public partial class LevelHandle : System.IDisposable
{

    /// <summary>
    /// The managed cache the handle came from, handed back by GetLevelCache.
    /// </summary>
    private LevelCache m_cache;

    private unsafe Bentley.DgnPlatform.LevelHandle* m_native;

    internal static unsafe Bentley.DgnPlatform.LevelHandle* GetNativeLevelHandleP (LevelHandle managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
    {
        if ((null == managed) && allowNull)
        {
            return ((Bentley.DgnPlatform.LevelHandle*)0);
        }
        else
        {
            return managed.m_native;
        }
    }

    internal unsafe Bentley.DgnPlatform.LevelHandle* GetNativeP() { return m_native; }

    internal unsafe LevelHandle( Bentley.DgnPlatform.LevelHandle* peer, 
        LevelCache container) 
    {
        m_cache = container;
        // The handle copies the peer into a 32-byte native block of its own, so the handle owns
        // this copy, not the peer.
        Bentley.DgnPlatform.LevelHandle* pNative = (Bentley.DgnPlatform.LevelHandle*)NativeMethods.OperatorNew(32ul);
        bool __swigFinished = false;
        try
        {
            // When allocation returns null, m_native is left null and every later accessor
            // receives a null pointer.
            if (pNative != null)
            {
                this.m_native = NativeMethods.LevelHandle_New1 (pNative, peer);
                __swigFinished = true;
                return ;
            }
            this.m_native = ((Bentley.DgnPlatform.LevelHandle*)0);
            __swigFinished = true;
            return ;
        }
        finally
        {
            // Frees the block only if the native constructor threw before completing, so an
            // exception does not leak it.
            if (!__swigFinished)
            {
                // The size must match the 32 bytes allocated above.
                NativeMethods.OperatorDelete((void*)pNative, 32ul);
            }
        }
    }

    unsafe void Finalize_LevelHandle()
    {
        NativeMethods.OperatorDelete ((void*)m_native, 32ul);
    }

    unsafe void LevelHandle_Finalize()
    {
        NativeMethods.OperatorDelete ((void*)m_native, 32ul);
    }

    /// <summary> Get the description of this level. </summary>
    public virtual unsafe string Description
        {
            get
                {
                return Convert.ToManaged (NativeMethods.LevelHandle_GetDescription (m_native));
                }
        }

    /// <summary> Get the name of this level. </summary>
    public virtual unsafe string Name
        {
            get
                {
                return Convert.ToManaged (NativeMethods.LevelHandle_GetName (m_native));
                }
        }

    /// <summary> Determine if the level handle is valid. </summary>
    public unsafe bool IsValid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_IsValid (m_native);
                }
        }

    /// <summary> Determine if the level handle is an alias. </summary>
    public unsafe bool IsAlias
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_IsAlias (m_native);
                }
        }

    /// <summary> Get the status of the level handles cache. </summary>
    public unsafe LevelCacheErrorCode Status
        {
            get
                {
                LevelCacheErrorCode retval;
                retval = (LevelCacheErrorCode)NativeMethods.LevelHandle_GetStatus (m_native);
                return retval;
                }
        }

    /// <summary> Get the level's override weight. </summary>
    public virtual unsafe uint OverrideWeight
        {
            get
                {
                return NativeMethods.LevelHandle_GetOverrideWeight (m_native);
                }
        }

    /// <summary> Get the level's by level weight. </summary>
    public virtual unsafe uint ByLevelWeight
        {
            get
                {
                return NativeMethods.LevelHandle_GetByLevelWeight (m_native);
                }
        }

    /// <summary> Get the level's override color On value. </summary>
    public virtual unsafe bool OverrideColorOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetOverrideColorOn (m_native);
                }
        }

    /// <summary> Get the level's override line style On value. </summary>
    public virtual unsafe bool OverrideLineStyleOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetOverrideLineStyleOn (m_native);
                }
        }

    /// <summary> Get the level's override weight On value. </summary>
    public virtual unsafe bool OverrideWeightOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetOverrideWeightOn (m_native);
                }
        }

    /// <summary> Get the level's override material On value. </summary>
    public virtual unsafe bool OverrideMaterialOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetOverrideMaterialOn (m_native);
                }
        }

    /// <summary> Get the level's display value. </summary>
    public virtual unsafe bool Display
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetDisplay (m_native);
                }
        }

    /// <summary> Get the level's plot value. </summary>
    public virtual unsafe bool Plot
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetPlot (m_native);
                }
        }

    /// <summary> Get the level's by cell value. </summary>
    public virtual unsafe bool ByCell
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetByCell (m_native);
                }
        }

    /// <summary> Get the level's snap value. </summary>
    public virtual unsafe bool Snap
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetSnap (m_native);
                }
        }

    /// <summary> Get the level's read-only value. </summary>
    public unsafe bool ReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetReadOnly (m_native);
                }
        }

    /// <summary> Get the level's hidden value. </summary>
    public virtual unsafe bool Hidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetHidden (m_native);
                }
        }

    /// <summary> Get the level's element access. </summary>
    public virtual unsafe LevelElementAccess ElementAccess
        {
            get
                {
                LevelElementAccess retval;
                retval = (LevelElementAccess)NativeMethods.LevelHandle_GetElementAccess (m_native);
                return retval;
                }
        }

    /// <summary> Get the level's frozen value. </summary>
    public virtual unsafe bool Frozen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetFrozen (m_native);
                }
        }

    /// <summary> Get the level's locate value. </summary>
    public virtual unsafe bool Locate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetLocate (m_native);
                }
        }

    /// <summary> Get the level's code auto generated. </summary>
    public unsafe bool CodeAutoGenerated
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.LevelHandle_GetCodeAutoGenerated (m_native);
                }
        }

    /// <summary> Get the level's display priority. </summary>
    public virtual unsafe int DisplayPriority
        {
            get
                {
                return NativeMethods.LevelHandle_GetDisplayPriority (m_native);
                }
        }

    /// <summary> Get the level's transparency. </summary>
    public virtual unsafe double Transparency
        {
            get
                {
                return NativeMethods.LevelHandle_GetTransparency (m_native);
                }
        }

    /// <summary> Get the LevelId of this level. </summary>
    public unsafe LevelId LevelId
        {
            get
                {
                LevelId retval;
                uint nativeRetVal = NativeMethods.LevelHandle_GetLevelId (m_native);
                retval = new LevelId();
                retval.m_levelId = nativeRetVal;
                return retval;
                }
        }

    /// <summary> Get the LevelCode of this level. </summary>
    public virtual unsafe LevelCode LevelCode
        {
            get
                {
                LevelCode retval;
                uint nativeRetVal = NativeMethods.LevelHandle_GetLevelCode (m_native);
                retval = new LevelCode();
                retval.m_levelCode = nativeRetVal;
                return retval;
                }
        }

    /// <summary> Get the LevelCache in which this LevelHandle resides. </summary>
    public unsafe LevelCache GetLevelCache()
    {

        LevelCache retval;
        // Passes m_cache so the returned wrapper can be tied to the cache this handle belongs to.
        retval = Convert.LevelCacheToManaged (NativeMethods.LevelHandle_GetLevelCache (m_native), this.m_cache);
        return retval;

    }

    /// <summary> Determine if this level handle is equal to the source level handle. </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals(LevelHandle source)
    {
        // Throws for a null source; this overload does not override object.Equals.
        StatusHandler.VerifyNotNull(source, "source");
        
        bool retval;
        retval = NativeMethods.LevelHandle_EqualSameCode (m_native, source.m_native);
        return retval;

    }

    /// <summary> Compare the level data in this handle to the source level handle. Returns true if the data in the two level handles is the same, false otherwise. </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool EqualLevelData(BitMask differences, LevelHandle sourceLevel, BitMask attributesToCompare)
    {
        bool retval;
        // The differences and attributesToCompare masks may be null and reach the native call as
        // null pointers.
        Bentley.BitMask* differencesInternal = BitMask.GetNativeBitMaskP(differences, true);
        // sourceLevel is dereferenced without a null check, so a null value throws here.
        Bentley.DgnPlatform.LevelHandle* sourceLevelInternal = sourceLevel.m_native;
        Bentley.BitMask* attributesToCompareInternal = BitMask.GetNativeBitMaskP(attributesToCompare, true);

        retval = NativeMethods.LevelHandle_EqualLevelData (m_native, differencesInternal, sourceLevelInternal, attributesToCompareInternal);
        System.GC.KeepAlive(differences);
        System.GC.KeepAlive(sourceLevel);
        System.GC.KeepAlive(attributesToCompare);
        return retval;

    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // Releases the 32-byte copy made by the constructor.
            NativeMethods.OperatorDelete ((void*)m_native, 32ul);
        }
        else
        {
            Finalize_LevelHandle();
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
        // Prevents the finalizer from deleting the same block a second time.
        System.GC.SuppressFinalize(this);

    }

    ~LevelHandle()
    {
        Dispose(false);
    }
}

}
#endregion LevelHandle
#region EditLevelHandle
namespace Bentley.DgnPlatformNET
{
/// <summary> Edit access to a standard level </summary>
public class EditLevelHandle : LevelHandle
{

    /// <summary>
    /// The cast relies on the native block passed to the base constructor having been created from
    /// an edit handle.
    /// </summary>
    internal unsafe Bentley.DgnPlatform.EditLevelHandle* GetNativeEditHandleP() { return ((Bentley.DgnPlatform.EditLevelHandle*)GetNativeP()); }

    /// <summary>
    /// The base constructor copies the peer into a 32-byte block of its own, the same size as for a
    /// plain LevelHandle.
    /// </summary>
    internal unsafe EditLevelHandle( Bentley.DgnPlatform.EditLevelHandle* peer, 
        LevelCache container) :base((Bentley.DgnPlatform.LevelHandle*)peer, container) {}

    /// <summary> Determine if this level has been modified since last save. </summary>
    public unsafe bool IsDirty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return NativeMethods.EditLevelHandle_GetDirty (GetNativeEditHandleP());
                }
        }

    /// <summary> Get the name of the level. </summary>
    public virtual string Name
        {
            get
                {
                return base.Name;
                }
        }

    /// <summary> Get the description of this level. </summary>
    public virtual string Description
        {
            get
                {
                return base.Description;
                }
        }

    /// <summary> Set/Get the LevelCode of this level. </summary>
    public virtual unsafe LevelCode LevelCode
        {
            get
                {
                return base.LevelCode;
                }
            set
                {
                LevelCode valueInternal = value;
                // The false flag is passed to the native setter, and a failing status is raised as
                // an exception.
                StatusHandler.HandleStatus (NativeMethods.EditLevelHandle_SetLevelCode (GetNativeEditHandleP(), valueInternal.m_levelCode, false));
                }
        }

    /// <summary> Get/Set the level's override weight. </summary>
    public virtual unsafe uint OverrideWeight
        {
            get
                {
                return base.OverrideWeight;
                }
            set
                {
                NativeMethods.EditLevelHandle_SetOverrideWeight (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's by level weight. </summary>
    public virtual unsafe uint ByLevelWeight
        {
            get
                {
                return base.ByLevelWeight;
                }
            set
                {
                NativeMethods.EditLevelHandle_SetByLevelWeight (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's override color On value. </summary>
    public virtual unsafe bool OverrideColorOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.OverrideColorOn;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetOverrideColorOn (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's override line style On value. </summary>
    public virtual unsafe bool OverrideLineStyleOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.OverrideLineStyleOn;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetOverrideLineStyleOn (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's override weight On value. </summary>
    public virtual unsafe bool OverrideWeightOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.OverrideWeightOn;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetOverrideWeightOn (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's override material On value. </summary>
    public virtual unsafe bool OverrideMaterialOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.OverrideMaterialOn;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetOverrideMaterialOn (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's display value. </summary>
    public virtual unsafe bool Display
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Display;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetDisplay (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's plot value. </summary>
    public virtual unsafe bool Plot
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Plot;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetPlot (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's by cell value. </summary>
    public virtual unsafe bool ByCell
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.ByCell;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetByCell (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's snap value. </summary>
    public virtual unsafe bool Snap
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Snap;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetSnap (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's hidden value. </summary>
    public virtual unsafe bool Hidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Hidden;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetHidden (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's element access. </summary>
    public virtual unsafe LevelElementAccess ElementAccess
        {
            get
                {
                return base.ElementAccess;
                }
            set
                {
                // The managed enum value is cast straight to the native one, so the two enums must
                // keep the same numbering.
                NativeMethods.EditLevelHandle_SetElementAccess (GetNativeEditHandleP(), (Bentley.DgnPlatform.LevelElementAccess)value);
                }
        }

    /// <summary> Get/Set the level's frozen value. </summary>
    public virtual unsafe bool Frozen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Frozen;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetFrozen (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's locate value. </summary>
    public virtual unsafe bool Locate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return base.Locate;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                NativeMethods.EditLevelHandle_SetLocate (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's display priority. </summary>
    public virtual unsafe int DisplayPriority
        {
            get
                {
                return base.DisplayPriority;
                }
            set
                {
                NativeMethods.EditLevelHandle_SetDisplayPriority (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Get/Set the level's transparency. </summary>
    public virtual unsafe double Transparency
        {
            get
                {
                return base.Transparency;
                }
            set
                {
                NativeMethods.EditLevelHandle_SetTransparency (GetNativeEditHandleP(), value);
                }
        }

    /// <summary> Copy everything from one level to another. </summary>
    public unsafe void Copy(EditLevelHandle sourceLevel)
    {
        // The name given to the null check is "source", not the parameter's real name.
        StatusHandler.VerifyNotNull(sourceLevel, "source");
        
        // This returns no status, so a failed native copy is not reported to the caller.
        NativeMethods.LevelHandle_Copy (GetNativeP(), sourceLevel.GetNativeP());
    }

    /// <summary> Copy the level data from one level to another for the attributes that are marked in the attribute mask for the source level handle. Non-marked attributes are unchanged in the copy. </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool CopyLevelData(LevelHandle sourceLevel, BitMask m)
    {
        bool retval;
        // allowNull is false, so a null sourceLevel throws here.
        Bentley.DgnPlatform.LevelHandle* sourceLevelInternal = LevelHandle.GetNativeLevelHandleP(sourceLevel, false);
        // A null mask is passed on as a null pointer.
        Bentley.BitMask* mInternal = BitMask.GetNativeBitMaskP(m, true);

        retval = NativeMethods.EditLevelHandle_CopyLevelData (GetNativeEditHandleP(), sourceLevelInternal, mInternal);
        System.GC.KeepAlive(sourceLevel);
        System.GC.KeepAlive(m);
        return retval;

    }

}


}
#endregion EditLevelHandle
