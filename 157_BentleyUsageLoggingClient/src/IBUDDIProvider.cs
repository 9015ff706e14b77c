using System.Threading.Tasks;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Interface to provide a URL.
    /// </summary>
    public interface IBUDDIProvider
    {
        /// <summary>
        /// Get a URL
        /// </summary>
        /// <param name="urlKey">The url key.</param>
        /// <param name="buddiRegionCode">The BUDDI region code.</param>
        /// <param name="defaultUrlValue">The default URL value.</param>
        /// <returns>The url for the requested service.</returns>
        string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null);
    }

    /// <summary>
    /// Interface to provide a URL Asynchronously.
    /// </summary>
    public interface IBUDDIProviderAsync
    {
        /// <summary>
        /// Gets the url asynchronously.
        /// </summary>
        /// <param name="urlKey">The URL key.</param>
        /// <param name="buddiRegionCode">The buddi region code.</param>
        /// <param name="defaultUrlValue">The default URL value.</param>
        /// <returns>The url for the requested service.</returns>
        Task<string> GetUrlAsync(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null);
    }
}
