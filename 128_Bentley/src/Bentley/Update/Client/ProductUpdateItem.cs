/*
 * Tracks one update package from download to install, and keeps its state, error code, log path,
 * local path, requested state and transfer job name in an IPackageSetting so that they outlive
 * this object. Download() starts a task that runs DownloadSync, which locks this item and a
 * model-wide download lock, then starts or resumes a background transfer job and blocks on a
 * ManualResetEvent. That event is set by the job's completion or error callback, by Cancel or by
 * Close. Install() starts InstallSync, which waits for that download task, then checks the file
 * hash, cancellation, pending restart and the MSI mutex under a model-wide install lock before it
 * runs the install session with handlers attached. Results go out through the internal events, and
 * Install only starts after Download has created its task.
 */
using Bentley.AppInstall;
using Bentley.AppInstall.Helper;
using Bentley.Update.Client.UpdateService.V1;
using SharpBits.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Update.Client
{
    /// <summary>
    /// Product Update Item contains individual update.
    /// </summary>
    public sealed class ProductUpdateItem : EventArgs
    {
        /// <summary>
        /// Cached local path. FilePath fills it from Settings.LocalPath whenever it is null or
        /// empty, so the persisted value is used until the setter replaces both.
        /// </summary>
        private String m_filePath;

        // Synchronous primitive variables
        private Task m_downloadTask;
        /// <summary>
        /// DownloadSync blocks on this event until a transfer callback, Cancel or Close sets it. A
        /// new event is created for each download attempt just before the job starts, and the other
        /// code sets it only when it is non-null.
        /// </summary>
        private ManualResetEvent m_downloadResetEvent;
        /// <summary>
        /// The current transfer job. Cancel and Close dispose it and set it to null, so a later
        /// Resume or Close sees no job.
        /// </summary>
        private Download m_downloadJob;
        /// <summary>
        /// Highest download percentage reported so far. A progress event is raised only when a new
        /// value is greater, so reports never go backwards. Nothing in this class lowers it.
        /// </summary>
        private UInt32 m_downloadPercent;

        private Task m_installTask;
        /// <summary>
        /// Highest install percentage reported so far. It follows the same rule as the download
        /// percentage, so install progress events only ever increase.
        /// </summary>
        private UInt32 m_installProgress;

        /// <summary>
        /// Additional command line arguments passed to the installer
        /// </summary>
        public List<string> CommandLineArgs = new List<string>();

        /// <summary>
        /// Lock taken by the transfer callbacks and the install session callbacks. It is a separate
        /// object from the `this` lock, which DownloadSync keeps while it waits on the reset event,
        /// so those callbacks can run and set the event without contending for `this`.
        /// </summary>
        private object m_uiUpdateLock;

        internal ProductUpdateItem(String packageId, String upgradeCode, String updateName, String version, Boolean isNew, String description, String releaseDate, MachineState state, UpdateCategory category, String url, String fileName, String fileHash, String helpPage, IPackageSetting settings)
        {
            m_uiUpdateLock = new object();
            // This must be assigned before anything uses State, RequestedState, ErrorCode or
            // LogFilePath, because those properties read and write Settings directly.
            Settings = settings;


            // Checks the persisted integer against the defined State values. A value that is not a
            // member, such as a number stored by other code, falls back to NONE.
            List<int> allowedStates = Enum.GetValues(typeof(State)).Cast<int>().ToList();
            if (allowedStates.Contains(settings.State))
            {
                // A persisted state is kept only if it is absent from the list below. For example,
                // a persisted DOWNLOADED survives, while a persisted DOWNLOADING or INSTALLED
                // becomes NONE, so the item never starts in the middle of an operation.
                State = (State)settings.State;

                //For sake of the UI, we must have these states be set to none, so UI can only give us valid states to get us back to
                //recreating the right UI state.

                List<State> statesNotAllowed = new List<State>()
                {
                    State.CANCELLED_DOWNLOAD,
                    State.CANCELLED_INSTALL,
                    State.DOWNLOADING,
                    State.FAILED_DOWNLOAD,
                    State.FAILED_INSTALL,
                    State.INSTALLING,
                    State.INSTALLED,
                    State.PENDING_RESTART                    
                };

                if (statesNotAllowed.Contains(State))
                {
                    State = State.NONE;
                }
            }
            else
            {
                State = State.NONE;
            }

            // The upgrade code passes through a helper that returns it in installer-style GUID
            // form, so the value stored differs from the raw argument.
            UpgradeCode = UpdateServiceUtil.GetInstallerStyleGuid(upgradeCode);
            PackageId = packageId;
            Name = updateName;
            Version = version;
            Description = description;
            ReleaseDate = releaseDate;
            MachineState = state;
            // RequestedState is stored in Settings, so every construction overwrites any persisted
            // requested state with INSTALL.
            RequestedState = RequestedState.INSTALL;
            Category = category;
            Url = url;
            FileName = fileName;
            // A new item always starts uncancelled, with no fresh download recorded, and enabled,
            // whatever the persisted state is.
            IsCancelled = false;
            IsNewDownload = false;
            IsNew = isNew;
            IsEnabled = true;
            FileHash = fileHash;
            HelpPage = helpPage;
        }

        /// <summary>
        /// The setter is internal and the getter private, so other classes can replace the backing
        /// settings but only this class reads them.
        /// </summary>
        internal IPackageSetting Settings { private get; set; }

        /// <summary>
        /// WIX UpgradeCode value for the product update
        /// </summary>
        public String UpgradeCode { get; private set; }

        /// <summary>
        /// File hash for the Downloaded content
        /// </summary>
        public String FileHash { get; private set; }

        /// <summary>
        /// Identifies if the update is enabled
        /// </summary>
        public Boolean IsEnabled { get; internal set; }

        /// <summary>
        /// Package id for the product.
        /// </summary>
        public String PackageId { get; private set; }

        /// <summary>
        /// Display information about the update name
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Version number passed from the server
        /// </summary>
        public String Version { get; private set; }

        /// <summary>
        /// Display information passed from the server describing the update
        /// </summary>
        public String Description { get; private set; }

        /// <summary>
        /// Getter returns the releaseDate passed from the service
        /// </summary>
        public String ReleaseDate { get; private set; }

        /// <summary>
        /// Category that this particular product update belongs
        /// </summary>
        public UpdateCategory Category { get; set; }

        /// <summary>
        /// Your Machine State
        /// </summary>
        public MachineState MachineState { get; private set; }        

        /// <summary>
        /// Server Url that needs to be downloaded
        /// </summary>
        internal String Url { get; private set; }

        /// <summary>
        /// File name that will be downloaded, the local machine will have 
        /// filepath + filename
        /// </summary>
        internal String FileName { get; private set; }


        /// <summary>
        /// Identifies if the package was newly downloaded
        /// </summary>
        internal Boolean IsNewDownload { get; set; }

        /// <summary>
        /// Whether the update service reported the package as new.
        /// </summary>
        public Boolean IsNew { get; private set; }

        /// <summary>
        /// Agent Requested State
        /// </summary>
        public RequestedState RequestedState
        {
            // The stored integer is cast with no range check, so an undefined value in Settings
            // comes back as an unnamed RequestedState.
            get { return (RequestedState)Settings.RequestedState; }
            internal set { Settings.RequestedState = (int)value; }
        }

        /// <summary>
        /// Identifies if you have local admin.
        /// </summary>
        public Boolean IsAdminPrivileges { get; internal set; }

        /// <summary>
        /// Identifies if this product requires the restart after installation.
        /// </summary>
        public Boolean IsRestartNeeded { get; internal set; }

        /// <summary>
        /// Error Code that was generated.
        /// </summary>
        public Int32 ErrorCode
        {
            // The error code lives in Settings, so a failure code recorded in one session is still
            // present in the next until it is overwritten.
            get{ return Settings.ErrorCode; }
            internal set{ Settings.ErrorCode = value; }
        }

        /// <summary>
        /// Identificaton for how to install silently.
        /// </summary>
        public String SilentParameter { get; set; }

        /// <summary>
        /// Formatted Log Parameter
        /// </summary>
        public String FormattedLogParameter { get; set; }        

        /// <summary>
        /// Identification for the installation log.
        /// </summary>
        public String LogFilePath
        {
            get
            {
                // The first read with no persisted path creates one in the temp directory and
                // saves it. For FileName "pkg\setup.msi", the name becomes "setup" plus a local
                // timestamp in yyyyMMddHHmmss form plus ".log". Later reads return the same saved
                // path.
                String logFilePath = Settings.LogFilePath;
                if (String.IsNullOrEmpty(logFilePath))
                {
                    String directory = Path.GetTempPath();
                    String fileName = string.Format("{0}{1}.log", Path.GetFileName(Path.GetFileNameWithoutExtension(FileName)), DateTime.Now.ToString("yyyyMMddHHmmss"));
                    logFilePath = Path.Combine(directory, fileName);
                    // Logs the generated path once, since later reads find it in Settings and skip
                    // this branch.
                    LoggerManager.GetLogger().Info("UpdateClientItem::{0}::LogFilePath={1}", PackageId, logFilePath);
                    Settings.LogFilePath = logFilePath;
                }
                return logFilePath;
            }
            internal set
            {
                Settings.LogFilePath = value;
            }
        }

        /// <summary>
        /// Product Update Client State with Client
        /// </summary>
        public State State
        {
            // Same cast rule as RequestedState: the persisted integer is returned without checking
            // that it is a defined State.
            get { return (State)Settings.State; }
            internal set
            {
                Settings.State = (int)value;
            }
        }

        /// <summary>
        /// Help URL for additional information if install fails.       
        /// </summary>
        public String HelpPage { get; private set; }       

        /// <summary>
        /// File path of the downloaded to be installed
        /// </summary>
        public String FilePath
        {
            get
            {
                // A null or empty cache is filled from Settings. If LocalPath is also empty, every
                // read tries again and returns that empty value.
                if (String.IsNullOrEmpty(m_filePath))
                {
                    m_filePath = Settings.LocalPath;
                }
                return m_filePath;
            }
            internal set
            {
                // Writes both the cache and Settings, so the path survives into a later
                // construction.
                m_filePath = value;
                Settings.LocalPath = value;
            }
        }


        public String DownloadJobName
        {
            // Persisting the name lets a later DownloadSync build a Download with the same name
            // and find jobs it created earlier. Completion, error and Cancel clear it, and Close
            // leaves it in place.
            get { return Settings.DownloadJobName; }
            set{ Settings.DownloadJobName = value; }
        }

        internal List<string> GetCommandLineArgs()
        {
            // Builds the install arguments in a fixed order: the formatted log argument, then
            // SilentParameter, then the caller-supplied CommandLineArgs.
            List<string> commandlineArgs = new List<string>();

            try
            {
                if (!String.IsNullOrEmpty(FormattedLogParameter))
                {
                    // FormattedLogParameter is a composite format string with {0} replaced by
                    // LogFilePath. For example, "/l*v \"{0}\"" becomes /l*v followed by the quoted
                    // temp log path. Reading LogFilePath here may create and persist a path.
                    string argLog = string.Format(FormattedLogParameter, LogFilePath);
                    commandlineArgs.Add(argLog);
                    LoggerManager.GetLogger().Info("GetCommandLineArgs ({0}): Adding Log parameters {1}", PackageId, argLog);
                }
            }
            catch (Exception ex)
            {
                // A bad format string, such as one with an unmatched brace, only drops the log
                // argument. The silent and extra arguments are still added.
                LoggerManager.GetLogger().Error("GetCommandLineArgs ({0}), cannot format loger. Error = {1}", PackageId, ex.ToString());
            }

            if (!String.IsNullOrEmpty(SilentParameter))
            {
                commandlineArgs.Add(SilentParameter);
                LoggerManager.GetLogger().Info("GetCommandLineArgs ({0}): Adding Silent install parameters {1}", PackageId, SilentParameter);
            }

            if (CommandLineArgs.Count > 0)
            {
                commandlineArgs.AddRange(CommandLineArgs);
            }

            return commandlineArgs;
        }

        /// <summary>
        /// Is the installation stopped.
        /// </summary>
        internal Boolean IsCancelled { get; private set; }

        /// <summary>
        /// Download Progress Percentage
        /// </summary>
        public UInt32 ProgressPercentage { get; private set; }

        /// <summary>
        /// Call it reset fail state to current controller state.
        /// </summary>
        public void ResetFailedState()
        {
            // A download-side failure or cancel goes back to NONE, so the next run downloads
            // again. An install-side failure or cancel goes back to DOWNLOADED, so only the
            // install is repeated. Any other state is left as it is.
            switch (State)
            {
                case State.CANCELLED_DOWNLOAD:
                case State.FAILED_DOWNLOAD:
                    State = State.NONE;
                    break;

                case State.CANCELLED_INSTALL:
                case State.FAILED_INSTALL:
                    State = State.DOWNLOADED;
                    break;
            }
        }

        private void SendDownloadCancelledEvent()
        {
            // Sets the state before raising the event, so subscribers see CANCELLED_DOWNLOAD in
            // the args. The completion reports FAILED with error 1602, not the item's ErrorCode.
            State = State.CANCELLED_DOWNLOAD;
            // Notify the update status
            if (DownloadComplete != null)
            {
                DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, 1602, FilePath));
            }
            // Releases a DownloadSync that may be blocked waiting for its job.
            if (m_downloadResetEvent != null) { m_downloadResetEvent.Set(); }
        }


        /// <summary>
        /// Install checks this field to require a prior Download, and InstallSync waits on it.
        /// </summary>
        internal Task DownloadTask { get { return m_downloadTask; } }

        internal void Download()
        {
            LoggerManager.GetLogger().Info(string.Format("Download ({0}) is called.", PackageId));
            // Each call replaces the stored task. InstallSync waits only on whichever task is
            // stored when it reaches its wait.
            m_downloadTask = new Task(DownloadSync);
            m_downloadTask.Start();
        }

        /// <summary>
        /// Creates Download Job
        /// </summary>
        private void DownloadSync()
        {
            // Runs on the download task. Under the item lock it first accepts a valid existing
            // file. Under the shared lock it then checks cancellation, lets DownloadBegin
            // subscribers skip the transfer, starts or resumes the job and waits for a callback.
            // After the shared lock is released, any result other than DOWNLOADED is reported as a
            // failure.
            LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) is called.", PackageId));
            DownloadBeginPackageArgs downloadBeginArgs = null;
            string fileDirectory;
            bool downloadStarted = false;
            Boolean lockTakenDownload = false;

            try
            {
                // Locking `this` makes InstallSync for the same item wait for the whole download,
                // including the wait for the job. InstallSync also waits on the download task
                // itself.
                Monitor.Enter(this, ref lockTakenDownload);

                //Must have file hash to be able to download anything, otherwise don't even download this.
                if (File.Exists(FilePath) && IsValidFile())
                {
                    // A file on disk whose hash matches is taken as downloaded before the shared
                    // lock is taken. It is marked as a fresh download and reported as SUCCESS
                    // without creating any job.
                    State = State.DOWNLOADED;
                    IsNewDownload = true;

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) already completed. The package exists at  {1}.", PackageId, FilePath));
                    if (DownloadComplete != null)
                    {
                        DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.SUCCESS, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                    }
                    return;
                }

                // When the state already says DOWNLOADED but the file check above did not pass,
                // the method returns without starting a job or raising an event. InstallSync then
                // finds the bad hash and demotes the state.
                if (State == State.DOWNLOADED)
                {
                    return;
                }

                LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Got the lock.", PackageId));
                Boolean lockTaken = false;
                try
                {
                    // The shared lock object lets only one item run a transfer at a time across
                    // the model. Other items queue here until the current one leaves its wait.
                    Monitor.Enter(UpdateClientModel.m_downloadOnlyOnePackage, ref lockTaken);

                    // Cancellation is checked only after the shared lock is taken, because Cancel
                    // may have run while this item was queued.
                    if (IsCancelled)
                    {
                        SendDownloadCancelledEvent();
                        return;
                    }

                    if (UpdateClientModel.Model.IsCancelled)
                    {
                        // The model-wide cancel is copied to the item flag so that InstallSync and
                        // Cancel see this item as cancelled too.
                        IsCancelled = true;
                        SendDownloadCancelledEvent();
                        return;
                    }

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Begin download", PackageId));
                    //Notify the beginning of download.
                    downloadBeginArgs = new DownloadBeginPackageArgs(PackageId, State, FilePath, UpdateClientModel.Model.CallingAgent);
                    if (DownloadBegin != null)
                    {
                        DownloadBegin.Invoke(this, downloadBeginArgs);

                        //Any one can skip that install if that following condition is met.
                        if (downloadBeginArgs.State >= State.DOWNLOADED)
                        {
                            // Only a raised state is taken from the subscriber, so a handler
                            // cannot move the item back below DOWNLOADED through these args.
                            State = downloadBeginArgs.State;
                        }
                    }

                    // When the state claims DOWNLOADED or later but no file exists, the item is
                    // downloaded anyway. An existing file is accepted here as it stands, and
                    // InstallSync checks its hash later.
                    if (State >= State.DOWNLOADED)
                    {
                        if (!File.Exists(FilePath))
                        {
                            State = State.DOWNLOADING;
                        }
                        else
                        {
                            // Reported as SUCCESS but not as a fresh download, unlike the
                            // hash-checked path above.
                            IsNewDownload = false;
                            LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Skipping. The package is already downloaded at {1}.", PackageId, FilePath));
                            if (DownloadComplete != null)
                            {
                                DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.SUCCESS, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                            }
                            return;
                        }
                    }

                    if (String.IsNullOrEmpty(DownloadJobName))
                    {
                        // A persisted name is reused. Otherwise a new one is built from a fixed
                        // prefix, the package id and a braced upper-case GUID, so names differ for
                        // every attempt.
                        DownloadJobName = string.Format("Bentley.Update.{0}.", PackageId) + Guid.NewGuid().ToString("B").ToUpper();
                    }
                    m_downloadJob = new Download(DownloadJobName);

                    // The handlers are attached before the job is started or resumed, so no
                    // callback from it can be missed.
                    m_downloadJob.DownloadUpdated += new EventHandler<DownloadUpdateEventArgs>(Download_DownloadUpdated);
                    m_downloadJob.DownloadError += new EventHandler<DownloadErrorEventArgs>(Download_DownloadError);
                    m_downloadJob.DownloadComplete += new EventHandler<DownloadUpdateEventArgs>(Download_DownloadComplete);

                    //get  destination file path
                    try
                    {
                        // Creating the directory can fail; the failure is only logged and the
                        // download still goes ahead.
                        fileDirectory = Path.GetDirectoryName(FilePath);
                        if (!Directory.Exists(fileDirectory))
                        {
                            Directory.CreateDirectory(fileDirectory);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LoggerManager.GetLogger().Info(string.Format("DownloadSync::CreateDirectory ({0}) failed to create directory {1}", FilePath, ex.ToString()));
                    }

                    State = State.DOWNLOADING;
                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) creating Job with name {1}", PackageId, DownloadJobName));
                    // The event is created unsignalled just before the job starts, so a Set from
                    // an earlier attempt cannot release this wait.
                    m_downloadResetEvent = new ManualResetEvent(false);

                    bool downloading = false;

                    // An empty job collection means nothing exists under this name yet, so Url is
                    // added with FilePath as its target. Otherwise the existing job is resumed and
                    // no second file is added.
                    if (m_downloadJob.BentleyJobs.Count == 0)
                    {
                        LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) AddFile {1}", PackageId, FilePath));
                        m_downloadJob.AddFile(Url, FilePath);
                    }
                    else
                    {
                        downloading = true;
                        LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Resuming existing downloads {1}", PackageId, FilePath));
                    }

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Start", PackageId));
                    //send your BITS job to the highest prority, this is foreground
                    downloadStarted = false;
                    try
                    {
                        if (downloading)
                        {
                            m_downloadJob.Resume();
                        }
                        else
                        {
                            // A new job is started at foreground priority and receives the begin
                            // args that subscribers may have changed.
                            m_downloadJob.Start(downloadBeginArgs, JobPriority.ForeGround);
                        }

                        downloadStarted = true;
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Cannot start the download {1}", PackageId, ex.ToString()));
                        State = State.FAILED_DOWNLOAD;
                        // The first failure on a clean item records -1. If ErrorCode is already
                        // non-zero, for example -1 from an earlier attempt, 1064 is recorded
                        // instead.
                        ErrorCode = ErrorCode == 0 ? -1 : 1064;
                        IsNewDownload = false;

                        LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Skipping. The package cannot be downloaded at {1}.", PackageId, FilePath));
                        if (DownloadComplete != null)
                        {
                            DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                        }
                    }

                    // Waits only when the start succeeded and nothing has changed the state yet.
                    // WaitOne has no timeout, so it returns only when a callback, Cancel or Close
                    // sets the event.
                    if (downloadStarted && State == State.DOWNLOADING)
                    {
                        LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Wait", PackageId));
                        m_downloadResetEvent.WaitOne();
                    }
                }

                catch (COMException comEx)
                {
                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Failed to download the package. Exception: {1}", PackageId, comEx.ToString()));
                    State = State.FAILED_DOWNLOAD;
                    // COM failures record their HRESULT as the error code, so the value can be
                    // negative.
                    ErrorCode = comEx.HResult;
                    IsNewDownload = false;

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Skipping. The package cannot be downloaded at {1}.", PackageId, FilePath));
                    if (DownloadComplete != null)
                    {
                        DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                    }
                }

                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Failed to download the package. Exception: {1}", PackageId, ex.ToString()));
                    State = State.FAILED_DOWNLOAD;
                    ErrorCode = 1058;//This is error for job cannot be started
                    IsNewDownload = false;

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Skipping. The package cannot be downloaded at {1}.", PackageId, FilePath));
                    if (DownloadComplete != null)
                    {
                        DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                    }
                }
                finally
                {
                    // Releases the shared lock before the final check, so the next queued item can
                    // start its transfer.
                    if (lockTaken)
                    {
                        Monitor.Exit(UpdateClientModel.m_downloadOnlyOnePackage);
                    }
                }

                // Any result other than DOWNLOADED raises a FAILED completion here, even when a
                // catch block above already raised one. Subscribers can therefore receive two
                // failed completions for one attempt.
                if (State != State.DOWNLOADED)
                {
                    IsNewDownload = false;

                    LoggerManager.GetLogger().Info(string.Format("DownloadSync ({0}) Failed. The package cancelled downloaded at {1}.", PackageId, FilePath));
                    if (DownloadComplete != null)
                    {
                        DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                    }
                }
            }
            finally
            {
                if (lockTakenDownload)
                {
                    // The item lock is released last, which lets a waiting InstallSync for this
                    // item continue.
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Download status callback
        /// </summary>
        /// <param name="sender">Download job</param>
        /// <param name="e">Download progress parameters</param>
        private void Download_DownloadUpdated(object sender, DownloadUpdateEventArgs e)
        {
            // Only the first entry of the update list is read, and a zero total returns early so
            // the division below cannot divide by zero.
            if (e == null || e.Updates == null) { return; }

            if (e.Updates[0].BytesTotal == 0) { return; }

            double percent = ((double)e.Updates[0].BytesTransferred / (double)e.Updates[0].BytesTotal) * 100;
            // For example, 683 of 2048 bytes gives 33.35, and Convert.ToUInt32 rounds it to the
            // nearest whole number, 33.
            uint newProgressPercentage = Convert.ToUInt32(percent);

            // The completed check below is reached only when the percentage rose. If it did not,
            // the completion callback releases the waiter instead.
            if (this.m_downloadPercent >= newProgressPercentage)
                return;

            this.ProgressPercentage = newProgressPercentage;
            this.m_downloadPercent = newProgressPercentage;

            if (DownloadProgress != null)
                DownloadProgress.Invoke(this, new DownloadPackageProgressArgs(this.PackageId, newProgressPercentage, 100, UpdateClientModel.Model.CallingAgent));

            // A completed update releases DownloadSync even before the completion callback has
            // run.
            if (e.Updates[0].Completed)
                if (this.m_downloadResetEvent != null)
                    m_downloadResetEvent.Set();
        }

        /// <summary>
        /// Download error state
        /// </summary>
        /// <param name="sender">Job which failed</param>
        /// <param name="e">Failure details</param>
        private void Download_DownloadError(object sender, DownloadErrorEventArgs e)
        {
            Boolean lockTaken = false;
            try
            {
                // Runs on the transfer job's callback thread. The same lock is reentrant, which
                // matters because the completion handler calls this method while it already holds
                // the lock.
                Monitor.Enter(m_uiUpdateLock, ref lockTaken);

                // An error that arrives after Cancel is recorded as a cancel rather than a
                // failure.
                if (IsCancelled)
                {
                    this.State = State.CANCELLED_DOWNLOAD;
                }
                else
                { 
                    this.State = State.FAILED_DOWNLOAD;
                }
                ErrorCode = e.ErrNum;
                IsNewDownload = false;
                // Clearing the persisted name makes the next attempt create a new job instead of
                // reopening the failed one.
                DownloadJobName = String.Empty;
                LoggerManager.GetLogger().Info(string.Format("Download_DownloadError ({0}) Failed = {1}", PackageId, e.ErrorMessage));

                if (DownloadComplete != null)
                {
                    DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.FAILED, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                }

                if (m_downloadResetEvent != null) { m_downloadResetEvent.Set(); }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(m_uiUpdateLock); }
            }

          
        }

        private Boolean IsValidFile()
        {
            // With no expected hash from the server, no file ever counts as valid. This blocks
            // both the shortcut in DownloadSync and the install.
            if (String.IsNullOrEmpty(FileHash))
            {
                LoggerManager.GetLogger().Info("UpdateClient::IsValidFile (): FileHash do not contain any value. The installation cannot continue.", FilePath);
                return false;
            }

            // The helper's empty or null result, for example for a missing file, is treated as
            // invalid.
            String fileHash = UpdateServiceUtil.GetFileHash(FilePath);
            if (String.IsNullOrEmpty(fileHash))
            {
                LoggerManager.GetLogger().Error("UpdateClient::IsValidFile (): File hash cannot be created for file {0}", FilePath);
                return false;
            }
            // The comparison ignores letter case, so upper- and lower-case hexadecimal digests
            // match.
            if (fileHash.ToUpper() == FileHash.ToUpper())
            {
                LoggerManager.GetLogger().Info("UpdateClient::IsValidFile (): File hash matched for file {0}", FilePath);
                return true;
            }
            LoggerManager.GetLogger().Error("UpdateClient::IsValidFile (): File hash did not match for file {0}. {1}!={2}", FilePath, FileHash, fileHash);
            return false;
        }

        /// <summary>
        /// Download complete state
        /// </summary>
        /// <param name="sender">Job which completed</param>
        /// <param name="e">Completion arguments</param>
        private void Download_DownloadComplete(object sender, DownloadUpdateEventArgs e)
        {
            Boolean lockTaken = false;
            try
            {
                // Runs on the transfer job's callback thread and shares the error handler's lock.
                Monitor.Enter(m_uiUpdateLock, ref lockTaken);

                if (!IsValidFile())
                {
                    // A hash mismatch is passed to the error handler with code 1306. That handler
                    // sets a failed or cancelled state, clears the job name and releases the
                    // waiter.
                    Download_DownloadError(sender, new DownloadErrorEventArgs(1306, "File hash verification failed for downloaded file"));
                    return;
                }

                // Success clears both the persisted job name and any earlier error code before
                // subscribers are told.
                State = State.DOWNLOADED;
                DownloadJobName = String.Empty;
                ErrorCode = 0;
                LoggerManager.GetLogger().Info(string.Format("Download_DownloadComplete ({0}) SUCCESS", PackageId));

                IsNewDownload = true;
                if (DownloadComplete != null)
                {
                    DownloadComplete.Invoke(this, new DownloadPackageCompleteArgs(PackageId, DownloadCompleteState.SUCCESS, State, UpdateClientModel.Model.CallingAgent, ErrorCode, FilePath));
                }

                if (m_downloadResetEvent != null) { m_downloadResetEvent.Set(); }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(m_uiUpdateLock); }
            }
        }

        /// <summary>
        /// Exposed so callers can wait for or inspect the install started by Install.
        /// </summary>
        internal Task InstallTask { get { return m_installTask; } }

        internal void Install()
        {
            LoggerManager.GetLogger().Info("Starting the install for ProductId={0}", PackageId);
            // Without an earlier Download there is no task to wait on, so the method only logs and
            // returns. No install task is created and no event is raised.
            if (m_downloadTask == null)
            {
                LoggerManager.GetLogger().Error("Install ({0}): Download Task was never started", PackageId);
                return;
            }

            // Each call replaces the stored install task, which Close and Cancel later wait on.
            m_installTask = new Task(InstallSync);
            m_installTask.Start();
        }

        //This will obtain the mutex or it will kill the service to continue.
        private Boolean IsMsiMutexAvailable()
        {
            // Tries to take the global MSI execute mutex for two seconds. If it gets it, it
            // releases it at once and returns true, since this is only a probe. If the mutex does
            // not exist, it also returns true. If the mutex is busy, it stops the msiserver
            // service when CanStop and returns true without waiting for the stop to finish. If the
            // service cannot be stopped, it returns false.
            LoggerManager.GetLogger().Info("MSIExecute::Mutex (): Try to obtain Mutex");
            try
            {
                System.Threading.Mutex mutex = System.Threading.Mutex.OpenExisting("Global\\_MSIExecute");

                // Other exceptions from OpenExisting or WaitOne, such as an access failure or an
                // abandoned mutex, are not caught here. They reach the catch in InstallSync.
                Boolean isAvailable = mutex.WaitOne(TimeSpan.FromSeconds(2), false);
                LoggerManager.GetLogger().Info("MSIExecute::Mutex (): State {0}", isAvailable.ToString());

                if (!isAvailable)
                {
                    try
                    {
                        ServiceController msiExecService = new ServiceController("msiserver");
                        if (msiExecService.CanStop)
                        {
                            LoggerManager.GetLogger().Info("MSIExecute::Mutex (): Attempting to stop msiserver");
                            msiExecService.Stop();
                            LoggerManager.GetLogger().Info("MSIExecute::Mutex (): Stopped msiserver");
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.GetLogger().Error("MSIExecute::Mutex (): Cannot close MSIEXE Service. Error={0}", ex.ToString());
                        return false;
                    }
                }
                else
                {
                    LoggerManager.GetLogger().Info("MSIExecute::Mutex (): Release Mutex");
                    mutex.ReleaseMutex();
                    return true;

                }

            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                LoggerManager.GetLogger().Error("MSIExecute::Mutex (): MSIEXEC Mutex doesn't exist, so, do nothing");
                return true;
            }

            LoggerManager.GetLogger().Info("MSIExecute::Mutex (): Retun false, as mutex cannot be obtained");
            return false;
        }

        private void SendInstallCancelled()
        {
            // Raises the install completion with the current ErrorCode and false as the restart
            // flag.
            State = State.CANCELLED_INSTALL;
            if (InstallComplete != null)
            {
                InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, ErrorCode, false, State, UpdateClientModel.Model.CallingAgent));
            }
        }

        /// <summary>
        /// Start installation for the given package
        /// </summary>
        void InstallSync()
        {
            // Runs on the install task. It returns early if cancelled, then waits for the download
            // task and takes the item lock. It reports a bad download, then under the shared
            // install lock goes through the cancel, restart and mutex checks before running the
            // session.
            LoggerManager.GetLogger().Info("InstallSync ({0}) Begin", PackageId);

            //THese conditions are to test if user cancelled prior to beginning the operation.
            if (IsCancelled || UpdateClientModel.Model.IsCancelled)
            {
                // This check happens before the wait on the download task, so a cancelled item
                // reports at once even while its download is still running.
                SendInstallCancelled();
                IsCancelled = true;
                return;
            }

            //WAit to complete the execution.
            m_downloadTask.Wait();

            Boolean lockTaken = false;
            try
            {

                // The same item lock as DownloadSync, so the state cannot change from that method
                // during these checks.
                Monitor.Enter(this, ref lockTaken);


                // The hash is checked again because DownloadSync can accept an existing file
                // without checking it. Only DOWNLOADED or FAILED_INSTALL are demoted to
                // FAILED_DOWNLOAD with 1306; other states are left as they are.
                if (!IsValidFile())
                {
                    if (this.State == State.DOWNLOADED || this.State == State.FAILED_INSTALL) //signifies no download
                    {
                        this.State = State.FAILED_DOWNLOAD;
                        ErrorCode = 1306;
                    }
                }

                if (this.State == State.FAILED_DOWNLOAD || this.State == State.CANCELLED_DOWNLOAD)
                {
                    LoggerManager.GetLogger().Info("InstallSync ({0}) Cannot Start installation, as download has failed.", PackageId);
                    if (InstallComplete != null)
                    {
                        // A failed or cancelled download is reported through InstallComplete, so
                        // subscribers to the install events learn that the install never ran.
                        InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, ErrorCode, true, State, UpdateClientModel.Model.CallingAgent));
                    }
                    return;
                }


                Boolean lockTakenInstall = false;
                try
                {
                    // A model-wide lock, so only one item installs at a time, and it is held
                    // through the whole session call.
                    Monitor.Enter(UpdateClientModel.m_installOnlyOnePackage, ref lockTakenInstall);
                    LoggerManager.GetLogger().Info("InstallSync ({0}) Obtained install lock", PackageId);

                    //Now Start the install process.
                    //This is part of the larger process for downloaded packages, but this is just a verification just in case.
                    if (State == State.INSTALLED)
                    {
                        LoggerManager.GetLogger().Info("InstallSync ({0}) Skipping the installation, as package already Installed", PackageId);
                        if (InstallComplete != null)
                        {
                            InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, 0, false, State, UpdateClientModel.Model.CallingAgent));
                        }
                        return;
                    }

                    //Check 1: Check if user have cancelled the installation, if yes, then dont proceed
                    if (IsCancelled)
                    {
                        LoggerManager.GetLogger().Info("InstallSync ({0}) User Cancelled the installation from UserAction UI (Check => ProductUpdateItem.IsCancelled)", PackageId);
                        State = State.CANCELLED_INSTALL;

                        //Send Cancelled Event
                        SendInstallCancelled();
                    }

                    //Check 2: Check if user have cancelled the installation, if yes, then dont proceed
                    if (UpdateClientModel.Model.IsCancelled)
                    {
                        IsCancelled = true;
                        LoggerManager.GetLogger().Info("InstallSync ({0}) User Cancelled the installation from UserAction UI (Check => UpdateClientModel.Model.IsCancelled)", PackageId);
                        State = State.CANCELLED_INSTALL;

                        //Send Cancelled Event
                        SendInstallCancelled();
                    }

                    //Check 3: Check if user have cancelled the installation, if yes, then dont proceed
                    if (UpdateClientModel.Model.UserCancelledInstallation)
                    {
                        IsCancelled = true;
                        LoggerManager.GetLogger().Info("InstallSync ({0}) User Cancelled the installation (Check => UpdateClientModel.Model.UserCancelledInstallation)", PackageId);
                        State = State.CANCELLED_INSTALL;

                        //Send Cancelled Event
                        SendInstallCancelled();
                    }

                    //Check 4: Check if user killed the AppInstall.Exe while installing.
                    if (!Bentley.AppInstall.AppInstall.Session.IsInstallAppRunning)
                    {
                        IsCancelled = true;
                        LoggerManager.GetLogger().Info("InstallSync ({0}) User Cancelled the installation by killing or not letting AppInstall start (Check => !AppInstall.AppInstall.Session.IsInstallAppRunning)", PackageId);

                        State = State.CANCELLED_INSTALL;
                    }

                    // All cancel paths end here with a further InstallComplete that reports -1,
                    // whatever ErrorCode holds.
                    if (State == State.CANCELLED_INSTALL || State == State.FAILED_DOWNLOAD || State == State.CANCELLED_DOWNLOAD)
                    {
                        LoggerManager.GetLogger().Info("InstallSync ({0}) User Cancelled the installation (Check => ProductUpdateItem.State == State.CANCELLED_INSTALL)", PackageId);

                        if (InstallComplete != null)
                        {
                            //No cancel Error is -1
                            InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, -1, false, State, UpdateClientModel.Model.CallingAgent));
                        }

                        return;
                    }

                    //Check 5: see if there is a pending restart
                    //Consider MasterInstall fails to restart the machine, in this case for any product, do not start the installation.
                    if (UpdateClientModel.Model.IsRestartPending) //reported by MGA#Update
                    {
                        // A model-wide pending restart blocks every item. An item whose state is
                        // already PENDING_RESTART takes the same branch.
                        LoggerManager.GetLogger().Info("InstallSync ({0}) There is a pending restart", PackageId);
                        State = State.PENDING_RESTART;
                    }

                    if (State == State.PENDING_RESTART)
                    {
                        LoggerManager.GetLogger().Info("InstallSync ({0}) Sending Pending restart to InstallComplete", PackageId);

                        if (InstallComplete != null)
                        {
                            InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, -1, true, State, UpdateClientModel.Model.CallingAgent));
                        }

                        return;
                    }

                    //Check 6: Make sure there is no pending installation.
                    //Consider another MSI installation in action.
                    if (!IsMsiMutexAvailable())
                    {
                        // When the mutex probe fails, the install is reported as failed with 1618,
                        // and ErrorCode itself is not changed.
                        this.State = State.FAILED_INSTALL;
                        LoggerManager.GetLogger().Info("InstallSync ({0}) Sending Another Installation going on to InstallComplete", PackageId);

                        if (InstallComplete != null)
                        {
                            InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, 1618, true, State, UpdateClientModel.Model.CallingAgent));
                        }

                        return;
                    }

                    LoggerManager.GetLogger().Info("InstallSync ({0}), RequestedState={1}, MachineState={2}", PackageId, RequestedState.ToString(), MachineState.ToString());

                    //If all conditions are met, then just start the install.
                    State = State.INSTALLING;

                    //Add the installation event listeners
                    Bentley.AppInstall.AppInstall.Session.InstallBegin += new EventHandler<Bentley.AppInstall.InstallBeginArgs>(Session_InstallBegin);
                    // The handlers are attached only while Install runs and are removed right
                    // after it returns, so session events raised after that point do not reach
                    // this item.
                    Bentley.AppInstall.AppInstall.Session.InstallProgress += new EventHandler<InstallProgressArgs>(Session_InstallProgress);
                    Bentley.AppInstall.AppInstall.Session.InstallMessage += new EventHandler<InstallMessageArgs>(Session_InstallMessage);
                    Bentley.AppInstall.AppInstall.Session.InstallComplete += new EventHandler<Bentley.AppInstall.InstallCompleteArgs>(Session_InstallComplete);

                    // Reading LogFilePath here and in the log line below may create and persist
                    // the log path before the session starts.
                    IList<string> commandLineArgs = GetCommandLineArgs();
                    LoggerManager.GetLogger().Info("InstallSync ({0}), Installing with File={1}, Log={2}, Args={3}", PackageId, FilePath, LogFilePath, commandLineArgs.Count > 0 ? string.Join(" ", commandLineArgs.ToArray()) : "");

                    //Start the actual installation..
                    Bentley.AppInstall.AppInstall.Session.Install(PackageId);

                    //Remove the event listeners
                    Bentley.AppInstall.AppInstall.Session.InstallBegin -= new EventHandler<Bentley.AppInstall.InstallBeginArgs>(Session_InstallBegin);
                    // Removing with new delegate instances works because delegates compare equal
                    // when their target and method match.
                    Bentley.AppInstall.AppInstall.Session.InstallProgress -= new EventHandler<InstallProgressArgs>(Session_InstallProgress);
                    Bentley.AppInstall.AppInstall.Session.InstallMessage -= new EventHandler<InstallMessageArgs>(Session_InstallMessage);
                    Bentley.AppInstall.AppInstall.Session.InstallComplete -= new EventHandler<Bentley.AppInstall.InstallCompleteArgs>(Session_InstallComplete);


                    // If the completion handler never changed the state during Install, the run is
                    // marked as failed. No InstallComplete event is raised for that case.
                    if (State == State.INSTALLING)
                    {
                        State = State.FAILED_INSTALL;
                    }

                }
                finally
                {
                    // The install lock is released even when the session throws, before the outer
                    // catch reports the failure.
                    if (lockTakenInstall) { Monitor.Exit(UpdateClientModel.m_installOnlyOnePackage); }
                }


            }
            catch (Exception ex)
            {
                // Any exception, including one from the mutex probe or the session, becomes
                // FAILED_INSTALL and is reported with 1618.
                LoggerManager.GetLogger().Error("InstallSync ({0}): Failed installation with {1}", PackageId, ex.ToString());
                State = State.FAILED_INSTALL;

                if (InstallComplete != null)
                {
                    InstallComplete.Invoke(this, new InstallPackageCompleteArgs(PackageId, 1618, true, State, UpdateClientModel.Model.CallingAgent));
                }

                return;
            }

            finally
            {
                // The item lock is released last, after the install lock.
                if (lockTaken) { Monitor.Exit(this); }
            }

        }

        /// <summary>
        /// Starting the installation
        /// </summary>
        /// <param name="sender">AppInstall.Exe</param>
        /// <param name="e">Installation Info</param>
        private void Session_InstallBegin(object sender, Bentley.AppInstall.InstallBeginArgs e)
        {
            Boolean lockTaken = false;
            try
            {
                // Runs on a session callback thread, under the same lock as the other callbacks.
                Monitor.Enter(m_uiUpdateLock, ref lockTaken);

                if (InstallBegin != null)
                {
                    // The args carry the session's package id rather than this item's, together
                    // with the current log path.
                    InstallBegin.Invoke(this, new InstallPackageBeginArgs(e.PackageId, RequestedState, State, UpdateClientModel.Model.CallingAgent, LogFilePath));
                }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(m_uiUpdateLock); }
            }
        }

        /// <summary>
        /// Installation Complete
        /// </summary>
        /// <param name="sender">AppInstall.Exe</param>
        /// <param name="e">Installation Info</param>
        private void Session_InstallComplete(object sender, Bentley.AppInstall.InstallCompleteArgs e)
        {
            Boolean lockTaken = false;
            try
            {
                // Runs on a session callback thread, while InstallSync is still inside its Install
                // call.
                Monitor.Enter(m_uiUpdateLock, ref lockTaken);
                //Set Installed State
                this.ErrorCode = e.ErrorCode;
                // Zero gives INSTALLED and any other code gives FAILED_INSTALL. For example, 3010
                // first gives FAILED_INSTALL here and is then turned into INSTALLED with the
                // restart flag set.
                this.State = e.ErrorCode == 0 ? State.INSTALLED : State.FAILED_INSTALL;
                if (e.ErrorCode == 3010)
                {
                    // Nothing in this handler clears the flag for other codes, so once set it
                    // stays true for this object.
                    IsRestartNeeded = true;

                    //set the state to indicate that it's installed so we know this was installed
                    State = State.INSTALLED;
                }

                if (InstallComplete != null)
                {
                    InstallComplete.Invoke(this, new InstallPackageCompleteArgs(e.PackageId, e.ErrorCode, IsRestartNeeded, State, UpdateClientModel.Model.CallingAgent));
                }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(m_uiUpdateLock); }
            }
        }


        /// <summary>
        /// Installation Messaging.
        /// </summary>
        /// <param name="sender">AppInstall.Exe</param>
        /// <param name="e">Messaging</param>
        private void Session_InstallMessage(object sender, InstallMessageArgs e)
        {
            // Session messages are only logged and never change the state or raise an event.
            LoggerManager.GetLogger().Info("InstallMessage (PakcageId={0}): ErrorCode={1}, Message ({2})={3}", e.PackageId, e.ErrorCode, e.MessageLevel, e.Message);
        }

        /// <summary>
        /// Installation Progress
        /// </summary>
        /// <param name="sender">AppInstall.Exe</param>
        /// <param name="e">Installation Progress</param>
        private void Session_InstallProgress(object sender, InstallProgressArgs e)
        {
            if (e == null) { return; }
            // A zero tick total is skipped so the division cannot divide by zero. For example, 250
            // of 1000 ticks gives 25.
            if (e.TotalTicks == 0) { return; }
            double percent = ((double)e.Progress / (double)e.TotalTicks) * 100;
            uint newProgressPercentage = Convert.ToUInt32(percent);
            if (m_installProgress >= newProgressPercentage)
            {
                return;
            }
            m_installProgress = newProgressPercentage;
            if (this.InstallProgress != null) { InstallProgress.Invoke(this, new InstallPackageProgressArgs(this.PackageId, newProgressPercentage, 100, UpdateClientModel.Model.CallingAgent)); }
        }

        /// <summary>
        /// Close the request
        /// </summary>
        public void Close()
        {
            // Moves an interrupted or failed state back to one the item can resume from.
            // Install-side states and INSTALLING go to DOWNLOADED, and download-side states go to
            // NONE. Other states, such as INSTALLED, are unchanged.
            switch (State)
            {
                case State.CANCELLED_INSTALL:
                case State.FAILED_INSTALL:
                case State.PENDING_RESTART:
                    State = State.DOWNLOADED;
                    break;

                case State.CANCELLED_DOWNLOAD:
                case State.FAILED_DOWNLOAD:
                case State.DOWNLOADING:
                    State = State.NONE;
                    break;

                case State.INSTALLING:
                    State = State.DOWNLOADED;
                    break;
            }

            if (m_downloadJob != null)
            {
                if (m_downloadJob.JobsActive)
                {
                    // An active job is paused, not cancelled, and the state becomes NONE whatever
                    // the mapping above chose. Because the persisted job name is kept, a later
                    // DownloadSync can find the job again.
                    m_downloadJob.Pause();
                    State = State.NONE;
                }
                m_downloadJob.Dispose();
                m_downloadJob = null;
            }

            // A DownloadSync blocked on the event then goes on and, unless the state is
            // DOWNLOADED, raises a FAILED completion.
            if (m_downloadResetEvent != null) { m_downloadResetEvent.Set(); }
            if (m_installTask != null)
            {
                // With a forced close the install task is not awaited and keeps running. Its
                // reference is still dropped below.
                if (UpdateClientModel.Model.ForceCloseSession)
                {
                    LoggerManager.GetLogger().Info("ProductUpdateItem::Close (): Forcefully closing the session, installation for file will continue {0}", FilePath);
                }
                else
                {
                    LoggerManager.GetLogger().Info("ProductUpdateItem::Close (): Waiting for installation to complete for {0}", FilePath);
                    m_installTask.Wait();
                }
            }

            // With both tasks cleared, a later Install logs and returns until Download is called
            // again.
            m_downloadTask = null;
            m_installTask = null;
        }

        /// <summary>
        /// Cancel for the requested update
        /// </summary>
        public void Cancel()
        {
            // A second Cancel does nothing until Resume clears the flag.
            if (IsCancelled)
            {
                return;
            }

            CancelPackageBeginArgs cancelBeginArgs = new CancelPackageBeginArgs(this.PackageId, this.State);

            if (CancelBegin != null)
                CancelBegin.Invoke(this, cancelBeginArgs);

            // A CancelBegin subscriber can refuse the cancel. The item then stays uncancelled and
            // no cancel completion is raised.
            if (!cancelBeginArgs.IsCancelAllowed)
            {
                return;
            }

            IsCancelled = true;
            this.DownloadJobName = string.Empty;
            if (m_downloadJob != null)
            {
                // An active job is cancelled outright. An inactive job is treated as finished, so
                // the state becomes DOWNLOADED. With no job at all, the state is not changed here.
                if (m_downloadJob.JobsActive)
                {
                    m_downloadJob.Cancel();
                    State = State.CANCELLED_DOWNLOAD;
                }
                else
                {
                    State = State.DOWNLOADED;
                }

                m_downloadJob.Dispose();
                m_downloadJob = null;
            }

            if (m_downloadResetEvent != null)
            {
                // Releases a waiting DownloadSync so the download task can end.
                m_downloadResetEvent.Set();
            }

            if (m_installTask != null)
            {
                // Blocks until InstallSync finishes, and InstallSync sees IsCancelled at its
                // checks. This makes Cancel synchronous with respect to the install.
                m_installTask.Wait();
            }

            // The state chooses the event. For example, an inactive job gives DOWNLOADED here and
            // leads to SendInstallCancelled, which ends at CANCELLED_INSTALL. Any state not listed
            // takes the download cancel and ends at CANCELLED_DOWNLOAD.
            if (State == State.DOWNLOADED || State == State.CANCELLED_INSTALL || State == State.FAILED_INSTALL)
            {
                SendInstallCancelled();
            }
            else
            {
                SendDownloadCancelledEvent();
            }

            // The completion carries the state as it stands after the chosen cancel event.
            if (CancelComplete != null)
                CancelComplete.Invoke(this, new CancelPackageCompleteArgs(PackageId, State));

            // Clearing both tasks means a later Resume finds no install task and starts nothing.
            m_downloadTask = null;

            m_installTask = null;
        }

        /// <summary>
        /// Resume existing operation
        /// </summary>
        public void Resume()
        {
            // Clears the cancel flag first, so the cancel checks in DownloadSync and InstallSync
            // pass again.
            IsCancelled = false;
            if (State == State.NONE || State == State.DOWNLOADING)
            {
                if ((m_downloadJob != null) && m_downloadJob.JobsActive)
                {
                    // An active job is paused here and is not restarted by this method.
                    m_downloadJob.Pause(); //now ensure that the job is stopped and it will be restarted, so preventing an orphaned job
                }

                // Install runs again only if an install task existed and the download task is
                // still set; otherwise Install logs and returns.
                if (m_installTask != null) { Install(); }
            }

            // A downloaded item whose install task exists gets a new install run. After Cancel or
            // Close both tasks are null, so nothing starts.
            if (State == State.DOWNLOADED && m_installTask != null) { Install(); }
        }

        /// <summary>
        /// Raised on the download task or on the transfer job's callback threads. Handlers run
        /// while locks are held: the item lock in DownloadSync, sometimes with the shared download
        /// lock, or the callback lock in the job handlers.
        /// </summary>
        internal event EventHandler<DownloadBeginPackageArgs> DownloadBegin;
        internal event EventHandler<DownloadPackageProgressArgs> DownloadProgress;
        internal event EventHandler<DownloadPackageCompleteArgs> DownloadComplete;

        /// <summary>
        /// Raised on the install task, sometimes while the model-wide install lock is held, or on
        /// session callback threads under the callback lock.
        /// </summary>
        internal event EventHandler<InstallPackageBeginArgs> InstallBegin;
        internal event EventHandler<InstallPackageProgressArgs> InstallProgress;
        internal event EventHandler<InstallPackageCompleteArgs> InstallComplete;

        /// <summary>
        /// Raised on the thread that calls Cancel. CancelBegin subscribers can clear
        /// IsCancelAllowed to stop the cancel.
        /// </summary>
        internal event EventHandler<CancelPackageBeginArgs> CancelBegin;
        internal event EventHandler<CancelPackageCompleteArgs> CancelComplete;

    }
}
