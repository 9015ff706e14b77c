using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.UI
{
    using Bentley.Connect.Advisor.Logging;
    using Bentley.Connect.Advisor.UI.Properties;
    using System.IO.Compression;

    /// <summary>
    /// Class to hold various settings pertaining to the periodic updation of RSS feeds.
    /// </summary>
    internal static class RSSFeedSettings
    {
        /// <summary>
        /// Version of the data in the file-stack cache.
        /// If the file version changes, and the cache data is not the same, the cache will be trashed and started over fresh
        /// </summary>
        private const string CurrentDataVersion = "2";    //string version of the file data that this supports
        private static readonly int m_DefaultRefreshRateInMinutes = 15;
        private static readonly DateTime m_DefaultLastUpdateTime = new DateTime(2010, 1, 1);
        private static readonly bool m_DefaultShowPopup = true;
        /// <summary>
        /// Stays null if the static constructor fails. Every member that then reads it will throw.
        /// </summary>
        private static CacheDb s_cache = null;
        private static object s_CheckCacheAgeLock = new object();
        private static DateTime s_cacheCheckTime;

        /// <summary>
        /// Keys, corresponding to various settings, for the dictionary.
        /// </summary> 
        public enum m_Keys
        {
            /// <summary>
            /// The ToString() of each member is the key in the store. Renaming a member stops its
            /// stored value from being found.
            /// </summary>
            REFRESH_RATE_IN_MINUTES = 0,
            LAST_UPDATE_DATETIME = 1,
            SHOW_POPUP_DIALOG = 2,
            UserID = 3
        }

        internal static int DefaultRefreshRateInMinutes
        {
            get
            {
                return m_DefaultRefreshRateInMinutes;
            }
        }

        /// <summary>
        /// Gets the default last update time.
        /// </summary>
        public static DateTime DefaultLastUpdateTime
        {
            get { return m_DefaultLastUpdateTime; }
        }

        /// <summary>
        /// Gets the default value for show pop-up notifications.
        /// </summary>
        public static bool DefaultShowPopup
        {
            get { return m_DefaultShowPopup; }
        }

        /// <summary>
        /// Default TimeSpan after which update has to be checked
        /// </summary>
        private static readonly TimeSpan DEFAULT_INTERVAL_TIME;

        /// <summary>
        /// Current TimeSpan after which update has to be checked
        /// </summary>
        private static TimeSpan m_intervalTime;

        /// <summary>
        /// Get or set the refresh rate in minutes
        /// </summary>
        public static TimeSpan INTERVAL_TIME
        {
            get
            {
                string refreshRateString = null;
                // Zero means "not loaded yet". The setter refuses zero, so a loaded value is never
                // zero.
                if (!TimeSpan.Zero.Equals(m_intervalTime))
                {
                    return m_intervalTime;
                }

                //try to get it from the LocalState\RSSFeedSettings.sqlite ...
                if (TryGetValue(m_Keys.REFRESH_RATE_IN_MINUTES.ToString(), out refreshRateString))
                {
                    // The value is stored as whole minutes, so "15" gives a 15-minute interval.
                    m_intervalTime = TimeSpan.FromMinutes(double.Parse(refreshRateString));
                    return m_intervalTime;
                }

                // need to use default
                return DEFAULT_INTERVAL_TIME;
            }

            set
            {
                string refreshRateString = null;
                if (TimeSpan.Zero.Equals(value))
                {
                    throw new ArgumentException("Feeds refresh rate should be greater than 0.0");
                }
                else
                {
                    // Rounds to whole minutes with banker's rounding. For example, 90 seconds
                    // (1.5) becomes 2 minutes, and 150 seconds (2.5) also becomes 2. The memory
                    // value is set before the store write, so the getter returns it even if the
                    // write throws.
                    m_intervalTime = TimeSpan.FromMinutes(Convert.ToInt32(value.TotalMinutes));

                    //delete if old value exists
                    if (TryGetValue(m_Keys.REFRESH_RATE_IN_MINUTES.ToString(), out refreshRateString))
                    {
                        ClearEntry(m_Keys.REFRESH_RATE_IN_MINUTES.ToString());
                    }

                    //save the new value to the sqlitedb
                    AddEntry(m_Keys.REFRESH_RATE_IN_MINUTES.ToString(), Convert.ToInt32(value.TotalMinutes).ToString());
                }
            }
        }

        /// <summary>
        /// Gets the last update on which recent news was read.
        /// </summary>
        public static DateTime LAST_UPDATE
        {
            get
            {
                return new DateTime();
            }
        }


        /// <summary>
        /// Current show pop-up dialog boolean value
        /// </summary>
        private static string m_showPopup = null;

        /// <summary>
        /// Get or set the show-pop up boolean.
        /// </summary>
        public static bool SHOW_POPUP
        {
            get
            {
                // Holds "True" or "False" from bool.ToString(), and null until first loaded or
                // set.
                if (m_showPopup != null)
                    return Boolean.Parse(m_showPopup);

                string showPupString = null;
                //try to get it from the LocalState\RSSFeedSettings.sqlite ...
                if (TryGetValue(m_Keys.SHOW_POPUP_DIALOG.ToString(), out showPupString))
                {
                    m_showPopup = showPupString;
                    return Boolean.Parse(m_showPopup);
                }

                // need to use default
                return DefaultShowPopup;

            }
            set
            {
                // The memory value is updated before the store, so the getter returns the new
                // value even if the store write throws.
                m_showPopup = value.ToString();
                string showPopupString = null;
                //delete if old value exists

                if (TryGetValue(m_Keys.SHOW_POPUP_DIALOG.ToString(), out showPopupString))
                {
                    ClearEntry(m_Keys.SHOW_POPUP_DIALOG.ToString());                    
                }

                //save the new value to the sqlitedb
                AddEntry(m_Keys.SHOW_POPUP_DIALOG.ToString(), value.ToString());
            }
        }

        /// <summary>
        /// Uses a 12-hour clock with an AM/PM designator, for example "03/07/2015 02:05:09 PM".
        /// </summary>
        private static string s_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        public static string DateTimeFormatString
        {
            get { return s_dateTimeFormatString; }
        }

        /// <summary>
        /// static ctor
        /// </summary> 
        static RSSFeedSettings()
        {
            // The directory must exist before CacheDb opens its file inside it. Any exception is
            // only logged, so the type still loads, but s_cache stays null.
            try
            {
                DEFAULT_INTERVAL_TIME = new TimeSpan(0, RSSFeedSettings.DefaultRefreshRateInMinutes, 0);

                CreateCacheDirectory();
                string appdataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Constants.AdvisoryServicePath is appended directly to the app-data path, so it
                // must start with a path separator.
                string cacheDbPathFileName = appdataFolderPath + Constants.AdvisoryServicePath + "\\" + Constants.AdvisoryServiceVersion + "\\RSSFeedSettings.sqlite";
                s_cache = new CacheDb(cacheDbPathFileName, CurrentDataVersion);
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Initialization of RSSFeedSettings", e);
            }
        }

        /// <summary>
        /// call this at ~10 minute intervals, as long as the app is running.
        /// </summary>
        public static void CheckCacheAge()
        {
            // The outer lock lets only one caller at a time start a check. Each call returns once
            // the task holds the cache monitor. The check itself finishes in the background, after
            // s_cacheCheckTime is written.
            object lockObject = s_CheckCacheAgeLock;
            lock (lockObject)
            {
                bool locksAcquired = false;
                Task task = Task.Run(() =>
                {
                    s_cache.MonitorEnter();
                    locksAcquired = true;
                    try
                    {
                        CacheCheck();
                    }
                    finally
                    {
                        s_cache.MonitorExit();
                    }
                });
                // Yields until the task has entered s_cache's monitor, so the method does not
                // return before the check has taken the lock.
                while (!locksAcquired && !task.IsCompleted)
                    System.Threading.Thread.Sleep(0);    //spin wait
                s_cacheCheckTime = DateTime.UtcNow;
            }
        }

        private static void CacheCheck()
        {
            // Only the empty key maps to true. A missing CHANGE_DATE becomes "" and clears the
            // store. Any other stored value is not in the dictionary, so the store is kept.
            Dictionary<string, bool> versions = new Dictionary<string, bool>
            {
                [""] = true                         //without a version number, we have to trust it, because we don't know any better; usually the first run
            };

            string serverCheckDate;
            s_cache.TryGetValue("CHANGE_DATE", out serverCheckDate);
            serverCheckDate = serverCheckDate ?? "";    //if no version has been written to the file stack, the server does not have a version file to check. Thus always clear the cache.
            try
            {
                bool clearCache = false;
                if (versions.ContainsKey(serverCheckDate))
                {
                    clearCache = versions[serverCheckDate];     //whether this is different from the current one or not
                }

                if (clearCache)
                {
                    s_cache.Clear();    //remove all files
                }
            }
            catch (Exception err)
            {
                CALogger.Instance.Error("check date on RSSFeedSettings", err);
                versions[serverCheckDate] = false;       //we think the version has not changed because we could not check. False alarm issues are usually worse than newsfeeds being unavailable anyway.
            }
        }

        private static void CreateCacheDirectory()
        {
            string appdataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string path = appdataFolderPath + Constants.AdvisoryServicePath + "\\" + Constants.AdvisoryServiceVersion;

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Updates/adds an entry to the dictionary.
        /// </summary>
        /// <param name="key">Key for the entry</param>
        /// <param name="value">Corresponding value for that entry</param>
        public static void AddEntry(string key, string value)
        {
            s_cache.AddEntry(key, value);
        }

        /// <summary>
        /// Clears the entry from the dictionary.
        /// </summary>
        /// <param name="key">Key for the entry to be cleared</param>
        public static void ClearEntry(string key)
        {
            s_cache.ClearEntry(key);
        }

        /// <summary>
        /// Tries to get the value corresponding to the key.
        /// </summary>
        /// <param name="key">Key for the entry</param>
        /// <param name="value">On return, this holds the corresponding value for the given key. If the key is not found, value is null.</param>
        /// <returns>Whether the key in question is present in the dictionary.</returns>
        public static bool TryGetValue(string key, out string value)
        {
            return s_cache.TryGetValue(key, out value);             //this returns null if not found, so we can recognize that different from an empty with same signature
        }

        /// <summary>
        /// Removes every stored setting, but m_intervalTime and m_showPopup keep their memory
        /// values. The getters go on returning them until the process restarts.
        /// </summary>
        public static void ClearCache()
        {
            s_cache.Clear();
        }
    }

}
