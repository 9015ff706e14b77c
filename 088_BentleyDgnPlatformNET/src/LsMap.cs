/*
 * Base wrapper for a native line-style map, extended by LsSystemMap and LsDgnFileMap; m_native is
 * protected, so derived classes work on the same pointer. Entries are looked up by style id
 * through native calls. Release runs through Dispose or the finalizer.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    // Disable warning for unused private field m_conatiner, which is used to tie the lifetime of the native object 
    // to its container like wrapper
    #pragma warning disable 0169

    public partial class LsMap : System.IDisposable
        {
        private unsafe ReleaseMarshaller* m_marshaller;
        private Object m_mapContainer = null;
        protected unsafe Bentley.DgnPlatform.LsMap* m_native;

        ~LsMap ()
            {
            Dispose (false);
            }

        public unsafe LsLocationType LocationType
            {
            get
                {
                // Cast by underlying value from the native map type, like LsEntry.LocationType.
                LsLocationType __retVal = (LsLocationType) Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsMapGetType ((Bentley.DgnPlatform.LsMap*)m_native);
                return __retVal;
                }
            }

        public unsafe LsEntry GetLineStyleEntry (System.Int32 styleId)
            {
            // Each call performs a fresh native lookup for styleId and builds a new LsEntry
            // through Convert.LsEntryToManaged, passing this map along with the native pointer.
            Bentley.DgnPlatformNET.LsEntry __retVal = Bentley.DgnPlatformNET.Convert.LsEntryToManaged (Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsMapGetMapEntry ((Bentley.DgnPlatform.LsMap*)m_native, styleId), this);
            return __retVal;
            }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (Boolean disposing)
            {
            if (disposing)
                {
                // Explicit Dispose takes Destruct; the finalizer goes straight to FreeNative.
                Destruct ();
                }
            else
                {
                FreeNative ();
                }
            }
        public void Dispose ()
            {
            Dispose (true);
            // Keeps the finalizer from releasing a second time after an explicit Dispose.
            System.GC.SuppressFinalize (this);
            }
        }
    }
