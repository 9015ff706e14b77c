using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using Bentley.DgnPlatformNET;
using System.Runtime.CompilerServices;
using Bentley.DgnPlatformNET.Elements;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET  
{
        /// <summary>    
        /// API for MaterialManager    
        /// </summary>    
public class MaterialManager 
    {
    /// <summary>
    /// Native listener pointer, held in a static field, so it is shared by every MaterialManager
    /// user.
    /// </summary>
    static unsafe MaterialListener* s_nativeListenerP;

    /// <summary>
    /// The Announce methods are the internal entry points that forward native notifications to the
    /// managed events; each holds its arguments alive with GC.KeepAlive until all handlers have
    /// returned.
    /// </summary>
    internal static void AnnounceMaterialSaved (MaterialId id, Material material, MaterialStore store)
        {
        raise_OnMaterialSaved (id, material, store);
                GC.KeepAlive (id);
                GC.KeepAlive (material);
                GC.KeepAlive (store);
        }
    internal static void AnnounceMaterialDeleted (MaterialId material, MaterialStore store, PaletteInfo palette)
        {
        raise_OnMaterialDeleted (material, store, palette);
                GC.KeepAlive (material);
                GC.KeepAlive (store);
                GC.KeepAlive (palette);
        }
    /// <summary>
    /// Calls the delegate field directly rather than through raise_OnMaterialRenamed; the behaviour
    /// is the same null check and invoke.
    /// </summary>
    internal static void AnnounceMaterialRenamed (MaterialId existingId, string oldPaletteName, string newName, string newPaletteName, MaterialStore store)
        {
        // The handler reference is tested and then read again for the call, so a handler removed
        // on another thread in between can leave the field null at the point of the call.
        if (null != s_psOnMaterialRenamed) {s_psOnMaterialRenamed (existingId, oldPaletteName, newName, newPaletteName, store);}
                GC.KeepAlive (existingId);
                GC.KeepAlive (oldPaletteName);
                GC.KeepAlive (newName);
                GC.KeepAlive (newPaletteName);
                GC.KeepAlive (store);
        }
    internal static void AnnounceActiveTableChanged (MaterialTable newActiveTable, DgnModel model)
        {
        raise_OnActiveTableChanged (newActiveTable, model);
                GC.KeepAlive (newActiveTable);
                GC.KeepAlive (model);
        }
    internal static void AnnounceTableSaved (MaterialTable table)
        {
        raise_OnTableSaved (table);
                GC.KeepAlive (table);
        }
    internal static void AnnounceAddAssignment (MaterialTable table, MaterialAssignment assignment)
        {
        raise_OnAddAssignment (table, assignment);
                GC.KeepAlive (table);
                GC.KeepAlive (assignment);
        }
    internal static void AnnounceDeleteAssignment (MaterialTable table, MaterialAssignment assignment)
        {
        raise_OnDeleteAssignment (table, assignment);
                GC.KeepAlive (table);
                GC.KeepAlive (assignment);
        }
    internal static void AnnounceTableLoading (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool preLoad)
        {
        raise_OnTableLoading (table, preLoad);
                GC.KeepAlive (table);
        }
    /// <summary>
    /// Calls the delegate field directly; internalAttachment is a value type and needs no
    /// KeepAlive.
    /// </summary>
    internal static void AnnounceAttachmentAdded (Bentley.DgnPlatformNET.Elements.Element eh, MaterialId materialId,[MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity)
        {
        if (null != s_psOnAttachmentAdded) {s_psOnAttachmentAdded (eh, materialId, internalAttachment, subEntity);}
                GC.KeepAlive (eh);
                GC.KeepAlive (materialId);
                GC.KeepAlive (subEntity);
        }
    internal static void AnnounceAttachmentDeleted (Bentley.DgnPlatformNET.Elements.Element eh,[MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity)
        {
        raise_OnAttachmentDeleted (eh, internalAttachment, subEntity);
                GC.KeepAlive (eh);
                GC.KeepAlive (subEntity);
        }
    internal static void AnnouncePaletteRenamed (PaletteInfo newName, PaletteInfo oldName)
        {
        raise_OnPaletteRenamed (newName, oldName);
                GC.KeepAlive (newName);
                GC.KeepAlive (oldName);
        }
    internal static void AnnounceConvertTableToInternal (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool beforeOperation)
        {
        raise_OnConvertTableToInternal (table, beforeOperation);
                GC.KeepAlive (table);
        }
    internal static void AnnounceConvertTableToExternal (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool beforeOperation)
        {
        raise_OnConvertTableToExternal (table, beforeOperation);
                GC.KeepAlive (table);
        }
    internal static void AnnounceRevertMaterial (MaterialId materialId, PaletteInfo palette)
        {
        raise_OnRevertMaterial (materialId, palette);
                GC.KeepAlive (materialId);
                GC.KeepAlive (palette);
        }
    /// <summary>
    /// Only modelRef is kept alive; the LevelId and ElementId arguments are passed by value.
    /// </summary>
    internal static void AnnounceLevelMaterialChange (LevelId levelId, ElementId materialId,[MarshalAs (UnmanagedType.U1)] bool isLevelSymbology, DgnModelRef modelRef)
        {
        if (null != s_psOnLevelMaterialChange) {s_psOnLevelMaterialChange (levelId, materialId, isLevelSymbology, modelRef);}
                GC.KeepAlive (modelRef);
        }

    /// <summary>
    /// The backing delegate field is public, so any code can replace or clear the whole handler
    /// list directly, bypassing the add and remove accessors.
    /// </summary>
    public static OnMaterialSavedEventHandler s_psOnMaterialSaved = null;
    /// <summary>   Occurs when on material saved event. </summary>
    public static event OnMaterialSavedEventHandler OnMaterialSaved
        {
        // Delegate.Combine builds a new delegate, but the read and write of the field are not
        // locked, so adds or removes from different threads at the same time can lose a handler.
        add { s_psOnMaterialSaved = (OnMaterialSavedEventHandler) System.Delegate.Combine (s_psOnMaterialSaved, value);}
        remove { s_psOnMaterialSaved = (OnMaterialSavedEventHandler) System.Delegate.Remove (s_psOnMaterialSaved, value);}
        }
    /// <summary>
    /// Public, so callers outside the platform can raise the event as well; it does nothing when no
    /// handler is attached.
    /// </summary>
    public static void raise_OnMaterialSaved (MaterialId id, Material material, MaterialStore store)
        {
        if (null != s_psOnMaterialSaved) {s_psOnMaterialSaved (id, material, store);}
        }
    public static OnMaterialDeletedEventHandler s_psOnMaterialDeleted = null;
    /// <summary>   Occurs when on material deleted event. </summary>
    public static event OnMaterialDeletedEventHandler OnMaterialDeleted
        {
        add { s_psOnMaterialDeleted = (OnMaterialDeletedEventHandler) System.Delegate.Combine (s_psOnMaterialDeleted, value);}
        remove { s_psOnMaterialDeleted = (OnMaterialDeletedEventHandler) System.Delegate.Remove (s_psOnMaterialDeleted, value);}
        }
    public static void raise_OnMaterialDeleted (MaterialId id, MaterialStore store, PaletteInfo palette)
        {
        if (null != s_psOnMaterialDeleted) {s_psOnMaterialDeleted (id, store, palette);}
        }
    public static OnMaterialRenamedEventHandler s_psOnMaterialRenamed = null;
    /// <summary>   Occurs when on material renamed event. </summary>
    public static event OnMaterialRenamedEventHandler OnMaterialRenamed
        {
        add { s_psOnMaterialRenamed = (OnMaterialRenamedEventHandler) System.Delegate.Combine (s_psOnMaterialRenamed, value);}
        remove { s_psOnMaterialRenamed = (OnMaterialRenamedEventHandler) System.Delegate.Remove (s_psOnMaterialRenamed, value);}
        }
    public static void raise_OnMaterialRenamed (MaterialId existingId, string oldPaletteName, string newName, string newPaletteName, MaterialStore store)
        {
        if (null != s_psOnMaterialRenamed) {s_psOnMaterialRenamed (existingId, oldPaletteName, newName, newPaletteName, store);}
        }
    public static OnActiveTableChangedEventHandler s_psOnActiveTableChanged = null;
    /// <summary>   Occurs when on active table changed event. </summary>
    public static event OnActiveTableChangedEventHandler OnActiveTableChanged
        {
        add { s_psOnActiveTableChanged = (OnActiveTableChangedEventHandler) System.Delegate.Combine (s_psOnActiveTableChanged, value);}
        remove { s_psOnActiveTableChanged = (OnActiveTableChangedEventHandler) System.Delegate.Remove (s_psOnActiveTableChanged, value);}
        }
    public static void raise_OnActiveTableChanged (MaterialTable newActiveTable, DgnModel model)
        {
        if (null != s_psOnActiveTableChanged) {s_psOnActiveTableChanged (newActiveTable, model);}
        }
    public static OnTableSavedEventHandler s_psOnTableSaved = null;
    /// <summary>   Occurs when on table saved event. </summary>
    public static event OnTableSavedEventHandler OnTableSaved
        {
        add { s_psOnTableSaved = (OnTableSavedEventHandler) System.Delegate.Combine (s_psOnTableSaved, value);}
        remove { s_psOnTableSaved = (OnTableSavedEventHandler) System.Delegate.Remove (s_psOnTableSaved, value);}
        }
    public static void raise_OnTableSaved (MaterialTable table)
        {
        if (null != s_psOnTableSaved) {s_psOnTableSaved (table);}
        }
    /// <summary>
    /// Raised with the table and the assignment; MaterialTable.AddAssignment does not call it
    /// directly from managed code.
    /// </summary>
    public static OnAddAssignmentEventHandler s_psOnAddAssignment = null;
    /// <summary>   Occurs when on add assignment event. </summary>
    public static event OnAddAssignmentEventHandler OnAddAssignment
        {
        add { s_psOnAddAssignment = (OnAddAssignmentEventHandler) System.Delegate.Combine (s_psOnAddAssignment, value);}
        remove { s_psOnAddAssignment = (OnAddAssignmentEventHandler) System.Delegate.Remove (s_psOnAddAssignment, value);}
        }
    public static void raise_OnAddAssignment (MaterialTable table, MaterialAssignment assignment)
        {
        if (null != s_psOnAddAssignment) {s_psOnAddAssignment (table, assignment);}
        }
    public static OnDeleteAssignmentEventHandler s_psOnDeleteAssignment = null;
    /// <summary>   Occurs when on delete assignment event. </summary>
    public static event OnDeleteAssignmentEventHandler OnDeleteAssignment
        {
        add { s_psOnDeleteAssignment = (OnDeleteAssignmentEventHandler) System.Delegate.Combine (s_psOnDeleteAssignment, value);}
        remove { s_psOnDeleteAssignment = (OnDeleteAssignmentEventHandler) System.Delegate.Remove (s_psOnDeleteAssignment, value);}
        }
    public static void raise_OnDeleteAssignment (MaterialTable table, MaterialAssignment assignment)
        {
        if (null != s_psOnDeleteAssignment) {s_psOnDeleteAssignment (table, assignment);}
        }
    /// <summary>
    /// preLoad tells handlers whether the call comes before or after the table loads.
    /// </summary>
    public static OnTableLoadingEventHandler s_psOnTableLoading = null;
    /// <summary>   Occurs when on table loading event. </summary>
    public static event OnTableLoadingEventHandler OnTableLoading
        {
        add { s_psOnTableLoading = (OnTableLoadingEventHandler) System.Delegate.Combine (s_psOnTableLoading, value);}
        remove { s_psOnTableLoading = (OnTableLoadingEventHandler) System.Delegate.Remove (s_psOnTableLoading, value);}
        }
    public static void raise_OnTableLoading (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool preLoad)
        {
        if (null != s_psOnTableLoading) {s_psOnTableLoading (table, preLoad);}
        }
    public static OnAttachmentAddedEventHandler s_psOnAttachmentAdded = null;
    /// <summary>   Occurs when on attachment added event. </summary>
    public static event OnAttachmentAddedEventHandler OnAttachmentAdded
        {
        add { s_psOnAttachmentAdded = (OnAttachmentAddedEventHandler) System.Delegate.Combine (s_psOnAttachmentAdded, value);}
        remove { s_psOnAttachmentAdded = (OnAttachmentAddedEventHandler) System.Delegate.Remove (s_psOnAttachmentAdded, value);}
        }
    public static void raise_OnAttachmentAdded (Bentley.DgnPlatformNET.Elements.Element eh, MaterialId materialId,[MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity)
        {
        if (null != s_psOnAttachmentAdded) {s_psOnAttachmentAdded (eh, materialId, internalAttachment, subEntity);}
        }
    public static OnAttachmentDeletedEventHandler s_psOnAttachmentDeleted = null;
    /// <summary>   Occurs when on attachment deleted event. </summary>
    public static event OnAttachmentDeletedEventHandler OnAttachmentDeleted
        {
        add { s_psOnAttachmentDeleted = (OnAttachmentDeletedEventHandler) System.Delegate.Combine (s_psOnAttachmentDeleted, value);}
        remove { s_psOnAttachmentDeleted = (OnAttachmentDeletedEventHandler) System.Delegate.Remove (s_psOnAttachmentDeleted, value);}
        }
    public static void raise_OnAttachmentDeleted (Bentley.DgnPlatformNET.Elements.Element eh,[MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity)
        {
        if (null != s_psOnAttachmentDeleted) {s_psOnAttachmentDeleted (eh, internalAttachment, subEntity);}
        }
    public static OnPaletteRenamedEventHandler s_psOnPaletteRenamed = null;
    /// <summary>   Occurs when on palette renamed event. </summary>
    public static event OnPaletteRenamedEventHandler OnPaletteRenamed
        {
        add { s_psOnPaletteRenamed = (OnPaletteRenamedEventHandler) System.Delegate.Combine (s_psOnPaletteRenamed, value);}
        remove { s_psOnPaletteRenamed = (OnPaletteRenamedEventHandler) System.Delegate.Remove (s_psOnPaletteRenamed, value);}
        }
    public static void raise_OnPaletteRenamed (PaletteInfo newName, PaletteInfo oldName)
        {
        if (null != s_psOnPaletteRenamed) {s_psOnPaletteRenamed (newName, oldName);}
        }
    /// <summary>
    /// beforeOperation separates the notification sent before the conversion from the one sent
    /// after it; the same holds for the external conversion below.
    /// </summary>
    public static OnConvertTableToInternalEventHandler s_psOnConvertTableToInternal = null;
    /// <summary>   Occurs when on convert table to internal event. </summary>
    public static event OnConvertTableToInternalEventHandler OnConvertTableToInternal
        {
        add { s_psOnConvertTableToInternal = (OnConvertTableToInternalEventHandler) System.Delegate.Combine (s_psOnConvertTableToInternal, value);}
        remove { s_psOnConvertTableToInternal = (OnConvertTableToInternalEventHandler) System.Delegate.Remove (s_psOnConvertTableToInternal, value);}
        }
    public static void raise_OnConvertTableToInternal (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool beforeOperation)
        {
        if (null != s_psOnConvertTableToInternal) {s_psOnConvertTableToInternal (table, beforeOperation);}
        }
    public static OnConvertTableToExternalEventHandler s_psOnConvertTableToExternal = null;
    /// <summary>   Occurs when on convert table to external event. </summary>
    public static event OnConvertTableToExternalEventHandler OnConvertTableToExternal
        {
        add { s_psOnConvertTableToExternal = (OnConvertTableToExternalEventHandler) System.Delegate.Combine (s_psOnConvertTableToExternal, value);}
        remove { s_psOnConvertTableToExternal = (OnConvertTableToExternalEventHandler) System.Delegate.Remove (s_psOnConvertTableToExternal, value);}
        }
    public static void raise_OnConvertTableToExternal (MaterialTable table,[MarshalAs (UnmanagedType.U1)] bool beforeOperation)
        {
        if (null != s_psOnConvertTableToExternal) {s_psOnConvertTableToExternal (table, beforeOperation);}
        }
    public static OnRevertMaterialEventHandler s_psOnRevertMaterial = null;
    /// <summary>   Occurs when on revert material event. </summary>
    public static event OnRevertMaterialEventHandler OnRevertMaterial
        {
        add { s_psOnRevertMaterial = (OnRevertMaterialEventHandler) System.Delegate.Combine (s_psOnRevertMaterial, value);}
        remove { s_psOnRevertMaterial = (OnRevertMaterialEventHandler) System.Delegate.Remove (s_psOnRevertMaterial, value);}
        }
    public static void raise_OnRevertMaterial (MaterialId materialId, PaletteInfo palette)
        {
        if (null != s_psOnRevertMaterial) {s_psOnRevertMaterial (materialId, palette);}
        }
    public static OnLevelMaterialChangeEventHandler s_psOnLevelMaterialChange = null;
    /// <summary>   Occurs when on level material change event. </summary>
    public static event OnLevelMaterialChangeEventHandler OnLevelMaterialChange
        {
        add { s_psOnLevelMaterialChange = (OnLevelMaterialChangeEventHandler) System.Delegate.Combine (s_psOnLevelMaterialChange, value);}
        remove { s_psOnLevelMaterialChange = (OnLevelMaterialChangeEventHandler) System.Delegate.Remove (s_psOnLevelMaterialChange, value);}
        }
    public static void raise_OnLevelMaterialChange (LevelId levelId, ElementId materialId,[MarshalAs (UnmanagedType.U1)] bool isLevelSymbology, DgnModelRef modelRef)
        {
        if (null != s_psOnLevelMaterialChange) {s_psOnLevelMaterialChange (levelId, materialId, isLevelSymbology, modelRef);}
        }
    /// <summary>Deletes a material table by its table id number. </summary>
    /// <note> Deleting a material table from the file (not just modifying it in memory) also deletes its external
    ///      palette file depending on its current PaletteType.</note>
    /// <param name="sourceDgn">    This file the material table is in. </param>
    /// <param name="id">           The id of the table </param>
    /// <returns>
    ///                             BentleyStatus::eSUCCESS if successful.
    /// </returns>
    
    public static unsafe BentleyStatus DeleteTableById (DgnFile sourceDgn, uint id)
        {
        
        // The source file goes in with allowNull false, and its table is looked up by the numeric
        // id.
        Bentley.DgnPlatform.DgnFile *_sourceDgn  = DgnFile.GetNativeDgnFileP (sourceDgn,false);
        // Every static method here fetches the single native manager per call instead of caching
        // it.
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_DeleteTableById (NativeMethods.MaterialManager_GetManager (), _sourceDgn, id);
                GC.KeepAlive (sourceDgn);
        return  (BentleyStatus)_lv;
        }

        /// <summary>Saves a table to its source palette file </summary>
        /// <note> The material table will "know" its own type so there is no need to specify "table" type when calling
        ///      this function</note>
        /// <param name="table">    The table to save. </param>
        /// <returns>
        ///             BentleyStatus::eSUCCESS if successful.
        /// </returns>
    
    public static unsafe BentleyStatus SaveTable (MaterialTable table)
        {
        // Checks table for null first because GetNativeP below dereferences it; model in
        // SetActiveTable gets no such check.
        StatusHandler.VerifyNotNull (table, "table");
        
        Bentley.DgnPlatform.MaterialTable *_table  = table.GetNativeP();
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_SaveTable (NativeMethods.MaterialManager_GetManager (), _table);
                GC.KeepAlive (table);
        return  (BentleyStatus)_lv;
        }

        /// <summary>Sets a material table to be the "active table" in its DgnModel </summary>
        /// <note>This is DgnModel-specific so the it may be different for each model in any given DgnFile</note>
        /// <param name="table">    The table to use as the active table for the given model</param>
        /// <param name="model">    The model to set the active material table of.</param>
        /// <returns>
        ///             BentleyStatus::eSUCCESS if successful.
        /// </returns>
    
    public static unsafe BentleyStatus SetActiveTable (MaterialTable table, DgnModel model)
        {
        StatusHandler.VerifyNotNull (table, "table");
        
        Bentley.DgnPlatform.DgnModel *_model ;
        
        Bentley.DgnPlatform.MaterialTable *_table  = table.GetNativeP();
        // allowNull is false here, so a null model is left to GetNativeDgnModelP to handle.
        _model  = DgnModel.GetNativeDgnModelP (model,false);
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_SetActiveTable (NativeMethods.MaterialManager_GetManager (), _table, _model);
                GC.KeepAlive (table);
                GC.KeepAlive (model);
        return  (BentleyStatus)_lv;
        }

        /// <summary>Creates an empty palette file </summary>
        /// <note>It does not assign it to any model, only creates a file on disk. The file is that thumbnail format </note>
        /// <param name="moniker">  The moniker.</param>
        /// <returns>
        ///             BentleyStatus::eSUCCESS if successful.
        /// </returns>
    
    public static unsafe BentleyStatus CreateEmptyPaletteFile (DgnDocumentMoniker moniker)
        {
        
        // Only this call passes allowNull true, so a null moniker reaches the native layer as a
        // null pointer.
        Bentley.DgnPlatform.DgnDocumentMoniker *_moniker  = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP (moniker,true);
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_CreateEmptyPaletteFile (NativeMethods.MaterialManager_GetManager (), _moniker);
                GC.KeepAlive (moniker);
        return  (BentleyStatus)_lv;
        }

        /// <summary>Unloads a palette and removes it from its model's MaterialTable </summary>
        /// <param name="palette">  The palette.</param>
        /// <param name="option">   The option for what to do with elements that are attached to the unloaded palette.</param>
        /// <param name="model">    The rendering model.</param>
        /// <returns>
        ///             BentleyStatus::eSUCCESS if successful.
        /// </returns>
    
    public static unsafe BentleyStatus UnloadPalette (PaletteInfo palette, PaletteUnloadOption option, DgnModel model)
        {
        StatusHandler.VerifyNotNull (palette, "palette");
        
        Bentley.DgnPlatform.DgnModel *_model ;
        
        Bentley.DgnPlatform.PaletteInfo *_palette  = palette.GetNativeP();
        _model  = DgnModel.GetNativeDgnModelP (model,false);
        // The managed option is cast to the native enum, so the two enums must keep matching
        // values.
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_UnloadPalette (NativeMethods.MaterialManager_GetManager (), _palette, (Bentley.DgnPlatform.PaletteUnloadOption)option, _model);
                GC.KeepAlive (palette);
                GC.KeepAlive (model);
        return  (BentleyStatus)_lv;
        }
        /// <summary>
        /// This attribute sits above the XML doc comment, which therefore does not attach to the
        /// method.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        /// <summary> Determines if persistence requires flushing the specified palette </summary>
        /// <param name="palette">
        /// The palette.
        /// </param>
        /// <returns>
        /// true if it succeeds, false if it fails.
        /// </returns>
    
    public static unsafe bool PalettePersistenceRequiresFlush (PaletteInfo palette)
        {
        StatusHandler.VerifyNotNull (palette, "palette");
        bool _lv ;
        Bentley.DgnPlatform.PaletteInfo *_palette  = palette.GetNativeP();
        // The result says whether FlushPalette is needed for this palette; it does not report the
        // success of an operation.
        _lv  = NativeMethods.MaterialManager_PalettePersistenceRequiresFlush (NativeMethods.MaterialManager_GetManager (), _palette);
                GC.KeepAlive (palette);
        return  _lv;
        }

        /// <summary>Writes out any required changes the specified palette in render system-specific way so that elements that
        /// reference the palette display properly. </summary>
        /// <note>For raster cell materials this would write the palette to the memory segment. It would also be a good
        ///      idea to call DrawingContext::InvalidateScene to make the changes visible.</note>
        /// <param name="palette">      The palette.</param>
        /// <param name="renderModelRef">   The dgn model reference.</param>
    
    public static unsafe BentleyStatus FlushPalette (PaletteInfo palette, DgnModelRef renderModelRef)
        {
        StatusHandler.VerifyNotNull (palette, "palette");
        
        Bentley.DgnPlatform.DgnModelRef *_renderModelRef ;
        
        Bentley.DgnPlatform.PaletteInfo *_palette  = palette.GetNativeP();
        _renderModelRef  = DgnModelRef.GetNativeDgnModelRefP (renderModelRef,false);
        // The FlushPalette summary recommends invalidating the scene afterwards so the changes
        // become visible.
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_FlushPalette (NativeMethods.MaterialManager_GetManager (), _palette, _renderModelRef);
                GC.KeepAlive (palette);
                GC.KeepAlive (renderModelRef);
        return  (BentleyStatus)_lv;
        }

        /// <summary>Copies all GeometryMap shared cell definitions from the source DgnModelRef into the destination DgnModelRef
        /// The normal "Copy Material(s)"  process will not copy shared cell defs used by GeometryMap materials </summary>
        /// <param name="destModelRef">     The destination model reference.</param>
        /// <param name="sourceModelRef">   The source model reference.</param>
    
    public static unsafe BentleyStatus CopyGeometryMapSharedCellDefs (DgnModelRef destModelRef, DgnModelRef sourceModelRef)
        {
        
        
        Bentley.DgnPlatform.DgnModelRef *_destModelRef ;
        
        Bentley.DgnPlatform.DgnModelRef *_sourceModelRef ;
        
        // Neither model ref is checked for null; both are converted with allowNull false.
        _destModelRef  = DgnModelRef.GetNativeDgnModelRefP (destModelRef,false);
        _sourceModelRef  = DgnModelRef.GetNativeDgnModelRefP (sourceModelRef,false);
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialManager_CopyGeometryMapSharedCellDefs (NativeMethods.MaterialManager_GetManager (), _destModelRef, _sourceModelRef);
                GC.KeepAlive (sourceModelRef);
                GC.KeepAlive (destModelRef);
        return  (BentleyStatus)_lv;
        }

    }
}
