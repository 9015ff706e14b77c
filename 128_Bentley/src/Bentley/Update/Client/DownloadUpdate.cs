using System;
using System.Collections.Generic;

namespace Bentley.Update.Client
{
    /// <summary>
    /// A snapshot of one file's progress at event time. It does not follow later job changes.
    /// BytesTotal is 0 when the size is unknown or progress was unavailable.
    /// </summary>
    public class DownloadUpdate
    {
        public String RemoteFileName;
        public String LocalFileName;
        public UInt64 BytesTotal;
        public UInt64 BytesTransferred;
        public bool Completed;
        /// <summary>
        /// Never set in this class. It is left for callers to attach their own data.
        /// </summary>
        public object Tag;
        /// <summary>
        /// Create a DownloadUpdate object.
        /// </summary>
        /// <param name="remoteFileName"></param>
        /// <param name="localFileName"></param>
        /// <param name="bytesTotal"></param>
        /// <param name="bytesTransferred"></param>
        /// <param name="completed"></param>
        public DownloadUpdate(string remoteFileName, string localFileName, UInt64 bytesTotal, UInt64 bytesTransferred, bool completed)
        {
            RemoteFileName = remoteFileName;
            LocalFileName = localFileName;
            BytesTotal = bytesTotal;
            BytesTransferred = bytesTransferred;
            Completed = completed;
        }
    }

    /// <summary>
    /// DownloadUpdateEventArgs Class.
    /// </summary>
    public class DownloadUpdateEventArgs : EventArgs
    {
        private List<DownloadUpdate> m_updates;
        /// <summary>
        /// Create a new DownloadUpdateEventArgs.
        /// </summary>
        public DownloadUpdateEventArgs(List<DownloadUpdate> updates)
        {
            // Keeps the caller's list itself, not a copy.
            m_updates = updates;
        }



        /// <summary>
        /// Updates stays null until the first Add, so listeners may get null instead of an empty
        /// list.
        /// </summary>
        public DownloadUpdateEventArgs() {}

        /// <summary>
        /// Add an update to the download update event args.
        /// </summary>
        /// <param name="update"></param>
        public void Add(DownloadUpdate update)
        {
            if (m_updates == null)
            {
                m_updates = new List<DownloadUpdate>();
            }

            // The list is created before this check, so after only null adds Updates is an empty
            // list rather than null.
            if (update == null)
            {
                LoggerManager.GetLogger().Warn("Download.Add - Somehow we have a DownloadUpdate added that is null");
                return;
            }

            m_updates.Add(update);
        }

        /// <summary>
        /// Return a List of DownloadUpdate objects.
        /// </summary>
        public List<DownloadUpdate> Updates
        {
            get { return m_updates; }
        }
    }
}
