using System;
using System.Net.Http;

using BUDDIProvider = Bentley.UsageLogging.Client.IBUDDIProvider;
using BUDDIProviderAsync = Bentley.UsageLogging.Client.IBUDDIProviderAsync;

using Common.Logging;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Authentication methods supported by ULAS
    /// </summary>
    public enum TokenAuthScheme
    {
        /// <summary>
        /// SAML constraint
        /// </summary>
        SAML,
        /// <summary>
        /// Security manager constraint
        /// </summary>
        Token,
        /// <summary>
        /// Bearer constraint
        /// </summary>
        Bearer,
    }

    /// <summary>
    /// Interface to the ULAS Client Options
    /// </summary>
    public interface IUlasClientOptions
    {
        /// <summary>
        /// The user agent header value.
        /// </summary>
        string UserAgentHeaderValue { get; set; }
        /// <summary>
        /// The Buddi region code to send to the service to determine which environment to get URLs from.
        /// </summary>
        int? BuddiRegionCode { get; set; }
        /// <summary>
        /// The provider used to support getting URLs
        /// </summary>
        BUDDIProvider BuddiProvider { get; set; }
        /// <summary>
        /// The provider used to support getting URLs asynchronously.
        /// </summary>
        BUDDIProviderAsync BuddiProviderAsync { get; set; }
        /// <summary>
        /// The Logger used to handle logging.
        /// </summary>
        ILog Logger { get; set; }
        /// <summary>
        /// The Http client used to send requests.
        /// </summary>
        HttpClient Client { get; set; }
        /// <summary>
        /// The time TTL for master-child products cache. 
        /// </summary>
        TimeSpan MasterChildProductsCacheTtl { get; set; }

    }
}
