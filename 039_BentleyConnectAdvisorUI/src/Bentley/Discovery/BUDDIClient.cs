using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using System.Net;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Discovery
{
    /// <summary>
    /// Communication to the Online BUDDI Server
    /// </summary>
    public class BUDDIClient : IDisposable
    {
       /// <summary>
       /// Used by the parameterless constructor.
       /// </summary>
       private const String DEFAULT_BUDDI_DISCOVERY_URL = @"http://service.example/discovery.asmx";

        /// <summary>
        /// The URL for the BUDDI service
        /// </summary>
        public string BUDDIDiscoveryUrl { get; set; }

        /// <summary>
        /// Manually specifies the system proxy to be used for the BUDDI connection.
        /// </summary>
        public WebProxy Proxy { get; set; }

        /// <summary>
        ///     Settings
        /// </summary>	
        public BUDDIClient()
            : this(BUDDIClient.DEFAULT_BUDDI_DISCOVERY_URL)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="budddDiscoveryUrl">The URL for the BUDDI discovery service (generally only passed in for testing)</param>
        public BUDDIClient(string budddDiscoveryUrl)
        {
            BUDDIDiscoveryUrl = budddDiscoveryUrl;
        }

        /// <summary>
        /// Get the URL from the BUDDI discovery service
        /// </summary>
        /// <param name="urlName">Name of Url to retrieve from BUDDI</param>
        /// <returns>UserUrl / null</returns>
        public  string GetUrl(String urlName)
        {
            // Region code 1 is used when no region is given.
            return GetUrl(urlName, 1);
        }

        /// <summary>
        /// Get the URL from the BUDDI discovery service for a particular Region
        /// </summary>
        /// <param name="urlName">Name of Url to retrieve from BUDDI</param>
        /// <param name="regionCode">
        /// Region for URLs sensitive to the BUDDI Region the using application is installed in
        /// This mainly applies to the CheckForUpdatesEX method
        /// </param>
        /// <returns>UserUrl / null</returns>
        public  string GetUrl(String urlName, Int32 regionCode)
        {
            // Now get the server
            DiscoverySoapClient oDiscoverySoap = GetDiscoverySoapClient();

            // If GetDiscoverySoapClient returned null, the call below throws. That is logged and
            // handled like any other failure.
            try
            {
                string uri = oDiscoverySoap.GetUrl(urlName, regionCode);
                return uri;

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Retrieving a URL from the BUDDI Server", ex);
                // On failure this returns an empty string when the exception has a message, and
                // null when the message is empty.
                if (ex.Message.Length > 0)
                {
                    return "";
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Get a List of BUDDI Regions
        /// </summary>
        /// <returns></returns>
        public List<BUDDIRegion> GetRegions()
        {
            // Now get the server
            DiscoverySoapClient oDiscoverySoap = GetDiscoverySoapClient();

            try
            {
                System.Xml.XmlElement xeItems = oDiscoverySoap.GetRegions();

                if (xeItems != null)
                {
                    List<BUDDIRegion> regionList = new List<BUDDIRegion>();
                    foreach (System.Xml.XmlElement node in xeItems)
                    {
                        // Each child must be an element with "name" and a numeric "id" attribute.
                        // Otherwise the cast, the attribute lookup or ToInt32 throws, the whole
                        // list is discarded and null is returned.
                        regionList.Add(new BUDDIRegion { DisplayName = node.Attributes["name"].Value, Id = Convert.ToInt32(node.Attributes["id"].Value) });
                    }
                    return regionList;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Retrieving the list of Regions from the BUDDI Server", ex);
                if (ex.Message.Length > 0)
                {
                    return null;
                }
                else
                    return null;
            }
            // Null both for a null reply and for any failure. An empty list comes back only when
            // the reply has no children.
            return null;
        }


        /// <summary>
        /// Returns a new configured DiscoverySoapClient
        /// </summary>
        /// <returns></returns>
        private DiscoverySoapClient GetDiscoverySoapClient()
        {
            try
            {
                // Runs before Proxy is read below, so any proxy it assigns to this client applies
                // to the binding.
                Bentley.Connect.Advisor.UI.Utilities.SetWebProxy(this);

                BasicHttpBinding oHttBind = new BasicHttpBinding();
                // Raises the WCF default limit of 65,536 bytes to 50,000,000, so large discovery
                // replies are not rejected.
                oHttBind.MaxReceivedMessageSize = 50000000;

                CALogger.Instance.Debug("AppUpdateProxy timeout = " + oHttBind.SendTimeout.TotalMinutes + " minutes");

                if (Proxy != null)
                {
                    CALogger.Instance.Debug("Overriding default proxy settings with " + "ServerName: " + Proxy.Address + " Default Credentials: " + Proxy.UseDefaultCredentials);

                    // WCF ignores ProxyAddress unless UseDefaultWebProxy is false.
                    oHttBind.UseDefaultWebProxy = false;
                    oHttBind.ProxyAddress = Proxy.Address;
                }

                // A relative or malformed URL throws UriFormatException here, and the method
                // returns null.
                Uri uri = new Uri(BUDDIDiscoveryUrl);
                if (uri.Scheme == Uri.UriSchemeHttps) // if BUDDI discovery service URL is an HTTPS URL
                {
                    // basicHttpBinding rejects an https address unless Transport security is set.
                    oHttBind.Security.Mode = BasicHttpSecurityMode.Transport;
                }
                EndpointAddress oEnpointAddress = new EndpointAddress(uri);

                DiscoverySoapClient oSOAPClient = new DiscoverySoapClient(oHttBind, oEnpointAddress);

                // Init user credentials
                if (Proxy != null && !Proxy.UseDefaultCredentials)
                {
                    // Init user credentials
                    System.ServiceModel.Description.ClientCredentials cc =
                        oSOAPClient.ClientCredentials ?? new System.ServiceModel.Description.ClientCredentials();

                    var networkCred = Proxy.Credentials as NetworkCredential;
                    if (networkCred == null)
                    {
                        // The credential is looked up for the discovery URI with "basic". If there
                        // is no entry, or Credentials is null, this throws and no client is
                        // returned.
                        cc.UserName.UserName = Proxy.Credentials.GetCredential(uri, "basic").UserName;
                        cc.UserName.Password = Proxy.Credentials.GetCredential(uri, "basic").Password;
                    }
                    else // Hanlde basic username, password settting as well as Windows Authentication setting
                    {
                        // WCF Client UserName format is: domain\userName
                        if (!string.IsNullOrEmpty(networkCred.Domain))
                        {
                            cc.UserName.UserName = networkCred.Domain + @"\" + networkCred.UserName;
                        }
                        else
                        {
                            cc.UserName.UserName = networkCred.UserName;
                        }
                        cc.UserName.Password = networkCred.Password;

                        // The same credential is also supplied for Windows authentication, so
                        // either scheme can use it.
                        cc.Windows.ClientCredential = networkCred;
                    }
                }

                return oSOAPClient;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("GetDiscoverySoapClient ()", ex);
                // Both branches return null. Every failure while building the client gives null.
                if (ex.Message.Length > 0)
                {
                    return null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Do Nothing
        /// </summary>
        public void Dispose()
        {
            //Nothing to do..
        }
    }
}
