/*
 * Exposes the localized client-update-available text for binding; the setter discards its value
 * and only signals a change so that views re-read the resource.
 */
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight;
using System.Windows;
using Bentley.Connect.Client.Common;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardMainViewModel : ViewModelBase
    {

        public string UpdateText
        {
            get { return Resources.Main_Update_ClientUpdateAvailable; }
            set { RaisePropertyChanged("UpdateText"); }
        }

    }
}
