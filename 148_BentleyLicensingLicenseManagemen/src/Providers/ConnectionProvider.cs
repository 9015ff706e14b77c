/*
 * Answers connectivity and identity questions for the licensing service: whether the usage-logging
 * posting service answers a ping, whether a user is logged in, which user id applies to a request,
 * which countries the entitlement gateway lists, and which started products to report to the CC
 * client. User id lookup branches on server mode and on the calling process's session. The
 * session-zero path tries, in order, the access key's server user, the CC user, and then the most
 * recent policy. The other path asks the CC client directly. Most failures are logged and returned
 * as false, Guid.Empty or null rather than thrown.
 */
using TokenAuthScheme = Bentley.Entitlement.Gateway.Client.TokenAuthScheme;
using Bentley.Cloud.ThickClient.Util;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Discovery.Buddi.Client;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.UsageLogging.Client;
using Common.Logging;
using System.Diagnostics;
using System.Linq;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class ConnectionProvider : IConnectionProvider
    {
        private readonly IAuthentication _authenticationWrapper;
        private readonly IUlasClient _ulasClient;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly IPolicyProvider _policyProvider;
        private readonly IPolicyHelperFactory _policyHelperFactory;
        private readonly IBuddiProvider _buddiProvider;

        private static readonly ILog Logger = LogManager.GetLogger<ConnectionProvider>();

        public ConnectionProvider(IAuthentication authenticationWrapper, IUlasClient ulasClient,
            IMachineConfigResolver machineConfigResolver, IAccessKeyProvider accessKeyProvider, IPolicyProvider policyProvider,
            IPolicyHelperFactory policyHelperFactory, IBuddiProvider buddiProvider)
            
        {
            _authenticationWrapper = authenticationWrapper;
            _ulasClient = ulasClient;
            _machineConfigResolver = machineConfigResolver;
            _accessKeyProvider = accessKeyProvider;
            _policyProvider = policyProvider;
            _policyHelperFactory = policyHelperFactory;
            _buddiProvider = buddiProvider;
        }


        /// <summary>
        /// Reports available only when the ping returns a non-null response with a success status
        /// code. Any exception is logged at trace level and becomes false, so offline callers never
        /// see the exception.
        /// </summary>
        public bool IsLiveReportingPathAvailable()
        {
           
            try
            {
                HttpResponseMessage response = _ulasClient.PostingServicePing(true);
                return response != null && response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                Logger.TraceFormat("IsLiveReportingPathAvailable - an error occurred with exception: {0}", ex.PrintAllExceptions());
                Logger.TraceFormat("IsLiveReportingPathAvailable - Returning false");
            }
            return false;
        }

        /// <summary>
        /// Login is checked first, so no ping is sent when nobody is logged in. Both checks must
        /// pass for true.
        /// </summary>
        public bool IsLoggedInAndConnected()
        {
            Logger.Trace("IsLoggedInAndConnected");
            if (!IsLoggedIn())
            {
                Logger.Trace("Not logged in");
                return false;
            }

            if (!IsLiveReportingPathAvailable())
            {
                Logger.Trace("Not connected to internet");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the current user - Use only when running in a sesson 1 + service such as the FENLERIO or CFMService
        /// </summary>
        /// <returns></returns>
        protected Guid NotSessionZeroGetCurrentUserId()
        {
            // Starts as Guid.Empty so that an exception from GetClientUserId leaves the empty id
            // as the result.
            var userId = Guid.Empty;
            try
            {
                 userId = _authenticationWrapper.GetClientUserId();
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Exception in NotSessionZeroGetCurrentUserId(): {0}", ex.PrintAllExceptions());
            }

            // In deployed SES mode an empty id is returned without the warning. In both cases the
            // empty id is still returned.
            if (userId == Guid.Empty && !_machineConfigResolver.DeployedSESMode)
            {
                Logger.Warn("NotSessionZeroGetCurrentUserId - No user logged into CC -- returning Empty Guid, Licenses will not start unless logged into CC.");
            }

            Logger.Trace("NotSessionZeroGetCurrentUserId returning " + userId);
            return userId;
        }



        /// <summary>
        /// Gets the current user - Use only when running in Session 0 - Such as the Licensing Service
        /// </summary>
        /// <returns></returns>
        protected Guid GetCurrentUserIdInternal()
        {

            // In server mode a configured access key wins over any CC login, and its ServerUserId
            // is returned as is.
            if (_machineConfigResolver.ServerModeEnabled && _accessKeyProvider.HasAccessKeySet())
            {
                Logger.Trace("GetCurrentUserId returning " + _accessKeyProvider.ServerUserId);
                return _accessKeyProvider.ServerUserId;
            }

            // Server mode without an access key falls back to the CC user. Unlike the other
            // branches, an exception from GetClientUserId here is not caught.
            if (_machineConfigResolver.ServerModeEnabled)
            {
                var userId = _authenticationWrapper.GetClientUserId();
                if (userId != Guid.Empty)
                {
                    Logger.Trace("ACCESS KEY NOT SET -- Grabbed user from CC, GetCurrentUserId returning " + userId);
                    return userId;
                }
                Logger.Trace("ACCESS KEY NOT SET -- Failed to  Grabbed user from CC, GetCurrentUserId returning " + Guid.Empty);
                return Guid.Empty;
            }
            // Not in server mode and not logged in: the user id comes from the most recent policy,
            // so work that outlives a logout still has an owner.
            if (!IsLoggedIn()) //case where user logs out before log heartbeat is shut down
            {
                Policy policy;
                try
                {
                    policy = _policyProvider.GetMostRecentPolicy(null);
                    var policyHelper = _policyHelperFactory.InterpretPolicy(policy);

                    // A valid policy supplies its user id directly.
                    if (policyHelper.IsValid()) 
                    {
                        return policy.UserData.UserId;
                    }
                    
                    // An invalid policy still supplies its user id if it has one. Without a policy
                    // or user data, the result is Guid.Empty.
                    if (policy?.UserData?.UserId == null)
                    {
                        Logger.Error("No policy or user data found");
                        return Guid.Empty;
                    }

                    return new Guid(policy.UserData.UserId.ToString());
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("Trying to get most recent policy file's user ID:\n\t\t{0}", ex.ToString());
                    return Guid.Empty;
                }
            }
            else
            {
                // Logged in and not in server mode: the CC client's user is used, and an exception
                // becomes Guid.Empty.
                var userId = Guid.Empty;
                try
                {
                    userId = _authenticationWrapper.GetClientUserId();
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("Exception in GetCurrentUserId(): {0}", ex.PrintAllExceptions());
                }
                Logger.Trace("GetCurrentUserId returning " + userId);
                return userId;
            }
        }

        /// <summary>
        /// Get the current session of a process. Prior to ADAPTIVE, Session 0 was always ran by a SYSTEM user and would not have user tokens.
        /// With adaptive/SES, Session 0 now has accounts, and BMAP product (AAM.KeyIn) is ran in session 0. BMAP MUST use user tokens as if it were a session 1 program.
        /// </summary>
        /// <param name="processId">Process ID requesting to grab CC user </param>
        /// <returns></returns>
        public Guid GetCurrentUserId(int processId = 0)
        {
            // The session is only inspected in server mode with a nonzero process id; the default
            // 0 always takes the internal path. Example: in server mode, pid 4120 in session 1 on
            // a non-BMAP machine goes to NotSessionZeroGetCurrentUserId, while the same pid in
            // session 0 goes to GetCurrentUserIdInternal. Process.GetProcessById throws
            // ArgumentException for a process that is not running, and that exception is not
            // caught here.
            if (_machineConfigResolver.ServerModeEnabled && processId != 0)
            {
                //if >= 1 -- not session zero and thus we need to ask CC for current logged-in user
                var session = Process.GetProcessById(processId).SessionId;
                // When IsBMAP() is true the session-zero path is taken whatever the session number
                // is.
                if ((MachineConfiguration.IsBMAP() || session == 0)) 
                {
                    Logger.Trace("Process ID " + processId + " is Session 0");
                    return GetCurrentUserIdInternal(); //we are in session 0
                }
                Logger.Trace("Process ID " + processId + " is Session: " + session);
                return NotSessionZeroGetCurrentUserId();
            }
            return GetCurrentUserIdInternal();

        }

        /// <summary>
        /// Gets a CC security token for the entitlement service, wraps it in a gateway client,
        /// requests securables faceted by CountryISO, and flattens the values into a list. Returns
        /// null on any failure rather than an empty list, so callers can tell a failure from a
        /// genuinely empty result.
        /// </summary>
        public async Task<List<string>> GetValidUsageCountries()
        {
            try
            {
                using (var lClient = new CCLicenseClient())
                {
                    string token = lClient.GetUserSecurityToken(_buddiProvider.GetEntitlementServiceRP());
                    
                    GatewayClient<BuddiProvider> gateway;
                    // The 30-second timeout and the User-Agent header carrying the application
                    // version apply to every gateway call made through this client.
                    HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
                    client.DefaultRequestHeaders.Add("User-Agent", "Desktop-LC " + LicenseManager.GetApplicationVersion());
                    // An OIDC token is sent with the Bearer scheme. Any other token is UTF-8
                    // encoded and Base64 encoded first, and the gateway's default scheme is used.
                    // A null token becomes an empty string before encoding.
                    if (_authenticationWrapper.IsTokenOIDC())
                    {
                        gateway = new GatewayClient<BuddiProvider>(token, TokenAuthScheme.Bearer, httpClient: client);
                    }
                    else
                    {
                        token = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token ?? ""));
                        gateway = new GatewayClient<BuddiProvider>(token, httpClient: client);
                    }

                    var response = await gateway.GetAllSecurables(0, "CountryISO", false, false);
                    var listOfCountries = new List<string>();
                    // Every result of every facet is appended in order, with no de-duplication.
                    // For example, facets holding 2 and 3 results give a 5-entry list.
                    foreach (var facetResult in response.Facets)
                    {
                        foreach (var facet in facetResult.Results)
                        {
                            listOfCountries.Add(facet.Value);
                        }
                    }

                    return listOfCountries;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Error occurred trying to obtain securables from GetAllSecurables() with exception: {0}", ex));
                return null;
            }
        }

        /// <summary>
        /// Does nothing in server mode or deployed SES mode. Otherwise it reports a trial expiry
        /// for trial products and then reports the product as active.
        /// </summary>
        public void NotifyCCProductStarted(Product product, LicenseStatus status, Guid imsId)
        {
            // This product list is picked up by CC when upgrading a trial to full for BATO
            // In order to make the trial appear on the translatino page the FullFeatureString must be set for 'SELECT' products
            //  -- trial and full are the same thing for Select products
            // Current work for SES+ is for CFM to pick this up and forward it to CC instead
            if (!_machineConfigResolver.ServerModeEnabled && !_machineConfigResolver.DeployedSESMode)
            {
                try
                {
                    using (var discoClient = new CCLicenseClient())
                    {
                        //  This propagates trials up to CC so the update can occur from online.
                        if (status == LicenseStatus.Trial)
                        {
                            // The trial end date is now plus the days left before the product is
                            // disabled. For example, 12 remaining days started today reports a
                            // date 12 days ahead. A null FeatureString is passed as empty.
                            int days = LicenseManager.GetManager().GetDaysUntilDisabled(product.Id, product.FeatureString ?? String.Empty, imsId);
                            discoClient.NotifyTrialProductStarted(product.Id, product.Name, DateTime.Now.AddDays(days));
                        }

                        // Every product, trial or full, is sent as a one-element active list, with
                        // IsTrial taken from the status.
                        discoClient.NotifyActiveProducts(new List<FENLERIO.Licensing.Interface.V1.Product>()
                        {
                            new FENLERIO.Licensing.Interface.V1.Product
                            {
                                ProductId = product.Id,
                                ProductName = product.Name,
                                IsTrial = status == LicenseStatus.Trial
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Notification failures are only logged, so starting a product never fails
                    // because CC could not be reached.
                    Logger.Error("Error notifying CC trial/product list - {0}", ex.PrintAllExceptions());
                }
            }
        }
        private bool IsLoggedIn()
        {
            return _authenticationWrapper.IsLoggedIn(); 
        }
    }
}
