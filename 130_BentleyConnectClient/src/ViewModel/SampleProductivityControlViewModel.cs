/*
 * Provides bindable values for a productivity control: localized account text, a fixed visibility,
 * and two brushes created lazily from the same colour string. Properties that return constants or
 * resources have setters that only raise change notices.
 */
using System.Windows.Forms;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Media;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.ViewModel
{
    public class SampleProductivityControlViewModel : ViewModelBase
    {
        public string Productivity_AccountContent
        {
            get { return Resources.Productivity_InHouseLearn; }
            set { RaisePropertyChanged("Productivity_AccountContent"); }
        }

        /// <summary>
        /// Both brush fields stay null until their getter first runs, which then creates and caches
        /// the brush.
        /// </summary>
        private Brush m_updatesActiveBrush = null;
        private Brush m_activeBrush = null;

        public SampleProductivityControlViewModel()
        {
           
        }

        public RelayCommand NavigateToAccountContent { get; private set; }

        public Brush UpdatesActiveBrush
        {
            get
            {
                if (m_updatesActiveBrush == null)
                    m_updatesActiveBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");

                return m_updatesActiveBrush;
            }
        }

        public Brush ActiveBrush
        {
            get
            {
                if (m_activeBrush == null)
                    m_activeBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");

                return m_activeBrush;
            }
            set
            {
                // Assigning the same brush instance raises no notification; assigning null makes
                // the next read rebuild the default brush.
                if (value != m_activeBrush)
                {
                    m_activeBrush = value;
                    RaisePropertyChanged("ActiveBrush");
                }
            }
        }

        public Visibility AccountContentGridVisibility
        {
            get { return Visibility.Visible; }
            // The assigned value is discarded; the getter always returns Visible.
            set { RaisePropertyChanged("AccountContentGridVisibility"); }
        } 
    }
}
