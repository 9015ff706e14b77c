using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    /// <summary>
    /// Paged response POCO for Marketplace
    /// </summary>
    public class MarketplacePractitionerResponse
    {
        /// <summary>
        /// Total Count
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Page Items
        /// </summary>
        public List<MarketplacePractitionerModel> Items { get; set; }
    }
}
