/*
 * View model for a breadcrumb entry whose display name starts as "Notifications" and raises a
 * change notification whenever it is reassigned.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ServiceLocation;

namespace Bentley.Connect.Client
{
    public class NotificationBreadCrumbViewModel : Telerik.Windows.Controls.ViewModelBase
    {
        private string _displayName;

        public NotificationBreadCrumbViewModel()
        {
            _displayName = "Notifications";
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                // The string must match the property name exactly, or bound views will not
                // refresh.
                OnPropertyChanged("DisplayName");
            }
        }
    }
}
