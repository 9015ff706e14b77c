using System;
using System.Globalization;
using Bentley.Update.Client;

namespace Bentley.Update.Data
{
    /// <summary>
    /// The update client's settings, each read from and written to its SettingAttribute row on
    /// every call. A setting with no row reads as its type's default.
    /// </summary>
    public class UpdateSettings : ISettings
    {
        private readonly Database m_database;

        internal UpdateSettings(Database database)
        {
            m_database = database;
        }

        private long GetInt(string key)
        {
            SettingAttribute setting = m_database.GetSetting(key);
            return setting != null && setting.IntValue.HasValue ? setting.IntValue.Value : 0;
        }

        private string GetString(string key)
        {
            SettingAttribute setting = m_database.GetSetting(key);
            return setting != null ? setting.StringValue : null;
        }

        private void Set(string key, string stringValue, long? intValue)
        {
            SettingAttribute setting = SettingAttribute.CreateSettingAttribute(key);
            setting.StringValue = stringValue;
            setting.IntValue = intValue;
            m_database.SaveSetting(setting);
        }

        /// <summary>When updates were last checked for; DateTime.MinValue before the first check.</summary>
        public DateTime LastCheckUpdateDate
        {
            get
            {
                DateTime date;
                return DateTime.TryParse(GetString("LastCheckUpdateDate"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? date : DateTime.MinValue;
            }
            set { Set("LastCheckUpdateDate", value.ToString("o", CultureInfo.InvariantCulture), null); }
        }

        /// <summary>The same stored date as LastCheckUpdateDate.</summary>
        public DateTime LastCheckedDate
        {
            get { return LastCheckUpdateDate; }
        }

        public string DownloadFolder
        {
            get { return GetString("DownloadFolder"); }
            set { Set("DownloadFolder", value, null); }
        }

        /// <summary>The stored CheckUpdateOptions value.</summary>
        public int CheckUpdateOption
        {
            get { return (int)GetInt("CheckUpdateOption"); }
        }

        /// <summary>The stored Weekday value of a weekly check.</summary>
        public int CheckUpdateDay
        {
            get { return (int)GetInt("CheckUpdateDay"); }
        }

        /// <summary>The time of day of a scheduled check (stored in ticks).</summary>
        public TimeSpan TimeOfDay
        {
            get { return TimeSpan.FromTicks(GetInt("TimeOfDay")); }
        }

        public bool IsCheckUpdateEnabled
        {
            get { return GetInt("IsCheckUpdateEnabled") != 0; }
        }

        public bool IsRecommendedProductAllowed
        {
            get { return GetInt("IsRecommendedProductAllowed") != 0; }
        }

        public bool IsRecommendedUpdateAllowed
        {
            get { return GetInt("IsRecommendedUpdateAllowed") != 0; }
        }

        public IPackageSetting GetPackageSetting(string packageId)
        {
            return m_database.GetPackage(packageId);
        }
    }
}
