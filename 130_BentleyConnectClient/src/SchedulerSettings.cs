/*
 * Exposes update-scheduler settings to the update client through one lazily created instance.
 * Apart from the in-memory CanCloseSession flag, each property reads the shared update database's
 * settings on every access, so callers see the stored values at the moment of the call. The two
 * enum-typed properties cast stored numbers and return a fixed default when reading throws.
 */
using Bentley.Update.Client;
using Bentley.Update.Data;
using Common.Logging;
using System;

namespace Bentley.Connect.Client
{
    internal class SchedulerSettings : ISchedulerSettings
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(SchedulerSettings));

        /// <summary>
        /// Created on first access to Settings; the private constructor leaves Settings as the only
        /// way to obtain an instance.
        /// </summary>
        private static SchedulerSettings sSettings;
        /// <summary>
        /// Starts as true and is kept only in memory, so it does not persist across processes.
        /// </summary>
        private bool m_canCloseSession = true;

        private SchedulerSettings()
        {
        }

        public static SchedulerSettings Settings
        {
            get
            {
                if (sSettings == null)
                    sSettings = new SchedulerSettings();
                return sSettings;
            }
        }

        /// <summary>
        /// Used to make sure scheduler does not close the the main session
        /// </summary>
        public bool CanCloseSession
        {
            get
            {
                return m_canCloseSession;
            }
            set
            {
                m_canCloseSession = value;
            }
        }

        /// <summary>
        /// Check update option
        /// </summary>
        public Bentley.Update.Client.CheckUpdateOptions CheckUpdateOption
        {
            get
            {
                // Default used when reading or converting the stored option throws.
                CheckUpdateOptions enumResult = CheckUpdateOptions.Minor;
                try
                {
                    var timerValue = Bentley.Update.Data.Database.INSTANCE.Settings.CheckUpdateOption;
                    // An integer-to-enum cast does no range check, so a stored number with no
                    // matching member is returned as that raw value.
                    enumResult = (CheckUpdateOptions)timerValue;
                }
                catch (Exception e)
                {
                    // Logs the stored value together with the exception text.
                    s_logger.ErrorFormat("SchedulerSettings::CheckUpdateOption: Failed to set CheckUpdateOption for to enum for value {0}. Error {1}", Bentley.Update.Data.Database.INSTANCE.Settings.CheckUpdateOption, e.ToString());
                }
                return enumResult;
            }
        }

        /// <summary>
        /// Get allow recommnmdend products
        /// </summary>
        public bool IsRecommendedProductAllowed
        {
            get
            {
                return Bentley.Update.Data.Database.INSTANCE.Settings.IsRecommendedProductAllowed;
            }
        }

        /// <summary>
        /// Get allow recommended updates
        /// </summary>
        public bool IsRecommendedUpdateAllowed
        {
            get
            {
                return Bentley.Update.Data.Database.INSTANCE.Settings.IsRecommendedUpdateAllowed;
            }
        }

        /// <summary>
        /// last checked date
        /// </summary>
        public DateTime LastCheckedDate
        {
            get
            {
                return Bentley.Update.Data.Database.INSTANCE.Settings.LastCheckUpdateDate;
            }
        }

        /// <summary>
        /// Time of day.
        /// </summary>
        public TimeSpan TimeOfDay
        {
            get
            {
                return Bentley.Update.Data.Database.INSTANCE.Settings.TimeOfDay;
            }
        }

        /// <summary>
        /// Weekday
        /// </summary>
        public Weekday Weekday
        {
            get
            {
                try
                {
                    // The same unchecked cast applies here: any stored number becomes a Weekday
                    // value.
                    return (Weekday)Bentley.Update.Data.Database.INSTANCE.Settings.CheckUpdateDay;
                }
                catch (Exception e)
                {
                    s_logger.ErrorFormat("SchedulerSettings::Weekday failed to return stored value with error {0}", e.ToString());
                    // Weekday.None is returned whenever the settings read throws.
                    return Weekday.None;
                }
            }
        }
    }
}
