/*
 * Server-side licensing operations for the license manager: managing access keys, registering the
 * server, and deciding whether a server product may run. Status checks follow a fixed order of
 * shortcuts: cloud token, no-authentication products, valid checkout, then CFS mode. Only after
 * those is a policy fetched from the provider or a caller-supplied delegate and interpreted by the
 * policy helper. Most outcomes are written to the product-status cache through `_dbManager`, keyed
 * by product, feature, version and an IMS id. `StartServerLicense` runs `ActivateServerProduct`
 * first, then reuses or records a usage and starts the policy heartbeat for the named key's user.
 * Token helpers turn OIDC or SAML tokens into IMS ids, returning `Guid.Empty` on failure, which
 * the status methods read as "use the server's own user".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Dapper;
using Bentley.Cloud.ThickClient;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceUI;
using Bentley.Entitlement.PolicyEntities;
using Version = Bentley.Cloud.ThickClient.Version;

using LogManager = Common.Logging.LogManager;

namespace Bentley.Licensing.LicenseManagement
{
    public partial class LicenseManager : IDisposable
    {
        /// <summary>
        /// Uploads feature logs, usage logs and cold usage logs in that order, then deletes local
        /// ended usages. The deletion runs last so that records already handed to the uploaders
        /// above are the ones pruned.
        /// </summary>
        private void SendLogsNowWork()
        {
            s_logger.Debug("SendLogsNow - Starting Feature upload");
            m_featureHeartbeat.MoveShardsAndAttemptUpload();
            s_logger.Debug("SendLogsNow - Starting usage upload");
            m_usageHeartbeat.PostUsageLogs(null);

            s_logger.Debug("SendLogsNow - Starting cold usage upload");
            m_coldUsageHeartbeat.PostUsageLogs(true);

            // The query is bounded by one hour ago, so usages that ended within the last hour are
            // kept for now.
            List<UsageInfo> endedUsages = _dbManager.GetAllEndedUsages(DateTime.UtcNow.AddHours(-1));

            foreach (UsageInfo usageInfo in endedUsages)
            {
                // The end time is compared again in UTC, and only rows whose report path is
                // `Standard` are deleted. Ended usages on other report paths stay in the database
                // whatever their age.
                if (usageInfo.EndTime.ToUniversalTime() < DateTime.UtcNow.AddHours(-1) && usageInfo.ReportPathType == (int)ReportPathType.Standard)
                {
                    s_logger.Trace($"Deleting usage: [{usageInfo.UsageId}] Endtime is {usageInfo.EndTime.ToString()}");
                    _dbManager.DeleteUsage(usageInfo.UsageId);
                }
            }            
        }

        /// <summary>
        /// Synchronous wrapper: `Task.Run(...).Result` runs the provider's async call on the thread
        /// pool and blocks the caller until it completes. If the task faults, `.Result` throws
        /// `AggregateException` rather than the inner exception.
        /// </summary>
        public bool SetAccessKey(string accessKey, long ultimateId = 0)
        {
            bool success = Task.Run(() => _accessKeyProvider.SetAccessKey(accessKey, ultimateId)).Result;
            return success;
        }

        /// <summary>
        /// Same blocking pattern as `SetAccessKey`, but stores the key under `accessKeyName` so
        /// several keys can coexist and be looked up by name later.
        /// </summary>
        public bool SetNamedAccessKey(string accessKey, string accessKeyName, long ultimateId = 0)
        {
            bool success = Task.Run(() => _accessKeyProvider.SetNamedAccessKey(accessKey, accessKeyName, ultimateId)).Result;
            return success;
        }

        /// <summary>
        /// Removes named keys first, then the default key. The local database copy is cleared only
        /// when the default key removal succeeds. Returns 1 if either removal reported success and
        /// 0 if neither did, so a caller cannot tell which kind was removed.
        /// </summary>
        public async Task<int> RemoveAccessKey()
        {
            bool namedremoved = await _accessKeyProvider.RemoveNamedAccessKeys();

            bool removed = await _accessKeyProvider.RemoveAccessKey();
            if (removed)
            {
                _dbManager.RemoveAccessKey();
            }

            return (removed || namedremoved) ? 1 : 0;
        }

        /// <summary>
        /// Blocks on the provider's async lookup and passes `false` as its only argument.
        /// </summary>
        public string GetAccessKey()
        {
            return Task.Run(() => _accessKeyProvider.GetAccessKey(false)).Result;
        }

        /// <summary>
        /// Blocking check used elsewhere in this class as the gate before policy lookups.
        /// `GetServerProductStatus` calls the provider member directly instead.
        /// </summary>
        public bool HasValidAccessKey()
        {
            return Task.Run(() => _accessKeyProvider.HasValidAccessKey()).Result;
        }

        /// <summary>
        /// Returns the list of countries from one of two sources depending on server mode. Any
        /// exception is logged and swallowed, so callers receive an empty list, or a partial one if
        /// the failure happened while flattening results.
        /// </summary>
        public async Task<List<string>> GetAllValidUsageCountries()
        {
            var usageCountries = new List<string>();

            try
            {
                if (_machineConfigResolver.ServerModeEnabled)
                {
                    // In server mode the gateway search is asked for the `CountryISO` facet. The
                    // `count:20` suffix is passed through unchanged, and each facet result's
                    // `Value` becomes one entry in the list.
                    var searchOutput = await _gatewayClient.GetAllSecurables(0, "CountryISO,count:20").ConfigureAwait(false);
                    foreach(var facet in searchOutput.Facets)
                    {
                        foreach(var usage in facet.Results)
                        {
                            usageCountries.Add(usage.Value);
                        }
                    }
                    return usageCountries;
                }
                else
                {
                    // Outside server mode the connection provider already returns the finished
                    // list, and it is passed back as is.
                    var searchOutput = await _connectionProvider.GetValidUsageCountries().ConfigureAwait(false);
                    return searchOutput;
                }
            }
            catch (Exception e)
            {
                s_logger.Error("GetAllValidUsageCountries threw exception " + e.Message);
                return usageCountries;
            }
        }

        /// <summary>
        /// Requires a logged-in user and throws otherwise. When no `accessKey` is supplied, a new
        /// one is generated from the IMS id, account, country and cross-ultimate flag, then stored
        /// as the server's default key. A storage failure yields `false` with a warning. Exceptions
        /// are logged to both loggers and rethrown, so callers see them.
        /// </summary>
        public async Task<bool> RegisterServer(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey = null)
        {
            try
            {
                s_logger.Trace("Registering Server...");
                if (!IsLoggedIn()) throw new Exception("Cannot register server.  User is not logged in!");

                s_logger.Trace("    UserId: {0}...", imsId.ToString());
                
                if (string.IsNullOrWhiteSpace(accessKey))
                {
                    accessKey = await _accessKeyProvider.GenerateAccessKey(imsId, accountId, countryIso, canQueryCrossUlt).ConfigureAwait(false);
                }

                // The key is stored without an ultimate id argument, unlike
                // `SetAccessKey(accessKey, ultimateId)` above.
                bool ret = await _accessKeyProvider.SetAccessKey(accessKey).ConfigureAwait(false);
                if (!ret)
                {
                    s_logger.Warn("Server Registration Failed. Error setting the access key.");
                    quick_logger.Verbose(Properties.Resources.ServerRegFail_AccessKey);
                }
                else
                {
                    s_logger.Info("Server Registration Succeeded!  Access Key obtained !");
                }

                return ret;
            }
            catch (Exception e)
            {
                s_logger.Error("Server Registration Failed!  {0}", e.ToString());
                quick_logger.Verbose(Properties.Resources.ServerRegFail);
                throw;
            }
        }

        /// <summary>
        /// Named-key variant of `RegisterServer`: same login requirement, generation and rethrow
        /// behaviour, but the key is stored under `accessKeyName`.
        /// </summary>
        public async Task<bool> CreateNamedAccessKey(string accessKeyName, Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey = null)
        {
            try
            {
                s_logger.Trace("CreateNamedAccessKey");
                if (!IsLoggedIn()) throw new Exception("Cannot CreateNamedAccessKey.  Admin user is not logged in!");

                s_logger.Trace("Named access key created for UserImsId: {0}...", imsId.ToString());

                // An empty `imsId` is replaced by the logged-in user's id before key generation.
                // The trace line above still shows the value as passed in.
                if (imsId.Equals(Guid.Empty))
                {
                    imsId = GetCurrentUserId();
                }

                if (string.IsNullOrWhiteSpace(accessKey))
                {
                    accessKey = await _accessKeyProvider.GenerateAccessKey(imsId, accountId, countryIso, canQueryCrossUlt).ConfigureAwait(false);
                }

                bool ret = await _accessKeyProvider.SetNamedAccessKey(accessKey, accessKeyName).ConfigureAwait(false);
                if (!ret)
                {
                    s_logger.Warn("CreateNamedAccessKey Failed. Error setting the access key.");
                    quick_logger.Error(Properties.Resources.CreateNamedKeyFail);
                }
                else
                {
                    s_logger.Info("CreateNamedAccessKey Succeeded!  Access Key obtained!");
                }

                return ret;
            }
            catch (Exception e)
            {
                s_logger.Error("CreateNamedAccessKey Failed!  {0}", e.ToString());
                quick_logger.Error(Properties.Resources.CreateNamedKeyException);
                throw;
            }
        }

        /// <summary>
        /// Client-side product check. The order is: cached status (unless `requestingLicense`),
        /// products needing no authentication, clock sync, checkout, then policy. Only some
        /// branches write to the status cache. The `Ok` and `AccessDenied` results from the policy
        /// path are returned without caching.
        /// </summary>
        public LicenseStatus ActivateProduct(int productId, string featureString, string version, string userName, string hostName, Guid imsId, IntPtr parentWindowHandle, bool requestingLicense = false, bool onBehalfOf = false)
        {
            // Feature strings are compared lowercase everywhere below. A null feature string
            // becomes empty, so `"ABC"`, `"abc"` and null versus `""` each hit the same cache
            // rows.
            featureString = featureString?.ToLowerInvariant() ?? string.Empty;
            s_logger.TraceFormat("ActivateProduct  id:[{0}], featString:[{1}], version:[{2}], userName:[{3}], windowHnd:[{4}]",
                  productId, featureString, version, userName, parentWindowHandle.ToString("X16"));
            var currentUser = GetCurrentUserId();
            // An empty `imsId` falls back to the logged-in user. If both are empty the method
            // still continues with an empty id after the warning.
            var validatedImsId = imsId.Equals(Guid.Empty) ? currentUser : imsId;
            if (validatedImsId.Equals(Guid.Empty))
            {
                s_logger.Warn("GetProductStatus - validatedImsId is empty and no current use");
            }

            if (!requestingLicense)
            {
                // The cache shortcut is skipped when a license is being requested, forcing a fresh
                // evaluation. Rows match on product id, lowercase feature and `currentUser`, not
                // `validatedImsId`. The first match's stored status is returned as is.
                List<ProductInfo> cachedProducts = _dbManager.GetProducts();

                foreach (ProductInfo cachedProduct in cachedProducts)
                {
                    if (cachedProduct.Id == productId && cachedProduct.FeatureString == featureString && cachedProduct.ImsId == currentUser)
                        return (LicenseStatus)cachedProduct.LastLicenseStatus;
                }
            }

            // `Version` stays null for a null or empty version string, and later policy lookups
            // receive that null.
            Product product = new Product
            {
                Id = productId,
                FeatureString = featureString,
                Version = !string.IsNullOrEmpty(version) ? new Version(version) : null
            };

            // Products that need no authentication are cached with status 101 and reported `Ok`
            // before any clock or policy check.
            if (CanLicenseWithoutAuthentication(product.Id))
            {
                s_logger.Trace("No license needed");
                _dbManager.SetProductStatus(productId, featureString, version, 101, validatedImsId);
                return LicenseStatus.Ok;
            }

            SessionContext context = new SessionContext()
            {
                UserName = userName,
                HostName = hostName,
                ImsId = validatedImsId,
                Product = product
            };

            // A clock mismatch blocks activation even when a checkout exists, because this check
            // comes first. The dialog appears only when `ShouldShowGui` accepts the window handle.
            // Status 108 is cached and `DisabledByPolicy` is returned.
            if (!IsSystemClockInSync(context))
            {
                if (ShouldShowGui(parentWindowHandle))
                {
                    _uiManager.ShowClockOutOfSync(parentWindowHandle);
                }
                _dbManager.SetProductStatus(productId, featureString, version, 108, context.ImsId);
                return LicenseStatus.DisabledByPolicy;
            }

            // A valid checkout wins over policy evaluation and is cached as 101, with `CheckedOut`
            // returned.
            if (HasCheckout(context.Product.Id, context?.Product?.FeatureString ?? string.Empty))
            {
                _dbManager.SetProductStatus(productId, featureString, version, 101, context.ImsId);
                return LicenseStatus.CheckedOut;
            }

            // The last two arguments are passed as `""` and `false`. A null policy gives `Error`
            // without touching the cache.
            Policy policy = _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, "", false);

            if (policy == null)
            {
                return LicenseStatus.Error;
            }

            IPolicy policyHelper = _policyHelperFactory.InterpretPolicy(policy);

            if (policyHelper.HasProductLicense(productId, featureString, version) == PolicyHelper.LicenseStatus.OK)
            {
                return LicenseStatus.Ok;
            }
            else
            {
                return LicenseStatus.AccessDenied;
            }
        }

        /// <summary>
        /// Thin wrapper over `GetServerProductStatus` that always skips the version check. It
        /// treats `Ok`, `CheckedOut` and `Offline` as success, so CFS mode, which returns
        /// `Offline`, counts as activated.
        /// </summary>
        public bool ActivateServerProduct(int productId, string version, string features, Func<bool, bool, Policy> getPolicy = null)
        {
            LicenseStatus status = GetServerProductStatus(productId, version, features, true, getPolicy);
            return status == LicenseStatus.Ok || status == LicenseStatus.CheckedOut || status == LicenseStatus.Offline;
        }

        /// <summary>
        /// True only when the checkout resolver reports a `Valid` policy file for this product and
        /// feature. Any other state counts as no checkout.
        /// </summary>
        public bool HasCheckout(int productId, string featureString)
        {
            var r = _checkoutResolver.GetCheckoutStatus(productId, featureString);
            return r == PolicyFileStatus.Valid;
        }

        public bool HasCloudToken(int productId, string featureString)
        {
            return _cloudTokenHandler.ValidCloudToken(productId, featureString);
        }

        /// <summary>
        /// Server status check with early exits in this order: cloud token, no authentication,
        /// checkout, CFS, missing access key. Then the policy comes from the delegate if given,
        /// else an on-behalf-of lookup when a token identity is supplied, else a plain lookup.
        /// Policies older than four hours are refreshed and fetched again before interpretation.
        /// </summary>
        public LicenseStatus GetServerProductStatus(int productId, string version, string featureString, bool skipVersionCheck = false, Func<bool, bool, Policy> getPolicy = null, string clientMachineName = "", Guid tokenIMSIdentity = new Guid())
        {
            // Checking for cloud validate and skip usage
            bool cloudvalid = _cloudTokenHandler.ValidCloudToken(productId, featureString);
            // A valid cloud token returns `Ok` before anything else, without caching a status and
            // before the feature string is lowercased.
            if (cloudvalid)
            {
                return LicenseStatus.Ok;
            }
            featureString = featureString?.ToLowerInvariant() ?? string.Empty;

            // A non-empty token identity replaces the server's own user for cache writes and
            // policy lookups. An empty Guid, which `GetIMSFromOIDCToken` or `GetIMSFromSAMLToken`
            // return on failure, selects the server user.
            Guid ValidatedUser = tokenIMSIdentity.Equals(Guid.Empty) ? _accessKeyProvider.ServerUserId : tokenIMSIdentity;

            s_logger.Trace($"GetServerProductStatus Requesting Status [{productId}], [{version}], [{featureString}]");
            if (CanLicenseWithoutAuthentication(productId))
            {
                s_logger.Trace("GetServerProductStatus - No license needed");
                _dbManager.SetProductStatus(productId, featureString, version, 101, ValidatedUser);
                return LicenseStatus.Ok;
            }

            if (HasCheckout(productId, featureString))
            {
                // Checkout takes precedence over CFS mode and access key state; status 101 is
                // cached.
                s_logger.Info("GetServerProductStatus - using checkout");
                // CACHE SET STATUS
                _dbManager.SetProductStatus(productId, featureString, version, 101, ValidatedUser);
                return LicenseStatus.CheckedOut;
            }

            // Set Product offline if CFS is currently on
            if (_CFSProvider.IsCFSActive())
            {
                // While CFS is active, status 102 is cached and `Offline` is returned without a
                // policy lookup. `ActivateServerProduct` counts `Offline` as success.
                s_logger.Trace("GetServerProductStatus - CFS is on, always return Ok");
                _dbManager.SetProductStatus(productId, featureString, version, 102, ValidatedUser);
                return LicenseStatus.Offline;
            }

            // A missing access key only blocks when no policy delegate was given, because the
            // delegate supplies the policy itself. This branch returns `NotEntitled` without
            // caching.
            if (!_accessKeyProvider.HasValidAccessKey() && getPolicy == null)
            {
                s_logger.Error("GetServerProductStatus - No valid AccessKey found, returning AccessDenied");
                quick_logger.Verbose(Properties.Resources.NoKeyFound);
                
                return LicenseStatus.NotEntitled;
            }
            
            // The context's user, host and IMS id are always the server's own values. Only the
            // product part is used in the lookups below, which pass `ValidatedUser` instead.
            SessionContext context = new SessionContext()
            {
                UserName = ServerUserName,
                HostName = HostInfo.GetMachineName(),
                ImsId = _accessKeyProvider.ServerUserId,
                Product = new Product
                {
                    Id = productId,
                    FeatureString = featureString,
                    Version = string.IsNullOrWhiteSpace(version) ? null : new Version(version)
                }
            };

            Policy policy;

            if (getPolicy == null)
            {
                if (tokenIMSIdentity.Equals(Guid.Empty))
                {
                    policy = _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, "", false);
                }
                else
                {
                    policy = _policyProvider.GetPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, clientMachineName, "", false);
                }
            }
            else
            {
                // The delegate is called with `(true, false)` here. `StartServerLicense` passes
                // whether the status is `CheckedOut` as the second argument instead.
                policy = getPolicy(true, false);
            }

            // A missing policy is cached as -1 so later cache reads see this failure, and `Error`
            // is returned.
            if (policy == null)
            {
                // CACHE SET STATUS
                _dbManager.SetProductStatus(productId, featureString, version, -1, ValidatedUser);
                return LicenseStatus.Error;
            }

            // Example: a policy created at 08:00 UTC is still used at 11:59 but refreshed at
            // 12:01. The refresh targets the user of the named key recorded in the policy's
            // request data, or the token identity when one was given. The policy is then fetched
            // again by the same route as the first lookup.
            if (DateTime.UtcNow > policy.PolicyCreatedOn + TimeSpan.FromHours(4))
            {
                if (tokenIMSIdentity.Equals(Guid.Empty))
                {
                    TryPolicyRefreshUsingAccessKey(_accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(policy.RequestData.AccessKeyName)), false);
                }
                else
                {
                    TryPolicyRefreshUsingAccessKey(ValidatedUser, false);
                }
                if (getPolicy == null)
                {
                    if (tokenIMSIdentity.Equals(Guid.Empty))
                    {
                        policy = _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, "", false);
                    }
                    else
                    {
                        policy = _policyProvider.GetPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, clientMachineName, "", false);
                    }
                }
                else
                {
                    policy = getPolicy(true, false);
                }
            }

            // The version check can be skipped here, unlike `ActivateProduct`. Both the OK and the
            // denied outcomes are cached, as 101 or 106. The cache is keyed by the named key's
            // user taken from the policy, not by `ValidatedUser`.
            IPolicy policyHelper = _policyHelperFactory.InterpretPolicy(policy);

            if (policyHelper.HasProductLicense(productId, featureString, version, skipVersionCheck) == PolicyHelper.LicenseStatus.OK)
            {
                // CACHE SET STATUS
                _dbManager.SetProductStatus(productId, featureString, version, 101, _accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(policy.RequestData.AccessKeyName)));
                return LicenseStatus.Ok;
            }
            quick_logger.Verbose(Properties.Resources.UnverifiedProduct);
            // CACHE SET STATUS
            _dbManager.SetProductStatus(productId, featureString, version, 106, _accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(policy.RequestData.AccessKeyName)));
            return LicenseStatus.AccessDenied;
        }
        /// <summary>
        /// Starts a server usage and returns its id. `Guid.Empty` means refused. A cloud token
        /// yields a generated id with no usage recorded. An existing running usage with the same
        /// product, version, features, user, machine, type, project and key name is returned
        /// instead of a new one. Failures before the usage record is built are logged and rethrown.
        /// </summary>
        public Guid StartServerLicense(int productId, string version, string features, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, LicenseStatus status, Func<bool, bool, Policy> getPolicy = null, string projectId = ServerUserSid, string accessKeyName = "")
        {
            // Checking for cloud validate and skip usage
            bool cloudvalid = _cloudTokenHandler.ValidCloudToken(productId, features);
            if (cloudvalid)
            {
                return _cloudTokenHandler.GenerateFakeUsageId();
            }

            // Statuses already known to be refusals return `Guid.Empty` immediately, before any
            // policy work.
            if (status.In(LicenseStatus.AccessDenied, LicenseStatus.Expired, LicenseStatus.Error, LicenseStatus.NotEntitled))
            {
                return Guid.Empty;
            }
            try
            {
                s_logger.Trace($"Starting Server License (prd={productId}, ver={version})...");

                // Re-runs the full server status check with version skipping, so a caller-supplied
                // `status` cannot start a usage that the current policy state would refuse.
                if (!ActivateServerProduct(productId, version, features, getPolicy))
                    return Guid.Empty;

                // if there's already an active usage id for a server product, then
                // we will return that usageId and ignore the current request.
                var activeUsageId = _dbManager.GetRunningUsageId(productId, version, features ?? string.Empty, ServerUserSid,
                    _accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(accessKeyName)), HostInfo.GetMachineName(), HostInfo.GetMachineSID(), Guid.Empty, Convert.ToInt32(ProductType.Server), projectId, accessKeyName);
                if (activeUsageId != null)
                {
                    return activeUsageId.Value;
                }

                // We don't want to skip version or else timed server will not return correct policy
                Policy policy = getPolicy != null
                    ? getPolicy(true, status == LicenseStatus.CheckedOut)
                    : _policyProvider.GetPolicy(productId, features ?? string.Empty, string.IsNullOrWhiteSpace(version) ? null : new Version(version), _accessKeyProvider.ServerUserId, "", false);

                var usageGuid = Guid.NewGuid();
                // Evaluation starts are labelled `"Evaluation"`; any other start takes the usage
                // type that the interpreted policy gives for this product and feature.
                var usageType = status == LicenseStatus.Evaluation ? "Evaluation" : _policyHelperFactory.InterpretPolicy(policy).GetUsageType(productId, features ?? string.Empty);
                s_logger.TraceFormat("Adding to window cache usage: {0}", usageGuid);

                // Outside checkouts, an active CFS setting overrides the policy's usage type:
                // `WithPolicy` gives `CFSPolicy` and `WithoutPolicy` gives `CFSNoPolicy`. An empty
                // setting, or any other value, leaves the type unchanged.
                if (status != LicenseStatus.CheckedOut)
                {
                    string CFSSetting = _CFSProvider.CurrentCFSSetting();

                    if (CFSSetting != string.Empty)
                    {
                        if (CFSSetting == CFSProvider.WithPolicy)
                        {
                            usageType = LicenseType.CFSPolicy.ToString();
                        }

                        if (CFSSetting == CFSProvider.WithoutPolicy)
                        {
                            usageType = LicenseType.CFSNoPolicy.ToString();
                        }
                    }
                }
                // The server record uses process id 0 and an empty `ProjectId`, while the
                // `projectId` argument goes to `EntitlementProjectId`. The end time is start plus
                // `LicenseDurationServer` minutes.
                UsageRecord newUsage = new UsageRecord
                {
                    UsageId = usageGuid,
                    ProductId = productId,
                    FeatureString = features ?? string.Empty,
                    Version = version,
                    ClientAttributes = clientAttributes,
                    ProcessId = 0,
                    ProjectId = Guid.Empty,
                    SessionId = Guid.NewGuid(),
                    ImsId = _accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(accessKeyName)),
                    UserName = ServerUserName,
                    UserSID = ServerUserSid,
                    MachineName = HostInfo.GetMachineName(),
                    MachineSID = HostInfo.GetMachineSID(),
                    ProductType = ProductType.Server,
                    LogVersion = GetSchemaVersion(),
                    LastLicenseStatus = status,
                    StartTime = DateTime.UtcNow,
                    EndTime = DateTime.UtcNow.Add(TimeSpan.FromMinutes(LicenseDurationServer)),
                    UsageType = usageType,
                    UseNamedAccessKey = accessKeyName,
                    EntitlementProjectId = projectId,
                };
                
                // Recording errors are only logged, so `usageGuid` is still returned even if the
                // usage was never stored or the heartbeat did not start.
                try
                {
                    _usageHandler.PopulateInitialPolicyInfo(newUsage, policy);
                    
                    GetManager().RecordUsage(newUsage, status);

                    // The heartbeat is started for the IMS id behind the named key, the same id
                    // stored on the usage record.
                    StartPolicyHeartbeat(_accessKeyProvider.NamedServerUserId(_accessKeyProvider.GetNamedAccessKey(accessKeyName)));
                }
                catch (Exception e)
                {
                    s_logger.Error("Error logging to usage record to DB - {0}", e.PrintAllExceptions());
                }

                return usageGuid;
            }

            catch (Exception e)
            {
                s_logger.Error($"Starting Server License (prd={productId}, ver={version}) Failed!!!", e);
                quick_logger.Verbose(Properties.Resources.ServerLicenseFail);
                throw;
            }
        }
        public LicenseStatus CheckServerLicenseForUser(int productId, string version, string features, Guid imsId)
        {
            SessionContext context = new SessionContext()
            {
                ImsId = imsId,
                Product = new Product
                {
                    Id = productId,
                    FeatureString = features ?? "",
                    Version = new Version(version ?? "7.7.7.7")
                }
            };
            try
            {
                // CFS mode caches status 102 under the server's own user, not `imsId`, and returns
                // `Offline`.
                if (_CFSProvider.IsCFSActive())
                {
                    s_logger.Trace("CheckServerLicenseForUser - CFS is on, always return Offline");
                    _dbManager.SetProductStatus(productId, features, version, 102, _accessKeyProvider.ServerUserId);
                    return LicenseStatus.Offline;
                }

                // `context.HostName` is never assigned in this method, so the lookup receives the
                // context's default host name.
                Policy policy = _policyProvider.GetPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, context.HostName, "", false);
                return GetGuilessProductStatus(policy, context);
            }
            catch (Exception e)
            {
                s_logger.Error($"Error getting product status for server product (productId = '{productId}' imsId = '{imsId}' version = '{version}' features = '{features}') => {e.Message}");
            }

            return LicenseStatus.Error;
        }
        /// <summary>
        /// Named-key check for a given user. The order is checkout, cloud token, CFS, key
        /// existence, then a project policy when `projectId` is non-empty, or else a plain policy
        /// for the key. Checkout and cloud-token hits are cached as 101 under `imsId`. Exceptions
        /// are logged and yield `Error`.
        /// </summary>
        public LicenseStatus NamedKeyCheckServerLicenseForUser(string accessKeyName, int productId, string version, string features, Guid imsId, Guid projectId)
        {
            
            SessionContext context = new SessionContext()
            {
                ImsId = imsId,
                Product = new Product
                {
                    Id = productId,
                    FeatureString = features ?? "",
                    Version = new Version(version ?? "7.7.7.7")
                }
            };
            try
            {
                if (HasCheckout(productId, features ?? string.Empty))
                {
                    s_logger.Info("NamedKeyCheckServerLicenseForUser - using checkout");
                    // CACHE SET STATUS
                    _dbManager.SetProductStatus(productId, features, version, 101, imsId);
                    return LicenseStatus.CheckedOut;
                }

                // `features` is passed here without null replacement, unlike the checkout check
                // just above.
                if (HasCloudToken(productId, features))
                {
                    s_logger.Info("NamedKeyCheckServerLicenseForUser - using cloud token");
                    // CACHE SET STATUS
                    _dbManager.SetProductStatus(productId, features, version, 101, imsId);
                    return LicenseStatus.Ok;
                }

                if (_CFSProvider.IsCFSActive())
                {
                    s_logger.Trace("NamedKeyCheckServerLicenseForUser - CFS is on, always return Offline");
                    _dbManager.SetProductStatus(productId, features, version, 102, _accessKeyProvider.ServerUserId);
                    return LicenseStatus.Offline;
                }
                // A key name whose lookup returns `string.Empty` is treated as unknown and yields
                // `Error` without caching.
                if (_accessKeyProvider.GetNamedAccessKey(accessKeyName) == string.Empty)
                {
                    s_logger.Warn("NamedKeyCheckServerLicenseForUser - The Access Key '" + accessKeyName + "' does not exist, returning error");
                    return LicenseStatus.Error;
                }

                Policy policy = projectId != Guid.Empty ? _policyProvider.GetProjectPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, projectId, accessKeyName) :
                    _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, context.ImsId, accessKeyName);

                return GetGuilessProductStatus(policy, context);
            }
            catch (Exception e)
            {
                s_logger.Error("Error getting product status for server product with named access key (accessKeyName = '" + accessKeyName
                    + $"', "
                    + $"productId = '{productId}' imsId = '{imsId}' version = '{version}' features = '{features}', projectId = '{projectId}') => {e.Message}");
            }
            return LicenseStatus.Error;
        }
        
        /// <summary>
        /// Like `NamedKeyCheckServerLicenseForUser`, but the user comes from the named key itself.
        /// When a token identity is supplied, it is used for on-behalf-of lookups that also pass
        /// `clientMachineName`. Every cache write here uses the token identity, or the server user
        /// when none is given.
        /// </summary>
        public LicenseStatus NamedKeyCheckServerLicenseForUserWithAlias(string accessKeyName, int productId, string version, string features, Guid projectId, string clientMachineName = "", Guid tokenIMSIdentity = new Guid())
        {
             
            SessionContext context = new SessionContext()
            {
                Product = new Product
                {
                    Id = productId,
                    FeatureString = features ?? "",
                    Version = new Version(version ?? "7.7.7.7")
                }
            };

            Guid ValidatedUser = tokenIMSIdentity.Equals(Guid.Empty) ? _accessKeyProvider.ServerUserId : tokenIMSIdentity;

            try
            {
                if (HasCheckout(productId, features ?? string.Empty))
                {
                    s_logger.Info("NamedKeyCheckServerLicenseForUserWithAlias - using checkout");
                    // CACHE SET STATUS
                    _dbManager.SetProductStatus(productId, features, version, 101, ValidatedUser);
                    return LicenseStatus.CheckedOut;
                }

                if (HasCloudToken(productId, features))
                {
                    s_logger.Info("NamedKeyCheckServerLicenseForUserWithAlias - using cloud token");
                    // CACHE SET STATUS
                    _dbManager.SetProductStatus(productId, features, version, 101, ValidatedUser);
                    return LicenseStatus.Ok;
                }

                if (_CFSProvider.IsCFSActive())
                {
                    s_logger.Trace("NamedKeyCheckServerLicenseForUserWithAlias - CFS is on, always return Offline");
                    _dbManager.SetProductStatus(productId, features, version, 102, ValidatedUser);
                    return LicenseStatus.Offline;
                }
                if (_accessKeyProvider.GetNamedAccessKey(accessKeyName) == string.Empty)
                {
                    s_logger.Warn("NamedKeyCheckServerLicenseForUser - The Access Key '" + accessKeyName + "' does not exist, returning error");
                    return LicenseStatus.Error;
                }
                // Without a token, both the context and the policy lookup use the IMS id stored
                // with the named key.
                Guid IMS = _accessKeyProvider.GetNamedAccessKeyIMS(accessKeyName);
                context.ImsId = IMS;
                Policy policy;
                if (tokenIMSIdentity.Equals(Guid.Empty) )
                {
                     policy = projectId != Guid.Empty ? _policyProvider.GetProjectPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, IMS, projectId, accessKeyName) :
                    _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString, context.Product.Version, IMS, accessKeyName);
                }
                else {
                    s_logger.Trace("NamedKeyCheckServerLicenseForUserWithAlias -- Making policy on behalf of call for token IMS Policy Owner= " + ValidatedUser.ToString());
                    // The token identity replaces the key's IMS id in the context, so
                    // `GetGuilessProductStatus` evaluates on behalf of the token's user.
                    context.ImsId = ValidatedUser;
                    policy = projectId != Guid.Empty ? _policyProvider.GetProjectPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, clientMachineName, projectId, accessKeyName) :
                        _policyProvider.GetPolicyOnBehalfOf(context.Product.Id, context.Product.FeatureString, context.Product.Version, ValidatedUser, clientMachineName, accessKeyName);
                }
                return GetGuilessProductStatus(policy, context);
            }
            catch (Exception e)
            {
                s_logger.Error("Error getting product status for server product with named access key (accessKeyName = '" + accessKeyName
                    + $"', "
                    + $"productId = '{productId}' version = '{version}' features = '{features}', projectId = '{projectId}') => {e.Message}");
            }
            return LicenseStatus.Error;
        }

        /// <summary>
        /// Records a usage for CFS mode under the supplied `CFSusageGuid`. The type is
        /// `CFSNoPolicy` when no policy is given and `CFSPolicy` otherwise. The end time is start
        /// plus `LicenseDurationClient` minutes. Recording failures are logged and swallowed, so
        /// the caller gets no signal.
        /// </summary>
        private void LogCFSUsageToDB(int productId, string version, string features, Guid imsId, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes, string accessKeyName, Guid projectId, string username, string clientMachineName, Policy policy, Guid CFSusageGuid)
        {
            // `new Guid()` equals `Guid.Empty`, so the entitlement project falls back to that
            // Guid's text unless `projectId` is set.
            Guid guid = new Guid();

            string EntitlementProjectId = guid.ToString();

            if (projectId != Guid.Empty)
            {
                EntitlementProjectId = projectId.ToString();
            }

            string usageType;
            if (policy == null)
            {
                usageType = LicenseType.CFSNoPolicy.ToString();
            }
            else
            {
                usageType = LicenseType.CFSPolicy.ToString();
            }
            // When `username` is empty, the host's current user name and SID are used. Otherwise
            // the SID is resolved for the given name. The machine SID is looked up from
            // `clientMachineName`.
            UsageRecord newUsage = new UsageRecord
            {
                UsageId = CFSusageGuid,
                ProductId = productId,
                FeatureString = features ?? string.Empty,
                Version = version,
                ClientAttributes = clientAttributes,
                ProcessId = Process.GetCurrentProcess().Id,
                ProjectId = projectId,
                SessionId = Guid.NewGuid(),
                ImsId = imsId,
                UserName = string.IsNullOrEmpty(username) ? HostInfo.GetUserName() : username,
                UserSID = string.IsNullOrEmpty(username) ? HostInfo.GetUserSID() : HostInfo.GetUserSID(username),
                MachineName = clientMachineName,
                MachineSID = HostInfo.GetMachineSID(clientMachineName),
                ProductType = ProductType.Server,
                LogVersion = GetSchemaVersion(),
                LastLicenseStatus = LicenseStatus.Ok,
                StartTime = DateTime.UtcNow,
                EntitlementProjectId = EntitlementProjectId,
                UsageType = usageType,
                UseNamedAccessKey = accessKeyName
            };
            newUsage.EndTime = newUsage.StartTime.Add(TimeSpan.FromMinutes(LicenseDurationClient));
            try
            {
                
                    s_logger.Trace($"StartLicense about to record usage, client attributes: [{GetClientAttributesForLogging(newUsage.ClientAttributes)}]");
                    bool policySuccess = _usageHandler.PopulateInitialPolicyInfo(newUsage, policy);

                    // When policy details could not be filled in, fixed ultimate id and country
                    // values are written so the record still carries them.
                    if (!policySuccess)
                    {
                        newUsage.UltimateId = 9999999;
                        newUsage.CountryIso = "XX";
                    }
                    
                    GetManager().RecordUsage(newUsage, newUsage.LastLicenseStatus);

                    // Starts the heartbeat for the same `imsId` that owns the usage record.
                    StartPolicyHeartbeat(imsId);
                }        

            catch (Exception e)
            {
                s_logger.Error("Error logging to usage record to DB - {0}", e.PrintAllExceptions());
            }
        }
        /// <summary>
        /// Resolves an OIDC token to an IMS id. Any exception is logged and yields `Guid.Empty`,
        /// which the server status methods treat as "no token identity" and replace with the server
        /// user.
        /// </summary>
        public Guid GetIMSFromOIDCToken(string token)
        {
            Guid IMS;
            try
            {
                s_logger.Trace("LM GetIMSFromOIDCToken Attempting to get IMS identity from token");
                Guid tokenIMS = _postingServiceExtras.GetIMSFromOIDCToken(token);
                return tokenIMS;
            }
            catch (Exception ex)
            {
                s_logger.Error("Exception occured in GetIMSFromOIDCToken -- likely invalid or expired token passed Exception Message : " + ex.Message + ' ' + ex.PrintAllExceptions());
                s_logger.Error("Returning empty guid");
                IMS = Guid.Empty;
                return (IMS);
            }
        }
        /// <summary>
        /// SAML counterpart of `GetIMSFromOIDCToken`, with the same `Guid.Empty` fallback on any
        /// exception.
        /// </summary>
        public Guid GetIMSFromSAMLToken(string token)
        {
            Guid IMS;
            try
            {
                s_logger.Trace("LM GetIMSFromSAMLToken Attempting to get IMS identity from token");
                Guid tokenIMS = _postingServiceExtras.GetIMSFromSAMLToken(token);
                return tokenIMS;
            }
            catch (Exception ex)
            {
                s_logger.Error("Exception occured in GetIMSFromSAMLToken -- likely invalid or expired token passed Exception Message : " + ex.Message + ' ' +ex.PrintAllExceptions());
                s_logger.Error("Returning empty guid");
                IMS = Guid.Empty;
                return (IMS);
            }
        }
    }
}
