/*
 * Carries one user's settings for remote storage, keyed by setting type, user and product, with
 * the current and saved session snapshots, common preferences, a last-updated time and a version
 * string.
 */
using System;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity.Session
{
    public class UserSettingsCloud
    {
        [JsonProperty(PropertyName = "settingtype")]
        public string SettingType { get; set; }

        [JsonProperty(PropertyName = "userid")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "productid")]
        public string ProductId { get; set; }

        /// <summary>
        /// Members without JsonProperty keep their C# names as JSON keys.
        /// </summary>
        public SessionDataCombine SessionDataString { get; set; }

        public SessionDataUpload SavedDataString { get; set; }

        public String UseUserSaved { get; set; }

        public SessionCommonData CommonSessionData { get; set; }

        public DateTime LastUpdated { get; set; }

        [JsonProperty(PropertyName = "settingversion")]
        public string SettingsVersion { get; set; }

    }
}
