using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;

namespace Bentley.IModel.Core
{
    /// <summary>
    /// 
    /// IMS Login class
    /// 
    /// </summary>
    internal class ImsLogin
    {
        private string login_service;
        private string token_encoded;
        private string token_saml;
        private string username;
        private string password;
        private string realm;
        private BCRequest request;
        internal string credentials;
        internal string validity;
        private XmlDocument token_xml = new XmlDocument { XmlResolver = null };

        /// <summary>
        /// Constructor for ImsLogin
        /// </summary>
        /// <param name="username">username as a string</param>
        /// <param name="password">password as a string</param>
        /// <param name="loginService">login service url as a string</param>
        /// <param name="realm">realm as a string</param>
        internal ImsLogin(string username, string password, string loginService, string realm)
        {

            if (!loginService.EndsWith("/"))
                loginService = loginService + "/";
            login_service = loginService + "rest/ActiveSTSService/xml/Issue";

            // Set the global variables to what was passed in
            this.username = username;
            this.password = password;
            // The realm is wrapped in quotes so the body sent with the JSON content type is a JSON
            // string literal.
            this.realm = "\"" + realm + "\"";
            request = new BCRequest();

            // Begin login process
            do_login();
        }

        /// <summary>
        /// Constructor from an existing SAML token
        /// </summary>
        /// <param name="token_saml"></param>
        internal ImsLogin(string token_saml)
        {
            // A session built this way has no name, password or realm, so do_login throws; the
            // encoded token is taken from the given SAML token instead.
            this.token_saml = token_saml;
            token_encoded = LoginUtilities.Base64Encode(token_saml);
        }

        /// <summary>
        /// Method to actually login to the server
        /// </summary>
        /// <returns>boolean expression showing whether or not this was sucessful</returns>
        internal bool do_login()
        {
            // Any missing value throws before a request is made; a failed login never returns
            // false.
            if (username == null || password == null || realm == null)
                throw new System.Security.Authentication.InvalidCredentialException("Missing login parameter(s).");

            credentials = LoginUtilities.Base64Encode(username + ":" + password);
            Dictionary<string, string> headers = new Dictionary<string, string>
            {
                { "Content-Type" , "application/json" },
                { "Authorization" , "Basic " + credentials }
            };
            // The quoted realm is the request body, so the request is sent as POST.
            BCResponse response = request.request(login_service, realm, null, headers);
            if (response.StatusCode != HttpStatusCode.OK)
                throw new System.Security.Authentication.InvalidCredentialException(response.StatusCode.ToString());

            XmlDocument xmlResponse = response.getXmlDocument();
            XmlElement element = response.getXmlElement(xmlResponse, "RequestedSecurityToken");
            // Throws if the response has no RequestedSecurityToken element, because element is
            // then null.
            token_saml = element.InnerText;
            validity = GetValidity(token_saml);
            LoginDialog.UpdateValidity(validity);
            // The token is stored only after the validity has been read, so a token without
            // conditions throws before any field but token_saml changes.
            token_encoded = LoginUtilities.Base64Encode(token_saml);
            token_xml.LoadXml(token_saml);

            return true;
        }

        /// <summary>
        /// Helper method to get the encoded token
        /// </summary>
        /// <returns>The encoded IMS login token that has been processed to login to the server</returns>
        internal string get_token()
        {
            return token_encoded;
        }

        /// <summary>
        /// Helper method to add in the login header information to the server request
        /// </summary>
        /// <param name="WebReq"></param>
        internal void addAuthHeader(HttpWebRequest WebReq)
        {
            string token = get_token();
            // Without a token the request goes out with no authorization headers.
            if (token != null)
            {
                // The same encoded token is sent both as a Token authorization header and as the
                // FedAuth cookie.
                WebReq.Headers.Add("Authorization", "Token " + token);
                WebReq.Headers.Add("Cookie", "FedAuth=" + token);
            }
        }

        /// <summary>
        /// Returns NotBefore and NotOnOrAfter from the first node's saml:Conditions child, joined
        /// by '~' and Base64 encoded. Throws if the element or either attribute is missing.
        /// </summary>
        internal string GetValidity(string token)
        {
            string notBefore, notOnOrAfter;

            XmlDocument xmlToken = new XmlDocument();
            // A null resolver prevents external entities in the token from being fetched while
            // parsing.
            xmlToken.XmlResolver = null;
            xmlToken.LoadXml(token);
            XmlNode node = xmlToken.FirstChild;
            XmlElement element = node["saml:Conditions"];
            notBefore = element.Attributes["NotBefore"].Value;
            notOnOrAfter = element.Attributes["NotOnOrAfter"].Value;
            return LoginUtilities.Base64Encode(notBefore + "~" + notOnOrAfter);
        }
        
    }
}
