using System.Windows.Controls;
using System.Windows.Threading;
namespace Bentley.Update.Client
    {
    /// <summary>
    /// Interaction logic for WelcomePanel.xaml
    /// </summary>
    public partial class WelcomePanel : UserControl
        {
        public WelcomePanel ()
            {
            InitializeComponent ();

            // Disposes this panel's data context when the window thread's dispatcher shuts down.
            Dispatcher.CurrentDispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            }

        //=================================================================================================================
        // Dispatcher shutdown was requested so dispose the data context
        private void    Dispatcher_ShutdownStarted (object sender, System.EventArgs e)
            {
            Utils.CheckAndDispose (this.DataContext);
            }
        }
    }
