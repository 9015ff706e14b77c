// Written from their only caller (ViewModelLocator, which registers them and hands them to the on-boarding
// pages): the on-boarding steps whose pages the files don't hold; no caller uses a member of theirs.
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardingViewModel : ViewModelBase { }

    public class OnboardingGetStartedViewModel : ViewModelBase { }

    public class OnboardNotificationsViewModel : ViewModelBase { }

    public class OnboardUpdateViewModel : ViewModelBase { }

    public class OnboardFinalViewModel : ViewModelBase { }
}
