using ApiResponseStatus = Bentley.UsageLogging.ApiContracts.Common.ApiResponseStatus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Bentley.UsageLogging.ApiContracts;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.Common;

using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.UsageLogging.Client;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.CloudServices.Interfaces;

using Common.Logging;
using System.Threading;
using System.Diagnostics;

using Bentley.UsageLogging.ApiContracts.Posting;

namespace Bentley.Licensing.LicenseManagement
    {
    /// <summary>
    /// uses the checkin/checkout methods and wraps functionality 
    /// the consumer doesn't need to know about to streamline checkin/checkout into a single usage easily switchable between an 
    /// online and offline scenario
    /// </summary>
    public partial class LicenseManager : IDisposable
        {
        /// <summary>
        /// return an an expanded result string
        /// User data will be read from policy file and no information will be pulled from the server.
        /// This function will checkin a checkout that was checked out online by either the same user or
        /// another user.
        /// </summary>
        /// <param name="productId">the product id assigned by ULAS</param>
        /// <param name="version"> version not used in this method</param>
        /// <param name="features">product features nullable</param>
        /// <param name="cappedPractitioner">Was the practitioner license checked out using a machine-capping policy</param>
        /// <param name="practitionerId">The Practitioner license Id in case the practitioner started using a capped policy</param>
        /// <param name="policyJwt">Policy JWT for checkin (If checkin offline not in same workspace).</param>
        /// <returns>String result typically SUCCESS/FAILED followed by reason</returns>
        public string CheckInLicenseWithFullResult(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string policyJwt)
            {
            features = features ?? string.Empty;
            try
                {
                if (_checkoutResolver.GetCheckoutStatus(productId, features, policyJwt) != PolicyFileStatus.NotFound)
                    {
                    var policy = _checkoutResolver.SearchForCheckoutPolicy(productId, features, policyJwt);
                    string onBehalfOfUserId = policy.AppliesToUserId.ToString();

                    s_logger.Debug("Attempting to checkin policy on behalf of " + onBehalfOfUserId);
                    var requestData = new CheckinOnBehalfOfRequest
                        {
                        OnBehalfOfUserId = onBehalfOfUserId,
                        MachineName = policy.RequestData.MachineName,
                        ProductId = productId.ToString(),
                        FeatureString = features,
                        UltimateId = policy.UserData.UltimateSAPId,
                        CurrentDateUtc = DateTime.UtcNow.ToString("O"),
                        PolicyId = policy.PolicyId.ToString(),
                        CountryIso = policy.UserData.UsageCountryISO,
                        CappedPractitioner = cappedPractitioner,
                        PractitionerLicenseId = practitionerId
                        };
                    // Task.Run moves the awaited call off the caller's synchronization context, so
                    // blocking on .Result here does not wait on a continuation that needs the
                    // blocked thread. Any failure comes back wrapped in an AggregateException,
                    // which is why the catch below reads InnerException first.
                    ApiResponse response = Task.Run(async () => await _ulasClient.CheckinOnBehalfOf(requestData)).Result;
                    if (response.Status == ApiResponseStatus.Success)
                        {
                        // The local record is removed only after the server confirmed the checkin.
                        // Deleting it earlier would lose the policy needed to retry after a failed
                        // call.
                        _checkoutResolver.DeleteCheckout(productId, features, policyJwt);
                        AddToRecentlyCheckedIn(productId);
                        s_logger.TraceFormat("Checkin succeeded");
                        return "SUCCESS";
                        }
                    s_logger.Error(string.Format("Checkin failed. Status={0} Message={1} RequestId={2}",
                                    response.Status, response.Message, response.RequestId.ToString()));

                    // The on-behalf-of call answered but did not succeed, so the same request data
                    // is sent again as the current user. The local record is deleted only if that
                    // second call succeeds.
                    string fallbackResult = CheckInLicenseFallbackWithFullResult(requestData,  productId, features, policyJwt);
                    return fallbackResult;
                    }
                }
            catch (Exception ex)
                {
                // Because the blocking call wraps failures, the meaningful text is usually one
                // level down, and the transport cause (for example a closed connection) two levels
                // down. Both fall back to empty so the ToLower checks below never see null.
                string exceptionMessage = ex?.InnerException?.Message ?? ex?.Message ?? string.Empty;
                string innerMessage = ex?.InnerException?.InnerException?.Message ?? string.Empty;

                // Try airplane case/no network case as fallback
                if (innerMessage.ToLower().Contains(@"the underlying connection was closed")
                        || innerMessage.ToLower().Contains(@"could not be resolved")
                        || innerMessage.ToLower().Contains(@"bad gateway")
                        || exceptionMessage.ToLower().Contains(@"relative uri")
                        || exceptionMessage.ToLower().Contains("unauthorized"))
                    {
                    // Network-type failures return this fixed string without logging, and the
                    // local checkout is kept, so the checkin can be retried once connectivity
                    // returns.
                    return "Internet Issues";

                    }

                s_logger.Error("CheckInLicenseWithFullResult - Error Checking in license: [" + exceptionMessage + "] - [" + (innerMessage ?? string.Empty)  + "]");
                return "EXCEPTION OCCURRED " + exceptionMessage;
                }
            // This is reached only when no checkout record matches; a found record always returns
            // from inside the try.
            return @"FAIL Policy Not Found";
            }

        /// <summary>
        /// User data will be read from policy file and no information will be pulled from the server.
        /// this function will checkin a checkout that was checked out online by either the same user or
        /// another user.
        /// </summary>
        /// <param name="productId">the product id assigned by ULAS</param>
        /// <param name="features">product features</param>
        /// <param name="version">product version not used in this method</param>
        /// <param name="policyJwt">policy to checkin</param>
        /// <returns>0 for success -1 for  failure</returns> 
        public async Task<int> CheckInLicense(int productId, string version, string features, string policyJwt)
            {
            if (features == null)
                {
                features = "";
                }

            int returnValue;
            if (_checkoutResolver.GetCheckoutStatus(productId, features, policyJwt) != PolicyFileStatus.NotFound)
                {
                Checkout checkout = _checkoutResolver.GetCheckout(productId, features, policyJwt);
                // The policy is looked up with the stored checkout's JWT rather than the caller's,
                // so the delete calls below must use the same checkout.PolicyJwt to hit the same
                // record.
                Policy policy = _checkoutResolver.SearchForCheckoutPolicy(productId, features, checkout.PolicyJwt);
                try
                    {
                    var onBehalfOfUserId = policy.AppliesToUserId.ToString();

                    s_logger.Debug("Attempting to checkin policy on behalf of " + onBehalfOfUserId);
                    var requestData = new CheckinOnBehalfOfRequest
                        {
                        OnBehalfOfUserId = onBehalfOfUserId,
                        MachineName = policy.RequestData.MachineName,
                        ProductId = productId.ToString(),
                        FeatureString = features,
                        UltimateId = policy.UserData.UltimateSAPId,
                        CurrentDateUtc = DateTime.UtcNow.ToString("O"),
                        PolicyId = policy.PolicyId.ToString(),
                        CountryIso = policy.UserData.UsageCountryISO
                        };

                    // Unlike the full-result variant, this request carries no capped-practitioner
                    // data, so the fallback built from it cannot send any either.
                    ApiResponse response = await _ulasClient.CheckinOnBehalfOf(requestData);
                    if (response.Status == ApiResponseStatus.Success)
                        {
                        _checkoutResolver.DeleteCheckout(productId, features, checkout.PolicyJwt);
                        AddToRecentlyCheckedIn(productId);
                        s_logger.TraceFormat("Checkin succeeded");

                        return 0;
                        }
                    s_logger.Error(string.Format("Checkin failed. Status={0} Message={1} RequestId={2}",
                                    response.Status, response.Message, response.RequestId.ToString()));

                    // The fallback returns 0 or -1, the same convention as this method, so its
                    // result passes straight through.
                    int result  =await CheckInLicenseFallback(requestData,  productId, features, checkout.PolicyJwt);
                    return result;
                    }
                catch (Exception ex)
                    {
                    s_logger.ErrorFormat("Error Checking in license: {0}", ex);
                    return -1;
                    }
                }
            // No matching checkout is reported as the same -1 as a failed or thrown checkin, so
            // callers cannot tell the cases apart.
            returnValue = -1;
            return returnValue;
            }

        /// <summary>
        /// Removes the local checkout record without contacting the server.
        /// </summary>
        /// <param name="productId">the product id assigned by ULAS</param>
        /// <param name="features">product features</param>
        /// <param name="version">product version not used in this method</param>
        /// <param name="policyJwt">policy to checkin</param>
        public void CheckInLicenseLocal(int productId, string version, string features, string policyJwt)
            {
            // No server call is made, so the service still counts this checkout until it expires
            // or is checked in elsewhere.
            _checkoutResolver.DeleteCheckout(productId, features, policyJwt);
            s_logger.Trace("Local check in succeeded");
            }

        /// <summary>
       /// Checks in all checkout policies for product and features
       /// </summary>
       /// <param name="productId">the product id assigned by ULAS</param>
       /// <param name="features">product features to check in</param>
       /// <param name="machineName">when set, only checkouts of this machine are checked in</param>
        public void CheckInAllLocalLicenses(int productId, string features, string machineName = "")
            {
            // An empty list returns early, so recently-checked-in is not marked when nothing
            // exists. If checkouts exist but none match, the product is still marked below.
            var licenses =_checkoutResolver.GetCheckouts(false);

            if (!licenses.Any())
                {
                s_logger.Warn("CheckInAllLocalLicenses - no checkouts exist to checkin, returning");
                return;
                }

            // An empty or null machine name means every machine's checkout for the product and
            // features is deleted. Otherwise only records whose Machine equals the name exactly
            // are removed.
            if (string.IsNullOrEmpty(machineName))
                {
                s_logger.Trace($"CheckInAllLocalLicenses - checking in all local checkouts for product {productId} and featureString {features}");

                foreach (Checkout license in licenses)
                    {
                    // Feature strings are compared exactly and null is not normalized here, so a
                    // caller passing null matches only records stored with a null feature string,
                    // not an empty one.
                    if (license.ProductId == productId && license.FeatureString == features)
                        {
                        _checkoutResolver.DeleteCheckout(license.ProductId, license.FeatureString, license.PolicyJwt);
                        }
                    }
                }
            else
                {
                s_logger.Trace($"CheckInAllLocalLicenses - checking in all local checkouts for machinename {machineName} product {productId} and featureString {features}");
                foreach (Checkout license in licenses)
                    {
                    if (license.ProductId == productId && license.FeatureString == features && license.Machine == machineName)
                        {
                        _checkoutResolver.DeleteCheckout(license.ProductId, license.FeatureString, license.PolicyJwt);
                        }
                    }
                }
            AddToRecentlyCheckedIn(productId);
            s_logger.Trace($"CheckInAllLocalLicenses - checked in checkouts - returning");
            }

        #region Private

        #region Checkin

        /// <summary>
        /// fallback if you run a checkin on behalf of and it fails this function will do a checkin
        /// as the current user. Because features are checked back in with the product id only you are rare to get failures on checkin onbehlaf of
        /// you only need to checkin as the current user if your user is the user who created the checkout 
        /// </summary>
        /// <param name="failedRequest"></param>
        /// <param name="productId"></param>
        /// <param name="features"></param>
        /// <param name="policyJwt"></param>
        /// <returns></returns>
        private string CheckInLicenseFallbackWithFullResult(CheckinOnBehalfOfRequest failedRequest, int productId, string features, string policyJwt)
            {
            try
                {
                s_logger.Debug("CheckInLicenseFallback - Attempting to checkin policy using current user");
                var requestData = new CheckinRequest
                    {
                    MachineName = failedRequest.MachineName,
                    ProductId = failedRequest.ProductId,
                    FeatureString = failedRequest.FeatureString,
                    UltimateId = failedRequest.UltimateId,
                    CurrentDateUtc = failedRequest.CurrentDateUtc,
                    PolicyId = failedRequest.PolicyId,
                    CountryIso = failedRequest.CountryIso,
                    // if we're here and the checkin has a practitioner license, then the original request 
                    // probably failed and we really want to receover this too)
                    CappedPractitioner = failedRequest.CappedPractitioner,
                    PractitionerLicenseId = failedRequest.PractitionerLicenseId
                    };

                // This blocks through Task.Run for the same reason as the on-behalf-of call. Here,
                // though, a thrown failure is reported with the outer message only, not the inner
                // one.
                ApiResponse response = Task.Run(async () => await _ulasClient.Checkin(requestData)).Result;
                if (response.Status == ApiResponseStatus.Success)
                    {
                    _checkoutResolver.DeleteCheckout(productId, features, policyJwt);
                    AddToRecentlyCheckedIn(productId);
                    s_logger.TraceFormat("CheckInLicenseFallback - Checkin succeeded");

                    return "SUCCESS";
                    }
                s_logger.Error(string.Format("CheckInLicenseFallback - Checkin failed. Status={0} Message={1} RequestId={2}",
                                response.Status, response.Message, response.RequestId.ToString()));
                }
            catch (Exception ex)
                {
                s_logger.ErrorFormat("CheckInLicenseFallback - Error Checking in license: {0}", ex);
                return "FAILED EXCEPTION OCCURRED " + ex.Message;
                }
            // This string is returned when the server answered with a non-success status, even
            // though the policy was found.
            return "FAIL Policy Not Found";
            }
        /// <summary>
        /// fallback if you run a checkin on behalf of and it fails this function will do a checkin
        /// as the current user. Because features are checked back in with the product id only you are rare to get failures on checkin onbehlaf of
        /// you only need to checkin as the current user if your user is the user who created the checkout 
        /// </summary>
        /// <param name="failedRequest"></param>
        /// <param name="productId"></param>
        /// <param name="features"></param>
        /// <param name="policyJwt"></param>
        /// <returns></returns>
        private async Task<int> CheckInLicenseFallback(CheckinOnBehalfOfRequest failedRequest, int productId, string features, string policyJwt)
            {
            try
                {
                s_logger.Debug("CheckInLicenseFallback - Attempting to checkin policy using current user");
                var requestData = new CheckinRequest
                    {
                    MachineName = failedRequest.MachineName,
                    ProductId = failedRequest.ProductId,
                    FeatureString = failedRequest.FeatureString,
                    UltimateId = failedRequest.UltimateId,
                    CurrentDateUtc = failedRequest.CurrentDateUtc,
                    PolicyId = failedRequest.PolicyId,
                    CountryIso = failedRequest.CountryIso,
                    };
                ApiResponse response = await _ulasClient.Checkin(requestData);
                if (response.Status == ApiResponseStatus.Success)
                    {
                    // Unlike the full-result fallback, success here does not record the product as
                    // recently checked in.
                    _checkoutResolver.DeleteCheckout(productId, features, policyJwt);
                    s_logger.TraceFormat("CheckInLicenseFallback - Checkin succeeded");

                    return 0;
                    }
                s_logger.Error(string.Format("CheckInLicenseFallback - Checkin failed. Status={0} Message={1} RequestId={2}",
                                response.Status, response.Message, response.RequestId.ToString()));
                }
            catch (Exception ex)
                {
                s_logger.ErrorFormat("CheckInLicenseFallback - Error Checking in license: {0}", ex);
                }
            return -1;
            }
        #endregion Checkin

        #region Checkout
        /// <summary>
        /// Returns the number of days left on the locally stored checkout policy
        /// </summary>
        /// <param name="productId">Product Id to search the policy for</param>
        /// <param name="featureString">Features needed for the policy</param>
        /// <returns>days left, 0 when no policy was found or it has expired</returns>
        public int GetCheckoutDaysLeft(int productId, string featureString)
            {
            // The empty JWT asks the resolver to search stored checkouts by product and features
            // alone.
            var policy = _checkoutResolver.SearchForCheckoutPolicy(productId, featureString, "");
            if (policy != null)
                {
                // Ceiling counts any partial day as a whole one. For example, 1.2 days left gives
                // 2, and 0.1 gives 1. An expired policy gives a value of 0 or less, which Max
                // clamps to 0.
                var days = (int)Math.Ceiling((policy.PolicyExpiresOn - DateTime.UtcNow).TotalDays);
                return Math.Max(0, days);
                }
            return 0;
            }

        internal async Task<string> GetCheckoutTokens(List<CheckoutProduct> products, uint durationInDays)
            {
            try
                {
                s_logger.Debug("Attempting to checkout policy");
                // The end date is computed from local time and then converted to UTC. With a 7-day
                // duration it lands 7 local days after clientTime, which can differ from
                // StartDateZ plus 7 days by the gap between the two clock reads, or across a
                // daylight-saving change.
                var clientTime = DateTime.Now;
                var request = new CheckoutRequest
                    {
                    ClientTime = clientTime,
                    Locale = Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    UltimateId = _authProvider.GetUserInfo().AccountId,
                    Products = products,
                    UsageType = UsageType.Production.ToString(),
                    EndDateZ = clientTime.AddDays(durationInDays).ToUniversalTime(),
                    StartDateZ = DateTime.UtcNow,
               };
                CheckoutResponse response = await _ulasClient.Checkout(request);
                s_logger.TraceFormat("IUlasClient.Checkout Request Id: {0}", response.RequestId);

                // Any non-success status, and any exception, yield null, so callers must treat
                // null as "no policy obtained".
                if (response.Status == CheckoutRequestStatus.Success)
                    {
                    return response.PolicyFileJwt;
                    }
                s_logger.ErrorFormat("Error Checking out license: {0}", response.Message);
                return null;
                }
            catch (Exception e)
                {
                s_logger.ErrorFormat("Error occurred trying to obtain a checkout a policy with exception: {0}", e.ToString());
                return null;
                }
            }
        #endregion Checkout
        #endregion
        }



    }
