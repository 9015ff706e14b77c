namespace Bentley.UsageLogging.ApiContracts.Notification
{
    using Bentley.UsageLogging.ApiContracts.Common;
    using System.Threading.Tasks;

    /// <summary>
    /// Notification service client.
    /// </summary>
    public interface INotificationServiceClient
    {
        /// <summary>
        /// Posts a notification message which will be delivered as an email to the address attached to the ult id supplied.
        /// </summary>
        /// <param name="message">The notification message.</param>
        /// <returns>An ApiResponse with an accompanying http status code etc.</returns>
        Task<ApiResponse> PostNotificationMessage(NotificationMessage message);
    }
}
