/*
 * Searches an online documentation service and turns the hits into SDLItem objects.
 * SetReachUrlByRegionCode resolves the search and publication endpoints,
 * GetDocumentPublicationName finds the publication that matches the session's product id and
 * version, and DeserializeFromReachUrl queries a publication and maps the XML results. Before each
 * search, a sign-in handshake in GetReachSessionCookie runs whenever the stored token window has
 * lapsed; it replays the hidden fields of the returned form and records the token's NotBefore and
 * NotOnOrAfter times. The endpoints, the publication name and the validity window are static and
 * shared by all callers, while the HttpClient lives on the lock-guarded singleton and is replaced
 * on each sign-in or publication lookup. Every HTTP call blocks on .Result.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Web;
using System.Xml.Serialization;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Newtonsoft.Json;
namespace Bentley.Connect.Advisor.Business.DataProviders
{
    public class SDLDataProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SDLDataProvider));
        /// <summary>
        /// Guards the lazy creation in Instance so that concurrent first callers all get the same
        /// object.
        /// </summary>
        private static readonly object padlock = new object();
        private static SDLDataProvider instance = null;
        /// <summary>
        /// Obtained by GetReachSessionCookie or GetDocumentPublicationName and disposed before each
        /// replacement; DeserializeFromReachUrl reuses whichever client the latest sign-in left
        /// behind.
        /// </summary>
        private HttpClient httpClient = null;

        /// <summary>
        /// Set by SetReachUrlByRegionCode; an empty value means the region had no endpoint.
        /// </summary>
        public static string reachUrl = string.Empty;
        /// <summary>
        /// Must be non-empty for DeserializeFromReachUrl to search; no method in this class assigns
        /// it.
        /// </summary>
        public static string pubName = string.Empty;
        public static string publicationUrl = string.Empty;
        /// <summary>
        /// Token validity window in UTC, filled by setValidityOfSDLToken; both bounds start at
        /// MinValue, so IsSecurityTokenValid is false and the first search always signs in.
        /// </summary>
        private static DateTime m_notBefore = DateTime.MinValue;
        private static DateTime m_notOnOrAfter = DateTime.MinValue;

        public static SDLDataProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new SDLDataProvider();
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// Returns null when the network check fails or no publication name is set, an empty list
        /// when the response deserializes to null, and otherwise the mapped hits. Any HTTP, XML or
        /// mapping failure is logged with the url and the raw body, then rethrown to the caller.
        /// </summary>
        public List<SDLItem> DeserializeFromReachUrl(string criteria)
        {
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping google.com");
                return null;
            }

            if (pubName == string.Empty)
            {
                Logger.Info("Online Documentation publication not setup.");
                return null;
            }

            //check if original sdl token is alive --false--- then dont do this step
            if(!IsSecurityTokenValid())
                GetReachSessionCookie();

            string url = string.Empty;
            string xml = string.Empty;
            SDLDocXML SdlXmlData = null;
            List<SDLItem> listSdlItems = new List<SDLItem>();
            try
            {
                // The criteria is URL-encoded before formatting, so "pipe flow" becomes
                // "pipe+flow". It is then placed with pubName into the query-string template that
                // is appended to reachUrl.
                url = reachUrl + string.Format(Constants.SDLReachSearchQueryString, HttpUtility.UrlEncode(criteria), pubName);
                // Blocks on the request and reads the body whatever the status code is.
                HttpResponseMessage response = httpClient.GetAsync(url).Result;
                xml = response.Content.ReadAsStringAsync().Result;
                XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(SDLDocXML));
                SdlXmlData = (SDLDocXML)serializer.Deserialize(GenerateStreamFromString(xml));
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("DeserializeFromUrl request url: " + reachUrl + string.Format(Constants.SDLReachSearchQueryString, HttpUtility.UrlEncode(criteria), pubName));
                    Logger.Debug("DeserializeFromUrl for documentation returned: " + xml);
                }
                if (SdlXmlData != null)
                {
                    listSdlItems = SDLResponseToSDLItem(SdlXmlData);
                }
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Log("GET", url, response);
                }
            }
            catch (Exception exception)
            {
                Logger.Error("DeserializeFromReachUrl : " + url, exception);
                Logger.Error("DeserializeFromReachUrl XML : " + xml);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in DeserializeFromReachUrl", exception);
                }
                throw;
            }
            return listSdlItems;
        }

        private MemoryStream GenerateStreamFromString(string value)
        {
            // A null body becomes an empty stream instead of throwing here.
            return new MemoryStream(Encoding.UTF8.GetBytes(value ?? ""));
        }
        /// <summary>
        /// Maps hits in response order and skips entries whose doctype equals
        /// Constants.OnlineDocGlossEntry. A null result yields an empty list. Any failure, for
        /// example a hit with no searchtitle, pubid or id, is logged and rethrown.
        /// </summary>
        private List<SDLItem> SDLResponseToSDLItem(SDLDocXML sdlXmlData)
        {
            List<SDLItem> sdlDocList = new List<SDLItem>();
            try
            {
                if (sdlXmlData.result != null)
                {
                    foreach (searchResult item in sdlXmlData.result)
                    {
                        if(!item.doctype.Equals(Constants.OnlineDocGlossEntry))
                        {
                            SDLItem objSDLItem = new SDLItem();
                            // The title falls back from the searchtitle text, to its keyword text,
                            // to SearchTitle. Only in the last case does Description come from the
                            // item's own Description rather than from SearchTitle.
                            if (item.searchtitle.Value != null)
                            {
                                objSDLItem.Title = item.searchtitle.Value;
                                objSDLItem.Description = item.SearchTitle;
                                objSDLItem.Relevance = item.relevancy;
                            }
                            else if (item.searchtitle.keyword != null && item.searchtitle.keyword.Value != null)
                            {
                                objSDLItem.Title = item.searchtitle.keyword.Value;
                                objSDLItem.Description = item.SearchTitle;
                                objSDLItem.Relevance = item.relevancy;
                            }
                            else
                            {
                                objSDLItem.Title = item.SearchTitle;
                                objSDLItem.Description = item.Description;
                                objSDLItem.Relevance = item.relevancy;
                            }

                            objSDLItem.Date = item.modified_date;
                            // The trimmed id fills four placeholders of the content template,
                            // after the trimmed publication id.
                            objSDLItem.Link = reachUrl + string.Format(Constants.SDLReachContentQueryString, item.pubid.Trim(), item.id.Trim(), item.id.Trim(), item.id.Trim(), item.id.Trim());
                            sdlDocList.Add(objSDLItem);
                            if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                            {
                                Logger.Debug(string.Format("SDLResponseToSDLItem request url for title {0} : {1}", objSDLItem.Title, objSDLItem.Link));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("SDLResponseToSDLItem : ", ex);
                throw;
            }
            return sdlDocList;
        }
        /// <summary>
        /// Only the exact, case-sensitive codes PROD and QA resolve endpoints. Any other value,
        /// including "prod", clears both urls, and GetDocumentPublicationName then returns empty.
        /// </summary>
        public void SetReachUrlByRegionCode(string regioncode)
        {
            if (regioncode == "PROD" || regioncode == "QA")
            {
                reachUrl = Utilities.GetBuddiUrl(Constants.SDlReachURL_PROD_BuddiName, regioncode);
                publicationUrl = Utilities.GetBuddiUrl(Constants.BuddiName_SDL_PUBSURL, regioncode);
            }
            else
            {
                reachUrl = string.Empty;
                publicationUrl = string.Empty;
            }
        }

        /// <summary>
        /// Signs in by fetching reachUrl, which must return well-formed XML that contains a form.
        /// The non-submit inputs of the page are collected and the first two are posted to the
        /// form's action; the second value is also parsed for its validity window. A missing
        /// network returns quietly, while any other failure is logged and rethrown.
        /// </summary>
        public void GetReachSessionCookie()
        {
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return;
            }
            //Reset HTTP Client
            if (httpClient != null)
                httpClient.Dispose();
            string url = string.Empty;
            httpClient = WebClients.GetHttpClient();
            try
            {
                url =reachUrl;

                httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());

                HttpResponseMessage first;

                first = httpClient.GetAsync(url).Result;

                string firstcookie = string.Empty;

                firstcookie = first.Content.ReadAsStringAsync().Result;

                // XElement.Parse needs well-formed markup, so HTML that is not valid XML throws
                // here.
                XElement htmlDocument = XElement.Parse(firstcookie);

                StringBuilder post = new StringBuilder();
                string signUrl = htmlDocument.Descendants("form").First().Attribute("action").Value;
                Dictionary<string, string> ssoCredentials = new Dictionary<string, string>();
                foreach (XElement input in htmlDocument.Descendants("input"))
                {
                    // Every input needs a type attribute, and each non-submit input also needs
                    // name and value attributes, or a null reference is thrown. A repeated name
                    // makes Add throw.
                    if (input.Attribute("type").Value != "submit")
                        ssoCredentials.Add(input.Attribute("name").Value, input.Attribute("value").Value);
                }
                // Exactly two collected fields are posted. With fewer than two, ElementAt throws;
                // any extra fields are dropped.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ssoCredentials.ElementAt(0).Key,ssoCredentials.ElementAt(0).Value),
                    new KeyValuePair<string, string>(ssoCredentials.ElementAt(1).Key,ssoCredentials.ElementAt(1).Value),
                });
                //save valid and expiry time of sdl security token with us
                setValidityOfSDLToken(ssoCredentials.ElementAt(1).Value);

                string httpReturnedValue = string.Empty;
                // Posts to the action URL taken from the first form in the page.
                HttpResponseMessage response = httpClient.PostAsync(signUrl, formContent).Result;
                httpReturnedValue = response.Content.ReadAsStringAsync().Result;

                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Log("GET", url, first);
                }
            }
            catch (Exception exception)
            {
                Logger.Error("GetReachSessionCookie : " + url, exception);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in GetReachSessionCookie", exception);
                }
                throw;
            }
        }
        /// <summary>
        /// Reads NotBefore and NotOnOrAfter from every element whose local name is Conditions,
        /// whatever its namespace; with several such elements the last value wins. Values read by
        /// DateTime.Parse are converted to UTC. Parse errors are logged and swallowed, which leaves
        /// the window that was stored before.
        /// </summary>
        static void setValidityOfSDLToken(string xml)
        {
            try
            {
                XDocument xdoc = XDocument.Parse(xml);
                IEnumerable<IEnumerable<XAttribute>> lstAssertionConditions = xdoc.Descendants().Where(e1 => e1.Name.LocalName.Equals("Conditions")).Select(e1 => e1.Attributes());
                if (lstAssertionConditions != null && lstAssertionConditions.Count() > 0)
                {
                    foreach (IEnumerable<XAttribute> attribs in lstAssertionConditions)
                    {
                        if (attribs != null)
                        {
                            foreach (XAttribute attrib in attribs)
                            {
                                if (attrib != null)
                                {
                                    if (attrib.Name.LocalName.Equals("NotBefore"))
                                        m_notBefore = DateTime.Parse(attrib.Value).ToUniversalTime();
                                    else if (attrib.Name.LocalName.Equals("NotOnOrAfter"))
                                        m_notOnOrAfter = DateTime.Parse(attrib.Value).ToUniversalTime();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in setValidityOfSDLToken : " + ex);
            }
        }

        /// <summary>
        /// Both bounds are inclusive and compared in UTC. With the initial MinValue bounds the
        /// result is false. If only NotOnOrAfter was read, NotBefore stays MinValue and always
        /// passes.
        /// </summary>
        private static bool IsSecurityTokenValid()
        {
            var tokenValidTimeRange = new { _notBefore = m_notBefore, _notOnOrAfter = m_notOnOrAfter };
            DateTime _timeNow = DateTime.Now.ToUniversalTime();
            return (_timeNow >= tokenValidTimeRange._notBefore && _timeNow <= tokenValidTimeRange._notOnOrAfter);
        }

        /// <summary>
        /// Looks up the publication for the session's product. It needs publicationUrl, the network
        /// and a non-empty ProductVersion, and it returns empty on any miss or failure instead of
        /// throwing.
        /// </summary>
        public string GetDocumentPublicationName()
        {
            if (String.IsNullOrEmpty(publicationUrl))
            {
                Logger.Error("Online Documentation publication url not set up.");
                return String.Empty;
            }

            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return string.Empty;
            }

            //Reset HTTP Client
            if (httpClient != null)
                httpClient.Dispose();
            // Clearing the expiry makes IsSecurityTokenValid fail, so the next search signs in
            // again with a new client.
            m_notOnOrAfter = DateTime.MinValue;

            if (!String.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductVersion))
            {
                try
                {
                    httpClient = WebClients.GetHttpClient();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    HttpResponseMessage response = httpClient.GetAsync(publicationUrl).Result;
                    {
                        string httpReturnedValue = response.Content.ReadAsStringAsync().Result;
                        // A null result list makes Where throw inside the try, and the method then
                        // returns empty.
                        Entity.Publications _publicationsJSon = JsonConvert.DeserializeObject<Entity.Publications>(httpReturnedValue);
                        if (_publicationsJSon != null)
                        {
                            var publicationFromJson = _publicationsJSon.result.Where(item =>
                            {
                                // Both the product id and the full version must match, and the
                                // first match in JSON order is returned. Version comparison is
                                // exact over defined parts: a session version of 10.2 against
                                // 10.2.0 compares unequal because the missing build part counts as
                                // lower. A malformed version string throws and ends in the catch.
                                Version productVersionFromUrl = new Version(Entity.Globals.CASessionInformation.ProductVersion);
                                if (item.productid == Entity.Globals.CASessionInformation.ProductId && productVersionFromUrl.CompareTo(new Version(item.productVersion)) == 0)
                                    return true;
                                else
                                    return false;
                            }
                            ).FirstOrDefault();
                            if (publicationFromJson != null)
                            {
                                Logger.Debug("SDL On-Line help: Publication for current product : " + publicationFromJson.publicationName);
                                return publicationFromJson.publicationName;
                            }
                        }
                        Logger.Warn("SDL On-Line help: could not find publication name for this product. Version : " + Entity.Globals.CASessionInformation.ProductVersion);
                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                        {
                            ServiceCallsLogger.Log("GET", publicationUrl, response);
                        }
                        return String.Empty;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error("GetDocumentPublicationName : " + publicationUrl, exception);
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        ServiceCallsLogger.Error("Failed in GetDocumentPublicationName", exception);
                    }
                    return String.Empty;
                }
            }
            else
            {
                Logger.Error("SDL On-Line help: Invalid Product Version set : " + Entity.Globals.CASessionInformation.ProductVersion);
            }
            return String.Empty;
        }
    }
}
