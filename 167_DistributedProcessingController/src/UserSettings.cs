using System.Configuration;

namespace DistributedProcessingController
{
    /// <summary>
    /// The controller's settings for the user running it, kept in the user's configuration file.
    /// </summary>
    public class UserSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Groups whose jobs this machine works on (jobs of the all group are always worked on).
        /// </summary>
        [UserScopedSetting]
        public string[] Groups
        {
            get { return (string[])this["Groups"] ?? new string[0]; }
            set { this["Groups"] = value; }
        }

        /// <summary>Domain of the account the processing application runs as; empty for the current user.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Domain
        {
            get { return (string)this["Domain"]; }
            set { this["Domain"] = value; }
        }

        /// <summary>Account the processing application runs as; empty for the current user.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        /// <summary>Password of that account, encrypted with Crypto; empty for none.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        /// <summary>Number of processors to use; -1 lets the controller choose.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public int ProcessorCount
        {
            get { return (int)this["ProcessorCount"]; }
            set { this["ProcessorCount"] = value; }
        }

        /// <summary>
        /// The weekly schedule, one character an hour from Sunday 0:00 on: '1' where the processors
        /// are enabled. Empty: never enabled by schedule.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Schedule
        {
            get { return (string)this["Schedule"]; }
            set { this["Schedule"] = value; }
        }
    }
}
