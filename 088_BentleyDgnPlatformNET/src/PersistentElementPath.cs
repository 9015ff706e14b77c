using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;




namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Defines a path to a specific element.
    /// </summary>
    public class PersistentElementPath
        {
        /// <summary>
        /// These are plain values rather than flags. ContextDeepCopyRootsAlways equals 1 | 2, so do
        /// not combine the options bitwise.
        /// </summary>
        public enum CopyOption
            {
            None = 0,
            OptionRemapRootsWithinSelection = 1,
            OptionDeepCopyAcrossFiles = 2,
            ContextDeepCopyRootsAlways = 3,
            OptionPreserveReferences = 4
            }

        /// <summary>
        /// HomeAndRootModels is exactly HomeModel | RootModel, and NoExtraModels is the empty set.
        /// </summary>
        [Flags]
        public enum QfrFlags
            {
            NoExtraModels = 0,
            HomeModel = 1,
            RootModel = 2,
            HomeAndRootModels = 3,
            }

        byte[] m_serializedBytes;

        public PersistentElementPath (byte[] serialized)
            {
            // The array is cloned so that later changes to the caller's array cannot alter the
            // stored path. A null argument leaves the field null.
            if (null != serialized)
                m_serializedBytes = serialized.Clone() as byte[];
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public class PathProcessor
        {
        /// <summary>
        /// All callbacks do nothing by default, so a subclass overrides only the ID kinds it cares
        /// about.
        /// </summary>
        public virtual void OnElementId (ElementId id, Element reference, DgnModel dependentModel) {}
        public virtual void OnReferenceAttachmentId (ElementId id, Element reference, DgnModelRef referencedModel, DgnModel dependentModel) {}
        public virtual void OnModelId (ModelId modelId, DgnModel cacheFound, DgnFile homeFile) {}
        }
    }

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// This owns a native context in unmanaged memory and must be disposed. Every property dereferences
/// the native pointer, so none of them may be used after Dispose.
/// </summary>
public class ElementCopyContext : IDisposable
    {
    unsafe DgnPlatform.ElementCopyContext* m_native;

    /// <summary>
    /// Convenience method to get the underlying DgnPlatform native pointer
    /// </summary>
    public unsafe DgnPlatform.ElementCopyContext* GetNativeP()
        {
        return m_native;
        }

    /// <summary>
    /// Class to return output values from ElementCopyContext::GetModels method
    /// </summary>
    public class GetModelsResult
        {
        public DgnModelRef SourceModelRef;
        public DgnModelRef DestinationModelRef;
        public bool SameCache;
        public bool SameFile;

        public GetModelsResult (DgnModelRef sourceModelRef, DgnModelRef destinationModelRef, bool sameCache, bool sameFile)
            {
            SourceModelRef = sourceModelRef;
            DestinationModelRef = destinationModelRef;
            SameCache = sameCache;
            SameFile = sameFile;
            }
        }

    public enum SharedCellNameConflict
        {
        Undefined = -1,
        None = 0,
        /// <summary>
        /// HasDefId and All are distinct bits. Undefined is -1, which has every bit set, so test
        /// for it by equality rather than with a bit mask.
        /// </summary>
        HasDefId = 1 << 0,
        All = 1 << 1,
        }

    /// <summary>
    /// Constructor
    /// </summary>
    public unsafe ElementCopyContext (DgnModelRef dgnModelRef) 
        {
        // The full size of the native type is reserved for the native object.
        var memory = (DgnPlatform.ElementCopyContext*) Marshal.AllocHGlobal (sizeof (DgnPlatform.ElementCopyContext));
        DgnPlatform.ElementCopyContext* nativeP = null;
        bool constructed = false;
        // If the native constructor throws, the memory is freed here. On success, ownership passes
        // to m_native and DisposeInternal frees it later.
        try                
            {
            // If the allocation comes back null, nativeP stays null and the context is left
            // unusable.
            if (null != memory)
                nativeP = DgnPlatform.ElementCopyContext.Constructor (memory, dgnModelRef.GetNativeDgnModelRefP());
            constructed = true;
            }
        finally
            {
            if (!constructed)
                Marshal.FreeHGlobal ((IntPtr) memory);
            }
        m_native = nativeP;
        }
    /// <summary>
    /// This runs on the finalizer path and raises an error, so a context that is never disposed is
    /// reported instead of being cleaned up.
    /// </summary>
    private void FinalizeImmediately()
        {
        throw ThrowingPolicy.Apply (
            new ProgrammerException ("Someone neglected to call Dispose() on a ElementCopyContext object"));
        }

    private unsafe void DisposeInternal()
        {
        // The native destructor runs before the memory is freed, because it still needs the
        // object's storage.
        DgnPlatform.ElementCopyContext* pThis = m_native;
        m_native = null;
        if (null != pThis)
            {
            DgnPlatform.ElementCopyContext.Destructor (pThis);
            Marshal.FreeHGlobal ((IntPtr) pThis);
            }
        }

    public unsafe bool IsCopyFromReference
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.IsCopyFromReference (m_native);
            }
        }

    /// <summary>
    /// Enable / disable whether elements should be written.
    /// </summary>
    public unsafe bool WriteElements
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetWriteElements (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetWriteElements (m_native, value);
            }
        }
    public unsafe bool MatchDimToDestination
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetMatchDimToDestination (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetMatchDimToDestination (m_native, value);
            }
        }
    public unsafe bool ScaleReferenceDimensions
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetScaleReferenceDimensions (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetScaleReferenceDimensions (m_native, value);
            }
        }
    public unsafe bool CreatingSharedCellDef
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetCreatingSharedCellDef (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetCreatingSharedCellDef (m_native, value);
            }
        }
    public unsafe bool TransformToDestination
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetTransformToDestination (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetTransformToDestination (m_native, value);
            }
        }
    ///<summary>
    ///When true, new graphic groups are being assigned during processing.
    ///</summary>
    public unsafe bool AssignNewGraphicGroups
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetAssignNewGraphicGroups (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetAssignNewGraphicGroups (m_native, value);
            }
        }
    public unsafe bool AssignNewNodes
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetAssignNewNodes (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetAssignNewNodes (m_native, value);
            }
        }
    public unsafe bool KeepRefColorIndexOnCopy
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetKeepRefColorIndexOnCopy (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetKeepRefColorIndexOnCopy (m_native, value);
            }
        }
    public unsafe bool PreserveElementIds
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetPreserveElementIds (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetPreserveElementIds (m_native, value);
            }
        }
    public unsafe bool CopyingReferences
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetCopyingReferences (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetCopyingReferences (m_native, value);
            }
        }
    /// <summary>
    /// Whether tag set elements should not be placed in a graphic group.
    /// </summary>
    public unsafe bool DoNotPlaceTagsInGraphicGroup
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetDoNotPlaceTagsInGraphicGroup (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetDoNotPlaceTagsInGraphicGroup (m_native, value);
            }
        }
    /// <summary>
    /// Whether this copy is from a SaveAs operation.
    /// </summary>
    public unsafe bool IsFromSaveAs
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetIsFromSaveAs (m_native);
            }
        }
    /// <summary>
    /// The model unit scale between dictionary models.
    /// </summary>
    public unsafe double DictionaryModelUnitScale
        {
        get
            {
            return DgnPlatform.ElementCopyContext.GetDictionaryModelUnitScale (m_native);
            }
        }
    /// <summary>
    /// Used in to disable annoation scaling.
    /// </summary>
    public unsafe bool DisableAnnotationScaling
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetDisableAnnotationScaling (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetDisableAnnotationScaling (m_native, value);
            }
        }
    /// <summary>
    /// Used in to ensure dependencies are remapped across a copy operation.
    /// </summary>
    public unsafe bool ForceDependentsToRemap
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return DgnPlatform.ElementCopyContext.GetForceDependentsToRemap (m_native);
            }
        [param: MarshalAs (UnmanagedType.U1)]
        set
            {
            DgnPlatform.ElementCopyContext.SetForceDependentsToRemap (m_native, value);
            }
        }
    /// <summary>
    /// Establishes the destination model ref for the copy
    /// </summary>
    public unsafe void SetDestinationModelRef (DgnModelRef dgnModelRef)
        {
        // The call passes true for the model reference. KeepAlive then holds the managed wrapper
        // until the native call has returned.
        var refP = DgnModelRef.GetNativeDgnModelRefP (dgnModelRef, true);
        DgnPlatform.ElementCopyContext.SetDestinationModelRef (m_native, refP);
        GC.KeepAlive (dgnModelRef);
        }

    /// <summary>
    /// Returns the destination model
    /// </summary>
    public unsafe DgnModel GetDestinationModel ()
        {
        var nativeResult = DgnPlatform.ElementCopyContext.GetDestinationModel (m_native);
        return Convert.ToManaged (nativeResult);
        }

    /// <summary>
    /// Returns the destination model ref
    /// </summary>
    public unsafe DgnModelRef GetDestinationModelRef ()
        {
        var result = DgnPlatform.ElementCopyContext.GetDestinationModelRef (m_native);
        return Convert.DgnModelRefToManaged (result);
        }

    /// <summary>
    /// Sets the new source ModelRef to use for copies
    /// </summary>
    public unsafe void SetSourceModelRef (DgnModelRef value)
        {
        var refP = DgnModelRef.GetNativeDgnModelRefP (value, true);
        DgnPlatform.ElementCopyContext.SetSourceModelRef (m_native, refP);
        GC.KeepAlive (value);
        }

    /// <summary>
    /// Sets the viewport whose display properties should be used, rather than the ACS or tent plane, to match the destination dimensions to the source dimensions.
    /// </summary>
    public unsafe void SetViewport (Viewport vp)
        {
        // KeepAlive keeps vp from being collected while the native call still uses its pointer.
        var vpP = vp.GetNativeP();
        DgnPlatform.ElementCopyContext.SetViewport (m_native, vpP);
        GC.KeepAlive (vp);
        }

    /// <summary>
    /// Returns the viewport whose display properties should be used, rather than the ACS or tent plane, to match the destination dimensions to the source dimensions.
    /// </summary>
    public unsafe Viewport GetViewport ()
        {
        var vpP = DgnPlatform.ElementCopyContext.GetViewport (m_native);
        // This context is passed along with the native viewport pointer so the managed viewport
        // can be tied to it.
        return Convert.ViewportToManaged (vpP, this);
        }

    /// <summary>
    /// Sets the handling of levels during the copy operation.
    /// </summary>
    public unsafe void SetLevelHandling (CopyContextLevelOption levelOption)
        {
        DgnPlatform.ElementCopyContext.SetLevelHandling (m_native, (DgnPlatform.CopyContextLevelOption) levelOption);
        }

    /// <summary>
    /// Sets how SharedCellDef names should be resolved
    /// </summary>
    public unsafe void SetSharedCellNameConflicts (SharedCellNameConflict value)
        {
        // The managed and native enums are cast by value, so their numeric members must stay
        // aligned.
        DgnPlatform.ElementCopyContext.SetSharedCellNameConflicts (m_native, (DgnPlatform.ElementCopyContext.SharedCellNameConflicts)value);
        }

    /// <summary>
    /// Gets how SharedCellDef names should be resolved
    /// </summary>
    public unsafe SharedCellNameConflict GetSharedCellNameConflicts ()
        {
        return (SharedCellNameConflict)DgnPlatform.ElementCopyContext.GetSharedCellNameConflicts (m_native);
        }

    /// <summary>
    /// Sets whether this copy is from a SaveAs operation.
    /// </summary>
    public unsafe void SetFromSaveAs ([MarshalAs (UnmanagedType.U1)] bool value)
        {
        DgnPlatform.ElementCopyContext.SetFromSaveAs (m_native, value);
        }

    /// <summary>
    /// Creates a new text node number.
    /// </summary>
    public unsafe uint RemapTextNodeNumber ()
        {
        return DgnPlatform.ElementCopyContext.RemapTextNodeNumber (m_native);
        }

    /// <summary>
    /// Remap a graphic group number.
    /// </summary>
    public unsafe uint RemapGraphicGroupNumber (uint oldGG)
        {
        return DgnPlatform.ElementCopyContext.RemapGraphicGroupNumber (m_native, oldGG);
        }

    /// <summary>
    /// Remap a source color number to a destination color number.
    /// </summary>
    public unsafe uint RemapColorIndex (uint colorIndex)
        {
        return DgnPlatform.ElementCopyContext.RemapColorIndex(m_native, colorIndex);
        }

    /// <summary>
    /// Remap a file font number.
    /// </summary>
    public unsafe uint RemapFontNumber (uint srcFontNo)
        {
        return DgnPlatform.ElementCopyContext.RemapFontNumber (m_native, srcFontNo);
        }

    /// <summary>
    /// Corrupted-state exceptions raised by native cleanup can be caught by callers instead of
    /// ending the process unseen.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            DisposeInternal();
        else
            FinalizeImmediately();
        }

    //! <summary>
    //! Releases resources associated with the object. If the managed object owns the underlying native resource then it will be freed. 
    //! </summary>
    //---------------------------------------------------------------------------------------
    public void Dispose()
        {
        Dispose (true);
        // This class declares no finalizer, so SuppressFinalize matters only for a subclass that
        // declares one.
        GC.SuppressFinalize (this);
        }
    }
}
