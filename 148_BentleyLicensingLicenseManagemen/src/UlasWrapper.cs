/*
 * Forwards licensing and usage-logging calls to a UlasClient, choosing per call between a client
 * authenticated with the current delegate token and an unauthenticated one. Each read of the
 * Client or UnauthClient property builds a new UlasClient, but all of them share one static
 * HttpClient. That HttpClient is created on first use, with a timeout taken from a local
 * application setting, else from a remote client-settings endpoint, else 60 seconds. The
 * token-specific posting paths check a caller-supplied OIDC or Base64-encoded SAML token, read the
 * user's IMS id from it and write that id onto the log entry before posting. Posting-service pings
 * are cached in static state for 15 seconds, so repeated health checks within that window reuse
 * one response.
 */
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.UsageLogging.Client;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Cloud.ThickClient.Util;
using Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing;
using Newtonsoft.Json.Linq;
using Common.Logging;
using Bentley.Licensing.LicenseManagement.Interfaces;
using System.Security.Cryptography.X509Certificates;
using Bentley.UsageLogging.ApiContracts.Consumption;
using System.Web.Http;
using Microsoft.AspNetCore.Mvc;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.DataExport;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.ApiContracts.AccessKey;
using Bentley.SelectServer.SES.ApiContracts;
using Bentley.Licensing.Database;

namespace Bentley.Licensing.LicenseManagement
{
    public class UlasWrapper : IUlasClient, IPostingServiceClientExtra
    {
        /// <summary>
        /// Supplies the serialized delegate token, the OIDC/SAML token-type check, expiry checks
        /// and user info for the token-specific paths. It is public and mutable, so replacing it
        /// changes which identity every later read of Client uses.
        /// </summary>
        public IAuthentication _auth;
        /// <summary>
        /// Passed into every UlasClientOptions built here and used to resolve the client-settings
        /// URL and the usage-logging relying party for token requests.
        /// </summary>
        private readonly IBuddiProvider _buddiProvider;
        private readonly IDbManager _dbManager;
        /// <summary>
        /// Static, so every instance shares one ping cache. Item1 is the UTC time of the last real
        /// ping, and DateTime.MinValue means none has happened yet. Item2 is the response that was
        /// returned then, which may be a failure response.
        /// </summary>
        public static Tuple<DateTime, HttpResponseMessage> liveReportingPing = new Tuple<DateTime, HttpResponseMessage>(DateTime.MinValue, null);
        private static ILog s_logger = LogManager.GetLogger<UlasWrapper>();
        /// <summary>
        /// Static and null until CreateHttpClient first runs. After that, every instance and every
        /// UlasClient built by this class reuses this one client, its handler and its timeout.
        /// </summary>
        private static HttpClient _httpClient = null;
        /// <summary>
        /// Last-resort timeout, used only when the local override is absent or out of range and the
        /// remote setting cannot be fetched or parsed.
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(60);

        public Task<SingleClientSettingResponse> InsertClientSetting(string settingName, EditClientSettingRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<SingleClientSettingResponse> UpdateClientSetting(string settingName, EditClientSettingRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<SingleClientSettingResponse> AddOrUpdateClientSetting(string settingName, EditClientSettingRequest setting)
        {
            throw new NotImplementedException();
        }

        public Task<SingleClientSettingResponse> AddOrUpdateClientSettingPut(string settingName, EditClientSettingRequest setting)
        {
            throw new NotImplementedException();
        }

        public Task<SingleClientSettingResponse> DeleteClientSetting(string settingName)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IEnumerable<ClientSettingResult>, ApiResponseStatus>> GetAllClientSettings()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Goes through the unauthenticated client, so reading a client setting needs no delegate
        /// token.
        /// </summary>
        public Task<SingleClientSettingResponse> GetClientSetting(string settingName)
        {
            return UnauthClient.GetClientSetting(settingName);
        }

        public HttpResponseMessage ClientSettingsPing()
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> ProcessFeatureLogs(FeatureLogsConversionSettings settings)
        {
            throw new NotImplementedException();
        }

        public Task<FeatureLogVerificationResponse> VerifyHourlyEnumeration()
        {
            throw new NotImplementedException();
        }

        public Task<FeatureLogVerificationResponse> VerifyHourlyEnumerationByBlob()
        {
            throw new NotImplementedException();
        }

        public Task<FeatureLogVerificationResponse> VerifyEnumerationForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            throw new NotImplementedException();
        }

        public Task<FeatureLogVerificationResponse> VerifyHourlyConversion()
        {
            return null;
        }

        public Task<FeatureLogVerificationResponse> VerifyHourlyConversionBySegment()
        {
            throw new NotImplementedException();
        }

        public Task<FeatureLogVerificationResponse> VerifyConversionForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only stores the dependencies. No token is fetched and no HTTP work happens here; the
        /// shared HttpClient and the tokens are resolved lazily when Client or UnauthClient is
        /// first read.
        /// </summary>
        public UlasWrapper(IAuthentication auth, IBuddiProvider buddiProvider, IDbManager dbManager)
        {
            _auth = auth;
            _buddiProvider = buddiProvider;
            _dbManager = dbManager;
        }

        /// <summary>
        /// Builds a fresh client on every read, carrying no token. Only the provider-based options
        /// and the shared HTTP client are set, so the calls routed through here are sent without an
        /// authentication header from this class.
        /// </summary>
        public UlasClient UnauthClient
        {
            get
            {
                var options = new UlasClientOptions(_buddiProvider)
                {
                    Client = UlasHttpClient,
                };
                var client = new UlasClient(options);
                return client;
            }
        }

        /// <summary>
        /// Builds a fresh authenticated client on every read. Each forwarding method reads this
        /// property once, so each call requests a current delegate token and picks up a renewed
        /// token without any cached client state.
        /// </summary>
        public UlasClient Client
        {
            get
            {
                // Asks the authentication service for a token scoped to the usage-logging relying
                // party that the provider resolves. This runs before the token type is checked,
                // because both branches need the same string.
                var tokenString = _auth.GetSerializedDelegateSecurityToken(BuddiExtensions.GetUsageLoggingServicesRP(_buddiProvider));
                UlasClient client;
                var options = new UlasClientOptions(_buddiProvider)
                {
                    Client = UlasHttpClient
                };

                // An OIDC token goes as-is under the Bearer scheme. Anything else goes through the
                // legacy constructor that takes a token but no explicit scheme.
                if (_auth.IsTokenOIDC())
                    client = new UlasClient(tokenString, TokenAuthScheme.Bearer, options);
                else
                {
                    // The non-OIDC token is sent as Base64 of its UTF-8 bytes. For example, a
                    // token text "abc" becomes "YWJj". A null or whitespace token maps to null
                    // rather than being encoded, so the client is built with no token. SAMLClient
                    // performs the reverse decoding for caller-supplied SAML tokens.
                    tokenString = string.IsNullOrWhiteSpace(tokenString) ? null : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tokenString));
                    client = new UlasClient(tokenString, options);
                }
                return client;
            }
        }

        /// <summary>
        /// Checks a caller-supplied OIDC token and builds a Bearer client for it, returning the
        /// user's IMS id through IMSID. An expired or non-OIDC token throws before any client is
        /// built. A UserId that does not parse as a GUID leaves IMSID at Guid.Empty rather than
        /// failing.
        /// </summary>
        private UlasClient OIDCClient(string OIDCtoken, out Guid IMSID)
        {
            // Assigned first because C# requires an out parameter to be set on every path that
            // returns normally, including the path where the user id does not parse.
            IMSID = Guid.Empty;
            UlasClient client;
            var options = new UlasClientOptions(_buddiProvider)
            {
                Client = UlasHttpClient
            };

            // The expiry check runs before the client is constructed or user info is read, so an
            // expired token never reaches the user-info lookup.
            if (_auth.IsOIDCNotExpired(OIDCtoken))
            {
                client = new UlasClient(OIDCtoken, TokenAuthScheme.Bearer, options);
                var userinfo = _auth.GetOIDCUserInfo(OIDCtoken);
                Guid fetchedIMSID = Guid.Empty;
                // TryParse is used so that a malformed UserId still produces a working client; the
                // caller then sees Guid.Empty as the IMS id.
                if (Guid.TryParse(userinfo.UserId, out fetchedIMSID))
                {
                    IMSID = fetchedIMSID;
                }
            }
            else
            {
                // A plain Exception carries this message. Callers such as OIDCPostClientLogAsync
                // let it escape synchronously, before any Task is returned.
                throw new Exception("Token not valid OIDC or is Expired");
            }
            return client;
        }

        /// <summary>
        /// Takes the SAML token in the same Base64-of-UTF-8 form that Client produces, decodes it
        /// and checks it. It then builds a client with the SAML scheme and reports the IMS id the
        /// same way as OIDCClient.
        /// </summary>
        private UlasClient SAMLClient(string SAMLtoken, out Guid IMSID)
        {
            // Decoding happens before the expiry check. Input that is not valid Base64 throws
            // FormatException here, not the "Token not valid SAML" exception below.
            var base64EncodedBytes = System.Convert.FromBase64String(SAMLtoken);
            var samltoken = System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
            IMSID = Guid.Empty;
            UlasClient client;
            var options = new UlasClientOptions(_buddiProvider)
            {
                Client = UlasHttpClient
            };

            // The decoded XML text, not the Base64 form, is what the authentication service
            // checks, what is sent to the client and what user info is read from.
            if (_auth.IsSAMLNotExpired(samltoken))
            {
                client = new UlasClient(samltoken, TokenAuthScheme.SAML, options);
                var userinfo = _auth.GetSAMLUserInfo(samltoken);
                Guid fetchedIMSID = Guid.Empty;
                // As in the OIDC path, a UserId that is not a GUID leaves IMSID at Guid.Empty.
                if (Guid.TryParse(userinfo.UserId, out fetchedIMSID))
                {
                    IMSID = fetchedIMSID;
                }
            }
            else
            {
                throw new Exception("Token not valid SAML");
            }
            return client;
        }

        /// <summary>
        /// Returns the shared client once it exists. Otherwise it calls CreateHttpClient, which
        /// stores its result in _httpClient, so later reads skip creation and the timeout lookup.
        /// </summary>
        private HttpClient UlasHttpClient => _httpClient ?? CreateHttpClient();

        /// <summary>
        /// Builds the shared HttpClient: it resolves the timeout, attaches a certificate-checking
        /// handler, adds the User-Agent header and stores the result in the static field. The
        /// timeout lookup can make a remote call, so the first read of Client or UnauthClient can
        /// block for that lookup.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            // Resolved before the HttpClient exists, because GetTimeout may call the settings
            // service, and that call must not depend on the client being built.
            var timeout = GetTimeout();

            // The callback accepts a server certificate only when the platform reports no SSL
            // policy errors. A name mismatch, a chain error or a missing certificate each make the
            // request fail.
            var handler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = (message, cert, chain, sslPolicyErrors) =>
                {
                    // We strictly want to validate ssl certificates
                    return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                }
            };

            // The result is stored in the static field here and also returned, so UlasHttpClient's
            // null check stops calling this method after the first success.
            _httpClient = new HttpClient(handler)
            {
                Timeout = timeout
            };

            // The header value is "Desktop-LC " followed by the application version. It is set
            // once, on the shared client, so every request through it carries it.
            _httpClient.DefaultRequestHeaders.Add("User-Agent", "Desktop-LC " + LicenseManager.GetApplicationVersion());

            s_logger.Info(string.Format("Using timeout: {0}(ms)", _httpClient.Timeout.TotalMilliseconds));
            return _httpClient;
        }

        /// <summary>
        /// Resolves the request timeout in order of priority: a valid local override, then the
        /// remote setting, then DefaultTimeout. For example, a local value of 30 returns 30 s
        /// without any network call. A local value of 0 or 150 is rejected, and a remote value of
        /// "00:01:30" then gives 90000 ms.
        /// </summary>
        private TimeSpan GetTimeout()
        {
            // Null means there is no usable local override: the key is missing, the value is out
            // of range, or reading it threw.
            TimeSpan? settingsValue = GetTimeoutFromLocalSettings();

            if (null != settingsValue)
            {
                return settingsValue.Value;
            }

            // Seeded with the default so that, when anything below throws, the catch block logs
            // and returns this value unchanged.
            TimeSpan result = DefaultTimeout;

            try
            {
                // Retrieve ULAS timeout from settings service
                string settingString = Task.Run(FetchTimeoutSetting).Result;
                // The remote text must be in TimeSpan's [d.]hh:mm[:ss] form. A bare number such as
                // "90" is read by TimeSpan.Parse as 90 days, and text that does not parse throws
                // into the catch below, leaving the default in place.
                result = TimeSpan.Parse(settingString);
                s_logger.Info(string.Format("Retrieved ULAS timeout from settings service. Timeout: {0}(ms)", result.TotalMilliseconds));
            }
            catch (Exception ex)
            {
                // Failures from the network, the JSON shape and parsing all arrive here. Because
                // the fetch runs through Task.Run(...).Result, they arrive wrapped in an
                // AggregateException.
                s_logger.Error(string.Format("Error getting/parsing ULAS timeout: {0}", ex));
                s_logger.Error(string.Format("Failed to retrieve ULAS timeout from settings service. Using timeout: {0}(ms)", result.TotalMilliseconds));
            }

            s_logger.Trace(string.Format("Using ULAS timeout: {0}(ms)", result.TotalMilliseconds));
            return result;
        }

        /// <summary>
        /// Reads the local ULAS timeout override, in whole seconds, and accepts only values from 1
        /// to 100 inclusive. A missing key, an out-of-range value or an exception while reading all
        /// give null, so the caller falls through to the remote setting.
        /// </summary>
        private TimeSpan? GetTimeoutFromLocalSettings()
        {
            try
            {
                string timeoutSettingKey = ConfigurationSettingKeys.ULAS_TIMEOUT_SETTING_KEY;
                if (ApplicationSettings.Exists(timeoutSettingKey))
                {
                    // Interpreted as seconds, not milliseconds. For example, 45 becomes
                    // TimeSpan.FromSeconds(45), which the caller logs as 45000 ms.
                    int settingsValue = ApplicationSettings.GetIntSetting(timeoutSettingKey);

                    // Sanity check of setting value.  Confirm positive non-zero and max 100 seconds
                    if (settingsValue > 0 && settingsValue <= 100)
                    {
                        s_logger.Info(string.Format("Got override ULAS timeout from settings: {0}(s)", settingsValue));
                        return TimeSpan.FromSeconds(settingsValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at Info rather than Error, because a bad or unreadable local override is
                // not fatal: GetTimeout goes on to the remote setting.
                s_logger.Info(string.Format("Exception reading ULAS timeout override from settings: {0}", ex));
            }

            return null;
        }

        /// <summary>
        /// Fetches the LC.ULAS.HttpTimeout client setting as text. The JSON response must have the
        /// shape {"clientSetting":{"SettingValue":...}}.
        /// </summary>
        private async Task<string> FetchTimeoutSetting()
        {
            // Trailing slashes are trimmed so that appending "/LC.ULAS.HttpTimeout" leaves exactly
            // one separator, even when the provider's URL ends in '/'.
            string localSettingUrl = BuddiExtensions.GetUsageLoggingServicesClientSettingsURL(_buddiProvider).TrimEnd('/');
            string detailedSettingUrl = localSettingUrl + "/LC.ULAS.HttpTimeout";
            s_logger.Info("timeout setting url: " + detailedSettingUrl);

            // A separate HttpClient is used because this runs while the shared client is still
            // being built and _httpClient is not yet assigned. This client keeps HttpClient's
            // default 100-second timeout.
            var client = new HttpClient();
            var result = await client.GetStringAsync(detailedSettingUrl);
            s_logger.Info("timeout setting fetch result: " + result);

            var jresult = JObject.Parse(result);
            // Json.NET's indexer returns null for a missing property, so a missing "clientSetting"
            // or "SettingValue" throws NullReferenceException here, which GetTimeout catches.
            return jresult["clientSetting"]["SettingValue"].ToString();
        }

        /// <summary>
        /// Fetches the LC.CFS client setting the same way FetchTimeoutSetting fetches the timeout,
        /// with the same URL trimming and the same expected JSON shape.
        /// </summary>
        private async Task<string> CheckCFS()
        {
            string localSettingUrl = BuddiExtensions.GetUsageLoggingServicesClientSettingsURL(_buddiProvider).TrimEnd('/');
            string detailedSettingUrl = localSettingUrl + "/LC.CFS";
            s_logger.Info("CFS url: " + detailedSettingUrl);

            var client = new HttpClient();
            var result = await client.GetStringAsync(detailedSettingUrl);
            s_logger.Info("CFS settings result: " + result);

            var jresult = JObject.Parse(result);
            // As in FetchTimeoutSetting, a response without clientSetting.SettingValue throws here
            // instead of returning null.
            return jresult["clientSetting"]["SettingValue"].ToString();
        }

        #region  IUsageLogging implementation

        /// <summary>
        /// Authenticated, so starting an export first fetches a delegate token through the Client
        /// property.
        /// </summary>
        public Task<string> TriggerExport()
        {
            return Client.TriggerExport();
        }

        #endregion IUsageLogging implementation

        #region CheckoutService
        /// <summary>
        /// The optional filters are passed through unchanged. Filters left null are forwarded as
        /// null, which leaves the interpretation to the client.
        /// </summary>
        public Task<IEnumerable<CheckoutRecordResponse>> GetCheckouts(long ultimateId, string machineName = null, string userName = null, string countryIso = null, string productId = null, string featureString = null, string policyId = null)
        {
            return Client.GetCheckouts(ultimateId, machineName, userName, countryIso, productId, featureString, policyId);
        }

        public Task<CheckoutResponse> Checkout(CheckoutRequest request)
        {
            // Checkout, checkin and their on-behalf-of variants all use the authenticated client,
            // so each one fetches a fresh delegate token.
            return Client.Checkout(request);
        }

        public Task<ApiResponse> Checkin(CheckinRequest request)
        {
            return Client.Checkin(request);
        }

        public Task<ApiResponse> CheckinOnBehalfOf(CheckinOnBehalfOfRequest request)
        {
            return Client.CheckinOnBehalfOf(request);
        }

        public Task<CheckoutResponse> CheckoutOnBehalfOf(CheckoutOnBehalfOfRequest request)
        {
            return Client.CheckoutOnBehalfOf(request);
        }

        /// <summary>
        /// Unauthenticated and synchronous: it returns the HttpResponseMessage directly instead of
        /// a Task.
        /// </summary>
        public HttpResponseMessage CheckoutServicePing()
        {
            return UnauthClient.CheckoutServicePing();
        }

        #endregion CheckoutService

        #region Posting Service

        /// <summary>
        /// The delegate-token overloads in this region forward their arguments unchanged. The
        /// access-key overloads differ only in how they fill disableImsIdValidation.
        /// </summary>
        public Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry logData)
        {
            return Client.PostClientLogAsync(logData);
        }

        public Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid = null)
        {
            // This overload fixes disableImsIdValidation to false; the four-argument overload
            // further down lets the caller set it.
            return Client.PostClientLogAsync(logData, accessKey, remoteSid, false);
        }
        
        public Task<AccessKeyLogPostingResponse> PostClientLogAsync(AccessKeyUsageLogEntry[] usageLogBatch)
        {
            // Batch of access-key entries: each entry carries its own key, so no single accessKey
            // argument is passed.
            return Client.PostClientLogAsync(usageLogBatch);
        }

        public Task<BatchLogPostingResponse> PostClientBatchLogAsync(UsageLogEntry[] usageLogBatch)
        {
            return Client.PostClientBatchLogAsync(usageLogBatch);
        }

        /// <summary>
        /// Checks the caller's OIDC token and posts with a client built for that token rather than
        /// the delegate token. The local variable named Client hides the Client property, so the
        /// call below uses the token-specific client. The entry's ImsUserId is overwritten with the
        /// id read from the token, or with Guid.Empty when that id is not a GUID. An expired token
        /// throws at the call itself, before a Task exists.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> OIDCPostClientLogAsync(string OIDCToken, UsageLogEntry logData, string accessKey, string remoteSid = null)
        {
            Guid IMSID;
            var Client = OIDCClient(OIDCToken, out IMSID);
            // Changes the caller's entry object in place, so the caller sees the new ImsUserId
            // after this returns.
            logData.ImsUserId = IMSID;
            return Client.PostClientLogAsync(logData, accessKey, remoteSid, false);
        }

        /// <summary>
        /// Same flow as OIDCPostClientLogAsync, but the token must be Base64-encoded SAML. Invalid
        /// Base64 throws FormatException, and an expired token throws the generic exception, both
        /// before any Task is returned.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> SAMLPostClientLogAsync(string SAMLToken, UsageLogEntry logData, string accessKey, string remoteSid = null)
        {
            Guid IMSID;
            var Client = SAMLClient(SAMLToken, out IMSID);
            logData.ImsUserId = IMSID;
            return Client.PostClientLogAsync(logData, accessKey, remoteSid, false);
        }

        /// <summary>
        /// Builds a client only to run the OIDC check and read the IMS id; the client is then
        /// dropped. An expired or invalid token throws instead of returning Guid.Empty, while a
        /// valid token whose UserId is not a GUID returns Guid.Empty.
        /// </summary>
        public Guid GetIMSFromOIDCToken(string OIDCToken)
        {
            Guid IMSID;
            var Client = OIDCClient(OIDCToken, out IMSID);
            return IMSID;
        }

        /// <summary>
        /// SAML counterpart of GetIMSFromOIDCToken, with the same Base64 decoding, the same
        /// exceptions and the same Guid.Empty result for a UserId that is not a GUID.
        /// </summary>
        public Guid GetIMSFromSAMLToken(string SAMLToken)
        {
            Guid IMSID;
            var Client = SAMLClient(SAMLToken, out IMSID);
            return IMSID;
        }

        /// <summary>
        /// The only access-key posting overload that lets the caller turn off the service's IMS id
        /// validation; the other overloads pass false.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false)
        {
            return Client.PostClientLogAsync(logData, accessKey, remoteSid, disableImsIdValidation);
        }

        #endregion Posting Service

        #region Posting Service OIDC

        /// <summary>
        /// Array overload of the plain delegate-token post, with no access key involved.
        /// </summary>
        public Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry[] logData)
        {
            return Client.PostClientLogAsync(logData);
        }

        /// <summary>
        /// Returns the last ping response when the last real ping happened less than 15 seconds
        /// ago. For example, after a ping at t = 0 s, a call at t = 10 s returns the cached
        /// response, even a failed one, and a call at t = 16 s pings again. The cache is keyed only
        /// on time, so within the window the useHead value of the earlier call decides which
        /// response every caller gets.
        /// </summary>
        public HttpResponseMessage PostingServicePing(bool useHead = true)
        {
            var last = liveReportingPing.Item1;
            // The DateTime.MinValue test catches the first call, when no ping has happened yet, so
            // that call always goes to the service.
            if (last != DateTime.MinValue && last + TimeSpan.FromSeconds(15) > DateTime.UtcNow)
            {
                return liveReportingPing.Item2;
            }
            // Stores the time and the response together in one new tuple, so the time stored in
            // the cache always belongs to the response stored with it.
            liveReportingPing = new Tuple<DateTime, HttpResponseMessage>(DateTime.UtcNow, UnauthClient.PostingServicePing(useHead));
            return liveReportingPing.Item2;
        }

        #endregion Posting Service

        #region AlertingService

        /// <summary>
        /// Virtual, so subclasses can replace it. It forwards to the client's full overload with
        /// imsId null and isGlobal false; the eleven-argument public overload further down exposes
        /// both values.
        /// </summary>
        public virtual Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0)
        {
            return Client.GetAvailableUsageAsync(ultId, prdId, hId, country, fstr, lng, selMasterId, null, false);
        }

        public Task<AvailableUsageResponse> GetAvailableUsageAsync(Guid practitionerLicenseId, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0)
        {
            // The practitioner-license variant also sends imsId as null. Use the overload that
            // takes imsId to set it.
            return Client.GetAvailableUsageAsync(practitionerLicenseId, ultId, prdId, hId, country, fstr, lng, selMasterId, null);
        }

        public Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultimateId, int productId, string hostId, string country, string featureStr = null, string lang = null, string remoteSid = null, int selMasterId = 0)
        {
            // Access-key variant with isGlobal fixed to false; the overload at the end of the
            // class lets the caller set it.
            return Client.GetAvailableUsageWithKeyAsync(accessKey, ultimateId, productId, hostId, country, featureStr, lang, remoteSid, selMasterId, false);
        }

        /// <summary>
        /// Returns usage across a whole ultimate, with no product, host or country filter.
        /// </summary>
        public Task<AvailableUsageByUltimateResponse> GetAvailableUsageAsync(long ultimateId)
        {
            return Client.GetAvailableUsageAsync(ultimateId);
        }

        public Task<MachineListResponse> GetMachineListAsync(long ultId, int prdId, string fstr, string country, string lng = null)
        {
            // fstr and country are required here, and lng is optional, matching the order the
            // client expects.
            return Client.GetMachineListAsync(ultId, prdId, fstr, country, lng);
        }

        public Task<MachineListResponse> GetMachineListByUltimateAsync(long ultId)
        {
            return Client.GetMachineListByUltimateAsync(ultId);
        }

        /// <summary>
        /// Unauthenticated, like the other service pings, except InfoServicePing.
        /// </summary>
        public HttpResponseMessage AlertingServicePing()
        {
            return UnauthClient.AlertingServicePing();
        }

        public Task<AcknowledgeAlertResponse> AcknowledgeOverageAlertAsync(AcknowledgeAlertRequest request)
        {
            return Client.AcknowledgeOverageAlertAsync(request);
        }

        /// <summary>
        /// The access-key overload sends the key and the optional remote SID instead of relying on
        /// the delegate token alone.
        /// </summary>
        public Task<AccessKeyResponse<AcknowledgeAlertResponse>> AcknowledgeOverageAlertAsync(string accessKey, AcknowledgeAlertRequest request, string remoteSid = null)
        {
            return Client.AcknowledgeOverageAlertAsync(accessKey, request, remoteSid);
        }

        #endregion AlertingService

        #region LocationService

        /// <summary>
        /// Every location-service call in this region uses the unauthenticated client, so looking
        /// up or confirming a posting endpoint needs no delegate token.
        /// </summary>
        public Task<LogPostingEndpointResponse> GetUsageLogLocationAsync(long ultId, string lng, int prdId, string clientId = "")
        {
            return UnauthClient.GetUsageLogLocationAsync(ultId, lng, prdId, clientId);
        }

        public Task<LogPostingEndpointResponse> GetFeatureLogLocationAsync(long ultId, string lng, int prdId, string clientId = "")
        {
            return UnauthClient.GetFeatureLogLocationAsync(ultId, lng, prdId, clientId);
        }

        public Task<LogPostingConfirmationResponse> ConfirmUsageLogPostingAsync(LogPostingConfirmationRequest request)
        {
            // Confirmation for usage logs; ConfirmFeatureLogPostingAsync below takes the same
            // request type for feature logs.
            return UnauthClient.ConfirmUsageLogPostingAsync(request);
        }

        public Task<LogPostingConfirmationResponse> ConfirmFeatureLogPostingAsync(LogPostingConfirmationRequest request)
        {
            return UnauthClient.ConfirmFeatureLogPostingAsync(request);
        }

        /// <summary>
        /// Unauthenticated ping of the location service.
        /// </summary>
        public HttpResponseMessage LocationServicePing()
        {
            return UnauthClient.LocationServicePing();
        }

        #endregion LocationService

        #region InfoService

        /// <summary>
        /// The info-service product and feature calls in this region use the unauthenticated
        /// client; ProductsById and Products pass the token argument through to the client call
        /// instead of building an authenticated client.
        /// </summary>
        public Task<PagingWebApiResult<List<ProductsTableResponse>>> ProductsById(string id, string token)
        {
            return UnauthClient.ProductsById(id, token);
        }

        public Task<PagingWebApiResult<List<ProductsTableResponse>>> Products(string token)
        {
            return UnauthClient.Products(token);
        }

        public Task<PagingWebApiResult<List<FeatureIdsResponse>>> FeaturesById(string id, string token)
        {
            return UnauthClient.FeaturesById(id, token);
        }

        public Task<PagingWebApiResult<List<FeatureIdsResponse>>> Features(string token)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Feature-string lookups take no token at all and go through the unauthenticated client.
        /// </summary>
        public Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStrings()
        {
            return UnauthClient.FeatureStrings();
        }

        public Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStringsById(string id)
        {
            return UnauthClient.FeatureStringsById(id);
        }
        #endregion InfoService

        /// <summary>
        /// The three overloads narrow the scope step by step: ultimate and country, then a product,
        /// then a product's feature string. Get and Remove below follow the same pattern.
        /// </summary>
        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, AlertingConfiguration alertingConfig)
        {
            return Client.SetAlertingConfiguration(ultimateId, country, alertingConfig);
        }

        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, AlertingConfiguration alertingConfig)
        {
            return Client.SetAlertingConfiguration(ultimateId, country, productId, alertingConfig);
        }

        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, string featureString, AlertingConfiguration alertingConfig)
        {
            return Client.SetAlertingConfiguration(ultimateId, country, productId, featureString, alertingConfig);
        }

        /// <summary>
        /// Reads the configuration at the ultimate-and-country scope. The overloads below add a
        /// product and then a feature string.
        /// </summary>
        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country)
        {
            return Client.GetAlertingConfiguration(ultimateId, country);
        }

        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return Client.GetAlertingConfiguration(ultimateId, country, productId);
        }

        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return Client.GetAlertingConfiguration(ultimateId, country, productId, featureString);
        }

        /// <summary>
        /// Removal uses the same three scopes as Set and Get, each through the authenticated
        /// client.
        /// </summary>
        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country)
        {
            return Client.RemoveAlertingConfiguration(ultimateId, country);
        }

        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return Client.RemoveAlertingConfiguration(ultimateId, country, productId);
        }

        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return Client.RemoveAlertingConfiguration(ultimateId, country, productId, featureString);
        }

        public Task<AccessKeyLogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops usage for one machine at product scope; the next overload narrows it to a feature
        /// string.
        /// </summary>
        public Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string machineName)
        {
            return Client.StopMachineUsage(ultimateId, country, productId, machineName);
        }

        public Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string featureString, string machineName)
        {
            return Client.StopMachineUsage(ultimateId, country, productId, featureString, machineName);
        }

        public Task<LogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData)
        {
            throw new NotImplementedException();
        }

        public Task<PagingWebApiResult<string>> BestCountryByUltimate(string ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<bool> PostDiagnosticInfo(List<ActivityDiagnosticInfo> activityInfo)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> RunIndexer(string indexerName)
        {
            throw new NotImplementedException();
        }

        #region AccessKey

        /// <summary>
        /// The access-key calls in this region go through the authenticated client, except
        /// GetInfoFromAccessKey.
        /// </summary>
        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> UpdateAccessKey(AccessKeyUpdateRequest updateRequest)
        {
            return Client.UpdateAccessKey(updateRequest);
        }

        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKey(AccessKeyRequest request)
        {
            return Client.GenerateAccessKey(request);
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            // Returns the service's bool result in an ApiResponseResult wrapper rather than
            // throwing on a failed delete.
            return Client.DeleteAccessKey(lookupRequest);
        }

        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GetAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            return Client.GetAccessKey(lookupRequest);
        }

        public Task<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>> GetAllAccessKeysForUltimate(long ultimateId, string countryIso)
        {
            // Lists the keys for one ultimate and country pair.
            return Client.GetAllAccessKeysForUltimate(ultimateId, countryIso);
        }

        public Task<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>> GetInfoFromAccessKey(AccessKeyInfoRequest requestInfo)
        {
            // Unauthenticated: info is looked up from the key itself, with no delegate token.
            return UnauthClient.GetInfoFromAccessKey(requestInfo);
        }

        #endregion AccessKey

        public Task<ApiResponse> CleanupCheckouts(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public HttpResponseMessage AccessKeyServicePing()
        {
            throw new NotImplementedException();
        }

        #region ULAS's RegistrationTable OIDC calls
        public HttpResponseMessage Ping()
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(string jobStatus)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus)
        {
            throw new NotImplementedException();
        }

        public Task<InitiateDataExportResponse> InitiateExportJobAsync(InitiateDataExportRequest request)
        {
            throw new NotImplementedException();
        }

        public HttpResponseMessage DataExportServicePing()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Answers for the identity behind the current delegate token, because it reads Client.
        /// </summary>
        public Task<bool> IsUserAdmin()
        {
            return Client.IsUserAdmin();
        }

        public HttpResponseMessage ReportingServicePing()
        {
            throw new NotImplementedException();
        }

        public HttpResponseMessage IndexManagementServicePing()
        {
            throw new NotImplementedException();
        }

        public HttpResponseMessage LogProcessorSettingsPing()
        {
            throw new NotImplementedException();
        }

        public Task<BulkCheckoutResponse> BulkCheckout(BulkCheckoutRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<BulkCheckoutStatusResponse> BulkCheckoutStatusByJob(long ultimateId, Guid jobId)
        {
            throw new NotImplementedException();
        }

        public Task<BulkCheckoutStatusResponse> BulkCheckoutStatus(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<bool> DeleteBulkCheckoutJob(long ultimateId, Guid jobId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKeyForUltimate(long ultimateId, string countryIso)
        {
            // Deletes the access keys of one ultimate and country pair through the authenticated
            // client.
            return Client.DeleteAccessKeyForUltimate(ultimateId, countryIso);
        }

        public Task<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>> GetExpiredAccessKeys(int skip, int take)
        {
            // skip and take are passed through for paging the expired-key list.
            return Client.GetExpiredAccessKeys(skip, take);
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteExpiredAccessKeys()
        {
            return Client.DeleteExpiredAccessKeys();
        }

        public Task<ApiResponseResult<IList<ConcurrentMachineRecordResponse>, ApiResponseStatus>> GetMachinesForUltimate(long ultimateId)
        {
            // Machine records for one ultimate; GetMachineKeysForUltimate returns only their keys,
            // which GetMachinesByKey and GetMachinesByMultipleKeys then accept.
            return Client.GetMachinesForUltimate(ultimateId);
        }

        public Task<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>> GetMachineKeysForUltimate(long ultimateId)
        {
            return Client.GetMachineKeysForUltimate(ultimateId);
        }

        public Task<ApiResponseResult<Bentley.UsageLogging.ApiContracts.Alerting.ConcurrentMachineRecords, ApiResponseStatus>> GetMachinesByKey(string key)
        {
            return Client.GetMachinesByKey(key);
        }

        public Task<ApiResponseResult<Bentley.UsageLogging.ApiContracts.Alerting.ConcurrentMachineListWithKey[], ApiResponseStatus>> GetMachinesByMultipleKeys(string[] keys)
        {
            // The array form sends all keys in one request and returns one list per key.
            return Client.GetMachinesByMultipleKeys(keys);
        }

        public Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable()
        {
            // Unlike the info calls routed through UnauthClient, both master/child product table
            // overloads use the authenticated client.
            return Client.MasterChildProductsTable();
        }

        public Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable(string parentProductId)
        {
            // Restricts the table to the children of the given parent product id.
            return Client.MasterChildProductsTable(parentProductId);
        }

        public HttpResponseMessage InfoServicePing()
        {
            // This ping goes through the authenticated client, so it fetches a delegate token
            // first.
            return Client.InfoServicePing();
        }

        public Task<HttpResponseMessage> ProcessDeployedLogs(DeployedLogsConversionSettings settings)
        {
            // Forwards the conversion settings unchanged and returns the raw HTTP response.
            return Client.ProcessDeployedLogs(settings);
        }

        public Task<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>> GetActivationKeysByUltimate(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<DownloadKeyResponse> GetJobDownloadKey(DownloadKeyRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId, long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId, long ultimateId, bool b1)
        {
            throw new NotImplementedException();
        }

        public Task<RealtimeReportUsageByUltimateCountryResponse> GetRealtimeReportUsageAsync(long l1, string s1)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProducts()
        {
            throw new NotImplementedException();
        }

        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync(int pageSize = 1000, string continuoustoken = "")
        {
            throw new NotImplementedException();
        }
 
        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId, int pageSize = 1000, string continuoustoken = "")
        {
            throw new NotImplementedException();
        }

        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus, int pageSize = 1000, string continuoustoken = "")
        {
            throw new NotImplementedException();
        }
        #endregion ULAS's RegistrationTable OIDC calls
        #region ULAS's AccountsTable OIDC calls
        public Task<ApiResponseResult<List<EntitlementAccountSummaryResponse>, ApiResponseStatus>> AccountInfo(string searchstring)
        {
            throw new NotImplementedException();
        }

        #endregion ULAS's AccountsTable OIDC calls
        #region ULAS's DataExport OIDC calls
        public Task<InitiateDataExportResponse> InitiateEnterpriseDataPackageExportJobAsync(EnterpriseDataPackageExportRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<ApiResponseResult<List<RealtimeSummaryData>, ApiResponseStatus>> GetRealtimeReportSummaryAsync(int summaryCount)
        {
            // summaryCount is passed through unchanged as the number of summary entries to
            // request.
            return Client.GetRealtimeReportSummaryAsync(summaryCount);
        }

        public Task<IEnumerable<AvailableCheckoutResponse>> GetUserProductsAvailableForCheckout(long ultimateId, string machineName = "")
        {
            // This overload fixes the third argument to true; the overload further down that takes
            // includeRestrictions lets the caller choose.
            return Client.GetUserProductsAvailableForCheckout(ultimateId, machineName, true);
        }

        public Task<GetMaxCheckoutDateForProductResponse> GetMaxCheckoutDateForProduct(List<Bentley.UsageLogging.ApiContracts.Checkout.Product> products)
        {
            // Passes the whole product list in one request.
            return Client.GetMaxCheckoutDateForProduct(products);
        }

        public Task<CheckoutResponse> CheckoutOem(CheckoutOemRequest request)
        {
            // OEM checkout and re-download both return a CheckoutResponse through the
            // authenticated client.
            return Client.CheckoutOem(request);
        }

        public Task<CheckoutResponse> RedownloadCheckout(CheckoutRenewRequest request)
        {
            return Client.RedownloadCheckout(request);
        }

        public Task<DownloadKeyResponse> GetBulkJobDownloadKey(DownloadKeyRequest requestData)
        {
            // Requests a download key for a bulk job.
            return Client.GetBulkJobDownloadKey(requestData);
        }

        public Task<ApiResponseResult<List<MostUsedProductsRankingByUltimateCountryResponse>, ApiResponseStatus>> MostUsedProductsRankingByUltimateCountry(string ultimateId, string countryIso, int take = 0)
        {
            // take defaults to 0 and is passed through as given, leaving the service to interpret
            // it.
            return Client.MostUsedProductsRankingByUltimateCountry(ultimateId, countryIso, take);
        }

        public Task<InitiateDataExportResponse> InitiateExportJobByKeyAsync(InitiateDataExportRequest request)
        {
            // Starts an export job through the authenticated client, as do the other data-export
            // calls in this region.
            return Client.InitiateExportJobByKeyAsync(request);
        }

        public Task<HttpResponseMessage> GetDataExportJobScriptAsync(bool downloadJobFile = false)
        {
            // With downloadJobFile left at false, the flag is forwarded as false; the raw response
            // is returned in both cases.
            return Client.GetDataExportJobScriptAsync(downloadJobFile);
        }

        public Task<DownloadKeyResponse> GetJobDownloadSasTokenByAuthKey(DownloadKeyRequest requestData)
        {
            // Requests a SAS token for downloading a job's output using the request's
            // authentication key.
            return Client.GetJobDownloadSasTokenByAuthKey(requestData);
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId, long ultimateId = 0)
        {
            // ultimateId defaults to 0 and is forwarded as given, so the client receives 0 when
            // the caller omits it.
            return Client.GetJobAsync(jobId, ultimateId);
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobByKeyAsync(GetJobByKeyRequest request) {
            // Looks up jobs through the key carried in the request.
            return Client.GetJobByKeyAsync(request);
        }

        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId, long ultimateId = 0) {
            // Same optional ultimateId handling as GetJobAsync above.
            return Client.DeleteJobAsync(jobId, ultimateId);
        }

        public Task<DataExportKeysResponse> CreateDataExportKeysForUltimateUser(DataExportKeysRequest request)
        {
            // Creates data-export keys for the requested ultimate and user; the next method
            // deletes them.
            return Client.CreateDataExportKeysForUltimateUser(request);
        }

        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDataExportKeysForUltimateUser(DeleteExportKeysRequest request)
        {
            return Client.DeleteDataExportKeysForUltimateUser(request);
        }
        #endregion ULAS's DataExport OIDC calls
        #region ULAS's CheckoutService OIDC calls

        public Task<bool> GetIsEnabled(long ultimateId, string countryIso)
        {
            // Reports whether the feature is enabled for the given ultimate and country pair.
            return Client.GetIsEnabled(ultimateId, countryIso);
        }

        public Task<IEnumerable<AvailableCheckoutResponse>> GetProductsAvailableForCheckoutByUltimate(long ultimateId, string countryIso, bool includeRestrictions = false, bool explodeChildren = false, string activationKey = null, bool includePractitioner = true)
        {
            // All four flags and the activation key are forwarded unchanged. includePractitioner
            // defaults to true, while the other two flags default to false.
            return Client.GetProductsAvailableForCheckoutByUltimate(ultimateId, countryIso, includeRestrictions, explodeChildren, activationKey, includePractitioner);
        }

        public Task<CheckoutSSResponse> CheckoutSS(CheckoutSSRequest request)
        {
            // The SS checkout calls here all go through the authenticated client and forward their
            // requests unchanged.
            return Client.CheckoutSS(request);
        }

        public Task<ApiResponse> CheckinSS(CheckinSSRequest request) {
            return Client.CheckinSS(request);
        }

        public Task<CheckoutSSResponse> GetCheckedOutLicenseSS(string policyId) {
            // Looks up the checked-out license by policy id.
            return Client.GetCheckedOutLicenseSS(policyId);
        }

        public Task<ApiResponse> StoreCheckoutInformationSS(StoreCheckoutInformationSSRequest request) {
            return Client.StoreCheckoutInformationSS(request);
        }

        public Task<GetCheckoutInfoByHostNameResponse> GetCheckoutInfoByHostNameSS(string machineName, int productId, long version) {
            // Looks up a checkout by machine name, product id and version.
            return Client.GetCheckoutInfoByHostNameSS(machineName, productId, version);
        }

        public Task<GetCheckoutInfoResponse> GetCheckoutInfoSS(string checkoutId)
        {
            return Client.GetCheckoutInfoSS(checkoutId);
        }

        public Task<ApiResponse> CleanupCheckoutInformationByCheckoutId(string checkoutId, bool isSelectServerGateway)
        {
            // isSelectServerGateway is forwarded as given.
            return Client.CleanupCheckoutInformationByCheckoutId(checkoutId, isSelectServerGateway);
        }

        public Task<string> TriggerActiveCheckoutExport(ExportActiveCheckoutsRequest exportActiveCheckoutsRequest)
        {
            // Returns the client's string result for the triggered export unchanged.
            return Client.TriggerActiveCheckoutExport(exportActiveCheckoutsRequest);
        }
        #endregion ULAS's CheckoutService OIDC calls
        #region ULAS's LocationService OIDC calls
        public Task<LogPostingBulkEndpointResponse> GetDeployedSesLogLocationAsync(long ultId, string lng, int prdId) {
            // Used when this method is called on the class type. Calls made through
            // ILocationServiceClient bind to the explicit implementation below instead.
            return Client.GetDeployedSesLogLocationAsync(ultId, lng, prdId);
        }

        Task<LogPostingBulkEndpointResponse> ILocationServiceClient.GetDeployedSesLogLocationAsync(long ultId, string lng, int prdId)
        {
            throw new NotImplementedException();
        }

        #endregion ULAS's LocationService OIDC calls
        #region ULAS's InfoService OIDC calls

        public Task<PagingWebApiResult<List<UserUsageResponse>>> StudentProductUsageByImsId(string id, string continuoustoken = "")
        {
            // Forwards the continuation token unchanged for paging; the empty default is forwarded
            // as is.
            return Client.StudentProductUsageByImsId(id, continuoustoken);
        }
        #endregion ULAS's InfoService OIDC calls

        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKeyOnBehalfOf(AccessKeyRequest request)
        {
            // Generates a key on behalf of the party named in the request, through the
            // authenticated client.
            return Client.GenerateAccessKeyOnBehalfOf(request);
        }

        public Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProductsByUltimate(string ultimate, string country)
        {
            // Both ultimate and country are passed as strings, unlike most other calls, which take
            // the ultimate as a long.
            return Client.GetAccessKeyProductsByUltimate(ultimate, country);
        }

        public Task<PractitionerMachineListResponse> GetPractitionerRealtimeReportUsageAsync(long ultimateId, string country) {
            // Practitioner usage report for one ultimate and country pair.
            return Client.GetPractitionerRealtimeReportUsageAsync(ultimateId, country);
        }

        /// <summary>
        /// Gets individual CheckoutRecords, useful for checkin.
        /// </summary>
        /// <param name="productId">Productid for which to lookup checked out licenses.</param>
        public Task<IEnumerable<CheckoutRecordResponse>> GetActiveCheckoutRecords(long ultimateId, string productId,
            string countryIso, string featureString, string machineName,
            string userName, string activationKey, bool convertNames, bool cappedPractitioner = false, string practitionerLicenseId = null)
        {
            // All ten arguments are forwarded in order, including the two optional practitioner
            // arguments.
            return Client.GetActiveCheckoutRecords(ultimateId, productId, countryIso, featureString, machineName, userName, activationKey, convertNames, cappedPractitioner, practitionerLicenseId);
        }

        #region ULAS's PostingService OIDC calls

        public Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null, bool isGlobal = false)
        {
            // The full overload, with imsId and isGlobal exposed; the shorter overloads above pass
            // null and false for them.
            return Client.GetAvailableUsageAsync(ultId, prdId, hId, country, fstr, lng, selMasterId, imsId, isGlobal);
        }

        public Task<AvailableUsageResponse> GetAvailableUsageAsync(Guid practitionerLicenseId, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null)
        {
            return Client.GetAvailableUsageAsync(practitionerLicenseId, ultId, prdId, hId, country, fstr, lng, selMasterId, imsId);
        }

        public Task<IEnumerable<AvailableCheckoutResponse>> GetUserProductsAvailableForCheckout(long ultimateId, string machineName = "", bool includeRestrictions = true) {
            // Lets the caller set includeRestrictions, which the shorter overload fixes to true.
            return Client.GetUserProductsAvailableForCheckout(ultimateId, machineName, includeRestrictions);
        }

        public Task<IEnumerable<CheckoutRecordResponse>> GetActiveCheckoutRecords(long ultimateId, string productId,
            string countryIso, string featureString, string machineName,
            string userName, string activationKey, bool convertNames, bool cappedPractitioner = false, string practitionerLicenseId = null, bool isGlobal = false)
        {
            throw new NotImplementedException();
        }

        #endregion ULAS's PostingService OIDC calls
        public Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ReserveConsumptionEvent reserveEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ThirdPartyReserveConsumptionEvent reserveEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Extend(ExtendConsumptionEvent extendEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Delete(DeleteConsumptionEvent deleteEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Delete(ThirdPartyDeleteConsumptionEvent deleteEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<string>> HardDelete(DeleteConsumptionEvent deleteEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<string>> DeleteForUltimate(long ultimateId)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Commit(CommitConsumptionEvent commitEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Commit(ThirdPartyCommitConsumptionEvent commitEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Log(ReserveConsumptionEvent reserverEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ConsumptionResponse>> Log(ThirdPartyReserveConsumptionEvent reserverEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<ThirdPartyConsumptionEventBatchResponse>> LogBatch(ThirdPartyConsumptionEventBatchRequest reserveEvent)
        {
            throw new NotImplementedException();
        }

        public Task<NegotiatedContentResult<LookupConsumptionResponse>> Lookup(LookupConsumptionEvent lookupEvent)
        {
            throw new NotImplementedException();
        }

        public Task<IActionResult> CleanExpiredConsumptionRecords()
        {
            throw new NotImplementedException();
        }

        public Task<RealtimeReportUsageByUltimateCountryResponse> GetRealtimeReportUsageAsync(long ultimateId, string country, bool isGlobal = false) {
            throw new NotImplementedException();
        }

        public Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultId, int prdId, string hId, string country,
                                                     string fstr = null, string lng = null, string remoteSid = null, int selMasterId = 0, bool isGlobal = false) {
            // Access-key usage lookup that lets the caller set isGlobal; the shorter overload
            // above always passes false.
            return Client.GetAvailableUsageWithKeyAsync(accessKey, ultId, prdId, hId, country, fstr, lng, remoteSid, selMasterId, isGlobal);
        }
    }
}
