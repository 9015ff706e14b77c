using System.Windows;

namespace Bentley.Connect.Advisor.UI.ToastPopupNotifier
{

    /// <summary>
    /// Represents the view model for display notification message.
    /// </summary>
    public class NotifyMessageViewModel
    {
        /// <summary>
        /// Notification message.
        /// </summary>
        private readonly string _message;

        /// <summary>
        /// Notification message location.
        /// </summary>
        private readonly NotificationLocation _location;

        /// <summary>
        /// Notification message window to displayed.
        /// </summary>
        private Window _window;
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyMessageViewModel"/> class.
        /// </summary>
        /// <param name="message">Notification message.</param>
        /// <param name="location">Location to display the notification message.</param>
        /// <param name="window">Windows to display the message.</param>
        public NotifyMessageViewModel(string message, NotificationLocation location, Window window)
        {
            // The message and location are fixed for the life of the toast, and the popup binds
            // its Left and Top to the location's end values.
            this._message = message;
            this._location = location;
            // The window is stored here but no getter exposes it.
            this._window = window;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get { return this._message; }
        }

        /// <summary>
        /// Gets the display location of the message.
        /// </summary>
        public NotificationLocation Location
        {
            get { return this._location; }
        }

    }
}
