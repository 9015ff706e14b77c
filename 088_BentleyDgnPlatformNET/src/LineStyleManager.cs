/*
 * Holds a raw pointer to a native line-style manager, which only the internal constructor sets and
 * GetNativeP returns as is. The static Reinitialize needs no instance; it calls the native
 * reinitialize function and returns its status.
 */
namespace Bentley.DgnPlatformNET
    {
    public class LineStyleManager
        {
        private unsafe Bentley.DgnPlatform.LineStyleManager* m_native;
        // get native object
        public unsafe Bentley.DgnPlatform.LineStyleManager* GetNativeP ()
            {
            return m_native;
            }
        internal unsafe LineStyleManager (Bentley.DgnPlatform.LineStyleManager* peer)
            {
            m_native = peer;
            }

        public unsafe static BentleyStatus Reinitialize ()
            {
            Bentley.DgnPlatformNET.BentleyStatus nativeretVal = (Bentley.DgnPlatformNET.BentleyStatus)Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNETLSSReinitialize ();
            return (Bentley.DgnPlatformNET.BentleyStatus) nativeretVal;
            }

        }
    }
