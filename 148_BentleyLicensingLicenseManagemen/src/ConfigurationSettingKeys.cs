/*
 * Constant key strings for settings: licence durations for desktop, server and client, day counts
 * for pre-activation and trial, a timeout and a heartbeat. Each constant's value is exactly its
 * key text.
 */
namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Names of the application settings the licence engine reads.
    /// </summary>
    public static class ConfigurationSettingKeys
    {
        public const string KEY_LICENSEDURATION_DESKTOP = "LicenseDurationDesktop";
        public const string KEY_LICENSEDURATION_SERVER = "LicenseDurationServer";
        public const string KEY_LICENSEDURATION_CLIENT = "LicenseDurationClient";
        public const string KEY_DURATION_DAYS_PREACTIVATION = "DurationDaysPreActivation";
        public const string KEY_DURATION_DAYS_TRIAL = "DurationDaysTrial";
        public const string ULAS_TIMEOUT_SETTING_KEY = "UlasTimeout";
        public const string DEFAULT_HOT_USAGE_TRACKING_HEARTBEAT = "HotUsageTrackingHeartbeat";
    }
}
