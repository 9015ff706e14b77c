/*
 * View model that exposes only a breadcrumb label, read from the localized PersonalShare resource
 * string.
 */
using System.ComponentModel;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardFileShareViewModel : GalaSoft.MvvmLight.ViewModelBase, INotifyPropertyChanged
    {
        public string BreadCrumbLabel
        {
            get
            {
                return Properties.Resources.PersonalShare;
            }
        }
    }
}
