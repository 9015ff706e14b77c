/*
 * Backs the About view with the version, the process bitness, an application image and, for a
 * logged-in user, a list of label and value rows about that user. The constructor fills these
 * once, in order: text, then image, then user rows only if login succeeded, and last it sets both
 * visibility values. Two commands open the EULA file and a wrapped terms-of-service link, and each
 * reports failure in a message box instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Bentley.Connect.Client.Helpers;
using Bentley.Discovery.Buddi.Client;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        #region Commands
        /// <summary>
        /// Each read of the property creates a new DelegateCommand around the same handler.
        /// </summary>
        public ICommand ViewEULACommand
        {
            get
            {
                return new DelegateCommand(OnViewEULA);
            }
        }

        public ICommand ViewTermsOfServiceCommand
        {
            get
            {
                return new DelegateCommand(OnViewTermsOfService);
            }
        }
        #endregion

        #region Properties

        private ObservableCollectionEx<Pair> m_userContents = null;
        /// <summary>
        /// Created on first read; assigning null makes the next read create a fresh empty
        /// collection.
        /// </summary>
        public ObservableCollectionEx<Pair> UserContents
        {
            get
            {
                if (null == m_userContents)
                    m_userContents = new ObservableCollectionEx<Pair>();
                return m_userContents;
            }
            set { m_userContents = value; }
        }

        public string VersionNumber { get; private set; }
        public string Architecture { get; private set; }
        public ImageSource AppImageSource { get; private set; }
        public Visibility UserTabVisibility { get; private set; }
        public Visibility TabHeaderVisibility { get; private set; }
        #endregion

        #region Constructor
        public AboutViewModel()
        {
            InitializeText();
            LoadApplicationImage();

            if (Manager.GetManager().UserLoginSucceeded)
                LoadUserContents();

            // Set after the user rows are loaded and regardless of login, so these two values are
            // always Hidden and Collapsed.
            this.UserTabVisibility = Visibility.Hidden;
            this.TabHeaderVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Methods
        /// <summary>
        /// If the bitmap cannot be loaded, the error is logged with all nested exceptions and
        /// AppImageSource stays null.
        /// </summary>
        private void LoadApplicationImage()
        {
            try
            {
                AppImageSource = Utils.GetApplicationBitmapSource(Utils.AppIcon._24x24_32bit);
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("Error loading app image - {0}", ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        private void InitializeText()
        {
            VersionNumber = Utils.GetApplicationVersion();
            // The format string receives "64" when Utils.RunningAs64Bit reports a 64-bit process
            // and "32" otherwise.
            Architecture = string.Format(Resources.About_Architecture_Bit, (Utils.RunningAs64Bit() ? "64" : "32"));
        }

        /// <summary>
        /// Adds the fixed single-valued rows first, in the order below, and shows any null value as
        /// an empty string; the null-conditional on UserInfo also covers a missing UserInfo object.
        /// </summary>
        private void LoadUserContents()
        {        
            this.UserContents.Add(new Pair(Resources.About_Info_UserBPID, Manager.GetManager().UserManager.UserInfo?.UserBPID ?? string.Empty));
            this.UserContents.Add(new Pair(Resources.About_Info_UserId, Manager.GetManager().UserManager.UserId ?? string.Empty));   
            this.UserContents.Add(new Pair(Resources.About_Info_UserName, Manager.GetManager().UserManager.FullName ?? string.Empty));      
            this.UserContents.Add(new Pair(Resources.About_Info_Email, Manager.GetManager().UserManager.Email ?? string.Empty));
            this.UserContents.Add(new Pair(Resources.About_Info_UserName, Manager.GetManager().UserManager.UserName ?? string.Empty));           
            this.UserContents.Add(new Pair(Resources.About_Info_Country, Manager.GetManager().UserManager.Country ?? string.Empty));
            this.UserContents.Add(new Pair(Resources.About_Info_Language, Manager.GetManager().UserManager.Language ?? string.Empty));
            this.UserContents.Add(new Pair(Resources.About_Info_UltimateSite, Manager.GetManager().UserManager.UltimateSite ?? string.Empty));
            // Each multi-valued list adds one row per entry under the same label, so two roles
            // give two Role rows; a null list is skipped and an empty one adds nothing.
            if (null != Manager.GetManager().UserManager.Sites)
            {
                foreach (string site in Manager.GetManager().UserManager.Sites)
                {
                    this.UserContents.Add(new Pair(Resources.About_Info_Site, site));
                }
            }
            if (null != Manager.GetManager().UserManager.Roles)
            {
                foreach (string role in Manager.GetManager().UserManager.Roles)
                {
                    this.UserContents.Add(new Pair(Resources.About_Info_Role, role));
                }
            }
            if (null != Manager.GetManager().UserManager.Entitlements)
            {
                foreach (string entitlement in Manager.GetManager().UserManager.Entitlements)
                    this.UserContents.Add(new Pair(Resources.About_Info_Entitlement, entitlement));
            }
        }

        public void OnViewEULA(object parameter)
        {
            try
            {
                // The bare catch turns any failure to open the EULA location, such as a missing
                // file, into an error box.
                System.Diagnostics.Process.Start(Utils.GetEULAFileLocation());                
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Resources.ViewEulaError, Resources.ViewEulaError_Title,
                                          System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void OnViewTermsOfService(object parameter)
        {
            string url = URLManager.GetTermsOfServiceUrl();

            // A null result from the wrapping call means the link cannot be opened, so a warning
            // is shown instead of starting a process.
            string redirectUrl = Manager.GetManager().UserManager.GetBentleyWrappedUrl(url);

            if (null == redirectUrl)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle,
                                          System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                System.Diagnostics.Process.Start(redirectUrl);
            }
        }
        #endregion
    }
}
