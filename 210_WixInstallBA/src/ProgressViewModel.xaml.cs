/*
 * Turns the bootstrapper engine's cache and execute events into bindable progress percentages,
 * package names and status messages for the progress screen. The constructor subscribes every
 * handler to SetupModel.BootStrapperApplication. Handlers look up each package id in the setup
 * view model's feature map, then set the feature's install state and choose, through e.Result,
 * whether a failure aborts, is ignored or is retried. Failed cache verifications and failed
 * downloads each keep a per-package counter in their own dictionary. A failed download blocks the
 * engine callback on a shared AutoResetEvent until a one-second countdown timer or the retry-now
 * command releases it.
 */
namespace WixInstallBA
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using global::WixInstallBA.Proxy;

    /// <summary>
    /// View model behind the progress display. Several handlers lock on the instance, so those
    /// handlers never run at the same time, and the blocking download-retry wait holds that lock.
    /// </summary>
    public class ProgressViewModel : SetupNotifyPropertyChanged
    {
        // The setup's model and view model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        /// <summary>
        /// Both properties are read from WixInstallBA on every access. Failure reports go through
        /// SetupViewModel, while feature lookups, the cancellation flags and the planned action
        /// come from the _setupViewModel instance given to the constructor.
        /// </summary>
        static SetupViewModel SetupViewModel => WixInstallBA.SetupViewModel;
        SetupViewModel _setupViewModel;
        /// <summary>
        /// Upper bound for the per-package download counter in CachePackageComplete. A retry
        /// happens while the counter is at most 30, so with counter values 0 through 30 a package
        /// gets up to 31 retry waits, and its 32nd failure gives up.
        /// </summary>
        private const uint MAX_DOWNLOAD_RESUMES = 30;
        /// <summary>
        /// object entry = package id and value = cache verify failed count
        /// </summary>
        Dictionary<string, uint> _cacheVerifyFailedRetries = new Dictionary<string, uint>();
        /// <summary>
        /// key = packageId, value = total download retries
        /// </summary>
        Dictionary<string, uint> _totalDownloadRetriesPerPackage = new Dictionary<string, uint>();
        /// <summary>
        /// Countdown text shown while a failed download waits before retrying. An empty string
        /// means no wait is in progress.
        /// </summary>
        private string _resumeDownloadMessage = string.Empty;
        /// <summary>
        /// Set when an Exe package turned cancellation off, so that package complete knows to turn
        /// it back on.
        /// </summary>
        private bool _isExeInstallationDisabledCancellation;
        private RelayCommand _retryResumeDownloadNowCommand;
        public RelayCommand RetryResumeDownloadNowCommand
        {
            get
            {
                if (this._retryResumeDownloadNowCommand == null)
                {
                    // Created lazily on first read and reused afterwards. Executing it releases a
                    // download-retry wait at once instead of letting the countdown run out.
                    this._retryResumeDownloadNowCommand = new RelayCommand((param) =>
                    {
                        retryDownloadNowAutoResetThread.Set();
                    });
                }
                return this._retryResumeDownloadNowCommand;
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance. Because it is an AutoResetEvent, each Set
        /// releases one waiter. A Set made while nothing is waiting leaves the event signaled, so
        /// the next WaitOne returns at once.
        /// </summary>
        private static AutoResetEvent retryDownloadNowAutoResetThread = new AutoResetEvent(false);

        /// <summary>
        /// True whenever a retry countdown message is showing, which lets the view bind the retry
        /// indicator to it.
        /// </summary>
        public bool IsRetryResumeDownloadEyeCandyInProgress
        {
            get
            {
                return !String.IsNullOrEmpty(ResumeDownloadMessage);
            }
        }

        public String ResumeDownloadMessage
        {
            get { return _resumeDownloadMessage; }
            // Also raises IsRetryResumeDownloadEyeCandyInProgress, because that property is
            // derived from this message and would otherwise not refresh in the view.
            set
            {
                this._resumeDownloadMessage = value;
                OnPropertyChanged("ResumeDownloadMessage");
                OnPropertyChanged("IsRetryResumeDownloadEyeCandyInProgress");
            }
        }

        int _acquireProgress = 0;
        string _acquiringPackageName = String.Empty;
        string _acquiringPackageMessage = String.Empty;
        /// <summary>
        /// Format string with a {0} slot for the package name. It starts as the extracting text
        /// until a feature sets it.
        /// </summary>
        string _currentFeatureCacheStatusString = Properties.Resources.Status_ProgressExtracting;
        bool _isAquiringInProgress = false;

        public int AcquireProgress
        {
            get { return _acquireProgress; }
            set
            {
                this._acquireProgress = value;
                OnPropertyChanged("AcquireProgress");
            }
        }
        /// <summary>
        /// Setting the name also rebuilds AcquiringPackageMessage from the current status format
        /// string. The status string must therefore be set before the name for the message to
        /// match. An empty name clears the message.
        /// </summary>
        public string AcquiringPackageName
        {
            get { return _acquiringPackageName; }
            set
            {
                this._acquiringPackageName = value;
                OnPropertyChanged("AcquiringPackageName");
                AcquiringPackageMessage = string.IsNullOrEmpty(AcquiringPackageName) ? string.Empty : string.Format(CurrentFeatureCacheStatusString, AcquiringPackageName);
            }
        }
        public string AcquiringPackageMessage
        {
            get { return _acquiringPackageMessage; }
            set
            {
                this._acquiringPackageMessage = value;
                OnPropertyChanged("AcquiringPackageMessage");
            }
        }

        public string CurrentFeatureCacheStatusString
        {
            get { return _currentFeatureCacheStatusString; }
            // Raises no change notification. The new format reaches the view only when
            // AcquiringPackageName is assigned again.
            set { _currentFeatureCacheStatusString = value; }
        }

        public bool IsAquiringInProgress
        {
            get { return this._isAquiringInProgress; }
            private set
            {
                this._isAquiringInProgress = value;
                OnPropertyChanged("IsAquiringInProgress");
            }
        }

        #region Installation

        int _instalProgress = 0;
        string _installingPackageName = String.Empty;
        string _installedPackageName = String.Empty;
        string _installingPackageMessage = String.Empty;
        bool _isInstallingInProgress = false;
        public int InstallProgress
        {
            get { return _instalProgress; }
            set
            {
                this._instalProgress = value;
                OnPropertyChanged("InstallProgress");
            }
        }
        public string InstallingPackageName
        {
            get { return _installingPackageName; }
            set
            {
                this._installingPackageName = value;

                // Once a package starts executing, its acquire line is cleared if the names match
                // by prefix, ignoring case. An empty AcquiringPackageName always matches, which
                // only re-clears it.
                if (value.StartsWith(AcquiringPackageName, StringComparison.InvariantCultureIgnoreCase))
                {
                    AcquiringPackageName = String.Empty;
                }

                OnPropertyChanged("InstallingPackageName");
                // The message verb follows the planned launch action, for example "installing" for
                // Install and "downloading" for Layout.
                switch (SetupModel.PlannedAction)
                {
                    case LaunchAction.Install:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressInstalling, this._installingPackageName);
                        break;
                    case LaunchAction.Layout:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressDownloading, this._installingPackageName);
                        break;
                    case LaunchAction.Modify:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressModifying, this._installingPackageName);
                        break;
                    case LaunchAction.Repair:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressRepairing, this._installingPackageName);
                        break;
                    case LaunchAction.Uninstall:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressUninstalling, this._installingPackageName);
                        break;
                    // Any other action leaves InstallingPackageMessage unchanged, showing the
                    // previous text.
                    default:
                        return;
                }
            }
        }
        public string InstalledPackageName
        {
            get { return _installedPackageName; }
            set
            {
                this._installedPackageName = value;

                OnPropertyChanged("InstalledPackageName");
                // Same mapping as InstallingPackageName, but with the past-tense resource strings,
                // written into the same InstallingPackageMessage.
                switch (SetupModel.PlannedAction)
                {
                    case LaunchAction.Install:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressInstalled, this._installedPackageName);
                        break;
                    case LaunchAction.Layout:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressDownloaded, this._installedPackageName);
                        break;
                    case LaunchAction.Modify:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressModified, this._installedPackageName);
                        break;
                    case LaunchAction.Repair:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressRepaired, this._installedPackageName);
                        break;
                    case LaunchAction.Uninstall:
                        InstallingPackageMessage = String.Format(Properties.Resources.Status_ProgressUninstalled, this._installedPackageName);
                        break;
                    default:
                        return;
                }
            }
        }
        public string InstallingPackageMessage
        {
            get { return _installingPackageMessage; }
            set
            {
                this._installingPackageMessage = value;
                OnPropertyChanged("InstallingPackageMessage");
            }
        }
        public bool IsInstallingInProgress
        {
            get { return this._isInstallingInProgress; }
            private set
            {
                this._isInstallingInProgress = value;
                OnPropertyChanged("IsInstallingInProgress");
            }
        }

        #endregion

        /// <summary>
        /// Starts with both in-progress flags off, then attaches all handlers to the engine's
        /// events.
        /// </summary>
        public ProgressViewModel(SetupViewModel setupViewModel)
        {
            _setupViewModel = setupViewModel;
            // set beginning properties
            IsAquiringInProgress = false;
            IsInstallingInProgress = false;

            // bootstrapper application events
            SetupModel.BootStrapperApplication.ApplyBegin += BB_ApplyBegin;

            // cache events
            SetupModel.BootStrapperApplication.CacheAcquireBegin += CacheAcquireBegin;
            SetupModel.BootStrapperApplication.CacheAcquireProgress += CacheAcquireProgress;
            SetupModel.BootStrapperApplication.CachePackageComplete += CachePackageComplete;
            SetupModel.BootStrapperApplication.CacheComplete += BB_CacheComplete;
            SetupModel.BootStrapperApplication.CacheVerifyComplete += this.CacheVerifyComplete;

            // installation events
            SetupModel.BootStrapperApplication.ExecuteBegin += BB_ExecuteBegin;
            SetupModel.BootStrapperApplication.ExecuteComplete += BB_ExecuteComplete;
            SetupModel.BootStrapperApplication.ExecuteProgress += BB_ExecuteProgress;
            SetupModel.BootStrapperApplication.ExecutePackageBegin += BB_ExecutePackageBegin;
            SetupModel.BootStrapperApplication.ExecutePackageComplete += BB_ExecutePackageComplete;
        }

        /// <summary>
        /// True once the stored count has reached 3. The count is incremented after each failure
        /// that is not yet at the limit, so the first three failures are counted (0→1→2→3) and the
        /// fourth failure takes the give-up path.
        /// </summary>
        private bool CacheVerificationFailedMaximumTimes(string packageId)
        {
            uint count = 0;
            return _cacheVerifyFailedRetries.TryGetValue(packageId, out count) && count >= 3;
        }

        private void CacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
        {
            // A non-negative status means verification passed, and nothing is recorded.
            if (e.Status >= 0)
                return;

            // Cache verify failed
            if (CacheVerificationFailedMaximumTimes(e.PackageId))
            {
                FeatureViewModel feature = null;
                // When the package is a feature, the outcome depends on the action: Layout aborts
                // the whole run, and a non-vital feature is marked CachingFailed and ignored.
                // Vital features outside Layout, and packages that are not in the feature map,
                // fall through to the error report below with Result.Error.
                if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out feature))
                {
                    if (_setupViewModel.PlannedAction == LaunchAction.Layout)
                    {
                        SetupViewModel.SetInstallFailedWithMessage(e.Status, Properties.Resources.MSG_FAILED_VERIFICATION_PAYLOAD, feature.Name);
                        // The body of the message is the last logged string NOT a string I sent myself, so it doesn't help to set a custom string
                        e.Result = Result.Abort;
                        return;
                    }
                    else
                    {
                        if (feature.IsVital == false)
                        {
                            feature.InstallState = InstallState.CachingFailed;
                            e.Result = Result.Ignore;
                            return;
                        }
                    }                    
                }
                // fallback mechanism for bundle packages which are not features in the installer
                SetupViewModel.SetInstallFailedWithMessage(e.Status, Properties.Resources.MSG_FAILED_VERIFICATION_PAYLOAD, e.PackageId);
                // The body of the message is the last logged string NOT a string I sent myself, so it doesn't help to set a custom string
                e.Result = Result.Error;
                return;
            }
            // maximum cache verify not done, so retry
            if (!_cacheVerifyFailedRetries.Keys.Contains(e.PackageId))
            {
                // add the key
                _cacheVerifyFailedRetries[e.PackageId] = 0;                
            }
            SetupModel.Engine.Log(LogLevel.Error, string.Format("CacheVerifyComplete: Failed with error code {0} and retry number {1}", e.Status, _cacheVerifyFailedRetries[e.PackageId]));

            // increment the count
            _cacheVerifyFailedRetries[e.PackageId]++;
        }

        /// <summary>
        /// Sets the status verb before the name, because the AcquiringPackageName setter formats
        /// the message from CurrentFeatureCacheStatusString.
        /// </summary>
        private void SetCurrentFeatureCacheStatusString(FeatureViewModel featureViewModel)
        {
            IsAquiringInProgress = true;

            // Compressed wins over the download state, so a compressed package reads as extracting
            // even while it is downloading. Packages that are neither compressed nor downloading
            // read as copying.
            if (featureViewModel.Compressed)
            {
                CurrentFeatureCacheStatusString = Properties.Resources.Status_ProgressExtracting;
            }
            else if (featureViewModel.DownloadState == DownloadState.Downloading)
            {
                CurrentFeatureCacheStatusString = Properties.Resources.Status_ProgressDownloading;
            }
            else
            {
                CurrentFeatureCacheStatusString = Properties.Resources.Status_ProgressCopying;
            }

            AcquiringPackageName = featureViewModel.Name;
        }

        void BB_ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            // The restore-point message is shown for every action except Layout.
            if (SetupModel.PlannedAction != LaunchAction.Layout)
            {
                AcquiringPackageMessage = Properties.Resources.Status_CreatingSystemRestorePoint;
            }
        }

        /// <summary>
        /// Handles the end of caching for one package. A failure on a feature that is not
        /// downloading is treated as a caching or extraction failure, while a failure on a
        /// downloading feature goes through the timed download-retry loop. Success clears any retry
        /// countdown message.
        /// </summary>
        void CachePackageComplete(object sender, CachePackageCompleteEventArgs e)
        {
            lock (this)
            {
                if (e.Status < 0)
                {
                    FeatureViewModel feature = null;
                    if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out feature))
                    {
                        // Not downloading means the payload came from a local source or container,
                        // so the failure message names extraction for compressed features and
                        // copying otherwise.
                        if (feature.DownloadState != DownloadState.Downloading)
                        {
                            feature.InstallState = InstallState.CachingFailed;
                            SetupModel.Engine.Log(LogLevel.Error, string.Format("Caching failed for {0}", e.PackageId));
                            // Layout aborts on any caching failure. Other actions abort only for
                            // vital features and ignore the rest, leaving them in CachingFailed so
                            // execute handlers skip them.
                            if (_setupViewModel.PlannedAction == LaunchAction.Layout)
                            {
                                SetupViewModel.SetInstallFailedWithMessage(e.Status, feature.Compressed ? Properties.Resources.MSG_FAILED_EXTRACTION_PAYLOAD : Properties.Resources.MSG_FAILED_COPY_PAYLOAD, feature.Name);
                                e.Result = Result.Abort;
                            }
                            else
                            {
                                if (feature.IsVital)
                                {
                                    SetupViewModel.SetInstallFailedWithMessage(e.Status, feature.Compressed ? Properties.Resources.MSG_FAILED_EXTRACTION_PAYLOAD : Properties.Resources.MSG_FAILED_COPY_PAYLOAD, feature.Name);
                                    e.Result = Result.Abort;
                                    IsAquiringInProgress = false;
                                }
                                else
                                {                                
                                    e.Result = Result.Ignore;
                                }
                            }
                            return;
                        }
                        // Package cannot be downloaded
                        SetupModel.Engine.Log(LogLevel.Error, "Cannot download package " + e.PackageId);
                        // Counter trace: on the first failure the entry is absent, so 0 is stored
                        // and used. On later failures the stored value is read and raised by one,
                        // and it is written back only after the retry wait below.
                        uint numRetries = 0;
                        if (_totalDownloadRetriesPerPackage.TryGetValue(e.PackageId, out numRetries))
                        {
                            numRetries++;
                        }
                        else
                        {
                            _totalDownloadRetriesPerPackage[e.PackageId] = numRetries;
                        }                        
                        // Retry only if not exceeded number of retries
                        if (numRetries <= MAX_DOWNLOAD_RESUMES && !_setupViewModel.IsInstallationCancelled && _setupViewModel.IsInternetDownload)
                        {
                            // A one-second tick drives the visible countdown. It runs on a timer
                            // thread while this callback thread blocks.
                            System.Timers.Timer retryResumeDownloadTimer = new System.Timers.Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);
                            // The first two tries (counter 0 and 1) wait 60 seconds. From counter
                            // 2 onward each wait is 120 seconds.
                            uint timeToSpend = (uint)(60 * (numRetries > 1 ? 2 : 1));
                            retryResumeDownloadTimer.Elapsed += (timeSender, eEA) =>
                            {
                                // Each tick lowers the remaining seconds and updates the message.
                                // Reaching zero or a cancellation releases the wait.
                                timeToSpend--;                                                       
                                this.ResumeDownloadMessage = string.Format(Properties.Resources.Status_DownloadFailedRetry,timeToSpend.ToString());
                                if (timeToSpend == 0 || this._setupViewModel.IsInstallationCancelled)
                                {
                                    retryDownloadNowAutoResetThread.Set();
                                }
                            };

                            retryResumeDownloadTimer.Enabled = true;                            
                            // Blocks the engine's callback, still holding the instance lock, until
                            // the timer or RetryResumeDownloadNowCommand signals the event.
                            retryDownloadNowAutoResetThread.WaitOne();                            
                            retryResumeDownloadTimer.Enabled = false;
                            // TryAgain tells the engine to repeat the package's caching, and the
                            // stored counter advances to the value used for this attempt.
                            e.Result = Result.TryAgain;
                            ResumeDownloadMessage = string.Empty;
                            _totalDownloadRetriesPerPackage[e.PackageId] = numRetries;
                            return;
                        }
                        // Set failure status once the retries are exhausted
                        if (numRetries > MAX_DOWNLOAD_RESUMES)
                        {
                            // Past the retry limit, a vital feature ends the run with a download
                            // failure message, and a non-vital one is skipped with Ignore.
                            if (feature.IsVital)
                            {
                                SetupViewModel.SetInstallFailedWithMessage(e.Status, Properties.Resources.MSG_FAILED_DOWNLOAD_PAYLOAD, feature.Name);
                                e.Result = Result.Abort;
                            }
                            else
                            {
                                e.Result = Result.Ignore;
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // This could mean download has resumed, and so re-initialize resume download message
                    ResumeDownloadMessage = string.Empty;
                }
                // When the retry is skipped because of cancellation or a non-internet download,
                // and the limit is not yet passed, e.Result keeps the engine's value.
                return;
            }
        }

        /// <summary>
        /// Marks acquiring as in progress and names what is being cached. With no id the bundle
        /// name is used, a known feature uses its display name and status verb, and anything else
        /// shows the raw id.
        /// </summary>
        void CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            IsAquiringInProgress = true;
            if (String.IsNullOrEmpty(e.PackageOrContainerId))
            {
                AcquiringPackageName = SetupModel.SafeStringVariable("WixBundleName");
            }
            else
            {
                FeatureViewModel feature = null;
                if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageOrContainerId, out feature))
                {
                    AcquiringPackageName = feature.Name;
                    // Called after the name is already set, so it reassigns the name with the
                    // refreshed status format and the message matches the feature's state.
                    SetCurrentFeatureCacheStatusString(feature);
                    // if the feature is not checked then don't let the system cache it
                    if (!feature.IsChecked)
                    {
                        // Unchecked features are not cached. Returning Ignore skips acquiring
                        // their payload.
                        e.Result = Result.Ignore;
                    }
                }
                else
                {
                    AcquiringPackageName = e.PackageOrContainerId;
                }
            }
        }

        /// <summary>
        /// Reports overall acquire percentage and keeps the name and status verb current for the
        /// package being acquired. Each progress event answers Cancel if the user cancelled,
        /// otherwise Ok.
        /// </summary>
        void CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            lock (this)
            {
                AcquireProgress = e.OverallPercentage;
                FeatureViewModel feature = null;
                if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageOrContainerId, out feature))
                {
                    if (!AcquiringPackageName.StartsWith(feature.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        AcquiringPackageName = feature.Name;
                    }
                    // Runs whether or not the name changed, so the verb follows the feature's
                    // current compressed or download state.
                    SetCurrentFeatureCacheStatusString(feature);
                }
                else
                {
                    AcquiringPackageName = e.PackageOrContainerId;
                }
                e.Result = _setupViewModel.IsInstallationCancelled ? Result.Cancel : Result.Ok;
            }
        }

        /// <summary>
        /// Caching has finished for the whole chain: the bar is forced to 100 and the acquire line
        /// is cleared.
        /// </summary>
        void BB_CacheComplete(object sender, CacheCompleteEventArgs e)
        {
            lock (this)
            {
                AcquireProgress = 100;
                IsAquiringInProgress = false;
                AcquiringPackageName = string.Empty;
            }
        }

        void BB_ExecuteBegin(object sender, ExecuteBeginEventArgs e)
        {
            SetupModel.Engine.Log(LogLevel.Standard, "Installation chain initiated package from ");
        }

        /// <summary>
        /// Records every package with SetupModel before looking it up, including packages that are
        /// skipped below. Features whose caching or download failed keep their failed state and are
        /// not shown as applying.
        /// </summary>
        void BB_ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            IsInstallingInProgress = true;

            SetupModel.Engine.Log(LogLevel.Standard, "Installing " + e.PackageId);
            FeatureViewModel featureViewModel = null;
            SetupModel.AddToProductInstalledByBundle(e.PackageId);
            if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out featureViewModel))
            {
                if (featureViewModel.InstallState == InstallState.CachingFailed || featureViewModel.InstallState == InstallState.DownloadFailed)
                {                    
                    return;
                }
                InstallingPackageName = featureViewModel.Name;
                featureViewModel.InstallState = InstallState.Applying;

                // Cancellation is switched off while an Exe package runs and switched back on in
                // BB_ExecutePackageComplete through _isExeInstallationDisabledCancellation.
                if (featureViewModel.PackageType == FeaturePackageType.Exe)
                {
                    _setupViewModel.IsCancelEnabled = false;
                    _isExeInstallationDisabledCancellation = true;
                }
            }
            else
            {
                InstallingPackageName = e.PackageId;
            }
        }

        void BB_ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            SetupModel.Engine.Log(LogLevel.Standard, "Installed package " + e.PackageId);

            FeatureViewModel featureViewModel = null;
            if (_setupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out featureViewModel))
            {
                // Mirrors package begin: features that failed to cache keep their state, and this
                // handler returns before the restart and error handling below.
                if (featureViewModel.InstallState == InstallState.CachingFailed || featureViewModel.InstallState == InstallState.DownloadFailed)
                {
                    return;
                }

                InstalledPackageName = featureViewModel.Name;
                // Marked Applied first. A failed non-vital package is then downgraded to Failed
                // and ignored so the chain continues.
                featureViewModel.InstallState = InstallState.Applied;

                if (featureViewModel.PackageType == FeaturePackageType.Exe && _isExeInstallationDisabledCancellation == true)
                {
                    _setupViewModel.IsCancelEnabled = true;
                    _isExeInstallationDisabledCancellation = false;
                }

                // If the install of a non-vital feature/package fails then ignore it
                if (e.Status < 0 && featureViewModel.IsVital == false)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, "Ignoring non-vital package " + e.PackageId);

                    featureViewModel.InstallState = InstallState.Failed;

                    e.Result = Result.Ignore;
                }
            }

            // A restart result takes priority over a failed status, so no failure dialog is shown
            // for a package that asked for a restart. Package ids are appended with a leading
            // separator, for example an empty value plus "PkgA" gives ";PkgA".
            if (e.Restart == ApplyRestart.RestartRequired || e.Restart == ApplyRestart.RestartInitiated)
            {
                SetupModel.Engine.StringVariables["BundleRebootNeeded"] = "1";
                SetupModel.Engine.StringVariables["BundlePackagesNeedReboot"] = SetupModel.SafeStringVariable("BundlePackagesNeedReboot") + ";" + e.PackageId;

                // Ask user to restart but don't restart just yet as the restart of the system should be prompted by burn engine
                e.Result = Result.Ok;
            }
            else if (e.Status < 0)
            {
                // do not show a dialog if the feature is not vital
                if (featureViewModel != null && featureViewModel.IsVital == false)
                    return;

                // Uses the feature's display name when known, otherwise the raw package id.
                string featureName = featureViewModel != null ?
                    featureViewModel.Name : e.PackageId;

                string errorMessage = SetupModel.FormatErrorMessage(e.Status);
                
                // The status is also passed as unsigned hex, for example -1 becomes "0xFFFFFFFF".
                SetupViewModel.SetInstallFailedWithMessage(e.Status, errorMessage, featureName,"0x"+e.Status.ToString("X"));
            }
        }

        void BB_ExecuteComplete(object sender, ExecuteCompleteEventArgs e)
        {
            IsInstallingInProgress = false;
            SetupModel.Engine.Log(LogLevel.Standard, "Installation chain finished package from ");
        }

        /// <summary>
        /// Copies the overall execute percentage. Once cancelled it answers Cancel, otherwise it
        /// keeps the result the engine supplied.
        /// </summary>
        void BB_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            lock (this)
            {
                InstallProgress = e.OverallPercentage;
                e.Result = _setupViewModel.IsInstallationCancelled ? Result.Cancel : e.Result;
            }
        }
    }
}
