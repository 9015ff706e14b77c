/*
 * Shows short text notifications as popup windows stacked upward from the bottom-right of the
 * screen, with room for up to ten at once. The constructor works out ten fixed screen slots, and
 * DisplayLocations holds them. DisplayMessages is a parallel array of the same size whose entries
 * mark which slots are in use. Notify queues a message and immediately tries to place it: it
 * reserves the first free slot, then builds and shows the window on the main window's dispatcher.
 * Closing a popup frees its slot again, and clicking its button opens the folder of
 * m_downloadFilePath.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Bentley.Connect.Advisor.UI.ToastPopupNotifier
{
    using global::Common.Logging;
    /// <summary>
    /// Display Notification message.
    /// </summary>
    public class NotifyMessageManager
    {
        /// <summary>
        /// Logger.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(NotifyMessageManager));
        /// <summary>
        /// Index of the slot chosen by the most recent ShowNotification call, or -1 when every slot
        /// was taken.
        /// </summary>
        private int nextLocation;
        /// <summary>
        /// Read when a popup's button is clicked; while it stays empty, the click does nothing.
        /// </summary>
        public string m_downloadFilePath = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyMessageManager"/> class.
        /// </summary>
        public NotifyMessageManager(double screenWidth, double screenHeight, double popupWidth, double popupHeight)
        {
            // Both collections are indexed by slot number, so their sizes must match the loop
            // bound of 10 below.
            DisplayMessages = new NotifyMessageViewModel[10];
            DisplayLocations = new List<NotificationLocation>(10);
            this.QueuedMessages = new ConcurrentQueue<string>();
            // Every slot shares the same left edge, so the popups line up flush with the right
            // side of the screen.
            double startLeft = screenWidth - popupWidth;
            double startTop = screenHeight;
            for (int notificationCounter = 0; notificationCounter < 10;
                notificationCounter++)
            {
                // Slot 0 sits just above the bottom of the screen.
                if (notificationCounter == 0)
                {
                    DisplayLocations.Add(new NotificationLocation(startLeft,
                        startLeft, screenHeight, startTop - popupHeight));
                }
                else
                {
                    // Each later slot begins at the previous slot's ToTop and reaches popupHeight
                    // further up. For example, if slot 0's ToTop is 900 and popupHeight is 100,
                    // slot 1 spans 900 to 800.
                    NotificationLocation lastLocation = DisplayLocations[notificationCounter - 1];
                    DisplayLocations.Add(new NotificationLocation(startLeft,
                        startLeft, lastLocation.ToTop, lastLocation.ToTop - popupHeight));

                }
            }
        }
        /// <summary>
        /// Notify Message.
        /// </summary>
        /// <param name="message">QueuedMessages.</param>
        public void Notify(string message)
        {
            Logger.Debug("NotifyMessageManager - Started executing Notify function. Notification Message : " + message);
            // The message is queued and dequeued again straight away, so each call places at most
            // one message.
            this.QueuedMessages.Enqueue(message);
            this.ShowNotification();
            Logger.Debug("NotifyMessageManager - Notify Completed. ");
        }

        /// <summary>
        /// Get QueuedMessages.
        /// </summary>
        protected ConcurrentQueue<string> QueuedMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Get DisplayLocations.
        /// </summary>
        protected List<NotificationLocation> DisplayLocations
        {
            get;
            set;
        }
        /// <summary>
        /// Get DisplayMessages.
        /// </summary>
        protected NotifyMessageViewModel[] DisplayMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Get DisplayMessages object Location in model.
        /// </summary>
        /// <returns>Location object.</returns>
        private int FindLocation()
        {
            // This is a first-fit search, so a slot freed low on the screen is reused before any
            // higher one.
            for (int i = 0; i < this.DisplayMessages.Length; i++)
            {
                if (this.DisplayMessages[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Show pop up window.
        /// </summary>
        private void ShowNotification()
        {
            Logger.Debug("NotifyMessageManager - Started executing ShowNotification function. ");
            Dispatcher uiDispatcher = Application.Current.MainWindow.Dispatcher;
            string message = string.Empty;
            // TryDequeue can return false if another caller took the message first; in that case
            // nothing is shown.
            if (this.QueuedMessages.TryDequeue(out message))
            {
                Logger.Debug("NotifyMessageManager - Retrieved message from queue. ");
                
                    PopupNotification notification = new PopupNotification();
                    notification.Closing += this.window_Closing;
                    notification.OnCAButtonClickEvent += this.window_OnCAButtonClickEvent;
                    this.nextLocation = this.FindLocation();
                    // When all ten slots are occupied, the dequeued message is neither shown nor
                    // put back on the queue.
                    if (this.nextLocation > -1)
                    {
                        Logger.Debug("NotifyMessageManager - Location to display notification message. nextLocation : "+ this.nextLocation.ToString());
                        NotifyMessageViewModel viewModel = new NotifyMessageViewModel(
                            message,
                            this.DisplayLocations[this.nextLocation],
                            notification);
                        // The slot is reserved right here, before the window appears, so a Notify
                        // call made before the dispatcher runs cannot pick the same slot.
                        this.DisplayMessages[this.nextLocation] = viewModel;
                        Logger.Debug("NotifyMessageManager - Created  NotifyMessageViewModel. ");
                        // now it's time to display the message
                        uiDispatcher.BeginInvoke(DispatcherPriority.Background, new MethodInvoker(delegate
                        {
                            Logger.Debug("NotifyMessageManager - Inside BeginInvoke. ");
                            // just set the owner window to the main window to 
                            // make sure the opening window is still in foreground
                            notification.Owner = UIController.ConnectAdvisorMainWindow;
                            // window_Closing later uses this DataContext to find which slot to
                            // free.
                            notification.DataContext = viewModel;
                            notification.ShowInTaskbar = false;
                            notification.NotificationMsg.Content = new TextBlock
                            {
                                Text = viewModel.Message,
                                ToolTip = viewModel.Message,
                                TextAlignment = TextAlignment.Left,
                                TextWrapping = TextWrapping.Wrap
                            };
                            Logger.Debug("NotifyMessageManager - Showing notification message ");
                            notification.Show();
                        }));
                    }
            }
            
        }

        /// <summary>
        /// Handles Closing.
        /// </summary>
        /// <param name="sender">source of event.</param>
        /// <param name="e">CancelEventArgs.</param>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            Window closingWindow = sender as Window;
            // The closing window is matched to its slot through its view model. If the sender is
            // not a Window, or its view model is not found, no slot is freed.
            int closingLocation = closingWindow != null
                ? Array.IndexOf(this.DisplayMessages, closingWindow.DataContext as NotifyMessageViewModel)
                : -1;
            if (closingLocation > -1)
            {
                this.DisplayMessages[closingLocation] = null;
            }
            Logger.Debug("NotifyMessageManager - closed popup");
        }


        /// <summary>
        /// Handles Click.
        /// </summary>
        /// <param name="sender">source of event.</param>
        /// <param name="param">argument.</param>
        private void window_OnCAButtonClickEvent(object sender, object param)
        {
            try
            {
                // Explorer is opened only when a path is set and its containing directory exists.
                // The directory name is quoted so paths that contain spaces are passed as a single
                // argument.
                if (!string.IsNullOrEmpty(m_downloadFilePath) && Directory.Exists(Path.GetDirectoryName(m_downloadFilePath)))
                {
                    Process.Start("explorer.exe", "\"" + Path.GetDirectoryName(m_downloadFilePath) + "\"");
                }
            }
            catch (Exception ex)
            {
                // A failure to start Explorer is only logged; it does not propagate back to the
                // popup's click handler.
                Logger.Error("window_OnCAButtonClickEvent", ex);
            }
        }
        /// <summary>
        /// MethodInvoker.
        /// </summary>
        private delegate void MethodInvoker();

      
    }
}
