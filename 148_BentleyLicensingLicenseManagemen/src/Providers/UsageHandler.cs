/*
 * Turns locally recorded license usage into usage-log posts and CSV files for the ULAS usage
 * service, and edits usage records as sessions change. Live posting runs under a static lock: each
 * record is filled from its stored policy, split by whether an access key is needed, and posted
 * through the ULAS client. Success or failure handlers then update database timestamps, report
 * paths and retry counts. A record whose failures reach its retry limit is moved to the cold path,
 * and these deferrals are collected and reported to the license manager after the batch. Cold-path
 * records are grouped by product and ultimate id into in-memory CSV text, which is uploaded to a
 * blob endpoint the service supplies or written to an uncommitted folder and registered in the
 * database for a later upload. Other public methods split, extend, retype and stop usage records
 * through the database manager.
 */
using ApiResponseStatus = Bentley.UsageLogging.ApiContracts.Common.ApiResponseStatus;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;
using Common.Logging;
using Cloud = Bentley.Cloud.ThickClient;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// Most state is per instance, but the post lock and the uncommitted directory are static, so
    /// every instance shares them.
    /// </summary>
    public class UsageHandler : IUsageHandler
    {
        #region Constructor and Private Variables

        private static readonly ILog Logger = LogManager.GetLogger<UsageHandler>();

        /// <summary>
        /// Static, so PostMultipleUsages never runs in two instances or threads at once; only
        /// PostMultipleUsages takes this lock.
        /// </summary>
        private static readonly object postLock = new object();

        private readonly IDbManager _dbManager;
        private readonly IUlasClient _ulasClient;
        private readonly IPolicyProvider _policyProvider;
        private readonly IPolicyHelperFactory _policyHelperFactory;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly IAuthentication _authProvider;
        private readonly ICFSProvider _cfsProvider;
        private readonly ICloudTokenHandler _cloudTokenHandler;
        private readonly IAzureManager _azureManager;
        /// <summary>
        /// Failure count per usage id. It is not cleared between batches, so failures add up over
        /// repeated posts until a live post succeeds or the usage is deferred, either of which
        /// removes the entry.
        /// </summary>
        private IDictionary<Guid, int> _failedUploadCounts = new Dictionary<Guid, int>();
        /// <summary>
        /// Retry limit per usage id for the current batch. It is cleared at the start of each
        /// PostMultipleUsages call and filled while entries are built; a usage missing here counts
        /// as a limit of 0.
        /// </summary>
        private IDictionary<Guid, int> _maxRetryAttempts = new Dictionary<Guid, int>();
        /// <summary>
        /// Static and replaced by each constructor with the resolver's path, so the path of the
        /// most recently built instance is the one all instances use.
        /// </summary>
        private static DirectoryInfo UncommittedUsageDirectoryPath = new DirectoryInfo(MachineConfiguration.UncommittedUsageCsvPath);
        /// <summary>
        /// Deferral events gathered during a batch and handed to the license manager in one call at
        /// its end.
        /// </summary>
        private List<UsageDeferredEvent> _toBeDeferredUsages = new List<UsageDeferredEvent>();

        /// <summary>
        /// Constructs the usage handler
        /// </summary>
        /// <param name="dbManager">The database manager</param>
        /// <param name="ulasClient">Object to facilitate GetMachineUsage calls</param>
        /// <param name="policyProvider">Used when having to get policies to retrieve data needed for ULAS posting</param>
        /// <param name="policyHelperFactory">Used to retrieve data needed for ULAS posting from the poliy directly when it's missing from database calls</param>
        public UsageHandler(IDbManager dbManager, IUlasClient ulasClient, IPolicyProvider policyProvider, IPolicyHelperFactory policyHelperFactory,
            IMachineConfigResolver machineConfigResolver, IAccessKeyProvider accessKeyProvider, IAuthentication authProvider, ICFSProvider cfsProvider, 
            ICloudTokenHandler cloudTokenHandler, IAzureManager azureManager)
        {
            _dbManager = dbManager;
            _ulasClient = ulasClient;
            _policyProvider = policyProvider;
            _policyHelperFactory = policyHelperFactory;
            _machineConfigResolver = machineConfigResolver;
            _accessKeyProvider = accessKeyProvider;
            _authProvider = authProvider;
            _cfsProvider = cfsProvider;
            _cloudTokenHandler = cloudTokenHandler;
            _azureManager = azureManager;

            // Replaces the static default with the resolver's path before the directory is
            // created, so the folder is made where this instance's configuration points.
            UncommittedUsageDirectoryPath = new DirectoryInfo(_machineConfigResolver.UncommittedUsageCsvPath);

            CreateUncommitedUsageDirectory();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Post multiple usages from database to ULAS
        /// </summary>
        /// <param name="usagesFromDb">List of usages to post</param>
        public void PostMultipleUsages(List<UsageInfo> usagesFromDb)
        {
            lock (postLock) // only post one set of usages at a time
            {
                Logger.TraceFormat($"{MethodBase.GetCurrentMethod().Name} called with [{usagesFromDb.Count()}] usages.");

                // An empty list returns here, before the per-batch state is cleared, so the
                // previous batch's limits and deferral events stay in place.
                if (usagesFromDb.Count == 0)
                {
                    return;
                }

                // Cleared per batch so that limits and deferral events from an earlier batch do
                // not carry into this one; failure counts are not cleared here.
                _maxRetryAttempts.Clear();
                _toBeDeferredUsages.Clear();
                var accessKeyUsageLogEntryList = new List<AccessKeyUsageLogEntry>();
                // Read once, so every entry in the batch uses the same anonymize setting.
                bool anonymizeUsage = _dbManager.AnonymizeUsage();
                foreach (var usageInfo in usagesFromDb)
                {
                    // Null comes back for usages skipped because a valid cloud token covers them
                    // and for entries that could not be built; both are left out of the post.
                    var accessKeyUsageLogEntry = CreateUsageLogEntry(usageInfo, anonymizeUsage);

                    if (accessKeyUsageLogEntry != null)
                    {
                        accessKeyUsageLogEntryList.Add(accessKeyUsageLogEntry);
                    }
                }

                // Must run before the split below: in server mode it gives key-less entries the
                // server access key, which moves them into the access-key post.
                PopulateAccessKeyInfo(accessKeyUsageLogEntryList);

                var usagesToPostWithOutAccessKey = accessKeyUsageLogEntryList.Where(usageLog => usageLog.AccessKey.IsNullOrWhiteSpace())
                    .Select(log => log.UsageLog).ToList();
                var usagesToPostWithAccessKey = accessKeyUsageLogEntryList.Where(usageLog => !usageLog.AccessKey.IsNullOrWhiteSpace()).ToList();

                // Key-less entries go out in one batch call and keyed entries in another; each
                // call's handlers update counts and may add deferral events.
                PostNormalUsage(usagesToPostWithOutAccessKey);
                PostAccessKeyUsage(usagesToPostWithAccessKey);

                // Deferral events from both posts are reported together, and only when at least
                // one usage reached its retry limit.
                if (_toBeDeferredUsages.Any())
                {
                    LicenseManager.GetManager().NotifyUsageDeferred(_toBeDeferredUsages);
                }
            }
        }

        /// <summary>
        /// Creates the log entry for ULAS to post from the local database env.
        /// </summary>
        /// <param name="usageInfo">The usage from DB.</param>
        /// <param name="anonymizeUsage">indicates if the usage should be anonymized.</param>
        /// <returns></returns>
        private AccessKeyUsageLogEntry CreateUsageLogEntry(UsageInfo usageInfo, bool anonymizeUsage)
        {
            try
            {
                // A valid cloud token for the product and feature means this usage is not sent
                // from here; null is returned without touching any retry state.
                if (_cloudTokenHandler.ValidCloudToken(usageInfo.ProductId, usageInfo.FeatureString))
                {
                    Logger.Error($"{MethodBase.GetCurrentMethod().Name} - Cloud token valid for product {usageInfo.ProductId}, skipping usage send");

                    return null;
                }

                // Handle Missing policy information.
                // The insertion of usage by cloud service updates the UltimateId only. In this case, the rest of info would always be missing.
                // This happens when policy data isn't available at the time when the cloud service tries to insert new usage. 
                // We are trying to retrieve missing policy info from stored policy.
                bool missingInfoRetrieved = PopulateMissingPolicyInfo(usageInfo);
                // Throwing sends control to the catch below, so a record whose policy data cannot
                // be found counts as a failed post attempt.
                if (!missingInfoRetrieved)
                {
                    throw new Exception("Usage record missing required data and retrieval was unsucessful");
                }

                // Recorded only once the policy data is complete, because
                // PopulateMissingPolicyInfo may have just filled RetryAttempts from the policy.
                _maxRetryAttempts[usageInfo.UsageId] = usageInfo.RetryAttempts;

                var realUsername = GetUsername(usageInfo, anonymizeUsage);
                var realMachineName = GetMachineName(usageInfo.MachineSID, anonymizeUsage);

                // EventTimeUtc is the time the entry is built, not a time taken from the usage
                // record. The principal and securable ids are sent as strings, and Version is the
                // product version's VersionID.
                var usage = new UsageLogEntry
                {
                    UsageId = usageInfo.UsageId,
                    CorrelationId = usageInfo.SessionId,
                    CountryIso = usageInfo.CountryIso,
                    EventTimeUtc = DateTime.UtcNow,
                    FeatureString = usageInfo.FeatureString,
                    HostName = realMachineName,
                    HostSid = usageInfo.MachineSID,
                    ImsUserId = usageInfo.ImsId,
                    LogSource = LogPostingSource.Client,
                    LogVersion = (double) usageInfo.LogVersion,
                    PolicyFileId = usageInfo.PolicyId,
                    PrincipalId = $"{usageInfo.PrincipalId}",
                    ProductId = usageInfo.ProductId,
                    ProjectId = usageInfo.ProjectId,
                    SecurableId = $"{usageInfo.SecurableId}",
                    UltimateId = usageInfo.UltimateId,
                    UsageType = usageInfo.UsageType,
                    UserName = realUsername,
                    UserSid = usageInfo.UserSID,
                    Version = usageInfo.ProductVersion.VersionID,
                    MasterId = usageInfo.MasterId,
                    UsageLogAttributes = usageInfo.AdditionalUlasInfo
                };

                Logger.Trace("CreateUsageLogEntry - Usage entry created");

                var newAccessKeyUsageLogEntry = new AccessKeyUsageLogEntry
                {
                    UsageLog = usage,
                };

                // Only usages bound to a named access key get one here; the others are left to
                // PopulateAccessKeyInfo, which may assign the server key.
                if (!string.IsNullOrWhiteSpace(usageInfo.UseNamedAccessKey))
                {
                    Logger.Trace("CreateUsageLogEntry - Named access key present. Retrieving access key");

                    newAccessKeyUsageLogEntry.AccessKey = _accessKeyProvider.GetNamedAccessKey(usageInfo.UseNamedAccessKey, false);
                }

                return newAccessKeyUsageLogEntry;
            }
            catch (Exception exception)
            {
                Logger.Error($"Exception happened when creating usage logs with error: " + exception.PrintAllExceptions());

                // When the failure happened before the policy limit was recorded, a limit of 3 is
                // used, so the record is deferred on its third failure. For example, counts of 1
                // and 2 stay live, and a count of 3 reaches the limit.
                if (!_maxRetryAttempts.ContainsKey(usageInfo.UsageId))
                {
                    _maxRetryAttempts[usageInfo.UsageId] = 3;
                }
                // Counts this as a failed attempt, which may move the usage to the cold path and
                // queue a deferral event.
                CheckFailedPostRetryThreshold(usageInfo.UsageId, usageInfo.ProductId, usageInfo.FeatureString, usageInfo.ProductVersion);
            }

            // Reached only after the catch, since every path through the try returns.
            Logger.Error($"{MethodBase.GetCurrentMethod().Name} - Error when creating usage entry to post for Product [{usageInfo.ProductId}] FeatureString [{usageInfo.FeatureString}]");
            return null;
        }
        #endregion

        #region Populate Missing Policy Info

        /// <summary>
        /// Get missing policy info like ultimateId, CountryISO, etc from policy data if any of these items are missing.
        /// This method primarily targets the use cases when the cloud service insert the initial active usage, 
        /// relying on the fact that any missing info would be updated with the offline active usage check.
        /// But in cases when the cloud service starts and policy data is not available at that time it will have misssing fields in the database.
        /// </summary>
        /// <param name="usage">The usage.</param>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        public bool PopulateMissingPolicyInfo(UsageInfo usage, Policy policy = null)
        {
            // A null usage is reported as not populated, which CreateUsageLogEntry treats as a
            // failure.
            if (usage == null)
            {
                return false;
            }

            // Handle Missing policy information.
            // The insertion of usage by cloud service updates the UltimateId only. In this case, the rest of info would always be missing.
            // This happens when policy data isn't available at the time when the cloud service tries to insert new usage. 
            // We are trying to retrieve missing policy info from stored policy.
            if (usage.UltimateId == 0 ||
                usage.RetryAttempts == 0 ||
                (usage.CountryIso == string.Empty) ||
                (usage.SecurableId == Guid.Empty) ||
                (usage.PrincipalId == Guid.Empty) ||
                (usage.PolicyId == Guid.Empty))
            {
                // Any one missing field makes the whole block run. Each field is then filled only
                // if it is still empty, so values already in the record are kept.
                Logger.Warn("Required usage information not present in database. Attempting to retrieve");

                // With no policy passed in, the stored policy is looked up by user, product,
                // feature, entitlement project and named key. EntitlementProjectId must be a GUID
                // string, or the Guid constructor throws.
                PolicyInfoForUsage policyInfo = policy == null ? GetPolicyInfoForUsage(usage.ImsId, usage.ProductId, usage.FeatureString, new Guid(usage.EntitlementProjectId), usage.UseNamedAccessKey)
                                                               : GetPolicyInfoForUsage(policy, usage.ProductId, usage.FeatureString);

                // An UltimateId of 0 is taken as a failed lookup; a null CountryIso is turned into
                // an empty string before false is returned.
                if (policyInfo.UltimateId == 0)
                {
                    Logger.Error($"PopulateMissingPolicyInfo - Unable to retrieve policy info for usage [{usage.UsageId}] with UserSid [{usage.UserSID}]");
                    usage.CountryIso = usage.CountryIso ?? String.Empty;
                    return false;
                }

                if (usage.UltimateId == 0)
                {
                    usage.UltimateId = policyInfo.UltimateId;
                }

                if (usage.MasterId == 0)
                {
                    usage.MasterId = policyInfo.MasterId;
                }

                if (usage.RetryAttempts == 0)
                {
                    usage.RetryAttempts = policyInfo.RetryAttempts;
                }

                if (usage.CountryIso == string.Empty)
                {
                    usage.CountryIso = policyInfo.CountryIso;
                }

                if (usage.SecurableId == Guid.Empty)
                {
                    usage.SecurableId = policyInfo.SecurableId;
                }

                if (usage.PrincipalId == Guid.Empty)
                {
                    usage.PrincipalId = policyInfo.PrincipalId;
                }

                if (usage.PolicyId == Guid.Empty)
                {
                    usage.PolicyId = policyInfo.PolicyId;
                }
            }

            return true;
        }

        /// <summary>
        /// Populates the UsageInfo which is a record in the database with the additional database fields that are used to upload to ULAS with the policy that is passed in.
        /// </summary>
        /// <param name="usage">The usage record found in the database that needs the additional fields populated.</param>
        /// <param name="policy">The policy that is being used to populate the database with the additional fields.</param>
        /// <returns>true if populated successfully, false if there is no policy.</returns>
        public bool PopulateInitialPolicyInfo(UsageRecord usage, Policy policy = null)
        {
            // Unlike PopulateMissingPolicyInfo, this overwrites every policy-derived field,
            // AdditionalUlasInfo included, whether or not it was already set.
            PolicyInfoForUsage policyInfo = new PolicyInfoForUsage();
            var forceNewPolicy = false;

            if (policy == null)
            {
                // The first lookup uses the stored policy only. If it yields nothing, a second
                // call is made with forceNewPolicy set to true.
                policy = _policyProvider.GetStoredPolicy(usage.ImsId, usage.ProductId, usage.FeatureString, forceNewPolicy, new Guid(usage.EntitlementProjectId), usage.UseNamedAccessKey);

                if (policy == null) //retry one more time - after trying to refetch policy from web
                {
                    forceNewPolicy = true;
                    policy = _policyProvider.GetStoredPolicy(usage.ImsId, usage.ProductId, usage.FeatureString, forceNewPolicy, new Guid(usage.EntitlementProjectId), usage.UseNamedAccessKey);
                }
            }

            // A passed-in policy skips both lookups, so reaching here with null means both lookups
            // failed.
            if (policy == null)
            {
                Logger.Error($"PopulateInitialPolicyInfo - Unable to retrieve policy info for usage [{usage.UsageId}] with UserSid [{usage.UserSID}]");
                usage.CountryIso = usage.CountryIso ?? string.Empty;
                return false;
            }

            policyInfo = GetPolicyInfoForUsage(policy, usage.ProductId, usage.FeatureString);
            usage.UltimateId = policyInfo.UltimateId;
            usage.MasterId = policyInfo.MasterId;
            usage.RetryAttempts = policyInfo.RetryAttempts;
            usage.CountryIso = policyInfo.CountryIso;
            usage.SecurableId = policyInfo.SecurableId;
            usage.PrincipalId = policyInfo.PrincipalId;
            usage.PolicyId = policyInfo.PolicyId;
            usage.AdditionalUlasInfo = policyInfo.AdditionalUlasInfo;

            return true;
        }

        /// <summary>
        /// Gets the policy information for usage from policy provider.
        /// </summary>
        /// <param name="imsId">The ims identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="featureString">The feature string.</param>
        /// <param name="entitlementProjectId">The entitlement project identifier.</param>
        /// <param name="namedAccessKey">The named access key.</param>
        /// <returns></returns>
        private PolicyInfoForUsage GetPolicyInfoForUsage(Guid imsId, int productId, string featureString, Guid entitlementProjectId, string namedAccessKey)
        {
            // Returned unchanged when any step fails, so callers then see the default values of
            // PolicyInfoForUsage.
            PolicyInfoForUsage policyInfo = new PolicyInfoForUsage();

            try
            {
                var policy = _policyProvider.GetStoredPolicy(imsId, productId, featureString, false, entitlementProjectId, namedAccessKey);
                if (policy == null)
                {
                    // Only the product whose id equals CONNECTION_CLIENT_PID gets a second chance:
                    // a policy is searched for or requested with a session context that holds just
                    // the user and the product.
                    if (productId == LicenseManager.CONNECTION_CLIENT_PID)
                    {
                        Logger.Debug("CC Usage; No stored policy - try requesting one");
                        var product = new Product()
                        {
                            FeatureString = featureString,
                            Id = productId
                        };
                        var sessionContext = new SessionContext()
                        {
                            ImsId = imsId,
                            Product = product
                        };
                        policy = _policyProvider.SearchForOrRequestPolicy(sessionContext);
                    }

                    if (policy == null)
                    {
                        // Thrown only to reach the shared catch, which logs the error and returns
                        // the empty info.
                        throw new Exception("Unable to find policy");
                    }
                }

                return GetPolicyInfoForUsage(policy, productId, featureString);
            }
            catch (Exception e)
            {
                Logger.Error("Error obtaining Policy information for usage record: " + e.PrintAllExceptions());
            }

            return policyInfo;
        }

        /// <summary>
        /// Gets the policy information for usage from a policy obeject passed in.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="featureString">The feature string.</param>
        /// <returns></returns>
        private PolicyInfoForUsage GetPolicyInfoForUsage(Policy policy, int productId, string featureString)
        {
            PolicyInfoForUsage policyInfo = new PolicyInfoForUsage();
                
            // A null feature string is treated as empty before the lookups below, which compare
            // feature strings ignoring case.
            if (featureString == null)
            {
                featureString = string.Empty;
            }
            // The policy helper answers the per-product questions: retry limit, extra ULAS
            // attributes and practitioner capping.
            var policyHelper = _policyHelperFactory.InterpretPolicy(policy);

            var retryAttempts = policyHelper.HotpathRetryAttempts(productId, featureString);
            // The first securable entry whose product id matches and whose feature string matches,
            // ignoring case, supplies the securable id. If no entry matches or there is no
            // securable data, the result is Guid.Empty.
            var securableId = policy.SecurableData?.Where(data => data.ProductId.Equals(productId) && String.Equals(data.FeatureString, featureString, StringComparison.OrdinalIgnoreCase))
                .Select(data => data.SecurableId).FirstOrDefault() ?? Guid.Empty;
            // The principal comes from the first ACL for that securable id; if there is none, or
            // no ACL list, the result is Guid.Empty.
            var principalId = policy.ACLs?.Where((acl) => acl.SecurableId.Equals(securableId)).Select(acl => acl.PrincipalId).FirstOrDefault() ?? Guid.Empty;
            // Uses the same product and feature match as the securable id, giving 0 when nothing
            // matches.
            var masterId = policy.SecurableData?.Where(data => data.ProductId.Equals(productId) && String.Equals(data.FeatureString, featureString, StringComparison.OrdinalIgnoreCase)).Select(master => master.MasterId).FirstOrDefault() ?? 0;
            Logger.TraceFormat("{0} securableId is [{1}] and principalId is [{2}].", MethodBase.GetCurrentMethod().Name, securableId.ToString(), principalId.ToString());

            //Convert Ultimate Id
            long ultimateId = 0;
            // A missing or non-numeric UltimateSAPId leaves ultimateId at 0, which
            // PopulateMissingPolicyInfo reads as a failed lookup.
            long.TryParse(policy.UserData.UltimateSAPId, out ultimateId);
            Logger.TraceFormat("{0} ultimateId is [{1}].", MethodBase.GetCurrentMethod().Name, ultimateId);

            var additionalUlasInfo = policyHelper.GetAdditionalULASInfo(productId, featureString);

            // Written after the helper's attributes, so it replaces any CappedPractitioner key the
            // helper returned; the value is the bool's text, True or False.
            additionalUlasInfo["CappedPractitioner"] = policyHelper.IsPractitionerCapped(productId, featureString).ToString();

            //Add the product ulas info
            var productAdditionalUlasInfo = _dbManager.GetAdditionalUlasInfo();
            // Database attributes are copied in last, so on a shared key the database value wins.
            // For example, if the helper gives K=A and the database gives K=B, the result is K=B.
            productAdditionalUlasInfo.ToList().ForEach(x => additionalUlasInfo[x.Key] = x.Value);

            policyInfo.UltimateId = ultimateId;
            policyInfo.MasterId = masterId;
            policyInfo.RetryAttempts = retryAttempts;
            policyInfo.CountryIso = policy.UserData.UsageCountryISO;
            policyInfo.SecurableId = securableId;
            policyInfo.PrincipalId = principalId;
            policyInfo.PolicyId = policy.PolicyId;
            policyInfo.AdditionalUlasInfo = additionalUlasInfo;

            return policyInfo;
        }

        #endregion

        #region Post Usage

        /// <summary>
        /// Fills in the access key and remote SID of the usages that have to be posted with an access key.
        /// </summary>
        /// <param name="usageLogs"></param>
        private void PopulateAccessKeyInfo(List<AccessKeyUsageLogEntry> usageLogs)
        {
            // Read once for the whole list.
            var serverModeEnabled = _machineConfigResolver.ServerModeEnabled;
            foreach (var usageLog in usageLogs)
            {
                var accessKey = usageLog.AccessKey;
                string remoteSid = null;
                // Entries with neither their own key nor server mode are left untouched, so they
                // keep a null key and are posted as normal usage.
                if (!accessKey.IsNullOrWhiteSpace() || serverModeEnabled)
                {
                    // In server mode, an entry without a named key gets the server access key. If
                    // it also has no user id, the server user id is used.
                    if (serverModeEnabled && accessKey.IsNullOrWhiteSpace())
                    {
                        accessKey = _accessKeyProvider.GetAccessKey(true);

                        if (usageLog.UsageLog.ImsUserId == Guid.Empty)
                        {
                            usageLog.UsageLog.ImsUserId = _accessKeyProvider.ServerUserId;
                        }
                    }

                    // For keys below ultimate level, this machine's real SID is sent as the remote
                    // SID; ultimate-level keys leave it null.
                    var accessKeyIsUltimateLevel = _accessKeyProvider.IsUltimateLevelAccessKey(accessKey);
                    if (!accessKeyIsUltimateLevel)
                    {
                        remoteSid = HostInfo.GetRealMachineSID();
                    }

                    usageLog.AccessKey = accessKey;
                    usageLog.RemoteSid = remoteSid;
                }
            }
        }

        /// <summary>
        /// Post Usage to ULAS that does not need an access key used. It is User based.
        /// </summary>
        /// <param name="usagesToPost">The usages to post.</param>
        /// <param name="successAction">Action has to be taken if post success.</param>
        /// <param name="failureAction">Action has to be taken if post failed.</param>
        private void PostNormalUsage(List<UsageLogEntry> usagesToPost, Action<List<UsageLogEntry>> successAction = null, Action<List<UsageLogEntry>, IList<BadData>, Exception> failureAction = null)
        {
            if (usagesToPost.Count == 0)
            {
                return;
            }

            // The defaults are the live-path handlers; TryPostDeferredUsage passes its own so that
            // the deferred handlers run instead.
            if (successAction == null)
            {
                successAction = (usages) => HandleLivePostingSuccess(usages);
            }

            if (failureAction == null)
            {
                failureAction = (usage, badDataList, exception) =>
                    HandlePostingFailed(usage, badDataList, exception);
            }

            try
            {
                Logger.Debug("Posting non-AccessKey usage logs");
                // Blocks on the async call; a thrown error arrives through Task.Result and is
                // handled by the catch.
                var response = Task.Run(async () => await _ulasClient.PostClientBatchLogAsync(usagesToPost.ToArray())).Result;

                Logger.Debug($"Non-AccessKey posting response status: [{response.Status}] with requestId [{response.RequestId}]");

                // Any status other than Success is treated as a partial failure, in which only
                // usages named in BadData by UsageId count as failed.
                if (response.Status == LogPostingResponseStatus.Success)
                {
                    Logger.Debug($"Posting of {usagesToPost.Count()} usages successfull");

                    successAction(usagesToPost);
                }
                else
                {
                    // For example, if 10 usages are posted and BadData lists 2, the 2 go to the
                    // failure handler and the other 8 go to the success handler.
                    Logger.Debug($"Posting of {response.BadData.Count()} usages failed");
                    Logger.Debug($"Posting of {usagesToPost.Count() - response.BadData.Count()} usages successfull");

                    // get usages that failed
                    var usagesFailed = usagesToPost.Where(log => response.BadData.Any(badData => badData.UsageId == log.UsageId)).ToList();

                    var usagesSuccess = usagesToPost.Except(usagesFailed).ToList();

                    // Both handlers run, success first, and each receives only its own subset;
                    // either subset may be empty.
                    successAction(usagesSuccess);
                    failureAction(usagesFailed, response.BadData, null);
                }
            }
            catch (Exception exception)
            {
                Logger.Error($"Exception happened when Posting Non-AccessKey Usage Logs with error: " + exception.PrintAllExceptions());
                Logger.Error(exception.InnerException?.PrintAllExceptions() ?? string.Empty);

                // On an exception, every usage in the batch is treated as failed, with no BadData.
                failureAction(usagesToPost, null, exception);
            }
        }

        /// <summary>
        /// Post Usage to ULAS that needs an access key used.
        /// </summary>
        /// <param name="usagesToPost">The usages to post.</param>
        /// <param name="successAction">Action has to be taken if post success.</param>
        /// <param name="failureAction">Action has to be taken if post failed.</param>
        private void PostAccessKeyUsage(List<AccessKeyUsageLogEntry> usagesToPost, Action<List<UsageLogEntry>> successAction = null, Action<List<UsageLogEntry>, IList<BadData>, Exception> failureAction = null)
        {
            if (usagesToPost.Count == 0)
            {
                return;
            }

            if (successAction == null)
            {
                successAction = (usages) => HandleLivePostingSuccess(usages);
            }

            if (failureAction == null)
            {
                failureAction = (usage, badDataList, exception) =>
                    HandlePostingFailed(usage, badDataList, exception);
            }

            try
            {
                Logger.Trace("Posting AccessKey usage logs");
                // Keyed entries are sent with PostClientLogAsync, which receives the access-key
                // wrappers rather than bare log entries.
                var response = Task.Run(async () => await _ulasClient.PostClientLogAsync(usagesToPost.ToArray())).Result;

                Logger.TraceFormat($"AccessKey posting response status: [{response.Status}] with requestId [{response.RequestId}]");

                if (response.Status == LogPostingResponseStatus.Success)
                {
                    Logger.Debug($"Posting of {usagesToPost.Count()} usages successfull");

                    // The handlers take bare log entries, so the access-key wrappers are unwrapped
                    // first.
                    successAction(usagesToPost.Select(entry => entry.UsageLog).ToList());
                }
                else
                {
                    Logger.Debug($"Posting of {response.BadData.Count()} usages failed");
                    Logger.Debug($"Posting of {usagesToPost.Count() - response.BadData.Count()} usages successfull");

                    // get usages that failed
                    var usagesFailed = usagesToPost.Select(acLog => acLog.UsageLog).Where(log => response.BadData.Any(badData => badData.UsageId == log.UsageId)).ToList();

                    var usagesSuccess = usagesToPost.Select(acLog => acLog.UsageLog).Except(usagesFailed).ToList();

                    successAction(usagesSuccess);
                    failureAction(usagesFailed, response.BadData, null);
                }
            }
            catch (Exception exception)
            {
                Logger.Error($"Exception happened when Posting AccessKey Usage Logs with error: " + exception.PrintAllExceptions());

                failureAction(usagesToPost.Select(usages => usages.UsageLog).ToList(), null, exception);
            }
        }
        #endregion

        #region Post Success/Failure Actions

        /// <summary>
        /// Live-path success handler. It clears each usage's failure count and reports it as posted
        /// on the hot path, then records the last successful post and the last sent time for each
        /// product, feature and user.
        /// </summary>
        private void HandleLivePostingSuccess(List<UsageLogEntry> usagesPosted)
        {
            // Nothing is recorded when the subset is empty, which happens when every usage in a
            // partial response failed.
            if (usagesPosted.Count() == 0)
            {
                return;
            }

            var usageDetails = new List<(int, string, Guid)>();
            foreach (var usg in usagesPosted)
            {
                usageDetails.Add((usg.ProductId, usg.FeatureString, usg.ImsUserId));

                _failedUploadCounts.Remove(usg.UsageId);

                NotifyPostingSuccess(usg);
            }

            _dbManager.SetLastSuccessfulCcUsagePost();

            _dbManager.UpdateLastUsageSentTime(usageDetails);

            // Usage file cleanup runs in the background and is not awaited, so its errors do not
            // reach this method.
            Task.Run(() => _dbManager.CleanUsageFiles());
        }

        /// <summary>
        /// For each failed usage, a message is chosen and the failure is reported. Unless deferring
        /// is turned off, the failure is also counted toward the retry limit.
        /// </summary>
        private void HandlePostingFailed(List<UsageLogEntry> usagesFailed, IList<BadData> badDataList = null, Exception exception = null, bool defferUsage = true)
        {
            foreach (var usage in usagesFailed)
            {
                string failedPostDetails;
                // A BadData entry for the usage supplies the service's own message, which takes
                // priority over the exception checks.
                if (!badDataList.IsNullOrDefault() && badDataList.Any(badData => badData.UsageId == usage.UsageId))
                {
                    failedPostDetails = badDataList.First(badData => badData.UsageId == usage.UsageId).Message;
                }
                else if ((exception?.InnerException?.InnerException?.Message ?? String.Empty).Contains("name could not be resolved"))
                {
                    // Chosen when the message two inner exceptions deep contains the
                    // name-resolution text; a shorter or missing exception chain falls through to
                    // the unknown message.
                    failedPostDetails = $"Usage with ID [{usage.UsageId}] failed to post because ULAS could not be reached.";
                }
                else
                {
                    failedPostDetails = $"Usage with ID [{usage.UsageId}] failed to post due to unknown exception.";
                }

                Logger.Debug(failedPostDetails);

                NotifyPostingFailure(usage, failedPostDetails);

                // TryPostDeferredUsage turns this off, so failures of usages that are already
                // deferred do not count toward the retry limit here.
                if (defferUsage)
                {
                    // The numeric Version is split into four 16-bit parts, highest bits first. For
                    // example, 0x0001000200030004 becomes 1, 2, 3, 4.
                    CheckFailedPostRetryThreshold(usage.UsageId, usage.ProductId, usage.FeatureString, new Cloud.ThickClient.Version((int)(usage.Version >> 48 & 0xFFFF), (int)(usage.Version >> 32 & 0xFFFF), (int)(usage.Version >> 16 & 0xFFFF), (int)(usage.Version & 0xFFFF)));
                }
            }
        }

        /// <summary>
        /// Deferred-path success handler. Posted entries are matched back to their database
        /// records, and each record is written as a CSV line, moved to the hot path and reported; a
        /// QuickUsage record is also switched to Continuing.
        /// </summary>
        private void HandleDeferredPostingSuccess(List<UsageLogEntry> usagesPosted, List<UsageInfo> dbUsages, bool anonymizeUsage)
        {
            if (usagesPosted.Count() == 0)
            {
                return;
            }

            var usageDetails = new List<(int, string, Guid)>();
            // Matching by UsageId ties each posted entry to its database record; records not in
            // usagesPosted are skipped.
            List<UsageInfo> successfulUsages = dbUsages.Where(dbUsg => usagesPosted.Any(usgPst => usgPst.UsageId == dbUsg.UsageId)).ToList();

            Dictionary<string, StringBuilder> virtualCSVs = new Dictionary<string, StringBuilder>();

            foreach (var usg in successfulUsages)
            {
                CreateVirtualCSVFile(virtualCSVs, usg, anonymizeUsage);

                _dbManager.SetUsageReportPathType(usg.UsageId, (int)ReportPathType.Hot);

                usageDetails.Add((usg.ProductId, usg.FeatureString, usg.ImsId));

                NotifyPostingSuccess(usg);

                // Clear QuickUsage state.
                if (usg.UsageType == UsageType.QuickUsage.ToString())
                {
                    // Uses the Guid overload, which looks the usage up among active usages and
                    // splits it with CopyAndEndUsage before setting the type.
                    ChangeUsageType(usg.UsageId, UsageType.Continuing);
                }
            }

            _dbManager.SetLastSuccessfulCcUsagePost();

            _dbManager.UpdateLastUsageSentTime(usageDetails);

            // Runs after the database updates. Each CSV that fails to upload is saved to disk,
            // where UploadUncommitedCSVs picks it up later.
            UploadOrSaveVirtualCSVs(virtualCSVs);

            Task.Run(() => _dbManager.CleanUsageFiles());
        }

        #endregion

        #region Retry Handling

        /// <summary>
        /// Returns true when the usage was deferred. Each call adds one to the usage's failure
        /// count. When the count reaches the batch's limit, the usage is set to the cold path, its
        /// count is removed and a deferral event is queued.
        /// </summary>
        private bool CheckFailedPostRetryThreshold(Guid usageId, int productId, string featureString, Cloud.ThickClient.Version productVersion)
        {
            try
            {
                Logger.TraceFormat($"Recording failed active usage post: [{usageId}]");

                if (_failedUploadCounts.ContainsKey(usageId))
                {
                    _failedUploadCounts[usageId] = _failedUploadCounts[usageId] + 1;
                }
                else
                {
                    _failedUploadCounts[usageId] = 1;
                }

                // A usage with no recorded limit counts as 0, so its first failure reaches the
                // limit. For example, a limit of 2 gives false on the first failure and true on
                // the second.
                var maxRetryAttempts = _maxRetryAttempts.ContainsKey(usageId) ? _maxRetryAttempts[usageId] : 0;
                if (_failedUploadCounts[usageId] >= maxRetryAttempts)
                {
                    Logger.TraceFormat($"Deferring usage [{usageId}] to cold path after {_failedUploadCounts[usageId]} attempts");

                    _dbManager.SetUsageReportPathType(usageId, (int)ReportPathType.Cold);

                    _failedUploadCounts.Remove(usageId);

                    UsageDeferredEvent usgDef = new UsageDeferredEvent()
                    {
                        UsageId = usageId,
                        ProductId = productId,
                        FeatureString = featureString,
                        ProductVersion = productVersion
                    };
                    _toBeDeferredUsages.Add(usgDef);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any error is logged and reported as not deferred.
                Logger.ErrorFormat($"Handling failed active usage post: {e}");
                return false;
            }
        }
        #endregion

        #region CopyAndEndUsage, UpdateUsageEndTime, TrimSleepFromUsage
        /// <summary>
        /// Copies a usage into a new usage that ends at the given end time, and moves the start of the original usage
        /// to the given start time.
        /// </summary>
        /// <param name="originalUsage"></param>
        /// <param name="newUsageEndTime"></param>
        /// <param name="originalUsageStartTime"></param>
        public void CopyAndEndUsage(UsageInfo originalUsage, DateTime? newUsageEndTime = null, DateTime? originalUsageStartTime = null)
        {
            Guid newUsageId;

            // The defaults leave a two-second gap around now: the copy ends one second before and
            // the original restarts one second after. For example, at 12:00:00 the copy ends at
            // 11:59:59 and the original starts at 12:00:01.
            newUsageEndTime = newUsageEndTime ?? DateTime.UtcNow.AddSeconds(-1);
            originalUsageStartTime = originalUsageStartTime ?? DateTime.UtcNow.AddSeconds(1);
            newUsageId = Guid.NewGuid();

            Logger.Debug($"CopyAndEndUsage - Original usage: [{originalUsage.UsageId}] - " + $"New usage: [{newUsageId}].");
            Logger.Debug("New usage ending: [" + newUsageEndTime.Value.ToLocalTime().ToShortTimeString() + "] - " +
                        "Old usage new beginning: [" + originalUsageStartTime.Value.ToLocalTime().ToShortTimeString() + "]");
            // The copy is made first so that it holds the original start time. Then only its end
            // is changed, and the original's start is moved forward.
            _dbManager.CopyRecordToNewUsage(originalUsage.UsageId, newUsageId);
            _dbManager.SetUsageEndTime(newUsageId, newUsageEndTime.Value);
            _dbManager.SetUsageStartTime(originalUsage.UsageId, originalUsageStartTime.Value);
        }

        /// <summary>
        /// Splits a usage across a sleep: the copy covers the span from start to sleep, the
        /// original restarts at wake, and its end is then set to one minute from now.
        /// </summary>
        public void TrimSleepFromUsage(DateTime mostRecentWakeTime,
                                       DateTime mostRecentSleepTime,
                                       UsageInfo usage)
        {
            Logger.Trace("TrimSleepFromUsage -- ProductID : " + usage.ProductId);
            Logger.Trace("TrimSleepFromUsage -- most recent sleep time : " +
                mostRecentSleepTime.ToLocalTime().ToShortTimeString());

            CopyAndEndUsage(usage,
                            newUsageEndTime: mostRecentSleepTime,
                            originalUsageStartTime: mostRecentWakeTime);
            _dbManager.SetUsageEndTime(usage.UsageId, DateTime.UtcNow.AddMinutes(1));
        }

        /// <summary>
        /// Extends a usage's end by the heartbeat interval of its product type. A productId of 0
        /// means the record's own product id is used; an empty usage id, a missing record or a
        /// mismatched product id returns false.
        /// </summary>
        public bool UpdateUsageEndTime(int productId, Guid usageId)
        {
            if (usageId == Guid.Empty)
            {
                Logger.Warn(
                    $"Usage ID ({usageId}) invalid - cannot be used to update usage end time!");
                return false;
            }

            UsageInfo usageInfo = _dbManager.GetUsageInfo(usageId);
            // For example, productId 0 with a record for product 1200 gives 1200, while productId
            // 0 with no record gives 0, which is rejected below.
            productId = (productId == 0) ? usageInfo?.ProductId ?? 0 : productId;

            if (usageInfo == null || productId == 0)
            {
                Logger.Warn(
                    $"Usage (Usage ID={usageId} for Product ID={productId}) not found when attempting to update end time.");
                return false;
            }

            if (productId != usageInfo.ProductId)
            {
                Logger.Warn(
                    $"Usage (Usage ID={usageId} for Product ID={usageInfo.ProductId}) does not match Product ID={productId}.");
                return false;
            }

            // Records whose end is three or more minutes old are left for sleep accounting. For
            // example, with an end of 10:00 and a time of 10:03, now minus three minutes is 10:00,
            // which is not earlier than the end, so there is no update.
            if ((DateTime.UtcNow - TimeSpan.FromMinutes(3)) >= usageInfo.EndTime)
            {
                Logger.Warn($"Endtime of Usage 3 minutes or more ago, skipping update this tick until sleep accounting on usage is completed. (Usage ID={usageId} for Product ID={productId})");
                return false;
            }

            // Starts at the default duration in minutes; only the Desktop, Client and Server
            // product types replace it with the manager's own duration.
            TimeSpan usageHeartBeatInterval =
                new TimeSpan(0, LicenseManager.DEFAULT_LICENSEDURATION_ALL_TYPES, 0);
            switch ((ProductType)usageInfo.ProductType)
            {
                case ProductType.Desktop:
                    usageHeartBeatInterval = new TimeSpan(0, LicenseManager.GetManager().LicenseDurationDesktop, 0);
                    break;
                case ProductType.Client:
                    usageHeartBeatInterval = new TimeSpan(0, LicenseManager.GetManager().LicenseDurationClient, 0);
                    break;
                case ProductType.Server:
                    usageHeartBeatInterval = new TimeSpan(0, LicenseManager.GetManager().LicenseDurationServer, 0);
                    break;
            }
            
            return (UpdateUsageEndTime(usageId, usageHeartBeatInterval));
        }

        /// <summary>
        /// Adds the time span through the database manager and, only if that succeeds, clears the
        /// deletion flag; returning true requires both steps to succeed.
        /// </summary>
        public bool UpdateUsageEndTime(Guid usageId, TimeSpan timeToAdd)
        {
            bool success = false;
            bool endTimeUpdateSuccess = _dbManager.SetUsageEndTime(usageId, timeToAdd);
            if (endTimeUpdateSuccess)
            {
                success = _dbManager.SetUsageDeletionFlag(usageId, false);
            }

            return endTimeUpdateSuccess && success;
        }
        #endregion

        #region Change, Stop the usage
        /// <summary>
        /// Changes the type of every active usage of the product, not only the latest one; each one
        /// is split first.
        /// </summary>
        public void ChangeUsageType(int productId, UsageType usageType)
        {
            var activeUsagesFromDb = _dbManager.GetActiveUsages(); //Get all the active usages from the database
            var activeUsages = (from usg in activeUsagesFromDb
                where usg.ProductId == productId
                orderby usg.StartTime descending //get the most recent start date from the filtered usage list by product id.
                select usg).ToList();
            
            if (activeUsages.Count > 0)
            {
                foreach (var usage in activeUsages)
                {
                    ChangeUsageType(usage, usageType.ToString());
                }
            }
        }
        /// <summary>
        /// Finds the active usage with this id; a usage that is not active is left unchanged.
        /// </summary>
        public void ChangeUsageType(Guid usageId, UsageType usageType)
        {
            var activeUsagesFromDb = _dbManager.GetActiveUsages(); //Get all the active usages from the database
            var usage = (from usg in activeUsagesFromDb
                where usg.UsageId == usageId select usg).OrderByDescending(usg => usg.StartTime).FirstOrDefault();
            if (usage != null)
            {
                ChangeUsageType(usage, usageType.ToString());
            }
        }

        /// <summary>
        /// A switch to QuickUsage is allowed only from Continuing; any other change goes ahead. The
        /// copy made by CopyAndEndUsage ends just before now, and the new type is then set on the
        /// original record, which restarts just after now.
        /// </summary>
        public void ChangeUsageType(UsageInfo usage, string usageType)
        {
            if (usageType == UsageType.QuickUsage.ToString())
            {
                if (usage.UsageType != UsageType.Continuing.ToString())
                {
                    return;
                }
            }
            CopyAndEndUsage(usage);
            _dbManager.SetUsageType(usage.UsageId, usageType);
        }

        /// <summary>
        /// Returns true for a fake cloud-token usage id, which is removed without touching the
        /// database. It also returns true for any usage ended in the database, even if the ULAS
        /// stop fails. It returns false only when the database has no such usage.
        /// </summary>
        public async Task<bool> StopUsage(Guid usageId)
        {
            if (_cloudTokenHandler.RemoveFakeUsageId(usageId))
            {
                return true;
            }
            else if (_dbManager.EndUsageNow(usageId) == false)
            {
                Logger.Warn($"StopUsage() - Usage ({usageId}) not found when attempting to end usage in database.");
                return false;
            }

            // Runs after the database end, and its result is only logged.
            bool ulasSuccess = await StopUlasUsage(usageId);
            if (ulasSuccess == false)
            {
                Logger.Warn($"StopUsage() - Usage ({usageId}) not found when attempting to end usage in ULAS.");
            }

            Logger.Trace($"StopUsage() - Returning true, Usage Stopped for Usage ({usageId})");
            return true;
        }

        /// <summary>
        /// Stops each live usage started by the process, one at a time. Returns true if any stop
        /// returned true, and false when no usage matches.
        /// </summary>
        public async Task<bool> StopUsageForProcess(int processId)
        {
            // sanity check
            List<UsageInfo> activeUsages = _dbManager.GetLiveActiveUsages();

            bool bReturnValue = false;

            // make sure we stop all usages
            foreach (var usg in activeUsages.Where(usg => usg.ProcessId == processId))
            {
                // The non-short-circuit | means the awaited stop runs for every matching usage,
                // even after an earlier one has returned true.
                bReturnValue = bReturnValue | await StopUsage(usg.UsageId);
            }

            return bReturnValue;
        }

        /// <summary>
        /// Tells ULAS the machine usage has ended, but only outside server mode, when logged in,
        /// when the record and its stored policy exist, and when no other live usage of the same
        /// product and feature remains; each skipped case returns false.
        /// </summary>
        public async Task<bool> StopUlasUsage(Guid usageId)
        {
            // Skip ULAS StopMachineUsage API call if server mode is enabled
            if (_machineConfigResolver.ServerModeEnabled)
            {
                Logger.Trace("StopUlasUsage() not used in servermode");
                return false;
            }
            
            if (_authProvider.IsLoggedIn() == false && !_machineConfigResolver.ServerModeEnabled)
            {
                Logger.Warn("StopUlasUsage() Not logged into CC or other authentication service, skipping ULAS StopMachineUsage call");
                return false;
            }

            UsageInfo usage = _dbManager.GetUsageInfo(usageId);
            if (usage == null)
            {
                Logger.Debug($"StopUlasUsage => Unable to get usage info from LicenseService.db for usageid = {usageId}");
                return false;
            }

            // Any remaining live usage for the product and feature keeps the ULAS usage open.
            var activeUsages = _dbManager.GetLiveActiveUsages(usage.ProductId, usage.FeatureString);

            if (activeUsages.Count > 0)
            {
                Logger.Debug($"StopUlasUsage => Active usages still running for product other than usageid = {usageId} will not stop ULAS usage until all active usages are stopped");
                return false;
            }

            var machineName = _dbManager.GetMachineNameFromSID(usage.MachineSID);

            // The stored policy is looked up with the IMS id recorded for the user's SID, and it
            // supplies the ultimate id and country for the call.
            Guid realimsId = _dbManager.GetUserImsId(usage.UserSID);
            var policy = _policyProvider.GetStoredPolicy(realimsId, usage.ProductId, usage.FeatureString, false, new Guid(usage.EntitlementProjectId), usage.UseNamedAccessKey);
            if (policy == null)
            {
                Logger.Debug($"StopUlasUsage => Unable to get stored policy for imsUserId = {realimsId}, productId = {usage.ProductId}, featureString = {usage.FeatureString}, projectId = {usage.EntitlementProjectId}, accessKeyName = {usage.UseNamedAccessKey}.");
                return false;
            }

            try
            {
                Logger.Debug("StopUlasUsage() Attempting to send stop usage request");
                ApiResponse response;

                // An empty or null feature string uses the overload without a feature.
                if (String.IsNullOrEmpty(usage.FeatureString))
                {
                    // long.Parse throws on a non-numeric UltimateSAPId, and the catch turns that
                    // into false.
                    response = await _ulasClient.StopMachineUsage(long.Parse(policy.UserData.UltimateSAPId), policy.UserData.UsageCountryISO, usage.ProductId, machineName);
                }
                else
                {
                    response = await _ulasClient.StopMachineUsage(long.Parse(policy.UserData.UltimateSAPId), policy.UserData.UsageCountryISO, usage.ProductId, usage.FeatureString, machineName);
                }
                
                Logger.TraceFormat($"StopUlasUsage() Response Message [{response?.Message}] Request Id: {response?.RequestId} Status: {response?.Status}");
                return response.Status == ApiResponseStatus.Success;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("StopUlasUsage() Error occurred trying to send stop usage request with exception: " + ex.Format());
                return false;
            }
        }

        /// <summary>
        /// Gets the right format of the user name for anonymized or not.
        /// </summary>
        /// <param name="usage">The usage.</param>
        /// <param name="anonymizeUsage">indicates if the usage should be anonymized.</param>
        /// <returns></returns>
        private string GetUsername(UsageInfo usage, bool anonymizeUsage)
        {
            // With anonymizing, the user's SID is sent as the user name. Otherwise the stored name
            // is used, then the name the database holds for the SID, then HostInfo's user name.
            return anonymizeUsage ? usage.UserSID : (usage?.UserName ?? _dbManager.GetUserNameFromSID(usage.UserSID)) ?? HostInfo.GetUserName();
        }

        /// <summary>
        /// Gets the right format of machineSID for anonymized or not.
        /// </summary>
        /// <param name="machineSID">The machine sid.</param>
        /// <returns></returns>
        private string GetMachineName(string machineSID)
        {
            // Reads the anonymize setting on each call; the batch paths use the two-argument
            // overload with a value read once.
            bool anonymizeUsage = _dbManager.AnonymizeUsage();

            return GetMachineName(machineSID, anonymizeUsage);
        }

        /// <summary>
        /// Gets the right format of machineSID for anonymized or not.
        /// </summary>
        /// <param name="machineSID">The machine sid.</param>
        /// <param name="anonymizeUsage">indicates if the usage should be anonymized.</param>
        /// <returns></returns>
        private string GetMachineName(string machineSID, bool anonymizeUsage)
        {
            // With anonymizing, the SID itself is returned as the machine name; otherwise the
            // database name is used, then HostInfo's machine name.
            return anonymizeUsage ? machineSID : (_dbManager.GetMachineNameFromSID(machineSID) ?? HostInfo.GetMachineName());
        }

        #endregion

        #region Notifications to manager

        /// <summary>
        /// Success events built from log entries carry the numeric Version as text. The report path
        /// defaults to Hot; cold callers pass ReportPathType.Cold.
        /// </summary>
        private void NotifyPostingSuccess(UsageLogEntry usage, ReportPathType reportPath = ReportPathType.Hot)
        {
            var usageEvent = new UsagePostEvent
            {
                UsageId = usage.UsageId,
                ImsId = usage.ImsUserId,
                ProductId = usage.ProductId,
                FeatureString = usage.FeatureString,
                ProductVersion = usage.Version.ToString(),
                ProjectId = usage.ProjectId,
                UsageType = usage.UsageType
            };

            LicenseManager.GetManager().NotifyUsagePosted(reportPath, usageEvent);
        }

        /// <summary>
        /// Builds the same event from a database record, for the deferred and CSV paths.
        /// </summary>
        private void NotifyPostingSuccess(UsageInfo usage, ReportPathType reportPath = ReportPathType.Hot)
        {
            var usageEvent = new UsagePostEvent
            {
                UsageId = usage.UsageId,
                ImsId = usage.ImsId,
                ProductId = usage.ProductId,
                FeatureString = usage.FeatureString,
                ProductVersion = usage.ProductVersion.ToString(),
                ProjectId = usage.ProjectId,
                UsageType = usage.UsageType
            };

            LicenseManager.GetManager().NotifyUsagePosted(reportPath, usageEvent);
        }

        /// <summary>
        /// Sends one event per record, all with the same report path.
        /// </summary>
        private void NotifyPostingSuccess(List<UsageInfo> usages, ReportPathType reportPath = ReportPathType.Hot)
        {
            foreach (var usage in usages)
            {
                NotifyPostingSuccess(usage, reportPath);
            }
        }

        /// <summary>
        /// Failure events leave UsageType unset, unlike the success events.
        /// </summary>
        private void NotifyPostingFailure(UsageLogEntry usage, string failureMessage = null)
        {
            var usageEvent = new UsagePostEvent
            {
                UsageId = usage.UsageId,
                ImsId = usage.ImsUserId,
                ProductId = usage.ProductId,
                FeatureString = usage.FeatureString,
                ProductVersion = usage.Version.ToString(),
                ProjectId = usage.ProjectId
            };

            LicenseManager.GetManager().NotifyUsagePostingErrorOccurred(UsagePostingErrorCode.PostingFailed, failureMessage, usageEvent);
        }

        private void NotifyPostingFailure(UsageInfo usage, string failureMessage = null)
        {
            var usageEvent = new UsagePostEvent
            {
                UsageId = usage.UsageId,
                ImsId = usage.ImsId,
                ProductId = usage.ProductId,
                FeatureString = usage.FeatureString,
                ProductVersion = usage.ProductVersion.ToString(),
                ProjectId = usage.ProjectId
            };

            LicenseManager.GetManager().NotifyUsagePostingErrorOccurred(UsagePostingErrorCode.PostingFailed, failureMessage, usageEvent);
        }

        /// <summary>
        /// Sends one failure event per record, all with the same message, which is null by default.
        /// </summary>
        private void NotifyPostingFailure(List<UsageInfo> usages, string failureMessage = null)
        {
            foreach (var usage in usages)
            {
                NotifyPostingFailure(usage, failureMessage);
            }
        }
        #endregion

        #region CSV Files

        /// <summary>
        /// Checks for the folder and creates it on every access, so a folder deleted while running
        /// is made again before use.
        /// </summary>
        public DirectoryInfo UncommittedDirectory
        {
            get
            {
                CreateUncommitedUsageDirectory();
                return UncommittedUsageDirectoryPath;
            }
        }

        /// <summary>
        /// Works on the static path, so it creates whichever folder the latest constructed instance
        /// set.
        /// </summary>
        private void CreateUncommitedUsageDirectory()
        {
            if (!Directory.Exists(UncommittedUsageDirectoryPath.FullName.ToString()))
            {
                Logger.Trace("Uncommitted CSV Directory did not exist, creating it : " + UncommittedUsageDirectoryPath.FullName);
                Directory.CreateDirectory(UncommittedUsageDirectoryPath.FullName);
            }
        }

        /// <summary>
        /// The order matters: nothing happens unless CFS is off and the alerting ping succeeds. CFS
        /// cleanup then runs before the deferred active usages are posted live.
        /// </summary>
        public void TryMovingToLiveUsage()
        {
            var liveAvailable = CheckLiveUsageAvailability();
            if (!liveAvailable)
            {
                return;
            }

            //Clean up active CFS usages after CFS deactivation
            CFSCleanup();

            var deferredActiveUsages = _dbManager.GetActiveDeferredUsages();
            if (deferredActiveUsages.Count == 0)  // no usage to post
            {
                return;
            }

            TryPostDeferredUsage(deferredActiveUsages);
        }

        /// <summary>
        /// Groups every deferred usage not marked for deletion into per-key CSV text and uploads or
        /// saves each CSV. Each key's records are then reported as cold-path posts or failures, and
        /// the records are finally deleted or flagged.
        /// </summary>
        public void SaveEndedOfflineUsagesToCSV()
        {
            // Taken before any work, so the deletion step can skip deleting when the run took more
            // than 30 minutes.
            DateTime startTime = DateTime.UtcNow;

            Dictionary<string, StringBuilder> virtualCSVs = new Dictionary<string, StringBuilder>();

            var anonymizeUsage = _dbManager.AnonymizeUsage();
            List<UsageInfo> deferredUsages = _dbManager.GetDeferredUsages();

            foreach (var usg in deferredUsages)
            {
                if (!usg.MarkedForDeletion)
                {
                    try
                    {
                        Logger.Trace($"Creating a UsageLog file for product {usg.ProductId} and user {usg.UltimateId}");

                        // CFSNoPolicy records get fixed values for type, ultimate id and country.
                        // These are set on the record before the CSV line is built, so they also
                        // form the CSV key.
                        if (usg.ReportPathType == (int)ReportPathType.CFSNoPolicy)
                        {
                            Logger.Trace("Usage is CFSNoPolicy, assigning placeholder values");
                            usg.UsageType = LicenseType.CFSNoPolicy.ToString();
                            usg.UltimateId = 9999999;
                            usg.CountryIso = "XX";
                        }
                        CreateVirtualCSVFile(virtualCSVs, usg, anonymizeUsage);
                    }
                    catch (Exception ex)
                    {
                        // A record whose line cannot be built is reported as failed and is left
                        // out of every CSV.
                        Logger.Error($"Exception happened when Creating Usage Log with error: " + ex.Message);
                        NotifyPostingFailure(usg);
                    }
                }
            }

            try
            {
                foreach (var virtualCSV in virtualCSVs)
                {
                    var success = UploadOrSaveVirtualCSV(virtualCSV.Key, virtualCSV.Value);
                    var fileName = virtualCSV.Key.Split(':');
                    // The key is built as "ProductId:UltimateId" by CreateVirtualCSVFile, so
                    // splitting on ':' gives the product id first and the ultimate id second;
                    // UltimateId is parsed with long.Parse to match its type.
                    int productId = int.Parse(fileName[0]);
                    long ultimateId = long.Parse(fileName[1]);
                    // The outcome of this key's upload or save is applied to all deferred records
                    // with the same product and ultimate id.
                    var successfulUsages = deferredUsages.Where(usg => usg.ProductId == productId && usg.UltimateId == ultimateId).ToList();
                    if (success)
                    {
                        NotifyPostingSuccess(successfulUsages, ReportPathType.Cold);
                    }
                    else
                    {
                        NotifyPostingFailure(successfulUsages);
                    }
                }

                // Runs for the whole deferred list after all CSVs are handled; an exception in the
                // loop above skips it.
                DeleteExpiredUsagesAfterPosting(deferredUsages, startTime);

            }
            catch (Exception ex)
            {
                Logger.Error($"Exception happened when Uploading Deferred Usage Logs with error: " + ex.Message);
            }
        }

        /// <summary>
        /// Live posting needs CFS to be inactive and the alerting-service ping to succeed; a null
        /// response, a non-success status or an exception gives false.
        /// </summary>
        private bool CheckLiveUsageAvailability()
        {
            // Do not post usage if CFS is active on this machine
            if (_cfsProvider.IsCFSActive())
            {
                Logger.Trace("CheckLiveUsageAvailability - CFS is activated, live usage posting paused");
                return false;
            }

            try // Checking whether we can reach the ULAS services
            {
                var pingResponse = _ulasClient.AlertingServicePing();
                var available = pingResponse != null && pingResponse.IsSuccessStatusCode;

                Logger.Trace($"CheckLiveUsageAvailability - returning {available}");
                return available;
            }
            catch (Exception ex)
            {
                Logger.Error($"CheckLiveUsageAvailability - returning false, exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Builds entries as PostMultipleUsages does, but sends QuickUsage as Continuing. It also
        /// uses the deferred success handler and a failure handler that does not count toward retry
        /// limits.
        /// </summary>
        private void TryPostDeferredUsage(List<UsageInfo> usagesFromDb)
        {
            var accessKeyUsageLogEntryList = new List<AccessKeyUsageLogEntry>();
            var anonymizeUsage = _dbManager.AnonymizeUsage();
            foreach (var usageInfo in usagesFromDb)
            {
                var accessKeyUsageLogEntry = CreateUsageLogEntry(usageInfo, anonymizeUsage);

                // CreateUsageLogEntry may not return anything if there's some issue creating the UsageLogEntry obejct (no such policy, broken policy object, etc)
                if ((accessKeyUsageLogEntry?.UsageLog?.UsageType ?? "") == UsageType.QuickUsage.ToString())
                {
                    // The null-safe check above lets null entries pass without error; they are
                    // dropped just below.
                    accessKeyUsageLogEntry.UsageLog.UsageType = UsageType.Continuing.ToString();
                }

                if (accessKeyUsageLogEntry != null)
                {
                    accessKeyUsageLogEntryList.Add(accessKeyUsageLogEntry);
                }
            }

            PopulateAccessKeyInfo(accessKeyUsageLogEntryList);

            var usagesToPostWithOutAccessKey = accessKeyUsageLogEntryList.Where(usageLog => usageLog.AccessKey.IsNullOrWhiteSpace())
                .Select(log => log.UsageLog).ToList();
            var usagesToPostWithAccessKey = accessKeyUsageLogEntryList.Where(usageLog => !usageLog.AccessKey.IsNullOrWhiteSpace())
                .ToList();

            // Both posts share these handlers; the success handler also receives the database
            // records so that it can write CSV lines for them.
            Action<List<UsageLogEntry>> successAction = successfulPostedUsages => HandleDeferredPostingSuccess(successfulPostedUsages, usagesFromDb, anonymizeUsage);

            Action<List<UsageLogEntry>, IList<BadData>, Exception> failureAction =
                (usage, badDataList, exception) => HandlePostingFailed(usage, badDataList, exception, false);

            PostNormalUsage(usagesToPostWithOutAccessKey, successAction, failureAction);
            PostAccessKeyUsage(usagesToPostWithAccessKey, successAction, failureAction);
        }

        /// <summary>
        /// Hands off to the license manager's CFS on-to-off handling when four things hold: active
        /// CFS or Migrated usages remain, CFS answers a ping, CFS is not active, and the last
        /// attempt is more than 15 minutes old.
        /// </summary>
        private void CFSCleanup()
        {
            var activeUsages = _dbManager.GetActiveUsages();

            if (activeUsages.Any(x => x.UsageType == UsageType.CFS.ToString() || x.UsageType == UsageType.Migrated.ToString()) && _cfsProvider.CFSPing() && !_cfsProvider.IsCFSActive())
            {
                DateTime lastCleanUpAttempt = _dbManager.GetLastCFSCleanUpAttempt() ?? DateTime.MinValue;

                //If the last attempt was more than 15 minutes ago, attempt cleanup and store attempt time
                if ((DateTime.Now.ToUniversalTime() - lastCleanUpAttempt).TotalMinutes > 15)
                {
                    // The attempt time is stored before the transition runs, so a failing
                    // transition is still throttled. For example, after an attempt at 10:00, a
                    // call at 10:10 does nothing and one at 10:16 runs; with no stored attempt,
                    // DateTime.MinValue is used and the cleanup runs.
                    _dbManager.SetCFSCleanUpAttemptTimeNow();
                    LicenseManager.GetManager().HandleTransitionCFSOnToOff();
                }
            }
        }

        /// <summary>
        /// Appends one cold-format line per usage to the builder for its key, ProductId:UltimateId,
        /// starting a new builder with the header row when a key is first seen. For example, two
        /// usages for product 1000 and ultimate 42 give one entry, keyed 1000:42, holding a header
        /// and two lines.
        /// </summary>
        private void CreateVirtualCSVFile(Dictionary<string, StringBuilder> newCSVs, UsageInfo usage, bool anonymizeUsage)
        {
            var ultimateId = usage.UltimateId.ToString();
            var principalId = usage.PrincipalId.ToString();
            var productId = usage.ProductId.ToString();
            var countryIso = usage.CountryIso;
            var featureString = usage.FeatureString;
            var imsId = usage.ImsId.ToString();
            var machineName = GetMachineName(usage.MachineSID, anonymizeUsage);
            var hostSid = usage.MachineSID;
            var userName = GetUsername(usage, anonymizeUsage);
            var userSid = usage.UserSID;
            var policyFileId = usage.PolicyId.ToString();
            var version = usage.ProductVersion.VersionID.ToString();
            var projectId = usage.ProjectId.ToString();
            var correlationId = usage.SessionId.ToString();
            var logVersion = usage.LogVersion.ToString();
            var logSource = LogPostingSource.Offline.ToString();
            var usageType= usage.UsageType;
            // Times are written in UTC in the round-trip O format, and the log source is always
            // Offline for these lines.
            var startTime = usage.StartTime.ToUniversalTime().ToString("O");
            var endTime = usage.EndTime.ToUniversalTime().ToString("O");
            var eventTimeUtc = DateTime.UtcNow.ToString("O");

            var line = ColdUsageLogItem.EntryLine(ultimateId, principalId,
                productId, countryIso, featureString, imsId, 
                machineName, hostSid, userName, userSid,
                policyFileId,
                version, projectId, correlationId, logVersion, logSource, usageType,
                startTime, endTime, eventTimeUtc);

            string fileName = $"{usage.ProductId}:{usage.UltimateId}";
            if (!newCSVs.ContainsKey(fileName))
            {
                newCSVs[fileName] = ColdUsageLogItem.GetHeaders();
            }
            newCSVs[fileName].AppendLine(line);
        }

        /// <summary>
        /// Uploads the uncommitted folder when forced or when the last full upload is more than a
        /// day old. For example, 30 hours ago is 1.25 days and uploads, while 20 hours ago skips.
        /// With no upload on record, DateTime.MinValue is used and the upload runs.
        /// </summary>
        public void UploadUncommitedCSVs(bool forceUpdate = false)
        {
            var lastOfflineUsageUpload = _dbManager.GetLastOfflineUsageUpload() ?? DateTime.MinValue;

            if (forceUpdate || (DateTime.UtcNow - lastOfflineUsageUpload).TotalDays > 1)
            {
                UploadFileCSVs();
            }
            else
            {
                Logger.Info($"Last csv usage upload {lastOfflineUsageUpload} less than a day old. Skipping upload until later.");
            }

        }
        /// <summary>
        /// Uploads each non-empty CSV. One that fails is written to disk and registered, and the
        /// later CSVs are still tried.
        /// </summary>
        private void UploadOrSaveVirtualCSVs(Dictionary<string, StringBuilder> virtualCSVs)
        {
            foreach (var virtualCSV in virtualCSVs)
            {
                StringBuilder currentVCSV = virtualCSV.Value;
                string fileName = virtualCSV.Key;
                if (currentVCSV.Length > 0)
                {
                    var split = fileName.Split(':');
                    int productId = int.Parse(split[0]);
                    // The ultimate id is parsed with long.Parse, as in UploadFileCSV.
                    long ultimateId = long.Parse(split[1]);
                    var uploadSuccess = UploadVirtualCSV(currentVCSV, productId, ultimateId);
                    if (!uploadSuccess)
                    {
                        //This will handle recording in the DB that a usage file needs to be uploaded via UploadUncommitedCSVs()
                        SaveVirtualUsageCSVToDisk(currentVCSV, productId, ultimateId);
                    }
                }
            }
        }

        /// <summary>
        /// Because of &amp;&amp;, the remaining CSVs are not uploaded after the first failed
        /// upload, and false is returned.
        /// </summary>
        private bool UploadVirtualCSVs(Dictionary<string, StringBuilder> virtualCSVs)
        {
            var success = true;
            foreach (var virtualCSV in virtualCSVs)
            {
                StringBuilder currentVCSV = virtualCSV.Value;
                string fileName = virtualCSV.Key;
                if (currentVCSV.Length > 0)
                {
                    var split = fileName.Split(':');
                    int productId = int.Parse(split[0]);
                    long ultimateId = long.Parse(split[1]);
                    success = success && UploadVirtualCSV(currentVCSV, productId, ultimateId);
                }
            }
            return success;
        }

        /// <summary>
        /// Expects the key format from CreateVirtualCSVFile; the int or long parsing throws on any
        /// other key.
        /// </summary>
        private bool UploadOrSaveVirtualCSV(string fileName, StringBuilder virtualCSV)
        {
            var split = fileName.Split(':');
            int productId = int.Parse(split[0]);
            long ultimateId = long.Parse(split[1]);
            var success = UploadVirtualCSV(virtualCSV, productId, ultimateId);
            if (!success)
            {
                //This will handle recording in the DB that a usage file needs to be uploaded via UploadUncommitedCSVs()
                SaveVirtualUsageCSVToDisk(virtualCSV, productId, ultimateId);
            }
            return success;
        }

        /// <summary>
        /// Asks ULAS for an upload location for the ultimate id, culture and product, then uploads
        /// the CSV text as UTF-8 to that location with its shared access signature. It then updates
        /// the last sent time for every data line; any error gives false.
        /// </summary>
        private bool UploadVirtualCSV(StringBuilder virtualCSV, int productId, long ultimateId)
        {
            Logger.Trace("UploadVirtualUsageCSV called");
            try
            {
                LogPostingEndpointResponse logPostingEndpoint = null;
                var currentCulture = System.Globalization.CultureInfo.CurrentCulture;
                var cultureName = currentCulture?.Name;
                // An empty culture name, as the invariant culture has, falls back to en-US.
                if(string.IsNullOrEmpty(cultureName))
                {
                    Logger.Warn("UploadVirtualUsageCSV - Could not detect CurrentCulture.Name, defaulting to en-US");
                    cultureName = "en-US";
                }
                logPostingEndpoint = _ulasClient.GetUsageLogLocationAsync(ultimateId, cultureName, productId, "").Result;

                if (logPostingEndpoint == null)
                {
                    Logger.Error("UploadVirtualUsageCSV - Null Posting Endpoint Response");
                    return false;
                }

                var uri = logPostingEndpoint.EndpointUri;
                var sas = logPostingEndpoint.EndpointDetails["SharedAccessSignature"];

                byte[] csvBytes = System.Text.Encoding.UTF8.GetBytes(virtualCSV.ToString());

                _azureManager.UploadFromByteArray(uri, sas, csvBytes, 3);

                // The flag starts false and is set on the first line, so the header row is skipped
                // and every later line updates the last sent time.
                bool first = false;
                foreach (var line in virtualCSV.ToString().Split(new string[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!first)
                    {
                        first = true;
                    }
                    else
                    {
                        // The product, feature and IMS id are read back from the line's columns.
                        _dbManager.UpdateLastUsageSentTime(ColdUsageLogItem.ProductId(line), ColdUsageLogItem.FeatureString(line), ColdUsageLogItem.ImsId(line));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"UploadVirtualUsageCSV - Exception uploading usage CSV: \n\n" + ex.PrintAllExceptions());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the CSV to the uncommitted folder as ProductId^UltimateId^Guid.csv and registers
        /// it with the earliest end time among its data lines; a null CSV counts as success, with
        /// nothing written.
        /// </summary>
        private bool SaveVirtualUsageCSVToDisk(StringBuilder virtualCSV, int productId, long ultimateId)
        {
            try
            {
                if (virtualCSV == null)
                {
                    Logger.Warn("SaveVirtualUsageCSVToDisk - Tried to save empty CSV");
                    return true;
                }
                var newFileName = $"{productId}^{ultimateId}^{Guid.NewGuid()}.csv";

                var first = false;
                var minEndTime = DateTime.MaxValue;
                foreach (var line in virtualCSV.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!first)
                    {
                        first = true;
                        continue;
                    }

                    // DateTime.Parse throws on an end time it cannot read, and the catch turns
                    // that into false before anything is saved.
                    var endTime = DateTime.Parse(ColdUsageLogItem.EndTime(line));
                    if (endTime < minEndTime)
                    {
                        minEndTime = endTime;
                    }
                }

                // A header-only CSV leaves minEndTime at MaxValue, so no database record is added,
                // but the file is still written.
                if (minEndTime != DateTime.MaxValue)
                {
                    _dbManager.AddUsageFile(newFileName, productId, minEndTime);
                }

                File.WriteAllText(Path.Combine(UncommittedDirectory.FullName, newFileName), virtualCSV.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Logger.Error($"Error when creating CSV file, exception {ex}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries the files in the folder in order. Because of &amp;&amp;, the first failure stops
        /// the rest, and the upload time is set only when every file succeeds, which also covers an
        /// empty folder.
        /// </summary>
        private void UploadFileCSVs()
        {
            Logger.Trace("Trying to upload csv files from " + UncommittedDirectory.FullName);

            var files = UncommittedDirectory.GetFiles().ToList();

            var success = true;

            foreach (var file in files)
            {
                success = success && UploadFileCSV(file);
            }

            if (success)
            {
                _dbManager.SetOfflineUsageUploadedNow();
                Logger.Info("Set last offline csv usage upload to now.");
            }
            else
            {
                Logger.Warn("One or more csv file uploads failed.");
            }
        }

        private bool UploadFileCSV(FileInfo file)
        {
            Logger.Trace("UploadFileCSVs - Trying to upload uncommitted file " + file.FullName);

            // A locked file or one without the .csv extension counts as a failure, which also
            // halts the remaining uploads.
            if (file.IsFileLocked() || file.Extension != ".csv")
            {
                return false;
            }

            try
            {
                // The name tokens follow the ProductId^UltimateId^Guid.csv form written by
                // SaveVirtualUsageCSVToDisk.
                var tokens = file.Name.Split('^');

                var sb = new StringBuilder(File.ReadAllText(file.FullName));

                int productId = int.Parse(tokens[0]);
                long ultimateId = long.Parse(tokens[1]);

                if (UploadVirtualCSV(sb, productId, ultimateId))
                {
                    // The database record and the file are removed only after a successful upload,
                    // so a file that fails stays for the next run.
                    _dbManager.DeleteUsageFile(file.Name);
                    File.Delete(file.FullName);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error uploading uncommitted files: \n\n" + ex.Message);
                return false;
            }
        }
        #endregion

        #region DeleteExpiredUsages
        /// <summary>
        /// Permanently removes the expired live usages from the database.
        /// </summary>
        /// <param name="startTime"></param>
        public void DeleteExpiredLiveUsages(DateTime startTime = default(DateTime))
        {
            // Skip the deletion when the execution started more than 30 minutes ago
            if (startTime != default(DateTime) && startTime.AddMinutes(30) < DateTime.UtcNow)
            {
                Logger.Warn("Deleting of expired usages skipped, delay detected in execution that could cause the wrong usages to be deleted.");
                return;
            }

            // A default startTime skips the delay check, so the deletion always runs.
            _dbManager.DeleteExpiredLiveUsages();
        }

        /// <summary>
        /// Each record is deleted outright when it ended more than five days ago and the run
        /// started within the last 30 minutes; otherwise it is only flagged for deletion. A default
        /// startTime always flags. For example, with a 10-minute-old start, a record that ended 6
        /// days ago is deleted and one that ended 2 days ago is flagged.
        /// </summary>
        private void DeleteExpiredUsagesAfterPosting(List<UsageInfo> postedUsages, DateTime startTime = default(DateTime))
        {
            // remove expired usages from the database
            // (sanity check to safeguard against inappropiate data getting deleted... even if somehow the posting happens
            // much later than usage ended).
            foreach (var usage in postedUsages)
            {
                // delete expired usage or mark it for deletion
                if (usage.EndTime.ToUniversalTime() < DateTime.UtcNow.AddDays(-5) && startTime != default(DateTime) && startTime.AddMinutes(30) > DateTime.UtcNow)
                {
                    Logger.TraceFormat("Deleting expired usage: {0}", usage.UsageId);
                    _dbManager.DeleteUsage(usage.UsageId);
                }
                else
                {
                    _dbManager.SetUsageDeletionFlag(usage.UsageId, true);
                }
            }
        }
        #endregion
    }
}
