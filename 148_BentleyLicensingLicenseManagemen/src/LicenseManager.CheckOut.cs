/*
 * Asks the usage logging service how much usage is available and reports overage alerts to it,
 * records offline-blocked events, and checks out licenses for one product, several products or a
 * user acting through a service provider's app. The private usage methods share one pattern: they
 * find the product's entry in the policy's securable data, choose machine-SID or machine-name
 * reporting from the policy, then call the service. In server mode the call carries an access key
 * and, for keys that are not ultimate-level, the real machine SID. AcknowledgeAlert copies the
 * counts and request id from a usage response. Each checkout path requests a policy token, parses
 * and validates it, then stores it or returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.ApiContracts;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Entitlement.PolicyEntities;
using Common.Logging;
using Bentley.Licensing.LicenseManagement.Utils;
using Policy = Bentley.Entitlement.PolicyEntities.Policy;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.Client;
using System.Security;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.Client;
using System.Runtime.ExceptionServices;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// License Manager is the primary exposed interface that partners will interact with when utilizing the Licensing Framework
    /// </summary>
    public partial class LicenseManager : IDisposable
    {
        /// <summary>
        /// Used to get available usage from ULAS.
        /// </summary>
        private async Task<AvailableUsageResponse> GetAvailableUsage(Policy policy, Product product)
        {
            // Every failure in this block, including a non-numeric UltimateSAPId, ends in the
            // catch below, so the method returns a response object instead of throwing.
            try
            {
                // Get Available Usage
                s_logger.Debug("Attempting to get available usage from GetAvailableUsageAsync()");
                if (product.FeatureString == null) // makes sure featureString is never null 
                {
                    // The change is made on the caller's Product, so the caller sees an empty
                    // feature string after this call.
                    product.FeatureString = string.Empty;
                }

                // The product id must match exactly, but the feature string is compared ignoring
                // case, so a product with "ABC" matches an entry stored as "abc". With no match,
                // FirstOrDefault gives 0.
                int masterId = policy.SecurableData.Where(data => data.ProductId.Equals(product.Id) &&
                    string.Equals(data.FeatureString, product.FeatureString, StringComparison.OrdinalIgnoreCase))
                    .Select(master => master.MasterId).FirstOrDefault();

                s_logger.Debug("GetAvailableUsage - MasterID: {0}", masterId);

                var policyHelper = _policyHelperFactory.InterpretPolicy(policy);
                // When the policy asks for anonymized usage, the machine SID is reported in place
                // of the readable machine name.
                var usingMachineName = policyHelper.AnonymizeUsage() ? HostInfo.GetMachineSID() : HostInfo.GetMachineName();

                // Server mode sends an access key with each request, and the service wraps its
                // answer in an AccessKeyResponse whose Result holds the usage data.
                if (_machineConfigResolver.ServerModeEnabled)
                {
                    var accessKey = _accessKeyProvider.GetAccessKey(true);
                    var ultimateId = long.Parse(policy.UserData.UltimateSAPId);
                    string overrideMachine = null;
                    // Only keys that are not ultimate-level send the real machine SID as an
                    // override; for an ultimate-level key the override stays null.
                    if (!_accessKeyProvider.IsUltimateLevelAccessKey(accessKey))
                    {
                        overrideMachine = HostInfo.GetRealMachineSID();
                    }

                    Bentley.UsageLogging.ApiContracts.Alerting.AccessKeyResponse<AvailableUsageResponse> availableUsageResponse;

                    // Practitioner-capped products are queried without the isGlobal flag; every
                    // other product passes the policy's isGlobal value for that product and
                    // feature.
                    if (policyHelper.IsPractitionerCapped(product.Id, product.FeatureString))
                    {
                        availableUsageResponse =
                            await _ulasClient
                                 .GetAvailableUsageWithKeyAsync(
                                    accessKey,
                                    ultimateId,
                                    product.Id,
                                    usingMachineName,
                                    policy.UserData.UsageCountryISO,
                                    product.FeatureString ?? "",
                                    System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                                    overrideMachine,
                                    masterId);
                    }
                    else
                    {

                        availableUsageResponse =
                            await _ulasClient
                                .GetAvailableUsageWithKeyAsync(
                                    accessKey,
                                    ultimateId,
                                    product.Id,
                                    usingMachineName,
                                    policy.UserData.UsageCountryISO,
                                    product.FeatureString ?? "",
                                    System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                                    overrideMachine,
                                    masterId,
                                    policyHelper.IsGlobal(product.Id, product.FeatureString));
                    }

                    s_logger.Debug($"Response Type [{availableUsageResponse.GetType().Name}], " +
                              $"Alert Mode: [{availableUsageResponse.Result.AlertMode}], " +
                              $"CurrentCount/MaxCount: [{availableUsageResponse.Result.CurrentCount}/{availableUsageResponse.Result.MaxCount}], " +
                              $"Request Id: [{availableUsageResponse.RequestId}]");
                    // Unwraps the key response, so both branches hand the caller the same
                    // AvailableUsageResponse type.
                    return availableUsageResponse.Result;
                }
                else
                {
                    AvailableUsageResponse availableUsageResponse;
                    // Outside server mode, a practitioner-capped query leads with the principal id
                    // the policy holds for this product and feature string.
                    if (policyHelper.IsPractitionerCapped(product.Id, product.FeatureString))
                    {
                        availableUsageResponse =
                            await _ulasClient
                                .GetAvailableUsageAsync(
                                    policyHelper.GetPrincipalId(product.Id, product.FeatureString),
                                    long.Parse(policy.UserData.UltimateSAPId),
                                    product.Id,
                                    usingMachineName,
                                    policy.UserData.UsageCountryISO,
                                    product.FeatureString ?? "",
                                    System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                                    masterId);
                    }
                    else
                    {
                        availableUsageResponse =
                            await _ulasClient
                                .GetAvailableUsageAsync(
                                    long.Parse(policy.UserData.UltimateSAPId),
                                    product.Id,
                                    usingMachineName,
                                    policy.UserData.UsageCountryISO,
                                    product.FeatureString ?? "",
                                    System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                                    masterId,
                                    isGlobal: policyHelper.IsGlobal(product.Id, product.FeatureString));
                    }

                    s_logger.Debug($"Response Type [{availableUsageResponse.GetType().Name}], " +
                              $"Alert Mode: [{availableUsageResponse.AlertMode}], " +
                              $"CurrentCount/MaxCount: [{availableUsageResponse.CurrentCount}/{availableUsageResponse.MaxCount},] " +
                              $"Request Id: [{availableUsageResponse.RequestId}]");
                    return availableUsageResponse;
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat(
                    "Error occurred trying to get available usage from GetAvailableUsageAsync() with exception: {0}",
                    e.ToString());
                // Callers can tell this failure apart from a service answer by the status value
                // -1, cast to the enum, which comes with the exception message.
                return new AvailableUsageResponse()
                {
                    Status = (AvailableUsageResponseStatus)(-1),
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// Used to acknowledge an overage with Ulas
        /// </summary>
        private async Task<Bentley.UsageLogging.ApiContracts.Alerting.IAcknowledgeAlertResponse> AcknowledgeAlert(Policy policy, Product product, AvailableUsageResponse availableUsage, OverageAcknowledgeRequestAction status)
        {
            s_logger.Debug("AcknowledgeAlert: product [{0}], status [{1}]", product.Id, status);

            if (product.FeatureString == null) // makes sure featureString is never null 
            {
                product.FeatureString = string.Empty;
            }

            // This lookup is chained: the securable id from the product's matching entry selects
            // the ACL whose principal id is sent as PrincipalId. If a step finds no match,
            // FirstOrDefault gives a default Guid.
            Guid securableId = policy.SecurableData.Where(data => data.ProductId.Equals(product.Id) &&
                string.Equals(data.FeatureString, product.FeatureString, StringComparison.OrdinalIgnoreCase))
                .Select(data => data.SecurableId).FirstOrDefault();
            Guid imsUserId = policy.ACLs.Where(acl => acl.SecurableId.Equals(securableId))
                .Select(acl => acl.PrincipalId).FirstOrDefault();
            int masterId = policy.SecurableData.Where(data => data.ProductId.Equals(product.Id) &&
                    string.Equals(data.FeatureString, product.FeatureString, StringComparison.OrdinalIgnoreCase))
                .Select(master => master.MasterId).FirstOrDefault();

            var policyHelper = _policyHelperFactory.InterpretPolicy(policy);
            string machineName = policyHelper.AnonymizeUsage() ? HostInfo.GetMachineSID() : HostInfo.GetMachineName();

            var logRequest = new AcknowledgeAlertRequest();
            // Only a Blocked action is reported with the Blocked alert mode; every other action,
            // such as an acceptance, is reported as ShouldAlert.
            logRequest.AlertMode = status == OverageAcknowledgeRequestAction.Blocked ?
                AvailableUsageResponseAlertMode.Blocked : AvailableUsageResponseAlertMode.ShouldAlert;
            logRequest.UltimateId = long.Parse(policy.UserData.UltimateSAPId);
            logRequest.PolicyFileId = policy.PolicyId;
            // ImsUserId is the signed-in user, while PrincipalId below comes from the policy's
            // ACL, so the two can differ.
            logRequest.ImsUserId = GetCurrentUserId();
            logRequest.CountryIso = policy.UserData.UsageCountryISO;
            logRequest.HostName = machineName;
            // HostId is always the SID derived from the machine name, even when HostName holds the
            // anonymized SID.
            logRequest.HostId = HostInfo.GetMachineSID(HostInfo.GetMachineName());
            logRequest.ProductId = product.Id;
            logRequest.FeatureString = product.FeatureString ?? "";
            // The counts and request id tie this acknowledgement to the earlier usage response the
            // caller passes in.
            logRequest.CurrentCount = availableUsage.CurrentCount; // override with received values
            logRequest.MaxCount = availableUsage.MaxCount;
            logRequest.PrincipalId = imsUserId.ToString();
            logRequest.Language = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            logRequest.Action = status;
            logRequest.RequestId = availableUsage.RequestId.ToString(); //from get available usage response
            logRequest.MasterId = masterId;

            // Only the service call is guarded. Building the request above is not, so an error
            // there, such as a non-numeric UltimateSAPId, reaches the caller.
            try
            {
                s_logger.Debug("Attempting to acknowledge alert using AcknowledgeAlertAsync()");

                if (_machineConfigResolver.ServerModeEnabled)
                {
                    var accessKey = _accessKeyProvider.GetAccessKey(true);
                    string overrideMachine = null;
                    // Same override rule as in GetAvailableUsage: only keys that are not
                    // ultimate-level report the real machine SID.
                    if (!_accessKeyProvider.IsUltimateLevelAccessKey(accessKey))
                    {
                        overrideMachine = HostInfo.GetRealMachineSID();
                    }

                    var overageAcknowledgeResponse = await _ulasClient.AcknowledgeOverageAlertAsync(
                        accessKey,
                        logRequest,
                        overrideMachine);
                    return overageAcknowledgeResponse.Result;
                }
                else
                {
                    var overageAcknowledgeResponse = await _ulasClient.AcknowledgeOverageAlertAsync(logRequest);
                    return overageAcknowledgeResponse;
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("Error occurred trying to acknowledge alert using AcknowledgeAlertAsync() with exception: {0}", e.ToString());
                // A null result means the acknowledgement could not be sent, so callers must check
                // for null before reading the response.
                return null;
            }
        }

        // because Acknowledge thinks a UI should be displayed before it is called
        private async Task RecordOfflineBlocked(Policy policy, Product product)
        {
            // Every error is logged and swallowed, so a failed record never stops the caller. The
            // method returns nothing either way.
            try
            {
                string requestId = Guid.NewGuid().ToString(); // have to generate it ourselves because there is no overage response to get it from
                s_logger.Debug($"RecordOfflineBlocked: RequestId [{requestId}], productId [{product.Id}], feature string [{product.FeatureString}]");

                if (product.FeatureString == null) // makes sure featureString is never null 
                {
                    product.FeatureString = string.Empty;
                }

                Guid securableId = policy.SecurableData.Where(data => data.ProductId.Equals(product.Id) &&
                    string.Equals(data.FeatureString, product.FeatureString, StringComparison.OrdinalIgnoreCase))
                    .Select(data => data.SecurableId).FirstOrDefault();
                Guid imsUserId = policy.ACLs.Where(acl => acl.SecurableId.Equals(securableId))
                    .Select(acl => acl.PrincipalId).FirstOrDefault();
                int masterId = policy.SecurableData.Where(data => data.ProductId.Equals(product.Id) &&
                        string.Equals(data.FeatureString, product.FeatureString, StringComparison.OrdinalIgnoreCase))
                    .Select(master => master.MasterId).FirstOrDefault();

                // Unlike AcknowledgeAlert, this request always uses the plain machine name and
                // ShouldAlert. It is sent without an access key even when server mode is on.
                var logRequest = new AcknowledgeAlertRequest()
                {
                    AlertMode = AvailableUsageResponseAlertMode.ShouldAlert,
                    UltimateId = long.Parse(policy.UserData.UltimateSAPId),
                    PolicyFileId = policy.PolicyId,
                    ImsUserId = GetCurrentUserId(),
                    CountryIso = policy.UserData.UsageCountryISO,
                    HostName = HostInfo.GetMachineName(),
                    HostId = HostInfo.GetMachineSID(HostInfo.GetMachineName()),
                    ProductId = product.Id,
                    FeatureString = string.IsNullOrEmpty(product.FeatureString) ? "" : product.FeatureString,
                    PrincipalId = imsUserId.ToString(),
                    Language = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                    Action = OverageAcknowledgeRequestAction.OfflineBlocked,
                    RequestId = requestId,
                    MasterId = masterId
                };

                s_logger.Debug($"RecordOfflineBlocked: Attempting to record offline blocked");

                var logResponse = await _ulasClient.AcknowledgeOverageAlertAsync(logRequest);
                // A response that is not a success is only logged as a warning; nothing is
                // retried.
                if (logResponse.Status == AcknowledgeAlertResponseStatus.Success)
                {
                    s_logger.Debug($"RecordOfflineBlocked: Successfully recorded offline blocked");
                }
                else
                {
                    s_logger.Warn($"RecordOfflineBlocked: Attempt to record offline blocked failed. Message: {logResponse.Message}");
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("RecordOfflineBlocked: Error occurred attempting to record offline blocked with exception: {0}", e.ToString());
            }

        }

        /// <summary>
        /// Checks out multiple licenses if available and returns the duration in days of the first newly checked out product
        /// </summary>
        public async Task<int> CheckOutMultipleLicenses(List<Product> products, uint dayCount)
        {
            // Collects only the products that do not yet have a checkout, so a single token
            // request covers all of them.
            List<CheckoutProduct> checkoutList = new List<CheckoutProduct>();
            foreach (Product prod in products)
            {
                // One bad product id stops the whole call with -1 before anything is requested,
                // even if earlier products were valid.
                if (prod.Id <= 0)
                {
                    s_logger.Error("{0} passed bad value for productID='{1}'",
                        MethodBase.GetCurrentMethod().Name, prod.Id);
                    return -1;
                }

                if (prod.FeatureString == null)
                {
                    prod.FeatureString = "";
                }

                Version v;

                // The version must parse as a System.Version, so "10.0.1" passes and "abc" returns
                // -1.
                if (!Version.TryParse(prod.Version.ToString(), out v))
                {
                    s_logger.Error("{0} version bad value for version='{1}'",
                        MethodBase.GetCurrentMethod().Name, prod.Version.ToString());
                    return -1;
                }

                // A product that is already checked out is left out of the request and keeps its
                // stored checkout.
                if (!HasCheckout(prod.Id, prod.FeatureString ?? string.Empty))
                {
                    var checkout = new CheckoutProduct()
                    {
                        ProductId = prod.Id,
                        Version = prod.Version.VersionID,
                        FeatureString = prod.FeatureString
                    };
                    checkoutList.Add(checkout);
                }
                else
                {
                    GetCheckoutDaysLeft(prod.Id, prod.FeatureString);
                }
            }

            // The token is requested even when every product is already checked out and the list
            // is empty.
            string policyJwt = await GetCheckoutTokens(checkoutList, dayCount);

            if (policyJwt != null)
            {
                // Item1 of the parsed result is the policy; a token that cannot be parsed gives
                // null and the method returns -1.
                Policy policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyJwt, null)?.Item1;
                if (policy != null && _policyHelperFactory.InterpretPolicy(policy).IsValid())
                {
                    int daysLeft = -1;
                    foreach (Product p in products)
                    {
                        // Newly checked-out products are matched by product id alone, and the same
                        // token is stored for each match.
                        if (checkoutList.Any(x => x.ProductId == p.Id))
                        {
                            StoreCheckedOutPolicy(policyJwt, p);
                            // Only the first stored product sets the result. With products A and B
                            // both new, A's days left are returned and B's are not looked at.
                            if (daysLeft == -1)
                            {
                                daysLeft = GetCheckoutDaysLeft(p.Id, p.FeatureString);
                            }
                        }
                    }
                    // Stays -1 when no product in the list matched a newly checked-out product.
                    return daysLeft;
                }
            }

            return -1;
        }

        /// <summary>
        /// Checks out a license if available and returns the duration in days
        /// </summary>
        public async Task<int> CheckOutLicense(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, uint dayCount, IntPtr? parentWindowHandle = null)
        {
            // Return codes: -1 for bad input or a failed checkout, -2 when the user is denied at
            // the overage prompt, otherwise the days left on the checkout.
            if (productId <= 0)
            {
                s_logger.Error("{0} passed bad value for productID='{1}'",
                    MethodBase.GetCurrentMethod().Name, productId);
                return -1;
            }

            if (features == null)
            {
                features = "";
            }

            Version v;

            if (!Version.TryParse(version, out v))
            {
                s_logger.Error("{0} version bad value for version='{1}'",
                    MethodBase.GetCurrentMethod().Name, version);
                return -1;
            }

            Product prod = new Product()
            {
                FeatureString = features,
                Id = productId,
                Version = new Bentley.Cloud.ThickClient.Version(version),
                CappedPractitioner = cappedPractitioner,
                PractitionerLicenseId = practitionerId
            };

            // An existing checkout is reported straight away, with no policy lookup and no network
            // request.
            if (this.HasCheckout(productId, features))
            {
                return GetCheckoutDaysLeft(productId, features);
            }

            // The alerting check runs only when the caller supplies a window handle to show
            // prompts on; without one, checkout goes ahead with no overage check.
            if (parentWindowHandle.HasValue)
            {
                s_logger.Trace("{0} Checking for local policy alerting status", MethodBase.GetCurrentMethod().Name);
                Guid imsId = GetCurrentUserId();
                // The local policy is preferred, and the remote policy is fetched only when none
                // is stored locally. If neither exists, alerting is skipped.
                var policy = _policyProvider.GetLocalPolicy(prod.Id, prod.FeatureString, imsId)
                             ?? await _policyProvider.GetPolicyAsync(prod.Id, prod.FeatureString, prod.Version, imsId);
                if (policy != null)
                {
                    var pHelper = _policyHelperFactory.InterpretPolicy(policy);
                    LicenseStatus status = await CheckForAlerting(policy, prod, pHelper, parentWindowHandle.Value, imsId).ConfigureAwait(false);
                    if (status == LicenseStatus.AccessDenied)
                    {
                        s_logger.Trace("{0} Overage denied", MethodBase.GetCurrentMethod().Name);
                        // -2 keeps a denial separate from the -1 used for failures.
                        return -2;
                    }
                }
            }

            string policyJwt = await GetCheckoutToken(prod, dayCount, null);

            if (policyJwt != null)
            {
                Policy policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyJwt, null)?.Item1;
                if (policy != null && _policyHelperFactory.InterpretPolicy(policy).IsValid())
                {
                    // The token is stored only after it parses to a valid policy, so an invalid
                    // token never becomes a checkout.
                    StoreCheckedOutPolicy(policyJwt, prod);
                    return GetCheckoutDaysLeft(productId, features);
                }
            }

            return -1;
        }


        /// <summary>
        /// Checks out a license as an app built by service provider
        /// </summary>
        /// <param name="onBehalfOfId">Id for user that is using the app built by the service provider</param>
        public async Task<string> CheckOutOnBehalfOf(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, uint dayCount, string onBehalfOfId)
        {
            // Neither the product id nor the version is checked here, unlike CheckOutLicense.
            features = features ?? string.Empty;
            Product prod = new Product()
            {
                FeatureString = features,
                Id = productId,
                Version = new Bentley.Cloud.ThickClient.Version(version),
                CappedPractitioner = cappedPractitioner,
                PractitionerLicenseId = practitionerId
            };

            // The id of the user acting through the app goes with the token request.
            string policyJwt = await GetCheckoutToken(prod, dayCount, onBehalfOfId);

            if (policyJwt != null)
            {
                Policy policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyJwt, null)?.Item1;
                if (policy != null && _policyHelperFactory.InterpretPolicy(policy).IsValid())
                {
                    // The token goes back to the caller and is not stored locally.
                    return policyJwt;
                }
            }

            return null;
        }

        public async Task<bool> IsUserAdmin() 
        {
            try
            {
                // Any exception from the service call is logged, and the caller gets false, the
                // same as a non-admin answer.
                return await _ulasClient.IsUserAdmin();
            }
            catch(Exception e)
            {
                s_logger.ErrorFormat(e.Message);
                return false;                
            }            
        }
        /// <summary>
        /// Identifies whether the client is running in server mode, used on terminal server type deployments
        /// </summary>
        public bool IsServerModeEnabled()
        {
            return _machineConfigResolver.ServerModeEnabled;
        }

        /// <summary>
        /// Is the client using a named key for login with the SYSTEM account. 
        /// The policy cannot be used in another process until the named key is set on that process. 
        /// See the programmers guide for more details.
        /// </summary>
        public bool IsNamedKeySystemProcess()
        {
            return _machineConfigResolver.NamedKeySYSTEMEnabled;
        }

        /// <summary>
        /// Determines whether the caller has a custom proxy configured
        /// </summary>
        public bool HasCustomProxy()
        {
            // With no proxy information at all, the answer is false.
            return _proxyProvider.GetProxyInformation()?.UseProxy ?? false;
        }

        /// <summary>
        /// Determines the caller should use default proxy credentials
        /// </summary>
        public bool ProxyUsesDefaultCredentials()
        {
            // With no proxy information at all, the answer is false.
            return _proxyProvider.GetProxyInformation()?.UseDefaultCredentials ?? false;
        }

        public List<Tuple<int, string>> GetProductsForMultipleCheckIn(int productId, string version, string features, string policyJwt)
        {
            if (features == null)
            {
                features = "";
            }

            // Any checkout status other than NotFound leads to a search for the policy that holds
            // the checkout, found by product, features and the given token.
            if (_checkoutResolver.GetCheckoutStatus(productId, features, policyJwt) !=
                PolicyFileStatus.NotFound)
            {
                var policy = _checkoutResolver.SearchForCheckoutPolicy(productId, features, policyJwt);
                var helper = _policyHelperFactory.InterpretPolicy(policy);
                // The list holds every product covered by that policy, as id and string pairs, so
                // they can all be checked in together.
                return helper.GetProducts();
            }
            // Null, not an empty list, means no checkout was found for this product and feature
            // string.
            return null;
        }

    }
}
