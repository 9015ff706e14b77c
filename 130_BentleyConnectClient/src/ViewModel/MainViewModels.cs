// Written from their callers (ViewModelLocator, MainWindow, PreferencesViewModel): the main window's view model,
// whose load command opens the outer frame on the sign-in page or, once signed in, on the signed-in view (the
// page keys ViewModelLocator configures); the signed-in main view's and the preference tabs' view models, whose
// members no caller uses; the update preferences, which show whether update checks are on (the update data's
// setting that App's update scheduling reads too).
using System.Windows.Input;
using Bentley.Connect.Client.Framework;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Bentley.Connect.Client.ViewModel
{
    public class MainWindowViewModel : ViewModelBase
    {
        readonly IMainNavigation m_navigation;

        public MainWindowViewModel(IMainNavigation navigation)
        {
            m_navigation = navigation;
            WindowLoadedCommand = new RelayCommand<object>(e =>
                m_navigation.NavigateTo(Manager.GetManager().UserLoginSucceeded ? "AuthenticatedView" : "Login"));
        }

        public ICommand WindowLoadedCommand { get; }
    }

    public class MainViewViewModel : ViewModelBase
    {
    }

    public class AccountPreferencesViewModel : ViewModelBase
    {
    }

    public class NotificationPreferencesViewModel : ViewModelBase
    {
    }

    public class UpdatePreferencesViewModel : ViewModelBase
    {
        readonly IClientUpdateQueryService m_clientUpdateQueryService;

        public UpdatePreferencesViewModel(IClientUpdateQueryService clientUpdateQueryService)
        {
            m_clientUpdateQueryService = clientUpdateQueryService;
        }

        public bool IsCheckUpdateEnabled
        {
            get { return Bentley.Update.Data.Database.INSTANCE.Settings.IsCheckUpdateEnabled; }
        }
    }
}
