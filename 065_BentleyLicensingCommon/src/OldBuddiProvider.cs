using System;
using Bentley.UsageLogging.Client;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Discovery.Buddi.Client;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Implements the buddi provider interface for both the usage logging client and the 
    /// entitlement gateway clients.
    /// </summary>
    public class OldBuddiProvider : Bentley.UsageLogging.Client.IBUDDIProvider, Bentley.Entitlement.Gateway.Client.IBUDDIProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger<OldBuddiProvider>();
        private readonly int _regionCode;

        /// <summary>
        /// Default constructor
        /// </summary>
        public OldBuddiProvider()
        {
            // The region is read once at construction. Later changes apply only through the
            // buddiRegionCode argument.
            _regionCode = UrlCache.GetBUDDIRegionCode();
        }

        /// <summary>
        /// Gets the URL from BUDDI based on the specified key.
        /// Method will not throw an exception.  If an exception occurs or the URL was not successfully
        /// retrieved, it will fall back to the defaultUrlValue.
        /// </summary>
        /// <param name="urlKey">Key to use to retrieve the URL</param>
        /// <param name="buddiRegionCode">Optional: Override the region code that is used</param>
        /// <param name="defaultUrlValue">Optional: Default value to return if the URL is not retrieved</param>
        /// <returns>BUDDI Url or the defaultUrlValue (which may be null)</returns>
        public string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null)
        {
            try
            {
                // An explicit region code, even 0, replaces the cached one.
                int regionToUse = buddiRegionCode ?? _regionCode;
                var returnedUrl = UrlCache.GetURLFromBUDDI(urlKey, regionToUse);

                // Is the Url populated?
                if (!string.IsNullOrEmpty(returnedUrl))
                {
                    return returnedUrl;
                }

                // If we didn't get a valid Url from BUDDI, fail to the default value
                Logger.Warn($"GetUrl - Got null or empty when getting urlKey: {urlKey} and region: {regionToUse}");
                Logger.Info($"GetUrl - Falling back to {defaultUrlValue}");

                return defaultUrlValue;
            }
            catch (Exception x)
            {
                // This logs the buddiRegionCode argument, which is empty when the cached region
                // was used.
                Logger.Warn($"GetUrl - Exception caught for urlKey: {urlKey} and region: {buddiRegionCode}: {x.PrintAllExceptions()}");
                Logger.Info($"GetUrl - Falling back to {defaultUrlValue}");
                return defaultUrlValue;
            }
        }
    }
}
