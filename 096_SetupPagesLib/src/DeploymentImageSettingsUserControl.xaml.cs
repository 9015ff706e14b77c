/*
 * Backs the layout (deployment image) settings page. The radio buttons write the chosen display
 * mode straight into the setup model. LayoutSettingsPageDataContext listens for bundle property
 * changes and copies WixBundleLayoutDirectory into LayoutDirectory. That setter checks the path
 * before it updates the model, and it publishes any rejected part through
 * InvalidDeploymentPathErrorText. The LayoutUIMode command stores its parameter in the
 * BeLayoutDisplay engine variable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WixInstallBA;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for DeploymentImageSettingsUserControl.xaml
    /// </summary>
    public partial class DeploymentImageSettingsUserControl : UserControlBase
    {
        public DeploymentImageSettingsUserControl()
        {
            InitializeComponent();
            this.DataContext = new LayoutSettingsPageDataContext();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Only the button that has just become checked updates the model.
            if (radioButton.IsChecked.Value)
            {
                // The mode is chosen by the control's Name; a button with any other name leaves
                // LayoutUIMode unchanged.
                if (radioButton.Name.Equals("RadioButtonFullUI"))
                    WixInstallBA.WixInstallBA.SetupModel.LayoutUIMode = Display.Full;
                else if (radioButton.Name.Equals("RadioButtonPassiveUI"))
                    WixInstallBA.WixInstallBA.SetupModel.LayoutUIMode = Display.Passive;
                else if (radioButton.Name.Equals("RadioButtonNoUI"))
                    WixInstallBA.WixInstallBA.SetupModel.LayoutUIMode = Display.None;
            }
        }
    }

    public class LayoutSettingsPageDataContext : SetupNotifyPropertyChanged
    {
        public LayoutSettingsPageDataContext()
        {
            // Each new data context adds its own handler to the model's BundlePropertyChanged
            // event.
            WixInstallBA.WixInstallBA.SetupModel.BundlePropertyChanged += new BundlePropertyChanged(BundlePropertyChanged);
        }

        void BundlePropertyChanged(object sender, string propertyName, string propertyValue)
        {
            switch (propertyName)
            {
                case "WixBundleLayoutDirectory":
                    // The expanded value goes through the LayoutDirectory setter, so it is
                    // validated like user input.
                    LayoutDirectory = WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables(propertyValue);
                    break;
                default:
                    break;
            }
        }

        private string _invalidDeploymentPathErrorText;
        public string InvalidDeploymentPathErrorText
        {
            get
            {
                return _invalidDeploymentPathErrorText;
            }
            set
            {
                _invalidDeploymentPathErrorText = value;
                // Raising the change notification lets the bound error text show or clear as soon
                // as validation runs.
                OnPropertyChanged("InvalidDeploymentPathErrorText");
            }
        }

        public string LayoutDirectory
        {
            get
            {
                // The getter reads the engine variable rather than a stored field, so it always
                // shows what the model currently holds.
                return WixInstallBA.WixInstallBA.SetupModel.ExpandStringVariables("[WixBundleLayoutDirectory]");
            }
            set
            {
                string invalidPath = string.Empty;
                // On failure, invalidPath receives the text to show, and the method returns
                // without touching the model or raising LayoutDirectory changed.
                if (!WixInstallBA.WixInstallBA.CheckIfLocalFullPathIsValid(value, ref invalidPath))
                {
                    InvalidDeploymentPathErrorText = invalidPath;
                    return;
                }
                else
                    InvalidDeploymentPathErrorText = string.Empty;

                //Update Layout Directory
                WixInstallBA.WixInstallBA.SetupModel.LayoutDirectory = value;
                // Raised after the model update, so bindings that re-read the getter see the new
                // directory.
                OnPropertyChanged("LayoutDirectory");
            }
        }

        public String ProductTitle
        {
            get
            {
                return WixInstallBA.WixInstallBA.SetupViewModel.ProductTitle;
            }
        }

        private RelayCommand _layoutUIMode;
        public RelayCommand LayoutUIMode
        {
            get
            {
                // Created lazily, once per data context, and reused on later gets.
                if (_layoutUIMode == null)
                    _layoutUIMode = new RelayCommand((param) =>
                    {
                        // The command parameter's string form becomes the BeLayoutDisplay engine
                        // variable.
                        WixInstallBA.WixInstallBA.SetupModel.Engine.StringVariables["BeLayoutDisplay"] = param.ToString();
                    });
                return _layoutUIMode;
            }
        }
    }
}
