using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Bentley.Connect.Advisor.UI.ToastPopupNotifier
{
    using global::Common.Logging;
    /// <summary>
    /// Represents the CAUpdateNotifier window.
    /// </summary>
    public partial class PopupNotification : Window
    {
        
        private static ILog Logger = LogManager.GetLogger(typeof(PopupNotification));
        /// <summary>
        /// Define Notify delegate.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="param">object.</param>
        public delegate void CAButtonClickEvent(object sender, object param);

        /// <summary>
        /// Define Click event.
        /// </summary>
        public event CAButtonClickEvent OnCAButtonClickEvent;

        /// <summary>
        /// Init notification window.
        /// </summary>
        public PopupNotification()
        {
            InitializeComponent();
            PopupNotificationImage.Source = new BitmapImage(
                    new System.Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorInfo)));
        }

        /// <summary>
        /// Handles Click of Hide button.
        /// </summary>
        /// <param name="sender">source of event.</param>
        /// <param name="e">RoutedEventArgs.</param>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void HideButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closing raises Closing, which is how NotifyMessageManager frees this popup's
                // slot.
                this.Close();
            }
            catch (Exception ex)
            {
                Logger.Error("PopupNotification HideButton_Click", ex);
            }
        }

        /// <summary>
        /// Handles Click of popup button.
        /// </summary>
        /// <param name="sender">source of event.</param>
        /// <param name="e">RoutedEventArgs.</param>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void PopupButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The popup closes before the click event is raised, so its slot is free even if a
                // handler fails.
                this.Close();
                if (OnCAButtonClickEvent != null && OnCAButtonClickEvent.GetInvocationList().Count() > 0)
                {
                    OnCAButtonClickEvent(this, new object());
                }
            }
            catch (Exception ex)
            {
                Logger.Error("PopupNotification PopupButton_Click", ex);
            }
        }

        /// <summary>
        /// Animation Complete.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">eventArgs.</param>
        private void DoubleAnimation_Completed(object sender, EventArgs e)
        {
            // The storyboard waits 8 seconds, then fades over 2 seconds, so an untouched toast
            // closes about 10 seconds after it loads.
            Dispatcher uiDispatcher = Application.Current.MainWindow.Dispatcher;
            Logger.Debug("PopupNotification - closing notification popup ");
            // The close is queued on the UI dispatcher at background priority, so it runs after
            // the animation's completion work finishes.
            uiDispatcher.BeginInvoke(DispatcherPriority.Background, new MethodInvoker(delegate
            {
                this.Close();
            }));
        }

        /// <summary>
        /// MethodInvoker.
        /// </summary>
        private delegate void MethodInvoker();
    }
}
