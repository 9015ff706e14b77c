/*
 * Reads shared cell data through a native query handler. Three option flags come back as one-byte
 * bools. The definition is looked up in a given file and wrapped as a managed Element. The
 * override flags are copied out of native memory into a managed value. Each method forwards the
 * handler and element handle as IntPtr and keeps no state between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{    
    /// <summary>
    /// Class for examining SharedCell element data
    /// </summary>	
    public partial class SharedCellQuery : DisplayableElement
    {
        unsafe private Bentley.DgnPlatform.ISharedCellQuery* m_handler;

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetMlineScaleOption(Bentley.DgnPlatform.ISharedCellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return SharedCellQueryManaged.GetMlineScaleOption((IntPtr)handler, (IntPtr)eh);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetDimScaleOption(Bentley.DgnPlatform.ISharedCellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return SharedCellQueryManaged.GetDimScaleOption((IntPtr)handler, (IntPtr)eh);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetDimRotationOption(Bentley.DgnPlatform.ISharedCellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return SharedCellQueryManaged.GetDimRotationOption((IntPtr)handler, (IntPtr)eh);
        }

        /// <summary>
        /// Gets the SharedCell definition for a SharedCell instance
        /// </summary>
        public unsafe static Element GetDefinition(Bentley.DgnPlatform.ISharedCellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh, DgnFile dgnFile)
        {
            Bentley.DgnPlatform.DgnFile* pDgnFile = DgnFile.GetNativeDgnFileP(dgnFile,false);

            Bentley.DgnPlatform.ElementRefBase* ptr = SharedCellQueryManaged.GetDefinition((IntPtr)handler, (IntPtr)eh, (IntPtr)pDgnFile);
            // Keeps dgnFile reachable until the native lookup has returned, because only its raw
            // pointer was passed down.
            System.GC.KeepAlive(dgnFile);

            // The native element reference is wrapped only after the lookup has finished, so the
            // result reflects whatever definition the native call returned.
            return Convert.ElementToManaged (ptr);
        }

        /// <summary>
        /// Gets the shared cell overrides for an element.
        /// </summary>
        public unsafe static SharedCellOverrideFlags GetSharedCellOverrides(Bentley.DgnPlatform.ISharedCellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            void* result = SharedCellQueryManaged.GetSharedCellOverrides((IntPtr)handler, (IntPtr)eh).ToPointer();
            // The override flags are read as one 16-bit value. The returned pointer must address
            // at least two readable bytes, because it is dereferenced with no null check.
            ushort* pFlags = (ushort*)result;
            SharedCellOverrideFlags scOverridesFlags = new SharedCellOverrideFlags();
            // The ushort is copied by value, so the returned flags no longer refer to the native
            // memory afterwards.
            scOverridesFlags.AllFlags = *pFlags;
            return scOverridesFlags;
        }
    }
}
