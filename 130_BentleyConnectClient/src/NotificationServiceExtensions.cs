/*
 * Converts a notification message from the notification interface into a NotificationItem for the
 * notification list. Text fields are copied as they are, while the read flag, application id and
 * topic id are converted. The topic becomes a NotificationCategory, and Image is left null. Only
 * the two date fields are guarded: a null or unparsable date becomes DateTime.MinValue and is
 * logged. A failure in any other conversion, such as an Id that Guid.Parse rejects, leaves the
 * method with an exception.
 */
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using System;

namespace Bentley.Connect.Client
{
    public static class NotificationServiceExtensions
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(NotificationServiceExtensions));

        public static INotification ToNotificationContainer(this INotificationMessage notificationMessage)
        {
            var newObject = new NotificationItem()
            {
                IsRead = Convert.ToBoolean(notificationMessage.IsRead),
                ShortMessage = notificationMessage.ShortMessage,
                Id = Guid.Parse(notificationMessage.Id),
                Image = null,
                Url = notificationMessage.Url,
                ApplicationId = Convert.ToInt32(notificationMessage.ApplicationId),
                DesktopToast = notificationMessage.DesktopToast,
                Category = new NotificationCategory()
                {
                    Id = Convert.ToInt32(notificationMessage.TopicId),
                    DisplayString = notificationMessage.TopicName
                }
            };
            // Each date is parsed in its own try, so a bad CreatedDate still lets ReadDate be
            // read. The Id in the log message is already set by the initializer above.
            try
            {
                newObject.CreatedDate = notificationMessage.CreatedDate != null ? Convert.ToDateTime(notificationMessage.CreatedDate) : DateTime.MinValue;
            }
            catch(Exception e)
            {
                s_logger.Error($"Failed to parse 'CreatedDate' = '{notificationMessage.CreatedDate}' on notification[{newObject.Id}]", e);
                newObject.CreatedDate = DateTime.MinValue;
            }
            try
            {
                newObject.ReadDate = notificationMessage.ReadDate != null ? Convert.ToDateTime(notificationMessage.ReadDate) : DateTime.MinValue;
            }
            catch (Exception e)
            {
                s_logger.Error($"Failed to parse 'ReadDate' = '{notificationMessage.ReadDate}' on notification[{newObject.Id}]", e);
                newObject.ReadDate = DateTime.MinValue;
            }
            return newObject;
        }
    }
}
