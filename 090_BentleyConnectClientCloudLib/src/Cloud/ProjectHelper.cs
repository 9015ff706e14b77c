using Bentley.Connect.Client.CloudLib.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    internal class ProjectHelper
    {
        private static List<Industry> _industryAssetCache = null;
        private static readonly Object iaCacheLock = new Object();

        /// <summary>
        /// Loads the industry and asset list from the embedded JSON once, then returns the same
        /// cached list on every call.
        /// </summary>
        internal static List<Industry> GetIndustriesAndAssets()
        {
            // The lock keeps two first callers from both reading the resource and assigning the
            // cache.
            lock (iaCacheLock)
            {
                // A failed load leaves the cache null, so the next call tries again.
                if (_industryAssetCache == null)
                {
                    // There is no Live API to GetAssetList or GetIndustryList, so use an embedded copy of the latest RecommendationService JSON output.
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Bentley.Connect.Client.CloudLib.Cloud.GetRecommendationServiceData_Response.json"))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // Deserialize json file into a class instance of AssetIndustries, which matches the same structure
                        string jsonString = reader.ReadToEnd();
                        AssetIndustries allItems = Newtonsoft.Json.JsonConvert.DeserializeObject<AssetIndustries>(jsonString);
                        // Callers get the cached list itself, so changing it changes it for every
                        // later call.
                        _industryAssetCache = allItems.Records;
                    }
                }
                return _industryAssetCache;
            }
        }
    }
}
