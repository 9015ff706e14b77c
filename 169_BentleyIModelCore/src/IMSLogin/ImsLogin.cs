/*
 * Drives an interactive sign-on through the WSFed_SSO client and attaches the resulting token to
 * web requests. Constructing from an IMSLoginInfo sets the library's static settings and
 * subscribes this instance's handlers. DoLogin then starts the web login and waits on a
 * TaskCompletionSource that the token and error handlers complete. Constructing from a SAML string
 * instead encodes it up front, so get_token and addAuthHeader have a value to send. GetValidity
 * turns a SAML token's condition times into an encoded "start~end" string, the form
 * LoginDialog.TestValidity splits.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;
using System.Threading.Tasks;
using System.Web;
using System.Xml;

using System.Windows.Forms;
using Bentley.STS.Client.Helpers;
using Bentley.STS.Client;
using System.IdentityModel.Tokens;
using System.Security.Claims;

namespace Bentley.IModel.Core.IMSLogin
    {
    class ImsLogin
        {
        /// <summary>
        /// Shared by every instance, and used both for the token and for the validity string.
        /// </summary>
        public static IEncryptionUtility EncryptionUtility = new Base64EncryptionUtility ();

		IMSLoginInfo login_info;
		string token_saml;
		string token_encoded;
		XmlDocument token_xml = new XmlDocument ();

		BCRequest request;

		internal string credentials;
		internal string validity;

        /// <summary>
        /// Created by LoginResult, completed by the token or error handler, and read by DoLogin.
        /// </summary>
        TaskCompletionSource <bool> tcs;

		internal ImsLogin ( IMSLoginInfo info )
			{
			login_info = info;

            InitializeSTSClient();
        }

        internal async Task <bool> DoLogin ()
			{
            Bentley.STS.Client. WSFed_SSO.WebLogin(null, "");

            await LoginResult ();

            // After the await the task has already finished, so Result does not block; a task
            // faulted by the error handler rethrows from the await instead.
            return tcs.Task.Result;
			}

        private async Task LoginResult ()
            {
            tcs = new TaskCompletionSource <bool> ();
            await tcs.Task;
            }

		internal ImsLogin ( string token_saml )
			{
			this.token_saml = token_saml;
			token_encoded = EncryptionUtility.Encode ( token_saml );
			}

        private void InitializeSTSClient()
            {
            string stsRootStaging = "https://qa-ims.example/";
            string certificateThumbprint = "B4FCF6C3E5388E145B6B117B542BE35DDA9A89F9"; 

            // library configuration be sure that they match STS configuration
            WSFed_SSO.AudienceUriValidationMode = AudienceUriMode.Never;
            WSFed_SSO.CertificateRevocationMode = X509RevocationMode.NoCheck;
            WSFed_SSO.CertificateValidationMode = X509CertificateValidationMode.None;
            WSFed_SSO.STSRoot = stsRootStaging;

            WSFed_SSO.ProductId = "<product-id>";

            //Set STS certificate configuration
            // Setting this is not required if root STS site is one of built in into the library list
            WSFed_SSO.STSCertificates = new List<ImsCertificate>()
                {
                new ImsCertificate() {IssuerName = stsRootStaging, Thumbprint = certificateThumbprint},
                };

            //Implicitly doesn't belong to subscription but it's possible to belong
            WSFed_SSO.OrganizationDomainAutoDetect = false;

            //Subscribe to events
            WSFed_SSO.TokenReceived += WSFed_SSO_TokenReceived;
            WSFed_SSO.ErrorOccurred += WSFed_SSO_ErrorOccurred;
            WSFed_SSO.HtmlReceived += WSFed_SSO_HtmlReceived;
            WSFed_SSO.BrowserHostProvider = ProvideBrowserHost;
            }

        private void WSFed_SSO_HtmlReceived(object sender, string e)
            {
            if (e != null)
                MessageBox.Show(e);
            }

        /// <summary>
        /// Returns a new BrowserHost form and hands out its webBrowser1 control through the out
        /// parameter, which the language requires to be assigned before returning.
        /// </summary>
        private Form ProvideBrowserHost(out WebBrowser browser, out bool autoFormClose)
            {
            autoFormClose = true;
            var frm = new BrowserHost();
            frm.StartPosition = FormStartPosition.Manual;
            frm.MaximizeBox = false;
            frm.MinimizeBox = false;
            frm.Text = "Bentley IMS";
            browser = frm.webBrowser1; //must be initialized
            return frm;
            }

        private void WSFed_SSO_TokenReceived(SecurityToken token, ClaimsPrincipal cp)
            {
            // Success needs a principal with an identity; anything else completes the task with
            // false.
            if ((cp != null) && (cp.Identity != null))
                {
                MessageBox.Show("Hi " + cp.Identity.Name);

                tcs.SetResult (true);
                }
            else
                {
                MessageBox.Show("Error: No identity token returned from login process");
                 tcs.SetResult(false);
                }
            }

        private void WSFed_SSO_ErrorOccurred(object sender, Exception e)
            {
            if (e != null)
                {
                MessageBox.Show("Error: " + e.Message + "\r\nStackTrace: " + e.StackTrace);
                // After SetException the following TrySetResult does nothing; with a null
                // exception it alone completes the task, with false.
                tcs.SetException (e);
                }
            tcs.TrySetResult(false);
            }

        internal bool do_login ()
			{
			return true;
			}

		/// <returns>The token string.</returns>
		internal string get_token ()
			{
			// Only the SAML-string constructor assigns this, so an instance built from
			// IMSLoginInfo returns null here.
			return token_encoded;
			}

		internal void addAuthHeader ( HttpWebRequest WebReq )
			{
			string token = get_token();
			// With no token the request is left without either authentication header.
			if ( token != null )
				{
				WebReq.Headers.Add( "Authorization", "Token " + token );
				// explicitly add fedauth header
				// Need WIA to be turned off (enableWindowsAuthentication="false") in WebRequestModule
				WebReq.Headers.Add( "Cookie", "FedAuth=" + token );
				}
			}

		internal string GetValidity ( string token )
			{
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml ( token );
			// Looks up a saml:Conditions child of the document's first node by its prefixed name;
			// a missing element or attribute ends in a NullReferenceException.
			XmlElement val = doc.FirstChild[ "saml:Conditions" ];
			string before = val.Attributes[ "NotBefore" ].Value;
			string after = val.Attributes[ "NotOnOrAfter" ].Value;
			// For condition times A and B the encoded text is "A~B".
			return EncryptionUtility.Encode ( before + "~" + after );
		}
    }


    }
