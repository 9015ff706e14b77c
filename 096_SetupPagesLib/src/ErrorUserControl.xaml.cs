/*
 * Shows the error page when installation fails and offers links to the log, a requirement page and
 * a zipped log bundle. A dependency property is bound to the DataContext's InstallState, and the
 * binding is rebuilt whenever the DataContext changes. The change callback checks the view model.
 * On ApplyCompleteWithError it disables cancel, points the report link at the log file and
 * switches to the error page. It then shows or hides the KB requirement text depending on the
 * model's Result. The click handlers open those links, or open Explorer with the zip file
 * selected.
 */
using System;
using System.Windows;
using System.Diagnostics;
using WixInstallBA;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Controls;
using System.IO;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for ErrorUserControl.xaml
    /// </summary>
    public partial class ErrorUserControl : UserControlBase
    {
        /// <summary>
        /// Registered under the name "InstallState"; IsErrorOccuredCallBack runs each time the
        /// bound value changes.
        /// </summary>
        public static readonly DependencyProperty ErrorUserControlProperty = DependencyProperty.Register("InstallState", typeof(InstallState), typeof(ErrorUserControl), new PropertyMetadata(default(InstallState), new PropertyChangedCallback(IsErrorOccuredCallBack)));
        
        public ErrorUserControl()
        {
            InitializeComponent();
        }

        // Event Handlers
        void ErrorPage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The binding uses the current DataContext as an explicit Source, so it must be
            // rebuilt on every DataContext change to follow the new object.
            var myBinding = new System.Windows.Data.Binding
            {
                Path = new PropertyPath("InstallState"),
                Source = this.DataContext
            };

            this.SetBinding(ErrorUserControlProperty, myBinding);
        }

        static void IsErrorOccuredCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ErrorUserControl Ob = d as ErrorUserControl;
            // Returns early when the callback fires before the setup view exists or on a different
            // control type.
            if (Ob == null || WixInstallBA.WixInstallBA.SetupView == null) return;

            SetupViewModel viewModel = Ob.DataContext as SetupViewModel;
            if (viewModel == null) return;

            if (viewModel.InstallState == InstallState.ApplyCompleteWithError)
            {
                viewModel.IsCancelEnabled = false;
                
                // The log file path becomes the target of the error report link.
                Ob.HyperLinkErrorReport.NavigateUri = new Uri(WixInstallBA.WixInstallBA.SetupModel.LogFilePath);
                // Switches to this control's ErrorPage as a modal page.
                WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(null, null, Ob.ErrorPage, false);
            }
            
            // Result is logged on every InstallState change, not just on the error path.
            WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, string.Format("ErrorPage Code: {0}",WixInstallBA.WixInstallBA.SetupModel.Result));
            // When Result is -2, the requirement link is set and its text block is shown;
            // otherwise that block is collapsed.
            if (WixInstallBA.WixInstallBA.SetupModel.Result == -2)
            {
                Ob.KbReqUrl.NavigateUri = new Uri(WixInstallBA.WixInstallBA.SetupModel.KbRequirementUrl);
                Ob.KbTblock.Visibility = Visibility.Visible;
                Ob.ErrorMessageTextBlock.TextAlignment = TextAlignment.Left;
                Ob.UpdateLayout();
            }
            else 
            {
                Ob.KbTblock.Visibility = Visibility.Collapsed;
                Ob.ErrorMessageTextBlock.TextAlignment = TextAlignment.Left;
                Ob.UpdateLayout();
            }
        }

        private void HyperLinkErrorReport_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when the link has no target.
            if (string.IsNullOrEmpty(HyperLinkErrorReport.NavigateUri.ToString()))
                return;

            // The link target is passed to Process.Start as is, so it opens in whatever program
            // the system uses for it.
            Process.Start(HyperLinkErrorReport.NavigateUri.ToString());
        }

        private void KbReqUrl_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(KbReqUrl.NavigateUri.ToString()))
                return;

            Process.Start(KbReqUrl.NavigateUri.ToString());
        }

        private void HyperLinkZipAllLogFiles_Click(object sender, RoutedEventArgs e)
        {
            SetupViewModel DataContextViewModel = DataContext as SetupViewModel;
            if (DataContextViewModel == null) return;

            // When the zip file does not exist, nothing happens.
            if (File.Exists(DataContextViewModel.ZipPathAllLogFiles))
            {
                // The /Select switch makes Explorer open the containing folder with the zip file
                // highlighted.
                string selectFilePath = "/Select, " + DataContextViewModel.ZipPathAllLogFiles;
                ProcessStartInfo Info = new ProcessStartInfo("Explorer.exe", selectFilePath);
                Process.Start(Info);
            }
        }
    }
}
