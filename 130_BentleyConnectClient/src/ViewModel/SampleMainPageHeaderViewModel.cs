/*
 * Header view model returning fixed values: hard-coded initials, zero notifications, no search
 * bar, and an active brush that can be replaced.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;

namespace Bentley.Connect.Client.ViewModel
{
    public class SampleMainPageHeaderViewModel : ViewModelBase
    {
        private Brush m_activeBrush = null;

        public SampleMainPageHeaderViewModel()
        {
        }

        public Brush ActiveBrush
        {
            get 
            {
                // The default brush is parsed from a hex color string on first read and then
                // cached, so later reads return the same instance.
                if (m_activeBrush == null)
                    m_activeBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");

                return m_activeBrush; 
            }
            set
            {
                // Assigning the current brush again raises no PropertyChanged, since Brush
                // compares by reference here.
                if (value != m_activeBrush)
                {
                    m_activeBrush = value;
                    RaisePropertyChanged("ActiveBrush");
                }
            }
        }

        public string UserInitials
        { get { return "BS"; } }
        public int NewNotificationCount { get { return 0; ; } }
        public bool HasNotifications { get { return false; ; } }
        public bool ShowSearchBar { get { return false; ; } }
   }
}
