/*
 * Declares rights and entitlement queries by product under a session token. GetRightsAsync has two
 * overloads: one takes a single product name and the other a list, and both return a string array.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IRightsClient : IBaseClient 
    {
        Task<RightsMessage> GetRightsAndExpiryAsync(SessionToken sessionId, string productName);
        Task<string []> GetRightsAsync(SessionToken sessionId, string productName );
        Task<string[]> GetRightsAsync(SessionToken sessionId, IList<string> productNames);
        Task<EntitlementMessage> GetEntitlementAsync(SessionToken sessionId, string productName, string productVersion, string machineId);
        /// <summary>
        /// Returns a string, keyed by product code and computer id.
        /// </summary>
        Task<string> RegisterAsCurrentInstanceAsync(SessionToken sessionId, string productCode, string computerId);
        /// <summary>
        /// Takes the same product code and computer id as RegisterAsCurrentInstanceAsync, plus an
        /// entitlementSession string.
        /// </summary>
        Task<bool> CheckIfStillCurrentAsync(SessionToken sessionId, string productCode, string computerId, string entitlementSession);
    }
}
