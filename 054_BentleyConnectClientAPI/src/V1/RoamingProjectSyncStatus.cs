using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// Enum to denote the sync status of Roaming Profile
    /// </summary>
    [ComVisible(true), Guid("D5604110-96A2-42DF-B5A9-26E38693618B")]
    public enum RoamingProjectSyncStatus
    {
        /// <summary>
        /// When there is no cahed version
        /// </summary>
        NONEAVAILABLE,

        /// <summary>
        /// When Cached is up to date with the server
        /// </summary>
        UPTODATE,

        /// <summary>
        /// When cached version is being updated with latest from the server
        /// </summary>
        INPROGRESS,

        /// <summary>
        /// On Error while getting the latest
        /// </summary>
        SYNCERROR,

        /// <summary>
        /// When user is online but cached version is older than the server latest
        /// </summary>
        REFRESHNEEDED,

        /// <summary>
        /// When Caching and Syncing is disabled
        /// </summary>
        DISABLED,
    }
}
