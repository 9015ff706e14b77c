/*
 * Fills the control's text block by formatting a resource string with the BundleCoreProductName
 * variable, read through the setup model's SafeStringVariable, once when the control is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using WixInstallBA;
using SetupPagesLib;


namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for UpdateErrorControl.xaml
    /// </summary>
    public partial class UpdateErrorControl : UserControlBase
    {
        public UpdateErrorControl()
        {
            InitializeComponent();
            UpdateErrorTextBlock.Text = string.Format(SetupPagesLib.Properties.Resources.UpdateErrorControl_CantUninstall, WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("BundleCoreProductName"));
        }
        
    }
}
