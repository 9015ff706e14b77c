/*
 * Code-behind for the custom workspaces modal page. It creates its CustomWorkSpacesViewModel and
 * sets it as DataContext before InitializeComponent, so bindings resolve against it when the XAML
 * loads. Save copies the three edited values into the bundle variables, while Cancel reloads the
 * edits from those variables. Both then return through SetupView's modal back navigation.
 */
namespace SetupPagesLib
{
    using System.Windows;
    using System.Windows.Controls;

    using WixInstallBA;

    /// <summary>
    /// Interaction logic for PpCustomWorkSpacesUserControl.xaml
    /// </summary>
    public partial class PpCustomWorkSpaces : UserControlBase
    {
        private readonly CustomWorkSpacesViewModel _customWorkSpacesViewModel;

        public PpCustomWorkSpaces()
        {
            this._customWorkSpacesViewModel = new CustomWorkSpacesViewModel();
            this.DataContext = this._customWorkSpacesViewModel;
            this.InitializeComponent();
        }

        /// <summary>
        /// InstallDirectorySettings looks the page up by this name to decide whether custom
        /// workspaces are offered.
        /// </summary>
        public static string CustomWorkspacePageName = "PPCustomWorkSpacesPage";

        private void ButtonClick_PageModalChangeBackSave(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupModel.SetStringVariable(CustomWorkSpacesViewModel.OrganizationPropertyName, this._customWorkSpacesViewModel.OrganizationDirectory);
            WixInstallBA.SetupModel.SetStringVariable(CustomWorkSpacesViewModel.WorkspacesPropertyName, this._customWorkSpacesViewModel.WorkSpacesDirectory);
            WixInstallBA.SetupModel.SetStringVariable(CustomWorkSpacesViewModel.WorkspacelabelPropertyName, this._customWorkSpacesViewModel.WorkSpacesLabel);
            WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(this, null, this.PPCustomWorkSpacesPage, false);
        }

        private void ButtonClick_PageModalChangeBackCancel(object sender, RoutedEventArgs e)
        {
            // Cancel restores the raw variable values without expansion, whereas the view model's
            // bundle handler stores expanded text.
            this._customWorkSpacesViewModel.OrganizationDirectory = WixInstallBA.SetupModel.SafeStringVariable(CustomWorkSpacesViewModel.OrganizationPropertyName);
            this._customWorkSpacesViewModel.WorkSpacesDirectory = WixInstallBA.SetupModel.SafeStringVariable(CustomWorkSpacesViewModel.WorkspacesPropertyName);
            this._customWorkSpacesViewModel.WorkSpacesLabel = WixInstallBA.SetupModel.SafeStringVariable(CustomWorkSpacesViewModel.WorkspacelabelPropertyName);
            WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(this, null, this.PPCustomWorkSpacesPage, false);
        }
    }
}
