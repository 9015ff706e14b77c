/*
 * Shows the proxy credentials page as a modal when the resolver reports that proxy authentication
 * is needed. The constructor makes a ProxyAuthenticationNeeded its DataContext and binds that
 * object's flag to a dependency property. The property's change callback waits for the progress
 * page and then opens the modal. The retry button tests the entered credentials, and on a working
 * connection it sets the shared AutoResetEvent and closes the modal.
 */
namespace SetupPagesLib
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System;
    using System.Net;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;
    using WixInstallBA;
    // The resolver of download sources under the name the pages give it.
    using ResolveExternalPayload = WixInstallBA.ResolveSource_PreReqService;

    /// <summary>
    /// Interaction logic for ProxySettingsUserControl.xaml.
    /// </summary>
    public partial class ProxySettingsUserControl : UserControlBase
    {
        /// <summary>
        /// Typed as object with a null default; the callback never reads the new value, so each
        /// change of the bound flag leads to the display attempt.
        /// </summary>
        public static readonly DependencyProperty ProxySettingsNeededProperty = DependencyProperty.Register(
            "IsProxyAuthenticationNeededProperty",
            typeof(object),
            typeof(ProxySettingsUserControl),
            new PropertyMetadata(null, IsProxyAuthenticationNeededChangedCallBack));

        public ProxySettingsUserControl()
        {
            this.InitializeComponent();
            DataContext = new ProxyAuthenticationNeeded();
            var myPropertyPath = new PropertyPath("IsProxyAuthenticationNeeded");
            // Source is the instance just created, so the binding keeps following that object even
            // if DataContext is later replaced.
            var binding = new Binding { Path = myPropertyPath, Source = DataContext };
            SetBinding(ProxySettingsNeededProperty, binding);
        }

        public object IsProxyAuthenticationNeededProperty
        {
            get
            {
                return GetValue(ProxySettingsNeededProperty);
            }

            set
            {
                SetValue(ProxySettingsNeededProperty, value);
            }
        }

        /// <summary>
        /// Skips when the page is already visible, so a repeated failure does not request the modal
        /// again.
        /// </summary>
        private void ResolveSourceFailed(object sender, EventArgs e)
        {
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "ProxySettingsPage::ResolveSourceFailed Failed to resolve source");
            if (ProxySettingsPage.Visibility == Visibility.Visible)
            {
                // already visble
                return;
            }

            WixInstallBA.SetupView.ButtonClick_PageChange_Modal(null, null, this.ProxySettingsPage, false);
        }

        /// <summary>
        /// Any exception from the connection attempt clears the password and shows the retry
        /// message. A call that returns with IsInternet false leaves the page unchanged. On
        /// success, one waiting thread is released before the modal closes.
        /// </summary>
        private void ButtonClick_RetryConnection(object sender, RoutedEventArgs e)
        {
            try
            {
                ResolveExternalPayload.Instance.TryBuddiConnection(new NetworkCredential(ProxyUserName.Text, ProxyPassword.Password));
                if (ResolveExternalPayload.Instance.IsInternet)
                {
                    ProxyAuthenticationNeeded.Are.Set();
                    WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(sender, e, ProxySettingsPage, true);
                }
            }
            catch
            {
                ProxyPassword.Password = string.Empty;
                ProxyCredentialsRetryMessage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Always ok to check, compare if it is actually current or not in the CurrentPage.Name property. UserControl name changes for LTSC
        /// </summary>
        private static void CheckAndWaitForProgressPageAsLastPage()
        {
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Wait for CheckAndWaitForProgressPageAsLastPage");
            // Counts loop passes, not elapsed time: each pass pumps the dispatcher and sleeps 1
            // ms, so the loop gives up when count reaches 5001.
            uint maxWaitTimeInMilliseconds = 5000;
            uint count = 0;
            while (true)
            {
                count++;
                if (WixInstallBA.SetupView.ProgressPage == null)
                {
                    // A missing progress or current page ends the wait at once, without the
                    // completion log.
                    return;
                }

                if (WixInstallBA.SetupView.CurrentPage == null)
                {
                    return;
                }

                if (WixInstallBA.SetupView.CurrentPage.Name == WixInstallBA.SetupView.ProgressPage.Name)
                {
                    break;
                }

                if (count > maxWaitTimeInMilliseconds)
                {
                    break;
                }

                // Runs an empty action at Background priority on this thread's dispatcher, so
                // queued work of higher priority, such as a pending page change, is processed
                // before the next check.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                Thread.Sleep(1);
            }

            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Wait Completed for CheckAndWaitForProgressPageAsLastPage");
        }

        private static void IsProxyAuthenticationNeededChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var setupPageLibProxySettings = d as ProxySettingsUserControl;
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Display Page=ProxySettingsPage");
            if ((WixInstallBA.SetupView != null) && (setupPageLibProxySettings != null))
            {
                // The modal opens only once the current page is the progress page or the wait has
                // run out.
                CheckAndWaitForProgressPageAsLastPage();
                WixInstallBA.SetupView.ButtonClick_PageChange_Modal(null, null, setupPageLibProxySettings.ProxySettingsPage, false);
                WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Display called Page=ProxySettingsPage");
            }
            else
            {
                WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Cannot Display Page=ProxySettingsPage");
            }
        }
    }
}
