/*
 * Keeps three custom workspace values in step with bundle variables of the same names, and decides
 * whether the user may edit them. The constructor subscribes to SetupModel's BundlePropertyChanged
 * and PlannedActionChanged events. Each matching bundle change is expanded and stored through a
 * setter that raises change notification, and each planned-action change recomputes
 * IsCustomWorkSpaceEditEnabled. PpCustomWorkSpaces uses the same names to write edits back on save
 * or reload them on cancel.
 */
namespace SetupPagesLib
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using WixInstallBA;

    public class CustomWorkSpacesViewModel : SetupNotifyPropertyChanged
    {
        public CustomWorkSpacesViewModel()
        {
            var setupModel = WixInstallBA.SetupModel;
            setupModel.BundlePropertyChanged += this.BundlePropertyChanged;
            setupModel.PlannedActionChanged += this.PannedActionChanged;
        }

        /// <summary>
        /// Editing is disabled only when the action is Install and the current image is a layout;
        /// every other action, including Install from a non-layout image, re-enables it.
        /// </summary>
        private void PannedActionChanged(object sender, LaunchAction e)
        {
            if (e == LaunchAction.Install && WixInstallBA.SetupModel.LayoutSettings.CurrentImageIsLayout)
            {
                // We dont want to change to the current workspace for an image install. It leads to issues later on.
                this.IsCustomWorkSpaceEditEnabled = false;
            }
            else
            {
                this.IsCustomWorkSpaceEditEnabled = true;
            }
        }

        void BundlePropertyChanged(object sender, string propertyName, string propertyValue)
        {
            // Names other than the three constants are ignored, and each value is
            // variable-expanded before it is stored, so the properties hold expanded text.
            switch (propertyName)
            {
                case OrganizationPropertyName:
                    this.OrganizationDirectory = WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
                case WorkspacesPropertyName:
                    this.WorkSpacesDirectory = WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
                case WorkspacelabelPropertyName:
                    this.WorkSpacesLabel = WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
            }
        }

        private string _organizationDirectory = null;
        private string _workSpacesDirectory = null;
        private string _workspaceLabel = null;
        private bool _isCustomWorkSpaceEditEnabled = true;

        /// <summary>
        /// Each constant is at once a bundle variable name, a switch case label and the
        /// PropertyChanged name of its property, so renaming one changes all three uses.
        /// </summary>
        internal const string OrganizationPropertyName = "OrganizationDirectory";
        internal const string WorkspacesPropertyName = "WorkSpacesDirectory";
        internal const string WorkspacelabelPropertyName = "WorkSpacesLabel";
        public string OrganizationDirectory { get => this._organizationDirectory; set { this._organizationDirectory = value; this.OnPropertyChanged(CustomWorkSpacesViewModel.OrganizationPropertyName); } }
        public string WorkSpacesDirectory { get => this._workSpacesDirectory; set { this._workSpacesDirectory = value; this.OnPropertyChanged(CustomWorkSpacesViewModel.WorkspacesPropertyName); } }
        public string WorkSpacesLabel { get => this._workspaceLabel; set { this._workspaceLabel = value; this.OnPropertyChanged(CustomWorkSpacesViewModel.WorkspacelabelPropertyName); } }
        public bool IsCustomWorkSpaceEditEnabled
        {
            get => this._isCustomWorkSpaceEditEnabled;
            set
            {
                this._isCustomWorkSpaceEditEnabled = value;
                this.OnPropertyChanged("IsCustomWorkSpaceEditEnabled");
            }
        }
    }
}
