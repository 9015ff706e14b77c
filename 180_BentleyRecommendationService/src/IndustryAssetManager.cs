namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Industry and asset names in a culture of the data service (written from ProjectInfo's calls): industries from
    /// "Industry", an industry's assets from "IndustryAssets/{industry}"; the culture goes in the Accept-Language
    /// header. A culture the service doesn't support falls back to its neutral culture, then to "en".
    /// </summary>
    internal static class IndustryAssetManager
        {
        public static string GetLocalizedIndustryName(int industryID, string cloudCulture)
            {
            return FindName(GetRecords(CommonObjectNames.Industry, cloudCulture), industryID, "industry");
            }

        public static string GetLocalizedAssetName(int industryID, int assetID, string cloudCulture)
            {
            return FindName(GetRecords(CommonObjectNames.IndustryAsset + "/" + industryID, cloudCulture), assetID, "asset");
            }

        /// <summary>The culture of the service that serves a culture name.</summary>
        public static string ToCloudCulture(string culture)
            {
            List<string> supported = StartupCaching.GetRecords<List<string>>(-1, null, CONNECTAccess.RecommendationServiceEndPoint(CommonObjectNames.SupportedCultures, null)) ?? new List<string>();
            culture = culture ?? "";
            string neutral = culture.Split('-')[0];
            return supported.FirstOrDefault(c => string.Equals(c, culture, StringComparison.OrdinalIgnoreCase))
                ?? supported.FirstOrDefault(c => string.Equals(c, neutral, StringComparison.OrdinalIgnoreCase))
                ?? "en";
            }

        static List<NamedRecord> GetRecords(string api, string cloudCulture)
            {
            return StartupCaching.GetRecords<List<NamedRecord>>(-1, cloudCulture, CONNECTAccess.RecommendationServiceEndPoint(api, null)) ?? new List<NamedRecord>();
            }

        static string FindName(List<NamedRecord> records, int id, string kind)
            {
            NamedRecord record = records.FirstOrDefault(r => r.ID == id);
            if (record == null)
                throw new KeyNotFoundException(string.Format("No {0} with id {1}", kind, id));
            return record.Name;
            }
        }
    }
