/*
 * Declares notification calls authenticated by a notification JWT string and a uuid instead of a
 * SessionToken. They cover counting new notifications, listing, polling, marking messages read and
 * deleting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface INotificationsClient : IBaseClient
    {
        Task<int> GetNewNotificationCountAsync(string notificationJwt, string uuid);
        /// <summary>
        /// When omitted, count defaults to 10 and orderBy to null.
        /// </summary>
        Task<NotificationMessages> GetAllNotificationsAsync(string notificationJwt, string uuid, int count = 10, string orderBy = null);
        /// <summary>
        /// newerThan defaults to null when omitted.
        /// </summary>
        Task<NotificationMessages> GetPollNotificationsAsync(string notificationJwt, string uuid, string newerThan = null);
        Task<bool> BulkSetNotificationsAsReadAsync(string notificationJwt, string uuid, List<string> messageIds);
        Task<bool> DeleteNotificationAsync(string notificationJwt, string uuid, string messageIds);
        /// <summary>
        /// read defaults to true, so passing false sets the flag the other way.
        /// </summary>
        Task<bool> SetNotificationAsReadAsync(string notificationJwt, string uuid, string messageId, bool read = true);
    }
}
