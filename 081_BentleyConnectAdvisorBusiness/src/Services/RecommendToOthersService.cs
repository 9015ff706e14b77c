using System.Collections.Generic;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Items that users recommend to others, kept in the product settings service as the favourites are (settings of
    /// the recommendation setting types).
    /// </summary>
    public static class RecommendToOthersService
    {
        /// <summary>Stores a recommendation; returns the id that the service gives it.</summary>
        public static string SetRecommended(string itemType, string itemID, string userID, int productID, string itemJsonString, string itemSubType)
        {
            FavoritesRequest request = new FavoritesRequest
            {
                ItemID = itemID,
                ItemJsonString = itemJsonString,
                ItemType = itemType,
                ProductId = Constants.CAProductId,
                SettingType = SettingType.Recommendation_Raw.ToString(),
                UserId = userID,
                ItemSubType = itemSubType
            };
            string result = AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + "settings/create", Utilities.productSettingServiceRelyingPartyUrl, request);
            return string.IsNullOrEmpty(result) ? string.Empty : JsonConvert.DeserializeObject<FavoritesResponse>(result).Id;
        }

        /// <summary>The recommendations of one setting type.</summary>
        public static List<FavoritesResponse> GetRecommended(string settingType)
        {
            string url = Utilities.productSettingsServiceUrl + "settings/getall?ProductId=" + Constants.CAProductId + "&settingtype=" + settingType;
            string result = AdvisorServiceClient.Get(url, Utilities.productSettingServiceRelyingPartyUrl);
            return string.IsNullOrEmpty(result) ? new List<FavoritesResponse>() : JsonConvert.DeserializeObject<List<FavoritesResponse>>(result);
        }

        /// <summary>Removes a user's recommendation of an item.</summary>
        public static void RemoveRecommended(string itemType, string itemID, string userID, string settingType)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "ProductId", Constants.CAProductId },
                { "SettingType", settingType },
                { "UserId", userID },
                { "ItemType", itemType },
                { "ItemID", itemID }
            };
            AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + "settings/DeleteSettingsByParameters", Utilities.productSettingServiceRelyingPartyUrl, parameters);
        }

        /// <summary>Replaces the stored item of a recommendation.</summary>
        public static void UpdateRecommended(string id, string itemJsonString, string itemType, string itemID, string userID, string productID, string itemSubType, SettingType settingType)
        {
            var request = new
            {
                Id = id,
                ItemID = itemID,
                ItemJsonString = itemJsonString,
                ItemType = itemType,
                ProductId = Constants.CAProductId,
                SettingType = settingType.ToString(),
                UserId = userID,
                ItemSubType = itemSubType
            };
            AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + "settings/update", Utilities.productSettingServiceRelyingPartyUrl, request);
        }
    }
}
