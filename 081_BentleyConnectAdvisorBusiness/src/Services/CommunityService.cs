/*
 * Fetches community feed data over HTTP in two ways: a GET whose XML body is deserialized into
 * RSSXML, and an authenticated POST whose JSON body is deserialized into CommunitiesRawItems. Both
 * first check network availability and return null without sending a request when it is down. Both
 * apply the configured web-service timeout, log the URL and parsed result only in developer mode,
 * and log then rethrow any exception.
 */
using System;
using System.Net;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using System.IO;
using System.Xml.Serialization;
using Bentley.Connect.Advisor.Entity.Globals;
using System.Diagnostics;
using System.Net.Http;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Common;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Service to get Featured, Your Features and Education Experts from CMS
    /// </summary>
    public static class CommunityService
    {
        /// <summary>
        /// Gets the response from URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns>the response</returns>
        public static RSSXML DeserializeFromUrl(string url)
        {
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.example");
                return null;
            }

            RSSXML rssFeeds = null;
            try
            {
                PerformanceLogger performanceLogger = new PerformanceLogger("DeserializeFromUrl");
                HttpWebRequest req = WebClients.GetHttpWebRequest(url);
                req.Method = "Get";
                req.KeepAlive = false;
                // Timeout is in milliseconds, so a 30-second setting becomes 30000.
                req.Timeout = Globals.ConnectAdvisorSettings.TimeoutForWebServicesInSeconds*1000;

                // Response and reader are disposed by the using blocks even when deserialization
                // throws.
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    XmlSerializer s = SerializerHelper.GetSerializerByType(typeof(RSSXML));

                    rssFeeds = (RSSXML)s.Deserialize(reader);

                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("DeserializeFromUrl request url: " + url);
                        Logger.Debug("DeserializeFromUrl for RSS returned: " + rssFeeds.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("DeserializeFromUrl : " + url, ex);
                // Rethrow keeps the original stack, so callers see request and parse failures as
                // exceptions, while a null return comes from the network check.
                throw;
            }
            return rssFeeds;
        }

        public static CommunitiesRawItems DeserializeFromUrl(string url, StringContent contentToSearch)
        {
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.example");
                return null;
            }

            CommunitiesRawItems communityRawItems = null;
            try
            {
                PerformanceLogger performanceLogger = new PerformanceLogger("DeserializeFromUrl");

                string authHeader = string.Empty;
                // A SAML token for the proxy relying-party URL is fetched on every call and sent
                // as the Authorization header.
                authHeader = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.youtubeProxyServiceRelyingPartyUrl);
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
                    string productHeader = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    httpClient.DefaultRequestHeaders.Add("User-Agent", productHeader.ToString());
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // Same seconds-to-milliseconds conversion as the GET overload, passed as the
                    // TimeSpan milliseconds argument.
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 0, (Globals.ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000));
                    // Result blocks the calling thread until the POST completes; failures,
                    // including the timeout, surface wrapped in AggregateException, which the
                    // catch logs and rethrows.
                    HttpResponseMessage response = httpClient.PostAsync(url, contentToSearch).Result;
                    // A non-success status is neither logged nor thrown; the method just returns
                    // null.
                    if (response.IsSuccessStatusCode)
                    {
                        // The body is parsed twice: once untyped, then that result, bound at run
                        // time through dynamic, is deserialized into CommunitiesRawItems.
                        dynamic responseObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                        communityRawItems = Newtonsoft.Json.JsonConvert.DeserializeObject<CommunitiesRawItems>(responseObject);

                        if (CASessionInformation.IsDeveloperMode)
                        {
                            Logger.Debug("DeserializeFromUrl request url: " + url);
                            Logger.Debug("DeserializeFromUrl for RSS returned: " + communityRawItems.ToString());
                        }
                    }
                  
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("DeserializeFromUrl : " + url, ex);
                throw;
            }
            return communityRawItems;
        }
    }
}
