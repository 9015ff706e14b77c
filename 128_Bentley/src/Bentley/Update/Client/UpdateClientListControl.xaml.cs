using System;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Update.Client
    {
    /// <summary>
    /// Interaction logic for UpdateClientListControl.xaml
    /// </summary>
    public partial class UpdateClientListControl : UserControl
        {
        public UpdateClientListControl ()
            {
            //install global event handler to handle when application's being shutdown
            InitializeComponent ();
            // Subscribes on the dispatcher of the creating thread; each instance adds its own
            // handler.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.ShutdownStarted += new EventHandler (Dispatcher_ShutdownStarted);
            }

        void Dispatcher_ShutdownStarted (object sender, EventArgs e)
            {
            // Runs once the dispatcher begins shutting down, so whatever DataContext is bound at
            // that moment is the one released; a context replaced earlier is not handled here.
            Utils.CheckAndDispose (this.DataContext); //cleanup the resource
            }

        /// <summary>
        /// On user click on the button, will trigger from Expand to collapse(or opposite) the whole CriticalUpdates Group Listing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void ExpandButton_MouseDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
            //first determine the visiable status of the collapsed icon
            if (CriticalUpdateCollapsed.Visibility == Visibility.Hidden)
                {
                // The two arrows always swap together, so exactly one is visible after this step
                // and drives the list visibility below.
                CriticalUpdateCollapsed.Visibility = Visibility.Visible;
                CriticalUpdateVisible.Visibility = Visibility.Hidden;
                }
            else if (CriticalUpdateCollapsed.Visibility == Visibility.Visible)
                {
                CriticalUpdateCollapsed.Visibility = Visibility.Hidden;
                CriticalUpdateVisible.Visibility = Visibility.Visible;
                }

            //at this step only 1 icon is visible than the other.
            //Next - actually collapses/shows the group
            if (CriticalUpdateVisible.Visibility == Visibility.Visible)
                { CriticalUpdatesListControl.Visibility = Visibility.Visible; }
            else if (CriticalUpdateVisible.Visibility == Visibility.Hidden)
                {
                // Collapsed rather than Hidden, so the list gives up its row space when the group
                // is closed.
                CriticalUpdatesListControl.Visibility = Visibility.Collapsed;
                }
            }

        private void GroupCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(!GroupCheckBox.IsChecked.HasValue)
            {
                // A click that would leave the box undecided (IsChecked null) is turned into
                // unchecked, so the user only ever sees checked or unchecked.
                GroupCheckBox.IsChecked = false;
            }
        }

        }
    }
