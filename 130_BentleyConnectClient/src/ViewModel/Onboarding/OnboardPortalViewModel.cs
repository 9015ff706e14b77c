/*
 * A view model that adds nothing to the MVVM Light base class.
 */
using GalaSoft.MvvmLight;
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight.Command;
using System.Windows;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardPortalViewModel : ViewModelBase
    {

    }
}
