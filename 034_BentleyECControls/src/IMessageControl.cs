namespace Bentley.EC.Controls {
    /// <summary>
    /// An interface is used to manage the Visiblity and display status of control
    /// that implte to this interface. This interface is mainly used to display
    /// warning in Global Edit
    /// </summary>
    public interface IMessageControl : IStatusControl {
        #region Methods

        /// <summary>
        /// Clears the notification messages and returns whether any were removed.
        /// </summary>
        bool ClearNotificationMessages();

        /// <summary>
        /// Adds one message to the notifications shown.
        /// </summary>
        void AddNotificationMessage(string message);

        #endregion
    }
}
