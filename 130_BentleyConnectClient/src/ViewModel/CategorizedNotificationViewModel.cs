/*
 * Represents a named group of notifications that can be expanded or collapsed. Setting IsExpanded
 * raises the usual PropertyChanged for bindings and then a separate ExpansionStateChanged event
 * carrying the IsExpanded property name, so a listener can react to expansion changes alone
 * without handling every property change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class CategorizedNotificationViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept apart from PropertyChanged so subscribers receive only expansion changes.
        /// </summary>
        public event PropertyChangedEventHandler ExpansionStateChanged;

        public void OnExpansionStateChanged()
        {
            // The null check avoids invoking the event when nothing is subscribed.
            if (ExpansionStateChanged != null)
                ExpansionStateChanged(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
        }

        /// <summary>
        /// Initialised so Notifications is non-null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<INotification> _notifications = new ObservableCollection<INotification>();

        public ObservableCollection<INotification> Notifications
        {
            get { return _notifications; }
            set
            {
                _notifications = value;
                RaisePropertyChanged(nameof(Notifications));
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));

                // Raised after every assignment, even when the new value equals the old one.
                OnExpansionStateChanged();
            }
        }

        public override string ToString()
        {
            // The category name is appended directly after the resource text with no separator
            // added here.
            return Properties.Resources.Automation_Category + Name;
        }
    }
}
