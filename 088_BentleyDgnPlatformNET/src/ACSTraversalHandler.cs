using System.Runtime.InteropServices;
#pragma warning disable 0612

/// @addtogroup DGNECObjectsGroup
/// @beginGroup


namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Manager implemented base class for dealing with ACS hierarchy traversal.
    /// </summary>
    public abstract class ACSTraversalHandler
        {
        /// <summary>
        /// Gets the options for the ACS traversal.
        /// </summary>
        public abstract int GetACSTraversalOptions ();

        /// <summary>
        /// Called for each ACS found during the traversal.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public abstract bool HandleACSTraversal (string name, string description, ACSType acsType, ACSFlags flags);
        }
    }

/// @endGroup
