/*
 * Caches SecurityToken objects, one per relying party URL compared case-insensitively, behind a
 * single lock so that lookup, creation and clearing never overlap. GetSecurityToken returns an
 * empty string instead of throwing when the network check fails or any step throws. ClearTokens
 * empties the cache, so the next request for any URL builds a new token.
 */
using System;
using System.Collections.Generic;

using Bentley.Connect.Advisor.Business.Common;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Security
{
    public class SecurityTokenManager
    {
        private static ILog Logger = LogManager.GetLogger(typeof(SecurityTokenManager));

        /// <summary>
        /// Gains one entry per new relying party URL; only ClearTokens removes entries.
        /// </summary>
        private static List<SecurityToken> m_securityTokens = new List<SecurityToken>();

        private static object s_tokenLock = new object();

        public static string GetSecurityToken(string relyingPartyURL)
        {
            // The lock is held across the whole fetch, so concurrent callers, even for different
            // URLs, wait for one another's token requests.
            lock (s_tokenLock)
            {
                try
                {
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        Logger.Error("Network is not available, unable to ping www.bentley.com");
                        return string.Empty;
                    }
                    SecurityToken securityToken = m_securityTokens.Find(delegate (SecurityToken tok)
                    {
                        if (tok.RelyingParty.ToLower() == relyingPartyURL.ToLower())
                            return true;
                        return false;
                    });

                    if (securityToken != null)
                        return securityToken.GetTokenString();

                    // If construction throws, nothing is added and the next call for this URL
                    // tries again; once added, the entry is reused and refreshes itself through
                    // GetTokenString.
                    SecurityToken securityTokenStr = new SecurityToken(relyingPartyURL);
                    m_securityTokens.Add(securityTokenStr);

                    return securityTokenStr.GetTokenString();
                }
                catch (Exception ex)
                {
                    Logger.Error("Error occurred during getting the security token for relying party : " + relyingPartyURL);
                    Logger.Error("GetSecurityToken", ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// description : This function empty the token list
        /// </summary>
        public static void ClearTokens()
        {
            lock (s_tokenLock)
            {
                try
                {
                    m_securityTokens.Clear();
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed in ClearTokens", ex);
                }
            }
        }
    }
}
