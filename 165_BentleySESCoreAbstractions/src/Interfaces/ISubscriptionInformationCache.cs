/*
 * Asynchronously fetches subscription information for one ultimate SAP id within one country ISO
 * code.
 */
using Bentley.SES.ApiContracts.EntitlementManagement;
using System.Threading.Tasks;

namespace Bentley.SES.Core.Abstractions.Interfaces
{
    public interface ISubscriptionInformationCache
    {
        Task<SubscriptionInformation> GetSubscriptionInformation(long ultimateSapId, string countryIso);
    }
}
