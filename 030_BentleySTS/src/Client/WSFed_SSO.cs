using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Windows.Forms;
using Bentley.STS.Client.Helpers;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.IdentityModel.Protocols.WSTrust;
using System.ServiceModel.Security;
using System.ServiceModel;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;

namespace Bentley.STS.Client
{
    /// <summary>
    /// WSFed SSO implements WS-Federation client sign-in operations
    /// and handles token deserialization as is necessary to request
    /// and receive a users's security tokens.
    /// </summary>
    public static class WSFed_SSO
    {
        #region Public Types

        /// <summary>
        /// Lets the caller supply the form and, optionally, the browser. A null browser makes a
        /// WebBrowser get created inside the form. autoFormClose decides whether the form is closed
        /// and the browser disposed after a token arrives.
        /// </summary>
        public delegate Form BrowserHostProviderDelegate(out WebBrowser browser, out bool autoFormClose);
        public delegate void TokenReceivedHandler(SecurityToken token, ClaimsPrincipal cp);

        #endregion

        #region Private members

        private const string DefaultRealm = "sso://wsfed_desktop/";
        private const int PositionMin = 0;
        private const int PositionMax = 5000;
        private const int SizeMin = 100;
        private const int SizeMax = 1000;

        private static Form s_browserHost = null;
        private static int s_left = 200;
        private static int s_top = 300;
        private static int s_width = 500;
        private static int s_height = 650;

        private static bool s_domainAutoDetect = true;
        private static bool s_autoCloseBrowserHost = true;
        private static bool s_modal = false;

        #endregion

        #region Public properties

        /// <summary>
        /// Optional provider of the form (and browser) hosting the sign-in page.
        /// </summary>
        public static BrowserHostProviderDelegate BrowserHostProvider;

        public static string STSRoot { get; set; }

        public static List<ImsCertificate> STSCertificates { get; set; }

        /// <summary>
        /// Set only by CheckIfInitialized, and never reset afterwards, so a later ProductId change
        /// does not alter it.
        /// </summary>
        public static string Realm { get; private set; }

        public static string RealmRedirectURI { get; private set; }

        /// <summary>
        /// Token certificate validation mode.
        /// </summary>
        public static X509CertificateValidationMode CertificateValidationMode { get; set; }

        /// <summary>
        /// Token certificate revocation mode.
        /// </summary>
        public static X509RevocationMode CertificateRevocationMode { get; set; }
        
        /// <summary>
        /// Gets or sets token audience URI validation mode.
        /// </summary>
        /// <value>Token audience URI validation mode.</value>
        public static AudienceUriMode AudienceUriValidationMode { get; set; }
                
        /// <summary>
        /// Gets or sets the timeout for pinging a host for the domain detection.
        /// </summary>
        /// <value>Default timeout for pinging a host for the domain detection.</value>
        public static int DefaultDomainPingTimeout { get; set; }

        /// <summary>
        /// Gets or sets the organization domain.
        /// </summary>
        /// <value>Organization domain.</value>
        public static string OrganizationDomain { get; set; }

        /// <summary>
        /// Gets the automatic domain detection flag.
        /// </summary>
        /// <value>Automatic domain detection flag.</value>
        public static bool OrganizationDomainAutoDetect
        {
            get { return s_domainAutoDetect; }
            set { s_domainAutoDetect = value; }
        }

        /// <summary>
        /// Gets or sets the ADFS branding product identifier.
        /// </summary>
        /// <value>ADFS branding product identifier.</value>
        public static string ProductId { get; set; }

        /// <summary>
        /// Gets or sets the ADFS branding type.
        /// </summary>
        /// <value>ADFS branding type.</value>
        public static string BrandingType { get; set; }

        /// <summary>
        /// Gets or sets the default left coordinate of the STS sign-in form.
        /// </summary>
        /// <value>Left coordinate.</value>
        public static int STSSignInFormLeft
        {
            // Clamped to 0..5000; for example, -10 becomes 0 and 9000 becomes 5000.
            set
            {
                if (value < PositionMin) s_left = PositionMin;
                else if (value > PositionMax) s_left = PositionMax;
                else s_left = value;
            }

            get { return s_left; }
        }

        /// <summary>
        /// Gets or sets the default top coordinate of the STS sign-in form.
        /// </summary>
        /// <value>Top coordinate.</value>
        public static int STSSignInFormTop
        {
            set
            {
                if (value < PositionMin) s_top = PositionMin;
                else if (value > PositionMax) s_top = PositionMax;
                else s_top = value;
            }

            get { return s_top; }
        }

        /// <summary>
        /// Gets or sets the width of the STS sign-in form.
        /// </summary>
        /// <value>Width of the STS sign-in form.</value>
        public static int STSSignInFormWidth
        {
            // Clamped to 100..1000, which matches the MinimumSize and MaximumSize set on the
            // internal form.
            set
            {
                if (value < SizeMin) s_width = SizeMin;
                else if (value > SizeMax) s_width = SizeMax;
                else s_width = value;
            }

            get { return s_width; }
        }

        /// <summary>
        /// Gets or sets the height of the STS sign-in form.
        /// </summary>
        /// <value>Height of the STS sign-in form.</value>
        public static int STSSignInFormHeight
        {
            set
            {
                if (value < SizeMin) s_height = SizeMin;
                else if (value > SizeMax) s_height = SizeMax;
                else s_height = value;
            }

            get { return s_height; }
        }
        
        /// <summary>
        /// Gets or sets on-top flag of the STS sign-in form.
        /// </summary>
        /// <value>On-top flag of the STS sign-in form.</value>
        public static bool STSSignInFormTopMost { get; set; }

        /// <summary>
        /// Gets or sets STS sign-in modal form flag.
        /// </summary>
        /// <value>STS sign-in modal form flag.</value>
        public static bool STSSignInModal
        {
            set { s_modal = value; }
            get { return s_modal; }
        }

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <value>The error that occurred during authentication attempt.</value>
        public static Exception Error { get; set; }

        #endregion

        #region Private methods

        private static void CheckIfInitialized()
        {
            // A zero or negative timeout is replaced by 2000 before domain detection uses it.
            if (DefaultDomainPingTimeout <= 0)
            {
                DefaultDomainPingTimeout = 2000;
            }

            if (string.IsNullOrWhiteSpace(WSFed_SSO.STSRoot) ||
                WSFed_SSO.STSCertificates == null || WSFed_SSO.STSCertificates.Count == 0 ||
                string.IsNullOrEmpty(WSFed_SSO.ProductId))
            {
                throw new InvalidOperationException("SSO helper is not initialized");
            }

            if (string.IsNullOrWhiteSpace(Realm))
                Realm = DefaultRealm + WSFed_SSO.ProductId;

            if (string.IsNullOrWhiteSpace(RealmRedirectURI))
                RealmRedirectURI = WSFed_SSO.Realm;
        }

        /// <summary>
        /// Forwards with a null sender because the public event is static.
        /// </summary>
        private static void WebBrowserExtensions_HtmlReceived(object sender, string html)
        {
            if (HtmlReceived != null)
                HtmlReceived(null, html);
        }
        #endregion

        #region Event Handlers
        public static event TokenReceivedHandler TokenReceived;

        public static event EventHandler<Exception> ErrorOccurred;

        public static event EventHandler<string> HtmlReceived;
        #endregion

        #region Host Browser

        /// <summary>
        /// Navigation is wired before the form is shown, so a modal ShowDialog blocks here until
        /// the form closes.
        /// </summary>
        private static void PopupBrowserAndWaitForCallback(string url, string callbackUri, Action<string> callBack)
        {
            // The callback fires when the page contains the hidden POST form whose action is the
            // redirect URI.
            WebBrowserExtensions.InternalNavigateAndCheckForMatchString(GetHostedBrowser(), url, string.Format(matchStringFormat, callbackUri), callBack);

            if (s_modal)
                s_browserHost.ShowDialog();
            else
                s_browserHost.Show();
        }
        #endregion

        #region Realm Redirect Methods

        /// <summary>
        /// Returns null rather than throwing when the issuer or the realm is blank.
        /// </summary>
        private static string GetWSFederationSignInRedirectUrl(string issuerUrl, string realm, string ctx, string organizationHint = null, string brandingType = null, string returnUrl = null)
        {
            if (string.IsNullOrWhiteSpace(issuerUrl) || string.IsNullOrWhiteSpace(realm))
            {
                return null;
            }

            SignInRequestMessage request = new SignInRequestMessage(new Uri(issuerUrl), realm, returnUrl);

            request.Context = ctx;
            if (!string.IsNullOrWhiteSpace(organizationHint))
                request.Parameters["ofh"] = organizationHint;
            if (!string.IsNullOrWhiteSpace(brandingType))
                request.Parameters["b"] = brandingType;

            return request.WriteQueryString();  
        }
        #endregion

        #region Search Browser Host

        private static WebBrowser GetHostedBrowser()
        {
            //close if host already open
            if (s_browserHost != null)
            {
                // Closing the previous host raises its FormClosed handler, which clears the cache
                // and may dispose its browser.
                s_browserHost.Close();
            }

            WebBrowser browser = null;
            bool createdInternalForm = false;

            //find or create the browser form
            if (BrowserHostProvider != null)
            {
                // The provider's autoFormClose value also overwrites the shared flag that
                // TokenReceivedCallback and the close handler read.
                s_browserHost = BrowserHostProvider(out browser, out s_autoCloseBrowserHost);
            }
            else
            {
                s_browserHost = GetInternalForm();
                createdInternalForm = true;
            }

            //create the browser inside the browser form if not supplied by the provider
            if (browser == null)
            {
                browser = new WebBrowser();
                browser.Dock = DockStyle.Fill;
                browser.ScrollBarsEnabled = false;
                browser.Visible = true;

                // Suppresses script error dialogs from the sign-in pages.
                browser.ScriptErrorsSuppressed = true;

                s_browserHost.Controls.Add(browser);

                if (createdInternalForm)
                {
                    // set form title, when receiving new document from login flow
                    browser.DocumentTitleChanged += new EventHandler((s, e) =>
                       {
                           // Only the first document title is used; later pages leave the caption
                           // unchanged.
                           if (String.IsNullOrEmpty(s_browserHost.Text))
                           {
                               s_browserHost.Text = browser.DocumentTitle;
                           }
                       });
                }
            }

            // clear the browser cache and dispose the browser when the host form closes
            FormClosedEventHandler formClosedDelegate = new FormClosedEventHandler((s, e) =>
                {
                    // Runs on every close. The cache is always cleared, but disposal happens only
                    // when auto-close is on, so a provider-owned browser survives.
                    if (browser != null)
                    {
                        WebBrowserExtensions.ClearCache(browser);

                        if (s_autoCloseBrowserHost)
                        {
                            browser.Dispose();
                            browser = null;
                        }
                    }
                });

            s_browserHost.FormClosed += formClosedDelegate;

            return browser;
        }

        private static Form GetInternalForm()
        {
            Form browserHost = new Form();

            //set default properties
            browserHost.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            browserHost.MaximizeBox = false;
            browserHost.MinimizeBox = false;

            // location & size
            browserHost.Location = new Point(s_left, s_top);
            browserHost.Width = s_width;
            browserHost.Height = s_height;
            browserHost.MaximumSize = new System.Drawing.Size(SizeMax, SizeMax);
            browserHost.MinimumSize = new System.Drawing.Size(SizeMin, SizeMin);

            // window pop-up control
            browserHost.TopMost = STSSignInFormTopMost;
            // A modal form is centred on its parent and kept out of the taskbar; a modeless one
            // uses the clamped left and top values.
            if (s_modal)
            {
                browserHost.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                browserHost.ShowInTaskbar = false;
            }
            else
            {
                browserHost.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }

            return browserHost;
        }

        /// <summary>
        /// Decodes HTML entities before deserializing. Returns null on failure and logs the
        /// exception instead of throwing. logger must not be null because it is called
        /// unconditionally.
        /// </summary>
        public static SecurityToken GetTokenFromXML(Action<string> logger, string xml)
        {
            xml = HttpUtility.HtmlDecode(xml);
            logger("HTTP Decode token");
            Helpers.SSOHelper ssoHelper = GetSSOHelper();
            if (ssoHelper != null)
            {
                try
                {
                    // Uses Realm, so CheckIfInitialized must have run first or Realm may still be
                    // null.
                    SecurityToken token = ssoHelper.DeserializeToken(xml, Realm, logger);
                    return token;
                }
                catch (Exception x)
                {
                    logger("Failed to deserialize token: " + x.ToString());
                }
            }
            else
            {
                logger("SSO Helper is null!");
            }
            return null;
        }


        #endregion

        #region Token Received Method

        /// <summary>
        /// Errors are stored in Error, then published after the host closes, and Error is reset
        /// afterwards. Subscriber exceptions are swallowed so they cannot stop the form from
        /// closing.
        /// </summary>
        private static void TokenReceivedCallback(string tokenString)
        {

            try
            {
                if (!string.IsNullOrWhiteSpace(tokenString))
                {
                    tokenString = HttpUtility.HtmlDecode(tokenString);
                    Helpers.SSOHelper ssoHelper = GetSSOHelper();
                    if (ssoHelper != null)
                    {
                        //deserialize
                        System.IdentityModel.Tokens.SecurityToken token = ssoHelper.DeserializeToken(tokenString, Realm, null);
                        // A null token or null principal ends the call silently, without setting
                        // Error.
                        if (token != null)
                        {
                            ClaimsPrincipal cp = ssoHelper.GetClaimsPrincipal(token, WSFed_SSO.Realm, AudienceUriMode.Always);

                            try
                            {
                                if (TokenReceived != null && cp != null)
                                    TokenReceived(token, cp);
                            }
                            catch { }
                        };
                    };
                }
                else
                {
                    throw new Exception("Token not found in response");
                }
            }
            catch (Exception ex)
            {
                Error = ex;
            }
            finally
            {
                if (s_autoCloseBrowserHost)
                {
                    // With auto-close on, the form closes even on failure, so the sign-in window
                    // does not linger.
                    s_browserHost.Close();
                    s_browserHost = null;
                }
            }

            //publish error
            if (Error != null && ErrorOccurred != null)
            {
                try
                {
                    ErrorOccurred(null, Error);
                }
                catch { }
                // Error is cleared only when a handler is attached, so with no subscriber it stays
                // readable.
                Error = null;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// callback is invoked at once, so it must not be null.
        /// </summary>
        internal static string GetWebLoginUrl(Action<string> callback, string  context = "")
        {

            callback("GetWebLoginUrl");
            CheckIfInitialized();

            //reset error
            Error = null;

            string organizationHint = null;


            // An explicit OrganizationDomain takes precedence over auto-detection.
            if (string.IsNullOrWhiteSpace(WSFed_SSO.OrganizationDomain))
            {
                if (OrganizationDomainAutoDetect)
                {
                    callback("Auto detecting domain name");
                    //auto-detect domain name
                    organizationHint = SSOHelper.GetDomainName(callback, DefaultDomainPingTimeout);
                }
                else
                {
                    organizationHint = null;
                }
            }
            else
            {
                organizationHint = OrganizationDomain;
            }

            if (!string.IsNullOrWhiteSpace(organizationHint))
            {
                callback(string.Format("Organization hint: {0}",organizationHint));
                // The hint is Base64-encoded before it goes into the "ofh" parameter.
                organizationHint = organizationHint.ToBase64String(Base64FormattingOptions.None);
            }
            else
            {
                callback("No organization hint");
            }

            //build the first leg of the authentication flow - 
            //  redirect the user to ADFS with a properly formated WsFed Sign-in method including returnUrl, 
            //  and context information. This is the same as if the user were really on the web.

            return GetWSFederationSignInRedirectUrl(STSRoot, Realm, context, organizationHint, BrandingType, RealmRedirectURI);
        }

        /// <summary>
        /// Login with a browser to the STS
        /// </summary>
        /// <param name="context">This value will be propagated back to token receiver in the token.</param>
        public static void WebLogin(Action<string> callback, string context = "")
        {
            //use the web to encapsulate the client UI flow for authentication requests.
            PopupBrowserAndWaitForCallback(GetWebLoginUrl(callback, context), RealmRedirectURI, TokenReceivedCallback);
        }

        #endregion

        #region Internal Utilities
        
        /// <summary>
        /// Creates an SSO helper configured with the STS settings.
        /// </summary>
        /// <returns></returns>
        public static SSOHelper GetSSOHelper()
        {
            // Unlike the ADFS helper, only the root and certificates are set.
            var ssoHelper = new SSOHelper()
            {
                StsRoot = WSFed_SSO.STSRoot,
                StsCertificates = WSFed_SSO.STSCertificates,
            };
            ssoHelper.SetCertificateValidationMode(CertificateValidationMode, CertificateRevocationMode);


            return ssoHelper;
        }

        /// <summary>
        /// Match string format.
        /// </summary>
        private const string matchStringFormat = "<form method=\"?POST\"? name=\"?hiddenform\"? action=\"?{0}\"?";

        #endregion

    }
}
