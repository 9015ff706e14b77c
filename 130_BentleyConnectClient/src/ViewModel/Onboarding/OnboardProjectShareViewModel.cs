/*
 * View model for an onboarding page that offers an icon, a learn-more URL, a command that opens a
 * URL, a breadcrumb label and a highlight brush. The icon and the brush are created on first read
 * and cached until a setter replaces them, and the setters raise change notifications. The
 * learn-more URL is looked up through a new BUDDIClient on every read.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class OnboardProjectShareViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private Icon m_icon = null;

        public Icon Icon
        {
            get
            {
                // Loads the embedded share.ico only on first read; the Icon constructor picks the
                // image size in the file closest to 36 by 36.
                if (m_icon == null)
                {
                    using (Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Bentley.Connect.Client.Resources.share.ico"))
                    {
                        m_icon = new Icon(iconStream, 36, 36);
                    }
                }
                return m_icon;
            }

            set
            {
                m_icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        public string LearnMoreUrl
        {
            get
            {
                BUDDIClient client = new BUDDIClient();
                return client.GetUrl("PWShareSyncLearnLink");
            }
        }
        
        private ICommand learnMore;

        public ICommand LearnMoreCommand
        {
            get
            {
                if (learnMore == null)
                {
                    // The command is built once and then reused. Its parameter is cast to string,
                    // so a non-string parameter becomes null.
                    learnMore = new RelayCommand<object>(OnLearnMoreCommand);
                }
                return learnMore;
            }
        }

        private void OnLearnMoreCommand(object url)
        {
            Process.Start(url as string);
        }
        
        public string BreadCrumbLabel
        {
            get
            {
                return Properties.Resources.SoftwareUpdates;
            }
        }

        private System.Windows.Media.Brush m_activeBrush = null;

        public System.Windows.Media.Brush UpdatesActiveBrush
        {
            get
            {
                // When no brush has been set, a green brush is parsed from a hex colour string on
                // first read.
                if (m_activeBrush == null)
                    m_activeBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#56AA1C");
                return m_activeBrush;
            }
            set
            {
                // Only a different reference raises a notification, so assigning the same brush
                // again raises nothing.
                if (value != m_activeBrush)
                {
                    m_activeBrush = value;
                    RaisePropertyChanged("UpdatesActiveBrush");
                }
            }
        }
    }
}
