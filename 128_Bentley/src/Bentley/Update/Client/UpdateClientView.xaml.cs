/*
 * Code-behind for the main update window. It switches between the settings frame and whichever of
 * the main-panel or welcome frame was showing, and remembers that frame so it can be restored.
 * ShowSettings(true) hides both content frames and shows settings; ShowSettings(false) hides
 * settings and brings back the remembered frame. When the dispatcher of the thread that built the
 * window starts shutting down, the window's DataContext is passed to Utils.CheckAndDispose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bentley.Update.Client
    {

    /// <summary>
    /// Interaction logic for UpdateClientView.xaml
    /// </summary>
    public partial class UpdateClientView : Window
        {
        /// <summary>
        /// Holds the frame to bring back when settings are hidden; it is null when nothing is
        /// remembered.
        /// </summary>
        private Frame m_previousVisibleFrame;

        //================================================================================================================
        public UpdateClientView ()
            {
            InitializeComponent ();
            // Subscribes on the constructing thread's dispatcher. UpdateClient builds this window
            // on its own STA thread and shuts that thread's dispatcher down from its Closed
            // handler, which is what raises ShutdownStarted here.
            Dispatcher.CurrentDispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            }

        //================================================================================================================
        // Dispatcher shutdown was requested so dispose the data context
        private void            Dispatcher_ShutdownStarted (object sender, System.EventArgs e)
            {
            Utils.CheckAndDispose (this.DataContext);
            }

        //=================================================================================================================
        /// <summary>
        /// Handles the MouseDown event of the Settings NavigationMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void     Settings_MouseDown (object sender, MouseButtonEventArgs e)
            {
            this.ShowSettings ();
            }

        //=========================================================================================================
        internal void                       ShowSettings (Boolean showSettings = true)
            {
            if (showSettings)
                {
                SettingsFrame.Visibility = System.Windows.Visibility.Visible;
                // If neither frame is visible, as on a second call with true, neither branch runs
                // and the frame remembered by the first call is kept.
                if (this.MainPanelFrame.Visibility == System.Windows.Visibility.Visible)
                    {
                    m_previousVisibleFrame = MainPanelFrame;
                    }
                else if (this.WelcomeFrame.Visibility == System.Windows.Visibility.Visible)
                    {
                    m_previousVisibleFrame = this.WelcomeFrame;
                    }
                // Hidden rather than Collapsed, so the frames keep their layout space while
                // settings are shown.
                this.MainPanelFrame.Visibility = System.Windows.Visibility.Hidden;
                this.WelcomeFrame.Visibility = System.Windows.Visibility.Hidden;
                }
            else
                {
                SettingsFrame.Visibility = System.Windows.Visibility.Hidden;
                if (m_previousVisibleFrame != null)
                    {
                    m_previousVisibleFrame.Visibility = System.Windows.Visibility.Visible;
                    // Cleared after restoring, so a later call with false that follows no call
                    // with true restores nothing.
                    m_previousVisibleFrame = null;
                    }
                }
            }
        }
    }
