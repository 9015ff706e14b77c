/*
 * Exposes a window-loaded command that, when run, fetches the ApplicationsControlViewModel from
 * the service locator and calls its UpdatesAction, and reports whether the navigation service is
 * on the "MainView" page.
 */
using System.Windows;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class AuthenticatedViewViewModel : ViewModelBase
    {
        /// <summary>
        /// Get logger for this class.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(AuthenticatedViewViewModel));
        IAuthenticatedViewNavigation _service;

        public RelayCommand WindowLoadedCommand { get; private set; }

        public bool IsNavigatingForward
        {
            get { return (_service.CurrentPageKey == "MainView"); }
            // The assigned value is ignored; setting the property only raises change notification
            // so bindings re-read the getter.
            set
            {
                RaisePropertyChanged("IsNavigatingForward");
            }
        }

        public AuthenticatedViewViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;

            // The command can always execute.
            WindowLoadedCommand = new RelayCommand(() => OnWindowLoaded(), () => { return true; });
        }

        private void OnWindowLoaded()
        {
            // Resolved at load time from the locator instead of being passed into the constructor.
            var appListVM = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ApplicationsControlViewModel>();
            appListVM.UpdatesAction();

        }
    }
}
