using System.Net;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Contract for an entity that helps set the WebProxy of the licensing serivce.
    /// </summary>
    public interface IProxyProvider
    {
        /// <summary>
        /// Save a set of information about a proxy server.
        /// </summary>
        /// <param name="proxyInfo">A set of information about the proxy server.</param>
        void SetProxyInformation(ProxyInfo proxyInfo);

        /// <summary>
        /// Get a set of information about the proxy server currently stored.
        /// </summary>
        /// <returns>A set of information about the current proxy server.</returns>
        ProxyInfo GetProxyInformation();

        /// <summary>
        /// Set up the licensing service's proxy, whether it is a custom configured proxy or the system proxy.
        /// </summary>
        void SetupProxy();

        /// <summary>
        /// Get the system defined proxy.
        /// </summary>
        /// <returns>The system defined proxy.</returns>
        WebProxy GetSystemProxy();

        /// <summary>
        /// Test if a server can be reached through an http call using a certain proxy.
        /// </summary>
        /// <param name="proxyInfo">A set of information about a prox server.</param>
        /// <returns>The status of the http call.</returns>
        HttpStatusCode TestProxy(ProxyInfo proxyInfo);
    }
}
