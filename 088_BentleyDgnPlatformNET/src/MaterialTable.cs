using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET  
{   /// <summary>
/// Represents a material table. A material table is a collection of materials.
/// </summary>
public partial class MaterialTable : IDisposable
    {
    /// <summary>
    /// Pointer to the native table this wrapper works on; every member passes it straight to
    /// NativeMethods, so it must stay valid until Destroy or FinalizeNative runs.
    /// </summary>
    private unsafe Bentley.DgnPlatform.MaterialTable* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Hands out the raw native pointer without keeping this wrapper alive; the caller must hold a
    /// reference to the wrapper for as long as it uses the pointer.
    /// </summary>
    public unsafe Bentley.DgnPlatform.MaterialTable* GetNativeP ()
        {
        
        return  m_native;
        
        }
        /// <summary> Gets the  name of this material table. </summary>
    public unsafe string Name { get { return Convert.WStringToManaged (NativeMethods.MaterialTable_GetName (m_native)); }}
        /// <summary> Gets the description  of this material table </summary>
    public unsafe string Description { get { return Convert.WStringToManaged (NativeMethods.MaterialTable_GetDescription (m_native)); }}
        /// <summary> Resets this material table to its default state, modifies self  </summary>
    public unsafe void InitDefaults() 
        {
       NativeMethods.MaterialTable_InitDefaults (m_native);
        return;
        }
        /// <summary> Determines if this material table is the same as the input material table </summary>
        /// <param name="rhs">         An DgnPlatform.MaterialTable that is on the right-hand-side of the '='
        ///     sign </param>
        /// <returns>
        /// true if they are the same, false if not.
        /// </returns>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals(MaterialTable rhs) 
        {
        // Reads rhs.m_native directly, so a null rhs throws NullReferenceException here rather
        // than going through StatusHandler.VerifyNotNull.
        bool _lv = NativeMethods.MaterialTable_Equals (m_native, rhs.m_native);
                // Keeps rhs reachable until the native compare returns, so its finalizer cannot
                // free the native table while it is still being read.
                GC.KeepAlive (rhs);
        return  _lv;
        }
        /// <summary> Duplicates another material table modifies self </summary>
        /// <param name="rhs">         An DgnPlatform.MaterialTable that is on the right-hand-side of the '='
        ///     sign </param>

    public unsafe void Copy(MaterialTable rhs) 
        {
       // The native copy overwrites this table's contents in place; rhs is only read.
       NativeMethods.MaterialTable_Copy (m_native, rhs.m_native);
                GC.KeepAlive (rhs);
        return;
        }
        /// <summary> Gets the palette name based on the source file this material table was loaded from </summary>
        /// <returns>
        /// The palette name
        /// </returns>
    public unsafe DgnDocumentMoniker GetSource() 
        {

        // Passes this wrapper to the conversion, which ties the returned moniker to this table.
        return  Convert.DgnDocumentMonikerToManaged (NativeMethods.MaterialTable_GetSource (m_native), this);

        }
        /// <summary> Sets the source palette file name this material table is to be  saved to </summary>
        /// <param name="source">      Full pathname of the source file </param>
    public unsafe void SetSource(DgnDocumentMoniker source) 
        {
        // The false argument passed with source is the same flag that SetRenderDgn and the other
        // non-nullable calls pass.
        Bentley.DgnPlatform.DgnDocumentMoniker *_source  = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP (source,false);
       NativeMethods.MaterialTable_SetSource (m_native, _source);
                GC.KeepAlive (source);
        return;
        }

        /// <summary> Gets the DgnFile this material table is to be  used with to render instances of its
        /// materials. For raster cell materials this is the rasters RGB palette for example </summary>
        /// <returns>
        /// The rendering DgnFile
        /// </returns>
    public unsafe DgnFile GetRenderDgn() 
        {

        return  Convert.DgnFileToManaged (NativeMethods.MaterialTable_GetRenderDgn (m_native));

        }
        /// <summary> Sets the DgnFile this material table is to be used with to render instances of its materials. </summary>
        /// <param name="renderDgn">   The rendering file </param>
    public unsafe void SetRenderDgn(DgnFile renderDgn) 
        {
        // Converts the managed file to its native pointer; renderDgn must stay reachable until the
        // native call below returns, which the KeepAlive after it ensures.
        Bentley.DgnPlatform.DgnFile *_renderDgn  = DgnFile.GetNativeDgnFileP (renderDgn,false);
       NativeMethods.MaterialTable_SetRenderDgn (m_native, _renderDgn);
                GC.KeepAlive (renderDgn);
        return;
        }

        /// <summary> Puts an assignment into the material table  </summary>
        /// <remarks> This will also Save the table with the new assignment </remarks>
        /// <param name="assignment">
        /// The assignment to add or update. On return its materialId will be set to its new value
        /// </param>
    public unsafe void AddAssignment(MaterialAssignment assignment) 
        {
        
        // Rejects a null assignment before GetNativeP dereferences it.
        StatusHandler.VerifyNotNull (assignment, "assignment");
        Bentley.DgnPlatform.MaterialAssignment *_assignment  = assignment.GetNativeP();
       NativeMethods.MaterialTable_AddAssignment (m_native, _assignment);
                // Keeps the assignment alive through the native call, which writes the new
                // material id back into it.
                GC.KeepAlive (assignment);
        return;
        }
        /// <summary> Deletes an attachment existing assignment in its material table  </summary>
        /// <remarks> This also saves the changed table </remarks>
    public unsafe StatusInt DeleteAssignment(MaterialAssignment assignment) 
        {
        
        StatusHandler.VerifyNotNull (assignment, "assignment");
        StatusInt _lv;
        Bentley.DgnPlatform.MaterialAssignment *_assignment  = assignment.GetNativeP();
        // Only the raw status is copied into the result; unlike MaterialStore.ReloadFile, no
        // StatusHandler.HandleStatus call is made, so a failure comes back as a value and is not
        // raised.
        _lv.m_status = NativeMethods.MaterialTable_DeleteAssignment (m_native, _assignment);
                GC.KeepAlive (assignment);
        return  _lv;
        }

        /// <summary> Put a PaletteInfo into the material table </summary>
        /// <param name="palette">     the palette to add </param>
    public unsafe void AddPalette(PaletteInfo palette) 
        {
        
        StatusHandler.VerifyNotNull (palette, "palette");
        Bentley.DgnPlatform.PaletteInfo *_palette  = palette.GetNativeP();
       // The native table receives the palette's native pointer; no GC.KeepAlive follows this
       // call, unlike the other methods here.
       NativeMethods.MaterialTable_AddPalette (m_native, _palette);
        return;
        }
        /// <summary> Returns the list of PaletteInfos </summary>
        /// <returns>
        /// List of PaletteInfos
        /// </returns>
    public unsafe PaletteInfo [] GetPaletteList() 
        {

        return  Convert.PaletteListToManaged (NativeMethods.MaterialTable_GetPaletteList (m_native));

        }
        #region "Dispose"
        /// <summary>
        /// Dispose(true) releases through Destroy; the finalizer path uses FinalizeNative instead,
        /// because other managed objects may already be finalized at that point.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                Destroy();
                }
            else
                {
                FinalizeNative();
                }
            }
        /// <summary>
        /// Suppresses finalization after explicit disposal so the native table is not released a
        /// second time.
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }


        #endregion    
    }
}
