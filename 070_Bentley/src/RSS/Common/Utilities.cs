using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Xml.Serialization;
using Bentley.RSS.Common.Support;
using Bentley.Discovery;
using System.Security;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// delegate definition so that can provide subscribed feeds.
    /// </summary>
    /// <returns></returns>
    public delegate List<Outline> DefaultSubscribedFeedsDelegate();

    /// <summary>
    /// Utilities.
    /// </summary>
    public static class Utilities
    {
        #region private members
        
        /// <summary>
        /// Client of the discovery service.
        /// </summary>
        private static BUDDIClient s_buddiClient;

        /// <summary>
        /// File names only; SetPaths joins them to the configured folders.
        /// </summary>
        private static readonly string RSS_FEEDS_FILENAME = "RSSFeeds.xml";
        private static readonly string RSS_MANIFEST_SEED_FILENAME = "RssManifestSeed.xml";

        /// <summary>
        /// The settings provider.
        /// </summary>
        private static IBentleyRSSSettingsProvider s_BentleyRSSSettingsProvider;

        #endregion private members

        #region Constructors
		        
        #endregion Constructors

        #region Public properties

        /// <summary>
        /// The specified path under wich rss feed file.
        /// </summary>
        public static string MS_DATA_PATH;

        /// <summary>
        /// The specified path under which rss seed file.
        /// This file comes with the data.
        /// </summary>
        public static string MS_SEED_PATH;

        /// <summary>
        /// The rss feeds file path.
        /// </summary>
        public static string RSS_FEED_FILE = MS_DATA_PATH + RSS_FEEDS_FILENAME;

        /// <summary>
        /// The rss manifest seed file path.
        /// </summary>
        public static string RSS_MANIFEST_SEED_FILE = MS_DATA_PATH + RSS_MANIFEST_SEED_FILENAME;

        /// <summary>
        /// Internal default feeds list.
        /// </summary>
        private static List<Outline> s_defaultFeeds;

        /// <summary>
        /// An instance of DefaultSubscribedFeedsDelegate type, which will point to the subscribed feeds to provide back.
        /// </summary>
        public static DefaultSubscribedFeedsDelegate DefaultSubscribedFeeds;

        /// <summary>
        /// Return the default feeds if no user config.
        /// </summary>
        internal static List<Outline> DefaultFeeds
        {
            get
            {
                // Built once on first read, then the same list is returned, so callers that change
                // it change the default for everyone.
                if (s_defaultFeeds == null)
                {
                    s_defaultFeeds = new List<Outline>();

                    Outline corpNews = new Outline();
                    corpNews.DateCreated = DateTime.Now;
                    corpNews.Text = "Corporate News and Announcements";
                    corpNews.IsAnnouncement = "Y";
                    // An outline with no BuddiName, so GetOutlineUrl always resolves it to this
                    // XmlUrl.
                    corpNews.XmlUrl = "http://www.news.example/rss/rssnewsfeed.aspx";
                    s_defaultFeeds.Add(corpNews);
                }
                return s_defaultFeeds;
            }
            set
            {
                s_defaultFeeds = value;
            }
        }

        #region proxy
        /// <summary>
        /// Proxy.
        /// </summary>
        private static WebProxy s_proxy;

        /// <summary>
        /// Gets a <see cref="WebProxy"/> suitable for use with the Bentley Service Portal if applicable.
        /// </summary>
        internal static WebProxy BentleyWebProxy
        {
            get
            {
                // Asks the licensing helper for the proxy again on every read and overwrites
                // s_proxy each time; the result may be null.
                BentleyLicensingHelper.ProxyCheckFromLicenseClient(out s_proxy);
                return s_proxy;
            }
        }
        #endregion

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Set the paths of the rss and seed files.
        /// If not called, thus kept the default values, which has no path.
        /// </summary>
        /// <param name="rssFeedFilePath">RSS feed file path</param>
        /// <param name="rssSeedFilePath">RSS seed file path</param>
        public static void SetPaths(string rssFeedFilePath, string rssSeedFilePath)
        {
            MS_DATA_PATH = rssFeedFilePath;
            MS_SEED_PATH = rssSeedFilePath;
            // Until this runs, both paths are built from MS_DATA_PATH while it is still null, so
            // they hold bare file names relative to the working folder.
            RSS_FEED_FILE = Path.Combine(MS_DATA_PATH, RSS_FEEDS_FILENAME);
            // The manifest file lives under the seed folder, while the feeds file lives under the
            // data folder.
            RSS_MANIFEST_SEED_FILE = Path.Combine(MS_SEED_PATH, RSS_MANIFEST_SEED_FILENAME);
        }

        /// <summary>
        /// Set Data Provider
        /// </summary>
        public static IBentleyRSSSettingsProvider SettingsProvider
        {
            get { return s_BentleyRSSSettingsProvider; }
            set { s_BentleyRSSSettingsProvider = value; }
        }

        /// <summary>
        /// Ge the feed url from the BUDDI service.
        /// </summary>
        /// <param name="urlName">UrlName in BUDDI service.</param>
        /// <param name="regionCode">
        /// Country or region code. Apply following code
        /// Global = 1;
        /// NorthAmerica = 2;
        /// Europe = 4;
        /// Asia = 8;
        /// Australia = 16;
        /// SouthAmerica = 32;
        /// Africa = 64;
        /// </param>
        /// <returns></returns>
        public static string GetUrlFromBUDDI(string urlName, int regionCode)
        {
            // Returns an empty string when offline, so callers can fall back to another address.
            if (!IsNetworkAvailable())
            {
                return String.Empty;
            }
            if (s_buddiClient == null)
            {
                // One discovery client is created on first use and reused for every later call.
                s_buddiClient = new BUDDIClient();
            }

            return s_buddiClient.GetUrl(urlName, regionCode);
        }

        /// <summary>
        /// Ge the Outline url.
        /// </summary>
        /// <param name="outline"></param>
        /// <returns></returns>
        public static string GetOutlineUrl(Outline outline)
        {
            string url = string.Empty;
            if (!String.IsNullOrEmpty(outline.BuddiName))
            {
                // We always use country/region code Global since we already have an instance of client of this service in Discovery.dll
                // named BUDDIClient which must be passed with region code.
                url = GetUrlFromBUDDI(outline.BuddiName, 1);
            }

            // Falls back to XmlUrl when there is no BUDDI name or the lookup returned nothing.
            if (String.IsNullOrEmpty(url))
            {
                url = outline.XmlUrl;
            }
            return url;
        }

        /// <summary>
        /// Store the RSS feeds configuration.
        /// </summary>
        /// <param name="feeds">Rss feeds which the rss settings form set.</param>
        public static void SerializeToXML(SubscribedRSSFeeds feeds)
        {
            SerializeToLocalXml<SubscribedRSSFeeds>(feeds, RSS_FEED_FILE);
        }

        /// <summary>
        /// Store the RSS manifest settings.
        /// </summary>
        /// <param name="seed">Manifest to take persistence to the disk.</param>
        public static void SerializeToOPML(RSSManifestSeed seed)
        {
            SerializeToLocalXml<RSSManifestSeed>(seed, RSS_MANIFEST_SEED_FILE);
        }

        /// <summary>
        /// Serialize class of <see cref="T"/> to xml.
        /// </summary>
        /// <typeparam name="T">Type of class T.</typeparam>
        /// <param name="t">Instance of class <see cref="T"/></param>
        /// <param name="path">Serailize to local file with specified path.</param>
        public static void SerializeToLocalXml<T>(T t, string path)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix and namespace stop the serializer from writing the usual xsi and xsd
            // declarations on the root element.
            ns.Add("", "");
            XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(T));
            // Overwrites any existing file; the writer is closed only on success, so an exception
            // in Serialize leaves the file open.
            TextWriter Stream = new StreamWriter(path);
            serializer.Serialize(Stream, t, ns);
            Stream.Close();
        }

        /// <summary>
        /// Deserialize to class of <see cref="T"/> from specified path.
        /// </summary>
        /// <typeparam name="T">Type of class T.</typeparam>
        /// <param name="path">file path to deserialize.</param>
        /// <returns>An instance of class <see cref="T"/></returns>
        public static T DeserializeFromLocalXml<T>(string path)
        {
            T t = default(T);

            try
            {
                if (!File.Exists(path))
                {
                    // A missing file is created empty and the default value is returned; the next
                    // read finds the empty file and, because Peek then returns -1, again yields
                    // the default.
                    File.Create(path).Close();
                    // Wait file create.
                    System.Threading.Thread.Sleep(1000);
                    return t;
                }
                XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(T));
                TextReader Stream = new StreamReader(path);
                if (Stream == null)
                {
                    return t;
                }
                // Peek returns -1 on an empty file, so an empty file is never handed to the
                // serializer.
                if (Stream.Peek() > 0)
                {
                    t = (T)serializer.Deserialize(Stream);
                }

                Stream.Close();
            }
            catch (Exception)
            {
            }

            // Any failure, including malformed XML, returns default(T), which is null for the
            // classes used here.
            return t;
        }

        /// <summary>
        /// Deserialize to class of  <see cref="SubscribedRSSFeeds"/> from specified path.
        /// </summary>
        /// <returns>An instance of class <see cref="SubscribedRSSFeeds"/></returns>
        public static SubscribedRSSFeeds DeserializeSubscribedFeeds()
        {
            try
            {
                if (!File.Exists(RSS_FEED_FILE))
                {
                    // When the data folder has no feeds file yet, a copy from the seed folder is
                    // used as the starting list.
                    string oldFile = Path.Combine(MS_SEED_PATH, RSS_FEEDS_FILENAME);
                    if (File.Exists(oldFile)
                        && !File.Exists(RSS_FEED_FILE))
                    {
                        File.Copy(oldFile, RSS_FEED_FILE, true);
						// Wait file create.
						System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception)
            {
            }
            SubscribedRSSFeeds subscribedFeeds = DeserializeFromLocalXml<SubscribedRSSFeeds>(RSS_FEED_FILE);
            if (subscribedFeeds == null)
            {
                // A missing, empty or unreadable file gives a fresh object with version "1.0" and
                // a default head.
                subscribedFeeds = new SubscribedRSSFeeds();
            }
            if (subscribedFeeds.Outlines == null)
            {
                subscribedFeeds.Outlines = new List<Outline>();
                if (DefaultSubscribedFeeds != null)
                {
                    // A caller-supplied provider replaces the empty list; if it returns null, the
                    // Count check below throws.
                    subscribedFeeds.Outlines = DefaultSubscribedFeeds();
                }
            }
            if (subscribedFeeds.Outlines.Count == 0)
            {
                // An empty list receives the built-in default feed and is written straight back,
                // so the next start finds it on disk.
                subscribedFeeds.Outlines.AddRange(DefaultFeeds);
                SerializeToXML(subscribedFeeds);
            }
            return subscribedFeeds;
        }

        /// <summary>
        /// Deserialize to class of  <see cref="RSSManifestSeed"/> from specified path.
        /// </summary>
        /// <returns>An instance of class <see cref="RSSManifestSeed"/></returns>
        public static RSSManifestSeed DeserializeRssManifestSeed()
        {
            return DeserializeFromLocalXml<RSSManifestSeed>(RSS_MANIFEST_SEED_FILE);
        }

        /// <summary>
        /// Deserialize to class of  <see cref="RSSXML"/> from specified url.
        /// </summary>
        /// <returns>An instance of class <see cref="RSSXML"/></returns>
        public static RSSXML DeserializeFromUrl(string url)
        {
            if (!IsNetworkAvailable())
            {
                return null;
            }
            RSSXML rssInfo = null;

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The response is already received here, so the Method and KeepAlive set below no
                // longer change this request.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    request.Method = "Get";
                    request.KeepAlive = false;

                    // Uses the response character set, or ISO-8859-1 when the server sends none.
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding(string.IsNullOrEmpty(response.CharacterSet) ? "ISO-8859-1" : response.CharacterSet)))
                    {
                        XmlSerializer xmlSerializer = SerializerHelper.GetSerializerByType(typeof(RSSXML));
                        rssInfo = (RSSXML)xmlSerializer.Deserialize(reader);
                    }
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                // Probably connect to the internet but the service not available for now.
            }
            catch (System.Net.WebException)
            {
                // Getting proxy information occurred error? No internet connect at all?
            }
            catch (System.IO.IOException)
            {
            }
            catch (Exception)
            {
            }

            // Null when offline or when any download or parse step fails.
            return rssInfo;
        }

        /// <summary>
        /// Determine whether the client is online.
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            return CheckForInternetConnection();
        }

        /// <summary>
        /// Checks for internet connection.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if internet connection available; otherwise, <c>false</c>.
        /// </returns>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    if (null != BentleyWebProxy)
                    {
                        // The proxy getter also stores the proxy in s_proxy, so this sets the
                        // process-wide default proxy for every later web request.
                        System.Net.WebRequest.DefaultWebProxy = s_proxy;
                    }
                    // Reaching this address counts as being online; any exception, including a
                    // proxy or DNS failure, counts as offline.
                    using (client.OpenRead("http://communities.example"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Start a url to view in web browser.
        /// </summary>
        /// <param name="filename">The file to open.</param>
        /// <param name="url">Url to open.</param>
        public static void StartUrl(string filename, string url)
        {
            WebProxy proxy = Utilities.BentleyWebProxy;
            if (proxy != null && proxy.Credentials != null)
            {
                ICredentials creds = proxy.Credentials;
                // A proxy whose credentials are not a NetworkCredential makes this cast null, and
                // the next line then throws.
                NetworkCredential netCredentials = creds as NetworkCredential;

                // Starts the program as the proxy user, so the browser runs under that account.
                System.Diagnostics.Process.Start(filename, url, netCredentials.UserName, StringToSecureString(netCredentials.Password), netCredentials.Domain);
            }
            else
            {
                System.Diagnostics.Process.Start(filename, url);
            }
        }

        /// <summary>
        /// String to SecureString
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static SecureString StringToSecureString(string value)
        {
            SecureString result = new SecureString();
            // A null value throws; each character is appended in order.
            char[] valArray = value.ToCharArray();
            for (int i = 0; i < valArray.Length; i++)
            {
                result.AppendChar(valArray[i]);
            }
            return result;
        }


        /// <summary>
        /// Determine whether an active network interface faster than the given speed is available.
        /// </summary>
        /// <param name="minimumSpeed">
        /// The minimum speed in bits per second.
        /// </param>
        /// <returns></returns>
        private static bool IsNetworkAvailable(long minimumSpeed)
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                return false;

            foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                // Check if interface is active, gateway addresses present
                // and at least one active connection.
                if (ni.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                    && ni.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel
                    && ni.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                {
                    // Get ip addreses
                    System.Net.NetworkInformation.IPInterfaceProperties properties = ni.GetIPProperties();
                    System.Net.NetworkInformation.IPv4InterfaceStatistics statistics = ni.GetIPv4Statistics();

                    // An interface counts only if it has a DNS suffix, a DHCP server, traffic in
                    // both directions, and a speed strictly above the minimum.
                    if (properties.DnsSuffix.Length > 0
                        && properties.DhcpServerAddresses.Count > 0
                        && statistics.BytesReceived > 0
                        && statistics.BytesSent > 0
                        && ni.Speed > minimumSpeed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion Public methods
    }
}
