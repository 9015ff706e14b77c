using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.FeatureTracking;
using Common.Logging;
using Serilog;

namespace Bentley.Licensing.LicenseManagement
{
    public partial class LicenseManager : IDisposable
    {
        public static readonly int CONNECTION_CLIENT_PID = 1805;
        public static readonly int LICENSE_CLIENT_PID = 2572;
        private static ILog s_logger = null;
        private static ILogger quick_logger  = null;
        private static readonly object ManagerLock = new object();

        internal static int DEFAULT_LICENSEDURATION_ALL_TYPES = 1;
        internal static int DEFAULT_PREACTIVATION_DURATION_DAYS = 7;
        internal static int DEFAULT_TRIAL_DURATION_DAYS = 7;
        internal static int DEFAULT_OFFLINE_DURATION_DAYS = 7;

        /// <summary>
        /// Two entries are equal when ProductId matches and FeatureString matches ignoring case,
        /// with null counting as empty; two nulls are equal.
        /// </summary>
        internal class SecurableDataComparer : IEqualityComparer<SecurableData>
        {
            public bool Equals(SecurableData lhs, SecurableData rhs)
            {
                //  First compare on the product id
                //     Next compare on the feature string
                return (lhs == null ? (rhs == null) : ((lhs.ProductId == rhs.ProductId) && (String.Compare(lhs.FeatureString ?? string.Empty, rhs.FeatureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) == 0)));
            }

            /// <summary>
            /// The hash comes from the object itself and not from ProductId and FeatureString, so
            /// hashed collections can miss entries that Equals treats as the same.
            /// </summary>
            public int GetHashCode(SecurableData obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Uses the same rule as SecurableDataComparer: ProductId, then FeatureString ignoring
        /// case.
        /// </summary>
        public class RequestedSecurableComparer : IEqualityComparer<RequestedSecurable>
        {
            public bool Equals(RequestedSecurable lhs, RequestedSecurable rhs)
            {
                return CheckEquals(lhs, rhs);
            }

            public static bool CheckEquals(RequestedSecurable lhs, RequestedSecurable rhs)
            {
                //  First compare on the product id
                //     Next compare on the feature string
                return (lhs == null ? (rhs == null) : ((lhs.ProductId == rhs.ProductId) && (String.Compare(lhs.FeatureString ?? string.Empty, rhs.FeatureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) == 0)));
            }

            public int GetHashCode(RequestedSecurable obj)
            {
                return obj.GetHashCode();
            }
        }

        #region Feature Tracking

        
        /// <summary>
        /// Marks one batch status feature per result entry for the given IMS id; an empty list
        /// marks nothing.
        /// </summary>
        public void FeatureTrackBatchStart(List<BatchLicenseInfo> resultList, Guid imsID)
        {
            Guid goodBatch = Guid.Empty;

            foreach (BatchLicenseInfo entry in resultList)
            {
                switch ((LicenseStatus)entry.LicenseStatus)
                {
                    case LicenseStatus.Ok:
                        goodBatch = Features.BatchStatusOk;
                        break;
                    case LicenseStatus.Trial:
                        goodBatch = Features.BatchStatusTrial;
                        break;
                    case LicenseStatus.Offline:
                        goodBatch = Features.BatchStatusOffline;
                        break;
                    case LicenseStatus.AccessDenied:
                        goodBatch = Features.BatchStatusAccessDenied;
                        break;
                    case LicenseStatus.Expired:
                        goodBatch = Features.BatchStatusExpired;
                        break;
                    case LicenseStatus.NotEntitled:
                        goodBatch = Features.BatchStatusNotEnititled;
                        break;
                    case LicenseStatus.DisabledByLogSend:
                        goodBatch = Features.BatchStatusDisabledByLogSend;
                        break;
                    case LicenseStatus.DisabledByPolicy:
                        goodBatch = Features.BatchStatusDisabledByPolicy;
                        break;
                    // Any status not listed here, including values outside the enum, is recorded
                    // as BatchStatusError.
                    default:
                        goodBatch = Features.BatchStatusError;
                        break;
                }

                _featureTracking.MarkFeatureForProduct(goodBatch, imsID, entry.ProductId);
            }
        }

        /// <summary>
        /// Declared async void, so exceptions thrown after the first await are not returned to the
        /// caller and go to the synchronization context.
        /// </summary>
        public async void OnUsageHeartbeatSkipped(object sender)
        {
            s_logger.Trace("OnUsageHeartbeatSkipped");

            Dictionary<int, double> productTimerStep = new Dictionary<int, double>();

            var now = DateTime.UtcNow;
            // The sender must be the DateTime of the skipped heartbeat; any other object makes
            // this cast throw.
            DateTime skippedTime = (DateTime)sender;

            //check deferred active usages
            foreach (var usage in _dbManager.GetActiveDeferredUsages(skippedTime))
            {
                _usageHandler.TrimSleepFromUsage(now, skippedTime, usage);
            }

            //check live active usages
            foreach (var usage in _dbManager.GetLiveActiveUsages(skippedTime))
            {
                _usageHandler.TrimSleepFromUsage(now, skippedTime, usage);
            }

            // The live usages are fetched again after trimming, so policy checks run on rows that
            // already have sleep time removed.
            foreach (var usage in _dbManager.GetLiveActiveUsages(skippedTime))
            {
                // The connection client is skipped because policy alerting does not apply to it.
                if (usage.ProductId == CONNECTION_CLIENT_PID)
                {
                    s_logger.Trace("OnUsageSkipped -- Skipping CC product 1805 as is N/A");
                    continue;
                }

                Guid userId = _dbManager.GetUserImsId(usage.UserSID);

                var policy = _policyProvider.GetStoredPolicy(userId, usage.ProductId, usage.FeatureString, false, default(Guid), "");

                // A usage with no stored policy is left untouched and the loop moves on to the
                // next usage.
                if (policy == null)
                {
                    s_logger.Trace($"Policy came back as NULL in OnUsageSkipped when passed IMSID:{userId} productId:{usage?.ProjectId.ToString()} featurestring:{usage.FeatureString}");
                    continue;
                }

                var prod = new Product() { FeatureString = usage.FeatureString, Id = usage.ProductId, Version = usage.ProductVersion };
                // A usage with no cached window gets IntPtr.Zero, and then the cached entry is not
                // rewritten.
                IntPtr winHandle = usageWindowHndDict.ContainsKey(usage.UsageId) ?
                    Common.Utils.IsWindow(usageWindowHndDict[usage.UsageId]) : IntPtr.Zero;

                //if there is a winHandle which is a zombie update its root window
                if (winHandle != IntPtr.Zero)
                {
                    // The cached handle is swapped for the one returned by Utils.IsWindow, and the
                    // second tuple item is kept as it was.
                    usageWindowHndDict[usage.UsageId] = new Tuple<IntPtr, int>(winHandle, usageWindowHndDict[usage.UsageId].Item2);
                }

                var policyHelper = _policyHelperFactory.InterpretPolicy(policy);
                LicenseStatus data = await CheckForAlerting(policy, prod, policyHelper, winHandle, userId).ConfigureAwait(false);

                switch (data)
                {
                    case LicenseStatus.AccessDenied:
                        {
                            // A product already stamped in productTimerStep less than 250 ms ago
                            // is skipped so several usages of one product do not raise repeated
                            // shutdowns; the map is never written here, so this check only acts if
                            // entries are added elsewhere.
                            if (productTimerStep.TryGetValue(prod.Id, out double val) && DateTime.Now.TimeOfDay.TotalMilliseconds - val < 250)
                            {
                                s_logger.TraceFormat("Shutdown usage event skipped for product {0} because of multi-product stagger.", prod.Id);
                                continue;
                            }
                            
                            // Need to shutdown now
                            s_logger.TraceFormat("Alerting denied for product {0}", prod.Id);

                            // We need this to return and allow other products to be alerted in the same loop
                            await Task.Run(async () =>
                            {
                                s_logger.Trace("OnUsageSkipped -- ShowLicenseOverageDialog UI Rejected, throwing shutdown event");
                                this._dbManager.SetProductStatus(usage.ProductId, usage.FeatureString, usage.ProductVersion.ToString(), (int)PolicyHelper.LicenseStatus.AccessDenied, usage.ImsId);
                                ProductShutdown?.Invoke(null, prod.Id);
                            });
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                }
            // The window handle cache is refreshed once, after every usage has been handled.
            UpdateWindowHndCache();
            }
        #endregion
    }
}
