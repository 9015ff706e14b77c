/*
 * Resolves service URLs by key for the licensing and usage-logging clients. GetUrl checks a
 * primary cache entry (four hours), then a backup entry (365 days), then fetches directly, and
 * finally falls back to a default. A primary-cache miss also starts a background PopulateCache
 * that refills both entries. The direct fetch goes to a deployed SES endpoint over HTTP, whose
 * JSON reply is read into the small model classes, or otherwise to UrlCache for the configured
 * region. Cache keys include the region code, so each region has its own entries.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    #region Deployed Model

    /// <summary>
    /// Shape of the JSON reply from the deployed SES lookup. Only result.url and resultInfo.message
    /// are read.
    /// </summary>
    internal class BuddiJsonResponse
    {
        public RequestObject request { get; set; }
        public ResultObject result { get; set; }
        public InfoObject resultInfo { get; set; }
    }
    internal class RequestObject
    {
        public string requestId { get; set; }
        public Input[] inputs { get; set; }
    }

    internal class Input
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    internal class InfoObject
    {
        public int resultCount { get; set; }
        public string message { get; set; }
    }

    internal class ResultObject
    {
        public string url { get; set; }
    }
    #endregion

    /// <summary>
    /// One instance can serve as the URL provider for the local interface and both client
    /// libraries' IBUDDIProvider interfaces.
    /// </summary>
    public class BuddiProvider : IBuddiProvider, Bentley.UsageLogging.Client.IBUDDIProvider, Bentley.Entitlement.Gateway.Client.IBUDDIProvider
    {
        // The buddi region for URLs.
        private readonly int _regionCode;

        /// <summary>
        /// Set only in DeployedSESMode and null otherwise. It is read only on the deployed-mode
        /// fetch path.
        /// </summary>
        private readonly string _sesAddress;

        private readonly ICache _cache;

        private static readonly ILog Logger = LogManager.GetLogger<BuddiProvider>();
        /// <summary>
        /// A single static HttpClient is shared by all instances for the deployed SES requests.
        /// </summary>
        static HttpClient _client = new HttpClient();

        /// <summary>
        /// Builds its own persistent cache over a new DbManager. The other constructor takes the
        /// cache as a parameter.
        /// </summary>
        public BuddiProvider()
        {
            
            if (MachineConfiguration.DeployedSESMode)
            {
                Logger.Info("DeployedSES mode is on");
                _sesAddress = MachineConfiguration.DeployedSESPath;
            }

            // Read once here. Cache keys and non-deployed lookups use this region for the object's
            // lifetime.
            _regionCode = UrlCache.GetBUDDIRegionCode();
            _cache = new PersistentCache(new DbManager());
        }

        public BuddiProvider(ICache cache)
        {
            if (MachineConfiguration.DeployedSESMode)
            {
                Logger.Info("DeployedSES mode is on");
                _sesAddress = MachineConfiguration.DeployedSESPath;
            }

            _regionCode = UrlCache.GetBUDDIRegionCode();
            _cache = cache;
        }

        /// <summary>
        /// GetUrl, with the option to use an automatic fallback defaultUrl.
        /// </summary>
        /// <param name="urlKey"></param>
        /// <param name="buddiRegionCode"></param>
        /// <param name="defaultUrlValue"></param>
        /// <returns></returns>
        public string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null)
        { 
            // Known keys get a built-in fallback URL, matched ignoring case. Unknown keys keep
            // whatever default the caller passed.
            if (defaultUrlValue.IsNullOrDefault())
            { 
                if (urlKey.Equals("UsageLoggingServices.Info.Url", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://usage-services.example/ULAS.ProductInformationService/InfoServiceWebApi";
                }
                else if (urlKey.Equals("UsageLoggingServices.Alerting.Url", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://usage-services.example/ULAS.AlertingService/AlertingSvcWebApi";
                }
                else if (urlKey.Equals("UsageLoggingServices.ClientSettings.Url", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://client-settings.example/v1/ClientSettings";
                }
                else if (urlKey.Equals("EntitlementPolicyService.BaseUrl", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://usage-services.example/Entitlement.PolicyService/PolicySvcWebApi/";
                }
                else if (urlKey.Equals("EntitlementASFSearchService.RP", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://usage-services.example";
                }
                else if (urlKey.Equals("UsageLoggingServices.RealtimeLogging.Url", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultUrlValue = "https://usage-services.example/ULAS.PostingService/PostingSvcWebApi";
                }
            }
          
            // A string second argument binds to the two-string overload below, not back to this
            // one.
            return GetUrl(urlKey, defaultUrlValue);
        }

        /// <summary>
        /// Returns the cached url if available, otherwise the backup cached url,
        /// otherwise the url from BUDDI, falling back to the value of the default param.
        /// </summary>
        /// <param name="urlKey"></param>
        /// <param name="defaultUrlValue"></param>
        /// <returns></returns>
        public string GetUrl(string urlKey, string defaultUrlValue)
        {
            string cacheKey = GetCacheKey(urlKey);
            // return the cached value if available
            string url = _cache.GetString(cacheKey);

            // A primary-cache hit returns at once and starts no background refresh.
            if (!string.IsNullOrEmpty(url))
            { 
                return url;
            }

            // any calls to Buddi should be in a background thread, outside the main app.
#pragma warning disable 4014
            Task.Run(() => PopulateCache(urlKey));
#pragma warning restore 4014

            // if not cached try and get it from the backup cache,
            // These are 1-yr cache, so that we're not spamming BUDDI for 
            // thousands of clients reloading the backup items
            string backupCacheKey = GetBackupCacheKey(urlKey);
            // The background refresh has already started, so a backup hit is served while fresh
            // values are fetched.
            string url2 = _cache.GetString(backupCacheKey);

            if (!string.IsNullOrEmpty(url2))
            {
                return url2;
            }

            // Still a miss, so fetch on the caller's thread; the background task may fetch the
            // same key at the same time. Any failure, such as a blank URL or HTTP error, falls
            // back to defaultUrlValue, which may be null.
            try
            {
                string result = GetUrlBuddiPackage(urlKey);
                return result;
            }
            catch (Exception e)
            {
                Logger.Error($"Error getting buddi url, using backup - {e}");
                Logger.Info("GetUrl returning defaultUrlValue : " + defaultUrlValue);
                return defaultUrlValue;
            }
        }

        public bool ClearBuddiCache()
        {
            // The count returned by ResetCache is discarded; the method reports true every time.
            var keysDeleted = _cache.ResetCache();    
            return true;
        }

        private void PopulateCache(string urlKey)
        {
            try
            {
                // Both entries get the same URL. On failure nothing is written, so an existing
                // backup entry stays usable.
                string url = GetUrlBuddiPackage(urlKey);
                _cache.SaveString(GetCacheKey(urlKey), url, TimeSpan.FromHours(4));
                _cache.SaveString(GetBackupCacheKey(urlKey), url, TimeSpan.FromDays(365));
            }
            catch (Exception e)
            {
                Logger.Info($"Cache population failed for {urlKey}. {e.PrintAllExceptions()}");
            }
        }

        private string GetCacheKey(string urlKey)
        {
            // urlKey "X" with region 102 gives "Buddi_X_102".
            return $"Buddi_{urlKey}_{_regionCode}";
        }

        private string GetBackupCacheKey(string urlKey)
        {
            // Same as the primary key plus "_bk", for example "Buddi_X_102_bk".
            return $"Buddi_{urlKey}_{_regionCode}_bk";
        }

        private string GetUrlBuddiPackage(string urlKey)
        {
            // If we are using a Deployed SES/RPS we use it and we ignore any overrides (i.e. BridgeHost/BridgeBaseUrl)
            if (MachineConfiguration.DeployedSESMode)
            {
                // Blocks on the async fetch through Result, so its exceptions arrive wrapped in an
                // AggregateException. The callers' general catch blocks handle that.
                var task = FetchUrlFromBuddi(urlKey, 0);
                var url = task.Result.AbsoluteUri;
                if (string.IsNullOrEmpty(url))
                {
                    throw new Exception("Error getting buddi url from Deployed SES");
                }
                return url;
            }
            else
            {
                // Outside deployed mode the lookup uses the region code captured at construction.
                var url = UrlCache.GetURLFromBUDDI(urlKey, _regionCode);
                if (string.IsNullOrEmpty(url))
                {
                    throw new Exception("Error getting buddi url, result was blank");
                }

                Logger.Info("GetUrlBuddiPackage returning url : " + url);
                return url;
            }
        }

        /// <summary>
        /// This function will build https request. It calls the SES/RPS and queries BUDDI for Url
        /// </summary>
        /// <param name="buddiKey"></param>
        /// <param name="buddiRegion"></param>
        /// <returns></returns>
        private async Task<Uri> FetchUrlFromBuddi(string buddiKey, int? buddiRegion)
        {
            // A success status is parsed as JSON. An empty URL or the message "URL not found!"
            // throws. A failed status logs the request URL, then throws an Exception for 400 and
            // InvalidOperationException for anything else.
            Logger.Debug("Starting Deployed SES url resolution");
            var url = GetExactUrlForBuddi(buddiKey, buddiRegion);
            HttpResponseMessage response = await _client.GetAsync(url).ConfigureAwait(false);
            BuddiJsonResponse jsonResponse = null;
            if (response.IsSuccessStatusCode)
            {      
                var strLocation = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                jsonResponse = JsonConvert.DeserializeObject<BuddiJsonResponse>(strLocation);

                var url2 = jsonResponse.result.url;
                if (string.IsNullOrEmpty(url2) || jsonResponse.resultInfo.message.Equals("URL not found!"))
                {
                    throw new Exception("buddiKey: " + buddiKey + " was not found in BUDDI for region");
                }
                Logger.Info("FetchUrlFromBuddi - Resolved URL : " + url2);
                return new Uri(url2);
            }
            else
            {
                Bentley.Licensing.Common.Utils.LogError(Logger, "Error getting buddi url using url: " + url, null);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.BadRequest: // Assume that request is wrong, and will throw
                        throw new Exception("The request was formatted incorrectly and could not be completed");
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Builds the request to deployed ses to resolve url for targeted BUDDI region
        /// </summary>
        /// <param name="buddiKey"></param>
        /// <param name="buddiRegion"></param>
        /// <returns></returns>
        private string GetExactUrlForBuddi(string buddiKey, int? buddiRegion)
        {
            //Use for buddi region 0 - default when buddiRegionCode not chosen
            var httpRequest = new Uri(new Uri(_sesAddress), string.Format("?url={0}&region={1}", buddiKey, 0));

            // The relative "?url=...&region=0" part keeps the base path of _sesAddress and
            // replaces any query on it. The region sent is 0 whatever buddiRegion holds.
            return httpRequest.AbsoluteUri;
        }
    }
}
