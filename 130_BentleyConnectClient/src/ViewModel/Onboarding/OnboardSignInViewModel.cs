/*
 * A view model with no members of its own, relying only on the MVVM Light base.
 */
using GalaSoft.MvvmLight;
using System.Net.NetworkInformation;
using System.Windows;
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight.Command;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardSignInViewModel : ViewModelBase
    {
    }
}
