/*
 * Builds the application's Autofac container, installs it as the CommonServiceLocator provider,
 * and exposes each registered view model and service through a property that XAML binds to. The
 * constructor registers every view model as a single instance and creates three navigation
 * services with their page-key-to-XAML maps. It then builds the container, sets the provider and
 * finally starts the update query. Every property getter resolves through ServiceLocator.Current,
 * so it works only after a locator has been constructed. Because every registration is a single
 * instance, a getter returns the same object on every call. Constructing another locator replaces
 * the provider, and the getters then resolve from the newer container.
 */
using Autofac;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using Autofac.Extras.CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Windows.Controls;
using Bentley.Connect.Client.ViewModel.Productivity;
using Bentley.Connect.Client.Projects;
using Bentley.Connect.Client.ViewModel.Productivity.GettingStarted;
using Bentley.Connect.Client.UITools;
using Bentley.Connect.Client.ViewModel.Onboarding;
using Bentley.Connect.Client.Service.Interface;
using Bentley.Connect.Client.ViewModels;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// Use the <strong>mvvmlocatorproperty</strong> snippet to add ViewModels
    /// to this locator.
    /// </para>
    /// <para>
    /// In Silverlight and WPF, place the ViewModelLocator in the App.xaml resources:
    /// </para>
    /// <code>
    /// &lt;Application.Resources&gt;
    ///     &lt;vm:ViewModelLocator xmlns:vm="clr-namespace:Bentley.Connect.Client"
    ///                                  x:Key="Locator" /&gt;
    /// &lt;/Application.Resources&gt;
    /// </code>
    /// <para>
    /// Then use:
    /// </para>
    /// <code>
    /// DataContext="{Binding Source={StaticResource Locator}, Path=ViewModelName}"
    /// </code>
    /// <para>
    /// You can also use Blend to do all this with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        #region Private variables

        /// <summary>
        /// Captured by the provider lambda. ServiceLocator.Current invokes that lambda on each
        /// access, so every access wraps this same container in a new AutofacServiceLocator.
        /// </summary>
        private IContainer _container;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // Registrations are collected here and frozen by Build below; this class adds nothing
            // to the container afterwards.
            var builder = new ContainerBuilder();

            // Register the view model type.
            builder.RegisterType<MainViewViewModel>().SingleInstance();
            // SingleInstance gives one shared object per container, created on first resolve. Each
            // view model's constructor therefore runs once, including any event subscriptions it
            // makes.
            builder.RegisterType<MainPageHeaderViewModel>().SingleInstance();
            builder.RegisterType<NavigationBreadCrumbViewModel>().SingleInstance();
            builder.RegisterType<ApplicationsControlViewModel>().SingleInstance();
            builder.RegisterType<ApplicationsListViewModel>().SingleInstance();
            builder.RegisterType<ProductivityControlViewModel>().SingleInstance();
            builder.RegisterType<Productivity.AccountContentViewModel>().SingleInstance();
            builder.RegisterType<Productivity.LearningViewModel>().SingleInstance();
            builder.RegisterType<Productivity.SupportViewModel>().SingleInstance();
            // The Getting Started view model is resolved from here, separately from the series
            // navigation instance created below.
            builder.RegisterType<Productivity.GettingStarted.GettingStartedViewModel>().SingleInstance();
            builder.RegisterType<Productivity.OnDemandWebinarsViewModel>().SingleInstance();
            builder.RegisterType<Productivity.LiveWebinarsViewModel>().SingleInstance();
            // Its constructor receives IAuthenticatedViewNavigation from the factory registration
            // below and uses "InstructorLedOnDemandTraining", a key configured in
            // CreateAuthenticatedViewNavigationService, as its page key.
            builder.RegisterType<Productivity.InstructorLedOnDemandTrainingViewModel>().SingleInstance();
            // Its constructor casts the injected IAuthenticatedViewNavigation to
            // AuthenticatedViewNavigationService; the cast holds because the factory below returns
            // that concrete type.
            builder.RegisterType<Productivity.CommonContentViewModel>().SingleInstance(); //Common_Content
            builder.RegisterType<Productivity.CC_SearchControlViewModel>().SingleInstance();//Common_Content
            builder.RegisterType<Productivity.SearchResultsViewModel>().SingleInstance();
            builder.RegisterType<NotificationsViewModel>().SingleInstance();
            builder.RegisterType<MainWindowViewModel>().SingleInstance();
            builder.RegisterType<AboutViewModel>().SingleInstance();
            builder.RegisterType<PreferencesViewModel>().SingleInstance();
            builder.RegisterType<UpdatesViewModel>().SingleInstance();
            builder.RegisterType<TrialsViewModel>().SingleInstance();
            builder.RegisterType<UpdateListViewModel>().SingleInstance();
            builder.RegisterType<AuthenticatedViewViewModel>().SingleInstance();
            builder.RegisterType<LoginControlViewModel>().SingleInstance();
            builder.RegisterType<LicenseAgreementViewModel>().SingleInstance();
            builder.RegisterType<ProjectChooserViewModel>().SingleInstance();
            builder.RegisterType<PersonalShareViewModel>().SingleInstance();
            // Registered under the interface only. With As, Autofac does not expose
            // PublishedFileListService as itself, so consumers must request
            // IPublishedFileListService.
            builder.RegisterType<PublishedFileListService>().As<IPublishedFileListService>().SingleInstance();

            // The factory lambda runs lazily on the first resolve, and SingleInstance keeps that
            // one configured service for every consumer. All view models therefore share its
            // current page key, parameter and PageChanged event.
            builder.Register<IAuthenticatedViewNavigation>(c => CreateAuthenticatedViewNavigationService()).SingleInstance();//Register the global authentication navigation service
            // Same lazy, single-instance pattern for the top-level navigation, configured by
            // CreateMainNavigationService.
            builder.Register<IMainNavigation>(c => CreateMainNavigationService()).SingleInstance();//Register the global main navigation service
            // Unlike the two factories above, these services are constructed immediately, while
            // this constructor runs, and the container hands out these exact objects.
            var notificationService = new NotificationService();
            // RegisterInstance makes Autofac return this object to every consumer; the container
            // does not construct a replacement.
            builder.RegisterInstance<INotificationService>(notificationService).SingleInstance();
            var productTrials = new Trials.TrialsProvider();
            builder.RegisterInstance<Trials.IProductTrials>(productTrials).SingleInstance();
            // Kept in a local so QueryForUpdates can be called on it after the container is built.
            var updateQueryService = new ClientUpdateQueryService();
            builder.RegisterInstance<IClientUpdateQueryService>(updateQueryService).SingleInstance();
            var projectService = new ProjectService();
            // The same object the ProjectService property returns.
            builder.RegisterInstance<IProjectService>(projectService).SingleInstance();

            //// Registry for onboarding
            IOnboardNavigation onboardNavigation = CreateOnboardNavigationService();
            builder.RegisterInstance<IOnboardNavigation>(onboardNavigation).SingleInstance();
            IGettingStartedSeriesNavigation gettingStartedSeriesNav = CreateGettingStartedSeriesNavigationService();
            builder.RegisterInstance<IGettingStartedSeriesNavigation>(gettingStartedSeriesNav).SingleInstance();
            // The WebView2 configuration is likewise one concrete object shared through its
            // interface.
            IWebView2Configuration webView2Configuration = new ClientWebView2Configuration();
            builder.RegisterInstance<IWebView2Configuration>(webView2Configuration).SingleInstance();
            // Autofac does not depend on registration order. Any constructor dependency of these
            // onboarding view models is resolved when each is first requested, from whatever the
            // built container holds.
            builder.RegisterType<OnboardingViewModel>().SingleInstance();
            builder.RegisterType<OnboardingGetStartedViewModel>().SingleInstance();                        
            builder.RegisterType<OnboardSignInViewModel>().SingleInstance();
            builder.RegisterType<OnboardFinalViewModel>().SingleInstance();
            builder.RegisterType<OnboardMainViewModel>().SingleInstance();
            builder.RegisterType<OnboardPortalViewModel>().SingleInstance();
            builder.RegisterType<OnboardNotificationsViewModel>().SingleInstance();
            builder.RegisterType<OnboardUpdateViewModel>().SingleInstance();
                                                                          
            // Creates the container. From here on, single instances and resolved dependencies
            // belong to it.
            _container = builder.Build();
            // Set after Build, so the lambda always finds a built container. Every property getter
            // depends on this provider being in place.
            ServiceLocator.SetLocatorProvider(() => new AutofacServiceLocator(_container));
            // Called last, once the container exists and ServiceLocator.Current can resolve the
            // registered services.
            updateQueryService.QueryForUpdates();
        }

        #endregion Constructor

        #region Common Properties

        /// <summary>
        /// Configures the Getting Started series navigation with two page keys, each mapped to a
        /// XAML page by a relative URI three directories up.
        /// </summary>
        private IGettingStartedSeriesNavigation CreateGettingStartedSeriesNavigationService()
        {
            var authenticatedViewNavigationService = new GettingStartedSeriesNavigation();
            authenticatedViewNavigationService.Configure("GettingStartedSeriesList", new Uri("../../../Views/Productivity/GettingStarted/GettingStartedSeriesList.xaml", UriKind.Relative));
            authenticatedViewNavigationService.Configure("GettingStartedSeriesProgress", new Uri("../../../Views/Productivity/GettingStarted/GettingStartedSeriesProgress.xaml", UriKind.Relative));
            return authenticatedViewNavigationService;
        }

        #region Common Methods

        #region Onboarding

        /// <summary>
        /// Create onboarding navigation service
        /// </summary>
        private IOnboardNavigation CreateOnboardNavigationService()
        {
            // Maps eight onboarding page keys to XAML pages two directories up; callers navigate
            // by these exact key strings.
            var onboardNavigationService = new OnboardNavigation();
            onboardNavigationService.Configure("OnboardingGetStarted", new Uri("../../Views/Onboarding/OnboardingGetStarted.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingSignIn", new Uri("../../Views/Onboarding/OnboardingSignIn.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingMain", new Uri("../../Views/Onboarding/OnboardingMain.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingPortal", new Uri("../../Views/Onboarding/OnboardingPortal.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingNotifications", new Uri("../../Views/Onboarding/OnboardingNotifications.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingUpdates", new Uri("../../Views/Onboarding/OnboardingUpdates.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingProjectShare", new Uri("../../Views/Onboarding/OnboardingProjectShare.xaml", UriKind.Relative));
            onboardNavigationService.Configure("OnboardingFinal", new Uri("../../Views/Onboarding/OnboardingFinal.xaml", UriKind.Relative));

            return onboardNavigationService;
        }

        #endregion
        #region Main
        /// <summary>
        /// Create authenticated view navigation service
        /// </summary>
        private IAuthenticatedViewNavigation CreateAuthenticatedViewNavigationService()
        {
            // Maps fifteen page keys of the signed-in area to their XAML pages. Each key must
            // match the strings view models compare against CurrentPageKey.
            var authenticatedViewNavigationService = new AuthenticatedViewNavigationService();
            // Configuration Registry for authenticated main view
            authenticatedViewNavigationService.Configure("About", new PageInfo(new Uri("../Views/About.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Updates", new PageInfo(new Uri("../Views/Updates.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Trials", new PageInfo(new Uri("../Views/Trials.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Notifications", new PageInfo(new Uri("../Views/Notifications.xaml", UriKind.Relative), null));
            // The key "MainView" maps to MainPage.xaml; callers use the key, not the file name.
            authenticatedViewNavigationService.Configure("MainView", new PageInfo(new Uri("../Views/MainPage.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("ApplicationsList", new PageInfo(new Uri("../Views/ApplicationsList.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("AccountContent", new PageInfo(new Uri("../Views/Productivity/AccountContent.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Learning", new PageInfo(new Uri("../Views/Productivity/Learning.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Support", new PageInfo(new Uri("../Views/Productivity/Support.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("Settings", new PageInfo(new Uri("../Views/Productivity/Settings.xaml", UriKind.Relative), null));
            // Only this entry points one directory deeper, into the GettingStarted folder under
            // Productivity.
            authenticatedViewNavigationService.Configure("GettingStarted", new PageInfo(new Uri("../Views/Productivity/GettingStarted/GettingStarted.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("OnDemandWebinars", new PageInfo(new Uri("../Views/Productivity/OnDemandWebinars.xaml", UriKind.Relative), null));
            authenticatedViewNavigationService.Configure("LiveWebinars", new PageInfo(new Uri("../Views/Productivity/LiveWebinars.xaml", UriKind.Relative), null));
            // CommonContentViewModel updates itself only while CurrentPageKey equals this exact
            // string.
            authenticatedViewNavigationService.Configure("CommonContent", new PageInfo(new Uri("../Views/Productivity/CommonContentView.xaml", UriKind.Relative), null)); //To support Common Content
            // Equals CC_ContentType.InstructorLedOnDemandTraining.ToString(), which
            // InstructorLedOnDemandTrainingViewModel uses as its page key.
            authenticatedViewNavigationService.Configure("InstructorLedOnDemandTraining", new PageInfo(new Uri("../Views/Productivity/InstructorLedOnDemandTraining.xaml", UriKind.Relative), null));

            return authenticatedViewNavigationService;
        }

        /// <summary>
        /// Create main navigation service
        /// </summary>
        private IMainNavigation CreateMainNavigationService()
        {
            // Maps the three top-level page keys (Login, LicenseAgreement and AuthenticatedView)
            // to their XAML pages.
            var mainNavigationService = new MainNavigationService();
            // Configuration Registry for main navigation service
            mainNavigationService.Configure("Login", new PageInfo(new Uri("../Views/LoginControl.xaml", UriKind.Relative), null));
            mainNavigationService.Configure("LicenseAgreement", new PageInfo(new Uri("../Views/LicenseAgreement.xaml", UriKind.Relative), null));
            mainNavigationService.Configure("AuthenticatedView", new PageInfo(new Uri("../Views/AuthenticatedView.xaml", UriKind.Relative), null));

            return mainNavigationService;
        }


        #endregion

        #region properties

        /// <summary>
        /// Gets the Main view.
        /// </summary>
        public MainWindowViewModel Main
        {
            get
            {
                // Each getter here and below resolves through ServiceLocator.Current. The first
                // call creates the single instance and runs its constructor with injected
                // dependencies; later calls return that same object.
                return (ServiceLocator.Current.GetInstance<MainWindowViewModel>());
            }
        }


        /// <summary>
        /// Gets the Main view.
        /// </summary>
        public MainViewViewModel MainView
        {
            get
            {
                // Distinct from Main above: Main resolves MainWindowViewModel, while this resolves
                // MainViewViewModel, each its own single instance.
                return ServiceLocator.Current.GetInstance<MainViewViewModel>();
            }
        }

        /// <summary>
        /// Gets the MainPageHeader view.
        /// </summary>
        public MainPageHeaderViewModel MainPageHeaderView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainPageHeaderViewModel>();
            }
        }

        /// <summary>
        /// Gets the NavigationBreadCrumb view.
        /// </summary>
        public NavigationBreadCrumbViewModel NavigationBreadCrumbView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NavigationBreadCrumbViewModel>();
            }
        }

        /// <summary>
        /// Gets the ApplicationsControl view.
        /// </summary>
        public ApplicationsControlViewModel ApplicationsControlView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ApplicationsControlViewModel>();
            }
        }


        /// <summary>
        /// Gets the ProductivityControl view.
        /// </summary>
        public ProductivityControlViewModel ProductivityControlView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProductivityControlViewModel>();
            }
        }

        /// <summary>
        /// Gets the AccountContent view.
        /// </summary>
        public Productivity.AccountContentViewModel AccountContentView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.AccountContentViewModel>();
            }
        }

        /// <summary>
        /// Gets the OnDemandWebinarsViewModel view.
        /// </summary>
        public Productivity.OnDemandWebinarsViewModel OnDemandWebinarsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.OnDemandWebinarsViewModel>();
            }
        }

        /// <summary>
        /// Gets the LiveWebinarsViewModel view.
        /// </summary>
        public Productivity.LiveWebinarsViewModel LiveWebinarsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.LiveWebinarsViewModel>();
            }
        }

        /// <summary>
        /// Gets the InstructorLedOnDemandTrainingViewModel view.
        /// </summary>
        public Productivity.InstructorLedOnDemandTrainingViewModel InstructorLedOnDemandTrainingView
        {
            get
            {
                // The first access constructs this view model, which applies whatever navigation
                // parameter is current at that moment before subscribing to PageChanged.
                return ServiceLocator.Current.GetInstance<Productivity.InstructorLedOnDemandTrainingViewModel>();
            }
        }

        /// <summary>
        /// Gets the GettingStartedViewModel view.
        /// </summary>
        public Productivity.GettingStarted.GettingStartedViewModel GettingStartedView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.GettingStarted.GettingStartedViewModel>();
            }
        }

        /// <summary>
        /// Gets the CommonContentViewModel view.
        /// </summary>
        public Productivity.CommonContentViewModel CommonContentsView
        {
            get
            {
                // Views bind to CommonContentsView. Its first access runs the constructor, which
                // reads name and type from a CC_Info parameter if one is current.
                return ServiceLocator.Current.GetInstance<Productivity.CommonContentViewModel>();
            }
        }
        /// <summary>
        /// Gets the Learning view.
        /// </summary>
        public Productivity.LearningViewModel LearningView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.LearningViewModel>();
            }
        }

        /// <summary>
        /// Gets the Support view.
        /// </summary>
        public Productivity.SupportViewModel SupportView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.SupportViewModel>();
            }
        }
        /// <summary>
        /// Gets the Notifications view.
        /// </summary>
        public NotificationsViewModel NotificationsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NotificationsViewModel>();
            }
        }

        /// <summary>
        /// Gets the About view.
        /// </summary>
        public AboutViewModel AboutView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AboutViewModel>();
            }
        }

        /// <summary>
        /// Gets the Preferences view.
        /// </summary>
        public PreferencesViewModel PreferencesView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PreferencesViewModel>();
            }
        }


        /// <summary>
        /// Gets the Updates view.
        /// </summary>
        public UpdatesViewModel UpdatesView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<UpdatesViewModel>();
            }
        }

        /// <summary>
        /// Gets the Trials view.
        /// </summary>
        public TrialsViewModel TrialsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TrialsViewModel>();
            }
        }


        /// <summary>
        /// Gets the UpdateList.
        /// </summary>
        public UpdateListViewModel UpdateList
        {
            get
            {
                // Resolves UpdateListViewModel, a separate single instance from the
                // UpdatesViewModel behind UpdatesView.
                return ServiceLocator.Current.GetInstance<UpdateListViewModel>();
            }
        }

        /// <summary>
        /// Gets the Authenticated view.
        /// </summary>
        public AuthenticatedViewViewModel AuthenticatedView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AuthenticatedViewViewModel>();
            }
        }

        /// <summary>
        /// Gets the Applications List .
        /// </summary>
        public ApplicationsListViewModel ApplicationsListView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ApplicationsListViewModel>();
            }
        }

        /// <summary>
        /// Gets the LoginControl .
        /// </summary>
        public LoginControlViewModel Login
        {
            get
            {
                // Bound as Login; resolves LoginControlViewModel, which the main navigation's
                // "Login" page uses.
                return ServiceLocator.Current.GetInstance<LoginControlViewModel>();
            }
        }

        /// <summary>
        /// Gets the personal share page's view model (the user's published files).
        /// </summary>
        public PersonalShareViewModel PersonalShareView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PersonalShareViewModel>();
            }
        }

        /// <summary>
        /// Gets the LicenseAgreement .
        /// </summary>
        public LicenseAgreementViewModel LicenseAgreement
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LicenseAgreementViewModel>();
            }
        }

        #region Onboarding ViewModels
        /// <summary>
        /// The onboarding properties below resolve the instances registered near the end of the
        /// constructor. Views bind to the property names, which differ from the type names (for
        /// example OnboardingSignInView resolves OnboardSignInViewModel).
        /// </summary>
        public OnboardingViewModel OnboardingView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardingViewModel>();
            }
        }

        public OnboardingGetStartedViewModel OnboardingGetStartedView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardingGetStartedViewModel>();
            }
        }

        public OnboardSignInViewModel OnboardingSignInView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardSignInViewModel>();
            }
        }

        public OnboardFinalViewModel OnboardingFinalView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardFinalViewModel>();
            }
        }

        public OnboardMainViewModel OnboardingMainView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardMainViewModel>();
            }
        }

        public OnboardPortalViewModel OnboardingPortalView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardPortalViewModel>();
            }
        }

        public OnboardNotificationsViewModel OnboardingNotificationsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardNotificationsViewModel>();
            }
        }

        public OnboardUpdateViewModel OnboardingUpdatesView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<OnboardUpdateViewModel>();
            }
        }
        #endregion

        /// <summary>
        /// Gets the NotificationsService .
        /// </summary>
        public INotificationService NotificationService
        {
            get
            {
                // Returns the NotificationService object created in the constructor, not a new
                // one.
                return ServiceLocator.Current.GetInstance<INotificationService>();
            }
        }
        /// <summary>
        /// Gets Project service.
        /// </summary>
        public IProjectService ProjectService
        {
            get
            {
                // Returns the ProjectService object registered in the constructor under
                // IProjectService.
                return ServiceLocator.Current.GetInstance<Bentley.Connect.Client.Projects.IProjectService>();
            }
        }

        /// <summary>
        /// Gets the Project view.
        /// </summary>
        public ProjectChooserViewModel ProjectChooserView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProjectChooserViewModel>();
            }
        }
        /// <summary>
        /// Bound as SearchContentView; resolves the single CC_SearchControlViewModel.
        /// </summary>
        public Productivity.CC_SearchControlViewModel SearchContentView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.CC_SearchControlViewModel>();
            }
        }

        /// <summary>
        /// Returns the single SearchResultsViewModel registered with the other Productivity view
        /// models.
        /// </summary>
        public Productivity.SearchResultsViewModel SearchResultsView
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Productivity.SearchResultsViewModel>();
            }
        }

        #endregion


        #endregion
        #endregion

        #region Cleanup

        /// <summary>
        /// Has an empty body, so calling it leaves the container and all single instances alive.
        /// </summary>
        public static void Cleanup()
        {
        }
        #endregion
    }
}
