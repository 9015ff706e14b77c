/*
 * Backs the install-directory page, exposing for data binding the install and configuration
 * folders, the desktop shortcut and launch choices, a warning message, custom organization summary
 * lines, and help and apply commands. Most values are read from and written to SetupModel string
 * variables rather than fields, and getters expand embedded variables on each read. The
 * constructor subscribes to BundlePropertyChanged and then seeds InstallDirectory from the
 * installer options cache. Later bundle changes are routed by name into the matching setter, which
 * validates paths, stores the value and raises change notification. Boolean choices are stored as
 * "1" for true and an empty string for false.
 */
namespace SetupPagesLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using WixInstallBA;

    public class InstallDirectorySettings : SetupNotifyPropertyChanged
    {
        public InstallDirectorySettings()
        {
            WixInstallBA.SetupModel.BundlePropertyChanged += this.BundlePropertyChanged;
            // A cached value replaces the bundle's InstallDirectory only when it is non-empty. Any
            // exception from the lookup or the write is logged at Standard level and construction
            // carries on, leaving the existing value in place.
            try
            {
                string corporateInstallDir = WixInstallBA.SetupModel.GetValueFromInstallerOptionsCache("InstallDirectory");
                if (!string.IsNullOrEmpty(corporateInstallDir))
                    WixInstallBA.SetupModel.SetStringVariable("InstallDirectory", corporateInstallDir);
            }
            catch (Exception e)
                {
               WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Standard, $"Failed to retrieve InstallDirectory from InstallerOptionsCache with Exception={e.Message}");
               }
            }

        /// <summary>
        /// Visible only when the bundle defines an IsDesktopShortcutAvailable variable, whatever
        /// its value; Hidden still reserves the control's layout space.
        /// </summary>
        public Visibility IsDesktopShortcutAvailable =>
            WixInstallBA.SetupModel.IsWixVariableExists("IsDesktopShortcutAvailable")
                ? Visibility.Visible
                : Visibility.Hidden;

        /// <summary>
        /// Routes bundle variable changes by name. Paths are expanded and passed through the
        /// validating setters, and the shortcut and launch flags become true for any non-empty
        /// value. Organization and workspace changes rebuild both summary lines from the stored
        /// variables rather than from propertyValue, and all other names are ignored.
        /// </summary>
        void BundlePropertyChanged(object sender, string propertyName, string propertyValue)
        {
            switch (propertyName)
            {
                case "InstallDirectory":
                    this.InstallProgramFilesDirectory = WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
                case "ConfigurationDirectory":
                    this.InstallConfigurationDirectory = WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
                case "InstallDesktopShortcut":
                    this.InstallDesktopShortcut = propertyValue.Length > 0;
                    break;
                case "IsInstallDirectoryConfigurable":
                    // An empty value counts as configurable, so a bundle that leaves the variable
                    // blank keeps the directory editable; otherwise YesNoToBool decides.
                    this.IsInstallDirectoryConfigurable = string.IsNullOrEmpty(propertyValue) || global::WixInstallBA.LayoutUtil.StrValueInterpreter.YesNoToBool(propertyValue);
                    break;
                case "LaunchInstalledApplication":
                    this.LaunchInstalledApplication = propertyValue.Length > 0;
                    break;
                case "BeWarningMessage":
                    this.BeWarningMessage = propertyValue;
                    break;
                case "OrganizationDirectory":
                case "WorkSpacesDirectory":
                    this.SetCustomOrganizationLines();
                    break;
                default:
                    break;
            }
        }

        private RelayCommand _launchHelpCommand;
        private string _invalidInstallProgramFilesDirectoryText;
        private string _installConfigurationDirectoryText;
        /// <summary>
        /// These backing fields for the two summary lines and their tooltips start empty, so
        /// nothing is shown until SetCustomOrganizationLines fills them.
        /// </summary>
        private string _customWorkSpaceFirstLine = string.Empty;
        private string _customOrganizationFirstLineToolTip = string.Empty;
        private string _customOrganizationSecondLineToolTip = string.Empty;
        private string _customWorkSpaceSecondLine = string.Empty;
        private string _beWarningMessage = string.Empty;
        /// <summary>
        /// Starts true so the directory stays editable until the bundle reports otherwise.
        /// </summary>
        private bool _isInstallDirectoryConfigurable = true;

        public RelayCommand LaunchHelpCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command; the
                // command parameter is ignored.
                if (this._launchHelpCommand == null)
                {
                    this._launchHelpCommand = new RelayCommand((param) =>
                    {
                        BaHelpDocument.Launch();
                    });
                }
                return this._launchHelpCommand;
            }
        }

        public bool IsHelpDocumentAvailable => BaHelpDocument.IsHelpDocument();

        public bool IsCustomWorkSpaceAvailable
        {
            get
        {
                // Looked up by name on each read, so the result reflects whether the view
                // currently has a page registered under
                // PpCustomWorkSpaces.CustomWorkspacePageName.
                var customWorkspacePage = WixInstallBA.SetupView.GetPageByName(PpCustomWorkSpaces.CustomWorkspacePageName);

            return customWorkspacePage != null;
        }
        }

        public string InstallProgramFilesDirectory
        {
            get
            {
                return WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.SetupModel.SafeStringVariable("InstallDirectory"));
            }
            // An invalid path only sets the reason text and leaves the InstallDirectory variable
            // untouched. Notification is raised either way, so a binding re-reads the getter and
            // shows the stored directory again, reverting a rejected entry to the last valid
            // folder. A valid path clears the reason and is stored as given.
            set
            {
                string reason = string.Empty;

                if (!WixInstallBA.CheckIfLocalFullPathIsValid(value, ref reason))
                {
                    this.InvalidInstallProgramFilesDirectoryText = reason;
                }
                else
                {
                    this.InvalidInstallProgramFilesDirectoryText = string.Empty;
                    WixInstallBA.SetupModel.SetStringVariable("InstallDirectory", value);
                }
                this.OnPropertyChanged("InstallProgramFilesDirectory");
            }
        }
        public string InvalidInstallProgramFilesDirectoryText
        {
            get => this._invalidInstallProgramFilesDirectoryText;
            set
            {
                this._invalidInstallProgramFilesDirectoryText = value;
                this.OnPropertyChanged("InvalidInstallProgramFilesDirectoryText");
            }
        }
         public string CustomOrganizationFirstLine
        {
            get => this._customWorkSpaceFirstLine;
            set
            {
                this._customWorkSpaceFirstLine = value;
                this.OnPropertyChanged("CustomOrganizationFirstLine");
            }
        }
         public string CustomOrganizationFirstLineToolTip
        {
            get => this._customOrganizationFirstLineToolTip;
            set
            {
                this._customOrganizationFirstLineToolTip = value;
                this.OnPropertyChanged("CustomOrganizationFirstLineToolTip");
            }
        }
         public string CustomOrganizationSecondLineToolTip
        {
            get => this._customOrganizationSecondLineToolTip;
            set
            {
                this._customOrganizationSecondLineToolTip = value;
                this.OnPropertyChanged("CustomOrganizationSecondLineToolTip");
            }
        }

         public string CustomOrganizationSecondLine
        {
            get => this._customWorkSpaceSecondLine;
            set
            {
                this._customWorkSpaceSecondLine = value;
                this.OnPropertyChanged("CustomOrganizationSecondLine");
            }
        }

        /// <summary>
        /// Builds zero to two summary lines from the raw, unexpanded OrganizationDirectory and
        /// WorkSpacesDirectory variables. Each line is a formatted resource message keyed to a
        /// matching formatted tooltip, and the organization entry is added first. Example: with
        /// only WorkSpacesDirectory set, Count is 1, so the workspaces message fills the first line
        /// and the second line and its tooltip are cleared.
        /// </summary>
        private void SetCustomOrganizationLines()
        {
            var owner = WixInstallBA.SetupModel.SafeStringVariable("OrganizationDirectory");
            var path = WixInstallBA.SetupModel.SafeStringVariable("WorkSpacesDirectory");

            var customConfigLinesDictionary = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(owner))
            {
                customConfigLinesDictionary.Add(string.Format(Properties.Resources.InstallDirectory_CustomOrganizationMsg, owner), string.Format(Properties.Resources.InstallDirectory_CustomOrganizationToolTip, owner));
            }

            if (!string.IsNullOrEmpty(path))
            {
                customConfigLinesDictionary.Add(string.Format(Properties.Resources.InstallDirectory_CustomWorkSpacesMsg, path), string.Format(Properties.Resources.InstallDirectory_CustomWorkSpacesPathToolTip, path));
            }

            switch (customConfigLinesDictionary.Count)
            {
                // Every case assigns all four properties, so stale text from an earlier call is
                // replaced.
                case 0:
                    this.CustomOrganizationFirstLine = string.Empty;
                    this.CustomOrganizationFirstLineToolTip = string.Empty;
                    this.CustomOrganizationSecondLine = string.Empty;
                    this.CustomOrganizationSecondLineToolTip = string.Empty;
                    break;

                case 1:
                    this.CustomOrganizationFirstLine = customConfigLinesDictionary.Keys.First();
                    this.CustomOrganizationFirstLineToolTip = customConfigLinesDictionary.Values.First();
                    this.CustomOrganizationSecondLine = string.Empty;
                    this.CustomOrganizationSecondLineToolTip = string.Empty;
                    break;

                case 2:
                    this.CustomOrganizationFirstLine = customConfigLinesDictionary.Keys.First();
                    this.CustomOrganizationFirstLineToolTip = customConfigLinesDictionary.Values.First();
                    this.CustomOrganizationSecondLine = customConfigLinesDictionary.Keys.Last();
                    this.CustomOrganizationSecondLineToolTip = customConfigLinesDictionary.Values.Last();
                    break;
            }
        }

        public string InstallConfigurationDirectory
        {
            get
            {
                return WixInstallBA.SetupModel.ExpandStringVariables(WixInstallBA.SetupModel.SafeStringVariable("ConfigurationDirectory"));
            }
            // An invalid value raises notification only for the reason text; the directory itself
            // is notified only after a valid value has been stored.
            set
            {
                string reason = string.Empty;
                if (!WixInstallBA.CheckIfLocalFullPathIsValid(value, ref reason))
                {
                    this.InvalidInstallConfigurationDirectoryText = reason;
                }
                else
                {
                    this.InvalidInstallConfigurationDirectoryText = string.Empty;
                    WixInstallBA.SetupModel.SetStringVariable("ConfigurationDirectory", value);
                    OnPropertyChanged("InstallConfigurationDirectory");
                }
            }
        }
        public string InvalidInstallConfigurationDirectoryText
        {
            get => this._installConfigurationDirectoryText;
            set
            {
                this._installConfigurationDirectoryText = value;
                this.OnPropertyChanged("InvalidInstallConfigurationDirectoryText");
            }
        }
        public string BeWarningMessage
        {
            get => this._beWarningMessage;
            // Also notifies IsBeWarningMessageBoxAvailable, whose visibility comes from the
            // BeWarningMessage bundle variable, not from this field.
            set
            {
                this._beWarningMessage = value;
                this.OnPropertyChanged("BeWarningMessage");
                this.OnPropertyChanged("IsBeWarningMessageBoxAvailable");
            }
        }
        public Visibility IsBeWarningMessageBoxAvailable =>
            !string.IsNullOrEmpty((WixInstallBA.SetupModel.SafeStringVariable("BeWarningMessage")))
                ? Visibility.Visible
                : Visibility.Hidden;

        /// <summary>
        /// Reads and writes the bundle variable directly: any non-empty value reads as true, and
        /// writing stores "1" or an empty string.
        /// </summary>
        public bool InstallDesktopShortcut
        {
            get => !string.IsNullOrEmpty(WixInstallBA.SetupModel.SafeStringVariable("InstallDesktopShortcut"));
            set
            {
                WixInstallBA.SetupModel.SetStringVariable("InstallDesktopShortcut", value ? "1" : string.Empty);
                this.OnPropertyChanged("InstallDesktopShortcut");
            }
        }
        public bool IsInstallDirectoryConfigurable
        {
            get => this._isInstallDirectoryConfigurable;
            set
            {
                this._isInstallDirectoryConfigurable = value;
                this.OnPropertyChanged("IsInstallDirectoryConfigurable");
            }
        }
        public bool LaunchInstalledApplication
        {
            get => !string.IsNullOrEmpty(WixInstallBA.SetupModel.SafeStringVariable("LaunchInstalledApplication"));
            set
            {
                WixInstallBA.SetupModel.SetStringVariable("LaunchInstalledApplication", value ? "1" : string.Empty);
                this.OnPropertyChanged("LaunchInstalledApplication");
            }
        }
        /// <summary>
        /// True only when the bundle was launched with the Layout action.
        /// </summary>
        public bool IsLayoutControlsVisible => WixInstallBA.SetupModel.Command.Action == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Layout;
        /// <summary>
        /// False whenever DisableFeatureConfigButton holds any non-empty value, whatever that value
        /// is.
        /// </summary>
        public bool IsConfigureButtonVisible => (!string.IsNullOrEmpty(WixInstallBA.SetupModel.SafeStringVariable("DisableFeatureConfigButton"))) ? false : true;
        /// <summary>
        /// Forwards the shared apply command from SetupViewModel instead of creating its own.
        /// </summary>
        public RelayCommand ApplyCommand => WixInstallBA.SetupViewModel.ApplyCommand;
    }
}
