/*
 * Obtains entitlement policy tokens from the gateway client using an access key. RefreshPolicies
 * splits a batch of refresh requests by whether AccessKey is empty and sends each group through a
 * different gateway call. The four Fetch methods are thin wrappers that all funnel into
 * InternalFetchPolicyToken. That method resolves the access key, validates it, picks a machine
 * identity and builds either a plain or an on-behalf-of request. Failures on that path are logged
 * and reach callers as a null token rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class AccessKeyPolicyService : IPolicyService
    {
        private static readonly ILog Logger = LogManager.GetLogger<AccessKeyPolicyService>();

        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly Bentley.Entitlement.Gateway.Client.IGatewayClient _entitlementClient;
        private readonly IBuddiProvider _buddiProvider;

        public AccessKeyPolicyService(IAccessKeyProvider accessKeyProvider,
            Bentley.Entitlement.Gateway.Client.IGatewayClient entitlementClient,
            IBuddiProvider buddiProvider)
        {
            _accessKeyProvider = accessKeyProvider;
            _entitlementClient = entitlementClient;
            _buddiProvider = buddiProvider;
        }

        /// <summary>
        /// Get one or more policy tokens with a refresh policy. If AccessKey is empty a cached anonymous access key is used, otherwise requires a valid access key.
        /// </summary>
        public async Task<List<RefreshPolicyResponseData>> RefreshPolicies(List<RefreshPolicyRequestData> refreshPolicyList)
        {
            Logger.Info("GetRefreshPolicy called in AccessKeyPolicyService");
            var result = new List<RefreshPolicyResponseData>();
            var anonymousRequests = new List<RefreshPolicyRequestData>();
            var nonAnonRequests = new List<RefreshPolicyRequestData>();

            // The two FindAll predicates are complements, so each request lands in exactly one
            // list. This code is outside any try block, so a null refreshPolicyList or an entry
            // with null requestData throws to the caller.
            anonymousRequests.AddRange(refreshPolicyList.FindAll(x => !string.IsNullOrEmpty(x.requestData.AccessKey)));
            nonAnonRequests.AddRange(refreshPolicyList.FindAll(x => string.IsNullOrEmpty(x.requestData.AccessKey)));

            // A group with no requests skips its gateway call, and an empty input returns an empty
            // list without any calls. Results are appended in call order, so responses for
            // requests with an empty AccessKey come first rather than in input order.
            if (nonAnonRequests.Count > 0)
            {
                Logger.Debug($"AccessKeyPolicyService - GetRefreshPolicy - nonAnon requests: {nonAnonRequests.Count}");
                var entitlementResult = await _entitlementClient.GetRefreshPolicyAsync(nonAnonRequests);
                result.AddRange(entitlementResult);
            }

            if (anonymousRequests.Count > 0)
            {
                Logger.Debug($"AccessKeyPolicyService - GetRefreshPolicy - anon requests: {anonymousRequests.Count}");
                var entitlementResult = await _entitlementClient.GetAnonymousRefreshPolicyAsync(anonymousRequests);
                result.AddRange(entitlementResult);
            }

            return result;
        }

        public Task<string> FetchProjectPolicyToken(List<RequestedSecurable> securables, Guid projectId, string accessKeyName)
        {
            Logger.Info("FetchProjectPolicyToken called");
            return InternalFetchPolicyToken(securables, projectId: projectId, accessKeyName: accessKeyName);
        }

        /// <summary>
        /// notUsed is ignored; the other arguments are forwarded positionally to
        /// InternalFetchPolicyToken.
        /// </summary>
        public Task<string> FetchProjectPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string notUsed, Guid projectId, string accessKeyName)
        {
            Logger.Trace("FetchProjectPolicyTokenOnBehalfOf called");
            return InternalFetchPolicyToken(securables, onBehalfId, projectId, accessKeyName);
        }

        public Task<string> FetchPolicyToken(List<RequestedSecurable> securables, string accessKeyName)
        {
            Logger.Trace("FetchPolicyToken called");
            return InternalFetchPolicyToken(securables, accessKeyName: accessKeyName);
        }

        /// <summary>
        /// The defaults let callers omit the key name. An empty accessKeyName selects the default
        /// access key in InternalFetchPolicyToken.
        /// </summary>
        public Task<string> FetchPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string notUsed = null, string accessKeyName = "")
        {
            Logger.Trace("FetchPolicyTokenOnBehalfOf called");
            return InternalFetchPolicyToken(securables, onBehalfOf: onBehalfId, accessKeyName: accessKeyName);
        }

        /// <summary>
        /// The defaulted Guid parameters equal Guid.Empty, which means "not supplied". An empty
        /// onBehalfOf selects the plain request, and an empty projectId becomes a null ProjectId.
        /// Returns the gateway's token string, or null when the key is invalid or anything throws.
        /// </summary>
        private async Task<string> InternalFetchPolicyToken(List<RequestedSecurable> securables, Guid onBehalfOf = new Guid(),
            Guid projectId = new Guid(), string accessKeyName = "")
        {
            try
            {
                Logger.Debug($"InternalFetchPolicyToken - onBehalfOfId = '{onBehalfOf}', " +
                             $"projectId ='{projectId}', accessKeyName = '{accessKeyName}'");
                
                // A null or empty name uses GetAccessKey; any other name looks up that named key.
                var accessKey = string.IsNullOrEmpty(accessKeyName) ? 
                    _accessKeyProvider.GetAccessKey(true) : _accessKeyProvider.GetNamedAccessKey(accessKeyName, false);

                Logger.Debug($"InternalFetchPolicyToken - onBehalfOf = '{onBehalfOf}'");

                long ultimateId;
                // The Try method's return value is ignored. Only the out value is used, both for
                // key validation and to choose the machine identity below.
                _accessKeyProvider.TryGetAccessKeyUltimateId(accessKey, out ultimateId);

                // check for valid access key
                var validAccessKey = await _accessKeyProvider.IsAccessKeyValidAsync(accessKey, ultimateId);
                // An invalid key ends the fetch with null before any token request is built.
                if (!validAccessKey)
                {
                    Logger.Warn("InternalFetchPolicyToken - access key not valid, can't get policy token");
                    return null;
                }

                var machineName = "";
                var machineSID = "";

                // A non-zero ultimateId replaces both machine name and SID; for example,
                // ultimateId 1234 sends MachineName and MachineSID both as "1234". Zero falls back
                // to the host's real name and SID.
                if (ultimateId != 0)
                {
                    Logger.Debug($"InternalFetchPolicyToken - have an ultimateId={ultimateId} " +
                                 "set, using it as machineName and SID in policy request");
                    machineName = ultimateId.ToString();
                    machineSID = ultimateId.ToString();
                }
                else
                {
                    // we've got the real one
                    machineName = HostInfo.GetRealMachineName();
                    machineSID = HostInfo.GetRealMachineSID();
                    Logger.Debug("InternalFetchPolicyToken - using machine name=" + machineName + ", " + machineSID);
                }

                // Guid.Empty is mapped to null so the request carries no project.
                Guid? pId = projectId == Guid.Empty ? null : new Guid?(projectId);

                // make appropriate call -- with or without onBehalfOf
                if (onBehalfOf == Guid.Empty)
                {
                    // ClientDateTime uses local time, not UTC, and Locale comes from the current
                    // thread's culture.
                    var request = new AccessKeyRequestData
                    {
                        AccessKey = accessKey,
                        AppliesTo = _buddiProvider.GetEntitlementServiceRP(),
                        ClientDateTime = DateTime.Now,
                        Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                        MachineName = machineName,
                        RequestedSecurables = securables,
                        MachineSID = machineSID,
                        ProjectId = pId,
                        AccessKeyName = accessKeyName
                    };

                    var policyToken = await _entitlementClient.GetPolicyTokenWithAccessKeyAsync(request);
                    return policyToken;
                }

                // Carries the same fields as the plain request plus UserId, which holds the
                // onBehalfOf user.
                var onBehalfRequest = new AccessKeyOnBehalfOfRequestData
                {
                    AccessKey = accessKey,
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP(),
                    ClientDateTime = DateTime.Now,
                    Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = machineName,
                    RequestedSecurables = securables,
                    MachineSID = machineSID,
                    UserId = onBehalfOf,
                    ProjectId = pId,
                    AccessKeyName = accessKeyName
                };

                var onBehalfPolicyToken = await _entitlementClient.GetOnBehalfOfPolicyTokenWithAccessKeyAsync(onBehalfRequest);
                return onBehalfPolicyToken;
            }
            catch (Exception e)
            {
                // Every exception, from the key provider or the gateway, becomes null, so callers
                // must treat null as failure.
                Logger.Error($"InternalFetchPolicyToken - exception thrown, returning null: {e.PrintAllExceptions()}");
                return null;
            }
        }
    }
}
