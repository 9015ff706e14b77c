/*
 * Wraps the native system line-style map. Every GetSystemMap call builds a new LsSystemMap around
 * the pointer that native code returns, and each one passes the fixed string
 * "SuppressReferenceCount" to the LsMap base.
 */
namespace Bentley.DgnPlatformNET
    {
    public partial class LsSystemMap : LsMap
        {
        internal unsafe LsSystemMap (Bentley.DgnPlatform.LsSystemMap* peer) : base ((Bentley.DgnPlatform.LsMap*)peer, "SuppressReferenceCount")
            {
            }

        public unsafe static LsSystemMap GetSystemMap ()
            {
            Bentley.DgnPlatformNET.LsSystemMap __retVal = new Bentley.DgnPlatformNET.LsSystemMap (Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsSystemMapCallStaticMethod ());
            return __retVal;
            }

        }
    }
