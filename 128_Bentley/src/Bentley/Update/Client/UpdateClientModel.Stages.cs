using System;

namespace Bentley.Update.Client
{
    /// <summary>The step an update session has reached.</summary>
    public enum Stage
    {
        NONE,
        CHECK,
        CHECKED,
        PLANNED,
        DOWNLOAD,
        DOWNLOADED,
        INSTALL,
        INSTALLED
    }

    /// <summary>
    /// The session's progress as the update window reads it, followed from the model's own events.
    /// </summary>
    public partial class UpdateClientModel
    {
        public Stage CurrentStage { get; private set; }

        /// <summary>A check has completed in this session.</summary>
        public bool IsCheckUpdateDone { get; private set; }

        public bool IsSessionInstalling { get; private set; }

        /// <summary>What the last CheckUpdateCapabilityChanged said; allowed until told otherwise.</summary>
        public bool IsCheckUpdateAllowed { get; private set; } = true;

        private void TrackStages()
        {
            SessionBegin += (s, e) => { CurrentStage = Stage.NONE; IsCheckUpdateDone = false; };
            CheckUpdateCapabilityChanged += (s, e) => IsCheckUpdateAllowed = e.CheckUpdateAllowed;
            CheckUpdateBegin += (s, e) => CurrentStage = Stage.CHECK;
            CheckUpdateComplete += (s, e) => { CurrentStage = Stage.CHECKED; IsCheckUpdateDone = true; };
            PlanUpdateComplete += (s, e) => CurrentStage = Stage.PLANNED;
            DownloadBegin += (s, e) => CurrentStage = Stage.DOWNLOAD;
            DownloadComplete += (s, e) => CurrentStage = Stage.DOWNLOADED;
            InstallBegin += (s, e) => { CurrentStage = Stage.INSTALL; IsSessionInstalling = true; };
            InstallComplete += (s, e) => { CurrentStage = Stage.INSTALLED; IsSessionInstalling = false; };
            SessionClose += (s, e) => { CurrentStage = Stage.NONE; IsCheckUpdateDone = false; IsSessionInstalling = false; };
        }
    }
}
