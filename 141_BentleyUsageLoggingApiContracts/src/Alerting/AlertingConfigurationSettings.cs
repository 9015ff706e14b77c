using Newtonsoft.Json;
using System.Runtime.Serialization;
using System;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents alerting configuration settings information for an alert product and feature.
    /// </summary>
    [DataContract]
    public class AlertingConfigurationSettings
    {
        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the feature string.
        /// </summary>
        [JsonProperty("fstr", Required = Required.Default)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the alert threshold.
        /// </summary>
        [JsonProperty("alertThreshold", Required = Required.Always)]
        [DataMember(Name = "alertThreshold")]
        public int AlertThreshold { get; set; }

        /// <summary>
        /// Gets or sets whether the user alerts are enabled or not.
        /// </summary>
        [JsonProperty("userAlerts", Required = Required.Always)]
        [DataMember(Name = "userAlerts")]
        public bool UserAlertsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the frequency for administator emails.
        /// </summary>
        [JsonProperty("adminNotifyFreq", Required = Required.Always)]
        [DataMember(Name = "adminNotifyFreq")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public NotificationFrequency AdminNotificationFrequency { get; set; }

        /// <summary>
        /// Gets or sets the threshold for adminstrator emails.
        /// </summary>
        [JsonProperty("adminNotifyThreshold", Required = Required.Always)]
        [DataMember(Name = "adminNotifyThreshold")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public NotificationThreshold AdminNotificationThreshold { get; set; }

        /// <summary>
        /// Gets or sets the last modified UTC date and time of the user/admin notification settings
        /// </summary>
        [JsonProperty("lmtUtc", Required = Required.Default)]
        [DataMember(Name = "lmtUtc")]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Updates the alerting configuration settings for the specified alert product and feature.
        /// </summary>
        /// <param name="alertingSettings"></param>
        public void Update(AlertingConfigurationSettings alertingSettings)
        {
            // A null source is ignored rather than treated as an error.
            if (alertingSettings == null)
            {
                return;
            }

            // Unlike AlertingConfiguration.Update, this copies every value unconditionally: the
            // types are non-nullable, so the source must be fully populated. Default values such
            // as 0 or false overwrite existing ones.
            this.LastModified = alertingSettings.LastModified;
            // ProductId and FeatureString are not copied; they identify which setting this is, so
            // the caller is expected to have matched them beforehand.
            this.AlertThreshold = alertingSettings.AlertThreshold;
            // LastModified is taken from the source, not set to the current time, so the caller
            // must stamp it.
            this.UserAlertsEnabled = alertingSettings.UserAlertsEnabled;
            this.AdminNotificationFrequency = alertingSettings.AdminNotificationFrequency;
            this.AdminNotificationThreshold = alertingSettings.AdminNotificationThreshold;
        }
    }
}
