/*
 * Works out a license status for a product session by combining a policy (passed in or fetched),
 * records in the local database and the current login and connection state.
 * GetGuilessProductStatus runs its checks in a fixed order, and the first match decides the
 * result: no policy, evaluation, policy file validity, the product license result, trial, offline
 * allowance and the offline grace period. IsOfflineUsageAllowed combines the policy's offline
 * settings with IsLogSendOk. IsLogSendOk judges usage-upload history and may try to upload the
 * oldest pending usage file as a side effect. GetDaysUntilDisabled reports trial days left from
 * the stored policy. The provider holds only injected collaborators, so all lasting state lives in
 * the database and the other providers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.Licensing.Common;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.UsageLogging.Client;
using Common.Logging;
using Bentley.Entitlement.PolicyEntities;
using PolicyHelper = Bentley.Licensing.LicenseManagement.PolicyHelper;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class ProductStatusProvider : IProductStatusProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger<ProductStatusProvider>();
        private readonly IDbManager _dbManager;
        private readonly IPolicyProvider _policyProvider;
        private readonly IPolicyHelperFactory _policyHelperFactory;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IAuthentication _authentication;
        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly IUlasClient _ulasClientProvider;
        private readonly IConnectionProvider _connectionProvider;
        private readonly IUsageHandler _usageHandler;

        public ProductStatusProvider(IDbManager dbManager, IPolicyProvider policyProvider, IPolicyHelperFactory policyHelperFactory, IMachineConfigResolver machineConfigResolver, IAuthentication authentication, IAccessKeyProvider accessKeyProvider, IUlasClient ulasClientProvider, IConnectionProvider connectionProvider, IUsageHandler usageHandler)
        {
            _dbManager = dbManager;
            _policyProvider = policyProvider;
            _policyHelperFactory = policyHelperFactory;
            _machineConfigResolver = machineConfigResolver;
            _authentication = authentication;
            _accessKeyProvider = accessKeyProvider;
            _ulasClientProvider = ulasClientProvider;
            _connectionProvider = connectionProvider;
            _usageHandler = usageHandler;
        }

        public LicenseStatus GetGuilessProductStatus(SessionContext context, Policy passedPolicy = null)
        {
            // If a policy was provided to us, pass it in and ensure it is not saved
            // in the database if it fails validation, as the policy was only run
            // locally and may have an incorrect validity period specified by custom code.
            if (passedPolicy != null)
            {
                return GetGuilessProductStatus(passedPolicy, context, false);
            }
            // A null policy from the provider is handled by the overload, which then returns
            // NotEntitled or DisabledByPolicy.
            Policy policy = _policyProvider.GetMostRecentPolicy(context.Product);

            return GetGuilessProductStatus(policy, context);
        }
        /// <summary>
        /// useAccessKey picks whose ID the policy file is checked against: the session's ImsId when
        /// true, and the connected user's ID otherwise.
        /// </summary>
        public LicenseStatus GetGuilessProductStatus(Policy policy, SessionContext context, bool useAccessKey = false)
        {
            if (policy == null)
            {
                // With no policy, a grace-period start time recorded in the database is what
                // separates DisabledByPolicy from NotEntitled.
                if (HasOfflineGracePeriodStarted(context))
                {
                    Logger.TraceFormat("No GUI -- no policy, offline started");
                    return LicenseStatus.DisabledByPolicy;
                }
                return LicenseStatus.NotEntitled;
            }
            Logger.TraceFormat("No GUI -- policy found");

            var policyHelper = new PolicyHelper(policy);
            // Check for an OK result from GetEvalStatus
            var evalStatus = policyHelper.GetEvalStatus(context.Product.Id, context.Product.FeatureString, context.Product.Version.ToString(), out _, false);
            // Evaluation is returned before the policy file is validated, so an evaluation result
            // never depends on GetPolicyFileStatus.
            if (evalStatus.Status == LicenseStatus.Evaluation)
            {
                Logger.Trace("No GUI -- returning evaluation");
                return LicenseStatus.Evaluation;
            }
            // Check for an OK result from HasProductLicense
            PolicyFileStatus policyStatus = GetPolicyFileStatus(policy, useAccessKey ? context.ImsId : GetCurrentUserId());
            if (policyStatus != PolicyFileStatus.Valid)
            {
                Logger.TraceFormat("No GUI -- policy not valid");
                return LicenseStatus.DisabledByPolicy;
            }
            // TrialExpired and NoLicense both map to Expired, and Denied maps to AccessDenied. Any
            // other result that is not OK falls through to DisabledByPolicy at the end.
            PolicyHelper.LicenseStatus status = policyHelper.HasProductLicense(
                context.Product.Id,
                context.Product.FeatureString,
                context.Product.Version.ToString());
            if (status == PolicyHelper.LicenseStatus.TrialExpired)
            {
                Logger.TraceFormat("No GUI - Product with id = {0}, featureString ='{1}' has an expired Trial", context.Product.Id, context.Product.FeatureString);
                 return LicenseStatus.Expired;
            }
            if (status == PolicyHelper.LicenseStatus.Denied)
            {
                Logger.TraceFormat("No GUI -- product denied");
                return LicenseStatus.AccessDenied;
            }
            if (status == PolicyHelper.LicenseStatus.NoLicense)
            {
                return LicenseStatus.Expired;
            }
            if (status == PolicyHelper.LicenseStatus.OK)
            {
                // Trial is checked before any offline logic, so a trial entitlement returns Trial
                // even while offline.
                if (policyHelper.IsTrial(context.Product.Id, context.Product.FeatureString))
                {
                    Logger.DebugFormat("No GUI - Product with id = {0}, featureString ='{1}' has Trial entitlement", context.Product.Id, context.Product.FeatureString);
                    return LicenseStatus.Trial;
                }
                // This call uses checkLogs at its default of true, so it may try to upload a stale
                // usage file. An offline refusal only blocks here when the machine is not logged
                // in and connected; a connected session carries on to the grace-period checks.
                LicenseStatus offline = IsOfflineUsageAllowed(policy, context);
                if (offline == LicenseStatus.AccessDenied && !IsLoggedInAndConnected())
                {
                    Logger.TraceFormat("No GUI -- offline denied");
                    return LicenseStatus.AccessDenied;
                }
                bool hasOfflineGracePeriodStarted = HasOfflineGracePeriodStarted(context);
                int offlineDaysLeft = DaysLeftInOfflineGracePeriod(policy, context);
                // If the grace period has not started, the result is Ok whatever the days left.
                // Once it has started, for example 3 days left gives Offline, while 0 days left
                // falls through to DisabledByPolicy.
                if (hasOfflineGracePeriodStarted)
                {
                    if (offlineDaysLeft > 0)
                    {
                        Logger.TraceFormat("No GUI -- offline OK");
                        return LicenseStatus.Offline;
                    }
                }
                else
                {
                    Logger.TraceFormat("No GUI -- OK");
                    return LicenseStatus.Ok;
                }
            }
            // Reached when the license is OK but the started grace period has no days left, or
            // when HasProductLicense returned a value not handled above.
            Logger.TraceFormat("No GUI -- offline expired");
            return LicenseStatus.DisabledByPolicy;
        }

        /// <summary>
        /// Products are ordered by newest usage time, and those without one sort last through
        /// DateTime.MinValue. If several rows match the same id, feature string and user, the most
        /// recently used one supplies the status. Error is returned when nothing matches.
        /// </summary>
        public LicenseStatus GetProductsLastLicenseStatus(int productId, string featureString, Guid currentUserId)
        {
            List<ProductInfo> products = _dbManager.GetProducts();
            IEnumerable<ProductInfo> orderedProducts = products.OrderByDescending(x => x.LastUsageRecordingTime ?? DateTime.MinValue);
            foreach (ProductInfo product in orderedProducts.ToList())
            {
                if (product.Id == productId && (product.FeatureString == featureString && product.ImsId == currentUserId))
                {
                    return (LicenseStatus)product.LastLicenseStatus;
                }
            }
            return LicenseStatus.Error;
        }

        public bool HasOfflineGracePeriodStarted(SessionContext context)
        {
            // A null product version is passed on as null through the null-conditional call.
            DateTime startTime = _dbManager.GetOfflineGracePeriodStartTime(
                context.Product.Id,
                context.Product.FeatureString,
                context.Product.Version?.GetVersionString(),
                context.ImsId);
            // DateTime.MinValue is treated as no start time recorded; any other value means the
            // grace period has begun.
            if (DateTime.MinValue != startTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only NoLicense and Denied are translated; every other value, OK included, becomes Error.
        /// </summary>
        public LicenseStatus HandleProductStatusNotAllowed(PolicyHelper.LicenseStatus prodStatus)
        {
            if (prodStatus == PolicyHelper.LicenseStatus.NoLicense)
            {
                return LicenseStatus.Expired;
            }
            if (prodStatus == PolicyHelper.LicenseStatus.Denied)
            {
                return LicenseStatus.AccessDenied;
            }
            return LicenseStatus.Error;
        }

        /// <summary>
        /// The checks go in order: a null policy is Ok; offline not allowed or no days left gives
        /// AccessDenied; a non-positive grace period or a failing log history gives
        /// DisabledByLogSend. Only DisabledByLogSend from IsLogSendOk blocks here, so its Offline
        /// result counts as acceptable. Passing checkLogs false skips the log check and its
        /// possible upload.
        /// </summary>
        public LicenseStatus IsOfflineUsageAllowed(Policy policy, SessionContext context, bool checkLogs = true)
        {
            // No policy means we have run the policy check code and have decided to allow it with no policy.
            if (policy == null)
            {
                Logger.Trace("Null policy: OK");
                return LicenseStatus.Ok;
            }

            IPolicy pinterp = _policyHelperFactory.InterpretPolicy(policy);

            // Check offline grace period setting
            bool offlineUsageAllowed = pinterp.IsOfflineUsageAllowed(context.Product.Id, context.Product.FeatureString);

            int gracePeriod = pinterp.OfflineDuration(context.Product.Id, context.Product.FeatureString);

            int daysRemaining = DaysLeftInOfflineGracePeriod(policy, context);
            if (!offlineUsageAllowed || daysRemaining <= 0)
            {
                Logger.TraceFormat("Offline denied");
                return LicenseStatus.AccessDenied;
            }
            if (gracePeriod <= 0 || (checkLogs && IsLogSendOk(gracePeriod, context) == LicenseStatus.DisabledByLogSend))
            {
                Logger.TraceFormat("Offline disabled by logs");
                return LicenseStatus.DisabledByLogSend;
            }
            Logger.TraceFormat("Offline OK");
            return LicenseStatus.Ok;
        }

        int DaysLeftInOfflineGracePeriod(Policy policy, SessionContext context)
        {
            // Unlike HasOfflineGracePeriodStarted, this dereferences Version directly, so the
            // session must carry a product version.
            return _policyProvider.DaysLeftInOfflineGracePeriod(policy, context.Product.Id, context.Product.FeatureString, context.Product.Version.GetVersionString(), context.ImsId);
        }

        /// <summary>
        /// Returns Ok when a log was sent in the last 24 hours. Otherwise it judges the oldest
        /// uncommitted usage file. With gracePeriod 7, a file 8 days old takes the recovery path,
        /// and its result depends on the last-sent time read again afterwards. A file 3 days old
        /// gives Offline when logged in and Ok when not. A file 12 hours old gives Ok.
        /// </summary>
        public LicenseStatus IsLogSendOk(int gracePeriod, SessionContext context)
        {
            Logger.TraceFormat("Checking log send history with grace period of {0} days", gracePeriod);
            var lastSentTime = _dbManager.GetLastUsageSentTime(context.Product.Id, context.Product.FeatureString, context.ImsId);
            if (lastSentTime > DateTime.UtcNow - TimeSpan.FromDays(1))
            {
                Logger.TraceFormat("Last log sent within one day: {0}", lastSentTime);
                return LicenseStatus.Ok;
            }
            // Item1 is the file's time and Item2 its file name inside the uncommitted directory.
            // The lookup is by product id only, while the last-sent time is per product, feature
            // and user.
            Tuple<DateTime, string> recentTime = _dbManager.GetOldestUsageFile(context.Product.Id);

            // If something *is* old and uncommitted, for example, due to a logging exception,
            // attempt to send it and update the database if necessary. If we failed, the
            // typical code path will just retry.
            if (recentTime != null && (recentTime.Item1 + (TimeSpan.FromDays(gracePeriod))) < DateTime.UtcNow)
            {
                Logger.TraceFormat("Oldest record too old: {0}", recentTime.Item1);
                FileInfo csvFile = new FileInfo(Path.Combine(_usageHandler.UncommittedDirectory.FullName, recentTime.Item2));

                // If the file doesn't exist, update the database, check if we are fine, return OK or DisabledByLogSend
                if (!csvFile.Exists)
                {
                    // The row is marked missing and the last-sent time is read again, so the
                    // answer reflects the database after that update.
                    _dbManager.MarkUsageFileMissing(recentTime.Item2);
                    Logger.TraceFormat("CSV file doesn't exist: {0}", csvFile.FullName);
                    lastSentTime = _dbManager.GetLastUsageSentTime(context.Product.Id, context.Product.FeatureString, context.ImsId);
                    if (lastSentTime > DateTime.UtcNow - TimeSpan.FromDays(1))
                    {
                        return LicenseStatus.Ok;
                    }
                    return LicenseStatus.DisabledByLogSend;
                }

                // Try to upload the file, return Ok/DisabledByLogSend as appropriate
                if (LogTrackingCommon.TryUploadUncommittedLog(_dbManager, UsageLogType.UsageLog, csvFile))
                {
                    Logger.Trace("File uploaded successfully");
                }
                lastSentTime = _dbManager.GetLastUsageSentTime(context.Product.Id, context.Product.FeatureString, context.ImsId);
                if (lastSentTime > DateTime.UtcNow - TimeSpan.FromDays(1))
                {
                    return LicenseStatus.Ok;
                }
                return LicenseStatus.DisabledByLogSend;
            }
            if (IsLoggedIn())
            {
                Logger.Trace("Logged in");
                // Only a logged-in user with a pending file between one day and gracePeriod days
                // old gets Offline here.
                if (recentTime != null && recentTime.Item1 <= DateTime.UtcNow - TimeSpan.FromDays(1))
                {
                    Logger.Trace("Unsent record older than a day and within grace period; try Offline");
                    return LicenseStatus.Offline;
                }
            }
            Logger.TraceFormat("No records to send, or not old enough");
            return LicenseStatus.Ok;
        }

        /// <summary>
        /// The context has no product version, only id, feature string and user, which is all the
        /// trial lookups use. The result is the trial days left when the stored policy is a trial,
        /// and the configured TrialPeriodDuration otherwise.
        /// </summary>
        public int GetDaysUntilDisabled(int productId, string features, Guid imsId)
        {
            Product product = new Product
            {
                FeatureString = features,
                Id = productId
            };
            SessionContext context = new SessionContext
            {
                Product = product,
                ImsId = imsId
            };

            if (HasTrialPeriodStarted(context))
            {
                return DaysLeftInTrialPeriod(context);
            }
            return LicenseManager.GetManager().TrialPeriodDuration;


        }

        private bool IsLoggedInAndConnected()
        {
            return _connectionProvider.IsLoggedInAndConnected();
        }

        private bool HasTrialPeriodStarted(SessionContext context)
        {
            // Each trial helper fetches and interprets the stored policy on its own, so
            // GetDaysUntilDisabled does that work twice.
            Policy policy = _policyProvider.GetStoredPolicy(context.ImsId, context.Product.Id, context.Product.FeatureString);
            if (policy == null)
            {
                return false;
            }
            IPolicy pinterp = _policyHelperFactory.InterpretPolicy(policy);
            return pinterp.IsTrial(context.Product.Id, context.Product.FeatureString);
        }

        private int DaysLeftInTrialPeriod(SessionContext context)
        {
            Policy policy = _policyProvider.GetStoredPolicy(context.ImsId, context.Product.Id, context.Product.FeatureString);
            if (policy == null)
            {
                return LicenseManager.GetManager().TrialPeriodDuration;
            }
            IPolicy pinterp = _policyHelperFactory.InterpretPolicy(policy);
            DateTime? trialExpire = pinterp.GetTrialExpiration(context.Product.Id, context.Product.FeatureString);
            if (!trialExpire.HasValue)
            {
                return LicenseManager.GetManager().TrialPeriodDuration;
            }
            // Whole days are truncated toward zero and then 1 is added, so a partial day counts as
            // a day. For example, 2.3 days left gives 3, and 0.5 days past expiry gives 0+1=1. 1.5
            // days past gives -1+1=0, which is returned. 2.5 days past gives -2+1=-1, which falls
            // back to TrialPeriodDuration.
            var daysLeft = (int)((trialExpire.Value - DateTime.UtcNow).TotalDays) + 1;
            return (daysLeft >= 0) ? daysLeft : LicenseManager.GetManager().TrialPeriodDuration;
        }

        private PolicyFileStatus GetPolicyFileStatus(Policy policy, Guid imsId) => _policyProvider.GetPolicyFileStatus(policy, imsId);

        private Guid GetCurrentUserId() => _connectionProvider.GetCurrentUserId();

        private bool IsLoggedIn() => _authentication.IsLoggedIn();
    }
}
