using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Cloud.Interface;
using Bentley.Select.Shareable;
using Common.Logging;
using System;
using Bentley.Cloud.ThickClient.Util;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Bentley.Connect.Client
{
    /// <summary>
    /// Keeps the list of notifications of the logged in user.
    /// This service assumes that NotificationService.GetNotifications() is the initial call to be considered accurate
    ///     as far as the number and content of INotifications are concerned.
    /// This service assumes that ListenToNotificationService20() is conditional and will manage/update the 
    ///     state of m_notifications lists, exposing its keep in the public GetNotifications() call.
    /// </summary>
    internal class NotificationService : INotificationService
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(NotificationService));

        /// <summary>
        /// Two notifications are equal only when Id, category Id and read state all match, so a
        /// change in read state makes them unequal.
        /// </summary>
        private class INotificationComparer : IEqualityComparer<INotification>
        {
            public bool Equals(INotification x, INotification y)
            {
                //Check whether the compared objects reference the same data.
                if (ReferenceEquals(x, y)) return true;

                //Check whether any of the compared objects is null.
                if (x is null || y is null) return false;

                //Check whether the notification' properties are equal.
                return x.Id == y.Id
                    && x.Category.Id == y.Category.Id
                    && x.IsRead == y.IsRead;
            }
            /// <summary>
            /// The hash leaves IsRead out, which keeps equal items on equal hashes while items
            /// differing only in read state share a hash.
            /// </summary>
            public int GetHashCode(INotification p)
            {
                // Check whether the object is p.
                if (p is null) return 0;

                // Get hash code for the Category field if it is not null.
                int hashCategory = p.Category == null ? 0 : p.Category.GetHashCode();

                // Get hash code for the Id field.
                int hashId = p.Id.GetHashCode();

                //Calculate the hash code for the notification.
                return hashCategory ^ hashId;
            }
        }
        /// <summary>
        /// contains the list of notification objects
        /// </summary>
        IEnumerable<INotification> m_notifications = new List<INotification>();

        /// <summary>
        /// Indicates whether service is listening to new notifications.
        /// </summary>
        volatile bool m_listeningForNewNotifications = false;

        /// <summary>
        /// Indicates the service is currently sleeping/throttling notifications to subscribers.
        /// </summary>
        volatile bool m_sleepingBeforeNotifyingSubscribers = false;


        /// <summary>
        /// The timer and isExecuting are never set in this class; only the lock is used.
        /// </summary>
        System.Threading.Timer m_timer = null;
        private readonly object _refreshLock = new object();     // to lock changes in refresh function
        private volatile bool isExecuting = false;

        /// <summary>
        /// Initializes the Notification generator singleton object.
        /// </summary>
        public NotificationService()
        {
            // Loads the list once at construction; when no user is logged in this is empty until
            // the login event reloads it.
            m_notifications = GetNotificationsFormServer();

            Manager.UserHasLoggedIn += (s, e) =>
            {
                // A fresh login replaces the whole list from the server before listening, so
                // messages held from a previous session are dropped.
                m_notifications = GetNotificationsFormServer();
                ListenToNotificationService20();
            };

            // Covers a login that happened before this service was built, when the login event has
            // already fired.
            if (Manager.GetManager().UserLoginSucceeded)
            {
                ListenToNotificationService20();
            }

            Manager.UserHasLoggedOut += LogoutEventHandler;
        }

        /// <summary>
        /// Begin/continue listening for new notifications from Notifications Service 2.0 (over SignalR).
        /// </summary>
        private void ListenToNotificationService20()
        {
            // Ensure logged in, exit if not.
            if (!Manager.GetManager().UserLoginSucceeded) return;

            // Ensure we haven't already hooked in.
            if (!m_listeningForNewNotifications)
            {
                s_logger.Debug("Hooking into event to listen for NotSvc20/SignalRHub messages");
                Manager.GetManager().UserManager.NewNotificationForUser +=
                    (object sender, INotificationMessage n) =>
                    {
                        // Runs on the UI thread, so list changes and the throttle flag are only
                        // written from there.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            lock (_refreshLock)     //  limit write access to "isExecuting" by other threads
                            {
                                // Existing entries are matched by Id alone, not by the comparer,
                                // so any new message with a known Id replaces the old one whole.
                                var msgJustReceived = n.ToNotificationContainer();

                                //// does it exist?
                                var notifyMessage = m_notifications.FirstOrDefault(msg => msg.Id == msgJustReceived.Id);
                                if (notifyMessage != null)
                                {
                                    try
                                    {
                                        s_logger.Debug($"notification {msgJustReceived.Id} is already in list. Updating properties");

                                        // Builds a new list instead of editing in place, so
                                        // readers that already hold the old enumerable keep a
                                        // stable snapshot; the replaced item moves to the end.
                                        var listCopy = m_notifications.Where(msg => msg.Id != msgJustReceived.Id).ToList();
                                        listCopy.Add(msgJustReceived);
                                        m_notifications = listCopy;
                                    }
                                    catch (Exception e)
                                    {
                                        s_logger.Error($"Error updating existing message with id={msgJustReceived.Id}", e);
                                    }
                                }
                                else
                                {
                                    // Concat is lazy, so each new message stacks one more wrapper
                                    // over the earlier list rather than copying it.
                                    IEnumerable<INotification> listCopy = m_notifications.Concat(new INotification[] { n.ToNotificationContainer() });
                                    m_notifications = listCopy;
                                }
                            }   // lock

                            //
                            //  Notify subscribers to getNotifications() about a possibly changed list.
                            //
                            if (!m_sleepingBeforeNotifyingSubscribers)
                            {
                                // Only one delayed notify runs at a time; messages arriving during
                                // the 10 second wait are covered by the one event raised at its
                                // end.
                                try
                                {
                                    Task task = Task.Run(async () =>
                                    {
                                        m_sleepingBeforeNotifyingSubscribers = true;
                                        // give a chance for the UI to update before notifying subscribers
                                        await Task.Delay(10000);

                                        //++++++++++++++++++++++++++ Distribute to subscribers ++++++++++++++++++++++++++
                                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            // Raised on the UI thread with null event args;
                                            // handlers must not read them.
                                            NotificationListUpdated?.Invoke(this, null);
                                        });
                                        // Cleared only after subscribers return, so an exception
                                        // in a handler leaves the flag set and no further
                                        // notifications are sent.
                                        m_sleepingBeforeNotifyingSubscribers = false;
                                    });
                                } catch (Exception e)
                                {
                                    s_logger.Error($"Error when trying to fire task to alert subscribers to 'NotificationListUpdated'", e);
                                }
                            }
                        });
                    };

                // Start listening for notifications.
                s_logger.Debug("Starting NotSvc20/SignalRHub listener.");
                Manager.GetManager().UserManager.ListenForNewNotifications();
                // Set after the handler is attached, so a second call while listening never adds a
                // duplicate handler.
                m_listeningForNewNotifications = true;
            }
        }

        /// <summary>
        /// Called by client consumers, presumably from "MonitorClientSH" or "NotificationsViewModel"
        /// Wrapper for the m_notifications class field.
        /// </summary>
        public IEnumerable<INotification> GetNotifications()
        {
            try
            {
                return m_notifications;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("Error getting list of notifications from manager - {0}", e.Message);
                return new List<INotification>().AsEnumerable();
            }

        }

        /// <summary>
        /// Raised when the list of notifications may have changed.
        /// </summary>
        public event EventHandler<System.EventArgs> NotificationListUpdated;

        /// <summary>
        /// Handles logout by clearing local state and ending listener for new messages.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutEventHandler(object sender, System.EventArgs e)
        {
            // Logout clears the flag but does not remove the handler, so the next login attaches
            // another handler alongside the first.
            m_notifications = new List<INotification>();
            if (m_listeningForNewNotifications)
            {
                s_logger.Debug("Stopping NotSvc20/SignalRHub listener.");
                m_listeningForNewNotifications = false;
            }
        }

        /// <summary>
        /// Gets the notifications of the logged in user from the server.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<INotification> GetNotificationsFormServer()
        {
            // Returns an empty list when logged out or when the server returns null, so callers
            // never receive null.
            if (!Manager.GetManager().UserLoginSucceeded) return new List<INotification>().AsEnumerable();

            var serverPkgs = Manager.GetManager().UserManager.GetNotifications();
            if (serverPkgs == null) return new List<INotification>().AsEnumerable();

            List<INotification> notfications = new List<INotification>();

            serverPkgs.ForEach((n) => { notfications.Add(n.ToNotificationContainer()); });
            return notfications.AsEnumerable();
        }

        private bool AreListEqual(IEnumerable<INotification> a, IEnumerable<INotification> b)
        {
            // Compares in order, so the same items in a different order count as different.
            return a.SequenceEqual(b, new INotificationComparer());
        }

        /// <summary>
        /// Reads SampleNotifications.json from the application base folder; a missing file or a
        /// read error both give an empty list.
        /// </summary>
        private List<NotificationMessage> GetTestData()
        {
            try
            {
                var dll_folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory);
                var json_path = System.IO.Path.Combine(dll_folder, "SampleNotifications.json");
                s_logger.DebugFormat("{0} -Searching for test data file \"{1}\"", MethodBase.GetCurrentMethod().Name, json_path);
                if (!File.Exists(json_path))
                {
                    s_logger.DebugFormat("{0} -package file not found:  \"{1}\"", MethodBase.GetCurrentMethod().Name, json_path);
                    return new List<NotificationMessage>();
                }
                var jsonString = File.ReadAllText(json_path);
                var serializer = new JavaScriptSerializer();
                var items = serializer.Deserialize<List<NotificationMessage>>(jsonString);
                return items;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat(e.PrintAllExceptions());
            }

            return new List<NotificationMessage>();
        }
    }
}
