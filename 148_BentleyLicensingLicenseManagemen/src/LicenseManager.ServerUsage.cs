/*
 * Records license usage for users of a server deployment, and exposes a set of host, database,
 * access-key and UI helpers for the license manager. The three public logging entry points each
 * build a posting delegate and pass it to the shared LogServerUsageForUser implementation. The
 * first two post with an access key, differing only in a flag. The token entry point posts with an
 * OIDC or SAML token. The implementation tries several outcomes in turn: a cloud-token shortcut,
 * an already running usage, a checkout, a CFS database-only record, or a policy fetch followed by
 * posting to ULAS, a database usage record and a policy heartbeat. Most of the remaining members
 * forward to the database manager, access-key provider, UI manager or HostInfo. The rest match
 * versions, classify statuses, write every message to two loggers and clear the policy heartbeat
 * map on disposal.
 */
using Bentley.Cloud.ThickClient;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceUI;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;
using Common.Logging;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ULAS = Bentley.UsageLogging;
using Version = Bentley.Cloud.ThickClient.Version;

namespace Bentley.Licensing.LicenseManagement
{
    public partial class LicenseManager : IDisposable
    {
        /// <summary>
        /// EX: For server, uses a lookup SID, and an access key
        /// </summary>
        public async Task<Guid> LogServerUsageForUser(int productId, string version, string features, Guid imsId, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, string accessKeyName = "", Guid projectId = default(Guid), string username = "", string clientMachineName = "")
        {
            // DoubleLog sends the message to both the Common.Logging and Serilog loggers, so trace
            // calls like this appear in both outputs.
            DoubleLog(LogLevel.Trace, "LogServerUsageForUser called");

            // Posting delegate for the plain access-key path; it differs from the alias entry
            // point's delegate only in passing false rather than true as the last argument of
            // PostClientLogAsync.
            async Task<AccessKeyLogPostingResponse> LogPostFunc(UsageLogEntry usage, string accessKey, string lookupSid)
            {
                return await _ulasClient.PostClientLogAsync(usage, accessKey, lookupSid, false).ConfigureAwait(false);
            };

            // The caller's imsId is forwarded, so a non-empty value is placed on the posted usage;
            // passing Guid.Empty makes the implementation fall back to the access key's identity
            // instead.
            Guid usageId = await LogServerUsageForUser(productId, version, features, username, clientMachineName, clientAttributes, LogPostFunc, accessKeyName, projectId, imsId);

            return usageId;
        }

        /// <summary>
        /// EX: For OIDC server, uses the user's Windows alias, and an access key
        /// </summary>
        public async Task<Guid> LogServerUsageForUserWithAlias(int productId, string version, string features, string username, string clientMachineName, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, string accessKeyName = "", Guid projectId = default(Guid))
        {
            DoubleLog(LogLevel.Trace, "LogServerUsageForUserWithAlias called");

            // Same posting call as the plain entry point, but with the last argument set to true.
            async Task<AccessKeyLogPostingResponse> LogPostFunc(UsageLogEntry usage, string accessKey, string lookupSid)
            {
                return await _ulasClient.PostClientLogAsync(usage, accessKey, lookupSid, true).ConfigureAwait(false);
            };

            // No imsId is passed, so it defaults to Guid.Empty; the implementation then resolves
            // the identity from the access key and sends Guid.Empty as ImsUserId on the usage.
            Guid usageId = await LogServerUsageForUser(productId, version, features, username, clientMachineName, clientAttributes, LogPostFunc, accessKeyName, projectId);

            return usageId;
        }

        /// <summary>
        /// EX: For SES Deployed server, logs usage for a user by using a token
        /// </summary>
        public async Task<Guid> LogServerUsageForUserWithToken(TokenType tokenType, int productId, string version, string features, string token, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, Guid imsId, string username, string clientMachineName, string accessKeyName = "", Guid projectId = default(Guid))
        {
            DoubleLog(LogLevel.Trace, "LogServerUsageForUserWithToken called");
            // The delegate is chosen by token type and captures the token in its closure, so the
            // shared implementation never sees the token itself.
            Func<UsageLogEntry, string, string, Task<AccessKeyLogPostingResponse>> LogPostFunc;
            if (tokenType == TokenType.OIDC)
            {
                LogPostFunc = async (usage, accessKey, lookupSid) =>
                {
                    return await _postingServiceExtras.OIDCPostClientLogAsync(token, usage, accessKey, lookupSid).ConfigureAwait(false);
                };
            }
            else if (tokenType == TokenType.SAML)
            {
                LogPostFunc = async (usage, accessKey, lookupSid) =>
                {
                    return await _postingServiceExtras.SAMLPostClientLogAsync(token, usage, accessKey, lookupSid).ConfigureAwait(false);
                };
            }
            else
            {
                // Any TokenType other than OIDC or SAML fails here, before any database lookup,
                // policy fetch or posting has happened.
                DoubleLog(LogLevel.Error, $"LogServerUsageForUserWithToken - Unknown token type detected. New token formats must be directly implemented");
                throw new NotImplementedException();
            }

            Guid usageId = await LogServerUsageForUser(productId, version, features, username, clientMachineName, clientAttributes, LogPostFunc, accessKeyName, projectId, imsId);

            return usageId;
        }

        /// <summary>
        /// Actual implementation to handle a log for a server user
        /// </summary>
        public async Task<Guid> LogServerUsageForUser(int productId, string version, string features, string username, string clientMachineName, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, Func<UsageLogEntry, string, string, Task<AccessKeyLogPostingResponse>> logPostingFunc, string accessKeyName = "", Guid projectId = default(Guid), Guid imsId = default(Guid))
        {
            // When the cloud token handler reports a valid token for this product and feature
            // string, the method returns at once, with no database lookup and no posting.
            if (_cloudTokenHandler.ValidCloudToken(productId, features))
            {
                // If the above condition is true it means that the request for LogServerUsageForUser
                // has already been logged to ULAS so simply return a fake usage for continued use of the application
                return _cloudTokenHandler.GenerateFakeUsageId();
            }

            // Normalizing null to empty keeps the running-usage lookup, the checkout test and the
            // case-insensitive feature matching below working on the same value.
            if (features == null)
            {
                features = string.Empty;
            }

            // The lookup key combines product, version, features, user and machine SIDs derived
            // from the names, the client product type, project id and key name. Repeated calls
            // with identical arguments therefore get back the same id while that usage is still
            // running.
            Guid? runningUsageId = _dbManager.GetRunningUsageId(productId, version, features, GetUserSID(username), imsId, clientMachineName, GetMachineSID(clientMachineName), Guid.Empty, Convert.ToInt32(ProductType.Client), projectId.ToString(), accessKeyName);
            if (runningUsageId.HasValue)
            {
                DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - existing usage '{runningUsageId}' found, returning.");
                return runningUsageId.Value;
            }

            // When a checkout already covers this product and feature string, no policy is fetched
            // and nothing is posted; only a local record with a throwaway id is written.
            bool hasCheckout = HasCheckout(productId, features);

            if (hasCheckout)
            {
                //return a temp guid for tool calls so we can skip usage logging later
                Guid tempToolGuid = Guid.NewGuid();

                // The project id string starts as the empty Guid's text and is replaced by the
                // supplied project id when one is given; it is stored as EntitlementProjectId.
                Guid empty = Guid.Empty;
                string projectIdString = empty.ToString();
                if (projectId != empty)
                {
                    projectIdString = projectId.ToString();
                }

                // The checkout record carries CheckedOut status and the ResolveCheckout report
                // path, which set it apart from the posted-usage record built later with Ok status
                // and NotAlreadyOpen.
                UsageRecord usageData = new UsageRecord
                {
                    UsageId = tempToolGuid,
                    ProductId = productId,
                    FeatureString = features ?? string.Empty,
                    Version = version,
                    ClientAttributes = clientAttributes,
                    ProcessId = Process.GetCurrentProcess().Id,
                    ProjectId = projectId,
                    SessionId = Guid.NewGuid(),
                    ImsId = imsId,
                    UserName = username,
                    UserSID = HostInfo.GetUserSID(username),
                    MachineName = clientMachineName,
                    MachineSID = HostInfo.GetMachineSID(clientMachineName),
                    ProductType = ProductType.Client,
                    LogVersion = GetSchemaVersion(),
                    LastLicenseStatus = LicenseStatus.CheckedOut,
                    StartTime = DateTime.UtcNow,
                    EntitlementProjectId = projectIdString,
                    UsageType = UsageType.Production.ToString(),
                    UseNamedAccessKey = accessKeyName,
                    ReportPathType = ReportPathType.ResolveCheckout
                };
                // The record's lifetime is LicenseDurationClient minutes from now; for example, a
                // value of 30 with a start of 10:00 UTC gives an end of 10:30 UTC.
                usageData.EndTime = usageData.StartTime.Add(TimeSpan.FromMinutes(LicenseDurationClient));

                // A failure to write the record is only logged as a warning; the temporary id is
                // still returned, so the caller proceeds as if the record had been written.
                try
                {
                    DoubleLog(LogLevel.Debug, $"StartLicense about to record usage, client attributes: [{GetClientAttributesForLogging(usageData.ClientAttributes)}]");

                    // no policy or security header
                    _usageHandler.PopulateInitialPolicyInfo(usageData, null);
                    // PopulateInitialPolicyInfo is given a null policy here, because no policy was
                    // fetched on the checkout path, before the record is stored with its
                    // CheckedOut status.
                    GetManager().RecordUsage(usageData, usageData.LastLicenseStatus);
                }
                catch (Exception e)
                {
                    DoubleLog(LogLevel.Warn, $"Error logging to usage record to DB - {e.PrintAllExceptions()}");
                }

                DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - Checked out UsageId Returning {tempToolGuid}");
                return tempToolGuid;
            }

            //do proper server user usage logging
            bool useImsIdOnUsage = true;
            // With no imsId supplied, the identity comes from the named access key or, without a
            // name, from the server user id. That identity drives the policy request and the
            // heartbeat, but useImsIdOnUsage stays false, so it is never written onto the usage.
            if (imsId.Equals(System.Guid.Empty))
            {
                useImsIdOnUsage = false;
                DoubleLog(LogLevel.Trace, "LogServerUsageForUser - No ImsId was supplied, alias logic will be used and usage will not contain an ImsId.");
                if (!string.IsNullOrEmpty(accessKeyName))
                {
                    imsId = _accessKeyProvider.GetNamedAccessKeyIMS(accessKeyName);
                }
                else
                {
                    imsId = _accessKeyProvider.ServerUserId;
                }
            }
            // The outer catch covers the policy fetch, its interpretation and the CFS branch; any
            // exception there yields Guid.Empty, which callers receive as the failure result.
            try
            {
                Policy newPolicy;
                // With a project id, the project-scoped policy is requested. In both requests the
                // machine name passed is this host's name, not the client machine name.
                if (projectId == Guid.Empty)
                {
                    // Constructing the Version from the version string can throw on malformed
                    // input; that is caught by the outer handler and returns Guid.Empty.
                    newPolicy = await _policyProvider.GetPolicyOnBehalfOfAsync(productId, features ?? "", new Version(version), imsId, HostInfo.GetMachineName(), accessKeyName).ConfigureAwait(false);
                }
                else
                {
                    newPolicy = await _policyProvider.GetProjectPolicyOnBehalfOfAsync(productId, features ?? "", new Version(version), imsId, HostInfo.GetMachineName(), projectId, accessKeyName).ConfigureAwait(false);
                }
                var policyHelper = _policyHelperFactory.InterpretPolicy(newPolicy);
                DoubleLog(LogLevel.Trace, "LogServerUsageForUser - policy received");

                // While CFS is active, the usage is only written to the database under a fresh id.
                // Access-key lookup, posting, the local usage record and the heartbeat are all
                // skipped.
                if (_CFSProvider.IsCFSActive())
                {
                    DoubleLog(LogLevel.Trace, "LogServerUsageForUser - CFS is on -- DB usage only");
                    Guid cfsUsageId = Guid.NewGuid();
                    LogCFSUsageToDB(productId, version, features, imsId, clientAttributes, accessKeyName, projectId, username, clientMachineName, newPolicy, cfsUsageId);
                    return cfsUsageId;
                }

                try
                {
                    // An existing live usage for this product, features, identity and client
                    // machine decides whether the posted entry reuses that session's id and fields
                    // or starts a new correlation id.
                    Database.UsageInfo currentUsage = _dbManager.GetLiveActiveUsage(productId, features, imsId, HostInfo.GetMachineSID(clientMachineName));
                    DoubleLog(LogLevel.Debug, $"LogServerUsageForUser - usage for specified productId, features, and user was {(currentUsage == null ? "not found" : "found")}");

                    // Takes the first securable entry whose product id matches and whose feature
                    // string matches ignoring case (for example "ABC" matches "abc"); with no
                    // match or no securable data, Guid.Empty is used.
                    Guid securableId = newPolicy.SecurableData?
                        .Where(data => data.ProductId.Equals(productId)
                                       && string.Equals(data.FeatureString, features, StringComparison.OrdinalIgnoreCase))
                        .Select(data => data.SecurableId)
                        .FirstOrDefault() ?? Guid.Empty;

                    // The principal is taken from the first ACL granted on that securable; it
                    // becomes Guid.Empty when there is none or the ACL list is null.
                    Guid principalId = newPolicy.ACLs?
                        .Where(acl => acl.SecurableId.Equals(securableId))
                        .Select(acl => acl.PrincipalId)
                        .FirstOrDefault() ?? Guid.Empty;

                    // Uses the same product and feature match as the securable lookup; with no
                    // match, FirstOrDefault yields 0.
                    int masterId = newPolicy.SecurableData
                        .Where(data => data.ProductId.Equals(productId)
                                       && string.Equals(data.FeatureString, features, StringComparison.OrdinalIgnoreCase))
                        .Select(master => master.MasterId)
                        .FirstOrDefault();

                    // TryParse leaves ultimateId at 0 when the SAP id is missing or not numeric,
                    // so "12345" gives 12345 while "" or "n/a" gives 0.
                    long ultimateId = 0;
                    Int64.TryParse(newPolicy.UserData.UltimateSAPId, out ultimateId);

                    var productEntitlementProjectId = Guid.Empty;

                    // The project id sent to ULAS comes from the policy's request data rather than
                    // the projectId argument, and stays Guid.Empty when the policy carries none.
                    if (newPolicy.RequestData.ProjectId.HasValue)
                    {
                        productEntitlementProjectId = newPolicy.RequestData.ProjectId.Value;
                    }

                    UsageLogEntry usage;

                    // A new usage takes features, schema version and version from the current
                    // call. A found usage supplies its session id as CorrelationId, plus its
                    // feature string, log version, product version and usage type source, so posts
                    // for an ongoing session stay correlated.
                    if (currentUsage == null)
                    {
                        // create usage using current info
                        usage = new UsageLogEntry
                        {
                            CorrelationId = Guid.NewGuid(),
                            CountryIso = newPolicy.UserData.UsageCountryISO,
                            EventTimeUtc = DateTime.UtcNow,
                            FeatureString = features ?? "",
                            HostName = clientMachineName,
                            HostSid = HostInfo.GetMachineSID(clientMachineName),
                            LogSource = LogPostingSource.Client,
                            LogVersion = GetSchemaVersion(),
                            PolicyFileId = newPolicy.PolicyId,
                            PrincipalId = principalId.ToString(),
                            ProductId = productId,
                            ProjectId = productEntitlementProjectId,
                            SecurableId = securableId.ToString(),
                            UltimateId = ultimateId,
                            UsageType = policyHelper.GetUsageType(productId, features),
                            UserName = username,
                            UserSid = HostInfo.GetUserSID(username),
                            Version = new Version(version).VersionID,
                            MasterId = masterId,
                            ImsUserId = useImsIdOnUsage ? imsId : Guid.Empty
                        };
                    }
                    else
                    {
                        // use current usage to create a record to send to ULAS
                        // A corrID may already exist and have an entry in DB with a time offset of how long DSES has spent with that client that may need to be synced with logs from UAS
                        usage = new UsageLogEntry
                        {
                            CorrelationId = currentUsage.SessionId,
                            CountryIso = newPolicy.UserData.UsageCountryISO,
                            EventTimeUtc = DateTime.UtcNow,
                            FeatureString = currentUsage.FeatureString,
                            HostName = clientMachineName,
                            HostSid = HostInfo.GetMachineSID(clientMachineName),
                            LogSource = LogPostingSource.Client,
                            LogVersion = currentUsage.LogVersion,
                            PolicyFileId = newPolicy.PolicyId,
                            PrincipalId = principalId.ToString(),
                            ProductId = productId,
                            ProjectId = productEntitlementProjectId,
                            SecurableId = securableId.ToString(),
                            UltimateId = ultimateId,
                            UsageType = policyHelper.GetUsageType(currentUsage.ProductId, currentUsage.FeatureString),
                            UserName = username,
                            UserSid = HostInfo.GetUserSID(username),
                            Version = currentUsage.ProductVersion.VersionID,
                            MasterId = masterId,
                            ImsUserId = useImsIdOnUsage ? imsId : Guid.Empty
                        };
                    }

                    // Without a key name the default access key is used; otherwise the named key
                    // is fetched, matching how the identity was resolved above.
                    string accessKey = "";
                    if (string.IsNullOrEmpty(accessKeyName))
                    {
                        DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - Getting Access Key");
                        accessKey = _accessKeyProvider.GetAccessKey(true);
                    }
                    else
                    {
                        DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - Getting Named Access Key '{accessKeyName}'");
                        accessKey = _accessKeyProvider.GetNamedAccessKey(accessKeyName);
                    }

                    // Ultimate SELs only emit machine's SID, which we can use to find the registered SEL SID
                    // We still want to keep a real lookup SID present in the logs due to the work *started* prior to usage logging.
                    // This work is what was used to resolve the machine name arg to a SID during BuddiResolution
                    // A server usage could also send the machine name
                    string lookupSid = null;
                    // For ultimate-level access keys, lookupSid stays null and the post relies on
                    // the machine SID inside the usage; other keys send this host's real machine
                    // SID as the lookup SID.
                    if (!_accessKeyProvider.IsUltimateLevelAccessKey(accessKey))
                    {
                        lookupSid = HostInfo.GetRealMachineSID();
                        DoubleLog(LogLevel.Debug, $"LogServerUsageForUser - Using lookup SID [{lookupSid}]");
                    }

                    // With deployed SES enabled, nothing is posted live; the database record
                    // written below is what gets uploaded later.
                    if (!_machineConfigResolver.DeployedSESEnabled)
                    {

                        DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - Posting logs");
                        // The response is only logged. Its status does not stop the method, so the
                        // database record is written and an id returned whether or not the post
                        // was accepted.
                        AccessKeyLogPostingResponse res = await logPostingFunc(usage, accessKey, lookupSid);

                        DoubleLog(LogLevel.Debug, string.Format("LogServerUsageForUser - Posting Response Status: {0}", res.Status));
                        DoubleLog(LogLevel.Debug, $"LogServerUsageForUser - Posting Response Message: {res.Message}");
                        DoubleLog(LogLevel.Debug, string.Format("LogServerUsageForUser - Posting Response ReqId: {0}", res.RequestId));
                    }
                    else
                    {
                        DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - DSES Skipping Live Posting of logs, recording to DB for later Offline Upload");
                    }

                    // The returned usage id is newly generated and differs from the CorrelationId
                    // posted; the record's SessionId is also a separate new Guid.
                    Guid empty = Guid.Empty;
                    var usageId = Guid.NewGuid();
                    string projectIdString = empty.ToString();
                    if (projectId != empty)
                    {
                        projectIdString = projectId.ToString();
                    }
                    // User and machine fields are copied from the posted entry, so the stored
                    // record matches what ULAS received, while ImsId follows the same
                    // useImsIdOnUsage rule.
                    UsageRecord usageData = new UsageRecord
                    {
                        UsageId = usageId,
                        ProductId = productId,
                        FeatureString = features ?? string.Empty,
                        Version = version,
                        ClientAttributes = clientAttributes,
                        ProcessId = Process.GetCurrentProcess().Id,
                        ProjectId = projectId,
                        SessionId = Guid.NewGuid(),
                        ImsId = useImsIdOnUsage ? imsId : Guid.Empty,
                        UserName = usage.UserName,
                        UserSID = usage.UserSid,
                        MachineName = usage.HostName,
                        MachineSID = usage.HostSid,
                        ProductType = ProductType.Client,
                        LogVersion = GetSchemaVersion(),
                        LastLicenseStatus = LicenseStatus.Ok,
                        StartTime = DateTime.UtcNow,
                        EntitlementProjectId = projectIdString,
                        UsageType = usage.UsageType,
                        UseNamedAccessKey = accessKeyName,
                        ReportPathType = ReportPathType.NotAlreadyOpen
                    };
                    // Lifetime rule as on the checkout path: LicenseDurationClient minutes after
                    // StartTime.
                    usageData.EndTime = usageData.StartTime.Add(TimeSpan.FromMinutes(LicenseDurationClient));

                    // Failures in recording or starting the heartbeat are logged as warnings only,
                    // and the usage id is still returned.
                    try
                    {
                        DoubleLog(LogLevel.Debug, $"StartLicense about to record usage, client attributes: [{GetClientAttributesForLogging(usageData.ClientAttributes)}]");

                        _usageHandler.PopulateInitialPolicyInfo(usageData, newPolicy);
                        GetManager().RecordUsage(usageData, usageData.LastLicenseStatus);
                        // The heartbeat starts only after RecordUsage succeeds, since an exception
                        // there jumps past it. It is keyed by the resolved identity even when that
                        // identity was left off the usage.
                        StartPolicyHeartbeat(imsId);
                    }
                    catch (Exception ex)
                    {
                        DoubleLog(LogLevel.Warn, $"Error logging to usage record to DB - {ex.PrintAllExceptions()}");
                    }

                    DoubleLog(LogLevel.Trace, $"LogServerUsageForUser - UsageId Returning {usageId} for username=[{username}], machinename=[{clientMachineName}]");

                    return usageId;
                }
                catch (Exception e)
                {
                    // Any failure while building, posting or recording the usage ends here and
                    // returns Guid.Empty.
                    DoubleLog(LogLevel.Error, $"Exception happened when Posting Server User Usage Logs with error: {e.ToString()}");
                    return Guid.Empty;
                }
            }
            catch (Exception e)
            {
                DoubleLog(LogLevel.Error, $"Error creating policy and helper objects for Server User Usage: {e.ToString()}");
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Convenience method callers can call if they don't already have an imsId
        /// Uses the machine's access key to resolve a UUID to identify the machine
        /// </summary>
        /// <param name="accessKeyName"></param>
        /// <returns></returns>
        private Guid GetImsIdFromAccessKey(string accessKeyName = "")
        {
            // if access key name is not provided use the default.
            if (!string.IsNullOrEmpty(accessKeyName))
            {
                // Resolves the identity the same way LogServerUsageForUser does when given an
                // empty imsId: the named key's IMS id, or else the server user id.
                return _accessKeyProvider.GetNamedAccessKeyIMS(accessKeyName);
            }
            else
            {
                return _accessKeyProvider.ServerUserId;
            }
        }

        /// <summary>
        /// Returns the IMS Id of the access key supplied (default for empty access key).
        /// If key is not present for default, the method throws HttpResponseException.
        /// </summary>
        /// <param name="accessKeyName"></param>
        /// <returns></returns>
        public Guid GetNamedAccessKeyIMS(string accessKeyName)
        {
            // Forwards to the access-key provider, which does the key lookup.
            return _accessKeyProvider.GetNamedAccessKeyIMS(accessKeyName);
        }

        public Task<List<string>> GetAvailableProductVersions(int productId)
        {
            // Returns the resolver's task directly without awaiting it, so its exceptions surface
            // to whoever awaits the result.
            return _checkoutResolver.GetAvailableProductVersions(productId);
        }

        public string GetLastVersionRun(int productId, string featureString, Guid imsId)
        {
            ProductInfo productInfo = _dbManager.GetLastVersionRun(productId, featureString, imsId);
            // Returns an empty string when the database has no last-run record for this product,
            // feature string and identity.
            return productInfo?.Version.GetVersionString() ?? string.Empty;
        }

        private bool NonSelectPolicy(Policy policy, SessionContext context)
        {
            // True only when the machine limit is exceeded and the policy metadata has a
            // LicensingMode entry exactly equal to "NO SELECT", compared case-sensitively; a
            // missing entry gives false.
            var policyHelper = _policyHelperFactory.InterpretPolicy(policy);
            if (policyHelper.IsMachineLimitExceeded(context.Product.Id, context.Product.FeatureString) &&
                policy.MetaData.TryGetValue("LicensingMode", out string val) &&
                val == "NO SELECT")
            {
                // we are machine limited and can't continue for No Select.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Displays a dialog informing the user they do not have access to the requested entitlement
        /// </summary>
        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle)
        {
            // The dialog is shown by the UI manager, parented to the supplied window handle.
            _uiManager.FeatureLevelAccessDeniedDialog(parentWindowHandle);
        }

        /// <summary>
        /// Convenience method to allow products to prompt user for access keys
        /// </summary>
        /// <returns>The access key string if it was a valid string, otherwise null, </returns>
        public string ShowAccessKeyNeededPrompt()
        {
            // The UI manager shows the prompt and returns the entered key.
            return _uiManager.ShowAccessKeyNeededPrompt();
        }

        /// <summary>
        /// Returns this user's machine name
        /// </summary>
        public string GetMachineName()
        {
            // These HostInfo wrappers give callers the same user, machine and SID values that the
            // usage logging above places on its records.
            return HostInfo.GetMachineName();
        }

        /// <summary>
        /// Returns the SID for the logged in user
        /// </summary>
        public string GetUserSID(string userName = null)
        {
            return HostInfo.GetUserSID(userName);
        }

        /// <summary>
        /// Returns machine SID for the machine (or the current one if machineName == null)
        /// </summary>
        public string GetMachineSID(string machineName = null)
        {
            return HostInfo.GetMachineSID(machineName);
        }

        /// <summary>
        /// Returns user's name
        /// </summary>
        public string GetUserName()
        {
            return HostInfo.GetUserName();
        }

        public bool IsRunningWindowsTerminalServer()
        {
            // Forwards to HostInfo.
            return HostInfo.IsRunningWindowsTerminalServer();
        }

        public string GetClientAttributesForLogging(ConcurrentDictionary<string, Tuple<string, string>> clientAttributes)
        {
            // Null and empty collections get fixed markers so the log line shows which case
            // occurred instead of a blank.
            if (clientAttributes == null)
            {
                return "NULL";
            }
            else if (clientAttributes.Count == 0)
            {
                return "Empty List";
            }
            else
            {
                string attributeString = string.Empty;

                // Each entry renders as <'key', 'item1', 'item2'>; for example, key "os" with
                // ("Win", "10") gives <'os', 'Win', '10'>. The order follows the dictionary's
                // enumeration.
                foreach (var clientKvp in clientAttributes)
                {
                    // The separator is added only before the second and later entries, so the
                    // result has no leading or trailing comma.
                    if (attributeString != string.Empty)
                    {
                        attributeString += ", ";
                    }

                    attributeString += $"<'{clientKvp.Key}', '{clientKvp.Value.Item1}', '{clientKvp.Value.Item2}'>";
                }

                return attributeString;
            }
        }

        public void DeleteAlertingHistory()
        {
            // Deletes all alerting history through the database manager.
            _dbManager.DeleteAllAlertingHistory();
        }

        public List<int> GetRecentlyCheckedIn()
        {
            // The recently checked-in list holds product ids and is read, added to and removed
            // from only through the database manager.
            return _dbManager.GetRecentlyCheckedIn();
        }

        public void AddToRecentlyCheckedIn(int productId)
        {
            _dbManager.AddToRecentlyCheckedIn(productId);
        }

        public void RemoveFromRecentlyCheckedIn(int productId)
        {
            _dbManager.RemoveFromRecentlyCheckedIn(productId);
        }

        public List<int> GetRecentlyUsed()
        {
            // Returns the database manager's list of recently used product ids.
            return _dbManager.GetRecentlyUsed();
        }

        public void AddToHiddenEntitlements(int productId, string featureString)
        {
            // The hidden pair is stored against the current user id that GetCurrentUserId resolves
            // for the keyin parsing type.
            _dbManager.AddToHiddenEntitlements(productId, featureString, GetCurrentUserId((int)FeatureParsingType.keyin));
        }

        /// <summary>
        /// Compares A qualifier version number to a product's version number
        ///  This uses Major and Minor info (for "Product Level" usage tracking.
        ///  This ignores the patch info that is typically found in the ProductVersion string, "Version[-Branch]-Patch"
        /// </summary>
        /// <param name="qualifierVersion">The version listed in the qualifier of a feature string</param>
        /// <param name="productVersion">The version string of the product</param>
        /// <returns>true if the version numbers match</returns>
        public static bool EvalVersionMatches(System.Version qualifierVersion, System.Version productVersion)
        {
            // special case for child evals where version isn't a number but all 0's
            if (qualifierVersion.Major == 0 && qualifierVersion.Minor == 0 && qualifierVersion.MajorRevision == 0 && qualifierVersion.MinorRevision == 0)
            {
                // A qualifier whose Major, Minor, MajorRevision and MinorRevision are all zero
                // matches any product version; Build is not examined.
                s_logger.Trace($"EvalVersionMatches - Child eval override");
                return true;
            }

            // 1.0.0.0 (zero as major revision and minor revision) essentially means anyone can use it without specifying a version or a way to present one.
            // This is required for 3rd party apps which do not know specific Bentley Product they are tied to.
            if (qualifierVersion.MajorRevision == 0 && qualifierVersion.MinorRevision == 0)
            {
                return qualifierVersion.Major == productVersion.Major && qualifierVersion.Minor == productVersion.Minor;
            }

            // Equals requires all four components to be identical, with unspecified components
            // (-1) matching only other unspecified ones.
            return qualifierVersion.Equals(productVersion);
        }

        public (FlsResetMode ResetMode, int JobNumberResetInterval) GetFeatureLevelSelectorResetMode()
        {
            // The feature-level selector reset mode and its lock are stored in the database; this
            // getter, the setters and the clear methods below all read or write that one store.
            return _dbManager.GetFeatureLevelSelectorResetMode();
        }

        public void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value)
        {
            _dbManager.SetFeatureLevelSelectorResetMode(flsResetMode, value);
        }

        public void SetLockFeatureLevelSelectorResetMode(bool lockVal)
        {
            _dbManager.SetLockFeatureLevelSelectorResetMode(lockVal);
        }

        public (FlsResetMode ResetMode, object ResetObject) GetDefaultFeatureStringResetSetting(int productId)
        {
            // Returns the product's default feature string reset mode together with its reset
            // object, as read from the database.
            return _dbManager.GetDefaultFeatureStringResetSetting(productId);
        }

        public void ClearFeatureLevelSelectorResetMode()
        {
            _dbManager.ClearFeatureLevelSelectorResetMode();
        }

        public bool GetFeatureLevelSelectorResetModeLockedStatus()
        {
            return _dbManager.GetFeatureLevelSelectorResetModeLockedStatus();
        }

        public void DeleteAllDefaultFeatureStrings()
        {
            // Removes the default feature strings for every product, not for one.
            _dbManager.DeleteAllDefaultFeatureStrings();
        }

        public bool IsInvalidStatus(LicenseStatus status)
        {
            // Exactly these six statuses count as invalid; every other LicenseStatus, including
            // CheckedOut and Ok, returns false.
            if (status == LicenseStatus.AccessDenied ||
                status == LicenseStatus.Error ||
                status == LicenseStatus.NotEntitled ||
                status == LicenseStatus.Expired ||
                status == LicenseStatus.DisabledByLogSend ||
                status == LicenseStatus.DisabledByPolicy)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string GetDatabasePath()
        {
            return _dbManager.DatabaseFile;
        }

        private void DoubleLog(LogLevel logLevel, string message)
        {
            // Levels map by name, except that Trace becomes Serilog Verbose, Info becomes
            // Information and Warn becomes Warning. Any other LogLevel value matches no case and
            // writes nothing.
            switch (logLevel)
            {
                case LogLevel.Trace:
                    s_logger.Trace(message);
                    quick_logger.Verbose(message);
                    break;

                case LogLevel.Debug:
                    s_logger.Debug(message);
                    quick_logger.Debug(message);
                    break;

                case LogLevel.Info:
                    s_logger.Info(message);
                    quick_logger.Information(message);
                    break;

                case LogLevel.Warn:
                    s_logger.Warn(message);
                    quick_logger.Warning(message);
                    break;

                case LogLevel.Error:
                    s_logger.Error(message);
                    quick_logger.Error(message);
                    break;

                case LogLevel.Fatal:
                    s_logger.Fatal(message);
                    quick_logger.Fatal(message);
                    break;
            }
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls no-ops, so the heartbeat map is
            // cleared once at most.
            if (!disposed)
            {
                if (disposing)
                {
                    // Clearing the heartbeat map happens only when disposing is true.
                    PolicyHeartbeatMap.Clear(true);
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization is done after cleanup, and only when Dispose is called
            // explicitly.
            GC.SuppressFinalize(this);
        }

        public void ClearCachedTokens(bool isLogin = false)
        {
            // Forwards to the auth provider, passing through whether the clear happens for a
            // login.
            _authProvider.ClearCachedTokens(isLogin);
        }
    }
}
