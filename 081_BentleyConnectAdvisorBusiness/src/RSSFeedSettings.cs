/*
 * Keeps the feed refresh interval and the popup flag in a CacheDb file named
 * RSSFeedSettings.sqlite under the user's local application data folder, opened once by the static
 * constructor. INTERVAL_TIME and SHOW_POPUP read the store on first use and then serve an
 * in-memory copy. Their setters update both the copy and the store, clearing the key before adding
 * it. CheckCacheAge runs CacheCheck under the cache's own monitor, clearing the store when no
 * CHANGE_DATE entry exists.
 */
using System;
using Bentley.Connect.Advisor.Logging;
using System.Collections.Generic;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Threading;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
	/// Holds the application settings with consumers.
	/// </summary>
	public class RSSFeedSettings
    {
        // tthis data version triggers a clear of teh cache when upgrading
        // from a version that doesn't recognize teh structure of the settings
        private const string CurrentDataVersion = "2";

        private static readonly int m_DefaultRefreshRateInMinutes = 15;
        internal static int DefaultRefreshRateInMinutes
        {
            get { return RSSFeedSettings.m_DefaultRefreshRateInMinutes; }
        }

        private static readonly DateTime m_DefaultLastUpdateTime = new DateTime(2010, 1, 1);
        public static DateTime DefaultLastUpdateTime
        {
            get { return RSSFeedSettings.m_DefaultLastUpdateTime; }
        }

        private static readonly bool m_DefaultShowPopup = true;

        public static bool DefaultShowPopup
        {
            get { return RSSFeedSettings.m_DefaultShowPopup; }
        }

        // Cache database that stores values
        private static CacheDb s_cache;

        private static readonly TimeSpan DEFAULT_INTERVAL_TIME = new TimeSpan(0, DefaultRefreshRateInMinutes, 0);

        private static TimeSpan m_intervalTime = TimeSpan.Zero;

        private static string m_showPopup = null;

        public static TimeSpan INTERVAL_TIME
        {
	        get
	        {
                string value = String.Empty;
                // TimeSpan.Zero doubles as "not loaded yet"; a stored "30" is parsed as 30 minutes
                // and cached. With nothing stored the 15-minute default is returned but not
                // cached, so the store is queried again next time.
                if (!TimeSpan.Zero.Equals(m_intervalTime))
                    return m_intervalTime;
                 else if (TryGetValue(m_Keys.IntervalTime.ToString(), out value))
                {
                    m_intervalTime = TimeSpan.FromMinutes(double.Parse(value));
                    return m_intervalTime;
                }
                else
                    return DEFAULT_INTERVAL_TIME;
	        }
	        set 
	        { 
		        // Only an exact zero is rejected; the value is then rounded to whole minutes by
		        // Convert.ToInt32, which rounds halves to even, so 150 seconds (2.5 minutes)
		        // becomes 2 and 90 seconds (1.5) also becomes 2.
		        if (TimeSpan.Zero.Equals(value))
                    throw new ArgumentException("Feeds refresh rate should be greater than 0.0");
                string valuePresent = string.Empty;
                m_intervalTime = TimeSpan.FromMinutes(Convert.ToInt32(value.TotalMinutes));
                if(TryGetValue(m_Keys.IntervalTime.ToString(), out valuePresent))
                {
                    ClearEntry(m_Keys.IntervalTime.ToString());
                }
                AddEntry(m_Keys.IntervalTime.ToString(), Convert.ToInt32(value.TotalMinutes).ToString());
            }
        }
        public static DateTime LAST_UPDATE
        {
            get
            {
                // Always the default DateTime value, not DefaultLastUpdateTime and not anything
                // from the store.
                return new DateTime();
            }
        }
        public static bool SHOW_POPUP {
            get 
            {
                // m_showPopup holds the raw stored text once loaded, and null means the store has
                // not been read yet; with no entry the default true is returned without being
                // cached.
                if (m_showPopup != null)
                    return Boolean.Parse(m_showPopup);
                else
                {
                    string value = string.Empty;
                    if (TryGetValue(m_Keys.ShowPopup.ToString(), out value))
                    {
                        m_showPopup = value;
                        return Boolean.Parse(m_showPopup);
                    }
                    else
                        return DefaultShowPopup;
                }
            }
            set
            {
                // bool.ToString writes "True" or "False", which Boolean.Parse in the getter reads
                // back.
                m_showPopup = value.ToString();
                string valuePresent = string.Empty;
                if (TryGetValue(m_Keys.ShowPopup.ToString(), out valuePresent))
                {
                    ClearEntry(m_Keys.ShowPopup.ToString());
                }
                AddEntry(m_Keys.ShowPopup.ToString(), value.ToString());
            } 
        }

        /// <summary>
        /// 12-hour clock with an AM/PM designator, month before day.
        /// </summary>
        private static string s_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        public static string DateTimeFormatString
        {
            get { return RSSFeedSettings.s_dateTimeFormatString; }
        }

        static RSSFeedSettings()
        {
            try
            {
                // The directory must exist before CacheDb opens the file; if anything here throws,
                // the error is logged and s_cache stays null, so later cache calls fail.
                CreateCacheDirectory();
                var localApplicationDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var localfile = localApplicationDataDir
                    + Constants.AdvisoryServicePath
                    + "\\" + Constants.AdvisoryServiceVersion
                    + "\\RSSFeedSettings" + ".sqlite"; ;
                
                s_cache = new CacheDb(localfile, CurrentDataVersion);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Initialization of RSSFeedSettings", ex);
            }
        }
        private static object s_CheckCacheAgeLock = new object();
        private static DateTime s_cacheCheckTime = DateTime.MinValue;
        public static void CheckCacheAge()
        {
            lock (s_CheckCacheAgeLock)
            {
                // The loop below waits only until the pool task holds the cache monitor or has
                // finished, so CacheCheck may still be running when this method returns. The outer
                // lock serializes callers but does not cover the task's body.
                bool locksAcquired = false;//for making job synchronous
                var task=System.Threading.Tasks.Task.Run(() =>
                {
                    s_cache.MonitorEnter();
                    locksAcquired = true;//for making synchronous
                    try
                    {
                        CacheCheck();
                    }
                    finally
                    {
                        s_cache.MonitorExit();
                    }
                });
              
                while (!locksAcquired && !task.IsCompleted) Thread.Sleep(0);//for making job synchronous

                // Recorded once the wait ends, which can be before the check itself finishes.
                s_cacheCheckTime = DateTime.UtcNow;
            }
        }

        private static void CacheCheck()
        {
            
            // Maps a CHANGE_DATE value to whether the cache is cleared; only the empty string is
            // listed, so a missing or empty CHANGE_DATE clears the store and any other value
            // leaves it alone.
            Dictionary<string, bool> conversion = new Dictionary<string, bool>();
            conversion.Add("", true);
            string lastChangeDate = "";
            s_cache.TryGetValue("CHANGE_DATE", out lastChangeDate);
            // Null is normalized to empty because Dictionary lookups throw on a null key.
            if (null == lastChangeDate)
                lastChangeDate = "";
            try
            {
                bool shouldClearCache = false;
                if (conversion.ContainsKey(lastChangeDate))
                    shouldClearCache = conversion[lastChangeDate];

                if (shouldClearCache)
                    s_cache.Clear();
            }
            catch (Exception ex)
            {
                Logger.OperationError("check date on RSSFeedSettings", ex);
                conversion[lastChangeDate] = false;
            }
        }
        private static void CreateCacheDirectory()
        {
            var localApplicationDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Must match the folder the static constructor uses, which appends the settings file
            // name to it.
            var localdir = localApplicationDataDir                
                + Constants.AdvisoryServicePath
                + "\\" + Constants.AdvisoryServiceVersion;              
            
            if (!System.IO.Directory.Exists(localdir))
            {
                System.IO.Directory.CreateDirectory(localdir);
            }
        }

        /// <summary>
        /// These wrappers call s_cache without taking its monitor, unlike CheckCacheAge.
        /// </summary>
        public static void AddEntry(string key, string value)
        {
            s_cache.AddEntry(key, value);
        }
        public static void ClearEntry(string key)
        {
            s_cache.ClearEntry(key);
        }
        public static bool TryGetValue(string key, out string value)
        {
            return s_cache.TryGetValue(key, out value);
        }

        public static void ClearCache()
        {
            s_cache.Clear();
        }
    }
}
