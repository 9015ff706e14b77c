/*
 * Holds one delegated token for a single relying party URL, with the time window in which it is
 * valid, and fetches it again once that window has passed. Fetching asks the user manager for a
 * token for that URL and reads it with the default token handlers, restricted to that URL as
 * audience. It then serializes the token again and keeps it as Base64 text of its UTF-8 form. The
 * NotBefore and NotOnOrAfter attributes of the token's Conditions element set the window that
 * GetTokenString checks before reusing the cached string.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Client.Framework;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Security
{
    public class SecurityToken
    {
        private static ILog Logger = LogManager.GetLogger(typeof(SecurityToken));

        public string RelyingParty
        {
            get
            {
                return m_relyingParty;
            }
        }

        #region private members

        private string m_relyingParty = null;

        private string m_securityToken = null;

        /// <summary>
        /// Both bounds start at DateTime.MinValue, so a token whose conditions could not be read
        /// never counts as valid and is fetched again on every call.
        /// </summary>
        private DateTime m_notBefore = DateTime.MinValue;

        private DateTime m_notOnOrAfter = DateTime.MinValue;

        #endregion

        public SecurityToken()
        {
        }

        public SecurityToken(string relyingPartyURL)
        {
            m_relyingParty = relyingPartyURL;

            // The constructor fetches at once, so creating the object already requests the first
            // token.
            Retry.Run(() =>
            {
                DeserializeSecurityTokenFromUrl(m_relyingParty);
            }, ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

        }

        internal string GetTokenString()
        {
            // The cached string is reused only while the current UTC time lies inside the validity
            // window; otherwise the token is requested again for the same relying party.
            if (!string.IsNullOrEmpty(m_securityToken) && IsSecurityTokenValid())
                return m_securityToken;

            Retry.Run(() =>
            {
                DeserializeSecurityTokenFromUrl(m_relyingParty);
            }, ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

            return m_securityToken;
        }

        private void DeserializeSecurityTokenFromUrl(string relyingParty)
        {
            try
            {
                m_securityToken = GetSerializedDelegateSecurityToken(relyingParty);
                if (!string.IsNullOrEmpty(m_securityToken))
                    setValidityOfToken(Encoding.UTF8.GetString(Convert.FromBase64String(m_securityToken)));

            }
            catch (Exception ex)
            {
                Logger.Error("Error in getting SecurityToken : " + relyingParty + " : " + ex);
                // Rethrowing after logging lets Retry.Run see each failed attempt.
                throw;
            }
        }

        private string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            string tokenStr = RESTAuthHelper.GetTokenXmlString(Manager.GetManager().UserManager.GetAlternateRelyingPartyToken(relyingParty));

            // Read, re-serialize, then UTF-8 and Base64: this string is what callers receive, and
            // DeserializeSecurityTokenFromUrl reverses only the last two steps to read the
            // validity.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Manager.SerializeToken(DeserializeToken(tokenStr, relyingParty))));
        }

        private System.IdentityModel.Tokens.SecurityToken DeserializeToken(string serializedToken, string relyingPartyUrl)
        {
            System.IdentityModel.Tokens.SecurityToken token = null;


            SecurityTokenHandlerCollection stkHandlerCollection = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            stkHandlerCollection.Configuration.CertificateValidator = SecurityTokenHandlerConfiguration.DefaultCertificateValidator;
            // Only a token whose audience is this relying party URL passes the handlers' audience
            // check; a URL string that is not a valid URI makes the Uri constructor throw.
            stkHandlerCollection.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(relyingPartyUrl));

            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                token = stkHandlerCollection.ReadToken(reader);
            }

            return token;
        }

        private bool IsSecurityTokenValid()
        {
            DateTime currTime = DateTime.Now.ToUniversalTime();

            // Both bounds are inclusive and compared in UTC, matching the conversion done in
            // setValidityOfToken.
            if (currTime >= m_notBefore && currTime <= m_notOnOrAfter)
                return true;

            return false;
        }

        /// <summary>
        /// Sets the validity of security token obtained.
        /// </summary>
        /// <param name="xml"></param>
        private void setValidityOfToken(string xml)
        {
            try
            {
                XDocument xDoc = XDocument.Parse(xml);

                // Matches Conditions elements by local name in any namespace; if several exist,
                // the last NotBefore and NotOnOrAfter read win.
                IEnumerable<IEnumerable<XAttribute>> xSubMainAttributes =
                    from e1 in xDoc.Descendants()
                    where e1.Name.LocalName.Equals("Conditions")
                    select e1.Attributes();

                if (xSubMainAttributes != null && xSubMainAttributes.Count() > 0)
                {
                    foreach (IEnumerable<XAttribute> xSubAttributes in xSubMainAttributes)
                    {
                        if (xSubAttributes != null)
                        {
                            foreach (XAttribute xAttribute in xSubAttributes)
                            {
                                if (xAttribute != null)
                                {
                                    if (xAttribute.Name.LocalName.Equals("NotBefore"))
                                        this.m_notBefore = DateTime.Parse(xAttribute.Value).ToUniversalTime();
                                    else if (xAttribute.Name.LocalName.Equals("NotOnOrAfter"))
                                        this.m_notOnOrAfter = DateTime.Parse(xAttribute.Value).ToUniversalTime();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure is logged without rethrowing, leaving the previous window in
                // place.
                Logger.Error("Error in setValidityofToken : " + ex);
            }
        }
    }
}
