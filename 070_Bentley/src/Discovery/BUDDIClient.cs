using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.ServiceModel;

namespace Bentley.Discovery
{
    /// <summary>
    /// Encapsulates the BUDDI endpoint. Each application should maintain its own BUDDI endpoint.
    /// </summary>
    public class BUDDIClient : IDisposable
    {
        private const string DEFAULT_BUDDI_DISCOVERY_URL = "http://discovery.example/discovery.asmx";
        private string _buddiUrl;
        private WebProxy _proxy;

        /// <summary>
        /// Gets or sets the Discovery URL from BUDDI
        /// </summary>
        public string BUDDIDiscoveryUrl { get { return this._buddiUrl; } set { _buddiUrl = value; } }

        /// <summary>
        /// Gets or sets the <see cref="WebProxy"/> to be used.
        /// </summary>
        public WebProxy Proxy { get { return this._proxy; } set { this._proxy = value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="BUDDIClient"/> class using the default buddi url
        /// </summary>
        public BUDDIClient()
            : this(BUDDIClient.DEFAULT_BUDDI_DISCOVERY_URL)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BUDDIClient"/> class.
        /// </summary>
        /// <param name="budddDiscoveryUrl">The BUDDI discovery URL.</param>
        public BUDDIClient (string budddDiscoveryUrl)
        {
            BUDDIDiscoveryUrl = budddDiscoveryUrl;
        }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <param name="urlName">The name of the URL we need from BUDDI.</param>
        public string GetUrl (string urlName) { return GetUrl (urlName, 1); }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <param name="urlName">The name of the URL we need from BUDDI.</param>
        /// <param name="regionCode">The region code.</param>
        public string GetUrl (string urlName, int regionCode)
        {
            // The client may be null if construction failed; the resulting exception is swallowed
            // below and null is returned.
            DiscoverySoapClient client = this.GetDiscoverySoapClient();
            try
            {
                string discoveredValue = client.GetUrl (urlName, regionCode);
                return discoveredValue;
            }
            catch (Exception)
            {
            }
            // Null means the lookup failed for any reason, including a bad URL or network error.
            return null;
        }

        /// <summary>
        /// Gets the regions defined in BUDDI.
        /// </summary>
        /// <returns>A list of defined regions.</returns>
        public List<BUDDIRegion> GetRegions ()
        {
            DiscoverySoapClient client = this.GetDiscoverySoapClient();
            try
            {
                XmlElement regionsElem = client.GetRegions();
                if (regionsElem != null)
                {
                    List<BUDDIRegion> regions = new List<BUDDIRegion>();
                    // A region element missing "name" or "id", or a non-numeric id, fails the
                    // whole list and yields null.
                    foreach (XmlElement regElem in regionsElem)
                    {
                        BUDDIRegion reg = new BUDDIRegion();
                        reg.DisplayName = regElem.Attributes["name"].Value;
                        reg.Id = Convert.ToInt32 (regElem.Attributes["id"].Value);
                        regions.Add (reg);
                    }
                    return regions;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private DiscoverySoapClient GetDiscoverySoapClient ()
        {
            try
            {
                BasicHttpBinding discoverySvcBinding = new BasicHttpBinding();
                // Raises the WCF receive limit well above its default so large discovery replies
                // are accepted.
                discoverySvcBinding.MaxReceivedMessageSize = 50000000;

                if (Proxy != null)
                {
                    // An explicit proxy replaces the system proxy; otherwise the default web proxy
                    // stays in use.
                    discoverySvcBinding.UseDefaultWebProxy = false;
                    discoverySvcBinding.ProxyAddress = Proxy.Address;
                }

                Uri uri = new Uri (BUDDIDiscoveryUrl);

                // HTTPS addresses need transport security, or the binding rejects the https
                // scheme.
                if (uri.Scheme == Uri.UriSchemeHttps)
                    discoverySvcBinding.Security.Mode = BasicHttpSecurityMode.Transport;

                EndpointAddress discoverySvcAddress = new EndpointAddress (uri);
                DiscoverySoapClient discoverSvcClient = new DiscoverySoapClient (discoverySvcBinding, discoverySvcAddress);

                if (Proxy != null && !Proxy.UseDefaultCredentials)
                {
                    System.ServiceModel.Description.ClientCredentials cred = discoverSvcClient.ClientCredentials;
                    if (cred == null)
                        cred = new System.ServiceModel.Description.ClientCredentials();

                    NetworkCredential netCred = Proxy.Credentials as NetworkCredential;
                    if (netCred == null)
                    {
                        // Non-NetworkCredential proxies are asked for a basic credential for the
                        // discovery URI; a null answer throws and the method returns null.
                        cred.UserName.UserName = Proxy.Credentials.GetCredential (uri, "basic").UserName;
                        cred.UserName.Password = Proxy.Credentials.GetCredential (uri, "basic").Password;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty (netCred.Domain))
                            cred.UserName.UserName = netCred.Domain + "\\" + netCred.UserName;
                        else
                            cred.UserName.UserName = netCred.UserName;
                        cred.UserName.Password = netCred.Password;
                        cred.Windows.ClientCredential = netCred;
                    }
                }
                return discoverSvcClient;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Nothing is held open; each call builds its own client.
        /// </summary>
        public void Dispose ()
        {
        }
    }

    /// <summary>
    /// Defines a structure for a region.
    /// </summary>
    public struct BUDDIRegion
    {
        private int _id;
        private string _displayName;

        /// <summary>
        /// Gets or sets the Id of the region.
        /// </summary>
        public int Id { get { return this._id; } set { this._id = value; } }

        /// <summary>
        /// Gets or sets the Display name of the region.
        /// </summary>
        public string DisplayName { get { return this._displayName; } set { this._displayName = value; } }
        
    }

}
