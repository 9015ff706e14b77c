/*
 * Represents one node of the setup's feature tree. It is built from a layout node and matched to
 * bootstrapper application data, either as an MSI feature whose package and feature names joined
 * by an underscore equal the node's Id, or as a whole package. The constructor sets UI flags from
 * the layout's yes/no strings, snapshots them and evaluates feature conditions, which may hide and
 * lock the node. Each planned action change re-runs those conditions and recomputes the selection
 * rules from machine state and related operation. The requested state then follows IsChecked, and
 * RequestState, DownloadSize and IsDownloadRequired derive the engine's work from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA.LayoutUtil;
using WixInstallBA.Properties;
using WixInstallBA.Proxy;

namespace WixInstallBA
{
    public partial class FeatureViewModel : INotifyPropertyChanged
    {
        // The setup's model and view model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        static SetupViewModel SetupViewModel => WixInstallBA.SetupViewModel;
        /// <summary>
        /// Null for a root node. The IsChecked setter uses it to check ancestors when this node is
        /// checked.
        /// </summary>
        private readonly FeatureViewModel _parentFeature;
        /// <summary>
        /// Source of PlannedAction for condition analysis and IsDownloadRequired, and of the id map
        /// that DependsOnFeatures resolves against. RequestState and IsSelectionEnabled read
        /// SetupModel.PlannedAction instead.
        /// </summary>
        private readonly SetupViewModel _parentSetupViewModel;
        /// <summary>
        /// Taken from the layout's UserAdded flag. Such nodes start with an absent machine state.
        /// </summary>
        private readonly bool _isThisAddedPackage;

        private readonly ObservableCollection<FeatureViewModel> _subFeatures = new ObservableCollection<FeatureViewModel>();
        /// <summary>
        /// Built lazily on the first read of DependsOnFeatures and cached, so ids added to the map
        /// afterwards are not picked up.
        /// </summary>
        private List<FeatureViewModel> _dependsOnFeatures;
        private string _addedPackagePath = string.Empty;

        /// <summary>
        /// Raised from OnFeatureStateChanged, before the requested state is synced to IsChecked.
        /// </summary>
        public FeatureStateChanged FeatureStateChanged;
        public InstallStateChanged InstallStateChanged;
        /// <summary>
        /// Read by PlannedActionChanged, the IsSelectionEnabled setter and RequestState to tell
        /// downgrades and upgrades apart from plain installs.
        /// </summary>
        public RelatedOperation PackageRelatedOperation;

        /// <summary>
        /// The InstallState setter raises its events only when the value actually changes.
        /// </summary>
        private InstallState _installState = InstallState.Applying;
        private bool _isExpanded = true;
        private bool _isChecked = true;
        private bool _isSelectionEnabled = true;
        private string _visibilityOnInstallStatus = "Visible";
        private bool _isRepair = true;
        private bool _isRepairEnabled;
        private bool _isVisible = true;
        private bool _isSelected;

        private string _comments;

        /// <summary>
        /// Stays null until OnFeatureStateChanged or PlannedActionChanged copies it from a non-null
        /// machine state. RequestState and FeatureState read it without a null check.
        /// </summary>
        private FeatureNodeStatus _featureNodeRequestedState;
        public DownloadState DownloadState { get; set; }
        public int Result { get; set; }

        /// <summary>
        /// Snapshot of the four UI flags, keyed by property name, that RestoreFeatureState writes
        /// back.
        /// </summary>
        private Dictionary<string, bool> _storedFeatureState;
        /// <summary>
        /// Set while failed conditions keep the node hidden. Cleared by RestoreFeatureState, so the
        /// next disable takes a fresh snapshot.
        /// </summary>
        private bool _isCompletelyDisabled;

        public bool IsThisAddedPackage { get { return _isThisAddedPackage; } }
        public string AddedPackageSourcePath { get { return _addedPackagePath; } }

        /// <summary>
        /// When setupViewModel is null, the static SetupViewModel is used. The constructor throws
        /// if neither feature nor package data matches Id. Event subscriptions come first so later
        /// planned action changes and layout saves reach this node.
        /// </summary>
        public FeatureViewModel(FeatureNodeLayout featureNodeFromLayout, FeatureViewModel parentFeature, SetupViewModel setupViewModel, string packagePath="")
        {
            FeatureNodeFromLayout = featureNodeFromLayout;

            _parentFeature = parentFeature;
            _parentSetupViewModel = setupViewModel == null ? SetupViewModel : setupViewModel;
            DownloadState = DownloadState.Copying;

            // A user-added node keeps packagePath as its source and is treated as not installed.
            _isThisAddedPackage = StrValueInterpreter.YesNoToBool(featureNodeFromLayout.UserAdded);
            _addedPackagePath = packagePath;
            
            // Selection rules are recomputed whenever the model's planned action changes.
            SetupModel.PlannedActionChanged += PlannedActionChanged;
            FeatureNodeFromLayout.LayoutSettingsSaveEvent += SaveSettingsInLayout;

            IsVisible = StrValueInterpreter.YesNoToBool(featureNodeFromLayout.Display);
            IsExpanded = StrValueInterpreter.YesNoToBool(FeatureNodeFromLayout.Expanded);
            // Nothing is selectable when the running image is itself a layout.
            IsSelectionEnabled = !SetupModel.LayoutSettings.CurrentImageIsLayout;
            IsSelected = false;
            // The machine state is still unset at this point for non-added nodes, so this first
            // check does not create a requested state.
            IsChecked = StrValueInterpreter.YesNoToBool(FeatureNodeFromLayout.Selected);
            if (_isThisAddedPackage)
            {
                FeatureNodeMachineState = new FeatureNodeStatus(FeatureState.Absent);
            }

            try
            {
                // Example: package "P1" with feature "F1" matches only Id "P1_F1". Any exception
                // during lookup is swallowed and leaves the property null.
                WixBAFeatureProperties = SetupModel.BootstrapperApplicationData.WixPackageFeatureInfo.FirstOrDefault(baFeature => baFeature.Package + "_" + baFeature.Feature == Id);
                if (WixBAFeatureProperties != null)
                {
                    // A feature named in the AddLocal parameter overrides the layout's Selected
                    // value. The current IsChecked is passed as the fallback state.
                    var addLocalParam = SetupModel.GetFeatureStateFromAddLocalParameter(WixBAFeatureProperties.Package, WixBAFeatureProperties.Feature, IsChecked ? FeatureState.Local : FeatureState.Absent);
                    IsChecked = addLocalParam == FeatureState.Local;
                }
            }
            catch (Exception)
            {
            }

            // Package data is searched only when no feature matched, and then by an exact Id.
            if (WixBAFeatureProperties == null)
            {
                try
                {
                    WixBAPackageProperties = SetupModel.BootstrapperApplicationData.WixPackageProperties.FirstOrDefault(pkProperties => pkProperties.Package == Id);
                }
                catch (Exception)
                {
                }
                if (WixBAPackageProperties == null)
                {
                    // Without either kind of data, Name, Size and the other derived values have no
                    // source, so construction fails.
                    throw new Exception(string.Format("Bootstrapper Application Data is not found for the Feature: {0}", Id));
                }
            }

            // The snapshot is taken before conditions run, so it holds the layout and AddLocal
            // values that a later restore returns to.
            StoreFeatureState();
            AnalyzeFeatureConditions();
        }

        /// <summary>
        /// A Layout action always restores the snapshot. Otherwise every non-empty condition must
        /// evaluate true to restore, and the first false one disables the node. With no condition
        /// list at all, the node is left as it is.
        /// </summary>
        private void AnalyzeFeatureConditions()
        {
            SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + "AnalyzeFeatureConditions: LaunchAction={0}", _parentSetupViewModel.PlannedAction));
            if (_parentSetupViewModel.PlannedAction == LaunchAction.Layout)
            {
                RestoreFeatureState();
                return;
            }


            if (FeatureNodeFromLayout.FeatureConditions != null)
            {
                // Starts true so an empty list, or a list of only empty conditions, counts as met.
                var isInstalled = true;
                foreach (var featureCondition in FeatureNodeFromLayout.FeatureConditions)
                {
                    SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + "AnalyzeFeatureConditions: Condition={0}", featureCondition.Condition));
                    if (!string.IsNullOrEmpty(featureCondition.Condition) && !SetupModel.Engine.EvaluateCondition(featureCondition.Condition))
                    {
                        isInstalled = false;
                        break;
                    }
                }

                if (isInstalled)
                {
                    RestoreFeatureState();
                    return;
                }
                CompletelyDisableFeatureFromAnyService();
            }
        }

        /// <summary>
        /// Does nothing if no snapshot exists. Restoring IsChecked cascades to the parent or
        /// subfeatures through its setter.
        /// </summary>
        private void RestoreFeatureState()
        {
            if (_storedFeatureState == null) return;
            SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + " RestoreFeatureState: BeforeAction Visible={0}; IsChecked={1}, IsSelectionEnabled={2}, IsExpanded={3}", 
                IsVisible,
                IsChecked,
                IsSelectionEnabled,
                IsExpanded
                ));

            IsVisible = _storedFeatureState["IsVisible"];
            IsChecked = _storedFeatureState["IsChecked"];
            IsSelectionEnabled = _storedFeatureState["IsSelectionEnabled"];
            IsExpanded = _storedFeatureState["IsExpanded"];
            _isCompletelyDisabled = false;
            SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + " RestoreFeatureState: AfterAction Visible={0}; IsChecked={1}, IsSelectionEnabled={2}, IsExpanded={3}",
                IsVisible,
                IsChecked,
                IsSelectionEnabled,
                IsExpanded
                ));
        }

        /// <summary>
        /// Overwrites any earlier snapshot with the current flags.
        /// </summary>
        private void StoreFeatureState()
        {
            if (_storedFeatureState == null)
            {
                _storedFeatureState = new Dictionary<string, bool>();
            }
            SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + "StoreFeatureState: Visible={0}; IsChecked={1}, IsSelectionEnabled={2}, IsExpanded={3}", 
                IsVisible,
                IsChecked,
                IsSelectionEnabled,
                IsExpanded
                ));
            _storedFeatureState["IsVisible"] = IsVisible;
            _storedFeatureState["IsChecked"] = IsChecked;
            _storedFeatureState["IsSelectionEnabled"] = IsSelectionEnabled;
            _storedFeatureState["IsExpanded"] = IsExpanded;
        }

        /// <summary>
        /// Setting IsChecked to false here also unchecks every subfeature. Turning off selection
        /// sets the Comments text for the current planned action.
        /// </summary>
        public void CompletelyDisableFeatureFromAnyService()
        {
            // Stored only on the first disable in a row, so the earlier visible state is kept.
            if (!_isCompletelyDisabled)
            {
                StoreFeatureState();
            }
            _isCompletelyDisabled = true;

            SetupModel.Engine.Log(LogLevel.Standard, string.Format(Id + "CompletelyDisableFeatureFromAnyService: BeforeAction Visible={0}; IsChecked={1}, IsSelectionEnabled={2}, IsExpanded={3}",
                IsVisible,
                IsChecked,
                IsSelectionEnabled,
                IsExpanded
                ));

            IsVisible = false;
            IsChecked = false;
            IsSelectionEnabled = false;
            IsExpanded = false;
        }

        /// <summary>
        /// Runs on the layout's save event. It writes the current check state as yes/no, always
        /// marks the node not optional, and for MSI features records the state in the AddLocal
        /// parameter.
        /// </summary>
        private void SaveSettingsInLayout(object sender, EventArgs e)
        {
            FeatureNodeFromLayout.Selected = StrValueInterpreter.BoolToYesNo(IsChecked);
            FeatureNodeFromLayout.Optional = StrValueInterpreter.BoolToYesNo(false);

            if (WixBAFeatureProperties != null)
            {
                SetupModel.SetFeatureStateInAddLocalParameter(WixBAFeatureProperties.Package, WixBAFeatureProperties.Feature, IsChecked ? FeatureState.Local : FeatureState.Absent);
            }
        }

        /// <summary>
        /// Conditions are evaluated first. Nodes without a machine state stop after that and keep
        /// no requested state.
        /// </summary>
        private void PlannedActionChanged(object sender, LaunchAction newPlannedAction)
        {
            AnalyzeFeatureConditions();

            if (FeatureNodeMachineState == null) return;
            var optionalFromLayout = StrValueInterpreter.YesNoToBool(FeatureNodeFromLayout.Optional);

            switch (newPlannedAction)
            {
                case (LaunchAction.Install):
                    // On install, a node is selectable only if optional and not yet present. A
                    // present node becomes selectable again when an update or upgrade is pending.
                    // A downgrade forces it checked and locked.
                    IsSelectionEnabled = optionalFromLayout &&
                          !FeatureNodeMachineState.Present;
                    if (FeatureNodeMachineState.Present)
                    {
                        if ((PackageRelatedOperation == RelatedOperation.MinorUpdate) || (PackageRelatedOperation == RelatedOperation.MajorUpgrade))
                        {
                            IsSelectionEnabled = optionalFromLayout;
                        }
                    }
                    if ((PackageRelatedOperation == RelatedOperation.Downgrade))
                    {
                        IsSelectionEnabled = false;
                        IsChecked = true;

                    }
                    break;

                case (LaunchAction.Layout):
                    IsSelectionEnabled = optionalFromLayout;
                    break;

                case (LaunchAction.Uninstall):
                    IsSelectionEnabled = false;
                    break;

                // Repair is offered only when the layout enables it, the package is present with a
                // known state, and no downgrade is pending. A product not installed by this bundle
                // gets every repair and selection flag turned off.
                case (LaunchAction.Repair):
                    IsSelectionEnabled = optionalFromLayout;
                    IsRepairEnabled = StrValueInterpreter.YesNoToBool(FeatureNodeFromLayout.EnableRepair) &&
                                      FeatureNodeMachineState.Present &&
                                      PackageRelatedOperation != RelatedOperation.Downgrade &&
                                      FeatureNodeMachineState.PackageState != PackageState.Unknown;

                    if (!SetupModel.IsProductInstalledByBundle(Id))
                    {
                        IsSelectionEnabled = false;
                        IsRepairEnabled = false;
                        IsRepair = false;
                        IsChecked = false;
                    }
                    break;

                // On modify, the check mirrors presence except when an update or upgrade is
                // pending. Example: present with no related operation gives checked and locked,
                // while absent and optional gives unchecked and selectable.
                case (LaunchAction.Modify):
                    IsSelectionEnabled = optionalFromLayout &&
                            !FeatureNodeMachineState.Present && PackageRelatedOperation != RelatedOperation.Downgrade;
                    IsChecked =  FeatureNodeMachineState.Present && PackageRelatedOperation != RelatedOperation.MajorUpgrade &&
                            PackageRelatedOperation != RelatedOperation.MinorUpdate;
                    break;
                default:
                    IsSelectionEnabled = optionalFromLayout;
                    break;
            }

            // The requested state starts as a copy of the machine state, then its presence follows
            // IsChecked. The IsChecked sets above may already have done this through
            // OnFeatureStateChanged.
            if (FeatureNodeMachineState != null && FeatureNodeRequestedState == null)
            {
                FeatureNodeRequestedState = new FeatureNodeStatus(FeatureNodeMachineState);
            }

            if (FeatureNodeRequestedState != null)
            {
                FeatureNodeRequestedState.Present = IsChecked;
            }
        }

        public ObservableCollection<FeatureViewModel> SubFeatures
        {
            get { return _subFeatures; }
        }

        /// <summary>
        /// Splits the layout's comma-separated DependsOn ids and resolves them through the parent
        /// view model's map. Ids are used exactly as split, without trimming, and unknown ids are
        /// skipped because the lookup exception is swallowed.
        /// </summary>
        public List<FeatureViewModel> DependsOnFeatures
        {
            get
            {
                if (_dependsOnFeatures == null)
                {
                    _dependsOnFeatures = new List<FeatureViewModel>();
                    if (String.IsNullOrEmpty(FeatureNodeFromLayout.DependsOn))
                    {
                        return _dependsOnFeatures;
                    }

                    foreach (var dependsOn in FeatureNodeFromLayout.DependsOn.Split(','))
                    {
                        try
                        {
                            _dependsOnFeatures.Add(_parentSetupViewModel.FeatureIdToFeatureViewModelMap[dependsOn]);
                        }
                        catch (Exception)
                        {}
                    }
                }

                return _dependsOnFeatures;
            }
        }

        public void AddSubFeature(FeatureViewModel subFeature)
        {
            _subFeatures.Add(subFeature);
            OnPropertyChanged("SubFeatures");
        }

        /// <summary>
        /// Only package-level nodes pass the layout's command line. MSI feature nodes give an empty
        /// string.
        /// </summary>
        public string CommandLineParameters
        {
            get
            {
                if (WixBAPackageProperties != null)
                {
                    return FeatureNodeFromLayout.CommandLineParameters;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// An MSI feature's title wins over the package's display name.
        /// </summary>
        public String Name
        {
            get
            {
                if (WixBAFeatureProperties == null && WixBAPackageProperties == null)
                {
                    return String.Empty;
                }

                if (WixBAFeatureProperties != null)
                {
                    return WixBAFeatureProperties.Title;
                }
                return WixBAPackageProperties.DisplayName;
            }
        }

        /// <summary>
        /// Vital counts as true when its text starts with "yes" in any case. MSI feature nodes are
        /// never vital.
        /// </summary>
        public bool IsVital
        {
            get
            {
                if (WixBAPackageProperties == null)
                {
                    return false;
                }

                if (WixBAPackageProperties.Vital.StartsWith("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }

        public InstallState InstallState
        {
            get { return _installState; }
            set
            {
                if (_installState == value)
                {
                    return;
                }
                _installState = value;
                OnPropertyChanged("InstallState");
                OnFeatureInstallStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A feature match always makes the node an MsiFeature. Otherwise the package type text is
        /// compared case-insensitively.
        /// </summary>
        public FeaturePackageType PackageType
        {
            get
            {
                if (WixBAFeatureProperties != null)
                {
                    return FeaturePackageType.MsiFeature;
                }

                if (WixBAPackageProperties == null)
                {
                    return FeaturePackageType.Unknown;
                }

                switch (WixBAPackageProperties.PackageType.ToLowerInvariant())
                {
                    case "exe":
                        return FeaturePackageType.Exe;
                    case "msi":
                        return FeaturePackageType.Msi;
                    case "msp":
                        return FeaturePackageType.Msp;
                }
                return FeaturePackageType.Unknown;
            }
        }

        /// <summary>
        /// A localized string keyed by Id plus "_Description", e.g. "P1_F1_Description", takes
        /// precedence over the data's description.
        /// </summary>
        public string Description
        {
            get
            {
                var localizedDescription = SetupModel.GetLocalizableString(Id + "_Description");
                if (!string.IsNullOrEmpty(localizedDescription))
                {
                    return localizedDescription;
                }

                if (WixBAFeatureProperties == null && WixBAPackageProperties == null)
                {
                    return string.Empty;
                }

                if (WixBAFeatureProperties != null)
                {
                    return WixBAFeatureProperties.Description;
                }
                return WixBAPackageProperties.Description;
            }
        }

        /// <summary>
        /// Adds only the direct subfeatures' package installed sizes, not their own nested totals.
        /// Subfeatures that are MSI features add 0. Example: own 100 plus package children 30 and a
        /// feature child gives 130.
        /// </summary>
        public uint Size
        {
            get
            {
                if (WixBAFeatureProperties == null && WixBAPackageProperties == null)
                {
                    return 0;
                }

                var size = WixBAFeatureProperties == null ? WixBAPackageProperties.InstalledSize : WixBAFeatureProperties.Size;
                foreach (var subFeature in SubFeatures)
                {
                    size += (uint)(subFeature.WixBAPackageProperties != null ? subFeature.WixBAPackageProperties.InstalledSize : 0);
                }

                return size;
            }
        }
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
        /// <summary>
        /// Hidden dependencies requested Present or Cache contribute their own DownloadSize
        /// recursively, since they do not show in the tree themselves. MSI feature nodes and nodes
        /// without a ReferenceId return only that sum. Example: a hidden dependency of 50 plus own
        /// package 200 gives 250.
        /// </summary>
        public uint DownloadSize
        {
            get
            {
                uint size = 0;

                foreach (var dependingFeature in DependsOnFeatures)
                {
                    size += (uint)(((dependingFeature.RequestState == RequestState.Present || dependingFeature.RequestState == RequestState.Cache) && !dependingFeature.IsVisible) ? dependingFeature.DownloadSize : 0);
                }
                if (WixBAFeatureProperties != null)
                {
                    return size;
                }

                if (string.IsNullOrEmpty(FeatureNodeFromLayout.ReferenceId))
                {
                    return size;
                }
                return size + WixBAPackageProperties.DownloadSize;
            }
        }

        /// <summary>
        /// A download is needed only for an install, layout or modify of a package node, from a
        /// non-layout image, when the package is not present, not compressed, and requested Present
        /// or Cache.
        /// </summary>
        public bool IsDownloadRequired
        {
            get
            {
                var requiredLaunchActions = new [] { LaunchAction.Install, LaunchAction.Layout, LaunchAction.Modify };
                if (!requiredLaunchActions.Contains(_parentSetupViewModel.PlannedAction))
                {
                    return false;
                }

                if (WixBAPackageProperties == null)
                {
                    return false;
                }

                if (SetupModel.LayoutSettings.CurrentImageIsLayout)
                {
                    return false;
                }
                
                if (FeatureNodeMachineState != null && FeatureNodeMachineState.Present)
                {
                    return false;
                }

                if (WixBAPackageProperties.Compressed.StartsWith("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                if (RequestState != RequestState.Present && RequestState != RequestState.Cache)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Resolves the package's log path variable through the model. MSI feature nodes have no
        /// log.
        /// </summary>
        public string LogFilePath 
        {
            get
            {
                if (WixBAPackageProperties == null)
                {
                    return String.Empty;
                }

                return SetupModel.SafeStringVariable(WixBAPackageProperties.LogPathVariable);
            }
        }

        /// <summary>
        /// Keeps only the file name, so "logs\pkg.log" becomes "pkg.zip".
        /// </summary>
        public string ZipLogFilePath
        {
            get
            {
                var logFilePath = LogFilePath;
                if (string.IsNullOrEmpty(logFilePath))
                {
                    return string.Empty;
                }
                return Path.GetFileNameWithoutExtension(logFilePath) + ".zip";
            }
        }

        public BootstrapperApplicationDataWixPackageProperties WixBAPackageProperties { get; private set; }
        public BootstrapperApplicationDataWixPackageFeatureInfo WixBAFeatureProperties { get; private set; }
        public FeatureNodeLayout FeatureNodeFromLayout { get; private set; }

        private FeatureNodeStatus _featureNodeMachineState;

        /// <summary>
        /// The layout node's id serves as the key for bootstrapper data matching, localization and
        /// the AddLocal lookup.
        /// </summary>
        public String Id
        {
            get
            {
                return FeatureNodeFromLayout.Id;
            }
        }

        /// <summary>
        /// Raised by the IsChecked, IsVisible and IsRepair setters. Handlers run before the
        /// requested state is created or synced, so they see its previous presence.
        /// </summary>
        protected virtual void OnFeatureStateChanged(EventArgs e)
        {
            if (FeatureStateChanged != null) FeatureStateChanged(this, e);

            if (FeatureNodeMachineState != null && FeatureNodeRequestedState == null)
            {
                FeatureNodeRequestedState = new FeatureNodeStatus(FeatureNodeMachineState);
            }

            if (FeatureNodeRequestedState != null)
            {
                FeatureNodeRequestedState.Present = IsChecked;
            }
        }

        protected virtual void OnFeatureInstallStateChanged(EventArgs e)
        {
            if (InstallStateChanged != null) InstallStateChanged(this, e);
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// No equality guard, so every set re-raises notifications and re-syncs the requested
        /// state. Checking walks up the chain, stopping at the first checked ancestor. Unchecking
        /// clears every descendant.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
                OnFeatureStateChanged(EventArgs.Empty);

                if (_isChecked)
                {
                    if (_parentFeature != null && !_parentFeature.IsChecked)
                    {
                        _parentFeature.IsChecked = value;
                    }
                }
                else
                {
                    foreach (var subFeature in SubFeatures)
                    {
                        subFeature.IsChecked = value;
                    }
                }
            }
        }

        /// <summary>
        /// Only disabling sets Comments, based on SetupModel.PlannedAction and presence. Modify on
        /// an absent node keeps the previous comment, and enabling never clears it.
        /// </summary>
        public bool IsSelectionEnabled
        {
            get { return _isSelectionEnabled; }
            set
            {
                _isSelectionEnabled = value;
                OnPropertyChanged("IsSelectionEnabled");

                if (!_isSelectionEnabled)
                {
                    if (FeatureNodeMachineState == null)
                    {
                        return;
                    }

                    switch (SetupModel.PlannedAction)
                    {
                        case LaunchAction.Install:
                            if (FeatureNodeMachineState.Present)
                            {
                                if ((PackageRelatedOperation == RelatedOperation.MajorUpgrade) || (PackageRelatedOperation == RelatedOperation.MinorUpdate))
                                {
                                    Comments = Resources.InstallingUpgrade_Comment; 
                                }
                                else
                                {
                                    Comments = Resources.AlreadyInstalled_Comment;
                                }
                            }
                            else
                            {
                                Comments = Resources.RequiredFeature_Comment; 
                            }
                            break;
                        case LaunchAction.Modify:
                            if (FeatureNodeMachineState.Present)
                            {
                                Comments = Resources.AlreadyInstalled_Comment; 
                            }
                            break;
                        default:
                            Comments = null;
                            break;
                    }
                }
            }
        }

        public bool IsRepairEnabled
        {
            get { return _isRepairEnabled; }
            set
            {
                _isRepairEnabled = value;
                OnPropertyChanged("IsRepairEnabled");
            }
        }

        public string VisibilityOnInstallStatus
        {
            get { return _visibilityOnInstallStatus; }
            set
            {
                _visibilityOnInstallStatus = value;
                OnPropertyChanged("VisibilityOnInstallStatus");
            }
        }

        public bool IsRepair
        {
            get { return _isRepair; }
            set
            {
                _isRepair = value;
                OnPropertyChanged("IsRepair");
                OnFeatureStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Also false whenever Name is empty, regardless of the stored flag.
        /// </summary>
        public bool IsVisible
        {
            get
            { 
                return _isVisible && Name.Length > 0;
            }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
                OnFeatureStateChanged(EventArgs.Empty);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Maps planned action, machine and requested presence and related operation to the
        /// engine's request. Example: install of a present node with a major upgrade returns
        /// Present if checked, otherwise None. All action cases except the default dereference the
        /// state objects, so they must exist.
        /// </summary>
        public RequestState RequestState
        {
            get
            {
                switch (SetupModel.PlannedAction)
                {
                    case LaunchAction.Install:
                        if (FeatureNodeMachineState.Present)
                        {
                            if (PackageRelatedOperation == RelatedOperation.Downgrade)
                            {
                                return RequestState.None;
                            }
                            if (PackageRelatedOperation == RelatedOperation.None)
                            {
                                return RequestState.Present;
                            }
                        }
                        if (FeatureNodeRequestedState.Present)
                        {
                            return RequestState.Present;
                        }
                        if ((PackageRelatedOperation == RelatedOperation.MajorUpgrade) || (PackageRelatedOperation == RelatedOperation.MinorUpdate))
                        {
                            return RequestState.None;
                        }
                        else
                        {
                            return RequestState.Absent;
                        }
                    case LaunchAction.Layout:
                        if (FeatureNodeRequestedState.Present)
                        {
                            return RequestState.Cache;
                        }
                        return RequestState.Absent;

                    case LaunchAction.Repair:
                        if (FeatureNodeMachineState.Present && IsRepair && IsRepairEnabled)
                        {
                            return RequestState.Repair;
                        }
                        return RequestState.None;

                    case LaunchAction.Modify:
                        if (PackageRelatedOperation == RelatedOperation.Downgrade)
                        {
                            return RequestState.None;
                        }
                        // Modify requests nothing when the selection already matches what is
                        // installed.
                        if (FeatureNodeRequestedState.Present == FeatureNodeMachineState.Present)
                        {
                            return RequestState.None;
                        }
                        if (FeatureNodeRequestedState.Present)
                        {
                            if (!FeatureNodeMachineState.Present || (PackageRelatedOperation == RelatedOperation.MinorUpdate) || (PackageRelatedOperation == RelatedOperation.MajorUpgrade))
                            {
                                return RequestState.Present;
                            }
                        }
                        if (!FeatureNodeRequestedState.Present && FeatureNodeMachineState.Present)
                        {
                            return RequestState.Absent;
                        }
                        return RequestState.None;
                    case LaunchAction.Uninstall:
                        if (FeatureNodeMachineState.Present)
                        {
                            return RequestState.Absent;
                        }
                        return RequestState.None;
                    default:
                        return RequestState.None;
                }
            }
        }

        public FeatureNodeStatus FeatureNodeRequestedState
        {
            get { return _featureNodeRequestedState; }
            // Only this class creates the requested state, by copying the machine state.
            private set { _featureNodeRequestedState = value; }
        }

        public FeatureNodeStatus FeatureNodeMachineState
        {
            get { return _featureNodeMachineState; }
            // Setting it raises no notification, and selection rules pick it up only on the next
            // planned action change.
            set
            {
                _featureNodeMachineState = value;
            }
        }

        /// <summary>
        /// Local when the requested state is present, otherwise Absent. The requested state must
        /// already exist.
        /// </summary>
        public FeatureState FeatureState
        {
            get
            {
                if (FeatureNodeRequestedState.Present)
                {
                    return FeatureState.Local;
                }
                return FeatureState.Absent;
            }
        }

        /// <summary>
        /// MSI feature nodes count as compressed since they have no package data of their own.
        /// </summary>
        public bool Compressed
        {
            get
            {
                if (WixBAPackageProperties == null)
                {
                    return true;
                }

                if (WixBAPackageProperties.Compressed.StartsWith("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
