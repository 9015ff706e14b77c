using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET  
{   /// <summary>
/// Represents a storage location that materials are kept in.
/// </summary>
public partial class MaterialStore : IDisposable
    {
    /// <summary>
    /// Native store pointer; every member here passes it to NativeMethods without a null check.
    /// </summary>
    private unsafe Bentley.DgnPlatform.IMaterialStore* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    internal unsafe Bentley.DgnPlatform.IMaterialStore* GetNativeP ()
        {
        
        return  m_native;
        
        }
        /// <summary> Gets the store moniker </summary>
        /// <returns>
        /// The store moniker
        /// </returns>
    public unsafe DgnDocumentMoniker GetStoreMoniker() 
        {

        // Passes this store so the returned moniker is tied to this wrapper.
        return  Convert.DgnDocumentMonikerToManaged (NativeMethods.MaterialStore_GetStoreMoniker (m_native), this);

        }
        /// <summary> Determins if the material store can be written to </summary>
        /// <returns>
        /// true if is writeable
        /// </returns>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsWriteable() 
        {

        return  NativeMethods.MaterialStore_IsWriteable (m_native);

        }
        /// <summary> Forces a reload of this file from disk.</summary>
    public unsafe BentleyStatus ReloadFile() 
        {
        Bentley.DgnPlatformNET.BentleyStatus _lv = NativeMethods.MaterialStore_ReloadFile (m_native);
        // Unlike most calls in these wrappers, a failed status goes through
        // StatusHandler.HandleStatus before it is returned.
        StatusHandler.HandleStatus ((int)_lv);
        return  (BentleyStatus)_lv;
        }

        #region "Dispose"
        /// <summary>
        /// Explicit disposal goes through Destroy and finalization through FinalizeNative, so each
        /// native release path runs only once.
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
        /// Suppresses the finalizer once Dispose has released the native store.
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }


        #endregion    
    }
}
