/*
 * Resolves the licensing policy that applies to a user and product, first from signed policy
 * tokens stored in the database and otherwise from the remote policy service. A lookup runs
 * getLocal, then CheckAndHandleCFS to switch the _CFSProvider state, then returns null while
 * IsCFSActive, and only then fetches. A fetch builds a RequestedSecurable list from an existing
 * non-full policy plus related products and sends it to _policyService in groups. Each token it
 * gets back is decoded, validated, stored, used to update license statuses and shutdown checks,
 * and starts a heartbeat through LicenseManager.GetManager(). The same decode-and-store path
 * serves full and due-only refreshes, resets, checkout import and status queries, all sharing the
 * database behind _dbManager.
 */
using System.Diagnostics;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ServiceUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading.Tasks;
using Autofac;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Cloud.ThickClient;
using Version = Bentley.Cloud.ThickClient.Version;
using UsageType = Bentley.UsageLogging.ApiContracts.Posting.UsageType;


namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// Holds only the injected services and a lock; everything persistent (policy rows, checkouts,
    /// throttle settings, hidden entitlements, the anonymize flag) lives behind _dbManager. Mode
    /// flags are read from the injected _machineConfigResolver in the lookup paths and from the
    /// static MachineConfiguration in reset, refresh and GetMostRecentPolicy, so both sources
    /// matter when changing mode behaviour.
    /// </summary>
    public class PolicyProvider : IPolicyProvider
    {
        /// <summary>
        /// Guards the read-compare-write of the persisted last-call-time settings in server mode,
        /// so two refreshes on this instance cannot both pass the 15-minute check. The lock covers
        /// only that settings step; the service call and storing run outside it.
        /// </summary>
        private readonly object _refreshPolicyLock = new object();
        private DateTime _refreshLPolicyLastCallTime = DateTime.MinValue;

        private readonly IDbManager _dbManager;
        private readonly IPolicyService _policyService;
        private readonly IAuthentication _authentication;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IUser _user;
        private readonly IBuddiProvider _buddiProvider;
        private readonly IRelatedProductManager _relatedProductManager;
        private readonly ICFSProvider _CFSProvider;
        private readonly ICheckoutResolver _checkoutResolver;

        private static readonly ILog Logger = LogManager.GetLogger<PolicyProvider>();

        /// <summary>
        /// Stores each dependency as given with no null checks; a missing service surfaces later as
        /// a NullReferenceException in whichever method first uses it.
        /// </summary>
        public PolicyProvider(IDbManager dbManager, IMachineConfigResolver machineConfigResolver, IPolicyService policyService, IAuthentication authentication, IUser user, IBuddiProvider buddiProvider, IRelatedProductManager relatedProductManager, ICFSProvider CFSProvider, ICheckoutResolver checkoutResolver)
        {
            _dbManager = dbManager;
            _machineConfigResolver = machineConfigResolver;
            _policyService = policyService;
            _authentication = authentication;
            _user = user;
            _buddiProvider = buddiProvider;
            _relatedProductManager = relatedProductManager;
            _CFSProvider = CFSProvider;
            _checkoutResolver = checkoutResolver;
        }

        /// <summary>
        /// Decodes the token (verifying against tokenCertificate when one is given) and saves it.
        /// It returns Invalid for a null token, a token that does not decode, or a policy that
        /// PolicyHelper rejects. It returns Error when SavePolicy reports failure or any exception
        /// occurs, and Valid otherwise.
        /// </summary>
        public PolicyFileStatus StorePolicy(string policyToken, X509Certificate2 tokenCertificate = null, string accessKeyName = "")
        {
            if (policyToken == null)
            {
                Logger.Error("StorePolicy - policyToken is null");
                return PolicyFileStatus.Invalid;
            }

            try
            {
                // The helper returns a pair of the decoded policy and the certificate it verified
                // against, or null; the null-conditional covers both a null pair and a null
                // policy.
                var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, tokenCertificate);
                var policy = policyAndCert?.Item1;
                if (policy == null)
                {
                    Logger.Error($"StorePolicy - no policy for {nameof(policyToken)} = '{policyToken}'");
                    return PolicyFileStatus.Invalid;
                }

                var policyHelper = new PolicyHelper(policy);
                if (!policyHelper.IsValid())
                {
                    Logger.Error($"StorePolicy - policy is invalid for {nameof(policyToken)} = '{policyToken}', Id = {policy.PolicyId}");
                    return PolicyFileStatus.Invalid;
                }

                // The certificate actually used by the decoder is what gets stored with the token,
                // so later reads can verify the stored bytes against that same certificate.
                var signingCert = policyAndCert.Item2;

                var success = SavePolicy(policy, signingCert, policyToken, accessKeyName);

                return success ? PolicyFileStatus.Valid : PolicyFileStatus.Error;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception storing the policy file -{0}", ex.PrintAllExceptions());
                return PolicyFileStatus.Error;
            }
        }

        /// <summary>
        /// Writes the policy row first (unless ischeckout), then walks SecurableData and upserts a
        /// checkout row for every securable the helper marks as checked out. Expiry is always
        /// stored in UTC, and the token is stored as bytes. Any exception is logged and turned into
        /// false, so callers see only success or failure.
        /// </summary>
        public bool SavePolicy(Policy policy, X509Certificate2 cert, string policyToken, string accessKeyName = "", bool ischeckout = false)
        {
            try
            {
                var helper = new PolicyHelper(policy);
                var products = helper.GetProducts();
                var policyExpiration = policy.PolicyExpiresOn;

                // With ischeckout true the policy-file row is skipped and only the per-securable
                // checkout rows below are written.
                if (!ischeckout)
                {
                    // A policy without RequestData or ProjectId is stored with Guid.Empty as its
                    // project, which is what the non-project lookups later treat as "no project".
                    _dbManager.AddOrUpdatePolicyFile(policy.AppliesToUserId, policy.PolicyId, products.ToArray(), policyExpiration.ToUniversalTime(), policyToken.ConvertToByteArray(), cert, policy.RequestData?.ProjectId ?? Guid.Empty, accessKeyName);

                    Logger.Info($"StorePolicy - Stored policy with policyToken = '{policyToken}', Id = {policy.PolicyId}");
                }

                // In the non-checkout path the policy row has already been written when this
                // returns false, so StorePolicy reports Error even though the row exists.
                if (policy.SecurableData == null)
                {
                    Logger.Error("SavePolicy - SecurableData is null, something is wrong here.");
                    return false;
                }

                foreach (var producttoken in policy.SecurableData)
                {
                    // The practitioner licence id is looked up only for capped securables;
                    // uncapped ones are stored with Guid.Empty.
                    bool isPractitionerCapped = helper.IsPractitionerCapped(producttoken.ProductId, producttoken.FeatureString);
                    Guid practitionerLicenseId = isPractitionerCapped 
                        ? helper.GetPrincipalId(producttoken.ProductId, producttoken.FeatureString) 
                        : Guid.Empty;

                    if (helper.IsCheckedOut(producttoken.ProductId, producttoken.FeatureString))
                    {
                        _dbManager.AddOrUpdateCheckout(policy.AppliesToUserId,
                            producttoken.ProductId,
                            producttoken.FeatureString,
                            producttoken.Version ?? "0.0.0.0",
                            isPractitionerCapped,
                            practitionerLicenseId,
                            policyExpiration.ToUniversalTime(),
                            policyToken.ConvertToByteArray(),
                            cert);
                       
                        Logger.Info($"StorePolicy - Stored checkout policy with product Id = {producttoken.ProductId}, FeatureString = '{producttoken.FeatureString ?? ""}'");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception saving the policy file -{0}", ex.PrintAllExceptions());
                return false;
            }
        }

        /// <summary>
        /// Blocks on the async lookup via Task.Run(...).Result; running it on the thread pool keeps
        /// the awaited continuations off the caller's synchronization context, and any failure
        /// surfaces wrapped in an AggregateException.
        /// </summary>
        public Policy GetProjectPolicy(int productId, string featureString, Version version, Guid imsId, Guid projectId, string accessKeyName="", bool isCheckedOut = false)
        {
            return Task.Run(() => GetProjectPolicyAsync(productId, featureString, version, imsId, projectId, accessKeyName, isCheckedOut)).Result;
        }

        /// <summary>
        /// Project variant: the local lookup matches on projectId as well, and the remote fetch
        /// passes the project id as a string to FetchProjectPolicy with onBehalfOf false and no
        /// host name. The securable list is built eagerly, so its database reads happen even when a
        /// local policy is then found.
        /// </summary>
        public Task<Policy> GetProjectPolicyAsync(int productId, string featureString, Version version, Guid imsId, Guid projectId, string accessKeyName="", bool isCheckedOut = false)
        {
            //Local policy Fetch delegate
            Func<Policy> GetLocal = () => GetLocalProjectPolicy(productId, featureString, imsId, projectId, accessKeyName);

            //Remote policy fetch delegate
            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchProjectPolicy(group, imsId, false, projectId.ToString(), null, accessKeyName);

            var securables = GetSecurablesListByProject(productId, featureString, version, imsId, projectId, accessKeyName);

            return InternalGetPolicyAsync(productId, featureString, version, imsId, GetLocal, Fetch, securables, isCheckedOut);
        }
        
        /// <summary>
        /// Synchronous wrapper over GetPolicyAsync using the same Task.Run(...).Result blocking
        /// pattern.
        /// </summary>
        public Policy GetPolicy(int productId, string featureString, Version version, Guid imsId, string accessKeyName = "", bool isCheckedOut = false)
        {
            return Task.Run(() => GetPolicyAsync(productId, featureString, version, imsId, accessKeyName, isCheckedOut)).Result;
        }

        /// <summary>
        /// Synchronous wrapper over GetPolicyForBatchAsync; returns null in the same cases the
        /// async method does.
        /// </summary>
        public List<Policy> GetPolicyForBatch(BatchLicenseInfo[] products, Guid imsId, string accessKeyName="", bool isCheckedOut = false)
        {
            return Task.Run(() => GetPolicyForBatchAsync(products, imsId, accessKeyName, isCheckedOut)).Result;
        }

        /// <summary>
        /// Synchronous wrapper over the on-behalf-of batch lookup, blocking on the thread pool.
        /// </summary>
        public List<Policy> GetPolicyForBatchOnBehalfOf(BatchLicenseInfo[] products, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false)
        {
            return Task.Run(() => GetPolicyForBatchOnBehalfOfAsync(products, imsId, hostName, accessKeyName, isCheckedOut)).Result;
        }

        /// <summary>
        /// Non-project variant: passing Guid.Empty to GetSecurablesListByProject makes it extend a
        /// non-project policy's request and leaves out the fixed project securable.
        /// </summary>
        public Task<Policy> GetPolicyAsync(int productId, string featureString, Version version, Guid imsId, string accessKeyName = "", bool isCheckedOut = false)
        {
            //Local policy Fetch delegate
            Func<Policy> GetLocal = () => GetLocalPolicy(productId, featureString, imsId, accessKeyName: accessKeyName);

            //Remote policy fetch delegate
            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchPolicy(group, imsId, false, null, accessKeyName);

            var securables = GetSecurablesListByProject(productId, featureString, version, imsId, Guid.Empty, accessKeyName);

            return InternalGetPolicyAsync(productId, featureString, version, imsId, GetLocal, Fetch, securables, isCheckedOut);
        }
        
        /// <summary>
        /// Batch lookup: the local check covers every product at once through GetLocalPolicies, and
        /// one merged securable list is built from all products before fetching.
        /// </summary>
        public Task<List<Policy>> GetPolicyForBatchAsync(BatchLicenseInfo[] products, Guid imsId, string accessKeyName="", bool isCheckedOut = false)
        {
            Func<LocalPoliciesResult> GetLocal = () => GetLocalPolicies(products, imsId, accessKeyName);

            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchPolicy(group, imsId, false, null, accessKeyName);

            var securables = GetSecurablesListByBatch(products, imsId, Guid.Empty, accessKeyName);

            return InternalGetPolicyForBatchAsync(products, imsId, GetLocal, Fetch, securables, isCheckedOut);
        }

        /// <summary>
        /// Same as the batch lookup except the fetch goes through the on-behalf-of service call
        /// with hostName; the local lookup does not use hostName.
        /// </summary>
        public Task<List<Policy>> GetPolicyForBatchOnBehalfOfAsync(BatchLicenseInfo[] products, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false)
        {
            Func<LocalPoliciesResult> GetLocal = () => GetLocalPolicies(products, imsId, accessKeyName);

            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchPolicy(group, imsId, true, hostName, accessKeyName);

            var securables = GetSecurablesListByBatch(products, imsId, Guid.Empty, accessKeyName);

            return InternalGetPolicyForBatchAsync(products, imsId, GetLocal, Fetch, securables, isCheckedOut);
        }

        /// <summary>
        /// Returns the stored policies only when every product is covered locally. It returns null
        /// while _CFSProvider is active or when no mode allows contacting the service. Otherwise it
        /// fetches every securable group and collects the policy from each group containing a batch
        /// product. The list holds one entry per such group, not one per product, and a failed
        /// fetch adds a null entry.
        /// </summary>
        private async Task<List<Policy>> InternalGetPolicyForBatchAsync(BatchLicenseInfo[] products, Guid imsId, Func<LocalPoliciesResult> getLocal, Func<List<RequestedSecurable>, Task<FetchPolicyResult>> fetch, List<RequestedSecurable> securables, bool isCheckedOut = false)
        {
            // Builds the log text by hand; products (10,"x") and (20,null) give "[10 x], [20 ]".
            var stringifiedProducts = "";
            foreach (var product in products)
            {
                if (stringifiedProducts.Length > 0)
                {
                    stringifiedProducts += ", ";
                }
                stringifiedProducts += $"[{product.ProductId} {product.Features}]" ;
            }

            Logger.Info("GetPolicy - Searching for policy for products = '" + stringifiedProducts + "'");

            // GetLocalPolicies sets allSuccessful false as soon as any single product lacks a
            // stored policy, so one missing product sends the whole batch to the service.
            var localPoliciesResult = getLocal();

            if (!isCheckedOut)
            {
                // Only the first matching local policy decides between TurnCFSOnWithPolicy and
                // TurnCFSOnWithoutPolicy, so the CFS state reflects whether anything matched, not
                // whether all products did. Checked-out requests skip this entirely.
                CheckAndHandleCFS(localPoliciesResult?.Policies?.FirstOrDefault());
            }

            // If there are enough policies, return them
            if (localPoliciesResult.allSuccessful)
            {
                Logger.Info("All policies already stored locally for batch start, returning existing policies");
                return localPoliciesResult.Policies;
            }

            // If we're currently in CFS and we didn't find policy for all products, return null
            if (_CFSProvider.IsCFSActive())
            {
                // Reached only when some product is missing locally; while CFS is active the
                // partial local results are discarded rather than returned.
                return null;
            }

            // The service is contacted only if at least one of deployed mode, a signed-in user,
            // server mode or the named-key SYSTEM mode holds.
            if (!_machineConfigResolver.DeployedSESMode && !_authentication.IsLoggedIn() && !_machineConfigResolver.ServerModeEnabled && !_machineConfigResolver.NamedKeySYSTEMEnabled)
            {
                Logger.Warn("GetPolicy - User is not logged in and we aren't in server mode, so we can't contact service. Returning null.");
                return null;
            }

            Logger.Info("GetPolicyForBatch - Not all policies found locally need to fetch");
            var policies = new List<Policy>();
            // Each group from SplitList(25) is a separate service call, made one after another,
            // with every resulting token stored by the fetch delegate.
            var securablesList = securables.SplitList(25);

            foreach (var securableGroup in securablesList)
            {
                // if we are calling fetch for the entitlement we provided
                if (securableGroup.Exists(securable => products.Any(product => securable.ProductId == product.ProductId && securable.FeatureString.Equals(product.Features ?? string.Empty, StringComparison.OrdinalIgnoreCase))))
                {
                    var result = await fetch(securableGroup);
                    var policy = result.Policy;
                    policies.Add(policy);
                }
                else
                {
                    await fetch(securableGroup);
                }
            }

            return policies;
        }

        /// <summary>
        /// Single-product lookup. A local hit is returned before the CFS-active check, so a stored
        /// policy stays usable while CFS is on. With no local hit it returns null under CFS or
        /// without a mode that allows contacting the service. Otherwise it fetches every group and
        /// returns the policy from the group containing the product. If more than one group
        /// contains it, the last one fetched wins, and a failed fetch leaves null.
        /// </summary>
        private async Task<Policy> InternalGetPolicyAsync(int productId, string featureString, Version version, Guid imsId, Func<Policy> getLocal, Func<List<RequestedSecurable>, Task<FetchPolicyResult>> fetch, List<RequestedSecurable> securables, bool isCheckedOut = false)
        {
            // Normalizing null to "" lets the group match below find the requested securable,
            // whose FeatureString was stored as "" when the list was built.
            featureString = featureString ?? string.Empty;
            string logDetails = $"product Id = {productId}, FeatureString = {featureString ?? ""}";

            Logger.Info($"GetPolicy - Searching for policy with {logDetails}");

            Policy policy = getLocal();

            // For checked-out requests the CFS state is neither switched on nor off by this
            // lookup.
            if (!isCheckedOut)
            {
                CheckAndHandleCFS(policy);
            }

            if (policy != null)
            {
                Logger.Info($"GetPolicy - Found matching policy with {logDetails} in local db, returning");
                return policy;
            }

            // If we're currently in CFS and we didn't find a policy, return null
            if (_CFSProvider.IsCFSActive())
            {
                // No stored policy and CFS active: the service is not contacted at all.
                return null;
            }

            if (_machineConfigResolver.DeployedSESMode || _authentication.IsLoggedIn() || 
                _machineConfigResolver.ServerModeEnabled || _machineConfigResolver.NamedKeySYSTEMEnabled)
            {
                Logger.Info($"GetPolicy - No valid policy found in database with {logDetails}. Attempting to request policy from service");
                // Same grouping as the batch path; each group is fetched and stored, and only the
                // matching group's result is kept.
                var securablesList = securables.SplitList(25);
                foreach (var securableGroup in securablesList)
                {
                    // OrdinalIgnoreCase means a request for "PRO" matches a securable listed as
                    // "pro".
                    if (securableGroup.Exists(securable => securable.ProductId == productId && securable.FeatureString.Equals(featureString, StringComparison.OrdinalIgnoreCase)))
                    {
                        var result = await fetch(securableGroup);
                        policy = result.Policy;
                    }
                    else
                    {
                        await fetch(securableGroup);
                    }
                }

                return policy;
            }

            Logger.Warn("GetPolicy - User is not logged in and we aren't in server mode, so we can't contact service. Returning null.");
            return null;
        }

        /// <summary>
        /// Every lookup that is not for a checkout drives the CFS state through here. If either the
        /// CFS heartbeat or client fallback is active, CFS is turned on, marked with or without a
        /// policy according to whether the lookup found one, and the heartbeat is started if it is
        /// not running. Otherwise CFS is turned off unless TurnedOffRecentlyUsed reports true.
        /// </summary>
        private void CheckAndHandleCFS(Policy policy)
        {
            if (_CFSProvider.IsCFSHeartbeatActive() || _CFSProvider.IsClientFallbackActive())
            {
                if (policy != null)
                {
                    _CFSProvider.TurnCFSOnWithPolicy();
                }
                else
                {
                    _CFSProvider.TurnCFSOnWithoutPolicy();
                }

                // Re-queried after turning CFS on, so a start triggered only by client fallback
                // also starts the heartbeat, while an already running heartbeat is not started
                // twice.
                if (!_CFSProvider.IsCFSHeartbeatActive())
                {
                    _CFSProvider.StartCFSHeartbeat();
                }
            }
            else if (!_CFSProvider.TurnedOffRecentlyUsed())
            {
                _CFSProvider.TurnCFSOff();
            }
        }

        /// <summary>
        /// Synchronous wrapper over the project on-behalf-of lookup.
        /// </summary>
        public Policy GetProjectPolicyOnBehalfOf(int productId, string featureString, Version version, Guid imsId, string hostName, Guid projectId, string accessKeyName = "", bool isCheckedOut = false)
        {
            return Task.Run(() => GetProjectPolicyOnBehalfOfAsync(productId, featureString, version, imsId, hostName, projectId, accessKeyName, isCheckedOut)).Result;
        }
        
        /// <summary>
        /// Project on-behalf-of variant: FetchProjectPolicy is called with onBehalfOf true and
        /// hostName, and the local lookup still matches on the project id.
        /// </summary>
        public Task<Policy> GetProjectPolicyOnBehalfOfAsync(int productId, string featureString, Version version, Guid imsId, string hostName, Guid projectId, string accessKeyName = "", bool isCheckedOut = false)
        {
            //Local policy Fetch delegate
            Func<Policy> GetLocal = () => GetLocalProjectPolicy(productId, featureString, imsId, projectId, accessKeyName);

            //Remote policy fetch delegate
            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchProjectPolicy(group, imsId, true, projectId.ToString(), hostName, accessKeyName);

            var securables = GetSecurablesListByProject(productId, featureString, version, imsId, projectId, accessKeyName);

            return InternalGetPolicyOnBehalfOfAsync(productId, featureString, version, imsId, hostName, GetLocal, Fetch, securables, isCheckedOut);
        }

        /// <summary>
        /// Synchronous wrapper over GetPolicyOnBehalfOfAsync.
        /// </summary>
        public Policy GetPolicyOnBehalfOf(int productId, string featureString, Version version, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false)
        {
            return Task.Run(() => GetPolicyOnBehalfOfAsync(productId, featureString, version, imsId, hostName, accessKeyName, isCheckedOut)).Result;
        }
        
        /// <summary>
        /// Non-project on-behalf-of variant: Guid.Empty as the project for the securable list, and
        /// FetchPolicy with onBehalfOf true and hostName.
        /// </summary>
        public Task<Policy> GetPolicyOnBehalfOfAsync(int productId, string featureString, Version version, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false)
        {
            //Local policy Fetch delegate
            Func<Policy> GetLocal = () => GetLocalPolicy(productId, featureString, imsId, accessKeyName: accessKeyName);

            //Remote policy fetch delegate
            Func<List<RequestedSecurable>, Task<FetchPolicyResult>> Fetch = group => FetchPolicy(group, imsId, true, hostName, accessKeyName);

            var securables = GetSecurablesListByProject(productId, featureString, version, imsId, Guid.Empty, accessKeyName);
            
            return InternalGetPolicyOnBehalfOfAsync(productId, featureString, version, imsId, hostName, GetLocal, Fetch, securables, isCheckedOut);
        }

        /// <summary>
        /// Same shape as InternalGetPolicyAsync, but the service is contacted only in server mode
        /// or with a signed-in user. Deployed mode or named-key SYSTEM mode alone is not enough
        /// here, so such a lookup ends at the warning and returns null.
        /// </summary>
        private async Task<Policy> InternalGetPolicyOnBehalfOfAsync(int productId, string featureString, Version version, Guid imsId, string hostName, Func<Policy> getLocal, Func<List<RequestedSecurable>, Task<FetchPolicyResult>> fetch, List<RequestedSecurable> securables, bool isCheckedOut)
        {
            featureString = featureString ?? string.Empty;
            var logDetails = $"product Id = {productId}, FeatureString = {featureString ?? ""}";
            Logger.Info($"GetPolicyOnBehalfOf - Searching for policy with {logDetails}");

            Policy policy = getLocal();

            if (!isCheckedOut)
            {
                CheckAndHandleCFS(policy);
            }

            if (policy != null)
            {
                Logger.Info($"GetPolicy - Found matching policy with {logDetails} in local db, returning");
                return policy;
            }

            // If we're currently in CFS and we didn't find a policy, return null
            if (_CFSProvider.IsCFSActive())
            {
                // policy is null at this point, so this returns null just like the other CFS
                // short-circuits.
                return policy;
            }

            // Narrower than the direct lookup's condition: only ServerModeEnabled or IsLoggedIn
            // allow a fetch.
            if (_machineConfigResolver.ServerModeEnabled || _authentication.IsLoggedIn())
            {
                Logger.Info($"GetPolicy - No valid policy found in database with {logDetails}. Attempting to request policy from service");
                var securablesList = securables.SplitList(25);
                foreach (var securableGroup in securablesList)
                {
                    if (securableGroup.Exists(securable => securable.ProductId == productId && securable.FeatureString.Equals(featureString, StringComparison.OrdinalIgnoreCase)))
                    {
                        var result = await fetch(securableGroup);
                        policy = result.Policy;
                    }
                    else
                    {
                        await fetch(securableGroup);
                    }
                }

                return policy;
            }

            Logger.Warn("GetPolicy - User is not logged in and server mode not on, so we can't contact service. Returning null.");
            return null;
        }

        /// <summary>
        /// Decodes and validates every stored policy for the user and access key name, keeps those
        /// whose non-project product set contains the requested product, and returns the one with
        /// the latest PolicyCreatedOn. It returns null when none match. Project-scoped products are
        /// never matched here, so a project policy cannot satisfy a non-project request.
        /// </summary>
        public Policy GetLocalPolicy(int productId, string featureString, Guid imsId, string accessKeyName = "")
        {
            Logger.Info("GetLocalPolicy called. Product: [{0}], FeatureString: [{1}], imsId: [{2}]", productId, featureString, imsId);
            featureString = featureString ?? string.Empty;

            // ToList runs the decode and IsValid filter once, so the count log and the matching
            // step work on the same list.
            var storedPolicyFiles = GetValidPolicies(imsId, accessKeyName).ToList();
            Logger.Info($"GetLocalPolicy - Count of all policies from database with ImsId = {imsId}:  {storedPolicyFiles.Count}");

            // get all valid policies for featurestring
            List<Policy> matchingPolicies = storedPolicyFiles
                .Where(p => {
                    var policyHelper = new PolicyHelper(p);
                    // The request is lowercased before the lookup and Tuple compares by value, so
                    // (5, "PRO") is looked up as (5, "pro"); the stored side is compared as the
                    // helper returns it, case-sensitively.
                    return policyHelper.GetNonProjectProducts().Contains(new Tuple<int, string>(productId, featureString.ToLowerInvariant()));
                } )
                .OrderByDescending(p => p.PolicyCreatedOn) // sort by newest
                .ToList();

            Logger.Info($"GetLocalPolicy - Found {matchingPolicies.Count} matching policies for productId = {productId} and featureString = '{featureString}'. Using newest.");

            // An empty match list yields null, which the callers treat as "fetch from service".
            if (matchingPolicies.Count <= 0)
            {
                return null;
            }

            // return newest policy
            return matchingPolicies[0];
        }

        /// <summary>
        /// Keeps every valid stored policy that covers at least one requested product, newest
        /// first, then checks each product separately. For products (10,"X") and (20,null) with one
        /// stored policy covering only (10,"x"), Policies holds that policy, noPolicyProductIdList
        /// is [20] and allSuccessful is false.
        /// </summary>
        public LocalPoliciesResult GetLocalPolicies(BatchLicenseInfo[] products, Guid imsId, string accessKeyName = "")
        {
            Logger.Info("GetLocalPolicies called. imsId: [{0}]", imsId);

            LocalPoliciesResult result = new LocalPoliciesResult();

            var storedPolicyFiles = GetValidPolicies(imsId, accessKeyName).ToList();
            Logger.Info($"GetLocalPolicies - Count of all policies from database with ImsId = {imsId}:  {storedPolicyFiles.Count}");

            // get all valid policies for featurestring
            List<Policy> matchingPolicies = storedPolicyFiles
                .Where(p => {
                    var nonProjectProducts = new PolicyHelper(p).GetNonProjectProducts();
                    // A policy is kept if it covers at least one requested product. A null feature
                    // string in the batch is treated as empty.
                    bool retVal = nonProjectProducts.Any(x => products.Any(y => y.ProductId == x.Item1 && (y.Features ?? string.Empty).ToLowerInvariant() == x.Item2));
                    return retVal;
                })
                .OrderByDescending(p => p.PolicyCreatedOn) // sort by newest
                .ToList();

            Logger.Info($"GetLocalPolicies - Found {matchingPolicies.Count} matching policies for products. Using newest.");

            // No match gives null rather than an empty list, which is why the batch caller reads
            // Policies with null-conditional operators.
            result.Policies = matchingPolicies.Count > 0 ? matchingPolicies : null;

            // for each product to check, assure that the helper confirms that a policy exists for it.
            foreach (var product in products)
            {
                // Each entry of products is checked on its own, so a product id listed twice and
                // not covered is added to noPolicyProductIdList twice.
                bool exists = false;
                foreach (var policy in matchingPolicies)
                {
                    var nonProjectProducts = new PolicyHelper(policy).GetNonProjectProducts();
                    if (nonProjectProducts.Any(x => product.ProductId == x.Item1 && (product.Features ?? string.Empty).ToLowerInvariant() == x.Item2))
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    result.noPolicyProductIdList.Add(product.ProductId);
                    result.allSuccessful = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Like GetLocalPolicy, but it matches against the helper's project products. The value
        /// tuple equality requires product id, lowercased feature string and project id to all be
        /// equal, so a policy for another project never matches.
        /// </summary>
        public Policy GetLocalProjectPolicy(int productId, string featureString, Guid imsId, Guid projectId, string accessKeyName = "")
        {
            featureString = featureString ?? string.Empty;

            var storedPolicyFiles = GetValidPolicies(imsId, accessKeyName).ToList();
            Logger.Info($"GetLocalProjectPolicy - Count of all policies from database with ImsId = {imsId}:  {storedPolicyFiles.Count}");

            var matchingPolicies = storedPolicyFiles
                .Where(p => { 
                    var policyHelper = new PolicyHelper(p);
                    // ValueTuple compares all three elements by value; the feature string side is
                    // case-sensitive after the request is lowercased.
                    return policyHelper.GetProjectProducts().Contains((productId, featureString.ToLowerInvariant(), projectId));
                })
                .OrderByDescending(p => p.PolicyCreatedOn)
                .ToList();

            Logger.Info($"GetLocalProjectPolicy - Found {matchingPolicies.Count} matching policies for productId = {productId} and featureString = '{featureString}'. Using newest.");

            return matchingPolicies.Count > 0 ? matchingPolicies[0] : null;
        }

        /// <summary>
        /// Refresh all policies in the current machine's own policy store.
        /// ResetDevicePolicies() should be run before running this method
        /// (we do this in Bootstrap)
        /// This should only be called by the app.
        /// </summary>
        public bool RefreshPolicies()
        {
            // Blocks on RefreshPoliciesAsync on a thread-pool thread and returns its result.
            return Task.Run(RefreshPoliciesAsync).Result;
        }

        /// <summary>
        /// Use this to reset the policies.
        /// </summary>
        public bool ResetPolicies(bool ResetAll = false)
        {
            // Deployed mode or ResetAll deletes every policy file; otherwise only the current
            // user's. It returns false, clearing nothing, when no user id can be read. Deployed
            // mode is read from the static MachineConfiguration, not from _machineConfigResolver.
            Logger.Trace("ResetPolicies - Policy reset requested");

            if (MachineConfiguration.DeployedSESMode)
            {
                Logger.Debug("ResetPolicies - DeployedSES mode on. Deleting all policies");
                ResetAllPolicies();
            }
            else if (ResetAll)
            {
                Logger.Debug("ResetPolicies - called with ResetAll");
                ResetAllPolicies();
            }
            else
            {
                if (!_user.TryGetImsId(out Guid imsId))
                {
                    Logger.Warn("ResetPolicies - Unable to reset because we can't get the current imsId");
                    return false;
                }

                ResetPoliciesForUser(imsId);
            }

            // Both clears run on every path that deleted policies, after the deletion.
            _dbManager.ClearRecentlyUsedCheckouts();

            _dbManager.ClearHiddenEntitlements();

            return true;
        }

        /// <summary>
        /// Refresh all policies in the current machine's own policy store.
        /// ResetDevicePolicies() should be run before running this method
        /// (we do this in Bootstrap)
        /// This should only be called by the app.
        /// </summary>
        public async Task<bool> RefreshPoliciesAsync()
        {
            // Deployed mode refreshes under Guid.Empty. Otherwise the signed-in user's id is
            // required, and without one it returns false before any refresh. The result is that of
            // RefreshPoliciesForUserAsync, which reports false only when an exception occurred.
            Logger.Trace("RefreshPoliciesAsync - Policy refresh requested");

            Guid imsId;
            if (MachineConfiguration.DeployedSESMode)
            {
                //in deployed SES mode there is no user, so set id to empty guid
                imsId = Guid.Empty;
            }
            else if (!_user.TryGetImsId(out imsId))
            {
                Logger.Warn("RefreshPoliciesAsync - Unable to refresh because we can't get the current imsId");
                return false;
            }

            var success = await RefreshPoliciesForUserAsync(imsId, false, null, false);

            return success;
        }

        /// <summary>
        /// Refresh all onBehalfOf policies for the imsId provided in the app's own policy store.
        /// ResetDevicePolicies() should be run before running this method
        /// (we do this in Bootstrap)
        /// This should only be called by the app.
        /// </summary>
        public bool RefreshPoliciesOnBehalfOf(Guid imsId, string hostName, bool force = false)
        {
            // Synchronous wrapper; force is passed through as forceRefresh.
            return Task.Run(() => RefreshPoliciesOnBehalfOfAsync(imsId, hostName, force)).Result;
        }

        /// <summary>
        /// Refresh all onBehalfOf policies for the imsId provided in the app's own policy store.
        /// ResetDevicePolicies() should be run before running this method
        /// (we do this in Bootstrap)
        /// This should only be called by the app.
        /// </summary>
        public Task<bool> RefreshPoliciesOnBehalfOfAsync(Guid imsId, string hostName, bool forceRefresh = false)
        {
            // Delegates with onBehalfOf true; forceRefresh lets a server-mode call skip the
            // 15-minute throttle.
            Logger.Trace($"RefreshPoliciesOnBehalfOfAsync - Policy refresh requested for imsId: {imsId}");
            return RefreshPoliciesForUserAsync(imsId, true, hostName, forceRefresh);
        }

        /// <summary>
        /// Refresh the stored policies that are due for refresh.
        /// </summary>
        public async Task RefreshDuePoliciesAsync(bool rethrowExceptions = false)
        {
            // Refreshes only the stored policies whose interval has elapsed. Server mode is
            // throttled to one run per 15 minutes through a persisted setting. Without a signed-in
            // user it waits 15 minutes and calls itself again. It builds a feature-string
            // snapshot, sends one batched refresh, handles each response with a 250 ms pause, then
            // deletes replaced and expired policies. On an exception it rethrows if asked;
            // otherwise it waits 15 minutes and retries.
            Logger.Trace("RefreshDuePoliciesAsync - Start");

            if (MachineConfiguration.DisablePolicyRefresh)
            {
                Logger.Info("RefreshDuePoliciesAsync - Policy refresh is disabled, returning");
                return;
            }

            // protect against getting policies too often for webservers
            if (MachineConfiguration.ServerModeEnabled)
            {
                // Example: a stored time of 10:00 UTC blocks a call at 10:10 (10 minutes is under
                // 15), while a call at 10:16 proceeds and saves 10:16 as the new time.
                lock (_refreshPolicyLock)
                {
                    var lastCallTimeVal = _dbManager.QuerySetting("RefreshDuePolicyLastCallTime", string.Empty);
                    if (!string.IsNullOrEmpty(lastCallTimeVal))
                    {
                        DateTime lastCallTime = DateTime.Parse(lastCallTimeVal);
                        if (DateTime.UtcNow - lastCallTime < TimeSpan.FromMinutes(15))
                        {
                            Logger.Info("RefreshDuePoliciesAsync - Last refresh was within 15 minutes, returning");
                            return;
                        }
                    }
                    // The time is saved before any refresh work, so a run that finds no user,
                    // nothing due or an exception still starts a new 15-minute window.
                    _dbManager.SaveSetting("RefreshDuePolicyLastCallTime", DateTime.UtcNow.ToString());
                }
            }

            try
            {
                if (!_user.TryGetImsId(out Guid imsId))
                {
                    // Retry in 15 minutes since we don't have a user
                    Logger.Info($"RefreshDuePoliciesAsync - No user signed in. Retrying in 15 minutes.");
                    // The delay is awaited, so the task handed to the caller stays incomplete for
                    // the whole wait and the retried call. The retry runs with rethrowExceptions
                    // at its default of false.
                    await Task.Delay(TimeSpan.FromMinutes(15)).ConfigureAwait(false);
                    await RefreshDuePoliciesAsync().ConfigureAwait(false);
                    return;
                }
                
                var hiddenEntitlements = _dbManager.GetHiddenEntitlements();

                // In server mode every stored policy on the machine is considered, whatever its
                // user; otherwise only the signed-in user's rows. Neither list is filtered by
                // PolicyHelper.IsValid.
                var storedPolicyFiles = MachineConfiguration.ServerModeEnabled ? GetAllPolicies() : GetAllPoliciesForUser(imsId);

                if (storedPolicyFiles.Count < 1)
                {
                    Logger.Trace("RefreshDuePoliciesAsync - No policies to refresh, returning");
                    return;
                }

                // A policy is due when more than its PolicyInterval minutes have passed since
                // PolicyCreatedOn.
                List<Policy> duePolicies = storedPolicyFiles.Where(x => DetermineIfPolicyDue(x)).ToList();

                if (duePolicies.Count < 1)
                {
                    Logger.Trace("RefreshDuePoliciesAsync - No policies are due to refresh, returning");
                    return;
                }

                // The snapshot is taken from the old policies before they are replaced, so
                // HandleOrphanedFeatureStrings can compare old and new trial state per product.
                List<FeatureStringStatus> fssList = PrepareFeatureStringStatusList(duePolicies);

                var policiesToRefresh = new List<RefreshPolicyRequestData>();
                foreach (var policy in duePolicies)
                {
                    // PreparePolicyRefreshRequest edits the decoded policy's RequestData in place;
                    // nothing is written back to the stored token.
                    var policyToRefresh = PreparePolicyRefreshRequest(hiddenEntitlements, policy);
                    policiesToRefresh.Add(policyToRefresh);
                }

                // All due policies go out in a single service call; the responses are then handled
                // one by one below.
                var results = await _policyService.RefreshPolicies(policiesToRefresh);

                var policyIdsToDeleteList = new List<Guid>();
                foreach (var result in results)
                {
                    HandleRefreshPolicyResponse(policyIdsToDeleteList, result, fssList);

                    // This throttles the refreshes to 4 per second, preventing service abuse
                    // In the rare case the service goes down and a large number of machines come back up,
                    // we may see issues due to all machines trying to refresh
                    await Task.Delay(250);
                }

                // cleanup the policy refresh list
                _dbManager.DeletePoliciesById(policyIdsToDeleteList);
                // Old policy ids are queued only for responses that produced a valid new policy;
                // failed responses leave the old policy in place until it is removed as expired.
                _dbManager.DeleteAllExpiredPolicies();
            }
            catch (Exception ex)
            {
                Logger.Error("RefreshDuePoliciesAsync - exception refreshing polices " + ex.PrintAllExceptions());
                Logger.Info($"RefreshDuePoliciesAsync - waiting 15 minutes then retrying");

                // With rethrowExceptions set, the exception propagates and no retry is scheduled.
                if (rethrowExceptions) throw;

                await Task.Delay(TimeSpan.FromMinutes(15)).ConfigureAwait(false);
                await RefreshDuePoliciesAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Example: interval 60 and PolicyCreatedOn 10:00 make the policy due at 11:01 UTC (61
        /// minutes is more than 60) but not at exactly 11:00, because the comparison is strict.
        /// PolicyCreatedOn is subtracted from DateTime.UtcNow directly, with no conversion.
        /// </summary>
        private static bool DetermineIfPolicyDue(Policy policy)
        {
            var helper = new PolicyHelper(policy);

            int interval = helper.PolicyInterval();

            bool isPolicyDue = DateTime.UtcNow - policy.PolicyCreatedOn > TimeSpan.FromMinutes(interval);
            Logger.Trace(isPolicyDue ? $"GetDuePolicies - Policy {policy.PolicyId} treating as due" : $"GetDuePolicies - Policy {policy.PolicyId} treating as not due");
            return isPolicyDue;
        }

        /// <summary>
        /// Removes only the given user's policy files; checkout rows are not touched here.
        /// </summary>
        private void ResetPoliciesForUser(Guid imsId)
        {
            _dbManager.DeleteAllPolicyFilesForUser(imsId);
        }

        /// <summary>
        /// Removes the policy files of every user on the machine.
        /// </summary>
        private void ResetAllPolicies()
        {
            _dbManager.DeleteAllPolicyFiles();
        }

        /// <summary>
        /// Refreshes every stored policy, due or not, for the user, or for the whole machine in
        /// server mode. It uses its own throttle setting key, so the due-only refresh and this full
        /// refresh each keep a separate 15-minute window. It returns true when disabled, throttled,
        /// with nothing to refresh, or after handling the responses; false only when an exception
        /// is caught.
        /// </summary>
        private async Task<bool> RefreshPoliciesForUserAsync(Guid imsId, bool onBehalfOf, string hostName = null, bool forceRefresh = false)
        {
            Logger.Trace("RefreshPoliciesForUserAsync - Start");

            if (MachineConfiguration.DisablePolicyRefresh)
            {
                Logger.Info("RefreshPoliciesForUserAsync - Policy refresh is disabled, returning");
                return true;
            }

            // protect against getting policies too often for webservers
            if (MachineConfiguration.ServerModeEnabled)
            {
                lock (_refreshPolicyLock)
                {
                    string lastCallTimeVal = _dbManager.QuerySetting("RefreshPolicyLastCallTime", string.Empty);
                    // forceRefresh skips only the time comparison; the new call time is still
                    // saved below, restarting the window for later unforced calls.
                    if (!string.IsNullOrEmpty(lastCallTimeVal) && !forceRefresh)
                    {
                        DateTime lastCallTime = DateTime.Parse(lastCallTimeVal);
                        if (DateTime.UtcNow - lastCallTime < TimeSpan.FromMinutes(15))
                        {
                            Logger.Info("RefreshPoliciesForUserAsync - Last refresh was within 15 minutes, returning");
                            return true;
                        }
                    }

                    if (forceRefresh)
                    {
                        Logger.Info("RefreshPoliciesForUserAsync - Force refresh requested");
                    }

                    _dbManager.SaveSetting("RefreshPolicyLastCallTime", DateTime.UtcNow.ToString());
                }

            }

            try
            {
                var hiddenEntitlements = _dbManager.GetHiddenEntitlements();

                var storedPolicyFiles = MachineConfiguration.ServerModeEnabled ? GetAllPolicies() : GetAllPoliciesForUser(imsId);

                if (storedPolicyFiles.Count < 1)
                {
                    Logger.Trace("RefreshPoliciesForUserAsync - No policies to refresh, returning");
                    return true;
                }

                // Snapshot of the old policies' feature-string securables, taken before the
                // refresh replaces them.
                List<FeatureStringStatus> fssList = PrepareFeatureStringStatusList(storedPolicyFiles);

                var policiesToRefresh = new List<RefreshPolicyRequestData>();
                foreach (var policy in storedPolicyFiles)
                {
                    var policyToRefresh = PreparePolicyRefreshRequest(hiddenEntitlements, policy);
                    policiesToRefresh.Add(policyToRefresh);
                }

                // One batched call for all stored policies; each response then goes through
                // HandleRefreshPolicyResponse, which stores the replacement and queues the old id.
                var results = await _policyService.RefreshPolicies(policiesToRefresh);

                var policyIdsToDeleteList = new List<Guid>();
                foreach (var result in results)
                {
                    HandleRefreshPolicyResponse(policyIdsToDeleteList, result, fssList);

                    // This throttles the refreshes to 4 per second, preventing service abuse
                    // In the rare case the service goes down and a large number of machines come back up, 
                    // we may see issues due to all machines trying to refresh
                    await Task.Delay(250);
                }

                // cleanup the policy refresh list
                _dbManager.DeletePoliciesById(policyIdsToDeleteList);
                _dbManager.DeleteAllExpiredPolicies();

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error($"RefreshPoliciesForUserAsync - exception refreshing polices for imsId={imsId}:  {(ex.PrintAllExceptions())}");
                return false;
            }
        }

        /// <summary>
        /// Produces one FeatureStringStatus per securable that has a non-empty feature string. Each
        /// entry records the owning policy id, the securable, whether its UsageType qualifier
        /// override equals "Trial", and the AccessKind of the ACL with the same SecurableId. A
        /// policy with securables (10,"") and (20,"pro" with UsageType=Trial) contributes a single
        /// entry for 20 with IsTrial true.
        /// </summary>
        private List<FeatureStringStatus> PrepareFeatureStringStatusList(List<Policy> policyList)
        {
            List<FeatureStringStatus> retList = new List<FeatureStringStatus>();
            try
            {
                foreach (Policy prod in policyList)
                {
                    // Securables with a null or empty feature string are skipped, so products
                    // licensed without a feature string never take part in the trial comparison.
                    List<SecurableData> featureProducts = prod.SecurableData.Where(x => !String.IsNullOrEmpty(x.FeatureString)).ToList();
                    foreach (SecurableData product in featureProducts)
                    {
                        FeatureStringStatus opl = new FeatureStringStatus();
                        opl.OriginalPolicyId = prod.PolicyId;
                        opl.ProductId = product.ProductId;
                        opl.FeatureString = product.FeatureString;
                        opl.SecurableId = product.SecurableId;

                        // object.Equals on the names is an ordinal, case-sensitive match; no
                        // override, or no overrides at all, leaves IsTrial false.
                        var overide = product.QualifierOverrides?.FirstOrDefault(x => Equals(x.Name, "UsageType"));
                        opl.IsTrial = string.Equals("Trial", overide?.Value);

                        // First throws when no ACL carries the securable's id; the catch below
                        // then returns the entries collected so far, so the list can be partial.
                        opl.AccessKind = (int)prod.ACLs.First(x => x.SecurableId == product.SecurableId).AccessKind;

                        retList.Add(opl);
                    }
                }
                return retList;
            }
            catch (Exception ex)
            {
                Logger.Error("PrepareFeatureStringStatusList - exception preparing feature string status list: " + ex.PrintAllExceptions());
                return retList;
            }
        }

        /// <summary>
        /// Acts only when the response has no ExceptionMessage and its token decodes to a valid
        /// policy. It then stores the new token, updates license statuses and restarts the user's
        /// heartbeat. It also syncs the anonymize flag, clears default feature strings for trial
        /// changes, and queues the old policy id for deletion. Denied ACLs lead to the shutdown
        /// check, and the user's hidden entitlements are removed. Any other response is only
        /// logged, and the old policy stays stored.
        /// </summary>
        private void HandleRefreshPolicyResponse(List<Guid> policyIdsToDeleteList, RefreshPolicyResponseData result, List<FeatureStringStatus> featureStringStatuses)
        {
            if (string.IsNullOrEmpty(result.ExceptionMessage))
            {
                var decryptedPolicyWithCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, result.PolicyToken);
                var decryptedPolicy = decryptedPolicyWithCert?.Item1;

                if (decryptedPolicy != null && (new PolicyHelper(decryptedPolicy)).IsValid())
                {
                    Logger.Trace($"RefreshPoliciesForUserAsync - Valid policy retrieved from service with policyToken = '{result.PolicyToken}'; storing in database -- this will replace policyId : {result.PolicyId} ");
                    // The access key name comes from the refreshed policy's own request data, so
                    // the new row keeps the key the old request carried.
                    StorePolicy(result.PolicyToken, decryptedPolicyWithCert?.Item2, decryptedPolicy.RequestData.AccessKeyName);
                    UpdatePolicyLicenseStatus(result.PolicyToken, decryptedPolicy.AppliesToUserId);

                    // If the policy is refreshed and policy heartbeat is already on we should turn it off and on again to reset the heartbeat timer
                    Logger.Trace($"RefreshPoliciesForUserAsync - Starting policy heartbeat for ImsId = {decryptedPolicy.AppliesToUserId} policyId {result.PolicyId} ");
                    // Called on every successful refresh so an already running heartbeat is
                    // restarted with a fresh timer.
                    LicenseManager.GetManager().StartPolicyHeartbeat(decryptedPolicy.AppliesToUserId);

                    CheckAnonymizeUsage(decryptedPolicy);
                    HandleOrphanedFeatureStrings(featureStringStatuses, decryptedPolicy, result.PolicyId);
                    // Only the id is queued here; the actual delete runs in the caller after all
                    // responses are handled.
                    policyIdsToDeleteList.Add(result.PolicyId);

                    //Handle if the policy finally denied user.
                    if (decryptedPolicy != null)
                    {
                        foreach (var acl in decryptedPolicy.ACLs ?? Enumerable.Empty<ACL>())
                        {
                            if (acl.AccessKind == AccessKind.Denied)
                            {
                                // First throws when no securable carries the denied ACL's id; the
                                // exception leaves this method and is handled by the refresh
                                // method's catch.
                                var denied = decryptedPolicy.SecurableData.First(x => x.SecurableId == acl.SecurableId);
                                ThrowShutdownEventIfNoValidCheckouts(denied);
                            }
                        }
                    }

                    Logger.Trace($"RefreshPoliciesForUserAsync - successfully refreshed policyId : {result.PolicyId} ");
                    // Hidden entitlements are cleared per user id after a successful refresh, so
                    // previously hidden products are requested again next time.
                    _dbManager.RemoveFromHiddenEntitlements(decryptedPolicy.AppliesToUserId);
                }
                else
                {
                    Logger.Warn($"RefreshPoliciesForUserAsync - Policy token retrieved from service is invalid, {result.PolicyId} will not be replaced. ");
                }
            }
            else
            {
                Logger.Warn($"RefreshPoliciesForUserAsync - Exception occured for refresh of {result.PolicyId} ExceptionMessage = {result.ExceptionMessage} ");
            }
        }

        /// <summary>
        /// Drops each requested securable hidden for this policy's user, matching user id, product
        /// id and exact feature string. Then each remaining securable's version is set to the last
        /// version run by that user ("" when none), and its feature string is lowercased (null
        /// becomes ""). The hidden check runs before lowercasing: with (U,10,"Pro") hidden, a
        /// request for (10,"Pro") is removed but (10,"pro") is kept.
        /// </summary>
        private RefreshPolicyRequestData PreparePolicyRefreshRequest(List<(Guid, int, string)> hiddenEntitlements, Policy policy)
        {
            PolicyRequestData requestData = policy.RequestData;
            Guid policyIms = policy.AppliesToUserId;

            requestData.RequestedSecurables.RemoveAll(item => hiddenEntitlements.Any(x => (x.Item1 == policyIms) && (x.Item2 == item.ProductId) && (x.Item3 == item.FeatureString)));

            foreach (var product in requestData.RequestedSecurables)
            {
                // The version sent is the locally recorded last run, not the version stored in the
                // old request.
                product.Version = _dbManager.GetLastVersionRun(product.ProductId, product.FeatureString, policyIms)?.Version?.ToString() ?? "";
                product.FeatureString = product.FeatureString?.ToLowerInvariant() ?? "";
            }

            UserData userData = policy.UserData;
            Guid policyId = policy.PolicyId;
            return new RefreshPolicyRequestData() { PolicyId = policyId, userData = userData, requestData = requestData };
        }

        /// <summary>
        /// The database read runs when this is called, but the IsValid filter is lazy and runs
        /// again on each enumeration; callers call ToList or enumerate once.
        /// </summary>
        private IEnumerable<Policy> GetValidPolicies(Guid imsId, string accessKeyName = "")
        {
            return GetUsersPolicies(imsId, accessKeyName).Where(p => (new PolicyHelper(p).IsValid()));
        }

        /// <summary>
        /// Same lazy IsValid filter over the user's non-project policy rows only.
        /// </summary>
        private IEnumerable<Policy> GetValidNonProjectPolicies(Guid imsId, string accessKeyName = "")
        {
            return GetUserNonProjectPolicies(imsId, accessKeyName).Where(p => (new PolicyHelper(p).IsValid()));
        }

        /// <summary>
        /// Keeps valid project policies whose RequestData.ProjectId equals the given project.
        /// </summary>
        private IEnumerable<Policy> GetValidPoliciesForThisProject(Guid imsId, Guid projectId, string accessKeyName = "")
        {
            return GetUserProjectPolicies(imsId, accessKeyName).Where(p => (new PolicyHelper(p)).IsValid() && p.RequestData.ProjectId.Value == projectId);
        }

        /// <summary>
        /// Decodes every project policy row against the certificate stored with it; rows that fail
        /// to decode are skipped without logging.
        /// </summary>
        private List<Policy> GetUserProjectPolicies(Guid imsId, string accessKeyName = "")
        {
            var allPolicies = _dbManager.GetAllProjectPolicyFiles(imsId, accessKeyName);
            var allPolicyTokens = new List<Policy>();

            // get all policies for this user Ids
            foreach (var encodedPolicyFileInfo in allPolicies)
            {
                var certToCheckAgainst = encodedPolicyFileInfo.Item2;

                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, encodedPolicyFileInfo.Item1.ConvertToObject<string>(), certToCheckAgainst)?.Item1;
                if (policy != null)
                {
                    allPolicyTokens.Add(policy);
                }
            }

            return allPolicyTokens;
        }

        /// <summary>
        /// Same decode-and-skip loop over the non-project rows for the user and access key name.
        /// </summary>
        private List<Policy> GetUserNonProjectPolicies(Guid imsId, string accessKeyName = "")
        {
            var allPolicies = _dbManager.GetAllNonProjectPolicyFiles(imsId, accessKeyName);
            var allPolicyTokens = new List<Policy>();

            // get all policies for this user Ids
            foreach (var encodedPolicyFileInfo in allPolicies)
            {
                var certToCheckAgainst = encodedPolicyFileInfo.Item2;

                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, encodedPolicyFileInfo.Item1.ConvertToObject<string>(), certToCheckAgainst)?.Item1;
                if (policy != null)
                {
                    allPolicyTokens.Add(policy);
                }
            }

            return allPolicyTokens;
        }

        /// <summary>
        /// Shared decoding loop for row lists of token bytes, certificate and time; the time is
        /// ignored, and rows that fail to decode are dropped silently.
        /// </summary>
        private List<Policy> CreatePolicyListResult(List<Tuple<byte[], X509Certificate2, DateTime?>> allPolicies)
        {
            var allPolicyTokens = new List<Policy>();

            // get all policies for this user Ids
            foreach (var encodedPolicyFileInfo in allPolicies)
            {
                var certToCheckAgainst = encodedPolicyFileInfo.Item2;

                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, encodedPolicyFileInfo.Item1.ConvertToObject<string>(), certToCheckAgainst)?.Item1;
                if (policy != null)
                {
                    allPolicyTokens.Add(policy);
                }
            }

            return allPolicyTokens;
        }

        /// <summary>
        /// Every policy row on the machine, decoded but not checked with IsValid.
        /// </summary>
        private List<Policy> GetAllPolicies()
        {
            var allPolicies = _dbManager.GetAllPolicyFiles();
            var allPolicyTokens = CreatePolicyListResult(allPolicies);
            return allPolicyTokens;
        }

        /// <summary>
        /// All of one user's rows via GetEveryPolicyFile, decoded but not checked with IsValid.
        /// </summary>
        private List<Policy> GetAllPoliciesForUser(Guid imsId)
        {
            var allPolicies = _dbManager.GetEveryPolicyFile(imsId);
            var allPolicyTokens = CreatePolicyListResult(allPolicies);
            return allPolicyTokens;
        }

        /// <summary>
        /// The user's rows filtered by access key name, decoded against their stored certificates;
        /// the validity filter is applied by GetValidPolicies.
        /// </summary>
        private List<Policy> GetUsersPolicies(Guid imsId, string accessKeyName = "")
        {
            var allPolicies = _dbManager.GetAllPolicyFiles(imsId, accessKeyName);
            var allPolicyTokens = new List<Policy>();

            // get all policies for this user Ids
            foreach (var encodedPolicyFileInfo in allPolicies)
            {
                var certToCheckAgainst = encodedPolicyFileInfo.Item2;

                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, encodedPolicyFileInfo.Item1.ConvertToObject<string>(), certToCheckAgainst)?.Item1;
                if (policy != null)
                {
                    allPolicyTokens.Add(policy);
                }
            }

            return allPolicyTokens;
        }

        /// <summary>
        /// It returns an empty result (no policy, SavedPolicy false) when projectId is not a GUID,
        /// the securable list is empty, or the service returns no token. Otherwise it decodes the
        /// token, and a valid policy is stored, applied to license statuses, starts the heartbeat
        /// and syncs the anonymize flag. A decoded policy that fails IsValid is still placed in
        /// result.Policy and still goes through the denied-ACL check below.
        /// </summary>
        private async Task<FetchPolicyResult> FetchProjectPolicy(List<RequestedSecurable> securables, Guid imsId, bool onBehalfOf, string projectId, string hostName = null, string accessKeyName = "")
        {
            var result = new FetchPolicyResult()
            {
                Policy = null,
                SavedPolicy = false,
            };

            Guid projectIdGuid;
            // The project id arrives as a string built by the caller from a Guid and is parsed
            // back here; a parse failure returns before any service call.
            if (!Guid.TryParse(projectId, out projectIdGuid))
            {
                Logger.Error($"FetchProjectPolicy - invalid {nameof(projectId)} passed : {projectId}");
                return result;
            }

            if (securables.Count == 0)
            {
                Logger.Error("FetchPolicy - Can't fetch policy, requested securables is empty list");
                return result;
            }

            var logSecurables = securables.Select(s => $"ProductId: {s.ProductId} & FeatureString: '{s.FeatureString ?? ""}'");
            Logger.Debug("FetchPolicy - Making call to get policy from entitlements service for product with securables = " + string.Join(",", logSecurables));

            // Only the on-behalf-of call carries imsId and hostName; the direct call sends the
            // securables, project and access key name alone.
            string policyToken = onBehalfOf ?
                await _policyService.FetchProjectPolicyTokenOnBehalfOf(securables, imsId, hostName, projectIdGuid, accessKeyName).ConfigureAwait(false) 
                : await _policyService.FetchProjectPolicyToken(securables, projectIdGuid, accessKeyName).ConfigureAwait(false);

            if (policyToken == null)
            {
                Logger.Info("Error fetching policy, policy is null");
                return result;
            }

            // No certificate is passed, so the decoder chooses how to verify this freshly fetched
            // token.
            var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken);
            result.Policy = policyAndCert?.Item1;

            if (result.Policy != null && (new PolicyHelper(result.Policy)).IsValid())
            {
                Logger.Trace($"FetchPolicy - Valid policy retrieved from service with policyToken = '{policyToken}'; storing in database");
                StorePolicy(policyToken, policyAndCert?.Item2, accessKeyName);
                // Runs after the token is stored, so statuses are updated from the same token that
                // is now in the database.
                UpdatePolicyLicenseStatus(policyToken, imsId);

                Logger.Trace($"FetchPolicy - Starting policy heartbeat for ImsId = {imsId}");
                LicenseManager.GetManager().StartPolicyHeartbeat(imsId);

                result.SavedPolicy = true;
                
                CheckAnonymizeUsage(result.Policy);
            }
            else
            {
                Logger.Warn("FetchPolicy - Policy token retrieved from service is invalid");
            }

            // after storing the policy, check for any acl that denies this user usage
            //  and see if we can gracefully shutdown
            if (result.Policy != null)
            {
                // Each denied ACL runs a separate checkout check, so a policy denying two products
                // can shut down each of them.
                foreach (var acl in result.Policy.ACLs ?? Enumerable.Empty<ACL>())
                {
                    if (acl.AccessKind == AccessKind.Denied)
                    {
                        var denied = result.Policy.SecurableData.First(x => x.SecurableId == acl.SecurableId);
                        ThrowShutdownEventIfNoValidCheckouts(denied);
                    }
                }
            }

            return result;
        }

        // Check to see if there are valid checkouts before denying a user.
        private static void ThrowShutdownEventIfNoValidCheckouts(SecurableData denied)
        {
            // The flag noValidCheckouts is set true when a valid checkout is found, and the
            // shutdown runs only while it stays false. Checkouts are matched on product id and an
            // ordinal, case-sensitive feature string. With a denied (10,"pro"), an expired
            // checkout for (10,"pro") and a valid one for (10,"PRO"), neither counts and the
            // product is shut down.
            var noValidCheckouts = false;
            var checkoutsJwt = LicenseManager.GetManager().GetCheckouts(true);

            Logger.Trace("User is denied, Checking for valid checkouts - if no valid checkouts exist shutdown event will throw");

            // Check to see if any of the checkouts for the product are valid - stop checking if we find one
            foreach (var checkout in checkoutsJwt.Where(x => x.ProductId == denied.ProductId &&
                                                             x.FeatureString == denied.FeatureString).ToList())
            {
                // The loop stops at the first checkout whose stored token still reports Valid.
                if (LicenseManager.GetManager().GetCheckoutStatus(checkout.ProductId, checkout.FeatureString, checkout.PolicyJwt) == PolicyFileStatus.Valid)
                {
                    Logger.Trace("Valid checkout found, will not throw shutdown event.");
                    noValidCheckouts = true;
                    break;
                }
            }

            // if no valid checkouts found: throw shutdown event.
            if (!noValidCheckouts)
            {
                Logger.Trace("No valid checkouts found, throwing shutdown event now");
                // Nothing is thrown here; the shutdown request goes to LicenseManager.
                LicenseManager.GetManager().ShutDownProductAfterPolicyRefresh(denied.ProductId, denied.FeatureString);
            }
        }

        /// <summary>
        /// Same flow as FetchProjectPolicy without the project id, and the log line also lists the
        /// versions. An empty securable list or a null token returns the empty result. A valid
        /// decoded policy is stored and applied. An invalid one is returned unstored but still
        /// checked for denied ACLs.
        /// </summary>
        private async Task<FetchPolicyResult> FetchPolicy(List<RequestedSecurable> securables, Guid imsId, bool onBehalfOf, string hostName = null, string accessKeyName="")
        {
            var result = new FetchPolicyResult()
            {
                Policy = null, 
                SavedPolicy = false,
            };

            if (securables.Count == 0)
            {
                Logger.Error("FetchPolicy - Can't fetch policy, requested securables is empty list");
                return result;
            }
            else
            {
                var logSecurables = securables.Select(s => $"ProductId: {s.ProductId} & FeatureString: '{s.FeatureString ?? ""}' & Version: '{s.Version ?? ""}'");
                Logger.Debug("FetchPolicy - Making call to get policy from entitlements service for product with securables = " + string.Join(",", logSecurables));
            }

            string policyToken = onBehalfOf ?
                 await _policyService.FetchPolicyTokenOnBehalfOf(securables, imsId, hostName, accessKeyName).ConfigureAwait(false)
                 : await _policyService.FetchPolicyToken(securables, accessKeyName).ConfigureAwait(false);

            if (policyToken == null)
            {
                Logger.Info("Error fetching policy, policy is null");
                return result;
            }

            var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken);
            result.Policy = policyAndCert?.Item1;

            if (result.Policy != null && (new PolicyHelper(result.Policy).IsValid()))
            {
                Logger.Trace($"FetchPolicy - Valid policy retrieved from service with policyToken = '{policyToken}'; storing in database");
                StorePolicy(policyToken, policyAndCert?.Item2, accessKeyName);
                UpdatePolicyLicenseStatus(policyToken, imsId);

                Logger.Trace($"FetchPolicy - Starting policy heartbeat for ImsId = {imsId}");
                LicenseManager.GetManager().StartPolicyHeartbeat(imsId);

                result.SavedPolicy = true;

                CheckAnonymizeUsage(result.Policy);
            }
            else
            {
                Logger.Warn("FetchPolicy - Policy token retrieved from service is invalid");
            }

            // after storing the policy, check for any acl that denies this user usage
            //  and see if we can gracefully shutdown
            if (result.Policy != null)
            {
                foreach (var acl in result.Policy.ACLs ?? Enumerable.Empty<ACL>())
                {
                    if (acl.AccessKind == AccessKind.Denied)
                    {
                        var denied = result.Policy.SecurableData.First(x => x.SecurableId == acl.SecurableId);
                        ThrowShutdownEventIfNoValidCheckouts(denied);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns the batch into RequestedSecurables, with null features and versions becoming "".
        /// It merges them into the request list of the first non-full valid policy in scope, or
        /// into a new list when there is none. Entries that CheckEquals matches get the batch
        /// version; the others are appended. The returned list is that policy's decoded RequestData
        /// list, edited in place.
        /// </summary>
        private List<RequestedSecurable> GetSecurablesListByBatch(BatchLicenseInfo[] products, Guid imsId, Guid projectId, string accessKeyName = "")
        {
            var reqSecuableListProd = new List<RequestedSecurable>();

            foreach (BatchLicenseInfo product in products)
            {
                var retProd = new RequestedSecurable()
                {
                    ProductId = product.ProductId,
                    FeatureString = product.Features ?? "",
                    Version = product.Version ?? ""
                };
                reqSecuableListProd.Add(retProd);
            }

            Policy nonFullPolicy;
            if (projectId.Equals(Guid.Empty))
            {
                nonFullPolicy = GetNonFullPolicy(imsId, accessKeyName);
            }
            else
            {
                nonFullPolicy = GetNonFullProjectPolicy(imsId, projectId, accessKeyName);
            }
            // Reusing a non-full policy's request list means the fetched policy asks again for
            // everything that policy covered, plus the new products.
            var nonFullSecurablesList = (nonFullPolicy != null) ? nonFullPolicy.RequestData.RequestedSecurables : new List<RequestedSecurable>();
            foreach (var reqSecProd in reqSecuableListProd)
            {
                var index = nonFullSecurablesList.FindIndex(x => LicenseManager.RequestedSecurableComparer.CheckEquals(reqSecProd, x));
                if (index == -1)
                {
                    nonFullSecurablesList.Add(reqSecProd);
                    Logger.Debug($"Adding to requested securables in policy: id = {reqSecProd.ProductId}, featureString = '{reqSecProd.FeatureString}'");
                }
                else
                {
                    var originalVersion = nonFullSecurablesList[index].Version;
                    // The batch version replaces the stored one even when it is "", as happens for
                    // a product with no Version.
                    nonFullSecurablesList[index].Version = reqSecProd.Version;
                    Logger.Debug("Securable already existed in RequestedSecurables. Updating version from " + originalVersion + " to " + reqSecProd.Version);
                }
            }

            // This is a special securable we have to send for project policies
            if (!projectId.Equals(Guid.Empty))
            {
                // Added only for project requests; for Guid.Empty the list is returned without it.
                var projectReqSecurable = new RequestedSecurable()
                {
                    ProductId = 1805,
                    FeatureString = "",
                    Version = ""
                };

                if (!nonFullSecurablesList.Contains(projectReqSecurable))
                {
                    nonFullSecurablesList.Add(projectReqSecurable);
                }
            }
            return nonFullSecurablesList;
        }

        /// <summary>
        /// Builds the single-product request. It starts from the first non-full valid policy's
        /// request list (project or non-project scope), adds related securables not already covered
        /// by a valid policy, and then makes sure the requested product is present with the
        /// requested version. Project requests also get the fixed securable 1805. The result is
        /// split into groups and fetched by the callers.
        /// </summary>
        private List<RequestedSecurable> GetSecurablesListByProject(int productId, string featureString, Version version, Guid imsId, Guid projectId, string accessKeyName = "")
        {
            // Make a requestedsecurable containing the product Id and featurestring for the policy to request support for
            var reqSecProd = new RequestedSecurable()
            {
                ProductId = productId,
                FeatureString = featureString ?? "",
                Version = version?.ToString() ?? ""
            };

            // We want to request entitlements more than just the one from above.
            // This request will optimize to the fewest number of calls to the entitlements service
            // Also, a call is only made if we have no policies for these products
            Policy nonFullPolicy;
            // Guid.Empty selects non-project policies; any other project id limits the search to
            // valid policies of that project.
            if (projectId.Equals(Guid.Empty))
            {
                nonFullPolicy = GetNonFullPolicy(imsId, accessKeyName);
            }
            else
            {
                nonFullPolicy = GetNonFullProjectPolicy(imsId, projectId, accessKeyName);
            }
            var nonFullSecurablesList = (nonFullPolicy != null) ? nonFullPolicy.RequestData.RequestedSecurables : new List<RequestedSecurable>();

            // Get extra products that we should ask for in this policy.
            // A policy specific to another product might unlock this productId if it is related to the one
            //  requested.
            nonFullSecurablesList = nonFullSecurablesList.Union(GetProductsToFetch(imsId, productId, featureString, projectId, accessKeyName)).ToList();

            // GetProductsToFetch can drop the requested product when an existing policy already
            // requested it; this step adds it back, or updates its version when it is still in the
            // list.
            var index = nonFullSecurablesList.FindIndex(x => LicenseManager.RequestedSecurableComparer.CheckEquals(reqSecProd, x));
            if (index == -1)
            {
                nonFullSecurablesList.Add(reqSecProd);
                Logger.Debug($"CreateGetPolicyRequest - Adding to requested securables in policy:  id = {reqSecProd.ProductId}, featureString ='{reqSecProd.FeatureString}'");
            }
            else
            {
                var originalVersion = nonFullSecurablesList[index].Version;
                // The stored version is overwritten with the request's version, which is "" when
                // the caller passed no version.
                nonFullSecurablesList[index].Version = reqSecProd.Version;
                Logger.Debug("CreateGetPolicyRequest - Securable already existed in RequestedSecurables. Updating version from " + originalVersion + " to " + reqSecProd.Version + "'");
            }

            if (!projectId.Equals(Guid.Empty))
            {
                var projectReqSecurable = new RequestedSecurable()
                {
                    ProductId = 1805,
                    FeatureString = "",
                    Version = ""
                };

                if (!nonFullSecurablesList.Contains(projectReqSecurable))
                {
                    nonFullSecurablesList.Add(projectReqSecurable);
                }
            }
            return nonFullSecurablesList;
        }

        /// <summary>
        /// Takes the first valid non-project policy that the helper does not report as full, in
        /// database order; no newest-first sorting is applied.
        /// </summary>
        private Policy GetNonFullPolicy(Guid imsId, string accessKeyName = "")
        {
            var validPolicyFiles = GetValidNonProjectPolicies(imsId, accessKeyName);

            return validPolicyFiles.FirstOrDefault(p => !(new PolicyHelper(p)).IsFull());
        }

        /// <summary>
        /// Same choice among valid policies of the given project.
        /// </summary>
        private Policy GetNonFullProjectPolicy(Guid imsId, Guid projectId, string accessKeyName = "")
        {
            var validPolicyFiles = GetValidPoliciesForThisProject(imsId, projectId, accessKeyName);

            return validPolicyFiles.FirstOrDefault(p => !(new PolicyHelper(p)).IsFull());
        }

        /// <summary>
        /// Returns the related products from _relatedProductManager as securables without versions,
        /// plus the requested product itself when the comparer finds it missing. The Boolean
        /// returned by TryGetRelatedProducts is not checked; the out list is used as it comes.
        /// </summary>
        private List<RequestedSecurable> GetRelatedSecurables(int productId, string featureString)
        {
            // Get extra products that we should ask for in this policy.
            List<Product> relatedProducts;
            // featureString is passed unnormalized here, so a null request reaches the
            // related-product lookup as null.
            _relatedProductManager.TryGetRelatedProducts(productId, featureString, out relatedProducts);

            // add all those products
            List<RequestedSecurable> result = new List<RequestedSecurable>();

            foreach (Product prod in relatedProducts)
            {
                result.Add(new RequestedSecurable { ProductId = prod.Id, FeatureString = prod.FeatureString });
            }

            var mightNotContain = new RequestedSecurable { ProductId = productId, FeatureString = featureString };

            if (!result.Contains(mightNotContain, new LicenseManager.RequestedSecurableComparer()))
            {
                result.Add(mightNotContain);
            }
            return result;
        }

        /// <summary>
        /// Starts from the related securables and removes any that a valid policy in scope already
        /// requested, compared with RequestedSecurableComparer. Related (10,""), (11,"") and
        /// (12,"") with a stored policy that requested (11,"") leave (10,"") and (12,""). An empty
        /// result means no extra products need asking for.
        /// </summary>
        public List<RequestedSecurable> GetProductsToFetch(Guid imsId, int productId, string featureString, Guid projectId, string accessKeyName = "")
        {
          
            IEnumerable<Policy> validPolicyFiles;
            if (projectId.Equals(Guid.Empty))
            {
                validPolicyFiles = GetValidNonProjectPolicies(imsId, accessKeyName);
            }
            else
            {
                validPolicyFiles = GetValidPoliciesForThisProject(imsId, projectId, accessKeyName);
            }                  
            
            // Get extra products that we should ask for in this policy.
            List<RequestedSecurable> result = GetRelatedSecurables(productId, featureString);

            // any product which is supported by an existing valid policy is removed from this list
            foreach (var policy in validPolicyFiles)
            {
                // Each valid policy's request list is checked, so a securable requested by any one
                // of them is removed.
                if (policy?.RequestData.RequestedSecurables != null)
                {
                    result.RemoveAll(securable => policy.RequestData.RequestedSecurables.Contains(securable, new LicenseManager.RequestedSecurableComparer()));
                }
            }

            return result;
        }

        /// <summary>
        /// GetAllPolicyFiles returns policies newest first by stored time, filtered to those not
        /// NoLicense for the product when one is given. Deployed mode takes the first of these;
        /// otherwise the first whose request machine name equals this host's, ignoring case. The
        /// licence check for a given product is only logged and does not change the result.
        /// Exceptions, or a null list from GetAllPolicyFiles, give null.
        /// </summary>
        public Policy GetMostRecentPolicy(Product product = null)
        {
            try
            {
                Logger.Trace("GetMostRecentPolicy called");
                var machineName = HostInfo.GetMachineName();

                // get all the policy files
                List<Policy> policyFiles = GetAllPolicyFiles(product);

                // if any exist, we need to return the newest one
                Policy policyToReturn = MachineConfiguration.DeployedSESMode 
                    ? policyFiles?.FirstOrDefault()
                    : policyFiles?.Where(policy => policy.RequestData.MachineName.Equals(machineName, StringComparison.OrdinalIgnoreCase))?.FirstOrDefault();

                if (policyToReturn != null)
                {
                    if (product == null)
                    {
                        Logger.Debug("GetMostRecentPolicy - Found validated policy for null product");
                    }
                    else
                    {
                        var helper = new PolicyHelper(policyToReturn);
                        string success = helper.HasProductLicense(product.Id, product.FeatureString, product.Version.ToString(), false).ToString();
                        Logger.Debug($"GetMostRecentPolicy - Found policy is {success}.");
                    }
                }
                else
                {
                    Logger.Debug($"GetMostRecentPolicy - No policy found");
                }

                return policyToReturn;
            }
            catch (Exception e)
            {
                Logger.Error("GetMostRecentPolicy - Exception occured: " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Decodes every stored row that has token bytes, against its stored certificate, logging
        /// rows that fail. A given product keeps only policies whose HasProductLicense is not
        /// NoLicense. The result is sorted by the row's stored time, newest first; with
        /// OrderByDescending rows with a null time come last. No IsValid check is applied, and any
        /// exception returns null instead of a list.
        /// </summary>
        public List<Policy> GetAllPolicyFiles(Product product = null)
        {
            try
            {
                Logger.Trace("GetAllPolicyFiles called");
                List<Tuple<Policy, DateTime?>> policies = new List<Tuple<Policy, DateTime?>>();
                List<Tuple<byte[], X509Certificate2, DateTime?>> allPolicies = _dbManager.GetAllPolicyFiles();

                foreach (var policyFile in allPolicies.Where(policy => policy.Item1 != null))
                {
                    var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyFile.Item1.ConvertToObject<string>(), policyFile.Item2);
                    if (policyAndCert != null)
                    {
                        Policy policy = policyAndCert.Item1;
                        if (product == null)
                        {
                            policies.Add(new Tuple<Policy, DateTime?>(policy, policyFile.Item3));
                        }
                        else
                        {
                            PolicyHelper helper = new PolicyHelper(policy);
                            // The version is converted with ToString, so a product without a
                            // Version throws and the catch below returns null for the whole call.
                            if (helper.HasProductLicense(product.Id, product.FeatureString, product.Version.ToString(), false) != PolicyHelper.LicenseStatus.NoLicense)
                            {
                                policies.Add(new Tuple<Policy, DateTime?>(policy, policyFile.Item3));
                            }
                        }
                    }
                    else
                    {
                        Logger.Error("GetAllPolicyFiles - GetPolicyFromToken failed");
                    }
                }
                policies = policies?.OrderByDescending(policy => policy.Item2).ToList();
                List<Policy> retVal = new List<Policy>();
                policies.ForEach(policy => retVal.Add(policy.Item1));
                return retVal;
            }
            catch (Exception e)
            {
                Logger.Error("GetAllPolicyFiles - Exception occured: " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Gets the number of days remaining within offline grace period
        /// </summary>
        /// <param name="policy">The cached policy.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="featureString">The feature string.</param>
        /// <param name="imsId">IMS id.</param>
        /// <returns>
        /// number of days till the end of the offline grace period.
        /// </returns>
        public int DaysLeftInOfflineGracePeriod(Policy policy, int productId, string featureString, string version, Guid imsId)
        {
            // MinValue from the database means no offline period has started; any other value is
            // the start time the grace period counts from.
            var offlineStart = _dbManager.GetOfflineGracePeriodStartTime(productId, featureString, version, imsId);
            var policyHelper = new PolicyHelper(policy);

            // if the offline grace period started in the past
            if (DateTime.MinValue != offlineStart)
            {
                // Example: a start 2 days 6 hours ago with a 7-day OfflineDuration leaves 4.75
                // days, which Convert.ToInt32 rounds to 5. It rounds to nearest, with ties to
                // even, so exactly 4.5 gives 4; past the end the negative value is clamped to 0.
                var offlineEnd = offlineStart.Add(TimeSpan.FromDays(policyHelper.OfflineDuration(productId, featureString)));
                var daysLeft = Convert.ToInt32((offlineEnd - DateTime.UtcNow).TotalDays);

                // if 'today' is after the end of offline then 0 
                // else number of days left
                var daysLeftStr = daysLeft < 0 ? 0 : daysLeft;
                Logger.TraceFormat("Days left in offline: {0}", daysLeftStr);
                return daysLeftStr;
            }

            // not processing any days
            // so all offline days are available
            var offlineDuration = policyHelper.OfflineDuration(productId, featureString);
            Logger.TraceFormat("Days left in offline: {0}", offlineDuration);
            return offlineDuration;
        }

        /// <summary>
        /// Gets the status for the locally stored policy for this session.
        /// </summary>
        /// <param name="imsId">The ims id.</param>
        /// <returns></returns>
        public PolicyFileStatus GetPolicyFileStatus(Policy policy, Guid imsId)
        {
            // we have problems so bounce out 
            if (imsId == Guid.Empty && !_machineConfigResolver.ServerModeEnabled && !_machineConfigResolver.DeployedSESMode)  
            {
                // An empty user id is accepted only in server or deployed mode; otherwise the
                // status is NotFound before the policy is even looked at.
                return PolicyFileStatus.NotFound;
            }

            if (policy == null)
            {
                return PolicyFileStatus.NotFound;
            }

            try
            {
                // Order matters: expiry is checked before PolicyHelper validity, so an expired
                // policy reports Expired rather than Invalid.
                var policyExpiration = policy.PolicyExpiresOn;

                // check the expiry 
                if (policyExpiration <= DateTime.UtcNow) 
                {
                    // PolicyExpiresOn is compared to DateTime.UtcNow with no conversion; a policy
                    // expiring exactly now already counts as expired.
                    Logger.Error("The stored policy file for user id '{0}'  has expired on {1}", imsId, policyExpiration);
                    return PolicyFileStatus.Expired;
                }

                var helper = new PolicyHelper(policy);

                if (!helper.IsValid())
                {
                    return PolicyFileStatus.Invalid;
                }

                return PolicyFileStatus.Valid;
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred attempt to interpret the stored policy file - {0}", ex.PrintAllExceptions());
            }

            return PolicyFileStatus.Error;
        }

        /// <summary>
        /// Picks one of four blocking lookups: server mode uses the on-behalf-of variants with the
        /// session's host name, and a non-null, non-empty projectId selects the project variants.
        /// The default null project id gives a plain product lookup.
        /// </summary>
        public Policy SearchForOrRequestPolicy(SessionContext context, Guid? projectId = default)
        {
            if (_machineConfigResolver.ServerModeEnabled)
            {
                if (projectId.HasValue && projectId.Value != Guid.Empty)
                    return GetProjectPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, context.HostName, projectId.Value);

                return GetPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, context.HostName);
            }

            if (projectId.HasValue && projectId.Value != Guid.Empty)
                return GetProjectPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, projectId.Value);

            return GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId);

        }

        /// <summary>
        /// Stores the checked-out policy for the product so that even if we are
        /// disconnected from the network, we may still use the app for the
        /// checkout duration of the license.
        /// </summary>
        /// <param name="policyToken">The policy token.</param>
        /// <param name="tokenCertificate">The token certificate.</param>
        public void StoreCheckedOutPolicy(string policyToken, Product prod, X509Certificate2 tokenCertificate = null)
        {
            if (policyToken == null)
            {
                Logger.Error("StoreCheckedOutPolicy - policyToken is null.");
                return;
            }

            try
            {
                var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, tokenCertificate);
                if (policyAndCert == null || policyAndCert.Item1 == null)
                {
                    Logger.Error($"StoreCheckedOutPolicy - no policy for {nameof(policyToken)} = '{policyToken}'");
                    return;
                }

                var policy = policyAndCert.Item1;

                var isValid = (new PolicyHelper(policy)).IsValid();
                if (!isValid)
                {
                    Logger.Error($"StoreCheckedOutPolicy - policy is invalid for {nameof(policyToken)} = '{policyToken}', Id = {policy.PolicyId}");
                    return;
                }

                var signingCert = policyAndCert.Item2;
                var policyExpiration = policy.PolicyExpiresOn;

                _dbManager.AddOrUpdateCheckout(policy.AppliesToUserId,
                    prod.Id,
                    prod.FeatureString,
                    prod.Version?.GetVersionString() ?? "0.0.0.0",
                    prod.CappedPractitioner,
                    prod.PractitionerLicenseId,
                    policyExpiration.ToUniversalTime(),
                    policyToken.ConvertToByteArray(),
                    signingCert);

                Logger.Info($"StoreCheckedOutPolicy - Stored policy with {nameof(policyToken)} = '{policyToken}', Id = {policy.PolicyId}");
            }
            catch (Exception e)
            {
                Logger.Error("StoreCheckedOutPolicy - Exception storing the checked out policy file: {0}", e.PrintAllExceptions());
                return;
            }
        }

        /// <summary>
        /// Decodes the token and builds one Product per securable, with its name from
        /// LicenseManager. It checks the request machine name against this host (only on a desktop
        /// OS outside AtpMode) and the policy expiry. A failed check appends "{machine}" or
        /// "{expired}" to the name and stops storing. Products that pass are stored as checkouts.
        /// The list is returned either way, so callers read the markers to see what was rejected;
        /// null means the token did not decode, had no securables, or threw.
        /// </summary>
        public async Task<List<Product>> ImportCheckedOutPolicy(string policyToken, X509Certificate2 tokenCertificate)
        {
            if (policyToken == null)
            {
                Logger.Error("ImportCheckedOutPolicy - policyToken is null.");
                return null;
            }

            try
            {
                bool validPolicy = true;

                var policyAndUsedCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, tokenCertificate);
                if (policyAndUsedCert == null)
                {
                    Logger.Error($"ImportCheckedOutPolicy - ignoredPolicyAndCert is null.");
                    return null;
                }

                var policy = policyAndUsedCert.Item1;
                if (policy.SecurableData.Count < 1)
                {
                    Logger.Error("ImportCheckedOutPolicy - no securables found in policy.");
                    return null;
                }

                List<Product> products = new List<Product>();

                foreach(var securable in policy.SecurableData)
                {
                    Product product = new Product();
                    product.Id = securable.ProductId;
                    product.FeatureString = securable.FeatureString;
                    product.Version = new Version(securable.Version);

                    Product added = product;
                    added.Name = await LicenseManager.GetManager().GetProductNameById(securable.ProductId);

                    if (!AppConfigManager.AtpMode && HostInfo.IsDesktopOS() && 
                        !string.Equals(policy.RequestData.MachineName, HostInfo.GetMachineName(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        Logger.Error("Policy machine name not consistent with actual machine name. Cancelling checkout import.");
                        added.Name += "{machine}";
                        // validPolicy is declared outside the loop, so once it turns false no
                        // later product is stored. Both checks read only policy-level fields.
                        validPolicy = false;
                    }

                    if (policy.PolicyExpiresOn < DateTime.UtcNow)
                    {
                        Logger.Error("Policy is expired.");
                        added.Name += "{expired}";
                        validPolicy = false;
                    }

                    products.Add(added);

                    // Each stored product re-decodes the same token inside StoreCheckedOutPolicy.
                    if (validPolicy) 
                        StoreCheckedOutPolicy(policyToken, added, tokenCertificate);
                }

                return products;
            }
            catch (Exception e)
            {
                Logger.Error("Exception importing the checked out policy file -{0}", e.PrintAllExceptions());
                return null;
            }
        }

        /// <summary>
        /// Without searchCheckedOut this is the local lookup, project-scoped when projectId is set.
        /// With it, projectId and accessKeyName are not used. It compares the newest checkout
        /// policy with the stored policy row for the user, product and feature string, and returns
        /// whichever exists. When both exist it returns the checkout only if the policy row was
        /// updated before the checkout's last update. Exceptions give null.
        /// </summary>
        public Policy GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut = false, Guid projectId = default, string accessKeyName = "")
        {
            Logger.Trace($"GetStoredPolicy - imsId = {imsId}, projectId = {projectId.ToString()}, productId = {productId}, featureString = {featureString}, searchCheckedOut = {searchCheckedOut}, accessKeyName = {accessKeyName}");

            if (!searchCheckedOut)
            {
                if (projectId != Guid.Empty)
                    return GetLocalProjectPolicy(productId, featureString, imsId, projectId, accessKeyName);

                return GetLocalPolicy(productId, featureString, imsId, accessKeyName);
            }
                            
            try
            {
                // Try to use a regular policy if it's valid so we can use any project based policies
                Policy usingPolicy = null;
                Policy lastCheckoutPolicy = null;
                
                // Try to find the last checkout for this productId/featurestring
                Logger.Trace("GetStoredPolicy - Getting last checkout");
                lastCheckoutPolicy = _checkoutResolver.GetNewestCheckoutPolicy(productId, featureString);
                
                // This row is decoded against its stored certificate but not passed through
                // PolicyHelper.IsValid.
                var result = _dbManager.GetPolicyFile(imsId, productId, featureString);

                if (result == null)
                {
                    Logger.Info($"GetStoredPolicy - No policy was found with imsId = {imsId}, product Id = {productId}, featureString = '{featureString}'");
                }
                else
                {
                    var policyToken = result.Item1.ConvertToObject<string>();
                    usingPolicy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, result.Item2)?.Item1;
                }

                // If we didn't find any policy info, return null
                if (usingPolicy == null && lastCheckoutPolicy == null)
                {
                    return null;
                }

                // Only found a checked out policy, return it
                if (lastCheckoutPolicy == null)
                {
                    Logger.Info("GetStoredPolicy - No checked out policy, returning regular policy");
                    return usingPolicy;
                }
                
                // Only found a regular policy, return it
                if (usingPolicy == null)
                {
                    Logger.Info("GetStoredPolicy - No regular policy, returning checked out policy");
                    return lastCheckoutPolicy;
                }
                
                // if policy was updated after checkout, return newest policy
                // else return checked out policy
                var lastUpdateCheckout = _checkoutResolver.GetCheckout(productId, featureString)?.LastUpdateTime;
                // Example: a policy row updated at 09:00 and a checkout last updated at 10:00
                // return the checkout. If either time is missing, or the policy row is newer or
                // equal, the regular policy is returned.
                var policyUpdatedTime = _dbManager.GetPolicyFileUpdateTime(usingPolicy.PolicyId);

                if (lastUpdateCheckout != null && policyUpdatedTime != null && policyUpdatedTime.Value < lastUpdateCheckout.Value)
                {
                    Logger.Info("GetStoredPolicy - Returning checked out policy since it's newer");
                    return lastCheckoutPolicy;
                }

                Logger.Info("GetStoredPolicy - Returning regular policy since it's newer");
                return usingPolicy;
            }
            catch (Exception e)
            {
                Logger.Error("Exception retrieving the policy file -{0}", e.PrintAllExceptions());
            }

            return null;
        }

        public Policy GetAnyStoredPolicy(Guid imsId, bool searchCheckout = false)
        {
            // Looks for a valid regular policy first, in database order, and falls back to the
            // first checkout policy only when searchCheckout is set. Null means neither was found.
            Logger.Trace($"GetAnyStoredPolicy - Getting all stored policies with imsId = {imsId}");

            // First look for regular policies
            var validPolicyFiles = GetAllStoredPolicies(imsId);

            // We have a policy - return it
            if (validPolicyFiles != null && validPolicyFiles.Count > 0)
            {
                // The first valid policy in the order GetEveryPolicyFile returns, not the newest.
                var policyToReturn = validPolicyFiles[0];
                Logger.Info($"GetAnyStoredPolicy - Found at least one policy with imsId = {imsId}, using the first one with policy id = {policyToReturn.PolicyId}");
                return policyToReturn;
            }

            Logger.Info($"GetAnyStoredPolicy - No stored policies found with imsId = {imsId}");
            
            // If we're still looking and there are no regular policies, check for checked out policies
            if (searchCheckout)
            {
                Logger.Trace($"GetAnyStoredPolicy - Getting all checkout policies");

                var checkoutPolicies = _checkoutResolver.GetAllCheckoutPolicies();

                // If there are any, return the first one
                if (checkoutPolicies.Count > 0)
                {
                    // Count is already above zero, so this is always the first element.
                    var checkoutPolicy = checkoutPolicies.FirstOrDefault();

                    Logger.Info($"GetAnyStoredPolicy - Found at least one checked out policy, using the first one with policy id = {checkoutPolicy.PolicyId}");

                    return checkoutPolicy;
                }
            }

            // There are no valid stored policies for this user
            Logger.Info($"GetAnyStoredPolicy - No policies found with {nameof(imsId)} = {imsId}");
            return null;
        }

        public List<Policy> GetAllStoredPolicies(Guid imsId)
        {
            // Decodes and validates each of the user's rows; rows that are null, fail to decode or
            // fail IsValid are logged with their token and skipped. A null result from the
            // database is treated as an empty list.
            Logger.Trace($"GetAllStoredPolicies - imsId = {imsId}");
            var allPolicies = new List<Policy>();

            var results = _dbManager.GetEveryPolicyFile(imsId) ?? new List<Tuple<byte[], X509Certificate2, DateTime?>>();
            foreach (var result in results)
            {
                var policyToken = result?.Item1?.ConvertToObject<string>();
                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, result?.Item2)?.Item1;
                var policyHelper = policy == null ? null : new PolicyHelper(policy);

                if (policyHelper != null && policyHelper.IsValid())
                {
                    Logger.Trace($"GetAllStoredPolicies - Adding valid policy with id = {policy.PolicyId}");
                    allPolicies.Add(policy);
                }
                else
                {
                    Logger.Error($"GetAllStoredPolicies - Policy with {nameof(policyToken)} = '{policyToken}' is not valid");
                }
            }

            return allPolicies;
        }

        /// <summary>
        /// Resolve orphaned feature strings to default feature strings.
        /// </summary>
        /// <param name="originalPolicyList">The original policy list.</param>
        /// <param name="policy">The policy.</param>
        private void HandleOrphanedFeatureStrings(List<FeatureStringStatus> originalPolicyList, Policy policy, Guid originalId)
        {
            // Acts only when the snapshot holds entries for the replaced policy id. It lists the
            // product ids whose new entry is a trial while some snapshot entry for that product,
            // across the whole snapshot, was not. Old (20,"pro",not trial) and new
            // (20,"pro",trial) give [20]. Default feature strings for those products are then
            // deleted; any exception is logged and swallowed.
            try
            {
                var originalPolicyListForId = originalPolicyList.Where(x => x.OriginalPolicyId == originalId).ToList();

                if (originalPolicyListForId.Any()) 
                {
                    // The new policy goes through the same snapshot builder, so only its
                    // securables with non-empty feature strings are compared.
                    var newPolicyList = PrepareFeatureStringStatusList(new List<Policy>() { policy });

                    // we only need to check here
                    // as we have already checked newly added products above
                    // no need to recheck for default fs here
                    var renewedProducts = newPolicyList.Where(n => originalPolicyList.Any(o => n.ProductId == o.ProductId && !o.IsTrial && n.IsTrial)).Select(n => n.ProductId).ToList();

                    // clean any products with any feature strings from the trial list
                    _dbManager.DeleteAllDefaultFeatureStringsForProducts(renewedProducts);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"HandleOrphanedFeatureStrings - Exception occurred: {ex.PrintAllExceptions()}");
            }
        }

        private void CheckAnonymizeUsage(Policy policy)
        {
            // Keeps the database flag in line with the latest policy and writes only on a change.
            // A false flag with an anonymizing policy sets it to true; a true flag with a policy
            // that does not anonymize clears it; matching values cause no write.
            var helper = new PolicyHelper(policy);
            bool anonPolicy = helper.AnonymizeUsage();

            bool anonDb = _dbManager.AnonymizeUsage();

            if (!anonDb && anonPolicy)
            {
                Logger.Debug("Anonymize setting found in latest policy, setting flag");
                _dbManager.SetAnonymizeUsage(true);
            }
            else if (anonDb && !anonPolicy)
            {
                Logger.Debug("Anonymize setting abscent from latest policy, removing flag");
                _dbManager.SetAnonymizeUsage(false);
            }
        }

        private void UpdatePolicyLicenseStatus(string policyToken, Guid imsId)
        {
            // We need to update all the pertinent License Status, based on
            // information contained in the policy identity
            Logger.Trace($"UpdatePolicyLicenseStatus - for imsId: {imsId}");

            try
            {
                // The token is decoded with no certificate and a false option, separately from the
                // decoding done when it was stored.
                var policyAndCert = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, null, false);
                Policy decPolicy = policyAndCert?.Item1;

                if (decPolicy == null)
                {
                    Logger.Warn($"UpdatePolicyLicenseStatus - decrpyted policy is null");
                    return;
                }

                if (decPolicy.RequestData?.RequestedSecurables == null)
                {
                    Logger.Warn($"UpdatePolicyLicenseStatus - decrpyted securables is null");
                    return;
                }

                if (decPolicy.ACLs == null)
                {
                    Logger.Warn($"UpdatePolicyLicenseStatus - decrpyted ACLs is null");
                    return;
                }

                // For each requested securable with a recorded last-run version, it reads the last
                // status and the ACLs of the matching securable and applies the transitions below.
                // Statuses are written as raw numbers.
                foreach (RequestedSecurable product in decPolicy.RequestData.RequestedSecurables)
                {
                    if (product != null)
                    {
                        LicenseStatus prodStatus;
                        // A product never run by this user has no version, so it is skipped and
                        // its status stays as it was.
                        string versionString = _dbManager.GetLastVersionRun(product.ProductId, product.FeatureString, imsId)?.Version.ToString();
                        if (versionString == null)
                        {
                            Logger.Warn($"UpdatePolicyLicenseStatus - no last version run found for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                            continue;
                        }
                        else
                        {
                            prodStatus = LicenseManager.GetManager().GetLastLicenseStatus(product.ProductId, product.FeatureString, versionString, imsId);
                        }

                        // Securables are matched on product id only, so when a policy lists one
                        // product with several feature strings, the first securable's ACLs are
                        // used for all of them.
                        var securableId = decPolicy.SecurableData.FirstOrDefault(data => data.ProductId.Equals(product.ProductId))?.SecurableId;
                        foreach(ACL acl in decPolicy.ACLs.Where(a => (a.SecurableId == securableId)))
                        {
                            var polOp = acl.AccessKind;

                            switch (prodStatus)
                            {
                                case LicenseStatus.Error:
                                case LicenseStatus.Offline:
                                case LicenseStatus.Expired:
                                case LicenseStatus.AccessDenied:
                                    // if prev status was error, offline, expired or access denied
                                    // update to Ok when the current policy grants usage
                                    if (polOp == AccessKind.Allowed)
                                    {
                                        // Any of the four listed previous statuses moves to 101
                                        // only under an Allowed ACL; other ACL kinds leave it
                                        // unchanged.
                                        Logger.Info($"UpdatePolicyLicenseStatus - updating status to Ok for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                                        _dbManager.SetProductStatus(product.ProductId, product.FeatureString, versionString, 101, imsId); // 101 is LicenseStatus.Ok
                                    }
                                    break;
                                case LicenseStatus.DisabledByPolicy:
                                    // if prev status was disabled by policy
                                    // update to Ok unless offline
                                    if (_dbManager.GetOfflineGracePeriodStartTime(product.ProductId, product.FeatureString, versionString, imsId) == DateTime.MinValue)
                                    {
                                        // MinValue means no offline grace period is recorded, so
                                        // this transition ignores the ACL kind entirely.
                                        Logger.Info($"UpdatePolicyLicenseStatus - updating status to Ok for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                                        _dbManager.SetProductStatus(product.ProductId, product.FeatureString, versionString, 101, imsId); // 101 is LicenseStatus.Ok
                                    }
                                    break;
                                case LicenseStatus.Trial:
                                    var policyHelper = new PolicyHelper(decPolicy);

                                    string grant = policyHelper.GetUsageType(product.ProductId, product.FeatureString);

                                    // in grace period
                                    if (polOp == AccessKind.TrialExpired)
                                    {
                                        // continue moves on to the next ACL of this securable, not
                                        // to the next product, so the Production check below is
                                        // skipped for this ACL.
                                        Logger.Info($"UpdatePolicyLicenseStatus - updating status to Expired for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                                        _dbManager.SetProductStatus(product.ProductId, product.FeatureString, versionString, 105, imsId);
                                        continue;
                                    }

                                    // wait for products to transfer from trial to standard with new policy
                                    if (string.Equals(grant, UsageType.Production.ToString()))
                                    {
                                        // UsageType.Production.ToString() gives the member name,
                                        // compared ordinally and case-sensitively with the
                                        // policy's usage type.
                                        Logger.Info($"UpdatePolicyLicenseStatus - updating status to Ok for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                                        _dbManager.SetProductStatus(product.ProductId, product.FeatureString, versionString, 101, imsId); // LicenseStatus.Ok
                                    }

                                    break;
                                case LicenseStatus.Ok:
                                    switch (polOp)
                                    {
                                        case AccessKind.Denied:
                                            Logger.Info($"UpdatePolicyLicenseStatus - updating status to AccessDenied for product: {product.ProductId} '{product.FeatureString}' and imsId {imsId}");
                                            // Only a product whose last status was Ok moves to 106
                                            // on a Denied ACL; a product in any other status keeps
                                            // it.
                                            _dbManager.SetProductStatus(product.ProductId, product.FeatureString, versionString, 106, imsId); // 106 is LicenseStatus.AccessDenied
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole update, so products after the failing one keep their
                // old status.
                Logger.Error("UpdatePolicyLicenseStatus(): Error updating policy's License Status - {0}", ex.PrintAllExceptions());
            }
        }
    }
}
