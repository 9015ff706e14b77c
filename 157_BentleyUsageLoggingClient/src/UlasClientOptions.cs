/*
 * Holds client settings: a BUDDI provider, synchronous or asynchronous depending on the
 * constructor used, an optional region code and User-Agent value, two cache lifetimes, and an
 * optional logger and HttpClient.
 */
using Common.Logging;
using System;
using System.Net.Http;

namespace Bentley.UsageLogging.Client
{
    public class UlasClientOptions : IUlasClientOptions
    {
        /// <summary>
        /// Defaults are four hours for the master/child products cache and one hour for the
        /// client-setting cache, and both can be reassigned after construction.
        /// </summary>
        public TimeSpan MasterChildProductsCacheTtl { get; set; } = TimeSpan.FromHours(4);
        public TimeSpan GetClientSettingCacheTtl { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// Each constructor sets only one of the two provider properties and leaves the other null;
        /// neither sets Logger or Client, which stay null unless assigned.
        /// </summary>
        public UlasClientOptions(IBUDDIProvider buddiProvider, int? buddiRegionCode = null, String userAgentHeaderValue = null)
        {
            BuddiProvider = buddiProvider;
            BuddiRegionCode = buddiRegionCode;
            UserAgentHeaderValue = userAgentHeaderValue;
        }

        public UlasClientOptions(IBUDDIProviderAsync buddiProviderAsync, int? buddiRegionCode = null, String userAgentHeaderValue = null)
        {
            BuddiProviderAsync = buddiProviderAsync;
            BuddiRegionCode = buddiRegionCode;
            UserAgentHeaderValue = userAgentHeaderValue;
        }

        public String UserAgentHeaderValue { get; set; }
        public int? BuddiRegionCode { get; set; }
        public IBUDDIProvider BuddiProvider { get; set; }
        public IBUDDIProviderAsync BuddiProviderAsync { get; set; }
        public ILog Logger { get; set; }
        public HttpClient Client { get; set; }

    }
}
