/*
 * Lets the user edit organization and workspace directories and a workspace label through a bound
 * view model, then leave the modal page either saving or discarding those edits. Save copies the
 * values into same-named setup string variables, and Cancel reloads the view model from them.
 */
using System.Windows;
using System.Windows.Controls;
using WixInstallBA;

namespace SetupPagesLib
{
    public partial class PPCustomWorkSpaces : UserControlBase
    {
        private CustomWorkSpacesViewModel _customWorkSpacesViewModel;

        public PPCustomWorkSpaces ()
        {
            _customWorkSpacesViewModel = new CustomWorkSpacesViewModel ();
            // Setting DataContext before InitializeComponent lets the markup bindings resolve
            // against this view model as they are created.
            base.DataContext = _customWorkSpacesViewModel;
            InitializeComponent();
        }

        private void ButtonClick_PageModalChangeBackSave (object sender, RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupModel.SetStringVariable ("OrganizationDirectory",
                    _customWorkSpacesViewModel.OrganizationDirectory);
            WixInstallBA.WixInstallBA.SetupModel.SetStringVariable ("WorkSpacesDirectory",
                    _customWorkSpacesViewModel.WorkSpacesDirectory);
            WixInstallBA.WixInstallBA.SetupModel.SetStringVariable ("WorkSpacesLabel",
                    _customWorkSpacesViewModel.WorkSpacesLabel);

            // Navigation back happens only after all three variables are written.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack (this, null, PPCustomWorkSpacesPage, false);
        }

        private void ButtonClick_PageModalChangeBackCancel (object sender, RoutedEventArgs e)
        {
            _customWorkSpacesViewModel.OrganizationDirectory = WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable ("OrganizationDirectory");
            _customWorkSpacesViewModel.WorkSpacesDirectory = WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable ("WorkSpacesDirectory");
            // Overwriting the view model here discards unsaved edits, so reopening the page shows
            // the stored values.
            _customWorkSpacesViewModel.WorkSpacesLabel = WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable ("WorkSpacesLabel");
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack (this, null, PPCustomWorkSpacesPage, false);
        }

        /// <summary>
        /// Public and static, so other code can name this page without an instance.
        /// </summary>
        public static string CUSTOM_WORKSPACE_PAGE_NAME = "PPCustomWorkSpacesPage";
    }
}
