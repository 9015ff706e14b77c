/*
 * COM view of a single notification message, returned in arrays by GetNotifications. Unlike the
 * file and folder views, every property is read-write.
 */
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2.Interface
{
    [ComVisible(true)]
    [Guid("ADE667A4-7646-46E2-9C93-9BB0DF83AA73")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INotification
    {
        /// <summary>
        /// A string, the type MarkNotificationAsRead takes as its messageId argument.
        /// </summary>
        [DispId(1)]
        string MessageId { get; set; }

        [DispId(2)]
        string MessageContent { get; set; }

        [DispId(3)]
        string CreatedDate { get; set; }

        [DispId(4)]
        bool IsRead { get; set; }

        [DispId(5)]
        string Subject { get; set; }

        [DispId(6)]
        string TopicName { get; set; }

        [DispId(7)]
        string Url { get; set; }
    }
}
