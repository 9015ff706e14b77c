/*
 * Keeps a cached list of the signed-in user's personal publishing files and refreshes it when the
 * user logs in and on each tick of a repeating timer. Each refresh runs on a thread-pool task: it
 * fetches the list, sorts both lists by Id and compares them item by item on Id, Name and Size.
 * Only when they differ does it swap in the new list and raise FileListUpdated, both on the
 * application's UI dispatcher. A flag makes a refresh return early while another is still in
 * progress, and the timer interval comes from an application setting.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Client.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Bentley.Connect.Client
{
    public class PublishedFileListService : IPublishedFileListService
    {
        /// <summary>
        /// Starts as an empty list, so callers get an empty sequence rather than null until a
        /// signed-in load has happened.
        /// </summary>
        IEnumerable<PersonalPublishingFileInfo> m_publishedFiles = new List<PersonalPublishingFileInfo>();
        DispatcherTimer timer = null;
        readonly object _refreshLock = new object();
        volatile bool isExecuting = false;

        public PublishedFileListService()
        {
            if (Manager.GetManager().UserLoginSucceeded)
                m_publishedFiles = Manager.GetManager().UserManager.GetPersonalPublishingFiles();
            Manager.UserHasLoggedIn += DataRefreshEventHandler;
            // The timer is created on the thread that runs the constructor, so its ticks are
            // raised on that thread's dispatcher.
            StartRefreshTimer();
        }

        public IEnumerable<PersonalPublishingFileInfo> GetPublishedFiles()
        {
            try
            {
                return m_publishedFiles;
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("Error getting list of published files from manager - {0}", ex.Message);
            }

            return new List<PersonalPublishingFileInfo>().AsEnumerable();
        }

        public event EventHandler<EventArgs> FileListUpdated;

        void DataRefreshEventHandler(object sender, EventArgs e)
        {
            Task.Run(() =>
               {
                   //prevent entrance method invoke again.
                   if (!Manager.GetManager().UserLoginSucceeded) return;

                   // An overlapping refresh returns at once instead of waiting or being queued;
                   // the next tick or login tries again.
                   if (isExecuting) return;
                   LoggerManager.GetLogger().Trace("Refreshing files from server...");
                   isExecuting = true;
                   try
                   {
                   var files = Manager.GetManager().UserManager.GetPersonalPublishingFiles();
                   // Sorting both sides by Id means server order does not matter: cached [1, 2]
                   // and fetched [2, 1] compare equal, so no event is raised, but a changed Size
                   // or Name on item 2 makes them unequal.
                   if (!AreListEqual(m_publishedFiles.OrderBy(c => c.Id), files.OrderBy(c => c.Id)))
                   {
                       // Invoke blocks the task until the UI thread has done the swap and run the
                       // handlers, so isExecuting stays set through the handlers too.
                       Application.Current.Dispatcher.Invoke(()=> {
                           bool lockTaken = false;
                           try
                           {
                               //To this date, this update function could be entered more than once while it is still running. so add a lock to avoid race condition.
                               Monitor.Enter(_refreshLock, ref lockTaken);
                               m_publishedFiles = files;
                           }
                           finally
                           {
                               if (lockTaken)
                                   Monitor.Exit(_refreshLock);
                           }

                           // Handlers receive null event args and must read the list through
                           // GetPublishedFiles.
                           if (FileListUpdated != null)
                               FileListUpdated(this, null);
                       });
                   }
                   }
                   finally
                   {
                   // The flag is cleared even if fetching or comparing throws, so later
                   // refreshes still run.
                   isExecuting = false;
                   }
               });
        }

        private void StartRefreshTimer()
        {
            timer = new DispatcherTimer();
            timer.Interval = GetRefreshIntervalValue();
            timer.Tick += DataRefreshEventHandler;
            timer.Start();
        }

        private TimeSpan GetRefreshIntervalValue()
        {
            // With no setting the interval is 60 seconds; a setting of 90 gives 1 minute 30
            // seconds, because TimeSpan normalises the seconds.
            int seconds = ApplicationSettings.GetIntSetting("FileShares.RefreshIntervalInSeconds", 60);
            return new TimeSpan(0, 0, seconds);            
        }

        class PersonalPublishingFileInfoComparer : IEqualityComparer<PersonalPublishingFileInfo>
        {
            public bool Equals(PersonalPublishingFileInfo x, PersonalPublishingFileInfo y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
                return x.Id == y.Id && x.Name == y.Name && x.Size == y.Size;
            }

            public int GetHashCode(PersonalPublishingFileInfo p)
            {
                // Hashes only Id and Name, which stays consistent with Equals because items it
                // calls equal always share both.
                if (ReferenceEquals(p, null)) return 0;
                int hashProductName = p.Name == null ? 0 : p.Name.GetHashCode();
                int hashProductCode = p.Id.GetHashCode();
                return hashProductName ^ hashProductCode;
            }
        }

        private bool AreListEqual(IEnumerable<PersonalPublishingFileInfo> x, IEnumerable<PersonalPublishingFileInfo> y)
        {
            // Returns false when the lists differ in length, so any added or removed file counts
            // as a change.
            return x.SequenceEqual(y, new PersonalPublishingFileInfoComparer());
        }
    }
}
