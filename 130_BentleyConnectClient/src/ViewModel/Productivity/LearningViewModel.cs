/*
 * Backs the learning section with commands. Four of them navigate within the client through the
 * navigation service, passing along the current navigation parameter only when it is a
 * ProductInfoEventArgs. Two open web pages built from the learning base URL with Process.Start.
 * The getting-started command and the HasTrials property both ask the product-trials provider, and
 * a TrialsChanged event from Manager re-raises HasTrials so bindings read it again.
 */
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Service.Interface;
using Bentley.Connect.Client.Service.Server;
using Bentley.Discovery.Buddi.Client;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;
using System;
using GalaSoft.MvvmLight;
using Bentley.Connect.Client.Framework;
using System.Diagnostics;
using Bentley.Connect.Client.Properties;
using System.Windows.Forms;
using Bentley.Connect.Client.Trials;
using System.Threading.Tasks;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// Defines the <see cref="LearningViewModel" />
    /// </summary>
    public class LearningViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(LearningViewModel));

        private TaskFactory uiFactory;

        private IAuthenticatedViewNavigation _service;
        /// <summary>
        /// To create notifications and appends the notifications in notifications list.
        /// </summary>
        private INotificationService _notificationService;
        private IClientUpdateQueryService _clientUpdateQueryService;
        private bool m_disposed = false;

        /// <summary>
        /// Source for HasTrials and for whether the getting-started command can run.
        /// </summary>
        private Bentley.Connect.Client.Trials.IProductTrials _productTrials;

        public LearningViewModel(IAuthenticatedViewNavigation service, 
                                INotificationService notificationService, IClientUpdateQueryService clientUpdateQueryService,
                                Bentley.Connect.Client.Trials.IProductTrials trialProvider)
        {
            _service = service;
            _notificationService = notificationService;
            _clientUpdateQueryService = clientUpdateQueryService;
            _productTrials = trialProvider;

            // Four commands use CanNavigateToUpdates as their can-execute check and so are always
            // enabled; getting started depends on trials, and Quickstart has no check.
            NavigateToOnDemandWebinars = new RelayCommand(OnDemandWebinarsAction, CanNavigateToUpdates);

            NavigateToLiveWebinars = new RelayCommand(LiveWebinarsAction, CanNavigateToUpdates);

            NavigateToGettingStarted = new RelayCommand(GettingStartedAction, CanNavigateToGettingStarted);

            NavigateToInstructorLedOnDemandTraining = new RelayCommand(InstructorLedOnDemandTrainingAction, CanNavigateToUpdates);

            NavigateToVirtualClassroomCourses = new RelayCommand(VirtualClassroomCoursesAction, CanNavigateToUpdates);

            NavigateToQuickstart = new RelayCommand(Quickstart);

            // Raises HasTrials again whenever trials change; the value itself is recomputed on
            // each read.
            Manager.TrialsChanged +=TrialsChanged;
        }

        private void TrialsChanged(object sender, TrialsChangedEventArgs e)
        {
            // The string must match the HasTrials property name exactly, or bindings are not
            // refreshed.
            RaisePropertyChanged(@"HasTrials");
        }

        public string BreadCrumbLabel
        {
            // Fixed text shown as this page's breadcrumb.
            get { return "Learning"; }
        }

        /// <summary>
        /// Method return always true as there is no need to check any condition
        /// as on bell button pressed sidepanel should be navigated to Updates.
        /// </summary>
        public bool CanNavigateToUpdates()
        {
            return true;
        }

        /// <summary>
        /// Command to navigate to Ondemand webinars page.
        /// </summary>
        public RelayCommand NavigateToOnDemandWebinars { get; private set; }
        
        /// <summary>
        /// Command to navigate to livewebinar page.
        /// </summary>
        public RelayCommand NavigateToLiveWebinars { get; private set; }



        /// <summary>
        /// Command to navigate to getting started page.
        /// </summary>
        public RelayCommand NavigateToGettingStarted { get; private set; }

        /// <summary>
        /// Command to navigate to InstructorLedOnDemandTrainingPage
        /// </summary>
        public RelayCommand NavigateToInstructorLedOnDemandTraining { get; private set; }

        /// <summary>
        /// Command to navigate to Quickstart page.
        /// </summary>
        public RelayCommand NavigateToQuickstart { get; private set; }

        /// <summary>
        /// Command to navigate to VirtualClass
        /// </summary>
        public RelayCommand NavigateToVirtualClassroomCourses { get; private set; }

        
        /// <summary>
        /// verifies whether getting started page can be navigated .if trials exists returns true else returns false
        /// </summary>
        /// <returns>true if trials exists else false.</returns>
        public bool CanNavigateToGettingStarted()
        {
            // Evaluated again each time the command's can-execute state is queried.
            return _productTrials.HasTrials();
        }

        /// <summary>
        /// Property to know whether there is atleast one trial.
        /// </summary>
        public bool HasTrials { get { return _productTrials.HasTrials(); } }
        
        #region Action Methods
        /// <summary>
        /// Public, so it can be called directly as well as through NavigateToGettingStarted; a
        /// direct call skips the trials check that the command applies.
        /// </summary>
        public void GettingStartedAction()
        {
            ProductInfoEventArgs productInfo = null;
            // Only a ProductInfoEventArgs parameter is forwarded; a search string or any other
            // parameter becomes null, so the target page opens without product context.
            object parameter = ((AuthenticatedViewNavigationService)_service).Parameter;
            if (parameter != null && parameter is ProductInfoEventArgs)
            {
                productInfo = (ProductInfoEventArgs)((AuthenticatedViewNavigationService)_service).Parameter;
            }
            // Records the click under its feature id before navigating.
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TABGettingStartedClick);
            // The content type's enum name is the page key; e.g. CC_ContentType.GettingStarted
            // navigates to "GettingStarted".
            _service.NavigateTo(CC_ContentType.GettingStarted.ToString(), productInfo);
        }

        public void OnDemandWebinarsAction()
        {
            ProductInfoEventArgs productInfo = null;
            // Same parameter rule as GettingStartedAction: a product selection carries over, and
            // anything else is dropped.
            object parameter = ((AuthenticatedViewNavigationService)_service).Parameter;
            if (parameter != null && parameter is ProductInfoEventArgs)
            {
                productInfo = (ProductInfoEventArgs)((AuthenticatedViewNavigationService)_service).Parameter;
            }
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_OnDemandWebinarClicked);
            _service.NavigateTo(CC_ContentType.OnDemandWebinars.ToString(), productInfo);
        }

        private void LiveWebinarsAction()
        {
            ProductInfoEventArgs productInfo = null;
            // Forwards the current product selection, if any, to the live webinars page and marks
            // that click.
            object parameter = ((AuthenticatedViewNavigationService)_service).Parameter;
            if (parameter != null && parameter is ProductInfoEventArgs)
            {
                productInfo = (ProductInfoEventArgs)((AuthenticatedViewNavigationService)_service).Parameter;
            }
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_LiveWebinarClicked);
            _service.NavigateTo(CC_ContentType.LiveWebinars.ToString(), productInfo);
        }

        private void InstructorLedOnDemandTrainingAction()
        {
            ProductInfoEventArgs productInfo = null;
            // Forwards the product selection like the other actions but records no feature click.
            object parameter = ((AuthenticatedViewNavigationService)_service).Parameter;
            if (parameter != null && parameter is ProductInfoEventArgs)
            {
                productInfo = (ProductInfoEventArgs)((AuthenticatedViewNavigationService)_service).Parameter;
            }
            _service.NavigateTo(CC_ContentType.InstructorLedOnDemandTraining.ToString(), productInfo);
        }

        private void VirtualClassroomCoursesAction()
        {
            // Appends the live-offering route with Filter=Live to the learning base URL;
            // Process.Start hands the URL to the shell, which opens it with the default handler
            // for web links.
            string url = URLManager.GetCALearnUrl() + "app/LiveOffering#?Filter=Live";
            if (url == null)
            {
                {
                    MessageBox.Show(Properties.Resources.Message_LinkAccess, Properties.Resources.Message_LinkAccessTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                Process.Start(url);
            }
        }

        public void Quickstart()
        {
            // Same as VirtualClassroomCoursesAction, but with the QuickStarts filter in the route.
            string url = URLManager.GetCALearnUrl() + "app/LiveOffering#?Filter=QuickStarts";
            if (url == null)
            {
                {
                    MessageBox.Show(Properties.Resources.Message_LinkAccess, Properties.Resources.Message_LinkAccessTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                Process.Start(url);
            }
        }

        #endregion
        #region Disposable

        /// <summary>
        /// Dispose method of the class
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method containing code that can dispose
        /// </summary>
        /// <param name="disposing">flag whether to dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing; there is nothing to release in the
            // disposing branch.
            if (!m_disposed)
            {
                if (disposing)
                {
                }

                m_disposed = true;
            }
        }
        #endregion


    }
}
