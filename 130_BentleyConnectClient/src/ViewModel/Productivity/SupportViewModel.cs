/*
 * Backs the support page. Four commands open product communities, online documentation, support
 * resources and the user's service requests. ShowMyServiceRequest controls whether the
 * service-request entry is offered. That flag comes from the organization setting
 * "ShowMyServiceRequests", read on a background task at construction and again whenever the
 * authenticated navigation service changes to the "Support" page key. Each link command resolves
 * its URL through URLManager and shows a warning box instead of starting a process when the URL is
 * null.
 */
using System;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;
using Bentley.Discovery.Buddi.Client;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    public class SupportViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProductivityControlViewModel));
        private bool _showMyServiceRequest;
        private IAuthenticatedViewNavigation _service;
        private bool m_disposed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="service">Navigation Service</param>
        public SupportViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;
            ((AuthenticatedViewNavigationService)_service).PageChanged += SupportViewModel_PageChanged;
            NavigateToProductCommunities = new RelayCommand(OnOpenProductCommunities);
            NavigateToOnlineDocumentation = new RelayCommand(OnOpenOnlineDocumentation);
            NavigateToSupportResources = new RelayCommand(OnOpenSupportResources);
            NavigateToMyServiceRequests = new RelayCommand(MyServiceRequests);

            // Started off the calling thread; ShowMyServiceRequest stays false until the setting
            // has been read.
            Task.Run(() => LoadMyServiceRequest());
        }

        private void SupportViewModel_PageChanged(object sender, EventArgs e)
        {
            // Other page keys are ignored; a null CurrentPageKey would throw
            // NullReferenceException here.
            if (((AuthenticatedViewNavigationService)_service).CurrentPageKey.Equals("Support"))
            {
                Task.Run(() => LoadMyServiceRequest());
            }
        }

        public RelayCommand NavigateToProductCommunities { get; private set; }
        public RelayCommand NavigateToOnlineDocumentation { get; private set; }
        public RelayCommand NavigateToSupportResources { get; private set; }
        public RelayCommand NavigateToMyServiceRequests { get; private set; }

        /// <summary>
        /// Load showMyServiceRequest.
        /// </summary>
        private async void LoadMyServiceRequest()
        {
           // The method is async void, so the Task.Run callers only start it and cannot await its
           // completion.
           var showMyServiceRequest = await Manager.GetManager().UserManager.GetOrgSettings("ShowMyServiceRequests");
            // A missing setting defaults to showing the entry and logs an error.
            if (showMyServiceRequest == null)
            {
                showMyServiceRequest = "true";
                s_logger.ErrorFormat("PRDSS api not found");
            }
            // The comparison is ordinal and case-sensitive: only "true" shows the entry, while
            // "True", "false" or any other value hides it.
            if (showMyServiceRequest.Equals("true"))
            {
                ShowMyServiceRequest = true;
            }
            else
            {
                ShowMyServiceRequest = false;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show my service request].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show my service request]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowMyServiceRequest
        {
            get
            {
                return _showMyServiceRequest;
            }
            set
            {
                _showMyServiceRequest = value;
                // Raised on every assignment, even for an unchanged value, from whatever thread
                // LoadMyServiceRequest is running on.
                RaisePropertyChanged("ShowMyServiceRequest");
            }
        }

        /// <summary>
        /// Opens URI to Product Communities.
        /// </summary>
        public void OnOpenProductCommunities()
        {
            // The URL is read before the usage mark, and the click is recorded even when no link
            // is available.
            var productCommunitiesUrl = URLManager.GetHelpRP();
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Support_ProductCommunitiesClicked);
            if (productCommunitiesUrl == null)
            {
                MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Hands the URL string to Process.Start, which opens it with the system's default
            // handler.
            Process.Start(productCommunitiesUrl);
        }

        /// <summary>
        /// Opens URI to Online Documentation.
        /// </summary>
        public void OnOpenOnlineDocumentation()
        {
            // The click is recorded before the URL check, so it counts even when the warning box
            // appears.
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Support_OnlineDocumentationClicked);
            var onlineDocumentationUrl = URLManager.GetOnlineHelpBaseURL();
            if (onlineDocumentationUrl == null)
            {
                MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Process.Start(onlineDocumentationUrl);
        }

        /// <summary>
        /// Opens URI to Support Resources.
        /// </summary>
        public void OnOpenSupportResources()
        {
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Support_ServicesClicked);
            var productSupportUrl = URLManager.GetBentleyProductSupportUrl();
            if (productSupportUrl == null)
            {
                MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Process.Start(productSupportUrl);
        }

        /// <summary>
        /// Opens URI to My Service Request.
        /// </summary>
        public void MyServiceRequests()
        {
            // Records no feature usage mark, unlike the other three link commands.
            var myServiceRequestsUrl = URLManager.GetBentleyServiceRequestsUrl();
            if (myServiceRequestsUrl == null)
            {
                MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Process.Start(myServiceRequestsUrl);
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        /// <param name="disposing">Whether managed resources to be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            // After the first call, further calls only find the flag already set.
            if (!m_disposed)
            {
                if (disposing)
                {
                    // nothing to dispose for the moment
                }

                m_disposed = true;
            }
        }
    }
}
