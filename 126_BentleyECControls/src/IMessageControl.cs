namespace Bentley.EC.Controls
{
    /// <summary>
    /// Adds a queue of notification messages on top of the single status message.
    /// </summary>
    public interface IMessageControl : IStatusControl
    {
        /// <summary>
        /// Add a notification message to the control.
        /// </summary>
        /// <param name="message">A notification message.</param>
        /// <remarks>Notification messages are displayed with an icon and are kept on queque
        /// until requested to be cleared.  If you request additions via a remote function
        /// call, you should call Application.DoEvents after the call to ensure the message
        /// is displayed sequentially before your operation is able to clear it.</remarks>
        void AddNotificationMessage(string message);

        /// <summary>
        /// Clear the current list of notification messages.
        /// </summary>
        /// <returns>Yes, if messages were cleared.  No if there were no messages.</returns>
        /// <remarks>This should be called when status information is no longer relevant.</remarks>
        bool ClearNotificationMessages();
    }
}
