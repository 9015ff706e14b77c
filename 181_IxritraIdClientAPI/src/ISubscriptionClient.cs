/*
 * Declares subscription calls under a session token: fetching licenses for product names, checking
 * out, and checking in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ISubscriptionClient : IBaseClient
    {
        Task<SubscriptionGetResponse> GetLicensesAsync(SessionToken sessionToken, List<string> productNames);
        /// <summary>
        /// Each checkout is an unnamed four-item Tuple of three strings and a bool, read by
        /// position, and all items share one machine id, expiry and account id.
        /// </summary>
        Task<SubscriptionCheckoutResponse> CheckoutAsync(SessionToken sessionId, string machineId, DateTime expiry, string accountId, List<Tuple<string, string, string, bool>> checkouts);
        Task<SubscriptionCheckinResponse> CheckinAsync(SessionToken sessionId, SubscriptionCheckinRequest items);
    }
}
