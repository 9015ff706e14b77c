/*
 * Works out a license type for each requested product, feature string and version, trying local
 * answers before making one batched call to the entitlement service. If CFS is active, every item
 * is Commercial. Otherwise a valid cloud token or a valid checkout gives Commercial. On the user
 * path, a user who is not signed in (outside DeployedSESMode) gets an answer from
 * GetGuilessProductStatus. All remaining items go into one request, and
 * SetLicenseTypeFromEntitlementResults maps the entitlements that come back. The server path
 * authenticates with an access key and has no signed-in branch. Results are written into the
 * caller's PeekEntitlementInfo objects, and any item still unresolved when an error occurs becomes
 * LicenseType.Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Entitlement.PolicyEntities;
using Common.Logging;
using Bentley.Cloud.ThickClient;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
    public class PeekEntitlementHandler
    {
        private readonly ICheckoutResolver _checkoutResolver;
        private readonly IGatewayClient _entitlementService;
        private readonly IUser _user;
        private readonly IBuddiProvider _buddiProvider;
        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly ICFSProvider _CFSProvider;
        private readonly IProductStatusProvider _productStatusProvider;
        private readonly IConnectionProvider _connectionProvider;
        private readonly ICloudTokenHandler _cloudTokenHandler;

        private static readonly ILog Logger = LogManager.GetLogger<PeekEntitlementHandler>();
        /// <summary>
        /// Static and shared by all instances. The single-item PeekEntitlement overwrites it on
        /// each call, and the not-signed-in branch passes it to GetCurrentUserId, so batch calls
        /// use whatever value the last single-item call stored.
        /// </summary>
        private static int PROCESSID = 0;

        public PeekEntitlementHandler(IGatewayClient entitlementService, IUser user, IBuddiProvider buddiProvider,
                                      IAccessKeyProvider accessKeyProvider, ICFSProvider CFSProvider, ICheckoutResolver checkoutResolver,
                                      IProductStatusProvider productStatusProvider, IConnectionProvider connectionProvider,
                                      ICloudTokenHandler cloudTokenHandler)
        {
            _entitlementService = entitlementService;
            _user = user;
            _buddiProvider = buddiProvider;
            _accessKeyProvider = accessKeyProvider;
            _CFSProvider = CFSProvider;
            _checkoutResolver = checkoutResolver;
            _productStatusProvider = productStatusProvider;
            _connectionProvider = connectionProvider;
            _cloudTokenHandler = cloudTokenHandler;
        }

        /// <summary>
        /// Wraps one request in a list and reuses the batch path, then returns the first item's
        /// type; a null type becomes LicenseType.Error.
        /// </summary>
        public async Task<LicenseType> PeekEntitlement(int productId, string version, string features, int processId = 0)
        {
            Logger.Trace("PeekEntitlement called with params : " + productId + " " + version + " " + features + " " + processId);
            PROCESSID = processId;
            List<PeekEntitlementInfo> result =  await PeekEntitlement(new List<PeekEntitlementInfo>()
            {
                new PeekEntitlementInfo() { ProductId = productId, Version = version, Features = features }
            });
            return result.First().LicenseType.GetValueOrDefault(LicenseType.Error);
        }

        /// <summary>
        /// The same single-item wrapping for the access-key path; a null or blank accessKeyName
        /// selects the default access key.
        /// </summary>
        public async Task<LicenseType> PeekEntitlementServer(int productId, string version, string features, string accessKeyName)
        {
            Logger.Trace("PeekEntitlementServer called with params : " + productId + " " + version + " " + features + " " + accessKeyName);
            List<PeekEntitlementInfo> result = await PeekEntitlementServer(new List<PeekEntitlementInfo>()
            {
                new PeekEntitlementInfo() { ProductId = productId, Version = version, Features = features }
            }, accessKeyName);
            return result.First().LicenseType.GetValueOrDefault(LicenseType.Error);
        }

        /// <summary>
        /// Batch entry for the user path; unlike the single-item call, it leaves PROCESSID
        /// unchanged.
        /// </summary>
        public async Task<List<PeekEntitlementInfo>> PeekEntitlementBatch(List<PeekEntitlementInfo> peekEntitlementInfo)
        {
            List<PeekEntitlementInfo> result = await PeekEntitlement(peekEntitlementInfo);
            return result;
        }

        /// <summary>
        /// Batch entry for the access-key path; the list is filled in place and returned.
        /// </summary>
        public async Task<List<PeekEntitlementInfo>> PeekEntitlementServerBatch(List<PeekEntitlementInfo> peekEntitlementInfo, string accessKeyName)
        {
            List<PeekEntitlementInfo> result = await PeekEntitlementServer(peekEntitlementInfo, accessKeyName);
            return result;
        }


        /// <summary>
        /// Fills LicenseType on each item of the given list in place and returns the same list, so
        /// callers see the results on their own objects.
        /// </summary>
        private async Task<List<PeekEntitlementInfo>> PeekEntitlement(List<PeekEntitlementInfo> peekEntitlementInfo)
        {
            try
            {
                // A null or empty list is returned unchanged. Otherwise every LicenseType is next
                // reset to null, because null marks an item as not yet resolved.
                // SetLicenseTypeFromEntitlementResults and the catch block only touch null items,
                // so without the reset, stale values from an earlier call on the same objects
                // would be kept.
                if(peekEntitlementInfo == null || peekEntitlementInfo.Count() == 0)
                {
                    return peekEntitlementInfo;
                }

                // Clear cached values
                peekEntitlementInfo.ForEach(pInfo => pInfo.LicenseType = null);

                // Check if CFS is active, skip http call if so
                if (_CFSProvider.IsCFSActive())
                {
                    // With CFS active, no per-item check or network call is made, and every item
                    // is Commercial whatever its product.
                    Logger.Trace("PeekEntitlement - CFS active, returning Commercial for all products");
                    foreach(PeekEntitlementInfo peekInfo in peekEntitlementInfo)
                    {
                        peekInfo.LicenseType = LicenseType.Commercial;
                    }
                    return peekEntitlementInfo;
                }

                // Evaluated once for the whole batch. If it fails and DeployedSESMode is off, each
                // item takes the local-status branch instead of going to the service. Whatever
                // imsId holds is still put into the request.
                bool isSignedIn = _user.TryGetImsId(out Guid imsId);

                var peekRequest = new List<RequestedSecurable>();
                foreach(PeekEntitlementInfo peekInfo in peekEntitlementInfo)
                {
                    string productLog = $"product [{peekInfo.ProductId}] with featurestring [{peekInfo.Features}]";
                    try
                    {
                        // Check for cloud token before continuing
                        if (_cloudTokenHandler.ValidCloudToken(peekInfo.ProductId, peekInfo.Features))
                        {
                            // A matching cloud token outranks any checkout or service answer, and
                            // continue keeps the item out of the service request.
                            peekInfo.LicenseType = LicenseType.Commercial;
                            continue;
                        }

                        // Check for existing usage record
                        if (_checkoutResolver.GetCheckoutStatus(peekInfo.ProductId, peekInfo.Features) == PolicyFileStatus.Valid)
                        {
                            Logger.Trace($"PeekEntitlement - checkout exists for {productLog}, returning Commercial");
                            peekInfo.LicenseType = LicenseType.Commercial;
                            continue;
                        }

                        // Check if signed in - if not then use getGuilessProductStatus instead of calling Entitlement Service
                        if (!isSignedIn && !MachineConfiguration.DeployedSESMode)
                        {
                            Logger.Debug($"PeekEntitlement - Not signed in to CC, searching for most recent policy for {productLog}");
                            LicenseStatus guilessProductStatus = _productStatusProvider.GetGuilessProductStatus(new SessionContext()
                            {
                                ImsId = _connectionProvider.GetCurrentUserId(PROCESSID),
                                Product = new Product()
                                {
                                    Id = peekInfo.ProductId,
                                    FeatureString = peekInfo.Features,
                                    Version = new Bentley.Cloud.ThickClient.Version(peekInfo.Version)
                                }
                            });

                            // Without sign-in the local status is mapped directly: Evaluation and
                            // Trial keep their names, Offline and Ok count as Commercial, and any
                            // other status is Unknown. Every outcome skips the service request.
                            if (guilessProductStatus == LicenseStatus.Evaluation)
                            {
                                Logger.Debug($"PeekEntitlement - Not signed in, returning Evaluation for {productLog}");
                                peekInfo.LicenseType = LicenseType.Evaluation;
                                continue;
                            }
                            else if (guilessProductStatus == LicenseStatus.Trial)
                            {
                                Logger.Debug($"PeekEntitlement - Not signed in, returning Trial for {productLog}");
                                peekInfo.LicenseType = LicenseType.Trial;
                                continue;
                            }
                            else if (guilessProductStatus == LicenseStatus.Offline || guilessProductStatus == LicenseStatus.Ok)
                            {
                                Logger.Debug($"PeekEntitlement - Not signed in, returning Commercial for {productLog}");
                                peekInfo.LicenseType = LicenseType.Commercial;
                                continue;
                            }
                            else
                            {
                                Logger.Error($"PeekEntitlement - Can't determine Entitlements from recent policy, returning LicenseType.Unknown for {productLog}");
                                peekInfo.LicenseType = LicenseType.Unknown;
                                continue;
                            }
                        }

                        // Only items the local checks did not resolve reach this point; a null
                        // feature string or version is sent as an empty string.
                        peekRequest.Add(new RequestedSecurable() { ProductId = peekInfo.ProductId, FeatureString = peekInfo.Features ?? string.Empty, Version = peekInfo.Version ?? string.Empty });
                    }
                    catch (Exception ex)
                    {
                        // A failure marks only this item as Error and leaves it out of the
                        // request; the loop carries on with the next item.
                        Logger.Error($"PeekEntitlement - Error when getting PeekEntitlement result for {productLog} - {ex.PrintAllExceptions()}");
                        peekInfo.LicenseType = LicenseType.Error;
                    }
                }

                // Create the request from the peekRequest list
                var entReq = new RequestData
                {
                    RequestedSecurables = peekRequest,
                    ClientDateTime = DateTime.Now,
                    Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP()
                };

                // The request is built and sent even when every item was resolved locally and
                // peekRequest is empty. In that case no item is still null, so the result mapping
                // changes nothing.
                var requestData = new WebEntitlementRequestDataV3(imsId, entReq);

                // Get entitlements
                var entResult =
                    (await _entitlementService.GetWebEntitlement_V3(requestData)).Result;

                // A null result is turned into an exception, so the catch below marks every
                // still-unresolved item as Error.
                if (entResult == null)
                {
                    throw new Exception("Result from Entitlement service was null");
                }

                List<Entitlement.PolicyEntities.Entitlement> entitlementResults = entResult.Entitlements;

                SetLicenseTypeFromEntitlementResults(entitlementResults, peekEntitlementInfo);

                return peekEntitlementInfo;
            }
            catch (Exception ex)
            {
                Logger.Error($"PeekEntitlement - Error when getting all PeekEntitlement results - {ex.PrintAllExceptions()}");
                // Only items still null become Error, so answers already settled from CFS, cloud
                // tokens, checkouts or local status survive a failed service call.
                foreach (PeekEntitlementInfo peekInfo in peekEntitlementInfo.Where(pInfo => pInfo.LicenseType == null))
                {
                    peekInfo.LicenseType = LicenseType.Error;
                }
                return peekEntitlementInfo;
            }
        }

        /// <summary>
        /// Access-key variant with no sign-in branch: every item not satisfied by a cloud token or
        /// a checkout is sent to the service.
        /// </summary>
        public async Task<List<PeekEntitlementInfo>> PeekEntitlementServer(List<PeekEntitlementInfo> peekEntitlementInfo, string accessKeyName)
        {
            try
            {
                if (peekEntitlementInfo == null || peekEntitlementInfo.Count() == 0)
                {
                    return peekEntitlementInfo;
                }

                // Clear cached values
                peekEntitlementInfo.ForEach(pInfo => pInfo.LicenseType = null);

                // Check if CFS is active, skip http call if so
                if (_CFSProvider.IsCFSActive())
                {
                    Logger.Trace($"PeekEntitlement - CFS active, returning Commercial");
                    foreach(PeekEntitlementInfo peekInfo in peekEntitlementInfo)
                    {
                        peekInfo.LicenseType = LicenseType.Commercial;
                    }
                    return peekEntitlementInfo;
                }

                // A null or blank name uses GetAccessKey(true); otherwise the named key is looked
                // up. This runs before the item loop, so a lookup failure goes to the outer catch
                // and marks every item as Error.
                string accessKey = accessKeyName.IsNullOrWhiteSpace()
                  ? _accessKeyProvider.GetAccessKey(true)
                  : _accessKeyProvider.GetNamedAccessKey(accessKeyName);

                var peekRequest = new List<RequestedSecurable>();
                foreach (PeekEntitlementInfo peekInfo in peekEntitlementInfo)
                {
                    try
                    {
                        // Check for cloud token before continuing
                        if (_cloudTokenHandler.ValidCloudToken(peekInfo.ProductId, peekInfo.Features))
                        {
                            peekInfo.LicenseType = LicenseType.Commercial;
                            continue;
                        }

                        // Check for existing usage record
                        if (_checkoutResolver.GetCheckoutStatus(peekInfo.ProductId, peekInfo.Features) == PolicyFileStatus.Valid)
                        {
                            Logger.Trace($"PeekEntitlementServer - checkout exists for product [{peekInfo.ProductId}] with featurestring [{peekInfo.Features}], returning Commercial");
                            peekInfo.LicenseType = LicenseType.Commercial;
                            continue;
                        }

                        // As on the user path, a null feature string or version becomes an empty
                        // string in the request.
                        peekRequest.Add(new RequestedSecurable() { ProductId = peekInfo.ProductId, FeatureString = peekInfo.Features ?? string.Empty, Version = peekInfo.Version ?? string.Empty });
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"PeekEntitlementServer - Error when getting PeekEntitlement result for product [{peekInfo.ProductId}] with featurestring [{peekInfo.Features}] - {ex.PrintAllExceptions()}");
                        peekInfo.LicenseType = LicenseType.Error;
                    }
                }

                // Create the request from the peekRequest list
                var entReq = new AccessKeyRequestData()
                {
                    AccessKey = accessKey,
                    AccessKeyName = accessKeyName ?? string.Empty,
                    RequestedSecurables = peekRequest,
                    ClientDateTime = DateTime.Now,
                    Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    MachineSID = HostInfo.GetMachineSID(),
                    AppliesTo = _buddiProvider.GetEntitlementServiceRP()
                };

                // Get entitlements
                var entResult =
                    (await _entitlementService.GetWebEntitlementWithAccessKey(entReq)).Result;

                // There is no explicit null check here; a null result throws at this line and the
                // catch handles it like any other failure.
                List<Entitlement.PolicyEntities.Entitlement> entitlementResults = entResult.Entitlements;

                SetLicenseTypeFromEntitlementResults(entitlementResults, peekEntitlementInfo);

                return peekEntitlementInfo;
            }
            catch(Exception ex)
            {
                Logger.Error($"PeekEntitlementServer - Error when getting all PeekEntitlement results - {ex.PrintAllExceptions()}");
                // Items already resolved keep their answer; only null items become Error.
                foreach (PeekEntitlementInfo peekInfo in peekEntitlementInfo.Where(pInfo => pInfo.LicenseType == null))
                {
                    peekInfo.LicenseType = LicenseType.Error;
                }
                return peekEntitlementInfo;
            }
        }

        /// <summary>
        /// Maps service entitlements onto items still null, matching on ProductId and on an exact,
        /// case-sensitive FeatureString. The rules run in priority order. An AllowedEvaluation
        /// entry whose version passes EvalVersionMatches gives Evaluation. Otherwise Allowed gives
        /// Commercial, then AllowedTrial or AvailableForTrial gives Trial, and anything else is
        /// Unknown. Example: entries for product 1000 with statuses AvailableForTrial and Allowed
        /// give Commercial, because Allowed is checked before the trial statuses.
        /// </summary>
        private void SetLicenseTypeFromEntitlementResults(List<Entitlement.PolicyEntities.Entitlement> entitlementResults, List<PeekEntitlementInfo> peekEntitlementInfo)
        {
            foreach(PeekEntitlementInfo peekInfo in peekEntitlementInfo.Where(pInfo => pInfo.LicenseType == null))
            {
                string productLog = $"product [{peekInfo.ProductId}] with featurestring [{peekInfo.Features}]";
                // A deferred query that each Any below evaluates again; a product with no matching
                // entry falls through to Unknown.
                IEnumerable<Entitlement.PolicyEntities.Entitlement> productEnts = entitlementResults.Where(results => results.ProductId == peekInfo.ProductId && results.FeatureString == peekInfo.Features);

                // Must be 'AllowedEvaluation' with version check or 'Allowed'
                if (productEnts.Any(x => x.LicenseStatus.Equals("AllowedEvaluation") && LicenseManager.EvalVersionMatches(new System.Version(x.Version), new System.Version(peekInfo.Version ?? string.Empty))))
                {
                    // An AllowedEvaluation entry whose version fails EvalVersionMatches does not
                    // count here and falls through to the checks below.
                    Logger.Trace($"PeekEntitlement - returning Evaluation for {productLog}");
                    peekInfo.LicenseType = LicenseType.Evaluation;
                }
                // Must be 'Allowed' else not committed
                else if (productEnts.Any(x => x.LicenseStatus.Equals("Allowed")))
                {
                    Logger.Trace($"PeekEntitlement - returning Commercial for {productLog}");
                    peekInfo.LicenseType = LicenseType.Commercial;
                }
                // Must be 'AllowedTrial' or not committed and 'AvailableForTrial' else denied
                else if (productEnts.Any(x => x.LicenseStatus.Equals("AllowedTrial") || x.LicenseStatus.Equals("AvailableForTrial")))
                {
                    Logger.Trace($"PeekEntitlement - returning Trial for {productLog}");
                    peekInfo.LicenseType = LicenseType.Trial;
                }
                else
                {
                    // These should be denied from the Entitlement service and shouldn't go any farther
                    Logger.Trace($"PeekEntitlement - returning Unknown for {productLog}");
                    // Statuses not listed above, and products missing from the response, end up
                    // here.
                    peekInfo.LicenseType = LicenseType.Unknown;
                }
            }
        }
    }
}
