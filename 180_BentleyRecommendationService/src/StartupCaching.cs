namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Configuration;
    using System.IO;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    /// <summary>
    /// The service's local cache of recommendation data (written from Startup's call): a CacheDb at the configured
    /// path (Recommendation.CacheDbPath, else RecommendationCache.db under the user's local application data),
    /// for the configured data version (Recommendation.DataVersion) and BUDDI region (BUDDI_REGION_CODE). On start
    /// the data service is asked whether its data changed since the cache's CHANGE_DATE; if so the cache is
    /// emptied. Replies of the data service are kept under their request.
    /// </summary>
    internal static class StartupCaching
        {
        internal static CacheDb Cache { get; private set; }

        public static void StartCaching()
            {
            string path = ConfigurationManager.AppSettings["Recommendation.CacheDbPath"];
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley", "RecommendationService", "RecommendationCache.db");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            Cache = new CacheDb(path, ConfigurationManager.AppSettings["Recommendation.DataVersion"] ?? "1",
                ConfigurationManager.AppSettings["BUDDI_REGION_CODE"] ?? "0");
            Task.Run(() => RefreshIfChanged());
            }

        /// <summary>Empties the cache when the data service has newer data than the cache's date.</summary>
        internal static void RefreshIfChanged()
            {
            try
                {
                string cacheDate;
                if (!Cache.TryGetValue(CacheDb.ChangeDateKey, out cacheDate))
                    Cache.AddDate();
                else if (CloudDataCheck.RecommendationDatabaseChanged(cacheDate))
                    Cache.Clear();
                }
            catch (Exception e)
                {
                Logging.OperationError("check the recommendation data for changes", e);
                }
            }

        /// <summary>
        /// The Records of the data service's reply to a GET of url (from the cache when it holds it); a negative
        /// ErrorCode is an error and is not cached.
        /// </summary>
        internal static T GetRecords<T>(int productID, string cultureName, string url)
            {
            string key = string.Format("{0}|{1}|{2}", productID, cultureName, url);
            string json;
            CacheDb cache = Cache;
            if (cache == null || !cache.TryGetValue(key, out json))
                {
                json = RequestProcess.ExecuteRequestForStringReturn(productID, cultureName, HttpMethods.GET, url);
                RecommendationResponse<T> reply = JsonConvert.DeserializeObject<RecommendationResponse<T>>(json);
                if (reply == null || reply.ErrorCode < 0)
                    throw new Exception(string.Format("The recommendation service refused \"{0}\": error code {1} \"{2}\"", url, reply?.ErrorCode, reply?.ErrorMessage));
                cache?.AddEntry(key, json);
                return reply.Records;
                }
            return JsonConvert.DeserializeObject<RecommendationResponse<T>>(json).Records;
            }

        /// <summary>The shape of the data service's replies (as CloudDataCheck's DataVersionResponse).</summary>
        class RecommendationResponse<T>
            {
            public T Records { get; set; }

            public int ErrorCode { get; set; }

            public string ErrorMessage { get; set; }
            }
        }

    /// <summary>A named item of the data service: an industry, asset, role or product.</summary>
    internal class NamedRecord
        {
        public int ID { get; set; }

        public string Name { get; set; }
        }
    }
