/*
 * Fetches data from a directory web service with HTTP GET and turns its JSON replies into values.
 * GetUrl reads result.url from the reply for one name and region, and GetRegions deserializes the
 * region list. Both methods build a request, apply Proxy when it is set, and read the whole
 * response body. On any exception they log it and return null rather than throwing. Proxy is the
 * only state, and Dispose releases nothing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.Discovery.Buddi.Client
{
    public class BUDDIClient : IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(BUDDIClient));
        public const int BUDDI_REGION_PRODUCTION = 1;
        public const string BUDDIWebserviceUrl = "https://directory.example/WebService";

        public WebProxy Proxy { get; set; }
        /// <summary>
        /// The name and region are put into the query string unescaped, so a call with "Name" and
        /// region 1 requests "&lt;service&gt;/GetUrl?url=Name&amp;region=1".
        /// </summary>
        public string GetUrl(string urlName, int regionCode = BUDDI_REGION_PRODUCTION,
            string buddiServiceUrl = BUDDIWebserviceUrl)
        {
            try
            {
                // urlName and regionCode go into the query string as given, e.g.
                // "<service>/GetUrl?url=Name&region=1".
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(
                    string.Format("{0}/GetUrl?url={1}&region={2}",
                        buddiServiceUrl, urlName, regionCode));
                request.Method = "GET";
                // When Proxy is null, the request keeps the default proxy that WebRequest gives
                // it.
                if (Proxy != null) request.Proxy = Proxy;
                using (WebResponse response = request.GetResponse())
                {
                    // A null response stream is turned into an exception, so it reaches the catch
                    // below and the method returns null.
                    using (var responseStream = new System.IO.StreamReader(response.GetResponseStream() ?? throw new NullReferenceException()))
                    {
                        JObject job = JObject.Parse(responseStream.ReadToEnd());
                        JToken result = job["result"];
                        // The null-conditional steps return null instead of throwing when the
                        // reply has no "result" or no "url".
                        string url = result?["url"]?.ToString();
                        return url;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0}() encountered an error: {1}",
                    MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
        }
        public List<BUDDIRegion> GetRegions()
        {
            try
            {
                // Unlike GetUrl, this always calls the constant service address.
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(
                    string.Concat(BUDDIWebserviceUrl, "/GetRegions"));
                request.Method = "GET";
                if (Proxy != null) request.Proxy = Proxy;
                using (WebResponse response = request.GetResponse())
                {
                    using (var responseStream = new System.IO.StreamReader(response.GetResponseStream() ?? throw new NullReferenceException()))
                    {
                        // Json.NET matches the reply's properties to BUDDIResult.Result without
                        // regard to case.
                        return JsonConvert.DeserializeObject<BUDDIResult>(responseStream.ReadToEnd()).Result;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0}() encountered an error: {1}",
                    MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
        }

          public void Dispose()
        {
        }
    }
}
