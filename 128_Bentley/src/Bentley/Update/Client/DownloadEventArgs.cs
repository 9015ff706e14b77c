using System;
using System.Collections.Generic;

namespace Bentley.Update.Client
{
    /// <summary>
    /// DownloadEventArgs Class.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        private List<string> m_files;
        /// <summary>
        /// Create a new DownloadEventArgs.
        /// </summary>
        /// <param name="downloadedFiles">The list of downloaded files.</param>
        public DownloadEventArgs(List<string> downloadedFiles)
        {
            // Keeps the caller's list. Files returns that same instance, so changes made by either
            // side are shared.
            m_files = downloadedFiles;
        }
        /// <summary>
        /// List of files.
        /// </summary>
        public List<string> Files
        {
            get { return m_files; }
        }
    }
}
