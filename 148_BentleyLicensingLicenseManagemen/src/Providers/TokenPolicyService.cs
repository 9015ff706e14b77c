/*
 * Obtains policy tokens from an entitlement gateway client, either for the current user or on
 * behalf of another user id, optionally scoped to a project. Each fetch method takes one of two
 * paths: a non-empty access key name hands the whole request to a fresh AccessKeyPolicyService;
 * otherwise the method builds a request with the securables, the local clock, the thread culture,
 * a machine name and the entitlement relying-party value from the provider, then sends it to the
 * gateway client. Every fetch method catches all exceptions, logs them and returns null. Policy
 * refresh is a thin pass-through with no error handling.
 */
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Bentley.Cloud.ThickClient.Util.LinqExtensions;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// TokenPolicyService provides methods to obtain a policy file.
    /// </summary>
    public class TokenPolicyService : IPolicyService
    {
        private static readonly ILog Logger = LogManager.GetLogger<PolicyProvider>();
        /// <summary>
        /// Shared by the direct calls here and passed into each AccessKeyPolicyService built for
        /// the access-key path.
        /// </summary>
        private readonly Bentley.Entitlement.Gateway.Client.IGatewayClient _entitlementClient;
        /// <summary>
        /// Supplies the AppliesTo value on every request and is also forwarded to the access-key
        /// path.
        /// </summary>
        private readonly IBuddiProvider _buddiProvider;

        /// <summary>
        /// Neither dependency is checked for null, so a missing one only shows up as an exception
        /// inside a fetch method, which then returns null.
        /// </summary>
        public TokenPolicyService(Bentley.Entitlement.Gateway.Client.IGatewayClient entitlementClient, IBuddiProvider buddiProvider)
        {
            _entitlementClient = entitlementClient;
            _buddiProvider = buddiProvider;
        }


        /// <summary>
        /// Unlike the fetch methods, this has no try/catch, so a failure in the gateway call
        /// reaches the caller as an exception rather than as null.
        /// </summary>
        public async Task<List<RefreshPolicyResponseData>> RefreshPolicies(List<RefreshPolicyRequestData> refreshPolicyList)
        {
            Logger.Info("GetRefreshPolicy called in TokenPolicyService");
            return await _entitlementClient.GetRefreshPolicyAsync(refreshPolicyList);
        }

        public async Task<string> FetchPolicyToken(List<RequestedSecurable> securables, string accessKeyName)
        {
            // The try also wraps the access-key path, so an exception from the delegated service
            // becomes a logged null here too.
            try
            {
                // One-time use access key flow, execute using my normal calls
                if (!string.IsNullOrEmpty(accessKeyName))
                {
                    // The manager is looked up on every call, and a new AccessKeyPolicyService is
                    // built each time rather than cached.
                    var localManager = LicenseManager.GetManager();
                    AccessKeyPolicyService accessKeyPolicyService = new AccessKeyPolicyService(localManager.GetAccessKeyProvider(), _entitlementClient, _buddiProvider);

                    // A null or empty access key name skips this branch, so both select the normal
                    // service flow.
                    return await accessKeyPolicyService.FetchPolicyToken(securables, accessKeyName);
                }

                //obtain a news policy file from service
                Logger.Debug("FetchPolicyToken - Attempting to get policy file from service");

                // The culture is read from the current thread before the first await, so it
                // reflects the caller's thread; for example an en-US culture yields the string
                // "en-US". ClientDateTime is local time, not UTC.
                RequestData requestData = new RequestData
                {
                    RequestedSecurables = securables,
                    ClientDateTime = DateTime.Now,
                    Locale = Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP()
                };

                // Whatever string the gateway returns is passed back unchanged as the policy
                // token.
                string url = await _entitlementClient.GetPolicyTokenAsync(requestData).ConfigureAwait(false);

                Logger.Debug("FetchPolicyToken - Returning policyToken retrieved from service");
                return url;

            }
            catch (Exception e)
            {
                // The full exception chain is logged, and the next line logs the inner exception
                // chain on its own, or an empty line when there is none.
                Logger.Error($"FetchPolicyToken - Error occurred trying to obtain a policy file from service with exception: {e.PrintAllExceptions()}");
                Logger.Error(e.InnerException?.PrintAllExceptions() ?? string.Empty);
                // Callers must treat null as failure; no exception leaves this method.
                return null;
            }
        }

        /// <summary>
        /// Same flow as FetchPolicyToken, with the project id added to the request and forwarded on
        /// the access-key path.
        /// </summary>
        public async Task<string> FetchProjectPolicyToken(List<RequestedSecurable> securables, Guid projectId, string accessKeyName)
        {
            try
            {
                // One-time use access key flow, execute using my normal calls
                if (!string.IsNullOrEmpty(accessKeyName))
                {
                    var localManager = LicenseManager.GetManager();
                    AccessKeyPolicyService accessKeyPolicyService = new AccessKeyPolicyService(localManager.GetAccessKeyProvider(), _entitlementClient, _buddiProvider);

                    // The project id is passed through unchanged; Guid.Empty is not treated
                    // specially here.
                    return await accessKeyPolicyService.FetchProjectPolicyToken(securables, projectId, accessKeyName);
                }

                //obtain a new policy file from service
                Logger.Debug("FetchProjectPolicyToken - Attempting to get policy file from service");

                // Identical to the non-project request except for ProjectId.
                RequestData requestData = new RequestData
                {
                    RequestedSecurables = securables,
                    ClientDateTime = DateTime.Now,
                    Locale = Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP(),
                    ProjectId = projectId
                };

                var url = await _entitlementClient.GetPolicyTokenAsync(requestData).ConfigureAwait(false);

                Logger.Debug("FetchProjectPolicyToken - Returning policyToken retrieved from service");
                return url;

            }
            catch (Exception e)
            {
                Logger.Error($"FetchProjectPolicyToken - Error occurred trying to obtain a policy file from service with exception: {e.PrintAllExceptions()}");
                // Only the outer exception chain is logged here, with no separate inner-exception
                // line.
                return null;
            }
        }

        /// <summary>
        /// Requests a project-scoped token for the user given by onBehalfId, optionally reporting a
        /// caller-supplied host name instead of this machine's name.
        /// </summary>
        public async Task<string> FetchProjectPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string hostName, Guid projectId, string accessKeyName)
        {
            try
            {
                // As in the other fetch methods, a non-empty access key name hands every argument
                // to the access-key service, including hostName and projectId.
                if (!string.IsNullOrEmpty(accessKeyName))
                {
                    var localManager = LicenseManager.GetManager();
                    AccessKeyPolicyService accessKeyPolicyService = new AccessKeyPolicyService(localManager.GetAccessKeyProvider(), _entitlementClient, _buddiProvider);

                    return await accessKeyPolicyService.FetchProjectPolicyTokenOnBehalfOf(securables, onBehalfId, hostName, projectId, accessKeyName);
                }

                //obtain a new policy file from service
                Logger.Debug("FetchProjectPolicyTokenOnBehalfOf - Attempting to get policy file from service");

                // MachineName falls back to the local machine name when hostName is null or empty;
                // for example hostName "" sends the local name, while "build-01" is sent as given.
                OnBehalfOfRequestData requestData = new OnBehalfOfRequestData
                {
                    RequestedSecurables = securables,
                    UserId = onBehalfId,
                    ClientDateTime = DateTime.Now,
                    Locale = Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = string.IsNullOrEmpty(hostName) ? HostInfo.GetMachineName() : hostName,
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP(),
                    ProjectId = projectId
                };

                // On-behalf-of requests go through a separate gateway method from the current-user
                // requests.
                var url = await _entitlementClient.GetOnBehalfOfPolicyTokenAsync(requestData).ConfigureAwait(false);
                Logger.Debug("FetchProjectPolicyTokenOnBehalfOf - Returning policyToken retrieved from service");
                return url;

            }
            catch (Exception e)
            {
                Logger.Error($"FetchProjectPolicyTokenOnBehalfOf - Error occurred trying to obtain a policy file from service with exception: {e.PrintAllExceptions()}");
                return null;
            }
        }

        /// <summary>
        /// Same as FetchProjectPolicyTokenOnBehalfOf but without a project id on either path.
        /// </summary>
        public async Task<string> FetchPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string hostName, string accessKeyName)
        {
            try
            {
                if (!string.IsNullOrEmpty(accessKeyName))
                {
                    var localManager = LicenseManager.GetManager();
                    AccessKeyPolicyService accessKeyPolicyService = new AccessKeyPolicyService(localManager.GetAccessKeyProvider(), _entitlementClient, _buddiProvider);

                    return await accessKeyPolicyService.FetchPolicyTokenOnBehalfOf(securables, onBehalfId, hostName, accessKeyName);
                }

                //obtain a news policy file from service
                Logger.Debug("FetchPolicyTokenOnBehalfOf - Attempting to get policy file from service");

                // No ProjectId is set, so the request carries that property's default value.
                OnBehalfOfRequestData requestData = new OnBehalfOfRequestData
                {
                    RequestedSecurables = securables,
                    UserId = onBehalfId,
                    ClientDateTime = DateTime.Now,
                    Locale = Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = string.IsNullOrEmpty(hostName) ? HostInfo.GetMachineName() : hostName,
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP()
                };
                var url = await _entitlementClient.GetOnBehalfOfPolicyTokenAsync(requestData).ConfigureAwait(false);
                Logger.Debug("FetchPolicyTokenOnBehalfOf - Returning policyToken retrieved from service");
                return url;

            }
            catch (Exception e)
            {
                Logger.Error($"FetchPolicyTokenOnBehalfOf - Error occurred trying to obtain a policy file from service with exception: {e.PrintAllExceptions()}");
                // Failures here also resolve to null after logging, matching the other fetch
                // methods.
                return null;
            }
        }
    }
}
