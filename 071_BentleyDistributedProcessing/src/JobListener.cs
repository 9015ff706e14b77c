using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Bentley.Logging;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Singleton class that publishes events (such as CreatedEventArgs) when other associated machines on the network create, delete, or 
    /// update jobs, workers or progress values
    /// </summary>
    public class JobListener
    {
        #region Private properties
        private static JobListener m_instance;

        /// <summary>
        /// Cancel event.
        /// </summary>
        private JobCanceledEventHandler m_canceled;

        /// <summary>
        /// Job created event.
        /// </summary>
        private JobCreatedEventHandler m_created;

        /// <summary>
        /// Job deleted event.
        /// </summary>
        private JobDeletedEventHandler m_deleted;

        /// <summary>
        /// Info update event.
        /// </summary>
        private JobInfoUpdateEventHandler m_infoUpdated;

        /// <summary>
        /// Progress update event.
        /// </summary>
        private JobProgressUpdateEventHandler m_progressUpdated;

        /// <summary>
        /// Status update event.
        /// </summary>
        private JobStatusUpdateEventHandler m_statusUpdated;

        /// <summary>
        /// Worker added event.
        /// </summary>
        private WorkerAddedEventHandler m_workerAdded;
        
        /// <summary>
        /// Worker update event.
        /// </summary>
        private WorkerUpdatedEventHandler m_workerUpdated;

        /// <summary>
        /// Cache invalidation event.
        /// </summary>
        private JobCacheInvalidateEventHandler m_jobCacheInvalidated;

        private JobListener.PollingThreadInfo m_msgThreadInfo;
        private JobListener.PollingThreadInfo m_cancelThreadInfo;
        private FileSystemWatcher               m_fileSystemWatcher;
        private bool                            m_endPollingThreads;
        private string                          m_listenerId;

        private bool        m_alwaysPoll;
        private DateTime    m_lastEventTime;
        private static TimeSpan s_pollingTimeout = TimeSpan.FromSeconds(15);

        #endregion

        #region Event addition subscriptions

        public event JobCanceledEventHandler Canceled
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_canceled += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_canceled -= value; }
        }
        public event JobCreatedEventHandler Created
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_created += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_created -= value; }
        }
        public event JobDeletedEventHandler Deleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_deleted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_deleted -= value; }
        }
        public event JobInfoUpdateEventHandler InfoUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_infoUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_infoUpdated -= value; }
        }
        public event JobProgressUpdateEventHandler ProgressUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_progressUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_progressUpdated -= value; }
        }
        public event JobStatusUpdateEventHandler StatusUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_statusUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_statusUpdated -= value; }
        }
        public event WorkerAddedEventHandler WorkerAdded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_workerAdded += value;  }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_workerAdded -= value;  }
        }
        public event WorkerUpdatedEventHandler WorkerUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_workerUpdated += value;  }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_workerUpdated -= value;  }
        }
        internal event JobCacheInvalidateEventHandler JobCacheInvalidated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_jobCacheInvalidated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_jobCacheInvalidated -= value; }
        }
        #endregion

        #region FileWatcher code

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        private JobListener()
        {
            // Message files older than ten minutes are deleted unprocessed; cancel files live four
            // hours so a long-running job can still be cancelled after a late start.
            this.m_msgThreadInfo = new PollingThreadInfo(TimeSpan.FromMinutes(10));
            this.m_cancelThreadInfo = new PollingThreadInfo(TimeSpan.FromHours(4));
            this.m_endPollingThreads = false;
            this.m_lastEventTime = DateTime.MinValue;

            // Machine name plus PID names this process in each message file, so two processes on
            // the same machine each see a message once.
            this.m_listenerId = Environment.MachineName + "_" + Process.GetCurrentProcess().Id;
            try
            {
                 // Reading the shared directory here only checks that it resolves; any failure
                 // becomes SharedDirectoryDoesNotExistException, so a singleton is never built
                 // without a shared folder.
                 string sharedDir = FileUtility.SharedDirectory;
            }
            catch
            {
                throw new SharedDirectoryDoesNotExistException();
            }
            // FileSystemWatcher events are not relied on for a non-local share, so those listeners
            // poll forever instead of waiting for change events.
            this.m_alwaysPoll = !Util.IsLocalPath(FileUtility.SharedDirectory);
            if (!this.m_alwaysPoll)
            {
                this.m_fileSystemWatcher = new FileSystemWatcher(FileUtility.SharedDirectory);
                this.m_fileSystemWatcher.IncludeSubdirectories = true;
                // A 4 KB buffer overflows easily on a busy folder. A lost event matters little,
                // because any event opens a 15 second polling window that rescans the whole
                // directory.
                this.m_fileSystemWatcher.InternalBufferSize = (4 * 1024);
                this.m_fileSystemWatcher.NotifyFilter = NotifyFilters.FileName |
                                                NotifyFilters.DirectoryName |
                                                NotifyFilters.LastWrite;
                this.m_fileSystemWatcher.Created += new FileSystemEventHandler(FileWatchAction);
                this.m_fileSystemWatcher.Changed += new FileSystemEventHandler(FileWatchAction);
                this.m_fileSystemWatcher.Deleted += new FileSystemEventHandler(FileWatchAction);
                this.m_fileSystemWatcher.EnableRaisingEvents = true;
            }
            else
            {
                // In always-poll mode no watcher exists, so nothing else would ever start these
                // threads.
                this.StartPollingThreads();
            }
        }

        /// <summary>
        /// Get singleton instance of the job listener.
        /// </summary>
        public static JobListener Instance
        {
            get
            {
                // This check is not locked. Two threads reaching it together can each build a
                // listener, and the one not kept still runs its own watcher and threads.
                if (m_instance != null)
                {
                    return m_instance;
                }
                else
                {
                    return m_instance = new JobListener();
                }
            }
        }

        /// <summary>
        /// Stop the polling threads for processing job messages.
        /// </summary>
        public void StopPollingThreads()
        {
            // This flag is never cleared, so after a stop StartPollingThreads does nothing for the
            // life of this instance.
            this.m_endPollingThreads = true;

            // Wait a bit for the polling threads to finish before letting the caller proceed.  If polling has
            // been stopped because we're closing down after a pipe reset, this will help ensure that no outstanding
            // progress/update messages are lingering around.
            DateTime endTime = DateTime.UtcNow + TimeSpan.FromSeconds(45);
            // m_processingMessages is set only inside the run loops. A thread that is sleeping
            // between runs shows false, and this wait returns at once.
            while( (this.m_msgThreadInfo.m_processingMessages || this.m_cancelThreadInfo.m_processingMessages) && DateTime.UtcNow < endTime )
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Start polling threads that will handle job messages.
        /// </summary>
        private void StartPollingThreads()
        {
            // Threads are restarted only if dead, so the watcher event can call this freely on
            // every file change without piling up threads.
            if( !this.m_endPollingThreads )
            {
                if( (this.m_msgThreadInfo.m_thread == null) || !this.m_msgThreadInfo.m_thread.IsAlive )
                {
                    // Set up new thread to do message-handling and polling.
                    Thread msgThread = this.m_msgThreadInfo.m_thread = new Thread(new ThreadStart(MessageThreadCaretaker));
                    msgThread.Name = "JobMessagePollingThread";
                    msgThread.IsBackground = true;
                    // Cancel polling runs above normal priority and every 0.1s, while message
                    // polling runs below normal every 2s, so a cancellation is not held up behind
                    // update traffic.
                    msgThread.Priority = ThreadPriority.BelowNormal;
                    // Copying the caller's culture keeps date and number formatting on the polling
                    // threads the same as on the thread that started them.
                    msgThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    msgThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    msgThread.Start();
                }

                if (this.m_cancelThreadInfo.m_thread == null || !this.m_cancelThreadInfo.m_thread.IsAlive)
                {
                    // Set up new thread to do cancellation and polling.
                    Thread cancelThread = this.m_cancelThreadInfo.m_thread = new Thread(new ThreadStart(CancelThreadCaretaker));
                    cancelThread.Name = "JobCancelPollingThread";
                    cancelThread.IsBackground = true;
                    cancelThread.Priority = ThreadPriority.AboveNormal;
                    cancelThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    cancelThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    cancelThread.Start();
                }
            }
        }

        /// <summary>
        /// This callback is called for all file events
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void FileWatchAction(object source, FileSystemEventArgs e)
        {
            // Extend the polling window for another 15 seconds or so
            this.m_lastEventTime = DateTime.UtcNow + s_pollingTimeout;

            // Restart polling if it's died in the meantime
            this.StartPollingThreads();
        }

        /// <summary>
        /// Returns a list of files that were created after the last time we parsed a file, or created before the cleanup timeout,
        /// and deletes those files that are older than the cleanup timeout.
        /// </summary>
        /// <param name="files">A directory listing of message files.</param>
        /// <param name="lastParsedTime">The last time we parsed a file.</param>
        /// <param name="cleanupTimeout">Delete files that are older than this timeout (relative to the lastParsedTime).</param>
        /// <returns>A list of files to parse, sorted in order of creation time.</returns>
        private List<FileInfo> GetFilesToProcess( FileInfo[] files, DateTime lastParsedTime, TimeSpan cleanupTimeout )
        {
            List<FileInfo> filesToProcess = new List<FileInfo>();

            // Example: lastParsedTime 12:00 with a ten minute timeout gives cleanupTime 11:50.
            // Files created at or before 11:50 are deleted, and files between 11:50 and 12:00 are
            // left alone.
            DateTime cleanupTime = lastParsedTime - cleanupTimeout;

            foreach (FileInfo file in files)
            {
                // Process any message files created after our last check.
                if( file.CreationTimeUtc > lastParsedTime )
                {
                    // Files already seen are picked up again inside the pad window. ReadMessage's
                    // per-listener mark and the cancel handler's id check stop them firing twice.
                    filesToProcess.Add(file);
                }

                // Delete old message files.  
                // NOTE: For now, we're just deleting them rather than processing them, just in case there's something wrong
                // with our processing loop and everything gets retransmitted and we have to do a bunch of processing
                // that has already occurred.  This might be too conservative, but for now it's safer.
                else if( file.CreationTimeUtc <= cleanupTime )
                {
                    JobMessage.RemoveMessage(file.FullName);
                }
            }

            return filesToProcess;
        }

        /// <summary>
        /// This function is invoked on a polling thread.
        /// </summary>
        private void MessageThreadCaretaker()
        {
            // Run as many times as we need
            do
            {
                this.MessageThreadRun();

                // If we are polling ... the MessageThreadRun will only return if we have SHUTDOWN pipes are reseting
                // if for some reason we have started to poll, then we should keep polling
                if( this.m_alwaysPoll )
                {
                    if (!this.m_endPollingThreads)
                    {
                        // We seem to have polled before the pipe reset finished.  Just sleep for a while and try polling again.
                        System.Threading.Thread.Sleep(15 * 1000);   // 15 seconds
                    }
                }
            } while (this.m_alwaysPoll && !this.m_endPollingThreads);
        }
        /// <summary>
        /// This function is invoked on a polling thread.
        /// </summary>
        private void MessageThreadRun()
        {
            DirectoryInfo messagesDirInfo;
            try
            {
                JobMessage.EnsureDirectoryExists();
                messagesDirInfo = new DirectoryInfo(FileUtility.MessagesDirectory);
            }
            catch (Exception ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Messages directory: " + FileUtility.MessagesDirectory + " not accessible: " + ex.ToString());
                return;
            }
            FileTimeComparer fileCompare = new FileTimeComparer();

            this.m_msgThreadInfo.m_processingMessages = true;
            // In watcher mode, each file event pushes m_lastEventTime forward, which keeps this
            // loop alive. About 15 seconds of quiet ends the thread.
            while (( this.m_alwaysPoll || (DateTime.UtcNow < this.m_lastEventTime)) && !this.m_endPollingThreads)
            {
                DateTime timeBeforeProcessing;
                try
                {
                    // Any exception, such as the directory vanishing, breaks out of the loop. The
                    // caretaker restarts polling only in always-poll mode.
                    List<FileInfo> filesToProcess = GetFilesToProcess(messagesDirInfo.GetFiles(), this.m_msgThreadInfo.m_lastParsedTime, this.m_msgThreadInfo.m_cleanupTimeout);

                    // Get this time before we process any messages.  This way, we can re-check any files that were
                    // created in the middle of processing.
                    timeBeforeProcessing = DateTime.UtcNow;

                    // Sort by creation time
                    filesToProcess.Sort(fileCompare);

                    foreach (FileInfo fi in filesToProcess)
                    {
                        this.HandleJobMessage(fi.FullName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Ref.Error(DPLog.Namespaces.Core, "Failed to process messages: " + ex.ToString());
                    break;
                }

                // Record the last time at which we checked a message file, so that we don't process the same ones again.
                // Also, take off a little extra to account for file processing delays and sloppiness in file create time updates.
                this.m_msgThreadInfo.m_lastParsedTime = timeBeforeProcessing - this.m_msgThreadInfo.m_lastParsedTimePad;

                // Take a break so that polling doesn't take up too much bandwidth.
                System.Threading.Thread.Sleep(2 * 1000);    // 2 seconds
            }
            // This flag is not reset if a handler throws past the catch, but the catch covers the
            // whole scan, so normal exits always reach here.
            this.m_msgThreadInfo.m_processingMessages = false;
        }

        /// <summary>
        /// Handle a message by publishing an event if we're listening to that event.
        /// 
        /// NOTE: This function may be called on any thread.
        /// </summary>
        /// <param name="filePath"></param>
        private void HandleJobMessage(String filePath)
        {
            JobMessage message = JobMessage.ReadMessage(filePath, m_listenerId);
            // A null message also covers unreadable files, files still being written, and progress
            // messages whose progress file is missing.
            if (message == null)
            {
                // Ignore messages that have already been processed by this machine or that we
                // inadvertently end up parsing when another process is in the process of creating them.
                return;
            }

            // Messages of JobCanceled_Unused or InvalidMessage type match no case and are dropped
            // silently.
            switch (message.Type)
            {
            // Job messages
            case JobMessage.JobMessageType.JobCreated:
                // Handlers run on the polling thread, in creation-time order of the files, one at
                // a time.
                if (this.m_created != null)
                {
                    this.m_created(this, new JobCreatedEventArgs(message.JobId));
                }
                break;
            case JobMessage.JobMessageType.JobDeleted:
                if (this.m_deleted != null)
                {
                    this.m_deleted(this, new JobDeletedEventArgs(message.JobId));
                }
                break;
            case JobMessage.JobMessageType.InfoUpdated:
                if (this.m_infoUpdated != null)
                {
                    this.m_infoUpdated(this, new JobInfoUpdateEventArgs(message.JobId, message.StartTime, message.EndTime));
                }
                break;
            case JobMessage.JobMessageType.JobCacheInvalidated:
                if (this.m_jobCacheInvalidated != null)
                {
                    this.m_jobCacheInvalidated(this, new JobCacheInvalidateEventArgs(message.JobId, JobCacheEnum.Data));
                }
                break;
            case JobMessage.JobMessageType.StatusUpdated:
                if (this.m_statusUpdated != null)
                {
                    Job job;
                    // The status is read from the job itself at handling time, not from the
                    // message. A job that no longer exists produces no event.
                    if ((job = Job.GetJob(message.JobId)) != null)
                    {
                        this.m_statusUpdated(this, new JobStatusUpdateEventArgs(message.JobId, job.Status));
                    }
                }
                break;

            // Progress messages
            case JobMessage.JobMessageType.ProgressUpdated:
                if (this.m_progressUpdated != null)
                {
                    JobProgress progress;
                    if ((progress = message.Progress) != null)
                    {
                        this.m_progressUpdated(this, new JobProgressUpdateEventArgs(message.JobId, progress.PercentComplete, progress.Message));
                    }
                }
                break;

            // Worker messages
            case JobMessage.JobMessageType.WorkerAdded:
                if (this.m_workerAdded != null)
                {
                    Worker worker;
                    if ((worker = message.Worker) != null)
                    {
                        this.m_workerAdded(this, new WorkerAddedEventArgs(worker));
                    }
                }
                break;
            case JobMessage.JobMessageType.WorkerUpdated:
                if (this.m_workerUpdated != null)
                {
                    Worker worker;
                    if ((worker = message.Worker) != null)
                    {
                        this.m_workerUpdated(this, new WorkerUpdatedEventArgs(worker));
                    }
                }
                break;
            }
        }

        /// <summary>
        /// This function is invoked on a polling thread.
        /// </summary>
        private void CancelThreadCaretaker()
        {
            do
            {
                this.CancelThreadRun();

                // If we are polling ... the CancelThreadRun will only return if we have SHUTDOWN pipes are reseting
                // if for some reason we have started to poll, then we should keep polling
                if (this.m_alwaysPoll)
                {
                    if (!this.m_endPollingThreads)
                    {
                        // We seem to have polled before the pipe reset finished.  Just sleep for a while and try polling again.
                        System.Threading.Thread.Sleep(15 * 1000);   // 15 seconds
                    }
                }
            } while (this.m_alwaysPoll && !this.m_endPollingThreads);
        }
        private void CancelThreadRun()
        {
            DirectoryInfo messagesDirInfo;
            try
            {
                JobMessage.EnsureDirectoryExists();
                messagesDirInfo = new DirectoryInfo(FileUtility.CancelMessagesDirectory);
            }
            catch (Exception ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Messages directory: " + FileUtility.CancelMessagesDirectory + " not accessible: " + ex.ToString());
                return;
            }
            FileTimeComparer fileCompare = new FileTimeComparer();

            // Starting at now makes the first pass clean up stale jobs immediately. After that it
            // runs every 30 minutes.
            DateTime timeOfNextCleanup = DateTime.UtcNow;

            this.m_cancelThreadInfo.m_processingMessages = true;
            while (( this.m_alwaysPoll || (DateTime.UtcNow < this.m_lastEventTime)) && !this.m_endPollingThreads)
            {
                #region Clean up stale jobs
                if (timeOfNextCleanup <= DateTime.UtcNow)
                {
                    FileUtility.CleanupStaleJobs();
                    timeOfNextCleanup = DateTime.UtcNow + TimeSpan.FromMinutes(30);
                }
                #endregion

                // If there are no Cancellation handlers registered, there's not much point checking for messages...
                if (this.m_canceled == null)
                {
                    System.Threading.Thread.Sleep(5 * 1000);
                    continue;
                }

                DateTime timeBeforeProcessing;
                try
                {
                    List<FileInfo> filesToProcess = GetFilesToProcess(messagesDirInfo.GetFiles(), this.m_cancelThreadInfo.m_lastParsedTime, this.m_cancelThreadInfo.m_cleanupTimeout);

                    // Get this time before we process any messages.  This way, we can re-check any files that were
                    // created in the middle of processing.
                    timeBeforeProcessing = DateTime.UtcNow;

                    // Sort by creation time
                    filesToProcess.Sort(fileCompare);

                    foreach (FileInfo fi in filesToProcess)
                    {
                        this.HandleCancelMessage(fi.FullName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Ref.Error(DPLog.Namespaces.Core, "Failed to process messages: " + ex.ToString());
                    break;
                }

                // Record the last time at which we checked a message file, so that we don't process the same ones again.
                // Also, take off a little extra to account for file processing delays and sloppiness in file create time updates.
                this.m_cancelThreadInfo.m_lastParsedTime = timeBeforeProcessing - this.m_cancelThreadInfo.m_lastParsedTimePad;

                // Take a break so that polling doesn't take up too much bandwidth.
                System.Threading.Thread.Sleep(100);   // 0.1 second
            }
            this.m_cancelThreadInfo.m_processingMessages = false;
        }
        /// <summary>
        /// Handle a cancellation message.  
        /// 
        /// NOTE: This function may be called on any thread.
        /// </summary>
        /// <param name="filePath"></param>
        private void HandleCancelMessage(String filePath)
        {
            Stream lockStream = null;
            try
            {
                // Lock avoids multiple handling.
                lockStream = FileUtility.LockFile(filePath);

                // Ignore messages that have already been processed by this machine.
                if (null != FileUtility.GetValueFromXmlFile(filePath, this.m_listenerId))
                {
                    return;
                }

                JobInterrupt message = new JobInterrupt(filePath);

                // Only handle cancellation messages.
                if (JobInterruptType.Cancel != message.Type)
                {
                    return;
                }

                // Only handle cancellation messages that are addressed to this process.  If messages
                // specify a computer or PID, these must match for cancellation to be processed.
                string computerName = message.ComputerName;
                int pid = message.PID;
                // An empty computer name and a PID of 0 act as wildcards. Each one that is given
                // must match this process.
                if ((!String.IsNullOrEmpty(computerName) && (computerName != Environment.MachineName)) ||
                    ((0 != pid) && (Process.GetCurrentProcess().Id != pid)))
                {
                    return;
                }

                // Mark the message as having been processed by this listener.
                FileUtility.WriteValueToXmlFile(filePath, this.m_listenerId, "1");

                // This may be null if the last handler unsubscribed after the check in
                // CancelThreadRun. The catch below logs that case rather than throwing.
                this.m_canceled(this, new JobCanceledEventArgs(message.JobId));
            }
            catch (Exception ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to handle cancellation message: " + ex.ToString());
            }
            finally
            {
                // The unlock runs even when LockFile threw, in which case lockStream is still
                // null.
                FileUtility.UnlockFile(filePath, lockStream);
            }
        }
        #endregion


        /// <summary>
        /// One instance per polling thread. Its fields are read and written across threads without
        /// locks.
        /// </summary>
        private class PollingThreadInfo
        {
            public Thread m_thread;
            public DateTime m_lastParsedTime;
            public bool m_processingMessages;
            public TimeSpan m_cleanupTimeout;
            public TimeSpan m_lastParsedTimePad;

            public PollingThreadInfo(TimeSpan cleanupTimeout)
            {
                this.m_cleanupTimeout = cleanupTimeout;
                this.m_lastParsedTimePad = TimeSpan.FromSeconds(10);
                this.m_processingMessages = false;
                // Starting at the current time means files already in the folder at startup are
                // never processed, only aged out.
                this.m_lastParsedTime = DateTime.UtcNow;
            }
        }

        private class FileTimeComparer : IComparer<FileInfo>
        {
            #region IComparer<FileInfo> Members

            int IComparer<FileInfo>.Compare(FileInfo x, FileInfo y)
            {
                if (x.CreationTimeUtc > y.CreationTimeUtc)
                {
                    return 1;
                }
                else if (x.CreationTimeUtc < y.CreationTimeUtc)
                {
                    return -1;
                }
                else
                {
                    // Use the file name as a secondary parameter if the creation times are identical, so that comparisons
                    // are predictable (and return the original file order rather than null or something else.)
                    return x.FullName.CompareTo(y.FullName);
                }
            }

            #endregion
        }
    }
}
