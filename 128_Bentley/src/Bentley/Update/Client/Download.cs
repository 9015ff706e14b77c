using SharpBits.Base;
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

namespace Bentley.Update.Client
{
    /// <summary>
    /// Maps remote name to local name. For each remote name only the first local name added is
    /// kept.
    /// </summary>
    public class FileMap : Dictionary<string, string>
    {
        /// <summary>
        /// Add a file to the map. Duplicate entries are skipped.
        /// </summary>
        /// <param name="remoteName"></param>
        /// <param name="localName"></param>
        public void AddFile(string remoteName, string localName)
        {
            // Skipping known keys keeps Dictionary.Add from throwing on a repeated remote name;
            // the later local name is dropped.
            if (!ContainsKey(remoteName))
            {
                Add(remoteName, localName);
            }
        }
    }

    /// <summary>
    /// Download manager for Bentley's intelligent download agent.
    /// </summary>
    public class Download
    {
        /// <summary>
        /// Used as a display-name prefix. Any current-user job whose name starts with it, ignoring
        /// case, is treated as belonging to this object.
        /// </summary>
        private string m_jobName;
        /// <summary>
        /// Download complete event.
        /// </summary>
        public event EventHandler<DownloadUpdateEventArgs> DownloadComplete;
        /// <summary>
        /// Download error event.
        /// </summary>
        public event EventHandler<DownloadErrorEventArgs> DownloadError;
        /// <summary>
        /// Download updated event.
        /// </summary>
        public event EventHandler<DownloadUpdateEventArgs> DownloadUpdated;

        public int FileCount
        {
            get
            {
                if (m_fileMap == null)
                {
                    return 0;
                }
                else
                {
                    return m_fileMap.Count;
                }
            }
        }

        private FileMap m_fileMap = new FileMap();
        private BitsManager m_bitsManager = new BitsManager();
        /// <summary>
        /// Set only by Resume. While true, modification events may complete the job and raise
        /// DownloadComplete themselves.
        /// </summary>
        private bool m_isResumedJob = false;

        /// <summary>
        /// Create a new Download object.
        /// </summary>
        /// <param name="jobName">The name of the job.</param>
        public Download(string jobName)
        {
            m_bitsManager.OnInterfaceError += new EventHandler<BitsInterfaceNotificationEventArgs>(m_bitsManager_OnInterfaceError);

            m_jobName = jobName;
        }

        /// <summary>
        /// Forwards BITS interface failures as DownloadError with the raw HRESULT and no file
        /// names.
        /// </summary>
        private void m_bitsManager_OnInterfaceError(object sender, BitsInterfaceNotificationEventArgs e)
        {
            LoggerManager.GetLogger().Error("Error Detected in BITS interface. Job [{0} ({1})] - {2} (0x{3:X8}) - {4},", e.Job.JobId, e.Job.DisplayName ?? "unknown displayname", e.Description, e.HResult, e.Message ?? "empty message");
            if(DownloadError != null)
            {
                DownloadError(this, new DownloadErrorEventArgs(e.HResult, e.Message));
            }
        }

        /// <summary>
        /// Create a new Download object with a specific filemap entry.
        /// </summary>
        /// <param name="files">A filemap object that has the download locations and remote files</param>
        public Download(FileMap files)
        {
            // Keeps the caller's map instance, so AddFile through either reference changes both.
            m_fileMap = files;
        }

        /// <summary>
        /// Add a file and location for download.
        /// </summary>
        /// <param name="remoteName">The remote location of the file.</param>
        /// <param name="localName">The local name of the file.</param>
        public void AddFile(string remoteName, string localName)
        {
            this.m_fileMap.AddFile(remoteName, localName);
        }
        /// <summary>
        /// Start the downloaded.
        /// </summary>
        /// <param name="downloadPackageArgs">The download package arguments.</param>
        /// <param name="jobPriority">Job priority.</param>
        public void Start(DownloadBeginPackageArgs downloadPackageArgs, JobPriority jobPriority = JobPriority.Normal)
        {
            // Refreshes the job list before GetJob, so a job left from an earlier run is reused
            // instead of creating a second one.
            m_bitsManager.EnumJobs(JobOwner.CurrentUser);

            int jobCount = 0;

            BitsJob job = GetJob();

            if (job == null)
            {
                job = m_bitsManager.CreateJob(m_jobName, JobType.Download);
            }
            else
            {
                // A reused job counts as one, so it is resumed even when no new file passes the
                // checks below.
                jobCount++;
            }

            if (downloadPackageArgs.BitsCredentials != null)
            {
                job.AddCredentials(downloadPackageArgs.BitsCredentials);

                LoggerManager.GetLogger().Info( String.Format("BitsJob::Start (): Added BITS Credentials UserName={0}, AuthenticationScheme={1}, AuthenticationTarget={2}",
                                    downloadPackageArgs.BitsCredentials.UserName,
                                    downloadPackageArgs.BitsCredentials.AuthenticationScheme,
                                    downloadPackageArgs.BitsCredentials.AuthenticationTarget ) );
            }
            job.Priority = jobPriority;

            // Proxy values reach the job only through Update, after all three are set.
            if (downloadPackageArgs.UseProxy)
            {
                job.ProxySettings.ProxyUsage = downloadPackageArgs.ProxyUsage;
                job.ProxySettings.ProxyList = downloadPackageArgs.ProxyList;
                job.ProxySettings.ProxyBypassList = downloadPackageArgs.ProxyBypassList;
                job.ProxySettings.Update();

                LoggerManager.GetLogger().Info( String.Format("BitsJob::Start (): Proxy Settings ProxyUsage={0}, ProxyList={1}, ProxyBypassList={2}",
                                    job.ProxySettings.ProxyUsage,
                                    job.ProxySettings.ProxyList,
                                    job.ProxySettings.ProxyBypassList ) );
            }
            else
            {
                job.ProxySettings.ProxyUsage = ProxyUsage.NoProxy;

                LoggerManager.GetLogger().Info( String.Format( "BitsJob::Start (): Proxy Settings ProxyUsage={0}",
                                    job.ProxySettings.ProxyUsage ) );
            }

            LinkHandlers(job);

            // A file with a null name or a failed existence check raises DownloadError and is
            // skipped. The remaining files are still added.
            foreach (var item in m_fileMap.Keys)
            {
                var localName = m_fileMap[item];
                var remoteName = Utils.FixUri(item);

                if (localName == null || remoteName == null)
                {
                    LoggerManager.GetLogger().Error("Cannot add NULL value for download {0} => {1}", remoteName, localName);
                    if (DownloadError != null)
                    {
                        DownloadError(this, new DownloadErrorEventArgs(160, "Cannot add NULL values for remote file name or local file name", localName, remoteName));
                    }
                }
                else if (!RemoteFileExists(remoteName))
                {
                    // Any failure of the HEAD request, such as 404, 401, a timeout or a name
                    // lookup, is reported as ConnectFailure.
                    string errorMsg = String.Format("Remote file '{0}' does not exists", remoteName);
                    LoggerManager.GetLogger().Error(errorMsg);
                    if (DownloadError != null)
                    {
                        DownloadError(this, new DownloadErrorEventArgs((int)WebExceptionStatus.ConnectFailure, errorMsg, localName, remoteName));
                    }
                }
                else
                {
                    LoggerManager.GetLogger().Debug("Adding file to download {0} => {1}", remoteName, localName);
                    job.AddFile(remoteName, localName);
                    jobCount++;
                }
            }

            LoggerManager.GetLogger().Debug("Count of files to download {0}", jobCount);

            //try to cancel, if there are no files
            try
            {
                // A new BITS job starts suspended and transfers only after Resume. A job with
                // nothing to download is cancelled, not left queued. Failures are logged and
                // rethrown.
                if (jobCount > 0)
                {
                    job.Resume();
                }
                else
                {
                    job.Cancel();
                }
            }
            catch (System.Exception e)
            {
                LoggerManager.GetLogger().Error("Error in {0} - {1}", MethodBase.GetCurrentMethod().Name, e.Message);
                LoggerManager.GetLogger().Trace("{0}", Utils.PrintAllExceptions(e));
                throw;
            }
        }
        /// <summary>
        /// Link up to the current downloads
        /// </summary>
        public void LinkToCurrentDownloads()
        {
            // Reattaches handlers to jobs that already exist, so events from transfers started
            // earlier reach this object.
            List<BitsJob> currentJobs = BentleyJobs;
            if (currentJobs != null && currentJobs.Count > 0)
            {
                foreach (BitsJob job in currentJobs)
                {
                    LinkHandlers(job);       //relink up to the bits manager
                }
            }
        }
        /// <summary>
        /// Dispose of download event.
        /// </summary>
        public void Dispose()
        {
            // Only detaches handlers. The BITS jobs keep running and stay queued.
            var jobs = this.BentleyJobs;
            if (jobs != null && jobs.Count > 0)
            {
                foreach (var job in jobs)
                {
                    this.UnlinkHandlers(job);
                }
            }
        }
        /// <summary>
        /// Link event handlers.
        /// </summary>
        /// <param name="job">The bits job to listen to events on.</param>
        private void LinkHandlers(BitsJob job)
        {
            LoggerManager.GetLogger().Debug("Linking Bits Job [{0}]", job.DisplayName);
            // BITS raises only the callbacks selected in NotificationFlags, so these three must be
            // requested.
            job.NotificationFlags = NotificationFlags.JobTransferred | NotificationFlags.JobErrorOccured | NotificationFlags.JobModified;
            // Each call adds another subscription, so linking the same job twice delivers each
            // event twice.
            job.OnJobTransferred += job_OnJobTransferred;
            job.OnJobError += job_OnJobError;
            job.OnJobModified += job_OnJobModified;
        }

        /// <summary>
        /// Unlink event handlers.
        /// </summary>
        /// <param name="job">The bits job to unlink.</param>
        private void UnlinkHandlers(BitsJob job)
        {
            LoggerManager.GetLogger().Debug("Unlinking Bits Job [{0}]", job.DisplayName);
            job.OnJobTransferred -= job_OnJobTransferred;
            job.OnJobError -= job_OnJobError;
            job.OnJobModified -= job_OnJobModified;
        }

        //Job_OnJobModified OnJobModified event. Each time progress changes
        private void job_OnJobModified(object sender, JobNotificationEventArgs e)
        {
            try
            {
                // Progress covers every file of every prefix-matched job, not only the job that
                // raised the event.
                var args = new DownloadUpdateEventArgs();
                bool downloadComplete = false;
                bool allJobsComplete = true;

                foreach (var job in BentleyJobs)
                {
                    // EnumFiles refreshes the file list and each file's progress before reading
                    // them.
                    job.EnumFiles();

                    if (job.Files != null)
                    {
                        bool jobComplete = true;
                        bool jobHasFiles = false;
                        foreach (var file in job.Files)
                        {
                            args.Add(new DownloadUpdate(file.RemoteName, file.LocalName,
                            file.Progress == null ? 0 : file.Progress.BytesTotal,
                            file.Progress == null ? 0 : file.Progress.BytesTransferred,
                            file.Progress == null ? false : file.Progress.Completed));

                            jobHasFiles = true;
                            jobComplete = jobComplete && file.Progress.BytesTotal == file.Progress.BytesTransferred && file.Progress.BytesTotal != 0;
                        }
                        jobComplete = jobComplete && jobHasFiles;
                        allJobsComplete = allJobsComplete && jobComplete;
                        downloadComplete = allJobsComplete;

                        //The resumed job will not always send the OnJobTransferred event when the job is complete!
                        //Check if all bytes have been transfered and manually call the complete job.
                        if (jobComplete && m_isResumedJob)
                        {
                            job.Complete();
                        }
                    }
                }

                //no complete download event is sent, since we use file progresses from the sender's object model
                //to set download complete, we need to know when all bytes transfered == bytes total.
                if (this.DownloadUpdated != null)
                {
                    this.DownloadUpdated(sender, args);
                }

                if (this.DownloadComplete != null)
                {
                    // Fresh jobs report completion through job_OnJobTransferred. Here it is raised
                    // only for resumed jobs.
                    if (downloadComplete && m_isResumedJob)
                    {
                        this.DownloadComplete(sender, args);
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // Only NullReferenceException is logged and swallowed, so a missing file or
                // progress does not escape the BITS callback. Other exceptions propagate.
                LoggerManager.GetLogger().Error("Error in {0} - {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
                LoggerManager.GetLogger().Trace("{0}", Utils.PrintAllExceptions(ex));
            }
        }
        /// <summary>
        /// Job error handler.
        /// </summary>
        /// <param name="sender">The job that is sending the error event.</param>
        /// <param name="e">The parameters of the error event.</param>
        private void job_OnJobError(object sender, JobErrorNotificationEventArgs e)
        {
            // The arguments carry the failing file's names. The sender is this object, whereas the
            // update events pass on the BITS sender.
            DownloadErrorEventArgs args = new DownloadErrorEventArgs(e.Error.ErrorCode, e.Error.Description, e.Error.File.LocalName, e.Error.File.RemoteName);
            if (this.DownloadError != null)
            {
                this.DownloadError(this, args);
            }
        }
        //Job_OnJobTransferred OnJobTransferred event. It only fires when the whole job is complete. Not when a file is complete
        private void job_OnJobTransferred(object sender, JobNotificationEventArgs e)
        {
            var args = new DownloadUpdateEventArgs();

            foreach (var job in BentleyJobs)
            {
                job.EnumFiles();
                if (job.Files != null)
                {
                    // BITS makes downloaded files available under their local names only after
                    // Complete. It is called for every matching job with a file list, not just the
                    // sender.
                    job.Complete();

                    foreach (var file in job.Files)
                    {
                        args.Add(new DownloadUpdate(file.RemoteName, file.LocalName,
                        file.Progress == null ? 0 : file.Progress.BytesTotal,
                        file.Progress == null ? 0 : file.Progress.BytesTransferred,
                        file.Progress == null ? false : file.Progress.Completed));
                    }
                }
            }

            if (this.DownloadComplete != null)
            {
                this.DownloadComplete(sender, args);
            }
        }
        /// <summary>
        /// Pause all jobs.
        /// </summary>
        public void Pause()
        {
            foreach (var job in BentleyJobs)
            {
                job.Suspend();
            }
        }
        /// <summary>
        /// Resume downloads.
        /// </summary>
        public void Resume()
        {
            // Set before resuming, so modification events after the resume can detect completion.
            m_isResumedJob = true;
            foreach (var job in BentleyJobs)
            {
                UnlinkHandlers(job);
                LinkHandlers(job);
                // Makes the current user the job's owner before it is resumed.
                job.TakeOwnership();
                job.Resume();
            }
        }
        /// <summary>
        /// Cancel jobs.
        /// </summary>
        public void Cancel()
        {
            foreach (var job in BentleyJobs)
            {
                job.Cancel();
            }
        }
        /// <summary>
        /// Get the job associated with the package.
        /// </summary>
        /// <returns>A BITS job</returns>
        private BitsJob GetJob()
        {
            // Returns the first match in the manager's enumeration order. Start ignores any
            // further matching jobs.
            var jobs = BentleyJobs;
            if (jobs.Count > 0)
            {
                return jobs[0];
            }
            return null;
        }

        /// <summary>
        /// Obtain a list of all Bentley jobs running.
        /// </summary>
        internal List<BitsJob> BentleyJobs
        {
            get
            {   

                // A new list is built on each call. It is empty when nothing matches, and jobs
                // without a display name are skipped.
                List<BitsJob> jobs = new List<BitsJob>();

                try
                {
                    // .NET only enumerates the jobs if we don't have any jobs cached
                    EnsureJobsLoaded();

                    // Check the display names of the jobs and find the bentley jobs
                    foreach (var item in m_bitsManager.Jobs)
                    {
                        // Prefix match ignoring case. For example, the name "Upd" matches the jobs
                        // "Update" and "UPD 2".
                        if (!string.IsNullOrEmpty(item.Value.DisplayName) && item.Value.DisplayName.StartsWith(m_jobName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            jobs.Add(item.Value);
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                    LoggerManager.GetLogger().Error("BentleyJobs: Failed to find Bentley jobs {0}", ex);
                    throw ex;
                }

                return jobs;
            }
        }

        public bool JobsActive
        {
            get
            {
                // .NET only enumerates the jobs if we don't have any jobs cached
                EnsureJobsLoaded();

                foreach (var item in m_bitsManager.Jobs)
                {
                    // Decided by the first matching job alone. Error, transient error,
                    // transferred, acknowledged and cancelled count as inactive, and any other
                    // state as active. The result is false when no job matches.
                    if (item.Value.DisplayName.StartsWith(m_jobName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        //Checking non active jobs
                        switch (item.Value.State)
						{
							case JobState.Error:
							case JobState.TransientError:
							case JobState.Transferred:
							case JobState.Acknowledged:
							case JobState.Cancelled:
								return false;
							default:
								return true;
							}
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Cancel the active downloads.
        /// </summary>
        /// <param name="jobName"></param>
        public static void KillActiveDownloads(string jobName)
        {
            // A temporary instance used only to find matching jobs by name.
            Download downloader = new Download(jobName);
            foreach (var job in downloader.BentleyJobs)
            {
                job.Cancel();
            }
        }

        /// <summary>
        /// Ensures the jobs have been enumerated.
        /// </summary>
        private void EnsureJobsLoaded()
        {
            // Enumerates only when no jobs are cached. Otherwise the cached list is used as is.
            if (m_bitsManager.Jobs == null || m_bitsManager.Jobs.Count == 0)
            {
                m_bitsManager.EnumJobs(JobOwner.CurrentUser);
            }
        }

        /// <summary>
        /// Determines whether [is remote file found] [the specified remote file URI].
        /// </summary>
        /// <param name="remoteFileUri">The remote file URI.</param>
        /// <returns></returns>
        private bool RemoteFileExists(string remoteFileUri)
        {
            HttpWebResponse response = null;
            // HEAD checks existence without fetching the body. The cast holds only for http and
            // https URIs.
            var request = (HttpWebRequest)WebRequest.Create(remoteFileUri);
            request.Method = "HEAD";

            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                LoggerManager.GetLogger().Error("RemoteFileExists failed -  {0}", ex.Status);
                LoggerManager.GetLogger().Trace("RemoteFileExists failed -  {0}", Utils.PrintAllExceptions(ex));

                HttpWebResponse httpWebResponse = ex.Response as HttpWebResponse;

                if (null != httpWebResponse)
                {
                    LoggerManager.GetLogger().Error("RemoteFileExists HttpWebResponse: -  {0} - {1} : {2}",
                                httpWebResponse.ResponseUri,
                                httpWebResponse.StatusCode,
                                httpWebResponse.StatusDescription );

                }

                return false;
            }
            finally
            {
                if (response != null)
                {
                    // Closing the response releases its connection, since unclosed responses hold
                    // connections that later requests to the same host wait for.
                    response.Close();
                }
            }
            return true;
        }
    }
}
