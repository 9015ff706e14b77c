using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.SES.Core.Abstractions.Interfaces
{
    /// <summary>
    /// Countries an ultimate is entitled in, cached by ultimate SAP id.
    /// </summary>
    public interface IUltimateCountryCache
    {
        /// Returns a list of ISO country codes for all the countries the provided ultimate is entitled to use
        Task<List<string>> GetEntitlementCountries(long ultimateSapId);
    }
}
