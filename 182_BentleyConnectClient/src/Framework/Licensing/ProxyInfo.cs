/*
 * Holds the proxy server, credentials and authentication flag that LicenseManager reads from the
 * license client.
 */
namespace Bentley.Connect.Client.Framework.Licensing
{
    public class ProxyInfo
    {
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RequiresAuth { get; set; }

        public ProxyInfo()
        {
        }
    }
}
