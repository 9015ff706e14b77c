/*
 * Keeps one shared web session for learning content and uses it to fetch hands-on and assessment
 * addresses. GetReachSessionCookie downloads a page, parses it as XML, gathers the inputs of its
 * form and posts the first two back to the form's action. It also reads the second input's value
 * as XML to record a validity window in UTC. GetHandsOnUrl and GetAssessmentUrl check that window
 * first and rebuild the session when the current time falls outside it, then GET the course URL
 * with the same HttpClient. GetLearnModules is separate: it queries a proxy service with a SAML
 * token and retries on failure.
 */
using LearnModel = Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;

namespace Bentley.Connect.Advisor.UI.DataProviders
{
    public class LearnDataProvider
    {
        #region Fields

        /// <summary>
        /// Replaced on each GetReachSessionCookie call. By default the client's handler keeps the
        /// cookies from the form post, and the later GETs in GetHandsOnUrl and GetAssessmentUrl
        /// rely on them.
        /// </summary>
        private HttpClient m_httpClient;
        /// <summary>
        /// Both bounds start at MinValue, so IsSecurityTokenValid is false until a window is
        /// parsed: now &gt;= MinValue holds, but now &lt;= MinValue does not. That forces a session
        /// build on first use.
        /// </summary>
        private static DateTime m_notBefore = DateTime.MinValue;
        private static DateTime m_notOnOrAfter = DateTime.MinValue;
  
        /// <summary>
        /// The singleton lock
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static LearnDataProvider instance = null;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a singleton instance of the <see cref="LearnDataProvider"/> class
        /// </summary>
        public static LearnDataProvider Instance
        {
            get
            {
                // The lock means concurrent first callers share one instance instead of each
                // creating their own.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new LearnDataProvider();
                    }
                    return instance;
                }
            }
        }



        #endregion

        #region Public Methods
        public void GetReachSessionCookie()
        {
            try
            {
                using (CAScopedLogger logger = new CAScopedLogger("GetReachSessionCookie", true))
                {
                    // With no network the method returns before touching m_httpClient, so any
                    // earlier client stays in place.
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        CALogger.Instance.Error("Network is not available, unable to ping www.bentley.com");
                        return;
                    }

                    // The old client is disposed before it is replaced, which discards its stored
                    // session.
                    if (m_httpClient != null)
                        m_httpClient.Dispose();

                    m_httpClient = new HttpClient();
                    string url = Utilities.learnReachUrl;
                    url = ConnectAPI.getActive2Passive(url);

                    
                    string response = string.Empty;
                    string userAgentData = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    m_httpClient.DefaultRequestHeaders.Add("User-Agent", userAgentData.ToString());
                    m_httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // Builds the TimeSpan from milliseconds; for example, 30 seconds becomes 30000
                    // ms.
                    m_httpClient.Timeout = new TimeSpan(0, 0, 0, 0, Utilities.TimeoutForWebServicesInSeconds * 1000);
                    // .Result blocks until the response arrives, and any failure surfaces as an
                    // exception handled by the catch below.
                    HttpResponseMessage responseMessage1 = m_httpClient.GetAsync(url).Result;
                    response = responseMessage1.Content.ReadAsStringAsync().Result;

                    // The page must be well-formed XML; otherwise Parse throws and nothing is
                    // posted.
                    XElement xx = XElement.Parse(response);
                    // The post target is the action of the first form; First throws if the page
                    // has no form.
                    string postUrl = xx.Descendants("form").First().Attribute("action").Value;

                    Dictionary<string, string> formParameters = new Dictionary<string, string>();
                    // Collects every non-submit input. An input without a type, name or value
                    // attribute causes a null dereference, and a repeated name makes Add throw.
                    foreach (XElement eachElement in xx.Descendants("input"))
                    {
                        if (eachElement.Attribute("type").Value != "submit")
                        {
                            formParameters.Add(eachElement.Attribute("name").Value, eachElement.Attribute("value").Value);
                        }
                    }

                    // Only the first two collected entries are posted. Fewer than two makes
                    // ElementAt throw, which is logged by the catch.
                    var form = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(formParameters.ElementAt(0).Key, formParameters.ElementAt(0).Value),
                        new KeyValuePair<string, string>(formParameters.ElementAt(1).Key, formParameters.ElementAt(1).Value),
                    });

                    // The window is recorded before the post is sent. A parse failure is logged
                    // inside setValidityOfLearnToken and does not stop the post.
                    setValidityOfLearnToken(formParameters.ElementAt(1).Value);
                    string pageContents = string.Empty;
                    HttpResponseMessage responseMessage = m_httpClient.PostAsync(postUrl, form).Result;
                    pageContents = responseMessage.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception ex)
            {
                // After a failure here, m_httpClient may be a fresh client with no session.
                CALogger.Instance.Error("Error occurred while creating the HttpClient instance through which url for Hands on or Assessment is reached. In method GetReachSessionCookie. Error message: " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the validity for the security token received from REACH.
        /// </summary>
        /// <param name="xml">XML received from reach.</param>
        private static void setValidityOfLearnToken(string xml)
        {
            try
            {
                XDocument secConditions = XDocument.Parse(xml);
                // Matches on local name, so Conditions is found in any XML namespace; each result
                // is that element's attribute set.
                var queryResult = from e1 in secConditions.Descendants() where e1.Name.LocalName.Equals("Conditions") select e1.Attributes();

                if (queryResult != null)
                {
                    if (queryResult.Count() > 0)
                    {
                        foreach (var item in queryResult)
                        {
                            if (item != null)
                            {
                                foreach (var e2 in item)
                                {
                                    if (e2 != null)
                                    {
                                        // If several Conditions elements exist, later ones
                                        // overwrite the bounds set by earlier ones.
                                        if (e2.Name.LocalName.Equals("NotBefore"))
                                        {
                                            // Converted to UTC so it compares directly with the
                                            // UTC clock in IsSecurityTokenValid. A parse error
                                            // leaves the earlier bound unchanged.
                                            m_notBefore = DateTime.Parse(e2.Value).ToUniversalTime();
                                        }
                                        else if (e2.Name.LocalName.Equals("NotOnOrAfter"))
                                        {
                                            m_notOnOrAfter = DateTime.Parse(e2.Value).ToUniversalTime();
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error in setValidityOfLearnToken : " + ex);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Written from the knowledge-map editor's callers: the learn modules of a product, from the advisor's proxy
        /// service (the course-modules route, asked by product); an empty list when it answers none.
        /// </summary>
        public static List<LearnModel.LearnItem> GetLearnModules(int productId)
        {
            // The product id becomes a query value; for example, 42 yields
            // "getcoursemodules?request.productid=42" appended to the proxy base URL.
            string url = Business.Common.Utilities.rssProxyServiceUrl + "getcoursemodules?request.productid=" + productId;
            string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Business.Common.Utilities.rssProxyServiceRelyingPartyUrl);
            // Retries up to MaxRetries times, passing failures to HandleFailure; the deserializer
            // is asked for Lecture content.
            List<CommonItem> items = Retry.Run(() => Business.Services.CARssProxyService.DeserializeFromUrl(url, securityToken, Entity.Enums.ContentType.Lecture.ToString()),
                Business.Globals.ConnectAdvisorSettings.MaxRetries, Business.FailureHandling.HandleFailure);
            // Keeps only LearnItem entries; a null result becomes an empty list rather than null.
            return items?.OfType<LearnModel.LearnItem>().ToList() ?? new List<LearnModel.LearnItem>();
        }

        /// <summary>
        /// Returns the raw body of the course URL's response unparsed, or an empty string on any
        /// error.
        /// </summary>
        internal string GetHandsOnUrl(LearnModel.LearnItem learnItem)
        {
            try
            {
                // If the session build returned early and no client was ever created, the GET
                // below throws and the method returns an empty string.
                if (!IsSecurityTokenValid())
                {
                    GetReachSessionCookie();
                }

                string url = learnItem.CourseURL;
                url = ConnectAPI.getActive2Passive(url);
                HttpResponseMessage responseMessage = m_httpClient.GetAsync(url).Result;
                string response = responseMessage.Content.ReadAsStringAsync().Result;
                return response;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error in GetHandsOnUrl : " + ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects a JSON body with a Url and returns that Url tagged with an environment letter,
        /// or an empty string on failure.
        /// </summary>
        internal string GetAssessmentUrl(LearnModel.LearnItem learnItem)
        {
            try
            {
                if (!IsSecurityTokenValid())
                {
                    GetReachSessionCookie();
                }

                string url = learnItem.CourseURL;
                url = ConnectAPI.getActive2Passive(url);
                HttpResponseMessage responseMessage = m_httpClient.GetAsync(url).Result;
                string response = responseMessage.Content.ReadAsStringAsync().Result;
                // A JSON body of "null" deserializes to null and is handled below.
                AssessmentObj assessmentObject = JsonConvert.DeserializeObject<AssessmentObj>(response);
                if (assessmentObject == null)
                {
                    CALogger.Instance.Error("Failed to deserialize the limelight url received from learn api " + response);
                    return string.Empty;
                }
                response = assessmentObject.Url;

                if (SmartAdvisorInformation.IsDeveloperMode)
                {
                    // Logs the course URL that was requested, not the Url returned in the
                    // response.
                    CALogger.Instance.Info("Assessment Url : " + learnItem.CourseURL);
                }

                // Appends "&env=" followed by p, q or d for PROD, QA or DEV; for example, "x?id=5"
                // in QA becomes "x?id=5&env=q". Any other region leaves "&env=" with no letter.
                if (!string.IsNullOrEmpty(response))
                {
                    response = response + "&env=";
                    if (SmartAdvisorInformation.Regioncode == "PROD")
                        response = response + "p";
                    else if (SmartAdvisorInformation.Regioncode == "QA")
                        response = response + "q";
                    else if (SmartAdvisorInformation.Regioncode == "DEV")
                        response = response + "d";
                }

                return response;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error in GetAssessmentUrl : " + ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the security token received from REACH hands on.
        /// </summary>
        /// <returns></returns>
        private static bool IsSecurityTokenValid()
        {
            DateTime currentTimeInUTC = DateTime.Now.ToUniversalTime();
            // Both bounds are inclusive, so a token is still valid at exactly NotOnOrAfter.
            bool isValid = (currentTimeInUTC >= m_notBefore) && (currentTimeInUTC <= m_notOnOrAfter);

            return isValid;
        }
        #endregion
    }
}
