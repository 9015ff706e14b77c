using System.Net;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>
    /// Asks for proxy credentials. The licensing service runs with no desktop of its own, so no
    /// prompt can be shown: no credentials are supplied and the proxy stays unauthenticated.
    /// </summary>
    public static class NetworkCredentialPrompt
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkCredentialPrompt));

        public static void PromptForNetworkCredentials(string title, string message, out NetworkCredential credentials)
        {
            Logger.Warn($"{title} {message} - no prompt available to the service");
            credentials = null;
        }
    }
}
