namespace Bentley.Connect.Client.Service.Server.V1
{
    /// <summary>
    /// The codes GetRoamingProjectSyncStatus returns for a project's roaming settings, written from that caller. The
    /// client reads the code as its RoamingProjectSyncStatus, so a code with a counterpart there has its value; sync
    /// waiting for its schedule has none, and the two failures found before any status is read (no signed-in user; no
    /// plug-in or no registration of the project) are negative.
    /// </summary>
    public enum SyncJobStatus
    {
        JOB_PREREQ_NOT_AVAILABLE = -2,
        JOB_AUTH_FAILED = -1,
        /// <summary>No settings are cached for the project (NONEAVAILABLE).</summary>
        JOB_NONE_AVAILABLE = 0,
        /// <summary>The cache is being brought up to date (INPROGRESS).</summary>
        JOB_INPROGRESS = 2,
        /// <summary>The last sync failed (SYNCERROR).</summary>
        JOB_ERROR_FILE_NOT_FOUND = 3,
        /// <summary>Newer settings are cached and wait for the user to take them into the product (REFRESHNEEDED).</summary>
        JOB_WAITING_FOR_USER_PERMISSION = 4,
        /// <summary>Sync is off for the project (DISABLED).</summary>
        JOB_SYNC_DISABLED = 5,
        /// <summary>Sync is on and waits for its next scheduled run.</summary>
        JOB_WAITING_FOR_USER_SCHEDULE = 6
    }
}
