using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.Properties;
using Bentley.Licensing.LicenseTool.Utils;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    /// <summary>
    /// Interface for the business logic that drives the about control
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by all instances; only the catch blocks of the two show handlers write to it.
        /// </summary>
        private static ILog s_logger = LogManager.GetLogger<AboutViewModel>();


        private string m_productVersion;
        private string _copyright;
        public string ProductVersion
        {
            set
            {
                m_productVersion = value;
                RaisePropertyChanged(() => ProductVersion);
            }
            get
            {
                return m_productVersion;
            }
        }

        public string Copyright
        {
            get { return _copyright; }
            set
            {
                if (_copyright != value)
                {
                    _copyright = value;
                    RaisePropertyChanged(() => Copyright);
                }
            }
        }

        public AboutViewModel()
        {
            // The year is read once here, so an open panel keeps the year it was created in.
            Copyright = String.Format(Resources.About_copyright, DateTime.Now.Year);
            ProductVersion = String.Format(Resources.About_version, GetApplicationVersion());
            InitCommands();
        }

        private void InitCommands()
        {
            // The command parameter is the view's own UserControl, which is forwarded as the
            // message content so the receiver knows which window to close.
            CommandClose = new RelayCommand<UserControl>(OnClose);
            CommandShowEula = new RelayCommand(OnShowEula);
            CommandShowTos = new RelayCommand(OnShowTos);
        }
        public ICommand CommandClose { get; private set; }
        public RelayCommand CommandShowEula { get; private set; }
        public RelayCommand CommandShowTos { get; private set; }
        
        private void OnClose(UserControl control)
        {
            var closeMessage = new CloseWindowMessage { Content = control };
            MessengerInstance.Send(closeMessage);
        }

        private void OnShowEula()
        {
            try
            {
                // The suffix is a culture string, so "de-DE" yields a URL ending in
                // /eula_de-DE.pdf under the Connect EULA base.
                Func<string, string>
                    getEula = eulaExt => $"{URLManager.GetConnectEulaUrl()}/eula_{eulaExt}.pdf";
                using (new ServiceClientAPI())
                {
                    // Lookup order is the full culture name, then the two-letter language such as
                    // "de", then the location from GetEULAFileLocation, which is opened without an
                    // existence check.
                    var eulaUrl = getEula(CultureInfo.CurrentUICulture.Name); //For locl
                    if (!CommonResources.RemoteFileExists(eulaUrl))
                    {
                        eulaUrl = getEula(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName); // for loc
                        if (!CommonResources.RemoteFileExists(eulaUrl))
                        {
                            eulaUrl = CommonResources.GetEULAFileLocation(); // for en
                        }
                    }
                    // Passing a URL to Process.Start lets the shell open it with the default
                    // handler.
                    Process.Start(eulaUrl);
                }
            }
            catch (Exception ex)
            {
                // Failures from the remote existence checks land here too, not only failures to
                // launch.
                s_logger.Error("Couldn't view EULA:\n" + ex);
                System.Windows.Forms.MessageBox.Show(Resources.ViewEulaError, Resources.ViewEulaError_Title,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void OnShowTos()
        {
            try
            {
                var url = URLManager.GetTermsOfServiceUrl();
                using (var api = new ServiceClientAPI())
                {
                    var tosUrl = api.GetA2PUrl(URLManager.GetTermsOfServiceRP(), url);
                    // A null result from GetA2PUrl means no usable link, so the user gets a
                    // warning and nothing is launched.
                    if (tosUrl == null)
                    {
                        System.Windows.Forms.MessageBox.Show(Resources.Message_LinkAccess,
                            Resources.Message_LinkAccessTitle,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;

                    }
                    Process.Start(tosUrl);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Couldn't view TOS:\n" + ex);
                System.Windows.Forms.MessageBox.Show(Resources.ViewTosError, 
                                                     Resources.ViewTosError_Title, 
                                                     System.Windows.Forms.MessageBoxButtons.OK, 
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        private static string GetApplicationVersion()
        {
            // CodeBase is a file URI; LocalPath converts it to a path that FileVersionInfo
            // accepts.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            // This uses the file version rather than the assembly version, giving four parts such
            // as 10.1.0.25.
            return $"{fileVersionInfo.FileMajorPart}.{fileVersionInfo.FileMinorPart}.{fileVersionInfo.FileBuildPart}.{fileVersionInfo.FilePrivatePart}";
        }
    }
}
