/*
 * Drives the setup user interface of a WiX bootstrapper. It builds a tree of FeatureViewModel
 * objects from the layout settings, subscribes to the engine's detect, plan and apply events, and
 * turns each event into InstallState, PlannedAction and status text for the views to bind to.
 * Detection fills in each feature's machine state and chooses a PlannedAction. BeforePlan and the
 * plan handlers turn the features' requested states into package and MSI feature requests. Apply
 * handlers resolve download sources with a bounded retry count, track cancellation and rollback,
 * and zip the logs. State is shared through this object, the static SetupModel and the engine's
 * string variables, which several handlers both read and write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using EasyUpdateAddOn;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA.Proxy;

namespace WixInstallBA
{
    public partial class SetupViewModel:SetupNotifyPropertyChanged
    {
        // The setup's model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        #region Private Variable initializations
        /// <summary>
        /// Attempt counters keyed by package or container id. PlanPackageBegin resets them to 0,
        /// ResolveSource increments them, and they are compared with MAX_DOWNLOAD_RETRIES.
        /// </summary>
        Dictionary<string, int> _downloadRetries = new Dictionary<string, int>();
        /// <summary>
        /// ResolveSource gives up on the fifth call for the same id, because the counter then
        /// reaches 5, which exceeds 4.
        /// </summary>
        const int MAX_DOWNLOAD_RETRIES = 4;
        /// <summary>
        /// Related bundles seen during detection, keyed by upper-cased product code so that
        /// PlanRelatedBundle and PlanPackageBegin can look them up with ToUpper(). A later
        /// detection with the same code replaces the earlier entry.
        /// </summary>
        private Dictionary<string, DetectRelatedBundleEventArgs> _detectedBundleRelationships = new Dictionary<string, DetectRelatedBundleEventArgs>();
        /// <summary>
        /// Backing field of IsRestartRequired. Once it is true, the setter ignores all further
        /// writes.
        /// </summary>
        private bool _isRestartRequired;
        /// <summary>
        /// Drives whose required bytes exceed their free space. checkInstallSize adds entries and
        /// PlanComplete reads them; this class only adds entries and never removes them.
        /// </summary>
        private IDictionary<string, uint> diskSpaceErrors = new Dictionary<string, uint>();
        /// <summary>
        /// Assigned at the end of SaveAllLogsAsSingleZipFile.
        /// </summary>
        private string _zipPathAllLogFiles = string.Empty;
        /// <summary>
        /// Holds the raw value without variable expansion; the getter expands it on every read.
        /// </summary>
        private string _applicationToLaunchAfterInstallation = string.Empty;

        //Restart Code: Reference Link https://support.microsoft.com/en-us/kb/976761
        const int ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        /// <summary>
        /// ApplyComplete uses this as SetupModel.Result when a reboot is needed but was not
        /// started; the 1641 constant above is used when the reboot was started.
        /// </summary>
        const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        /// <summary>
        /// PlanComplete reports this code when checkInstallSize finds a drive that is short of
        /// space.
        /// </summary>
        const int ERROR_DISK_FULL = 112;
        /// <summary>
        /// Names an engine variable that holds a semicolon-separated list of variable names;
        /// PlanBegin makes the value of each listed variable end with a backslash.
        /// </summary>
        private const string PATH_VARIABLE_LIST_NAME = "BePathPropertyList";

        // Features Tree
        private ObservableCollection<FeatureViewModel> _featureNodes = new ObservableCollection<FeatureViewModel>();

        /// <summary>
        /// Written only through the InstallState property, so the matching status text and change
        /// notification always follow a real change.
        /// </summary>
        private InstallState _installState;
        private string _displayMessage;
        private bool _isCancelEnabled = true;
        private WarningViewModel _warningViewModel;
        /// <summary>
        /// Holds the value from the last DetectedRelatedBundle call. DetectComplete reads this
        /// field directly to switch InstallState to DetectedNewer.
        /// </summary>
        private bool isBundleDowngrade;
        /// <summary>
        /// Filled on the first read of FlatenedFeatureList and not rebuilt afterwards.
        /// </summary>
        private ObservableCollection<FeatureViewModel> _flatenedbleFeatureList;
        private bool _installFailedForAFeature;
        private bool _isApplyBegin;
        private bool _isApplyRollingBack;
        private bool _isApplyComplete;
        private bool _isAddonPackageInEditMode;
        private FeatureViewModel _selectedFeatureViewModel;
        private bool _isMajorUgrade;
        private RelayCommand _planLayoutCommand;
        private RelayCommand _planInstallCommand;
        /// <summary>
        /// The action that SetPlannedActionToPrevious restores. It is captured at the end of
        /// DetectComplete and again before each SetMaintenanceMode change.
        /// </summary>
        private LaunchAction _previousPlannedAction;
        private RelayCommand _setPlannedActionToPrevious;
        private RelayCommand _setMaintenanceMode;
        private RelayCommand _applyCommand;
        private RelayCommand _userCancelledInstallationCommand;
        #endregion

        #region Constructor: SetupViewModel
        /// <summary>
        /// Builds the feature tree and attaches every engine event handler.
        /// SetupModel.LayoutSettings, SetupModel.Engine and SetupModel.BootStrapperApplication must
        /// already exist when this runs.
        /// </summary>
        public SetupViewModel()
        {
            IsInternetDownload = false;
            IsBundleDowngrade = false;
            FeatureIdToFeatureViewModelMap = new Dictionary<string, FeatureViewModel>();

            //Adding a function to form the Nested list of Features viewmodel
            Func<List<FeatureNodeLayout>, FeatureViewModel, ObservableCollection<FeatureViewModel>> formFeatureViewModel = null;
            // The delegate is declared as null first so the lambda can call itself through the
            // variable for each level of sub-features. Each call returns the view models of one
            // level. Along the way it links children to their parents, fills
            // FeatureIdToFeatureViewModelMap and subscribes FeatureStateChanged.
            formFeatureViewModel = (subFeatureNodeLayouts, parentFeatureViewModel) =>
            {
                ObservableCollection<FeatureViewModel> featureViewModels = new ObservableCollection<FeatureViewModel>();
                FeatureViewModel featureViewModel = null;
                foreach (FeatureNodeLayout featureLayout in subFeatureNodeLayouts)
                {
                    featureViewModel = null;
                    try
                    {
                        featureViewModel = new FeatureViewModel(featureLayout, parentFeatureViewModel, this, "");
                    }
                    catch (Exception ex)
                    {
                        // A layout node whose view model cannot be built is logged and skipped.
                        // Its whole subtree is skipped too, because the continue below also
                        // bypasses the recursive call.
                        SetupModel.Engine.Log(LogLevel.Error, string.Format("Failed for Package Id: {0} \n{1}", featureLayout.Id, ex.Message));
                        continue;
                    }

                    if (parentFeatureViewModel != null)
                    {
                        // Links a child to its parent view model; root nodes have no parent and
                        // skip this.
                        parentFeatureViewModel.AddSubFeature(featureViewModel);
                    }        
                    featureViewModels.Add(featureViewModel);
                    // If a later node has the same Id, it replaces the earlier one in the map,
                    // while both stay in the tree. The engine handlers and FlatenedFeatureList
                    // work from the map, so only the last node with a given Id is reached by them.
                    FeatureIdToFeatureViewModelMap[featureLayout.Id] = featureViewModel;
                    // Any change to a feature's state raises IsAnythingToInstall and
                    // IsAnythingToDownload again through FeatureStateChanged.
                    featureViewModel.FeatureStateChanged += FeatureStateChanged;

                    //Growing the tree if the Sub-Features are present
                    formFeatureViewModel(featureLayout.Features, featureViewModel);
                }
                return featureViewModels;
            };
            // Top-level call with a null parent; the collection it returns holds the roots of the
            // tree that FeatureNodes exposes.
            _featureNodes = formFeatureViewModel(SetupModel.LayoutSettings.Features, null);

            ProgressViewModel = new ProgressViewModel(this);

            // From here on the engine calls the handlers below during detect, plan, apply and
            // shutdown. Several of them lock this instance because they share dictionaries and
            // flags.
            SetupModel.BootStrapperApplication.DetectBegin += DetectBegin;
            SetupModel.BootStrapperApplication.DetectRelatedBundle += DetectedRelatedBundle;
            SetupModel.BootStrapperApplication.DetectComplete += DetectComplete;
            SetupModel.BootStrapperApplication.DetectMsiFeature += DetectMsiFeature;
            SetupModel.BootStrapperApplication.DetectPackageComplete += DetectPackageComplete;
            SetupModel.BootStrapperApplication.DetectRelatedMsiPackage += DetectRelatedMsiPackage;
            SetupModel.BootStrapperApplication.ResolveSource += ResolveSource;
            SetupModel.BootStrapperApplication.PlanRelatedBundle += PlanRelatedBundle;
            SetupModel.BootStrapperApplication.PlanBegin += PlanBegin;
            SetupModel.BootStrapperApplication.PlanPackageBegin += PlanPackageBegin;
            SetupModel.BootStrapperApplication.PlanMsiFeature += PlanMsiFeature;
            SetupModel.BootStrapperApplication.PlanComplete += PlanComplete;
            SetupModel.BootStrapperApplication.ApplyBegin += ApplyBegin;
            SetupModel.BootStrapperApplication.ApplyComplete += ApplyComplete;
            SetupModel.BootStrapperApplication.Error += Error;
            SetupModel.BootStrapperApplication.Progress += Progress;
            SetupModel.BootStrapperApplication.RestartRequired += RestartRequired;
            SetupModel.BootStrapperApplication.ExecuteProgress += ExecuteProgress;
            SetupModel.BootStrapperApplication.Shutdown += ShutDown;
        }

        #endregion

        #region Failure Handling
        /// <summary>
        /// Marks setup as failed with the given code. InstallState is set before Result, so the
        /// Failed status text built in the InstallState setter uses whatever Result held at that
        /// moment. A non-empty displayMessage is then expanded, replaces that text and is logged as
        /// an error. If InstallState is already Failed, the setter does nothing and only Result and
        /// the optional message change.
        /// </summary>
        public void SetInstallFailed(int errorCode, string displayMessage = null)
        {
            InstallState = InstallState.Failed;
            SetupModel.Result = errorCode;
            if (!string.IsNullOrEmpty(displayMessage))
            {
                DisplayMessage = SetupModel.ExpandStringVariables(displayMessage);
                SetupModel.Engine.Log(LogLevel.Error, DisplayMessage);
            }
        }

        /// <summary>
        /// When the user has already cancelled, this leaves Result and InstallState alone and only
        /// shows the cancelled text with Cancel disabled. Otherwise Result is written before
        /// InstallState, so the Failed branch of the setter formats this code. For example, 1603
        /// shows as "0x643". After that, errorString, when given, is formatted with
        /// errorStringParams and replaces the text.
        /// </summary>
        public void SetInstallFailedWithMessage(int errorCode, string errorString = null, params object[] errorStringParams)
        {
            if (IsInstallationCancelled)
            {
                IsCancelEnabled = false;
                DisplayMessage = Properties.Resources.Status_CancelledInstallation;
                return;
            }

            SetupModel.Result = errorCode;
            InstallState = InstallState.Failed;
            if (!string.IsNullOrEmpty(errorString))
            {
                try
                {
                    // A format exception, such as a placeholder index larger than the supplied
                    // parameters, is swallowed, and the generic failed text from the InstallState
                    // setter stays on screen.
                    DisplayMessage = string.Format(errorString, errorStringParams);
                }
                catch
                {
                    //A malformed message is not displayed
                }
            }
        }
        #endregion

        #region Layout Tree Collection
        /// <summary>
        /// Gets the collection of features represented by this model.
        /// </summary>
        public ObservableCollection<FeatureViewModel> FeatureNodes
        {
            get
            {
                // Holds only the root level of the tree; sub-features are reached through each
                // node.
                return this._featureNodes;
            }
        }

        /// <summary>
        /// A flattened <see cref="FeatureViewModel"/> of Layout Tree.
        /// It is used in the UI DataBind, to reduce the duplicate logic having in the Views
        /// </summary>
        public ObservableCollection<FeatureViewModel> FlatenedFeatureList
        {
            get
            {
                // A lazy copy of the map's values. It includes features from every level of the
                // tree, one per distinct Id, in the map's enumeration order. Features added to the
                // map after the first read do not appear in it.
                if (_flatenedbleFeatureList == null)
                {
                    _flatenedbleFeatureList = new ObservableCollection<FeatureViewModel>(FeatureIdToFeatureViewModelMap.Values.ToList());
                }
                return _flatenedbleFeatureList;
            }
        }

        /// <summary>
        /// Reports a pending reboot when an engine variable forces it, or when the Session Manager
        /// value PendingFileRenameOperations lists a path that contains a config.msi folder.
        /// </summary>
        private static bool isRebootPending()
        {
            const string RegSubKeyManager = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager";
            const string RegValueName = "PendingFileRenameOperations";

            string data = SetupModel.SafeStringVariable("RebootPending");
            // Debug_RebootPending with any non-empty value forces true. RebootPending counts when
            // it is non-empty and not "0": "1" forces true, while "0" or an unset variable falls
            // through to the registry check.
            if (!string.IsNullOrEmpty(SetupModel.SafeStringVariable("Debug_RebootPending")) ||
                (data.Length > 0 && data != "0"))
            {
                return true;
            }

            // The value is read as a string array (REG_MULTI_SZ). A missing value, or a value of
            // any other type, gives null and the method returns false.
            string[] paths = Microsoft.Win32.Registry.GetValue(RegSubKeyManager, RegValueName, null) as string[];
            if (paths != null)
            {
                foreach (string checkFor in paths)
                {
                    // Lower-casing makes the match case-insensitive, so "C:\Config.Msi\abc.rbf"
                    // counts as pending.
                    if (checkFor.ToLower().Contains("\\config.msi\\"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion Features Tree
        
        #region Service MetaData Properties
        public ProgressViewModel ProgressViewModel { get; private set; }

        /// <summary>
        /// Set to true in ResolveSource when a package is sent to download.
        /// </summary>
        public bool IsInternetDownload { get; private set; }

        public string Bundle_Title
        {
            get
            {
                // Expanded on every read, so engine variables inside the resource text show their
                // current values.
                return SetupModel.ExpandStringVariables(Properties.Resources.Bundle_Title);
            }
        }

        /// <summary>
        /// Key: Package/MSI/XM; Value: FeatureViewModel
        /// </summary>
        public Dictionary<string, FeatureViewModel> FeatureIdToFeatureViewModelMap { get; private set; } 

        /// <summary>
        /// Return software setup download or caches from bundle payload 
        /// or it downloads from given url; while doing so data
        /// flow free text displays on the installation page.
        /// </summary>
        public InstallState InstallState
        {
            get { return _installState; }

            set
            {
                // Assigning the current value returns at once: no status text is rebuilt and no
                // change is raised. For example, a second failure while already Failed keeps the
                // first error code in the text unless the caller replaces DisplayMessage itself.
                if (_installState == value)
                {
                    return;
                }
                _installState = value;

                //Based on the _installState data flow free text displays on the 
                switch (_installState)
                {
                    case InstallState.Initializing:
                        DisplayMessage = SetupModel.ExpandStringVariables(Properties.Resources.Status_InitializingPackage);
                        break;

                    case InstallState.DetectedNewer:
                        DisplayMessage = Properties.Resources.Status_HigherVersionFound;
                        break;

                    case InstallState.DetectedPresent:
                        DisplayMessage = Properties.Resources.Status_LowerVersionFound;
                        break;

                    case InstallState.Applying:
                        // The text depends on SetupModel.PlannedAction at the moment apply begins.
                        // An action outside these five, such as Unknown, clears the text.
                        var plannedAction = SetupModel.PlannedAction;
                        switch (plannedAction)
                        {
                            case LaunchAction.Install:
                                DisplayMessage = SetupModel.ExpandStringVariables(Properties.Resources.Status_InstallingPackage);
                                break;
                            case LaunchAction.Layout:
                                DisplayMessage = Properties.Resources.Status_CreatedDeploymentImage;
                                break;
                            case LaunchAction.Modify:
                                DisplayMessage = Properties.Resources.Status_ModifyingPackage;
                                break;
                            case LaunchAction.Repair:
                                DisplayMessage = Properties.Resources.Status_RepairingPackage;
                                break;
                            case LaunchAction.Uninstall:
                                DisplayMessage = Properties.Resources.Status_UnInstalledPackage;
                                break;
                            default:
                                DisplayMessage = "";
                                break;
                        }
                        break;

                    case InstallState.Applied:
                        switch (SetupModel.PlannedAction)
                        {
                            case LaunchAction.Install:
                                // IsRestartRequired is read at this moment. A restart already
                                // reported through RestartRequired selects the restart text; a
                                // restart latched later in ApplyComplete does not rebuild it.
                                DisplayMessage = IsRestartRequired ? Properties.Resources.Status_RestartOnInstall :
                                    SetupModel.ExpandStringVariables(Properties.Resources.Status_InstalledPackage);
                                break;
                            case LaunchAction.Layout:
                                // The layout text receives the layout directory as its format
                                // argument.
                                DisplayMessage = string.Format(Properties.Resources.Status_CreatedDeploymentImage, SetupModel.LayoutDirectory);
                                break;
                            case LaunchAction.Modify:
                                DisplayMessage = IsRestartRequired ? Properties.Resources.Status_RestartOnModification :
                                    SetupModel.ExpandStringVariables(Properties.Resources.Status_ModifiedPackage);
                                break;
                            case LaunchAction.Repair:
                                DisplayMessage = IsRestartRequired ? Properties.Resources.Status_RestartOnRepair :
                                    SetupModel.ExpandStringVariables(Properties.Resources.Status_RepairedPackage);
                                break;
                            case LaunchAction.Uninstall:
                                DisplayMessage = IsRestartRequired ? Properties.Resources.Status_RestartOnUninstall :
                                    SetupModel.ExpandStringVariables(Properties.Resources.Status_UnInstalledPackage);
                                break;
                            default:
                                DisplayMessage = "";
                                break;
                        }
                        break;

                    case InstallState.Failed:
                        // The IsInstallationCancelled setter stores the SetupModel flag before
                        // assigning Failed, so this branch sees the cancellation and shows the
                        // cancelled text instead of an error code.
                        if (IsInstallationCancelled)
                        {
                            IsCancelEnabled = false;
                            DisplayMessage = Properties.Resources.Status_CancelledInstallation;
                            // Takes effect only between ApplyBegin and ApplyComplete, because of
                            // the guard in the IsApplyRollingBack setter.
                            IsApplyRollingBack = true;
                        }
                        else
                        {
                            // Result is shown in hexadecimal with a 0x prefix; for example, 1603
                            // becomes "0x643".
                            DisplayMessage =
                                string.Format(Properties.Resources.Status_InstallationFailed,
                                    ("0x" + SetupModel.Result.ToString("X")));
                        }
                        break;
                }
                OnPropertyChanged("InstallState");
            }
        }

        /// <summary>
        /// Displays the status info messages according to operation being performed by BootStrapper.
        /// </summary>
        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                // Every status text change is also written to the engine log at standard level.
                _displayMessage = value;
                OnPropertyChanged("DisplayMessage");
                SetupModel.Engine.Log(LogLevel.Standard, "DisplayMessage (" + _displayMessage + ")");
            }
        }

        public WarningViewModel WarningViewModel
        {
            get { return _warningViewModel; }
            set
            {
                _warningViewModel = value;
                OnPropertyChanged("WarningViewModel");
            }
        }
        #endregion

        #region Control Variables
        //Starting out with false
        public bool IsBundleDowngrade
        {
            get { return isBundleDowngrade; }
            set
            {
                isBundleDowngrade = value;
                OnPropertyChanged("IsBundleDowngrade");
            }
        }

        public bool InstallFailedForAFeature
        {
            get { return _installFailedForAFeature; }
            set
            {
                // Acts as a latch: once true, later writes, including false, are ignored and no
                // change is raised.
                if (_installFailedForAFeature)
                {
                    return;
                }
                _installFailedForAFeature = value;
                OnPropertyChanged("InstallFailedForAFeature");
            }
        }

        public bool IsInstallationCancelled
        {
            get
            {
                // The cancellation flag lives on SetupModel, where Error also reads and sets it
                // directly.
                return SetupModel.IsInstallationCacelled;
            }
            set
            {
                // Any assignment, true or false, forces InstallState to Failed and requests
                // rollback. The flag is stored first so the Failed branch of the InstallState
                // setter recognises the cancellation.
                SetupModel.IsInstallationCacelled = value;
                //In case of cancellation no need to wait for rollback
                InstallState = InstallState.Failed;
                IsApplyRollingBack = true;
                OnPropertyChanged("IsInstallationCancelled");
            }
        }


        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            set
            {
                _isCancelEnabled = value;
                OnPropertyChanged("IsCancelEnabled");
            }
        }

        public bool IsApplyBegin
        {
            get { return _isApplyBegin; }
            set
            {
                _isApplyBegin = value;
                OnPropertyChanged("IsApplyBegin");
            }
        }


        public bool IsApplyRollingBack
        {
            get { return _isApplyRollingBack; }
            set
            {
                //Set to true only when apply has begin and there are rollbacks(because of failures); 
                if (IsApplyBegin && !IsApplyComplete)
                {
                    // Outside the apply window, writes are dropped without notice. For this reason
                    // ApplyComplete clears this flag before setting IsApplyComplete; afterwards
                    // the guard would reject the write.
                    _isApplyRollingBack = value;
                    OnPropertyChanged("IsApplyRollingBack");
                }
            }
        }

        public bool IsApplyNotComplete
        {
            // Inverse of IsApplyComplete for binding; the IsApplyComplete setter raises this
            // change as well.
            get { return !IsApplyComplete; }
        }

        public bool IsApplyComplete
        {
            get { return _isApplyComplete; }
            set
            {
                _isApplyComplete = value;
                OnPropertyChanged("IsApplyComplete");
                OnPropertyChanged("IsApplyNotComplete");
            }
        }
        #endregion

        #region Features Tree Toolbar Controls
        /// <summary>
        /// Determines enabling or disabling the Repair control.
        /// Value is controlled by the variable BeARPDisableRepair.
        /// </summary>
        public bool IsRepairEnabled
        {
            get
            {
                // Enabled while BeARPDisableRepair is unset or empty; any other value, such as
                // "1", disables it.
                var status = string.IsNullOrEmpty(SetupModel.SafeStringVariable("BeARPDisableRepair"));
 
                return status;
            }
            set
            {
                // Writing false stores "1" and writing true stores an empty string, which matches
                // the getter's test.
                SetupModel.Engine.StringVariables["BeARPDisableRepair"] = value ? "" : "1";

                OnPropertyChanged("IsRepairEnabled");
            }
        }

        /// <summary>
        /// Determines enabling or disabling the Modify control.
        /// Value is controlled by the variable BeARPDisableModify.
        /// </summary>
        public bool IsModifyEnabled
        {
            get
            {
                // Follows the same rule as IsRepairEnabled, using the variable BeARPDisableModify.
                return string.IsNullOrEmpty(SetupModel.SafeStringVariable("BeARPDisableModify"));
            }
            set
            {
                SetupModel.Engine.StringVariables["BeARPDisableModify"] = value ? "" : "1";

                OnPropertyChanged("IsModifyEnabled");
            }
        }

        public bool IsLayoutAction
        {
            get
            {
                return PlannedAction == LaunchAction.Layout;
            }
        }

        public bool IsInstallAction
        {
            get
            {
                return PlannedAction == LaunchAction.Install;
            }
        }

        /// <summary>
        /// Gets or sets the selected action from Modify mode.
        /// </summary>
        public LaunchAction PlannedAction
        {
            get
            {
                return SetupModel.PlannedAction;
            }

            set
            {
                // Stored on SetupModel so the engine handlers and this view model share one
                // action. The setter then raises changes for every property derived from it.
                SetupModel.PlannedAction = value;
                //Below notification is raised to display service name
                OnPropertyChanged("PlannedAction");

                OnPropertyChanged("IsLayoutAction");
                OnPropertyChanged("IsInstallAction");

                OnPropertyChanged("IsAnythingToInstall");
                OnPropertyChanged("IsAnythingToDownload");
                OnPropertyChanged("AddedPackagePageName");
            }
        }

        /// <summary>
        /// Gets the bool to indicate the Install button has to be enabled or not on the Download Location page
        /// </summary>
        public bool IsAnythingToDownload
        {
            get
            {
                // Scans the flattened list, so a download needed at any depth counts. The first
                // feature found is logged as the reason and ends the scan.
                var featureApplyingToInstall = from featureItem in FlatenedFeatureList
                                               where featureItem.IsDownloadRequired
                                               select featureItem;
                foreach (var feature in featureApplyingToInstall)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, "IsAnythingToDownload: Demanded by " + feature.Id);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the bool to indicate the Install button has to be enabled or not on the Service choose Page
        /// </summary>
        public bool IsAnythingToInstall
        {
            get
            {
                // Inspects only the root nodes, so the answer depends on the top-level features'
                // requested state.
                var featureApplyingToInstall = from node in FeatureNodes
                                               where node.FeatureNodeRequestedState.Present
                                               select node;

                foreach (var feature in featureApplyingToInstall)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsAddonPackageInEditMode
        {
            get { return _isAddonPackageInEditMode; }
            set
            {
                _isAddonPackageInEditMode = value;
                OnPropertyChanged("IsAddonPackageInEditMode");
            }
        }

        public FeatureViewModel SelectedFeatureViewModel
        {
            get { return _selectedFeatureViewModel; }
            set
            {
                _selectedFeatureViewModel = value;
                OnPropertyChanged("SelectedFeatureViewModel");
            }
        }

        public bool IsMajorUpgrade
        {
            get
            {
                return _isMajorUgrade;
            }
            set
            {
                _isMajorUgrade = value;
                OnPropertyChanged("IsMajorUpgrade");
            }
        }
        #endregion

        #region BootStrapper Events
        /// <summary>
        /// Raised by any feature in the tree whose state changes; it refreshes the two properties
        /// that enable the Install buttons.
        /// </summary>
        private void FeatureStateChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsAnythingToInstall");
            OnPropertyChanged("IsAnythingToDownload");
        }

        // BootStrapper application data messages.
        private void DetectBegin(object sender, DetectBeginEventArgs e)
        { 
            // Chooses the initial InstallState in this order of priority: debug maintenance mode;
            // debug installation mode (present for Modify, Repair or Uninstall, absent otherwise);
            // the engine's Installed flag when not doing a layout; and absent for a layout.
            if (SetupModel.DebugParameters.IsMaintenanceMode)
            {
                InstallState = InstallState.DetectedPresent;
            }
            else if (SetupModel.DebugParameters.IsDebugInstallationMode)
            {
                var installedActionList = new List<LaunchAction> { 
                        LaunchAction.Modify,
                        LaunchAction.Repair,
                        LaunchAction.Uninstall,
                    };

                if (installedActionList.Contains(SetupModel.DebugParameters.PlannedAction))
                {
                    InstallState = InstallState.DetectedPresent;
                }
                else
                {
                    InstallState = InstallState.DetectedAbsent;
                }
            }
            else if (SetupModel.PlannedAction != LaunchAction.Layout)
            {
                if (e.Installed)
                {
                    InstallState = InstallState.DetectedPresent;
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: e.Install=true, PlannedAction={0}, Setting InstallState={1}", SetupModel.PlannedAction, InstallState.ToString()));
                }
                else
                {
                    InstallState = InstallState.DetectedAbsent;
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: e.Install=false, PlannedAction={0}, Setting InstallState={1}", SetupModel.PlannedAction, InstallState.ToString()));
                }
            }
            else
            {
                InstallState = InstallState.DetectedAbsent;
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: LayoutMode, PlannedAction={0}, Setting InstallState={1}", SetupModel.PlannedAction, InstallState.ToString()));
            }

            // In embedded display both variables are set. SkipPendingSystemRebootCheck later makes
            // DetectComplete skip isRebootPending.
            if (SetupModel.Display == Display.Embedded)
            {
                //Indicate that we are in embedded mode
                SetupModel.SetStringVariable("BeEmbeddedDisplay", "1");
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: As Display=Embedded, Setting variable BeEmbeddedDisplay=1"));

                //Set this because when embedded; typically we would be looking for pending operation to complete
                //before continuing
                SetupModel.Engine.StringVariables["SkipPendingSystemRebootCheck"] = "1";
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: As Display=Embedded, Setting variable SkipPendingSystemRebootCheck=1"));
            }

            //Fix for  TFS 362191: Error while trying to install the 64-bit Client Monitoring agent
            // workaround for ease: add varible with any of different case
            {
                // Each spelling is looked up separately. When one of the three exists, the other
                // two are set to "1", whatever the found variable holds, and the search stops at
                // the first spelling found. When none exists, nothing is set.
                string[] codingStyles = { "BeEmbeddedDisplay", "beembeddeddisplay", "BEEMBEDDEDDISPLAY" };
                foreach (string codingStyle in codingStyles)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: Check for Variable EmbeddedDisplay={0}", codingStyle));
                    if (SetupModel.Engine.StringVariables.Contains(codingStyle))
                    {
                        SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: Found Variable EmbeddedDisplay={0}", codingStyle));

                        foreach (string codingStyleToSet in codingStyles)
                        {
                            if (codingStyleToSet != codingStyle)
                            {
                                SetupModel.SetStringVariable(codingStyleToSet, "1");
                                SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: Set {0}=1", codingStyleToSet));
                            }
                        }
                        break; // we are done;
                    }
                }
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectBegin: Installed State of Package {0}", InstallState));
            }
        }

        // BootStrapper application data messages.
        private void DetectedRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            //Only do this for Package upgrades
            if (SetupModel.Command.Relation != RelationType.None)
                return;

            //Sometimes we find this bundle was already installed when the bootstrapper
            //launches. This ends up being triggered repeatedly while we are trying to configure
            //so we just track what we have seen before
            var downgrade = e.Operation == RelatedOperation.Downgrade;
            // Recomputed for every related bundle, so the last bundle detected decides the flag. A
            // downgrade is not flagged in layout mode.
            IsBundleDowngrade = downgrade && !(SetupModel.PlannedAction == LaunchAction.Layout);

            SetupModel.Engine.Log(LogLevel.Standard, string.Format("Upgrading: RelatedOperation={0}; RelationType={1}", e.Operation, e.RelationType));
            // Stored before the switch, so bundles that lead to a failure still stay in the map
            // for CheckForAddOnRelatedBundle and the plan handlers.
            _detectedBundleRelationships[e.ProductCode.ToUpper()] = e;
            // For upgrade relations: MinorUpdate and unlisted operations are ignored; None and
            // Downgrade fail detection with Result -1; MajorUpgrade turns on IsMajorUpgrade, which
            // later steers PlanRelatedBundle and PlanPackageBegin.
            if (e.RelationType == RelationType.Upgrade)
            {
                switch (e.Operation)
                {
                    case RelatedOperation.MinorUpdate: //Skip for future support
                        return;
                    case RelatedOperation.None:
                        SetInstallFailedWithMessage(-1, Properties.Resources.Error_AnotherVersionOrLanguage);
                        return;
                    case RelatedOperation.Downgrade:
                        SetInstallFailedWithMessage(-1, Properties.Resources.Error_HigherVersionFound);
                        return;
                    case RelatedOperation.MajorUpgrade:
                        IsMajorUpgrade = true;
                        break;
                    default:
                        return;
                }
            }
        }

        // BootStrapper application data messages.
        void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // Locks this instance, as BeforePlan, ResolveSource and Error also do, so these
            // handlers do not interleave on the shared dictionaries and flags.
            lock (this)
            {
                // Debug installation mode takes the debug action and plans at once, skipping the
                // reboot, condition and session checks below.
                if (SetupModel.DebugParameters.IsDebugInstallationMode )
                {
                    PlannedAction = SetupModel.DebugParameters.PlannedAction;
                    //Fool Bootstrapper to plan, so that restore can execute
                    WixInstallBA.SilentPlan();
                    return;
                }

                // The engine's own command decides between layout and the other actions;
                // SetupModel.Command supplies the relation and the requested action.
                var command = SetupModel.BootStrapperApplication.Command;
                if (command.Action != LaunchAction.Layout)
                {
                    var setupCommand = SetupModel.Command;

                    // Certain conditions we need to specialty handle pending reboots
                    if (setupCommand.Relation != RelationType.None)
                    {
                        // If this package came from a related setup then we can blank out reboot pending since the user
                        // probably already rebooted. This doesn't help out in situations where the user installed a previous version 
                        // and didn't reboot, install this, and then reboot. We need to figure out something else.
                        SetupModel.Engine.StringVariables["SkipPendingSystemRebootCheck"] = "1";
                    }

                    // Skipped when the variable was set, either just above for related launches or
                    // in DetectBegin for embedded display.
                    if (string.IsNullOrEmpty(SetupModel.SafeStringVariable("SkipPendingSystemRebootCheck")) && isRebootPending())
                    {
                        SetInstallFailedWithMessage(-1, Properties.Resources.Status_RebootIsPending);
                        //Fool Bootstrapper to plan, so that restore can execute
                        WixInstallBA.SilentPlan();
                        return;
                    }

                    // Maps detection to an action. DetectedAbsent plans Install and DetectedNewer
                    // plans Unknown. For any other state, a command of Install becomes Unknown,
                    // leaving the choice to the maintenance actions, and any other command, such
                    // as Uninstall, is kept. A Failed state set during detection also falls into
                    // this default.
                    switch (InstallState)
                    {
                        case InstallState.DetectedAbsent:
                            PlannedAction = LaunchAction.Install;
                            break;
                        case InstallState.DetectedNewer:
                            PlannedAction = LaunchAction.Unknown;
                            break;
                        default:
                            PlannedAction = setupCommand.Action == LaunchAction.Install
                                            ? LaunchAction.Unknown
                                            : setupCommand.Action;
                            break;
                    }

                    // Receives every related bundle recorded by DetectedRelatedBundle, including
                    // those that caused a failure.
                    SetupModel.CheckForAddOnRelatedBundle(_detectedBundleRelationships);

                    // The related-bundle search and the condition evaluation run only for a fresh
                    // install. A false result fails setup with the message returned through the
                    // out parameter.
                    if (PlannedAction == LaunchAction.Install)
                    {
                        SetupModel.FindBentleyRelatedBundles();
                        string errorMessage = string.Empty;
                        if (!SetupModel.EvaluateWixBAConditions(out errorMessage))
                        {
                            SetInstallFailedWithMessage(-1, errorMessage);
                            //Fool Bootstrapper to plan, so that restore can execute
                            WixInstallBA.SilentPlan();
                            return;
                        }
                    }
                }
                else
                {
                    PlannedAction = LaunchAction.Layout;
                }

                try
                {
                    // If the session mutex is not owned, setup stops. If checking the mutex
                    // throws, the exception is logged and setup continues as if the mutex were
                    // owned.
                    if (!SessionMutex.GetSessionMutex().IsMutexOwned)
                    {
                        SetInstallFailedWithMessage(-1, Properties.Resources.Error_AnotherSessionIsRunning);
                        //Fool Bootstrapper to plan, so that restore can execute
                        WixInstallBA.SilentPlan();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    //If the Mutex couldn't be acquired; Still continue with the Install; 
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectComplete: Failed to finalized Mutex with Error={0}", ex.ToString()));
                }
                
                // Remembered for SetPlannedActionToPrevious after all the action changes above.
                _previousPlannedAction = PlannedAction;

                SetupModel.SetPropertiesFromLayout();

                // A negative detect status, or an earlier negative Result, leads to the else
                // branch. There e.Status replaces Result and InstallState becomes Failed.
                // SilentPlan is called in both branches.
                if (e.Status >= 0 && SetupModel.Result >= 0)
                {
                    if (isBundleDowngrade)
                    {
                        // Uses the field set by DetectedRelatedBundle; the status text becomes the
                        // higher-version message.
                        InstallState = InstallState.DetectedNewer;
                    }
                    //Fool Bootstrapper to plan, so that restore can execute
                    WixInstallBA.SilentPlan();
                }
                else
                {
                    //Fool Bootstrapper to plan, so that restore can execute
                    WixInstallBA.SilentPlan();
                    SetupModel.Result = e.Status;
                    InstallState = InstallState.Failed;
                }
            }
        }

        private void DetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            FeatureViewModel featureViewModel = null;
            // MSI features are keyed as "PackageId_FeatureId"; for example, package "Core" and
            // feature "Docs" give "Core_Docs". Features absent from the layout are ignored.
            if (FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId + "_" + e.FeatureId, out featureViewModel))
            {
                featureViewModel.FeatureNodeMachineState = new FeatureNodeStatus(e.State);
            }
        }

        /// <summary>
        /// Runs once per detected package. It registers the package's reference id for URL
        /// resolution, records the first detected machine state, and disables the feature when a
        /// per-user installation is found.
        /// </summary>
        private void DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // Every detected package writes SetupModel.Result; its setter keeps an earlier failure
            // code when a later package succeeds.
            SetupModel.Result = e.Status;

            //To identify user context installation, the product code of a possible per-user install is looked up
            bool isUserContextInstallation = false;
            // The engine variable named after the package, for example
            // "Core_PossibleUserContextProductCode", holds the product code to probe.
            string possibleUserContextProductCode = SetupModel.SafeStringVariable(e.PackageId + "_PossibleUserContextProductCode");
            if (!string.IsNullOrEmpty(possibleUserContextProductCode))
            {
                // A buffer of four characters. Its length is passed by reference, so
                // MsiGetProductInfo can report the length of the value it writes.
                StringBuilder assignmentType = new StringBuilder(4);
                uint assignmentTypeLength = (uint)assignmentType.Capacity;
                try
                {
                    // Any exception leaves the buffer empty, so the "0" test below fails and the
                    // package is not treated as per-user.
                    WixInstallBA.MsiGetProductInfo(possibleUserContextProductCode, "AssignmentType", assignmentType, ref assignmentTypeLength);
                }
                catch
                {
                    //Product information is not available; treated as not installed per user
                }

                //AssignmentType "0" indicates a per-user installation
                if (assignmentType.ToString() == "0" && assignmentTypeLength > 0)
                {
                    isUserContextInstallation = true;
                }
            }

            FeatureViewModel featureViewModelPackage;
            // Package-level entries use the bare package id as their key, unlike the
            // "Package_Feature" keys of MSI features.
            if (FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out featureViewModelPackage))
            {
                //PackageId is the key, which is equal to ref Id attribute value
                //This ReferenceId has to be added to the List for Download URL resolving
                if (!string.IsNullOrEmpty(featureViewModelPackage.FeatureNodeFromLayout.ReferenceId))
                {
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("ReferenceId {0}={1}", featureViewModelPackage.FeatureNodeFromLayout.ReferenceId, SetupModel.ExpandStringVariables(featureViewModelPackage.FeatureNodeFromLayout.ReferenceId)));
                    // Registered on every call, even when the machine state is already known, so
                    // that ResolveSource can later ask whether a URL was resolved for this
                    // package.
                    SetupModel.ResolveSourcePreRequisiteService.Add(SetupModel.ExpandStringVariables(featureViewModelPackage.FeatureNodeFromLayout.ReferenceId), e.PackageId);
                }

                // The first detected state wins. A package that already has a machine state keeps
                // it and skips the per-user check below.
                if (featureViewModelPackage.FeatureNodeMachineState != null)
                {
                    return;
                }

                featureViewModelPackage.FeatureNodeMachineState = new FeatureNodeStatus(e.State);

                if (isUserContextInstallation)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("Detected User Context Installation for : packageId={0}", e.PackageId));
                    // A per-user installation of the package disables this feature from every
                    // service.
                    featureViewModelPackage.CompletelyDisableFeatureFromAnyService();
                }
            }
        }

        private void DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            SetupModel.Engine.Log(LogLevel.Standard, string.Format("DetectRelatedMsiPackage: Operation={0}", e.Operation));

            FeatureViewModel featureViewModel = null;
            if (FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out featureViewModel))
            {
                featureViewModel.PackageRelatedOperation = e.Operation;

                //Disable all the Update pack(s); if they are meant to install, as they do not satisfy "CoreProduct" cached conditions
                if (PlannedAction == LaunchAction.Install)
                {
                    // Applies only to Install. A downgrade makes the package unselectable and
                    // unchecked; any other operation makes it selectable and checked again,
                    // replacing an earlier choice.
                    featureViewModel.IsSelectionEnabled = e.Operation == RelatedOperation.Downgrade ? false : true;
                    featureViewModel.IsChecked = e.Operation == RelatedOperation.Downgrade ? false : true;
                }
            }
        }

        private void PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            // Applies only to a major-upgrade install. Bundles recorded with a relation other than
            // Upgrade are told to do nothing, while Upgrade relations and bundles that were never
            // recorded keep the engine's request.
            if (IsMajorUpgrade && PlannedAction == LaunchAction.Install)
            {
                DetectRelatedBundleEventArgs detectedRelatedBundle;
                //_detectedBundleRelationships contains the list of just Related bundles and not the addon
                if (_detectedBundleRelationships.TryGetValue(e.BundleId.ToUpper(), out detectedRelatedBundle))
                {
                    if (detectedRelatedBundle.RelationType != RelationType.Upgrade)
                    {
                        //RequestState.None tells busrn not to take any action on this bundle
                        e.State = RequestState.None;
                    }
                }
            }
        }

        /// <summary>
        /// Called before planning. When something must be downloaded and the download source cannot
        /// be reached, the downloadable features are adjusted. If any still need downloading
        /// outside a layout image, setup is marked failed. Callers learn the outcome only through
        /// Result and InstallState.
        /// </summary>
        internal void BeforePlan()
        {
            SetupModel.Engine.Log(LogLevel.Standard, "SetupViewModel::Before Plan");
            //Resolve the URL before planning is started
            lock (this)
            {
                if (IsAnythingToDownload && !SetupModel.ResolveSourcePreRequisiteService.ConnectAndUpdateDownloadSource())
                {
                    //Connection is failed here; 
                    //Disable All the downloadables
                    var downLoadableFeatures = (from featureItem in FlatenedFeatureList
                                                where featureItem.IsDownloadRequired && featureItem.IsChecked && (!featureItem.IsSelectionEnabled || !featureItem.IsVisible)
                                                select featureItem).ToList();

                    // The user-selectable downloadable features are unchecked and disabled only
                    // when no locked feature exists. With one or more locked features, nothing is
                    // unchecked and the check below decides.
                    if (downLoadableFeatures.Count == 0)
                    {
                        //Disable All Packages that is missed to download
                        var unCheckDownLoadableFeatures = (from featureItem in FlatenedFeatureList
                                                           where featureItem.IsDownloadRequired && featureItem.IsChecked && featureItem.IsSelectionEnabled && featureItem.IsVisible
                                                           select featureItem).ToList();

                        if (unCheckDownLoadableFeatures != null && unCheckDownLoadableFeatures.Count > 0)
                        {
                            foreach (var feature in unCheckDownLoadableFeatures)
                            {
                                feature.IsChecked = false;
                                feature.IsSelectionEnabled = false;
                            }
                        }
                    }

                    // Re-evaluated after the unchecking. When the current image is a layout, the
                    // remaining downloads do not fail here.
                    if (IsAnythingToDownload && !SetupModel.LayoutSettings.CurrentImageIsLayout)
                    {
                        SetInstallFailedWithMessage(-1, Properties.Resources.InternetConnection_Needed);
                        return;

                    }
                }
            }

        }

        // BootStrapper application plan messages.
        void PlanBegin(object sender, PlanBeginEventArgs e)
        {
            // Any negative Result from detection or BeforePlan aborts planning before any variable
            // is touched.
            if (SetupModel.Result < 0)
            {
                e.Result = Result.Abort;
                return;
            }

            // Maintenance mode with no chosen action (Unknown) aborts under the embedded, none and
            // passive displays; only the full display continues.
            if (PlannedAction == LaunchAction.Unknown && this.InstallState == global::WixInstallBA.InstallState.DetectedPresent)
            {
                // If we are in Display mode; then we should abort this bundle install
                if (SetupModel.Display == Display.Embedded ||
                    SetupModel.Display == Display.None || SetupModel.Display == Display.Passive)
                {
                    e.Result = Result.Abort;
                    SetupModel.Engine.Log(LogLevel.Error, "Another version of product already exist. Silent mode installation is not applicable if product is launched in maintenance mode.");
                    return;
                }
            }

            if (SetupModel.LayoutSettings.Properties != null)
            {
                foreach (var property in SetupModel.LayoutSettings.Properties)
                {
                    string directory = SetupModel.SafeStringVariable(property.Id);

                    // Layout properties whose Type starts with "Path", in any case, get a trailing
                    // backslash when they are set. For example, "D:\Apps" becomes "D:\Apps\",
                    // while an empty value stays unset.
                    if (property.Type.StartsWith("Path", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(directory))
                    {
                        SetupModel.Engine.StringVariables[property.Id] = directory.EndsWith("\\") ? directory : directory + "\\";
                    }
                }
            }

            string propertyListToBeBackSlashed = SetupModel.SafeStringVariable(PATH_VARIABLE_LIST_NAME);
            if (!string.IsNullOrEmpty(propertyListToBeBackSlashed))
            {
                // The pattern always matches because Split returns an array. Names are trimmed, so
                // "InstallDir; DataDir" handles both variables. Values that are empty or already
                // end in a backslash are left as they are.
                if (propertyListToBeBackSlashed.Split(';') is string[] propertyNames)
                {
                    foreach (string propertyListToBeBack in propertyNames)
                    {
                        var key = propertyListToBeBack.Trim();
                        var pathVariable = SetupModel.SafeStringVariable(key);
                        if (!string.IsNullOrEmpty(pathVariable) && !pathVariable.EndsWith("\\"))
                        {
                            SetupModel.Engine.StringVariables[key] = pathVariable + "\\";
                        }
                    }
                }
            }

        }

        // Prior to a specific package's plan being processed.
        void PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            //Dictionary<,>.Keys and Dictionary<,>.Values are not concurrent
            //https://msdn.microsoft.com/en-IN/library/xfhwa508.aspx
            _downloadRetries[e.PackageId] = 0;

            FeatureViewModel featureViewModel = null;
            if (FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId, out featureViewModel))
            {
                // In Modify, the package is forced to Present as soon as one of its MSI features
                // differs between detected and requested presence, for example when adding one
                // feature to an installed package. Otherwise the package's own RequestState is
                // used.
                if (PlannedAction == LaunchAction.Modify &&
                    SetupModel.BootstrapperApplicationData != null &&
                    SetupModel.BootstrapperApplicationData.WixPackageFeatureInfo != null)
                {
                    var featureChildrenList = from featureItem in SetupModel.BootstrapperApplicationData.WixPackageFeatureInfo
                                              where featureItem.Package == e.PackageId
                                              select featureItem;

                    foreach (BootstrapperApplicationDataWixPackageFeatureInfo featureChildItem in featureChildrenList)
                    {
                        FeatureViewModel featureChildViewModel = null;
                        if (FeatureIdToFeatureViewModelMap.TryGetValue(featureChildItem.Package + "_" + featureChildItem.Feature, out featureChildViewModel))
                        {
                            //A feature of the package has changed; hence the package has to be planned
                            if (featureChildViewModel.FeatureNodeMachineState.Present != featureChildViewModel.FeatureNodeRequestedState.Present)
                            {
                                e.State = RequestState.Present;
                                return;
                            }
                        }
                    }
                }
                e.State = featureViewModel.RequestState;
            }

            //Since "Upgrade" tag was placed as the "first child" of RelatedBundle, Bootstrapper will attempt to uninstall the "superseded" related bundle.
            //If the user runs the package which should be upgraded he/she should not be able to downgrade the installation using the addon package.
            //To disable the uninstall of the superseede related bundle, the bootstrapper has to be explicitly asked not to take any action for that package, 
            //so that it does not behave like is being uninstalled.
            if (IsMajorUpgrade && _detectedBundleRelationships.ContainsKey(e.PackageId.ToUpper()))
            {
                // Applied last, so it overrides any request set above for a package whose
                // upper-cased id matches a related bundle code recorded during detection.
                e.State = RequestState.None;
            }
        }

        // Prior to a specific MSI package's MSI feature being planned.
        void PlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
        {
            // MSI feature requests are set only for Install and Modify; other actions keep the
            // engine's default.
            if (PlannedAction != LaunchAction.Install && PlannedAction != LaunchAction.Modify)
            {
                return;
            }

            FeatureViewModel featureViewModel = null;
            if (FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageId + "_" + e.FeatureId, out featureViewModel))
            {
                // Features in the layout map take the state held by their view model.
                e.State = featureViewModel.FeatureState;
                return;
            }

            if (PlannedAction == LaunchAction.Install || PlannedAction == LaunchAction.Modify)
            {
                // Features outside the layout fall back to the add-local parameter lookup, with
                // Local passed as the default state.
                e.State = SetupModel.GetFeatureStateFromAddLocalParameter(e.PackageId, e.FeatureId, FeatureState.Local);
            }
        }

        void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Runs the disk check through the SetupViewModel instance held by WixInstallBA, for
            // the current planned action. Only Layout and Install are actually measured; other
            // actions pass.
            if (!WixInstallBA.SetupViewModel.validateInstallSize(WixInstallBA.SetupViewModel.PlannedAction))
            {
                foreach (var item in diskSpaceErrors)
                {
                    // Only the first entry of the error dictionary is reported, with the drive
                    // name as the format argument. IsApplyComplete is set even though Apply never
                    // runs.
                    WixInstallBA.SetupViewModel.SetInstallFailedWithMessage(ERROR_DISK_FULL, Properties.Resources.Error_InSufficientSpace, item.Key);
                    IsApplyComplete = true;
                    break;  // only  display 1 drive error.
                }
                // Added this as part of EasyUpdate
                if (SetupModel.Display == Display.None || SetupModel.Display == Display.Embedded)
                {
                    // Under the none and embedded displays, the dispatcher is shut down right
                    // after the space error.
                    WixInstallBA.WixInstallBADispatcher.InvokeShutdown();
                }
                return;
            }

            // Planning moves on to Apply only when both the plan status and Result are
            // non-negative.
            if (e.Status >= 0 && SetupModel.Result >= 0)
            {
                SetupModel.Engine.Log(LogLevel.Standard, "PlanComplete: Called");

                // We cannot check if the directory exists prior to the UX container
                // being extracted. Now that we've had a chance to attempt to extract
                // payloads we should see if the directory exists.
                try
                {
                    // The layout directory is created here for every action that reaches this
                    // point. A failure stops setup with Error_createDirectoryFail naming the
                    // directory.
                    if (!Directory.Exists(SetupModel.LayoutDirectory))
                    {
                        SetupModel.Engine.Log(LogLevel.Standard, string.Format("CreateDirectory: {0}", SetupModel.LayoutDirectory));
                        Directory.CreateDirectory(SetupModel.LayoutDirectory);
                    }
                }
                catch (Exception ex)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format("CreateDirectory: Failed {0}", ex.Message));
                    WixInstallBA.SetupViewModel.SetInstallFailedWithMessage(-1, Properties.Resources.Error_createDirectoryFail, SetupModel.LayoutDirectory);
                    return;
                }

                foreach (var feature in FlatenedFeatureList)
                {
                    if (feature.RequestState == RequestState.Present)
                    {
                        // Each package requested as Present gets an engine variable such as
                        // "Core_RequestedState" set to "1" before Apply starts.
                        SetupModel.SetStringVariable(feature.Id + "_RequestedState", "1");
                    }
                }
                WixInstallBA.Apply();
            }
            else
            {
                // Result takes the plan status, which is then shown, formatted, in
                // MSG_FAILED_PLANNING.
                SetupModel.Result = e.Status;
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("Installation failed to Plan with error code {0}", SetupModel.Result));
                SetInstallFailedWithMessage(SetupModel.Result, Properties.Resources.MSG_FAILED_PLANNING, SetupModel.Result);
                IsApplyComplete = true;
            }
        }

        #endregion BootStrapper Events

        #region Respond to Payload Events

        // Beginning of install execution.
        void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            // The status text switches to the Applying message for the planned action.
            // IsApplyBegin opens the window in which IsApplyRollingBack can change.
            InstallState = InstallState.Applying;
            IsApplyBegin = true;
        }

        /// <summary>
        /// Called when a payload's source is missing. It decides per package or container whether
        /// to download, ignore, error or abort, and updates the feature's DownloadState and
        /// InstallState for the service list.
        /// </summary>
        private void ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            lock (this)
            {
                // Counts one more resolve attempt for this package or container. The entry is
                // seeded to 0 in PlanPackageBegin; an id that was never planned starts from 0.
                int previousRetries;
                _downloadRetries.TryGetValue(e.PackageOrContainerId, out previousRetries);
                _downloadRetries[e.PackageOrContainerId] = previousRetries + 1;
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("ResolveSource: Retries value {0}", _downloadRetries[e.PackageOrContainerId]));
                FeatureViewModel featureViewModel = null;
                FeatureIdToFeatureViewModelMap.TryGetValue(e.PackageOrContainerId, out featureViewModel);

                // Calls 1 to 4 continue. The fifth call sees 5 > 4 and gives up: Abort in layout,
                // Error otherwise, unless a known feature changes that below.
                if (_downloadRetries[e.PackageOrContainerId] > MAX_DOWNLOAD_RETRIES)
                {
                    e.Result = PlannedAction == LaunchAction.Layout ? Result.Abort : Result.Error;

                    if (featureViewModel != null)
                    {
                        //Below notifications will update the Service listing Page Visuals. Below has to match bundle.wxs property design
                        featureViewModel.DownloadState = Proxy.DownloadState.Failed;

                        featureViewModel.InstallState = InstallState.DownloadFailed;
                        //If any feature is Non Vital, but part of .wxs Install Setup
                        //Continue with Downloads of other downloadable package without failure emit
                        if (featureViewModel.IsVital)
                        {
                            // A vital feature aborts the whole apply and records a failure naming
                            // the feature; a non-vital feature is ignored so the other downloads
                            // continue.
                            e.Result = Result.Abort;
                            SetInstallFailedWithMessage(-1, Properties.Resources.MSG_FAILED_DOWNLOAD_PAYLOAD, featureViewModel.Name);
                        }
                        else
                        {
                            SetupModel.Engine.Log(LogLevel.Error, "Failed to download download package from " + e.DownloadSource);

                            //Resume and Skip downloading of this porivded url, but continue for others
                            e.Result = Result.Ignore;
                        }
                    }
                    SetupModel.Engine.Log(LogLevel.Standard, "Failed to download the package : " + e.PackageOrContainerId);
                    return;
                }

                // When the engine already supplies a download source, the package is downloaded
                // from it directly, without asking the resolve service.
                if (!string.IsNullOrEmpty(e.DownloadSource))
                {
                    // this may happen if first try has send us here with e.DownloadSource
                    e.Result = Result.Download;

                    if (featureViewModel != null)
                    {
                        featureViewModel.DownloadState = Proxy.DownloadState.Downloading;
                    }
                    IsInternetDownload = true;
                    return;
                }

                if (featureViewModel == null)
                {
                    //This is a forced exit, as we do not expect the package to be missing our Feature Map
                    e.Result = Result.Error;
                    return;
                }

                // Without a ReferenceId the package has no entry to look up in
                // ResolveSourcePreRequisiteService, so caching fails at once.
                if (string.IsNullOrEmpty(featureViewModel.FeatureNodeFromLayout.ReferenceId))
                {
                    e.Result = Result.Error;
                    featureViewModel.DownloadState = Proxy.DownloadState.Failed;
                    featureViewModel.InstallState = InstallState.CachingFailed;
                    return;
                }
                else
                {
                    featureViewModel.DownloadState = Proxy.DownloadState.Retry;
                }

                //It will come here on second attempt
                if (SetupModel.ResolveSourcePreRequisiteService.ConnectAndUpdateDownloadSource())
                {
                    // When the connection succeeds but no URL is known, a vital feature fails as
                    // incorrectly configured and a non-vital one is ignored. When the connection
                    // itself fails, e.Result is left as the engine supplied it and the state stays
                    // Retry.
                    if (SetupModel.ResolveSourcePreRequisiteService.IsUrlResolvedForThisPackage(featureViewModel.Id))
                    {
                        //Time to download from Url
                        e.Result = Result.Download;
                        featureViewModel.DownloadState = Proxy.DownloadState.Downloading;
                    }
                    else
                    {
                        SetupModel.Engine.Log(LogLevel.Error, "No download URL is found for : " + e.PackageOrContainerId);

                        //If Downloadable source is not provided for the package
                        //Avoid exit total Bootstrapper exit
                        if (featureViewModel.IsVital)
                        {
                            SetInstallFailedWithMessage(-1, Properties.Resources.MSG_FAILED_PACKAGE_INCORRECTLY_CONFIGURED, e.PackageOrContainerId);
                            e.Result = Result.Error;
                            return;
                        }
                        e.Result = Result.Ignore;
                        return;
                    }

                    IsInternetDownload = true;
                }
            }
        }

        // The end of install execution.
        void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // The order matters: IsApplyRollingBack is cleared while the apply window is still
            // open, because once IsApplyComplete is true its setter would drop the write.
            IsApplyRollingBack = false;
            IsApplyComplete = true;

            SetupModel.Result = e.Status;
            // Read before the logs are zipped. Its getter returns empty text while a restart is
            // required.
            ApplicationToLaunchAfterInstallation = SetupModel.GetApplicationToLaunchAfterInstallation();

            // Zipping also marks as Failed any feature whose add-on package log reports a non-zero
            // status; the Passive check below reads that state.
            SaveAllLogsAsSingleZipFile();

            // A reported restart counts as success even when Result is negative, unless something
            // had already set InstallState to Failed.
            if (SetupModel.Result >= 0 || e.Restart == ApplyRestart.RestartInitiated ||
                e.Restart == ApplyRestart.RestartRequired)
            {
                //Code to follow possible pattern of code;  InstallState = InstallState.Failed; break;
                if (InstallState != InstallState.Failed)
                {
                    InstallState = global::WixInstallBA.InstallState.Applied;
                    SetupModel.Result = 0;

                    // With BundleRebootNeeded set, Result becomes 1641 when the restart was
                    // started, 3010 when it is only required, and stays 0 otherwise.
                    // IsRestartRequired is latched in all three cases.
                    if (!string.IsNullOrEmpty(SetupModel.SafeStringVariable("BundleRebootNeeded")))
                    {
                        switch (e.Restart)
                        {
                            case ApplyRestart.RestartInitiated:
                                SetupModel.Result = ERROR_SUCCESS_REBOOT_INITIATED;
                                break;

                            case ApplyRestart.RestartRequired:
                                SetupModel.Result = ERROR_SUCCESS_REBOOT_REQUIRED;
                                break;

                            default:    // ApplyRestart.None
                                break;
                        }

                        IsRestartRequired = true;
                    }
                }
            }
            else
            {
                InstallState = global::WixInstallBA.InstallState.Failed;
            }

            //Automatic Valid Exit
            if (SetupModel.Display == Display.None || SetupModel.Display == Display.Embedded)
            {
                // The none and embedded displays shut the dispatcher down as soon as apply
                // finishes, whatever the outcome.
                WixInstallBA.WixInstallBADispatcher.InvokeShutdown();
                return;
            }

            if (SetupModel.Display == Display.Passive)
            {
                // The passive display stays open only when some feature ended in Failed,
                // CachingFailed or DownloadFailed; otherwise it shuts down.
                bool ShowRebootDialog = false;
                //Control Trasnfer only incase of System Tray Toast
                foreach (var feature in FlatenedFeatureList)
                {
                    if (feature.InstallState.Equals(global::WixInstallBA.InstallState.Failed) 
                        || feature.InstallState.Equals(global::WixInstallBA.InstallState.CachingFailed)
                        || feature.InstallState.Equals(global::WixInstallBA.InstallState.DownloadFailed))
                        {
                        ShowRebootDialog = true;
                        break;
                    }
                }
                if (!ShowRebootDialog)
                {
                    WixInstallBA.WixInstallBADispatcher.InvokeShutdown();
                }
            }            
        }

        /// <summary>
        /// Cancels the progress when the installation was cancelled by the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Progress(object sender, ProgressEventArgs e)
        {
            // Every progress callback returns Cancel once the cancellation flag is set; otherwise
            // it leaves the engine's result unchanged.
            e.Result = IsInstallationCancelled ? Result.Cancel : e.Result;
        }

        // Errors occurred, is being set in  OutstandingUIMode 
        // 1) creation of execute package begin message was not processed
        // 2) When CancelSelected;
        // 3) For our "Silent Mode" Launch by our "Embedded scenario"
        void Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            lock (this)
            {
                // 1223: ERROR_CANCELLED
                if (SetupModel.IsInstallationCacelled || e.ErrorCode == 1223)
                {
                    // Cancellation is honoured here only while applying. In any other state the
                    // code falls through to the checks below.
                    if (InstallState == InstallState.Applying)
                    {
                        e.Result = Result.Cancel;
                        InstallState = InstallState.Failed;
                        SetupModel.Result = -1;
                        IsApplyRollingBack = true;
                        return;
                    }

                }

                if (e.ErrorType == ErrorType.HttpProxyAuthentication || e.ErrorType == ErrorType.HttpServerAuthentication)
                {
                    // Authentication errors are retried on every call; nothing here limits how
                    // often.
                    e.Result = Result.TryAgain;
                    return;
                }

                if (e.ErrorType == ErrorType.Elevate)
                {
                    // An elevation failure is handled like a user cancel: the flag is set, the
                    // state becomes Failed, Result becomes -1 and rollback is requested. Other
                    // errors leave e.Result untouched.
                    SetupModel.IsInstallationCacelled = true;
                    InstallState = InstallState.Failed;
                    SetupModel.Result = -1;
                    e.Result = Result.Cancel;
                    IsApplyRollingBack = true;
                    return;
                }
            }
        }

        // Restart required during apply.
        void RestartRequired(object sender, RestartRequiredEventArgs e)
        {
            // Because of the latch, a later false from the engine cannot clear a restart that is
            // already required.
            IsRestartRequired = e.Restart;
        }

        void ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            //Restricting to cancel the downloading already completed package
            //takes care of right enabling of cancel button
            if (e.ProgressPercentage >= 98)
            {
                // Once 98 percent is reached, Cancel is disabled, and nothing in this class
                // enables it again.
                IsCancelEnabled = false;
            }
        }

        void ShutDown(object sender, ShutdownEventArgs e)
        {
            // Make sure we honor the cancel and reboot buttons.
            if (IsRestartRequired && !string.IsNullOrEmpty(SetupModel.SafeStringVariable("BeRestartAllowedAtCompletion")))
            {
                // A restart at shutdown needs both a required restart and
                // BeRestartAllowedAtCompletion set to a non-empty value.
                e.Result = Result.Restart;
            }
        }
        #endregion Respond to Payload Events

        #region Logs Zip File and Validation for Space utility methods
        /// <summary>
        /// Zips the bundle log, the add-on package logs and each feature's logs into one file. It
        /// also reads the add-on package XML to mark failed features, and publishes the zip path
        /// through ZipPathAllLogFiles. ApplyComplete calls it.
        /// </summary>
        public void SaveAllLogsAsSingleZipFile()
        {
            // Create zip of all logs to expose to UI for download
            string hostLog = SetupModel.SafeStringVariable("WixBundleLog");
            string zipPathForAllLogFiles = SetupModel.SafeStringVariable("ZipPathForAllLogFiles");

            if (string.IsNullOrEmpty(zipPathForAllLogFiles))
            {
                // The default path uses the bundle log's name with a .zip extension in the temp
                // folder; for example, "Setup_001.log" gives "Setup_001.zip" there. The path is
                // stored back into the variable, so later calls reuse it.
                zipPathForAllLogFiles = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(hostLog) + ".zip");
                SetupModel.Engine.StringVariables["ZipPathForAllLogFiles"] = zipPathForAllLogFiles;
            }
            else
            {
                // A configured path only needs its parent folder to exist; the folder is created
                // when missing.
                string directory = Path.GetDirectoryName(zipPathForAllLogFiles);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }

            ZipFile zipFile = new ZipFile(zipPathForAllLogFiles);

            zipFile.AddFile(hostLog);

            var addedPackageLogFileXml = SetupModel.SafeStringVariable("AddedPackageLogFileXml");
            if (!string.IsNullOrEmpty(addedPackageLogFileXml) && File.Exists(addedPackageLogFileXml))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // A null resolver stops the XML loader from fetching external resources such
                    // as a DTD.
                    doc.XmlResolver = null;
                    doc.Load(addedPackageLogFileXml);
                    // Each Package element is searched for descendant elements named
                    // InstallLogLoc, InstallStatus and Name; only the first match of each is used.
                    System.Xml.XmlNodeList documentElement = doc.GetElementsByTagName("Package");
                    foreach (var node in documentElement)
                    {
                        //Sample Node element: <Package Name="EasyUpdatePlugIn" InstallStatus="1603" InstallLogLoc="C:\TEMP\TEST\MSI8289.txt"></Package>
                        System.Xml.XmlElement rootNode = node as System.Xml.XmlElement;

                        if (rootNode != null)
                        {
                            System.Xml.XmlNodeList pckageLogFilePathElementList = rootNode.GetElementsByTagName("InstallLogLoc");
                            if (pckageLogFilePathElementList.Count > 0)
                            {
                                System.Xml.XmlElement packageLogFilePathElement = pckageLogFilePathElementList[0] as System.Xml.XmlElement;
                                if (packageLogFilePathElement != null)
                                {
                                    string packageLogFilePath = packageLogFilePathElement.InnerText;
                                    // Log paths listed in the XML are zipped only if the file
                                    // exists.
                                    if (File.Exists(packageLogFilePath))
                                    {
                                        zipFile.AddFile(packageLogFilePath);
                                    }
                                }
                            }

                            System.Xml.XmlNodeList installStatusList = rootNode.GetElementsByTagName("InstallStatus");
                            System.Xml.XmlNodeList packageNameList = rootNode.GetElementsByTagName("Name");
                            if (installStatusList.Count > 0 && packageNameList.Count > 0)
                            {
                                System.Xml.XmlElement packageInstallStatusElement = installStatusList[0] as System.Xml.XmlElement;
                                System.Xml.XmlElement packageNameElement = packageNameList[0] as System.Xml.XmlElement;
                                if (packageInstallStatusElement != null && packageNameElement != null)
                                {
                                    string installStatus = packageInstallStatusElement.InnerText;
                                    string packageName = packageNameElement.InnerText;
                                    // Any status other than "0" marks as Failed the feature whose
                                    // Id equals the name, ignoring case; only the first matching
                                    // feature is changed.
                                    if (installStatus != "0")
                                    {
                                        //Indicate Install Failed; ie Green Flag is not true
                                        foreach (var feature in FlatenedFeatureList)
                                        {
                                            if (feature.Id.ToLower() == packageName.ToLower())
                                            {
                                                feature.InstallState = global::WixInstallBA.InstallState.Failed;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //Any internal Mangling/Error is as good as not being able to parse it
                }
                // The XML file itself is added whether or not parsing succeeded.
                zipFile.AddFile(addedPackageLogFileXml);
            }

            foreach (var feature in FlatenedFeatureList)
            {
                // Both paths are passed to AddFile here without an existence check.
                zipFile.AddFile(feature.LogFilePath);
                zipFile.AddFile(feature.ZipLogFilePath);

                //Do not allow duplicates
                if (File.Exists(feature.LogFilePath))
                {
                    try
                    {
                        // The plain log is deleted after it is added. A failed deletion is logged
                        // and the loop moves on to the next feature.
                        File.Delete(feature.LogFilePath);
                    }
                    catch (Exception ex)
                    {
                        SetupModel.Engine.Log(LogLevel.Error, string.Format("Failed to delete log file: {0} \n{1}", feature.LogFilePath, ex.Message));
                    }
                }
            }
            ZipPathAllLogFiles = zipPathForAllLogFiles;
        }


        /// <summary>
        /// Returns detailed information about availbale free space in bytes and total size of hard drive on the client machine.
        /// checkInstallSize function verifies whether there is enough space on the drives to install.
        /// </summary>
        /// <returns> returns true if there is enough spcae.</returns>
        public bool validateInstallSize(LaunchAction PlannedAction)
        {
            // Actions other than Layout and Install skip the check and report success.
            bool installSuccessfull = true;
            // The parameter hides the PlannedAction property, so the value passed in decides which
            // drives are measured.
            switch (PlannedAction)
            {
                case LaunchAction.Layout:
                    installSuccessfull = checkInstallSize(getUsedDriveNamesForlayout());
                    break;

                case LaunchAction.Install:
                    installSuccessfull = checkInstallSize(getUsedDriveNamesForInstall());
                    break;

                default:
                    break;
            }
            return installSuccessfull;
        }

        /// <summary>
        /// Determines the drive of the Windows system directory.
        /// </summary>
        /// <returns>returns the system drive name; "C:\" if it cannot be determined.</returns>
        private static string GetWindowsRootDriveName()
        {
            //We have defined Program_Files Path in our setup; using that should be enough.I haven't faced any issue yet
            //But being cautious that as we are Provisioning this to a 
            //Non Windows 7 Machines as well; this validation/ Default value is required
            // source http://stackoverflow.com/questions/22307236/how-do-i-determine-current-windows-drive-when-not-using-environment-get-folderpa
            // Off Windows there is no system directory: the root of the file system holding the temp folder.
            string systemPath = Path.GetPathRoot(string.IsNullOrEmpty(Environment.SystemDirectory) ? Path.GetTempPath() : Environment.SystemDirectory);
            // A relative or UNC root falls back to "C:\". If DriveInfo then fails, the upper-cased
            // root is returned as it is.
            if (!IsPathRooted(systemPath) || IsUNCPath(systemPath))
            {
                systemPath = "C:\\";
            }

            try
            {
                DriveInfo dInfo = new DriveInfo(systemPath);

                // Upper-cased so the keys match checkInstallSize, which also upper-cases DriveInfo
                // names.
                return dInfo.Name.ToUpper();
            }
            catch
            {
                return systemPath.ToUpper();
            }
        }

        /// <summary>
        /// Uri marks "\\server\share" as UNC. For text that Uri cannot parse, such as a relative
        /// path, the prefix checks still treat a leading "\\" or "//" as UNC.
        /// </summary>
        private static bool IsUNCPath(string path)
        {
            try
            {
                Uri uri = new Uri(path);
                if (uri.IsUnc)
                {
                    return true;
                }
            }
            catch
            {
                if (path.StartsWith(@"\\", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                if (path.StartsWith("//", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsPathRooted(string path)
        {
            // Null or empty is not rooted, and an exception from Path.IsPathRooted also gives
            // false.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                if (Path.IsPathRooted(path))
                {
                    return true;
                }
            }
            catch
            {
                //It throws if there is any invalid characters in the given path
            }

            return false;
        }

        /// <summary>
        /// getDriveName function determines which drive has been provided as a path to install.
        /// </summary>
        /// <param name="drivePath">Path whose drive is determined.</param>
        /// <returns>returns driveName if setup has path to install. returns System default drive name if is not there.</returns>
        private static string GetDriveName(string drivePath)
        {
            // For "D:\" this returns "D:\". When DriveInfo rejects the path, the system drive is
            // returned instead.
            try
            {
                DriveInfo driveInformation = new DriveInfo(drivePath);
                return driveInformation.Name.ToUpper();
            }
            catch /*System.IO.DriveNotFoundException */
            {
                return GetWindowsRootDriveName();
            }
        }

        /// <summary>
        /// getUsedDriveNamesForInstall function finds out the drives will be used and how much spcae is going to be required.
        /// </summary>
        /// <returns>Dictionary which contains drive name and space required.</returns>
        private IDictionary<string, uint> getUsedDriveNamesForInstall()
        {
            // Maps each upper-cased drive root to the bytes it needs, as a uint. The system drive
            // starts with the setup executable's length, or 0 when that cannot be read.
            IDictionary<string, uint> requiredDriveDetailsForInstall = new Dictionary<string, uint>();

            string windowsRootDriveName = GetWindowsRootDriveName();

            try
            {
                FileInfo setupFile = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
                requiredDriveDetailsForInstall.Add(windowsRootDriveName, (uint)setupFile.Length);
            }
            catch
            {
                requiredDriveDetailsForInstall.Add(windowsRootDriveName, 0);
            }

            //Not collating ee install size by cab and pcw since download size will have double count
            foreach (var feature in FlatenedFeatureList)
            {
                // Only features not present on the machine, or never detected, and that have
                // WixBAPackageProperties contribute to the totals.
                if (feature.FeatureNodeMachineState == null || !feature.FeatureNodeMachineState.Present)
                {
                    if (feature.WixBAPackageProperties != null)
                    {
                        //  only windows root drive to consider
                        requiredDriveDetailsForInstall[windowsRootDriveName] = requiredDriveDetailsForInstall[windowsRootDriveName] + feature.DownloadSize;

                        // Download size is always charged to the system drive. Install size goes
                        // to the drive of "<Id>_DiskSpaceCheckPath" when that is set, otherwise to
                        // the system drive. Example: with C:\ as system drive, a 2,000,000-byte
                        // setup, and a feature with DownloadSize 100, Size 500 and check path
                        // "D:\Apps", the result is C:\ = 2,000,100 and D:\ = 500.
                        string installPath = SetupModel.SafeStringVariable(feature.Id + "_DiskSpaceCheckPath");

                        if (!string.IsNullOrEmpty(installPath))
                        {
                            string directory = Path.GetPathRoot(installPath);

                            //Ignore, if the Isntall Path Directy throws any file system errors, wget stops further execution
                            if (WixInstallBA.CheckIfPathIsValid(directory))
                            {
                                //PathFormatException/PathTooLongException
                                //if the provided directory args has any invalid charecters
                                if (!IsUNCPath(directory) && IsPathRooted(directory))
                                {
                                    string driveName = GetDriveName(directory);

                                    //Environmental Bug Workaround: In a Rare environment where the ProgramFiles and Windows is not in "C:" but in D or E or any other drive
                                    //This change has conflict with the rootDriveName
                                    if (!requiredDriveDetailsForInstall.Keys.Contains(driveName) && driveName != windowsRootDriveName)
                                    {
                                        requiredDriveDetailsForInstall.Add(driveName, feature.Size);
                                    }
                                    else
                                    {
                                        requiredDriveDetailsForInstall[driveName] = requiredDriveDetailsForInstall[driveName] + feature.Size;
                                    }
                                }

                            }
                        }
                        else
                        {
                            requiredDriveDetailsForInstall[windowsRootDriveName] = requiredDriveDetailsForInstall[windowsRootDriveName] + feature.Size;
                        }
                    }
                }
            }
            return requiredDriveDetailsForInstall;
        }

        private IDictionary<string, uint> getUsedDriveNamesForlayout()
        {
            // A layout charges the setup length plus the download size of every feature, whatever
            // its selection or machine state, to the layout directory's drive.
            IDictionary<string, uint> requiredDriveDetails = new Dictionary<string, uint>();

            //If the setup is passed invlalid Path, proceed, and let the Layout do its own normal Validation and Error Out
            string directory = Path.GetPathRoot(SetupModel.LayoutDirectory);

            // A UNC or unrooted layout directory yields an empty dictionary, so checkInstallSize
            // has no drive to compare.
            if (IsUNCPath(directory) || !IsPathRooted(directory))
            {
                return requiredDriveDetails;
            }

            string driveName = GetDriveName(directory);

            try
            {
                FileInfo setupFile = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
                requiredDriveDetails.Add(driveName, (uint)setupFile.Length);
            }
            catch
            {
                requiredDriveDetails.Add(driveName, 0);
            }

            foreach (var feature in FlatenedFeatureList)
            {
                requiredDriveDetails[driveName] = requiredDriveDetails[driveName] + feature.DownloadSize;
            }
            return requiredDriveDetails;
        }

        /// <summary>
        /// checkInstallSize function checks whether system has the sufficient space to carry out installation tasks with the help of getUsedDriveNamesForInstall function.
        /// </summary>
        /// <param name="requiredDriveDetails">Dictionary which contains drive name and space required.</param>
        /// <returns> returns true or false; true if program can be installed. false if software can not be installed.</returns>
        bool checkInstallSize(IDictionary<string, uint> requiredDriveDetails)
        {
            // Only drives that both appear in GetDrives and are named in the dictionary are
            // compared, using TotalFreeSpace. A required drive that GetDrives does not list is not
            // reported.
            DriveInfo[] systemDrives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in systemDrives)
            {
                string driveName = drive.Name.ToUpper();

                if (requiredDriveDetails.Keys.Contains(driveName))
                {
                    // For example, 2,000,100 bytes required on C:\ with 1,500,000 free adds C:\
                    // with 2,000,100 to diskSpaceErrors.
                    if (requiredDriveDetails[driveName] > drive.TotalFreeSpace)
                    {
                        // add to error list.
                        diskSpaceErrors.Add(driveName, requiredDriveDetails[driveName]);
                    }
                }
            }

            // Any drive recorded in diskSpaceErrors makes the check fail.
            if (diskSpaceErrors.Count > 0)
            {
                return false;
            }

            return true;
        }

        #endregion Logs zip File and validation for space utility methods 

        #region Commands
        public RelayCommand PlanLayoutCommand
        {
            get
            {
                if (_planLayoutCommand == null)
                {
                    // Each command is created on first access and then reused.
                    _planLayoutCommand = new RelayCommand(param => PlannedAction = LaunchAction.Layout);
                            
                }
                return _planLayoutCommand;
            }
        }
        public RelayCommand PlanInstallCommand
        {
            get
            {
                if (_planInstallCommand == null)
                {
                    // Selecting install re-raises the properties that depend on PlannedAction
                    // through its setter.
                    _planInstallCommand = new RelayCommand(param => PlannedAction = LaunchAction.Install);
                }
                return _planInstallCommand;
            }
        }

        public RelayCommand SetPlannedActionToPrevious
        {
            get
            {
                if (_setPlannedActionToPrevious == null)
                {
                    // Restores the action remembered after detection or before the last
                    // SetMaintenanceMode change.
                    _setPlannedActionToPrevious = new RelayCommand(param => PlannedAction = _previousPlannedAction);
                }
                return _setPlannedActionToPrevious;
            }
        }

        public RelayCommand SetMaintenanceMode
        {
            get
            {
                if (_setMaintenanceMode == null)
                {
                    _setMaintenanceMode = new RelayCommand(param =>
                                                                 {
                                                                     // The parameter is matched ignoring case. Null,
                                                                     // empty or an unknown string plans Repair, and
                                                                     // "maintenance" returns to Unknown. The current
                                                                     // action is saved first, so
                                                                     // SetPlannedActionToPrevious can undo the choice.
                                                                     string tmpAction = param as string;
                                                                     //Defaulr to repair
                                                                     if (String.IsNullOrEmpty(tmpAction))
                                                                     {
                                                                         tmpAction = "Repair";
                                                                     }
                                                                     _previousPlannedAction = PlannedAction;

                                                                     switch (tmpAction.ToLower())
                                                                     {
                                                                         case "repair":
                                                                             PlannedAction = LaunchAction.Repair;
                                                                             return;
                                                                         case "modify":
                                                                             PlannedAction = LaunchAction.Modify;
                                                                             return;
                                                                         case "uninstall":
                                                                             PlannedAction = LaunchAction.Uninstall;
                                                                             return;

                                                                         case "maintenance":
                                                                             PlannedAction = LaunchAction.Unknown;
                                                                             return;
                                                                     }

                                                                     PlannedAction = LaunchAction.Repair;
                                                                 });
                }
                return _setMaintenanceMode;
            }
        }


        public RelayCommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                {
                    // Starts planning through WixInstallBA.Plan; the plan handlers above then run.
                    _applyCommand = new RelayCommand(param => WixInstallBA.Plan());
                }
                return _applyCommand;
            }
        }

        public RelayCommand UserCancelledInstallationCommand
        {
            get
            {
                return _userCancelledInstallationCommand;
            }
            // The getter returns the stored command. Assigning any value creates the command on
            // the first assignment, and the assigned value itself is not kept.
            set
            {
                if (_userCancelledInstallationCommand == null)
                {
                    _userCancelledInstallationCommand = new RelayCommand(delegate(object param)
                    {
                        //Do not change the order; used for wait on pipe aborting
                        IsInstallationCancelled = true;

                    }
                    );
                }
            }
        }

        public string ZipPathAllLogFiles
        {
            get
            {
                return _zipPathAllLogFiles;
            }
            set
            {
                // Assigned at the end of SaveAllLogsAsSingleZipFile.
                _zipPathAllLogFiles = value;
                OnPropertyChanged("ZipPathAllLogFiles");
            }
        }

        public string ApplicationToLaunchAfterInstallation
        {
            get
            {
                // Empty while a restart is required; otherwise the stored value with engine
                // variables expanded at read time.
                if (IsRestartRequired)
                    return string.Empty;

                return SetupModel.ExpandStringVariables(_applicationToLaunchAfterInstallation);
            }

            set
            {
                _applicationToLaunchAfterInstallation = value;
                OnPropertyChanged("ApplicationToLaunchAfterInstallation");
            }
        }

        public bool IsRestartRequired
        {
            get
            {
                // Debug_RestartRequired with any non-empty value forces true, whatever the latch
                // holds.
                if (!string.IsNullOrEmpty(SetupModel.SafeStringVariable("Debug_RestartRequired")))
                {
                    return true;
                }

                return _isRestartRequired;
            }
            set
            {
                // Acts as a latch: once true, assignments are ignored and no change is raised.
                if (_isRestartRequired)
                {
                    return;
                }
                _isRestartRequired = value;
                OnPropertyChanged("IsRestartRequired");
            }
        }

        /// <summary>
        /// Gets the display name of the newly added addon package type.
        /// </summary>
        public string AddedPackagePageName
        {
            get
            {
                // Empty outside layout; in layout, the value comes from the engine variable of the
                // same name.
                if (PlannedAction == LaunchAction.Layout)
                {
                    return SetupModel.SafeStringVariable("AddedPackagePageName");
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
