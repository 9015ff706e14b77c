/*
 * Drives a WiX Burn bootstrapper application's installer UI. It subscribes to the engine's detect,
 * plan and apply events and moves root.State through language selection, detection, license and
 * maintenance checks, applying, and the applied or failed views. It also exposes the bound text,
 * status properties and commands those views use. The constructor reads engine variables and
 * registry values describing any earlier installation and picks the UI language. DetectComplete
 * chooses between modify, upgrade, downgrade, uninstall, layout or silent planning, and
 * InitializeSetup picks the install folder and may start a timed background maintenance check.
 * During apply the handlers record telemetry, show engine errors and retry downloads, and after a
 * failure they merge the logs and parse their error lines into setupFailures.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ixtador.Setup.BA
{
    /// <summary>
    /// Many getters here are computed from root.State and the check results, so bindings only
    /// refresh where the code raises their names through OnPropertyChanged from PropertyNotifyBase.
    /// </summary>
    public class InstallationViewModel : PropertyNotifyBase
    {
        #region Fields

        /// <summary>
        /// Shared model whose State selects the visible view; this class writes it from engine
        /// callbacks and commands, and also listens to its changes.
        /// </summary>
        RootViewModel root;
        /// <summary>
        /// Both agreement flags are only read by InstallCommand_CanExecute; the maintenance flag
        /// matters only when the maintenance check did not return NoConflict.
        /// </summary>
        bool userTermsAgreed = false;
        bool maintenanceAgreed = false;
        /// <summary>
        /// Cleared in ApplyBegin and set in ApplyComplete from the engine's restart result;
        /// RestartCommand is enabled only while it is true.
        /// </summary>
        bool restartRequired = false;
        /// <summary>
        /// Set only after PrepareLogFile has written the merged log, and LogFileCommand opens the
        /// file only in that case.
        /// </summary>
        bool logFilePrepared = false;
        /// <summary>
        /// Parsed once in the constructor; AddToFailures uses it to decide whether an e313 failure
        /// gets a resolution link.
        /// </summary>
        InstallerType installerType;
        /// <summary>
        /// Product code of the last related bundle reported during detection, used to find that
        /// bundle's cached copy for a same-version modify launch.
        /// </summary>
        string bundleProductCode;
        /// <summary>
        /// Interval in milliseconds for System.Timers.Timer, so the maintenance check has 20
        /// seconds before the timeout handler reports it as an error.
        /// </summary>
        const int MAINTENANCE_CHECK_THRESHOLD = 20000;

        /// <summary>
        /// Names of engine variables that hold log file paths; it starts with the bundle log and
        /// gains two names for each planned package.
        /// </summary>
        List<string> logVariables;
        /// <summary>
        /// Counts ResolveSource calls per package or container id within one apply; ApplyBegin
        /// clears it.
        /// </summary>
        Dictionary<string, int> downloadRetries;
        /// <summary>
        /// Results of the two background checks, null until the first completion or timeout assigns
        /// them.
        /// </summary>
        CheckResult tsCheckResult;
        CheckResult maintenanceCheckResult;

        /// <summary>
        /// Start times for package telemetry; executePackageStart holds DateTime.MinValue when the
        /// current package is not executed, which suppresses its timing.
        /// </summary>
        DateTime cachePackageStart;
        DateTime executePackageStart;

        /// <summary>
        /// Each command is created on first read of its property and reused afterwards, so every
        /// binding shares one instance.
        /// </summary>
        ICommand userTermsCommand;
        ICommand installDirCommand;
        ICommand launchHomePageCommand;
        ICommand languageContinueCommand;
        ICommand installCommand;
        ICommand repairCommand;
        ICommand uninstallCommand;
        ICommand preUninstallCommand;
        ICommand tryAgainCommand;
        ICommand logFileCommand;
        ICommand launchCommand;
        ICommand restartCommand;
        ICommand returnLicensesCommand;

        /// <summary>
        /// Last engine error text, set by ExecuteError.
        /// </summary>
        string message;
        string downgradeDescription;
        /// <summary>
        /// These hold resource keys, not text; the warning properties localize them on each read,
        /// so both a new check result and a language change show up.
        /// </summary>
        string maintenanceWarningDescriptionKey;
        string tsWarningDescriptionKey;

        /// <summary>
        /// Build date read from engine variables; it is shown in the maintenance requirement text
        /// and passed to the maintenance check.
        /// </summary>
        DateTime buildDate;
        string pelroToCompanyRegistry;
        string pelroToCompanyFolder;
        string geoStudioProductFolder;
        string geoStudioRegProductFolder;
        /// <summary>
        /// Label and version values of an earlier installation, read from the registry in the
        /// constructor; they stay null when neither registry key has a Version value.
        /// </summary>
        string geoStudioPrevFullLabel;
        string geoStudioPrevVersion;
        string geoStudioPrevDisplayVersion;
        string geoStudioPrevSoftwareDir;           // Software directory where a floating license is installed.
        string geoStudioPrevInstallLocation;       // Installation directory where the program exe is located.
        /// <summary>
        /// Values for the version this bundle installs, read from engine variables in the
        /// constructor.
        /// </summary>
        string geoStudioCurrFullLabel;
        string geoStudioCurrVersion;
        string geoStudioCurrDisplayVersion;
        /// <summary>
        /// Backing field of InstallDir.
        /// </summary>
        string geoStudioCurrInstallLocation;
        /// <summary>
        /// Failures parsed from the last failed apply, keyed by error code, or for e000 by the
        /// hexadecimal code found in the message.
        /// </summary>
        Dictionary<string, FailureEntry> setupFailures;

        /// <summary>
        /// Where HandleLanguageContinue sends root.State after the language view; DetectBegin sets
        /// it and DetectedRelatedBundle and DetectGeoStudio can change it to DetectedOlder.
        /// </summary>
        InstallationState stateAfterLanguageSelect_;

        public bool DetectCompleted
        {
            get;
            private set;
        }

        /// <summary>
        /// Cleared when the license storage check starts and set in its completion handler whatever
        /// the outcome; until then the storage status properties report only checking.
        /// </summary>
        public bool TSCheckCompleted
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by whichever runs first, the timeout handler or the worker's completion handler, and
        /// both paths refresh the maintenance properties.
        /// </summary>
        public bool MaintenanceCheckCompleted
        {
            get;
            private set;
        }

        /// <summary>
        /// The workers keep both checks off the UI thread; only the maintenance worker supports
        /// cancellation, which the timeout handler requests.
        /// </summary>
        BackgroundWorker tsCheckBW;
        BackgroundWorker maintenanceCheckBW;
        System.Timers.Timer maintenanceCheckTimer;

        /// <summary>
        /// Home page opened by LaunchHomePageCommand.
        /// </summary>
        readonly string pelrotoUrl = "https://www.vendor.example/";
        /// <summary>
        /// Downloads page given as the resolution link for e313 failures on the Lite installer.
        /// </summary>
        string pelrotoDownloadsUrl = "https://www.vendor.example/downloads";

        #endregion


        #region Constructor

        /// <summary>
        /// Handlers attached here only receive engine events raised after construction. The build
        /// date is parsed with int.Parse, so a missing or non-numeric VersionBuild variable throws
        /// and stops construction. Enum.Parse throws in the same way if InstallerType does not name
        /// a member.
        /// </summary>
        public InstallationViewModel(RootViewModel root)
        {
            this.root = root;

            this.downloadRetries = new Dictionary<string, int>();

            // CloseEnabled derives from root.State, so root's changes are forwarded through
            // RootPropertyChanged.
            this.root.PropertyChanged += new PropertyChangedEventHandler(RootPropertyChanged);

            IxtadorBA.Model.Bootstrapper.DetectBegin += new EventHandler<DetectBeginEventArgs>(DetectBegin);
            IxtadorBA.Model.Bootstrapper.DetectRelatedBundle += new EventHandler<DetectRelatedBundleEventArgs>(DetectedRelatedBundle);
            IxtadorBA.Model.Bootstrapper.DetectComplete += new EventHandler<DetectCompleteEventArgs>(DetectComplete);

            IxtadorBA.Model.Bootstrapper.PlanPackageBegin += new EventHandler<PlanPackageBeginEventArgs>(PlanPackageBegin);
            IxtadorBA.Model.Bootstrapper.PlanPackageComplete += new EventHandler<PlanPackageCompleteEventArgs>(PlanPackageComplete);
            IxtadorBA.Model.Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(PlanComplete);

            IxtadorBA.Model.Bootstrapper.ApplyBegin += new EventHandler<ApplyBeginEventArgs>(ApplyBegin);
            IxtadorBA.Model.Bootstrapper.CacheAcquireBegin += new EventHandler<CacheAcquireBeginEventArgs>(CacheAcquireBegin);
            IxtadorBA.Model.Bootstrapper.CacheAcquireComplete += new EventHandler<CacheAcquireCompleteEventArgs>(CacheAcquireComplete);
            IxtadorBA.Model.Bootstrapper.ExecutePackageBegin += new EventHandler<ExecutePackageBeginEventArgs>(ExecutePackageBegin);
            IxtadorBA.Model.Bootstrapper.ExecutePackageComplete += new EventHandler<ExecutePackageCompleteEventArgs>(ExecutePackageComplete);
            IxtadorBA.Model.Bootstrapper.Error += new EventHandler<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs>(ExecuteError);
            IxtadorBA.Model.Bootstrapper.ResolveSource += new EventHandler<ResolveSourceEventArgs>(ResolveSource);
            IxtadorBA.Model.Bootstrapper.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(ApplyComplete);

            tsCheckBW = new BackgroundWorker();
            tsCheckBW.DoWork += new DoWorkEventHandler(tsCheckBW_DoWork);
            tsCheckBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(tsCheckBW_RunWorkerCompleted);

            maintenanceCheckBW = new BackgroundWorker();
            maintenanceCheckBW.WorkerSupportsCancellation = true;
            maintenanceCheckBW.DoWork += new DoWorkEventHandler(maintenanceCheckBW_DoWork);
            maintenanceCheckBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(maintenanceCheckBW_RunWorkerCompleted);

            // The timer is only created here; maintenanceCheckBW_DoWork starts it.
            maintenanceCheckTimer = new System.Timers.Timer(MAINTENANCE_CHECK_THRESHOLD);
            maintenanceCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(maintenanceCheckTimer_Elapsed);

            // Default keys shown before any result; the completion and timeout handlers replace
            // them with status-specific keys.
            maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription";
            tsWarningDescriptionKey = "IVM_tsWarningDescription";

            // Determine the previous install location.

            buildDate = new DateTime(
                int.Parse(IxtadorBA.Model.Engine.StringVariables["VersionBuildYear"]),
                int.Parse(IxtadorBA.Model.Engine.StringVariables["VersionBuildMonth"]),
                int.Parse(IxtadorBA.Model.Engine.StringVariables["VersionBuildDay"]));

            // Company and product folder names from the engine; they build both the registry paths
            // below and the default install folder.
            pelroToCompanyRegistry = IxtadorBA.Model.Engine.StringVariables["PelroToCompanyRegistry"];
            pelroToCompanyFolder = IxtadorBA.Model.Engine.StringVariables["PelroToCompanyFolder"];
            geoStudioProductFolder = IxtadorBA.Model.Engine.StringVariables["GeoStudioProductFolder"];
            geoStudioRegProductFolder = IxtadorBA.Model.Engine.StringVariables["GeoStudioRegProductFolder"];

            geoStudioCurrFullLabel = IxtadorBA.Model.Engine.StringVariables["GeoStudioCurrFullLabel"];
            geoStudioCurrVersion = IxtadorBA.Model.Engine.StringVariables["GeoStudioCurrVersion"];
            geoStudioCurrDisplayVersion = IxtadorBA.Model.Engine.StringVariables["GeoStudioCurrDisplayVersion"];

            // The Add/Remove Programs entry is tried first; only its Version value decides whether
            // the other four values come from this key.
            string regPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + pelroToCompanyRegistry;

            // The Version value is read first because it alone decides which key supplies the
            // label, display version and folders.
            Utility.RegSearch< string>(Utility.LocalMachine, regPath, "Version", ref geoStudioPrevVersion);

            if (!string.IsNullOrEmpty(geoStudioPrevVersion))
            {
                // Found in Software Add/Remove Programs registry.

                Utility.RegSearch<string>(Utility.LocalMachine, regPath, "FullLabel", ref geoStudioPrevFullLabel);
                Utility.RegSearch<string>(Utility.LocalMachine, regPath, "DisplayVersion", ref geoStudioPrevDisplayVersion);
                Utility.RegSearch<string>(Utility.LocalMachine, regPath, "SoftwareDir", ref geoStudioPrevSoftwareDir);                 
                Utility.RegSearch<string>(Utility.LocalMachine, regPath, "InstallLocation", ref geoStudioPrevInstallLocation);     
            }
            else
            {
                // Fall back to the product registry key.

                regPath = @"SOFTWARE\" + pelroToCompanyRegistry + @"\" + geoStudioProductFolder;

                // Fallback product key, searched only when the uninstall entry gave no Version; if
                // this also fails, every previous-install field stays null.
                Utility.RegSearch< string>(Utility.LocalMachine, regPath, "Version", ref geoStudioPrevVersion);

                if (!string.IsNullOrEmpty(geoStudioPrevVersion))
                {
                    // Found in the product registry.

                    Utility.RegSearch<string>(Utility.LocalMachine, regPath, "FullLabel", ref geoStudioPrevFullLabel);
                    Utility.RegSearch<string>(Utility.LocalMachine, regPath, "DisplayVersion", ref geoStudioPrevDisplayVersion);
                    Utility.RegSearch<string>(Utility.LocalMachine, regPath, "SoftwareDir", ref geoStudioPrevSoftwareDir);        
                    Utility.RegSearch<string>(Utility.LocalMachine, regPath, "InstallLocation", ref geoStudioPrevInstallLocation);
                }
            }

            // Set up to get logs at the end.

            this.installerType = (InstallerType)Enum.Parse(typeof(InstallerType), IxtadorBA.Model.Engine.StringVariables["InstallerType"]);

            // Only the bundle's own log is known at this point; PlanPackageComplete adds each
            // package's log variable names later.
            this.logVariables = new List<string>();
            this.logVariables.Add("WixBundleLog");
            this.logFilePrepared = false;

            // Populate the supported languages and select the automatic one.
            foreach (var id in new int[]{ 10, 1033, 1046, 12, 2052, 7 })
            {
                // The ids are passed to Language as they stand, and languages_ keeps this order.
                Language language = new Language(id);
                languages_.Add(language);
            }

            // AutomaticLanguage reads originalUICulture_, which a field initializer captured
            // before this body ran. It therefore reflects the culture from before SelectedLanguage
            // changes the thread's UI culture. Each assignment of SelectedLanguage also writes the
            // SelectedLanguage engine variable.
            int langId = AutomaticLanguage.LangId;
            foreach (Language language in languages_)
            {
                if (langId == language.LangId)
                {
                    SelectedLanguage = language;
                }
            }

            // A language stored in the registry overrides the automatic one.
            regPath = @"SOFTWARE\" + pelroToCompanyRegistry + @"\" + geoStudioRegProductFolder;
            // The current-user lookup runs after the machine lookup, so whatever it leaves in
            // langId is what the loop below matches.
            Utility.RegSearch<int>(Utility.LocalMachine, regPath, "SelectedLanguage", ref langId);
            Utility.RegSearch<int>(Utility.CurrentUser, regPath, "SelectedLanguage", ref langId);
            foreach (Language language in languages_)
            {
                if (langId == language.LangId)
                {
                    SelectedLanguage = language;
                }
            }

            setupFailures = new Dictionary<string, FailureEntry>();

        }

        #endregion


        #region Event handlers

        /// <summary>
        /// Runs at the start of engine detection. It records the post-language state from whether
        /// this bundle is installed and shows the language view. It also resets PlannedAction to
        /// Unknown, so FailedDescription reports an unexpected failure until a plan is chosen.
        /// </summary>
        private void DetectBegin(object sender, DetectBeginEventArgs e)
        {
            DetectCompleted = false;

            // Skip to the next state after checking the UI language selection
            this.stateAfterLanguageSelect_ = e.Installed ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;

            // Assume the user must have selected the UI language when the 
            // BootstrapperApplication was created. 
            root.State = InstallationState.LanguageSelection;

            IxtadorBA.Model.PlannedAction = LaunchAction.Unknown;
        }

        /// <summary>
        /// Called once per related bundle; bundleProductCode keeps the last one reported. A
        /// downgrade sets root.State straight to DetectedNewer, replacing the language view. An
        /// older bundle with an upgrade relation only changes where the Continue command leads.
        /// </summary>
        private void DetectedRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Save the product code of the related bundle (possibly the same)
            this.bundleProductCode = e.ProductCode;

            // Detect if there is a newer version than GeoStudio being installed.
            if (RelatedOperation.Downgrade == e.Operation)
            {
                root.State = InstallationState.DetectedNewer;
            }

            // Detect if there is an older version than GeoStudio being installed.
            else if (RelatedOperation.None == e.Operation ||
                     RelatedOperation.MajorUpgrade == e.Operation ||
                     RelatedOperation.MinorUpdate == e.Operation)
            {
                // Related bundles with other relation types leave the post-language state as
                // DetectBegin set it.
                if (RelationType.Upgrade == e.RelationType)        // Found an older version bundle, do an Upgrade.
                {
                    this.stateAfterLanguageSelect_ = InstallationState.DetectedOlder;
                }
            }
        }

        /// <summary>
        /// Compares the Version value found in the registry with this bundle's version, covering an
        /// earlier installation that the related-bundle callbacks did not report. It runs only when
        /// the state is absent or older. A higher registry version shows the downgrade view, and a
        /// lower one selects the upgrade path. An equal one relaunches the cached bundle in modify
        /// mode.
        /// </summary>
        private void DetectGeoStudio()
        {

            if (this.stateAfterLanguageSelect_ == InstallationState.DetectedAbsent ||      // If no previous version was detected
                this.stateAfterLanguageSelect_ == InstallationState.DetectedOlder)         // or an older version was detected previously, but not newer,
            {
                if (!string.IsNullOrEmpty(geoStudioPrevVersion))
                {
                    try
                    {
                        // It was detected that an instance of GeoStudio was installed at an earlier date in Add/Remove Programs.
                        System.Version ver1 = new System.Version(geoStudioPrevVersion);
                        // System.Version needs two to four numeric parts, such as "10.2.3";
                        // anything else throws, and the catch only logs it and leaves the state as
                        // it was.
                        System.Version ver2 = new System.Version(geoStudioCurrVersion);

                        // Version.CompareTo returns -1, 0 or 1, so the three cases cover every
                        // result; for example "10.1" against "10.2" gives -1 and keeps the upgrade
                        // path.
                        switch (ver1.CompareTo(ver2))
                        {
                            case 0:       // ver1 is equal to ver2

                                #region Same Version
                                // The version of the GeoStudio removal tool is the same as the version of the installer.

                                // Launch modify/change mode, and auto-close.
                                string changeMode = @"/modify";
                                // The cached bundle path is read from the related bundle's
                                // uninstall key. With both a product code and a cached path, the
                                // cached bundle is started with /modify and this engine quits with
                                // exit code 0.
                                string BundleCachePath = "";
                                Utility.RegSearch<string>(Utility.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + this.bundleProductCode, "BundleCachePath", ref BundleCachePath);

                                if (!string.IsNullOrEmpty(this.bundleProductCode) &&
                                    !string.IsNullOrEmpty(BundleCachePath))
                                {
                                    Utility.LaunchExe(BundleCachePath, changeMode);
                                    IxtadorBA.Model.Engine.Quit(0);
                                }
                                else
                                {
                                    // Without a cached bundle only the intended command line is
                                    // logged, and the code falls through to the same-version view.
                                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, string.Format(CultureInfo.CurrentCulture, "LaunchExe: \"{0}\" {1}", BundleCachePath, changeMode));
                                }

                                root.State = InstallationState.DetectedPresent;
                                #endregion
                                break;
                            case 1:        // ver1 is greater than ver2

                                // There is a newer version of GeoStudio already installed.
                                root.State = InstallationState.DetectedNewer;

                                break;
                            case -1:         // ver1 is less than ver2
                                             // This version is present (above Registry check) and will be installed as an Upgrade.
                                this.stateAfterLanguageSelect_ = InstallationState.DetectedOlder;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        IxtadorBA.Model.Engine.Log(LogLevel.Verbose, string.Format(CultureInfo.CurrentCulture, "Unexpected error at GeoStudio Detection: State = {0}, PreviousVersion={1}", root.State, geoStudioPrevVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Decides the first view, or plans automatically, once detection ends. The branches are
        /// tried in order: an uninstall request, then a modify request or a same-version install
        /// under full UI that is not a layout, then any other successful detection, and otherwise
        /// failure. An interactive uninstall goes through the license storage check view first.
        /// Non-full display plans the uninstall at once.
        /// </summary>
        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            ParseCommandLine();

            if (LaunchAction.Uninstall == IxtadorBA.Model.Command.Action)
            {
                if (Display.Full == IxtadorBA.Model.Command.Display)
                {
                    // We are doing an uninstall from a previously installed version of GeoStudio.
                    InitializeSetup();
                    HandlePreUninstall();

                    // IsBusy is checked because RunWorkerAsync throws InvalidOperationException
                    // when the worker is still running.
                    if (!tsCheckBW.IsBusy)
                    {
                        tsCheckBW.RunWorkerAsync();
                    }
                }
                else
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Invoking automatic plan for uninstall");
                    IxtadorBA.Plan(LaunchAction.Uninstall);
                }
            }
            else if (LaunchAction.Modify == IxtadorBA.Model.Command.Action ||       // Same version modify 
                     (this.stateAfterLanguageSelect_ == InstallationState.DetectedPresent &&   // Installed, full UI, no layout
                      Display.Full == IxtadorBA.Model.Command.Display && LaunchAction.Layout != IxtadorBA.Model.Command.Action))
            {
                // The storage check starts here too, so its result can be ready if the user moves
                // from the modify view to PreUninstall.
                root.State = InstallationState.DetectedPresent;
                InitializeSetup();

                if (!tsCheckBW.IsBusy)
                {
                    tsCheckBW.RunWorkerAsync();
                }
            }
            else if (Hresult.Succeeded(e.Status))
            {
                // Detect if there is a pre-existing version of GeoStudio.
                DetectGeoStudio();
                // DetectGeoStudio runs first because InitializeSetup reads the state it may change
                // to pick the install folder and decide whether to start the maintenance check.
                InitializeSetup();

                if (LaunchAction.Layout == IxtadorBA.Model.Command.Action)
                {
                    IxtadorBA.PlanLayout();
                }
                else if (Display.Full != IxtadorBA.Model.Command.Display)
                {
                    // The user has not selected anything in the UI, but command line display mode is set to automatic,
                    // plan setup here to allow for completely silent setups.
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Invoking automatic plan for non-interactive mode.");
                    IxtadorBA.Plan(IxtadorBA.Model.Command.Action);
                }
            }
            else
            {
                root.State = InstallationState.Failed;
            }

            // The inner view refresh is posted to the application dispatcher instead of being run
            // here. DetectCompleted is set once the refresh is queued, without waiting for it to
            // run.
            if (Display.Full == IxtadorBA.Model.Command.Display)
            {
                // If we are in layout mode, this will end up showing the correct view.
                IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IxtadorBA.RootView.UpdateInnerView();
                }));
            }

            DetectCompleted = true;
        }

        /// <summary>
        /// The localized template receives the build date as yyyy-MM-dd in place {0}.
        /// </summary>
        private string GetMaintenanceRequirementMsg()
        {
            return string.Format(IxtadorBA.GetLocalizedString("IVM_MaintenanceRequirementMessage"), buildDate.ToString("yyyy-MM-dd"));
        }


        /// <summary>
        /// Sets InstallDir to the company folder under Program Files, then adjusts it by state. A
        /// newer installation builds the downgrade text. An older one reuses its previous location
        /// and starts the maintenance check, and a same-version one reuses its previous location.
        /// </summary>
        private void InitializeSetup()
        {
            // Set the initial value of the destination (install) folder.
            // The install folder will always be set to c:\Program Files (x86)\GeoSlope International, so that a maintenance update can always be done.
            // At the Product Level the INSTALLFOLDER property will be [ProgramFilesFolder][Company]
            // At the Feature Level, the [Company],[ProductName] path of items will be appended to this based on target directory, and each
            // component will get installed to that product destination.

            InstallDir = System.IO.Path.Combine(Utility.ProgramFilesFolder, pelroToCompanyFolder);        // Eg: C:\Program Files (x86)\GeoSlope International


            bool needsMaintenanceCheck = false;

            // This branch tests root.State, which DetectedRelatedBundle or DetectGeoStudio set for
            // a newer installation, while the others test stateAfterLanguageSelect_.
            if (root.State == InstallationState.DetectedNewer)
            {
                string maintenanceReq = GetMaintenanceRequirementMsg();

                downgradeDescription = IxtadorBA.GetLocalizedString("IVM_downgradeDescription_1") + Environment.NewLine + Environment.NewLine +
                        "\t" + geoStudioPrevFullLabel + Environment.NewLine +
                        "\t" + IxtadorBA.GetLocalizedString("Misc_Version") + " " + geoStudioPrevDisplayVersion + Environment.NewLine +
                        IxtadorBA.GetLocalizedString("Misc_To") + ":" + Environment.NewLine +
                        "\t" + geoStudioCurrFullLabel + Environment.NewLine +
                        "\t" + IxtadorBA.GetLocalizedString("Misc_Version") + " " + geoStudioCurrDisplayVersion + Environment.NewLine +
                        "\t" + maintenanceReq + Environment.NewLine + Environment.NewLine +
                        IxtadorBA.GetLocalizedString("IVM_downgradeDescription_2");
            }
            else if (this.stateAfterLanguageSelect_ == InstallationState.DetectedOlder)
            {
                if (!string.IsNullOrEmpty(geoStudioPrevInstallLocation))
                {
                    InstallDir = geoStudioPrevInstallLocation;      // Override install destination.
                }
                needsMaintenanceCheck = true;
            }
            else if (this.stateAfterLanguageSelect_ == InstallationState.DetectedAbsent)
            {
                // Default
            }
            else if (this.stateAfterLanguageSelect_ == InstallationState.DetectedPresent)        // The same version was already detected, do a modify/repair installation.
            {
                if (!string.IsNullOrEmpty(geoStudioPrevInstallLocation))
                {
                    InstallDir = geoStudioPrevInstallLocation;      // Override install destination.
                }
            }

            // Only the upgrade path sets needsMaintenanceCheck, and IsBusy stops a second
            // RunWorkerAsync while a check is still running.
            if (needsMaintenanceCheck && !maintenanceCheckBW.IsBusy)
            {
                // Start running the background checks.

                maintenanceCheckBW.RunWorkerAsync();
            }

        }

        #region Background processes

        /// <summary>
        /// Runs on a worker thread. It passes the previous software directory found by the
        /// constructor to the storage check. That directory is null when no earlier version was
        /// found, because the constructor then never reads it.
        /// </summary>
        private void tsCheckBW_DoWork(object sender, DoWorkEventArgs e)
        {
            TSCheckCompleted = false;

            // Quick check to determine if there are any library server or server license activation entries.

            string softwareFolder = this.geoStudioPrevSoftwareDir;      // "Path to PelroTo Software folder on server (where Server Manager is located)"

            CheckResult checkResult = Utility.IxtadorTrustedStorageCheck(softwareFolder);

            e.Result = checkResult;
        }

        /// <summary>
        /// Reading e.Result rethrows any exception from DoWork, wrapped in
        /// TargetInvocationException, so the catch handles a failed check too and logs the whole
        /// inner-exception chain. A null or failed result becomes an Error status. The finally
        /// always marks the check complete and refreshes the bound properties and command states.
        /// </summary>
        private void tsCheckBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Result == null)
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "tsCheckBW_RunWorkerCompleted: e.Result is null");

                    tsCheckResult = new CheckResult
                    {
                        checkStatus = CheckStatus.Error
                    };

                    tsWarningDescriptionKey = "IVM_tsWarningDescription_Error";
                }
                else
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "tsCheckBW_RunWorkerCompleted: e.Result is not null");
                    tsCheckResult = (CheckResult)e.Result;

                    // A status with no case here keeps the previous description key.
                    switch (tsCheckResult.checkStatus)
                    {
                        case CheckStatus.Conflict:
                            tsWarningDescriptionKey = "IVM_tsWarningDescription_Conflict";
                            break;
                        case CheckStatus.Error:
                            tsWarningDescriptionKey = "IVM_tsWarningDescription_Error";
                            break;
                        case CheckStatus.NoConflict:
                            tsWarningDescriptionKey = "IVM_tsWarningDescription_NoConflict";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "tsCheckBW_RunWorkerCompleted: Error while checking trusted storage for an activated license: ");
                while (ex != null)
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "tsCheckBW_RunWorkerCompleted: " + ex.ToString());
                    ex = ex.InnerException;
                }

                tsCheckResult = new CheckResult
                {
                    checkStatus = CheckStatus.Error
                };
                tsWarningDescriptionKey = "IVM_tsWarningDescription_Error";
            }
            finally
            {
                // TSCheckCompleted is set before the notifications, so getters re-read by the
                // bindings already see the finished check.
                TSCheckCompleted = true;

                OnPropertyChanged("TSWarningDescription");
                OnPropertyChanged("ReturnLicensesEnabled");
                OnPropertyChanged("UninstallEnabled");
                OnPropertyChanged("TSStatusConflict");
                OnPropertyChanged("TSStatusOk");
                OnPropertyChanged("TSChecking");

                // Invoke commands to refresh enabled states
                IxtadorBA.Dispatcher.BeginInvoke(new Action(() => { CommandManager.InvalidateRequerySuggested(); }));
            }
        }

        /// <summary>
        /// Starts the timeout timer, then runs the maintenance check synchronously on this worker
        /// thread using the helper executable beside this assembly and the build day, month and
        /// year. The cancellation flag is only examined after the check returns.
        /// </summary>
        private void maintenanceCheckBW_DoWork(object sender, DoWorkEventArgs e)
        {
            MaintenanceCheckCompleted = false;

            // Quick check to determine if there are any maintenance conflicts.

            maintenanceCheckTimer.Start();

            string PristineApplicationBkgervPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Ixtador.BkgServ.exe");

            CheckResult checkResult = Utility.IxtadorMaintenanceCheck(PristineApplicationBkgervPath, buildDate.Day, buildDate.Month, buildDate.Year);

            e.Result = checkResult;

            // If we had a timeout, the code to set an error message etc will have already run,
            // so set Cancel to true and don't do ANYTHING else (since all that code has run already). Also,
            // maintenanceCheckResult will have already been set by those code blocks, so no need to set it
            // below.
            if (maintenanceCheckBW.CancellationPending)
            {
                // With e.Cancel set, RunWorkerCompleted sees Cancelled, where reading e.Result
                // would throw, so that handler returns before touching it.
                e.Cancel = true;
                return;
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread once the threshold passes. It stops the timer, which would
        /// otherwise repeat, and asks the worker to cancel. It then records an Error result and
        /// reports the check as complete. The running check is not interrupted; DoWork only notices
        /// the request after the check returns.
        /// </summary>
        private void maintenanceCheckTimer_Elapsed(object sender, ElapsedEventArgs ee)
        {
            try
            {
                maintenanceCheckTimer.Stop();
               
                if (maintenanceCheckBW.IsBusy)
                {
                    maintenanceCheckBW.CancelAsync();
                }
                maintenanceCheckResult = new CheckResult
                {
                    checkStatus = CheckStatus.Error
                };
                maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_Error";
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Error at maintenance check tick: " + e.ToString());
            }
            finally
            {
                MaintenanceCheckCompleted = true;
                maintenanceCheck_RefreshUI();
            }
        }

        /// <summary>
        /// Stops the timer so a late timeout cannot overwrite a finished result. If the timer
        /// already fired, DoWork marked the run cancelled and this handler returns early. Its
        /// finally still runs, setting MaintenanceCheckCompleted and refreshing the UI again.
        /// </summary>
        private void maintenanceCheckBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Timer should have already stopped if the maintenance check finished before the timeout,
                // but stop it here in any case.
                maintenanceCheckTimer.Stop();
                
                // If the maintenance check timed-out (it and not the timer cancelled us), then we don't have anything
                // further to do. All the code will already have run in the timer, so we just leave this code now.
                if (e.Cancelled)
                {
                    return;
                }

                // A null result is treated the same as an Error status.
                if (e.Result == null)
                {
                    maintenanceCheckResult = new CheckResult
                    {
                        checkStatus = CheckStatus.Error
                    };
                    maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_Error";
                }
                else
                {
                    maintenanceCheckResult = (CheckResult)e.Result;

                    // LicServerOld is handled only by this check, not by the storage check; a
                    // status with no case keeps the previous key.
                    switch (maintenanceCheckResult.checkStatus)
                    {
                        case CheckStatus.LicServerOld:
                            maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_LicServerOld";
                            break;
                        case CheckStatus.Conflict:
                            maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_Conflict";
                            break;
                        case CheckStatus.Error:
                            maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_Error";
                            break;
                        case CheckStatus.NoConflict:
                            maintenanceWarningDescriptionKey = "IVM_maintenanceWarningDescription_NoConflict";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // If DoWork threw, reading e.Result rethrows here; the exception is only logged,
                // and maintenanceCheckResult keeps whatever value it already had.
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Error while doing a maintenance check: " + ex.ToString());
            }
            finally
            {
                MaintenanceCheckCompleted = true;
                maintenanceCheck_RefreshUI();
            }
        }

        /// <summary>
        /// Raises the four maintenance properties and posts InvalidateRequerySuggested to the
        /// dispatcher, so InstallCommand re-evaluates. The timeout path calls this from a
        /// thread-pool thread.
        /// </summary>
        private void maintenanceCheck_RefreshUI()
        {
            OnPropertyChanged("MaintenanceWarningDescription");
            OnPropertyChanged("MaintenanceChecking");
            OnPropertyChanged("MaintenanceStatusConflict");
            OnPropertyChanged("MaintenanceStatusOk");

            // Invoke commands to refresh enabled states
            IxtadorBA.Dispatcher.BeginInvoke(new Action(() => { CommandManager.InvalidateRequerySuggested(); }));
        }

        #endregion

        /// <summary>
        /// The variable is compared only when it is defined, and ordinal comparison means the
        /// package id must match exactly, including case; RequestState.None leaves that package out
        /// of this plan.
        /// </summary>
        private void PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            // Skip planning framework packages since they are already installed from InitializeBootstrapper method.
            if (IxtadorBA.Model.Engine.StringVariables.Contains("MbaNetfxPackageId") &&
                e.PackageId.Equals(IxtadorBA.Model.Engine.StringVariables["MbaNetfxPackageId"], StringComparison.Ordinal))
            {
                e.State = RequestState.None;
            }
        }

        /// <summary>
        /// Names are added whether or not the engine defines them; PrepareLogFile skips undefined
        /// variables and missing files.
        /// </summary>
        private void PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
        {
            // Log files for related bundle may exist - populate the keys
            // so that the resulting log tail can be attempted for them in case of error.
            logVariables.Add("WixBundleLog_" + e.PackageId);
            logVariables.Add("WixBundleRollbackLog_" + e.PackageId);
        }

        /// <summary>
        /// Overwrites IxtadorBA.Model.LogFile with the contents of every existing log named in
        /// logVariables, each preceded by a Start banner. It returns the merged text for
        /// ParseFailures. On an exception it logs, leaves logFilePrepared false and returns
        /// whatever text was merged up to that point.
        /// </summary>
        private string PrepareLogFile()
        {
            logFilePrepared = false;
            string logContent = "";

            try
            {
                // The log file currently only gets copied here after setup finishes.
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Creating setup log files: " + IxtadorBA.Model.LogFile);

                TextWriter logWriter = new StreamWriter(IxtadorBA.Model.LogFile, false);

                // If a bundle has succeeded and has a log file, it will have deleted its own log file.
                // So in the succeeded case we won't have any log files to merge here.

                foreach (var logVariable in logVariables)
                {
                    if (IxtadorBA.Model.Bootstrapper.Engine.StringVariables.Contains(logVariable))
                    {
                        string logPath = IxtadorBA.Model.Bootstrapper.Engine.StringVariables[logVariable];
                        if (File.Exists(logPath))
                        {
                            FileInfo logInfo = new FileInfo(logPath);
                            // FileShare.ReadWrite allows reading a log that another process still
                            // has open for writing.
                            TextReader logReader = new StreamReader(new FileStream(logPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                            // The banner ends without a newline, so it joins the log's first line;
                            // ParseFailures still matches that line because its pattern is not
                            // anchored to the line start.
                            logContent += "*********************** Start: " + logInfo.Name + "***********************";
                            logContent += logReader.ReadToEnd();
                            logContent += (Environment.NewLine + Environment.NewLine);
                            logReader.Close();
                        }
                    }
                }

                logWriter.Write(logContent);
                logWriter.Close();
                logFilePrepared = true;
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Failed to create log files: " + e.ToString());
                logFilePrepared = false;
            }

            return logContent;
        }

        /// <summary>
        /// Saves the current state as PreApplyState, so ExecuteError can restore it on error 1602
        /// and ApplyComplete can tell that this happened. It then starts apply with the view window
        /// handle, or shows the failed view when planning failed.
        /// </summary>
        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Hresult.Succeeded(e.Status))
            {
                root.PreApplyState = root.State;
                root.State = InstallationState.Applying;

                IxtadorBA.Model.Engine.Apply(root.ViewWindowHandle);
            }
            else
            {
                root.State = InstallationState.Failed;
            }
        }

        /// <summary>
        /// Resets per-apply state, so download retry counts and the restart flag do not carry over
        /// from an earlier attempt such as Try Again.
        /// </summary>
        private void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            downloadRetries.Clear();
            restartRequired = false;
        }

        private void CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            cachePackageStart = DateTime.Now;
        }

        /// <summary>
        /// Records the milliseconds since the latest CacheAcquireBegin and the status code under
        /// CacheTime_ and CacheResult_ names; a null id gives an empty suffix.
        /// </summary>
        private void CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            string id = e.PackageOrContainerId;
            AddPackageTelemetry("Cache", id == null ? String.Empty : id, DateTime.Now.Subtract(cachePackageStart).TotalMilliseconds, e.Status);
        }

        /// <summary>
        /// Packages the engine will not execute get MinValue, so ExecutePackageComplete records no
        /// telemetry for them.
        /// </summary>
        private void ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            executePackageStart = e.ShouldExecute ? DateTime.Now : DateTime.MinValue;
        }

        private void ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            if (DateTime.MinValue < executePackageStart)
            {
                string id = e.PackageId;
                AddPackageTelemetry("Execute", id == null ? String.Empty : id, DateTime.Now.Subtract(executePackageStart).TotalMilliseconds, e.Status);
                // Reset so that a later completion without a matching timed begin is not recorded.
                executePackageStart = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Engine error callback. While cancelling it answers Cancel. During apply, error 1602
        /// restores the pre-apply view without showing anything. Any other error has its message
        /// stored, and with full UI either an authentication error is retried or the user answers a
        /// dialog shaped by the engine's button hint. lock(this) serializes it with
        /// AddPackageTelemetry.
        /// </summary>
        private void ExecuteError(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            lock (this)
            {
                // Ignore errors while trying to cancel.
                if (!root.Canceled)
                {
                    // When we receive "The action is only valid for products that are currently installed." during apply, restore view and command states.
                    // Essentially revert back to the state prior to executing the plan.
                    if (InstallationState.Applying == root.State && 1602 == e.ErrorCode)
                    {
                        root.State = root.PreApplyState;
                    }
                    else
                    {
                        Message = e.ErrorMessage;

                        if (Display.Full == IxtadorBA.Model.Command.Display)
                        {
                            // Let the engine try again on authentication errors.
                            if ((e.ErrorType == ErrorType.HttpServerAuthentication) ||
                                (e.ErrorType == ErrorType.HttpProxyAuthentication))
                            {
                                e.Result = Result.TryAgain;
                            }
                            else
                            {
                                MessageBoxButton msgbox = MessageBoxButton.OK;
                                // Hints whose low four bits match none of these cases keep OK as
                                // the dialog buttons.
                                switch (e.UIHint & 0x0F) // Mask off just the button information
                                {
                                    case (int)MessageBoxButton.OK:
                                        msgbox = MessageBoxButton.OK;
                                        break;
                                    case (int)MessageBoxButton.OKCancel:
                                        msgbox = MessageBoxButton.OKCancel;
                                        break;
                                    case (int)MessageBoxButton.YesNoCancel:
                                        msgbox = MessageBoxButton.YesNoCancel;
                                        break;
                                    case (int)MessageBoxButton.YesNo:
                                        msgbox = MessageBoxButton.YesNo;
                                        break;
                                }

                                MessageBoxResult result = MessageBoxResult.None;
                                // Invoke blocks this callback until the dialog closes, so the
                                // engine receives the user's answer before it continues.
                                IxtadorBA.RootView.Dispatcher.Invoke(
                                    new Action(
                                        delegate ()
                                        {
                                            result = MessageBox.Show(IxtadorBA.RootView, e.ErrorMessage, IxtadorBA.GetLocalizedString("Title"), msgbox, MessageBoxImage.Error);
                                        })
                                    );

                                // Return the error result only if it was the one that triggered the error dialog. Otherwise let
                                // the failure propagate; typically used by Payloads in a chain that don't want to trigger a rollback.
                                if ((e.UIHint & 0x0F) == (int)msgbox)
                                {
                                    // The cast maps the dialog result to the engine result by
                                    // numeric value. For example, hint 0x02 matches no case, so
                                    // msgbox stays OK (0); 2 differs from 0 and the engine's own
                                    // result is kept.
                                    e.Result = (Result)result;
                                }
                            }
                        }
                    }
                }
                else
                {
                    e.Result = Result.Cancel;
                }
            }
        }

        /// <summary>
        /// Counts the calls per package or container id. The first call reads 0, stores 1 and asks
        /// for a download when a source exists; the fourth reads 3 and returns Ok. That gives at
        /// most three download attempts per item in one apply.
        /// </summary>
        private void ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            // Download the source while there are retries left and a download source exists.
            int retries = 0;
            downloadRetries.TryGetValue(e.PackageOrContainerId, out retries);
            downloadRetries[e.PackageOrContainerId] = retries + 1;
            e.Result = ((retries < 3) && !string.IsNullOrEmpty(e.DownloadSource)) ? Result.Download : Result.Ok;
        }

        /// <summary>
        /// Stores the status, then closes or shuts down the UI by display mode. Closing is only
        /// posted to the dispatcher, so the state updates below still run. Unless ExecuteError
        /// restored the pre-apply state, the restart flag is recorded and the state becomes
        /// Applied. On failure the logs are merged, failures parsed if not cancelled, and the state
        /// becomes Failed.
        /// </summary>
        private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            IxtadorBA.Model.Result = e.Status;

            // display/UI is Full/UI
            if (Display.Full == IxtadorBA.Model.Command.Display)
            {
                // Under full UI only a successful UpdateReplace closes the window; every other
                // action stays open on the applied or failed view.
                if (Hresult.Succeeded(e.Status) &&
                    LaunchAction.UpdateReplace == IxtadorBA.Model.PlannedAction)       // Update
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Automatically closing the window since update successful.");
                    IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        IxtadorBA.RootView.Close();
                    }));
                }
            }
            else if (Display.Passive == IxtadorBA.Model.Command.Display)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Automatically closing the window for non-interactive install");
                IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IxtadorBA.RootView.Close();
                }));
            }
            else
            {
                // User ran /silent.
                IxtadorBA.Dispatcher.InvokeShutdown();
            }

            // After error 1602 ExecuteError set State back to PreApplyState, so this skips both
            // result views and leaves the restored view in place.
            if (root.State != root.PreApplyState)
            {
                restartRequired = (e.Restart == ApplyRestart.RestartRequired)          // A restart is required but not attempted
                                  || (e.Restart == ApplyRestart.RestartInitiated);     // A restart is being attempted

                if (Hresult.Succeeded(e.Status))
                {
                    root.State = InstallationState.Applied;
                }
                else
                {
                    // Setup has failed - gather logs
                    string logContent = PrepareLogFile();

                    if (!root.Canceled)
                    {
                        ParseFailures(logContent);
                    }

                    root.State = InstallationState.Failed;
                }
            }
        }


        #endregion


        #region Functions

        /// <summary>
        /// Takes the value after the first '=' of any argument starting with InstallFolder=, in any
        /// case. For example "installfolder=D:\a=b" sets InstallDir to "D:\a=b", because Split with
        /// a count of 2 keeps later '=' characters; a later matching argument wins.
        /// </summary>
        private void ParseCommandLine()
        {
            string[] args = IxtadorBA.Model.Command.GetCommandLineArgs();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i].StartsWith("InstallFolder=", StringComparison.InvariantCultureIgnoreCase))
                {
                    string[] nameValue = args[i].Split(new char[] { '=' }, 2);
                    this.InstallDir = nameValue[1];
                }
            }
        }

        /// <summary>
        /// Adds two telemetry pairs per call, elapsed milliseconds under
        /// &lt;prefix&gt;Time_&lt;id&gt; and the status in hex under
        /// &lt;prefix&gt;Result_&lt;id&gt;. int.ToString("x") writes a negative status in two's
        /// complement, so -2147024891 becomes "0x80070005".
        /// </summary>
        private void AddPackageTelemetry(string prefix, string id, double time, int result)
        {
            lock (this)
            {
                string name = String.Format("{0}Time_{1}", prefix, id);
                string value = time.ToString();
                IxtadorBA.Model.Telemetry.Add(new KeyValuePair<string, string>(name, value));

                name = String.Format("{0}Result_{1}", prefix, id);
                value = "0x" + result.ToString("x");
                IxtadorBA.Model.Telemetry.Add(new KeyValuePair<string, string>(name, value));
            }
        }

        /// <summary>
        /// Clears setupFailures, then passes every non-empty log line that contains a bracketed
        /// timestamp followed by e and three digits and a colon to AddToFailures. A line that fails
        /// to parse is skipped silently, and any other exception is logged and ends the parse.
        /// </summary>
        private void ParseFailures(string logContent)
        {
            setupFailures.Clear();
            try
            {
                // Split content into separate lines
                string[] logLines = logContent.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Matches a bracketed timestamp of the form [YYYY-MM-DDTHH:MM:SS]; the failure
                // pattern adds e, three digits and a colon right after it.
                string logTimeExp = "\\[\\d{4}-\\d{2}-\\d{2}T\\d{2}:\\d{2}:\\d{2}\\]";
                string logFailureExp = logTimeExp + "e\\d{3}:";

                foreach (string line in logLines)
                {
                    try
                    {
                        // Lines with failures are expected to start with "[time]" followed by "eXXX:". Example: [2020-05-21T11:23:32]e313: Error(0x80070005): Failed to index assembly: "localserver64.dll".
                        if (Regex.IsMatch(line, logFailureExp))
                        {
                            // Splitting on the timestamp leaves the text before it in parts[0]
                            // (empty, or a Start banner on a log's first line) and the message
                            // after it in parts[1]. Any further timestamps on the line produce
                            // extra parts, which are ignored.
                            string[] parts = Regex.Split(line, logTimeExp);
                            // parts[0] is empty
                            // parts[1] would be "e313: Error(0x80070005): Failed to index assembly: "localserver64.dll""
                            if (parts.Length >= 2)
                            {
                                // Substring(0, 4) takes e and the three digits, and Substring(6)
                                // skips those plus the colon and space; "e313: Error(0x80070005):
                                // Failed" gives "e313" and "Error(0x80070005): Failed". A message
                                // shorter than six characters throws, and the per-line catch skips
                                // it.
                                string failureCode = parts[1].Substring(0, 4).Trim();
                                string failureDesc = parts[1].Substring(6).Trim();
                                AddToFailures(failureCode, failureDesc);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore any exception while parsing a line, and continue.
                    }
                }
            }
            catch (Exception e)
            {
                // Ignore any exceptions while parsing the logs.
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Failed to parse setup failures: " + e.ToString());
            }
        }
        /// <summary>
        /// Adds at most one entry per key, and the first occurrence wins. e000 entries take the
        /// first hexadecimal number in the text as key, with the system message for it as cause.
        /// e310 and e313 use resource keys and may carry a link: e310 always, e313 only for the
        /// Lite installer. Any other code shows its trimmed description.
        /// </summary>
        private void AddToFailures(string errorCode, string errorDesc)
        {
            // Keys are...
            //  For MessageCode == 0, the value in hex format after 0x in the code mentioned in the desc.
            //  Otherwise, just the MessageCode.

            string failureKey = string.Empty;

            if (errorCode == "e000")
            {
                string failureDescHresultRegex = "0x[0-9a-fA-F]+";

                Match match = Regex.Match(errorDesc, failureDescHresultRegex);

                if (match.Success)
                {
                    // Match.ToString returns the matched text, for example "0x80070005" out of
                    // "Error(0x80070005): Access".
                    failureKey = match.ToString(); // Match data should be in 0x0000 format
                }
            }

            // Do not add dupes
            if (setupFailures.ContainsKey(errorCode) || setupFailures.ContainsKey(failureKey))
            {
                return;
            }

            if (errorCode == "e000")
            {
                // Convert.ToUInt32 with base 16 accepts the 0x prefix, so "0x80070005" parses to
                // that code before its system message is looked up.
                setupFailures.Add(failureKey, new FailureEntry
                {
                    Cause = failureKey + ": " + WinErrors.GetSystemMessage(Convert.ToUInt32(failureKey, 16)),
                    ResolutionUrlVisible = false
                });
            }
            else if (errorCode == "e310")
            {
                FailureEntry entry = new FailureEntry();
                entry.CauseKey = "Failure_E310_Cause";
                entry.ResolutionKey = "Failure_E310_Resolution";
                entry.ResolutionUrlLabelKey = "Failure_E310_ResolutionUrlLabel";
                entry.ResolutionUrl = "https://www.vendor.example/support";
                entry.ResolutionUrlVisible = true;

                setupFailures.Add(errorCode, entry);
            }
            else if (errorCode == "e313")
            {
                FailureEntry entry = new FailureEntry();
                entry.CauseKey = "Failure_E313_Cause";

                // For other installer types the entry carries only its cause key and no resolution
                // link.
                if (installerType == InstallerType.Lite)
                {
                    entry.ResolutionKey = "Failure_E313_Resolution_Lite";
                    entry.ResolutionUrlLabelKey = "Failure_E313_ResolutionUrlLabel_Lite";
                    entry.ResolutionUrl = pelrotoDownloadsUrl;
                    entry.ResolutionUrlVisible = true;
                }

                setupFailures.Add(errorCode, entry);
            }
            else
            {
                // Unknown codes show their own log text, which ParseFailures already trimmed.
                setupFailures.Add(errorCode, new FailureEntry
                {
                    Cause = errorDesc.Trim(),
                    ResolutionUrlVisible = false
                });
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Bound to the terms checkbox; it raises its own name only, and InstallCommand picks up
        /// the change at the next CanExecute query.
        /// </summary>
        public bool UserTermsAgreed
        {
            get { return userTermsAgreed; }
            set
            {
                userTermsAgreed = value;
                OnPropertyChanged("UserTermsAgreed");
            }
        }

        public bool MaintenanceAgreed
        {
            get { return maintenanceAgreed; }
            set
            {
                maintenanceAgreed = value;
                OnPropertyChanged("MaintenanceAgreed");
            }
        }

        /// <summary>
        /// The setter trims the value, copies it into the InstallFolder engine variable so the
        /// engine sees every change, and then notifies the binding.
        /// </summary>
        public string InstallDir
        {
            get { return geoStudioCurrInstallLocation; }
            set
            {
                geoStudioCurrInstallLocation = value.Trim();
                IxtadorBA.Model.Engine.StringVariables["InstallFolder"] = geoStudioCurrInstallLocation;
                OnPropertyChanged("InstallDir");
            }
        }

        /// <summary>
        /// Always executable; opens the folder browser.
        /// </summary>
        public ICommand InstallDirCommand
        {
            get
            {
                if (installDirCommand == null)
                {
                    installDirCommand = new RelayCommand(param => this.LaunchFolderBrowser(),
                                                         param => { return true; });
                }
                return installDirCommand;
            }
        }

        /// <summary>
        /// Uses the Windows Forms folder dialog, starting at the current install folder; a
        /// cancelled dialog leaves InstallDir unchanged.
        /// </summary>
        private void LaunchFolderBrowser()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.Description = IxtadorBA.GetLocalizedString("IVM_LaunchFolderDescription");
            folderBrowser.ShowNewFolderButton = true;
            folderBrowser.SelectedPath = geoStudioCurrInstallLocation;

            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                InstallDir = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Enabled only on the applied view after an Install or Repair plan, so uninstall and
        /// update results never offer a launch.
        /// </summary>
        public ICommand LaunchCommand
        {
            get
            {
                if (launchCommand == null)
                {
                    launchCommand = new RelayCommand(param => LaunchGeoStudio(),
                                                    param => { return root.State == InstallationState.Applied && (IxtadorBA.Model.PlannedAction == LaunchAction.Install || IxtadorBA.Model.PlannedAction == LaunchAction.Repair); });
                }
                return launchCommand;
            }
        }

        /// <summary>
        /// Mirrors the command's predicate for bindings; the predicate ignores its parameter.
        /// </summary>
        public bool LaunchEnabled
        {
            get
            {
                return LaunchCommand.CanExecute(this);
            }
        }

        /// <summary>
        /// Starts the program executable under Bin in the product folder of InstallDir. A start
        /// failure is only logged, and the window closes either way.
        /// </summary>
        private void LaunchGeoStudio()
        {
            try
            {
                Utility.LaunchExe( Path.Combine(Path.Combine(InstallDir, geoStudioProductFolder), @"Bin\GeoStudio.exe"), "");
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Failed to Launch GeoStudio, error = " + e.ToString());
            }
            finally
            {
                IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IxtadorBA.RootView.Close();
                }));
            }
        }


        /// <summary>
        /// Gets the description for the welcome view.
        /// </summary>
        /// <value>The description for the welcome view.</value>
        public string WelcomeDescription
        {
            // Builds the welcome text from stateAfterLanguageSelect_: an upgrade lists the old and
            // new labels and versions, a fresh install only the new ones, and other states give
            // null. On an incompatible OS it returns a fixed English message and, as a side effect
            // of the read, disables the language view.
            get
            {
                string description = null;

                // OS + bitness check
                if (Utility.OSCompatibleWithPackage)
                {
                    if (this.stateAfterLanguageSelect_ == InstallationState.DetectedOlder)
                    {
                        string maintenanceReq = GetMaintenanceRequirementMsg();

                        description = IxtadorBA.GetLocalizedString("IVM_welcomeDescription_Upgrade") + Environment.NewLine + Environment.NewLine +
                                "\t" + geoStudioPrevFullLabel + Environment.NewLine +
                                "\t" + IxtadorBA.GetLocalizedString("Misc_Version") + " " + geoStudioPrevDisplayVersion + Environment.NewLine +
                                IxtadorBA.GetLocalizedString("Misc_To") + ":" + Environment.NewLine +
                                "\t" + geoStudioCurrFullLabel + Environment.NewLine +
                                "\t" + IxtadorBA.GetLocalizedString("Misc_Version") + " " + geoStudioCurrDisplayVersion + Environment.NewLine +
                                "\t" + maintenanceReq;

                    }
                    else if (this.stateAfterLanguageSelect_ == InstallationState.DetectedAbsent)
                    {
                        description = IxtadorBA.GetLocalizedString("IVM_welcomeDescription_Install") + Environment.NewLine + Environment.NewLine +
                                "\t" + geoStudioCurrFullLabel + Environment.NewLine +
                                "\t" + IxtadorBA.GetLocalizedString("Misc_Version") + " " + geoStudioCurrDisplayVersion + Environment.NewLine +
                                "\t" + GetMaintenanceRequirementMsg();
                    }
                }
                else
                {
                    description = "Failed to install: cannot install a 64-bit program on a 32-bit operating system." + Environment.NewLine + Environment.NewLine + "Please download the 32-bit installer from www.vendor.example.";
                    IxtadorBA.LanguageSelectionView.IsEnabled = false;
                }
                return description;
            }
        }

        /// <summary>
        /// Text built by InitializeSetup when a newer installation is already present.
        /// </summary>
        public string DowngradeDescription
        {
            get
            {
                return downgradeDescription;
            }
            set
            {
                downgradeDescription = value;
                OnPropertyChanged("DowngradeDescription");
            }
        }

        /// <summary>
        /// Localized from the current key on every read, so it follows both the check result and
        /// the selected language.
        /// </summary>
        public string MaintenanceWarningDescription
        {
            get
            {
                return IxtadorBA.GetLocalizedString(maintenanceWarningDescriptionKey);
            }
        }

        public string TSWarningDescription
        {
            get
            {
                return IxtadorBA.GetLocalizedString(tsWarningDescriptionKey);
            }
        }

        /// <summary>
        /// Launches the license return tool when ReturnLicensesEnabled allows it.
        /// </summary>
        public ICommand ReturnLicensesCommand
        {
            get
            {
                if(returnLicensesCommand == null)
                {
                    returnLicensesCommand = new RelayCommand(param => this.LaunchLicRetWizard(),
                                                             param => { return this.ReturnLicensesEnabled; } );
                }
                return returnLicensesCommand;
            }
        }

        /// <summary>
        /// True only on the storage check view after the check finished with Conflict; Error and
        /// NoConflict both keep license return disabled.
        /// </summary>
        public bool ReturnLicensesEnabled
        {
            get
            {
                if( root.State == InstallationState.TrustedStorageCheck)
                {
                    if (this.TSCheckCompleted)
                    {
                        if (tsCheckResult != null)
                        {
                            if (tsCheckResult.checkStatus == CheckStatus.Conflict)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// True on the storage check view while the check has not yet completed.
        /// </summary>
        public bool TSChecking
        {
            get
            {
                return (root.State == InstallationState.TrustedStorageCheck && this.TSCheckCompleted == false);
            }
        }

        /// <summary>
        /// Counts an Error result as a conflict too, since it tests for anything but NoConflict;
        /// with Error the warning shows but ReturnLicensesEnabled stays false.
        /// </summary>
        public bool TSStatusConflict
        {
            get
            {
                if (root.State == InstallationState.TrustedStorageCheck)
                {
                    if (this.TSCheckCompleted)
                    {
                        if (tsCheckResult != null)
                        {
                            if (tsCheckResult.checkStatus != CheckStatus.NoConflict)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// True only after a completed NoConflict result on the storage check view; together with
        /// TSChecking and TSStatusConflict, at most one of the three is true at a time.
        /// </summary>
        public bool TSStatusOk
        {
            get
            {
                if (root.State == InstallationState.TrustedStorageCheck)
                {
                    if (this.TSCheckCompleted)
                    {
                        if (tsCheckResult != null)
                        {
                            if (tsCheckResult.checkStatus == CheckStatus.NoConflict)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Starts the license tool under the product's Bin folder, passing the check's details as
        /// the /return: argument followed by /wizard. A start failure is only logged.
        /// </summary>
        private void LaunchLicRetWizard()
        {
            try
            {
                Utility.LaunchExe(Path.Combine(this.InstallDir, this.geoStudioProductFolder + @"\Bin\GeoLicense.exe"), "/return:" + tsCheckResult.details?.ToString() + " /wizard");
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Failed to Launch License Return wizard, error = " + e.ToString());
            }
        }

        /// <summary>
        /// Cancellation is checked first, then the planned action. PlannedAction is still Unknown
        /// after a failure before planning, because DetectBegin reset it, and that case gets the
        /// unexpected-failure text.
        /// </summary>
        public string FailedDescription
        {
            get
            {
                string description = null;

                if (root.Canceled)
                {
                    description = IxtadorBA.GetLocalizedString("IVM_Failed_Canceled");
                }
                else if (LaunchAction.Unknown != IxtadorBA.Model.PlannedAction)
                {
                    switch (IxtadorBA.Model.PlannedAction)
                    {
                        case LaunchAction.Install:
                            description = IxtadorBA.GetLocalizedString("IVM_Failed_Install");
                            break;
                        case LaunchAction.Repair:
                            description = IxtadorBA.GetLocalizedString("IVM_Failed_Repair");
                            break;
                        case LaunchAction.Uninstall:
                            description = IxtadorBA.GetLocalizedString("IVM_Failed_Uninstall");
                            break;
                        case LaunchAction.UpdateReplace:
                        case LaunchAction.UpdateReplaceEmbedded:
                            description = IxtadorBA.GetLocalizedString("IVM_Failed_Update");
                            break;
                        default:
                            description = IxtadorBA.GetLocalizedString("IVM_Failed_UnknownAction");
                            break;
                    }
                }
                else
                {
                    description = IxtadorBA.GetLocalizedString("IVM_Failed_Unexpected");
                }

                return description;
            }
        }

        /// <summary>
        /// Chooses the text from PlannedAction; Unknown and any unlisted action use the
        /// unknown-action text.
        /// </summary>
        public string AppliedDescription
        {
            get
            {
                string description = null;

                switch (IxtadorBA.Model.PlannedAction)
                {
                    case LaunchAction.Install:
                        description = IxtadorBA.GetLocalizedString("IVM_Applied_Install");
                        break;
                    case LaunchAction.Repair:
                        description = IxtadorBA.GetLocalizedString("IVM_Applied_Repair");
                        break;
                    case LaunchAction.Uninstall:
                        description = IxtadorBA.GetLocalizedString("IVM_Applied_Uninstall");
                        break;
                    case LaunchAction.UpdateReplace:
                    case LaunchAction.UpdateReplaceEmbedded:
                        description = IxtadorBA.GetLocalizedString("IVM_Applied_Update");
                        break;
                    default:
                        description = IxtadorBA.GetLocalizedString("IVM_Applied_UnknownAction");
                        break;
                }

                return description;
            }
        }

        /// <summary>
        /// Only State changes matter, because CloseEnabled is the one property here derived from
        /// root and re-raised by this handler.
        /// </summary>
        void RootPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("State" == e.PropertyName)
            {
                base.OnPropertyChanged("CloseEnabled");
            }
        }

        /// <summary>
        /// Raises only when the text really changes, so a repeated identical error does not notify.
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set
            {
                if (this.message != value)
                {
                    this.message = value;
                    base.OnPropertyChanged("Message");
                }
            }
        }

        #region Commands

        /// <summary>
        /// Always executable; opens the home page through IxtadorBA.LaunchUrl.
        /// </summary>
        public ICommand LaunchHomePageCommand
        {
            get
            {
                if (launchHomePageCommand == null)
                {
                    launchHomePageCommand = new RelayCommand(param => IxtadorBA.LaunchUrl(pelrotoUrl),
                                                             param => { return true; });
                }
                return launchHomePageCommand;
            }
        }

        public ICommand UserTermsCommand
        {
            get
            {
                if (userTermsCommand == null)
                {
                    userTermsCommand = new RelayCommand(param => this.LaunchUserTerms(),
                                                      param => { return true; });
                }
                return userTermsCommand;
            }
        }

        /// <summary>
        /// Delegates to the root's command, so closing behaves the same in every view.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return root.CloseCommand; }
        }

        /// <summary>
        /// Closing is blocked only while the engine is applying.
        /// </summary>
        public bool CloseEnabled
        {
            get
            {
                return (root.State != InstallationState.Applying);
            }
        }

        /// <summary>
        /// Enabled only when the OS is compatible with the package; running it moves to the state
        /// that detection stored.
        /// </summary>
        public ICommand LanguageContinueCommand
        {
            get
            {
                if (languageContinueCommand == null)
                {
                    languageContinueCommand = new RelayCommand(
                        param => this.HandleLanguageContinue(),
                        param => this.LanguageContinueCommand_CanExecute());
                }
                return languageContinueCommand;
            }
        }

        /// <summary>
        /// Plans an Install both for a fresh install and for an upgrade over an older version,
        /// depending on InstallCommand_CanExecute.
        /// </summary>
        public ICommand InstallCommand
        {
            get
            {
                if (installCommand == null)
                {
                    installCommand = new RelayCommand(
                        param => this.HandleInstall(),
                        param => this.InstallCommand_CanExecute());
                }
                return installCommand;
            }
        }

        /// <summary>
        /// Enabled only on the same-version view.
        /// </summary>
        public ICommand RepairCommand
        {
            get
            {
                if (repairCommand == null)
                {
                    repairCommand = new RelayCommand(
                        param => this.HandleRepair(),
                        param => { return (root.State == InstallationState.DetectedPresent); });
                }

                return repairCommand;
            }
        }

        public ICommand UninstallCommand
        {
            get
            {
                if (uninstallCommand == null)
                {
                    uninstallCommand = new RelayCommand(
                        param => HandleUninstall(),
                        param => { return UninstallEnabled; });
                }

                return uninstallCommand;
            }
        }

        /// <summary>
        /// Depends only on being on the storage check view, not on the check having finished or on
        /// its result.
        /// </summary>
        public bool UninstallEnabled
        {
            get
            {
                return (root.State == InstallationState.TrustedStorageCheck);
            }
        }

        /// <summary>
        /// From the same-version view it switches to the storage check view; DetectComplete already
        /// started the check itself.
        /// </summary>
        public ICommand PreUninstallCommand
        {
            get
            {
                if (preUninstallCommand == null)
                {
                    preUninstallCommand = new RelayCommand(
                        param => HandlePreUninstall(),
                        param => { return root.State == InstallationState.DetectedPresent; });
                }
                return preUninstallCommand;
            }
        }

        /// <summary>
        /// Enabled only on the failed view.
        /// </summary>
        public ICommand TryAgainCommand
        {
            get
            {
                if (tryAgainCommand == null)
                {
                    tryAgainCommand = new RelayCommand(
                        param => this.HandleTryAgain(),
                        param => { return root.State == InstallationState.Failed; });
                }
                return tryAgainCommand;
            }
        }

        /// <summary>
        /// Enabled on the failed view even when the merged log could not be written; the action
        /// then does nothing.
        /// </summary>
        public ICommand LogFileCommand
        {
            get
            {
                if (logFileCommand == null)
                {
                    logFileCommand = new RelayCommand(
                        param =>
                        {
                            if (logFilePrepared)
                            {
                                Utility.OpenFile(IxtadorBA.Model.LogFile);
                            }
                        },
                        param => { return (root.State == InstallationState.Failed); });
                }
                return logFileCommand;
            }
        }

        public bool OpenLogEnabled
        {
            get
            {
                return LogFileCommand.CanExecute(this);
            }
        }

        #endregion Commands

        #region Command Event Handlers

        /// <summary>
        /// Moves to the state that detection recorded once the user confirms the language.
        /// </summary>
        private void HandleLanguageContinue()
        {
            root.State = this.stateAfterLanguageSelect_;
        }

        /// <summary>
        /// Plans Install only when Utility.IsPathValid accepts InstallDir. Otherwise it shows a
        /// localized message with the path and any error text from the check, and nothing is
        /// planned.
        /// </summary>
        private void HandleInstall()
        {
            string error = "";
            if (Utility.IsPathValid(this.InstallDir, ref error))
            {
                IxtadorBA.Plan(LaunchAction.Install);
            }
            else      // Impossible, but just in case.
            {
                string invalidPathErrMsg = IxtadorBA.GetLocalizedString("Messagebox_InvalidInstallDir");

                invalidPathErrMsg += Environment.NewLine + Environment.NewLine;
                invalidPathErrMsg += IxtadorBA.GetLocalizedString("Path") + ": " + this.InstallDir;

                if (!string.IsNullOrEmpty(error))
                {
                    invalidPathErrMsg += Environment.NewLine + IxtadorBA.GetLocalizedString("Error") + ": " + error;
                }

                MessageBox.Show(IxtadorBA.RootView, invalidPathErrMsg, IxtadorBA.GetLocalizedString("Title"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A fresh install needs only the terms. An upgrade waits for the maintenance check, and
        /// then with NoConflict needs the terms, while with any other result it also needs the
        /// maintenance agreement. Other states never allow Install.
        /// </summary>
        private bool InstallCommand_CanExecute()
        {
            if (root.State == InstallationState.DetectedAbsent)
                return userTermsAgreed;
            else if (root.State == InstallationState.DetectedOlder)
            {
                if (MaintenanceCheckCompleted)
                {
                    if (maintenanceCheckResult.checkStatus == CheckStatus.NoConflict)
                    {
                        return userTermsAgreed;
                    }
                    else
                    {
                        return maintenanceAgreed && userTermsAgreed;
                    }
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Same compatibility test that WelcomeDescription uses to block the wizard on an
        /// incompatible OS.
        /// </summary>
        private bool LanguageContinueCommand_CanExecute()
        {
            return Utility.OSCompatibleWithPackage;
        }

        /// <summary>
        /// True on the upgrade view while the maintenance check has not yet completed.
        /// </summary>
        public bool MaintenanceChecking
        {
            get
            {
                return (root.State == InstallationState.DetectedOlder && this.MaintenanceCheckCompleted == false);
            }
        }

        /// <summary>
        /// Counts Error and LicServerOld as conflicts too, since it tests for anything but
        /// NoConflict.
        /// </summary>
        public bool MaintenanceStatusConflict
        {
            get
            {
                if (root.State == InstallationState.DetectedOlder)
                {
                    if (this.MaintenanceCheckCompleted)
                    {
                        if (maintenanceCheckResult != null)
                        {
                            if (maintenanceCheckResult.checkStatus != CheckStatus.NoConflict)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// True only after a completed NoConflict result on the upgrade view.
        /// </summary>
        public bool MaintenanceStatusOk
        {
            get
            {
                if (root.State == InstallationState.DetectedOlder)
                {
                    if (this.MaintenanceCheckCompleted)
                    {
                        if (maintenanceCheckResult != null)
                        {
                            if (maintenanceCheckResult.checkStatus == CheckStatus.NoConflict)
                                    return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }



        /// <summary>
        /// Repair and uninstall go straight to planning; PlanComplete then starts apply on success.
        /// </summary>
        private void HandleRepair()
        {
            IxtadorBA.Plan(LaunchAction.Repair);
        }

        private void HandleUninstall()
        {
            IxtadorBA.Plan(LaunchAction.Uninstall);
        }

        private void HandlePreUninstall()
        {
            root.State = InstallationState.TrustedStorageCheck;
        }

        /// <summary>
        /// Clears the cancelled flag so the new attempt's errors are shown, then plans the last
        /// planned action again.
        /// </summary>
        private void HandleTryAgain()
        {
            root.Canceled = false;      // reset from possible previous failure and user canceled.
            IxtadorBA.Plan(IxtadorBA.Model.PlannedAction);
        }

        #endregion Command Event Handlers

        /// <summary>
        /// Enabled only when the last apply needed or started a restart and the wizard is on the
        /// applied or failed view.
        /// </summary>
        public ICommand RestartCommand
        {
            get
            {
                if (restartCommand == null)
                {
                    restartCommand = new RelayCommand(param => RestartComputer(),
                                                      param => { return restartRequired && (InstallationState.Applied == root.State || InstallationState.Failed == root.State); });
                }
                return restartCommand;
            }
        }

        public bool RestartEnabled
        {
            get { return RestartCommand.CanExecute(this); }
        }

        /// <summary>
        /// "shutdown -r -t 10" restarts Windows after ten seconds; the window closes whether or not
        /// the process could be started.
        /// </summary>
        private void RestartComputer()
        {
            try
            {
                System.Diagnostics.Process.Start("ShutDown", "-r -t 10");
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Verbose, "Failed to restart computer, error = " + e.ToString());
            }
            finally
            {
                IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IxtadorBA.RootView.Close();
                }));
            }
        }

        /// <summary>
        /// Opens EndUserTerms.html from this assembly's folder through IxtadorBA.LaunchUrl.
        /// </summary>
        private void LaunchUserTerms()
        {
            IxtadorBA.LaunchUrl(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "EndUserTerms.html"));
        }

        /// <summary>
        /// Shows the failure list only for a non-cancelled failure that produced at least one
        /// parsed entry.
        /// </summary>
        public bool FailedMessageEnabled
        {
            get
            {
                return !root.Canceled && InstallationState.Failed == root.State && this.setupFailures.Count > 0;
            }
        }
        /// <summary>
        /// Returns a new list on each read, so bindings get a snapshot of the current entries.
        /// </summary>
        public List<FailureEntry> FailedMessage
        {
            get
            {
                return new List<FailureEntry>(setupFailures.Values);
            }
        }

        /// <summary>
        /// The label and tooltip properties from here on fetch a resource with the same name on
        /// every read; SelectedLanguage re-raises only the four language-view strings, so the
        /// others are not notified of a language change.
        /// </summary>
        public string SelectALanguage_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("SelectALanguage_Label");
            }
        }

        public string SelectALanguage_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("SelectALanguage_ToolTip");
            }
        }

        public string LanguageContinueCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LanguageContinueCommand_Label");
            }
        }

        public string LanguageContinueCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LanguageContinueCommand_ToolTip");
            }
        }

        public string RestartDescription
        {
            get
            {
                return IxtadorBA.GetLocalizedString("RestartDescription");
            }
        }

        public string LaunchCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LaunchCommand_Label");
            }
        }

        public string LaunchCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LaunchCommand_ToolTip");
            }
        }

        public string RestartCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("RestartCommand_Label");
            }
        }

        public string RestartCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("RestartCommand_ToolTip");
            }
        }

        public string CloseCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("CloseCommand_Label");
            }
        }

        public string CloseCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("CloseCommand_ToolTip");
            }
        }

        public string LogFileCommand_Desc1
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LogFileCommand_Desc1");
            }
        }

        public string LogFileCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LogFileCommand_Label");
            }
        }

        public string LogFileCommand_Desc2
        {
            get
            {
                return IxtadorBA.GetLocalizedString("LogFileCommand_Desc2");
            }
        }

        public string TryAgainCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("TryAgainCommand_Label");
            }
        }

        public string TryAgainCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("TryAgainCommand_ToolTip");
            }
        }

        public string InstallDir_Destination
        {
            get
            {
                return IxtadorBA.GetLocalizedString("InstallDir_Destination");
            }
        }

        public string InstallDirCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("InstallDirCommand_ToolTip");
            }
        }

        public string UserTerms_Checkbox
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UserTerms_Checkbox");
            }
        }

        public string UserTerms_Link
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UserTerms_Link");
            }
        }

        public string InstallCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("InstallCommand_Label");
            }
        }

        public string InstallCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("InstallCommand_ToolTip");
            }
        }

        public string ModifyView_Message
        {
            get
            {
                return IxtadorBA.GetLocalizedString("ModifyView_Message");
            }
        }

        public string RepairCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("RepairCommand_Label");
            }
        }

        public string RepairCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("RepairCommand_ToolTip");
            }
        }

        public string PreUninstallCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("PreUninstallCommand_Label");
            }
        }

        public string PreUninstallCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("PreUninstallCommand_ToolTip");
            }
        }

        public string ProgressView_ProgressLabel
        {
            get
            {
                return IxtadorBA.GetLocalizedString("ProgressView_ProgressLabel");
            }
        }

        public string TSLabel_Status
        {
            get
            {
                return IxtadorBA.GetLocalizedString("TSLabel_Status");
            }
        }

        public string ReturnLicensesCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("ReturnLicensesCommand_Label");
            }
        }

        public string ReturnLicensesCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("ReturnLicensesCommand_ToolTip");
            }
        }

        public string UninstallCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UninstallCommand_Label");
            }
        }

        public string UninstallCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UninstallCommand_ToolTip");
            }
        }

        public string MaintenanceWarning_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("MaintenanceWarning_Label");
            }
        }

        public string TSConflict_Checkbox
        {
            get
            {
                return IxtadorBA.GetLocalizedString("TSConflict_Checkbox");
            }
        }

        public string UpgradeCommand_Label
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UpgradeCommand_Label");
            }
        }

        public string UpgradeCommand_ToolTip
        {
            get
            {
                return IxtadorBA.GetLocalizedString("UpgradeCommand_ToolTip");
            }
        }
        #endregion Properties

        #region UI Language
        /// <summary>
        /// Captured by a field initializer, which runs before the constructor body, so it keeps the
        /// UI culture from before SelectedLanguage replaces the thread's culture.
        /// </summary>
        private CultureInfo originalUICulture_ = CultureInfo.CurrentUICulture;
        /// <summary>
        /// Initialized here so that the constructor can fill it before selecting a language.
        /// </summary>
        private List<Language> languages_ = new List<Language>();

        /// <summary>
        /// The Automatic Language reflects the original primary language of the OS before the
        /// BA changes the resource manager to override it.
        /// </summary>
        private Language AutomaticLanguage
        {
            // Matching order is the original culture's exact LCID, then its parent culture's LCID,
            // so a regional culture falls back to its listed neutral language, then
            // IxtadorBA.DefaultCulture.
            get
            {
                foreach (Language language in languages_)
                {
                    if (language.LangId == originalUICulture_.LCID)
                    {
                        return language;
                    }
                }

                foreach (Language language in languages_)
                {
                    if (language.LangId == originalUICulture_.Parent.LCID)
                    {
                        return language;
                    }
                }

                foreach (Language language in languages_)
                {
                    if (language.LangId == IxtadorBA.DefaultCulture.LCID)
                    {
                        return language;
                    }
                }

                // This fallback is a new instance that is not in languages_; callers compare by
                // LangId, so it still matches the listed entry with the same id.
                return new Language(1033); // English
            }
        }

        public List<Language> Languages
        {
            get
            {
                return languages_;
            }
        }

        private Language selectedLanguage_;
        /// <summary>
        /// The setter stores the choice, records it in the engine's SelectedLanguage variable and
        /// changes the calling thread's UI culture. It then raises the language-view strings,
        /// WelcomeDescription, Languages and SelectedLanguage.
        /// </summary>
        public Language SelectedLanguage
        {
            get
            {
                return selectedLanguage_;
            }
            set
            {
                selectedLanguage_ = value;
                if (value.LangId == AutomaticLanguage.LangId)
                {
                    // "0" records that the automatic language was chosen, rather than a specific
                    // id.
                    IxtadorBA.Model.Engine.StringVariables["SelectedLanguage"] = "0";
                }
                else
                {
                    IxtadorBA.Model.Engine.StringVariables["SelectedLanguage"] = selectedLanguage_.LangId.ToString();
                }
                // Only the calling thread's UI culture changes here; the CultureInfo is built from
                // the language id as it stands.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(value.LangId);
                OnPropertyChanged("SelectALanguage_Label");
                OnPropertyChanged("SelectALanguage_ToolTip");
                OnPropertyChanged("LanguageContinueCommand_Label");
                OnPropertyChanged("LanguageContinueCommand_ToolTip");
                OnPropertyChanged("WelcomeDescription");
                OnPropertyChanged("Languages");
                OnPropertyChanged("SelectedLanguage");
            }
        }
        #endregion
    }
}
