using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Entitlement search API: securables of the search index.
    /// </summary>
    public interface ISearchController
    {
        /// <summary>
        /// All securables, at most <paramref name="rows"/>, with facets for the comma-separated <paramref name="fctFields"/>.
        /// </summary>
        Task<SearchApiResponse<List<UltimateResponse>>> GetAllSecurables(int? rows = null, string fctFields = null, bool excludePassportVisa = false, bool includePractitionerLicence = false);
    }
}
