using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents the alerting configuration.
    /// </summary>
    [DataContract]
    public class AlertingConfiguration
    {
        /// <summary>
        /// Gets the etag (document id) of the alerting configuration.
        /// </summary>
        [JsonProperty("_etag", Required = Required.Default)]
        [DataMember(Name = "_etag")]
        public string eTag { get; private set; }

        /// <summary>
        /// Gets the document id of the alert configuration. The id is equal to the ultimate id suffixed with "::" and
        /// suffixed with the administrator site country/region in ISO 3166-Alpha2.
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        [DataMember(Name = "id")]
        public string Id
        {
            // The id is always computed from UltimateId and CountryIso and never stored, so
            // changing either value changes the document id.
            get
            {
                // For example, ultimate id 1001 and country "US" give "1001::us".
                return AlertingConfiguration.GetKey(UltimateId, CountryIso);
            }

            // The empty setter lets the serializer assign "id" on deserialization without error,
            // but the incoming value is discarded.
            private set
            { }
        }

        /// <summary>
        /// Gets the partition key for the document.
        /// </summary>
        [JsonProperty(PropertyName = "_partitionKey", NullValueHandling = NullValueHandling.Ignore)]
        public string PartitionKey
        {
            // Partitioning is by ultimate id alone, so all country configurations of one ultimate
            // share a partition.
            get
            {
                return this.UltimateId.ToString();
            }

            // The empty setter likewise ignores any incoming partition key.
            private set
            {
            }
        }

        /// <summary>
        /// Gets or sets the ultimate site id.
        /// </summary>
        [JsonProperty("ultID", Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the country/region in ISO 3166-Alpha2.
        /// </summary>
        [JsonProperty("country", Required = Required.Default)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets or sets whether the user alerts are enabled or not.
        /// </summary>
        [JsonProperty("userAlerts", Required = Required.Default)]
        [DataMember(Name = "userAlerts")]
        public bool? UserAlertsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the trigger for user alert notifications.
        /// </summary>
        [JsonProperty("userAlertTrigger", Required = Required.Default)]
        [DataMember(Name = "userAlertTrigger")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public NotificationTrigger? UserAlertTrigger { get; set; }

        /// <summary>
        /// Gets or sets the frequency for administator emails.
        /// </summary>
        [JsonProperty("adminNotifyFreq", Required = Required.Default)]
        [DataMember(Name = "adminNotifyFreq")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public NotificationFrequency? AdminNotificationFrequency { get; set; }

        /// <summary>
        /// Gets or sets the threshold for adminstrator emails.
        /// </summary>
        [JsonProperty("adminNotifyThreshold", Required = Required.Default)]
        [DataMember(Name = "adminNotifyThreshold")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public NotificationThreshold? AdminNotificationThreshold { get; set; }

        /// <summary>
        /// Gets or sets the list of alert configuration settings.
        /// </summary>
        [JsonProperty("settings", Required = Required.Default)]
        [DataMember(Name = "settings")]
        public List<AlertingConfigurationSettings> Settings { get; set; }

        /// <summary>
        /// Updated the user and admin notification settings for this configuration.
        /// </summary>
        /// <param name="alertingConfig">The alerting configuration.</param>
        public void Update(AlertingConfiguration alertingConfig)
        {
            // A null source leaves this configuration unchanged instead of throwing.
            if (alertingConfig == null)
            {
                return;
            }

            // Only non-null values are copied, so this acts as a partial patch: a field the caller
            // left null keeps its current value. This also means a field can never be cleared back
            // to null through this method.
            if (alertingConfig.UserAlertsEnabled != null)
            {
                this.UserAlertsEnabled = alertingConfig.UserAlertsEnabled;
            }

            if (alertingConfig.UserAlertTrigger != null)
            {
                this.UserAlertTrigger = alertingConfig.UserAlertTrigger;
            }

            if (alertingConfig.AdminNotificationFrequency != null)
            {
                this.AdminNotificationFrequency = alertingConfig.AdminNotificationFrequency;
            }

            if (alertingConfig.AdminNotificationThreshold != null)
            {
                this.AdminNotificationThreshold = alertingConfig.AdminNotificationThreshold;
            }
        }

        /// <summary>
        /// Gets the document id for the alert configuration using the specified
        /// ultimate id suffixed with "::" and suffixed with the administrator site country/region in ISO 3166-Alpha2.
        /// </summary>
        /// <param name="ultimateId">The ultimate id.</param>
        /// <param name="countryIso">The adminstrator site country/region in ISO 3166-Alpha2.</param>
        /// <returns>A key value to be used as document id.</returns>
        public static string GetKey(long ultimateId, string countryIso)
        {
            // Lower-casing makes the key case-insensitive for country, so "US" and "us" map to the
            // same document; lookups must build keys through this method to match.
            return string.Format("{0}::{1}", ultimateId, countryIso).ToLower();
        }
    }
}
