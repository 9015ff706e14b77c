/*
 * Caches security tokens per relying party and fetches a new one when the stored token is empty or
 * outside its validity window. GetSecurityToken checks the network, then looks for a cached
 * SecurityToken whose relying party matches regardless of case, creating and storing one if none
 * exists. All of this runs under one static lock, so one caller at a time touches the shared list.
 * Each SecurityToken fetches on construction and again in GetTokenString through Retry.Run. Search
 * service parties get a delegate token from ConnectAPI; others are posted to the active STS URL
 * with Basic credentials. Both store Base64 of the token XML, whose Conditions attributes set the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI
{
    class SecurityTokenManager
    {
        /// <summary>
        /// Shared by all callers; nothing in this class removes entries, so each relying party
        /// keeps one SecurityToken object that refreshes itself.
        /// </summary>
        static List<SecurityToken> m_securityTokens = new List<SecurityToken>();
        static object s_tokenLock = new object();
        public static string GetSecurityToken(string relyingPartyURL)
        {
            lock(s_tokenLock)
            { 
                try
                {
                    // When the network check fails, an empty string is returned and the cache is
                    // left untouched.
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        CALogger.Instance.Error("Network is not available, unable to ping www.vendor.example");
                        return string.Empty;
                    }
                    var token = m_securityTokens.Find(tok => { if (tok.RelyingParty.ToLower() == relyingPartyURL.ToLower()) return true; else return false; });
                    if (token != null)
                    {
                        return token.GetTokenString();
                    }
                    // The constructor already fetches, so the following GetTokenString normally
                    // reuses that value; if the constructor throws, nothing is added to the cache.
                    var newToken = new SecurityToken(relyingPartyURL);
                    m_securityTokens.Add(newToken);
                    return newToken.GetTokenString();
                }
                catch (Exception ex)
                {
                    // Any exception from lookup, construction or refresh ends here and the caller
                    // receives an empty string.
                    CALogger.Instance.Error("Error occurred during getting the security token for relying party : " + relyingPartyURL);
                    CALogger.Instance.Error("GetSecurityToken", ex);
                return string.Empty;
                }
            }
        }
    }

    class SecurityToken
    {
        string m_relyingParty;
        /// <summary>
        /// Both bounds start at MinValue, so until setValidityOfToken reads real values
        /// IsSecurityTokenValid is false and every GetTokenString call fetches again.
        /// </summary>
        DateTime m_notBefore = DateTime.MinValue;
        DateTime m_notOnOrAfter = DateTime.MinValue;
        string m_securityToken;

        public string RelyingParty
        {
            get { return m_relyingParty; }
        }

        public SecurityToken(string relyingPartyURL)
        {
            this.m_relyingParty = relyingPartyURL;
            Retry.Run(() => DeserializeSecurityTokenFromUrl(m_relyingParty), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);

        }

        internal string GetTokenString()
        {
            // The stored token is reused only when it is non-empty and the current UTC time lies
            // within the NotBefore to NotOnOrAfter window.
            if (!string.IsNullOrEmpty(m_securityToken) && IsSecurityTokenValid())
            {
                return m_securityToken;
            }
            Retry.Run(() => DeserializeSecurityTokenFromUrl(m_relyingParty), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
            // If the fetch stored nothing new, whatever value m_securityToken held before is
            // returned.
            return m_securityToken;

        }

        private void DeserializeSecurityTokenFromUrl(string relyingParty)
        {
            try
            {
                // Any relying party URL that contains the search service base URL takes the
                // delegate token path.
                if (relyingParty.Contains(Constants.SearchServiceBaseUrl))
                {
                    m_securityToken = ConnectAPI.getSerializedDelegateSecurityToken(relyingParty);
                    // The delegate token is already Base64, so it is decoded to XML only to read
                    // its validity window.
                    setValidityOfToken(Encoding.UTF8.GetString(Convert.FromBase64String(m_securityToken)));
                }
                else
                {
                    // When no STS URL is set yet, the region code lookup runs before the post to
                    // Utilities.activeSTSURL.
                    if (string.IsNullOrEmpty(Utilities.activeSTSURL))
                        Utilities.GetLearnUrlByRegionCode(SmartAdvisorInformation.Regioncode);

                    string encodedAuthorizationHeader = string.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(Utilities.userNamePassword), Base64FormattingOptions.None));

                    // The relying party is sent as a serialized string element in the Microsoft
                    // serialization namespace.
                    string request = @"<string xmlns=""http://schemas.microsoft.com/2003/10/Serialization/"">" + relyingParty + "</string>";
                    using (HttpClient client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Add("Authorization", encodedAuthorizationHeader);
                        var userAgent = @"Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                        client.DefaultRequestHeaders.Add("User-Agent", userAgent.ToString());
                        client.DefaultRequestHeaders.Add("Accept-Language", "en");
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/xml; charset=utf-8");
                        // Seconds are converted to milliseconds, e.g. 30 becomes 30000.
                        client.Timeout = new TimeSpan(0, 0, 0, 0, Utilities.TimeoutForWebServicesInSeconds * 1000);
                        var response = client.PostAsync(Utilities.activeSTSURL, new StringContent(request, Encoding.UTF8, "application/xml")).Result;
                        // A non-success status throws; the catch below logs and rethrows it so the
                        // failure reaches Retry.Run.
                        response.EnsureSuccessStatusCode();

                        var responsestring =  response.Content.ReadAsStringAsync().Result;
                        if (responsestring != "")
                        {
                            var doc = XDocument.Parse(responsestring);
                            if (doc != null)
                            {
                                // Root.Value is the text inside the string wrapper, the token XML;
                                // it is Base64 encoded for storage so both branches keep the same
                                // form.
                                string responseValue = doc.Root.Value;

                                if (responseValue != "")
                                {
                                    m_securityToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(responseValue), Base64FormattingOptions.None);
                                    setValidityOfToken(responseValue);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                CALogger.Instance.Error("Error in getting SecurityToken : " + relyingParty + " : " + x);
                throw;
            }
        }

        private bool IsSecurityTokenValid()
        {
            var currentTime = DateTime.Now.ToUniversalTime();
            // Both ends of the window are inclusive.
            return (currentTime >= m_notBefore && currentTime <= m_notOnOrAfter);
        }

        private void setValidityOfToken(string xml)
        {
            try
            {
                XDocument doc = XDocument.Parse(xml);
                // Conditions elements are matched by local name in any namespace; when several
                // exist, attributes read later overwrite earlier ones.
                var conditionAttributeselements = from e1 in doc.Descendants()
                                                  where e1.Name.LocalName.Equals("Conditions")
                                                  select e1.Attributes();
                if (conditionAttributeselements != null && conditionAttributeselements.Count() > 0)
                {
                    foreach (var attributesArray in conditionAttributeselements)
                    {
                        if (attributesArray != null)
                        {
                            foreach (var attribute in attributesArray)
                            {
                                if (attribute.Name.LocalName.Equals("NotBefore"))
                                {
                                    // A value ending in Z parses to local time, and
                                    // ToUniversalTime turns it back to UTC so it compares
                                    // correctly with the UTC now.
                                    m_notBefore = DateTime.Parse(attribute.Value).ToUniversalTime();
                                }
                                else if (attribute.Name.LocalName.Equals("NotOnOrAfter"))
                                {
                                    m_notOnOrAfter = DateTime.Parse(attribute.Value).ToUniversalTime();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Parse errors are logged and swallowed, leaving the bounds at their previous
                // values while the new token stays stored.
                CALogger.Instance.Error("Error in setValidityofToken : " + x);
            }
        }
    }
}
