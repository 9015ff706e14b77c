using System.Collections.Generic;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <remarks>
    /// Do *NOT* use Newtonsoft.Json in the contracts. 
    /// KnownType TransferObject in the current DataService .Net Client Implementation incompatible with Newtonsoft attributes.
    /// </remarks>
    public interface IPeakUsageProductSummary
    {
        /// <summary>Ultimate id</summary>
        string UltimateId { get; set; }

        /// <summary>Organization name</summary>
        string OrgName { get; set; }

        /// <summary>Country ISO</summary>
        string CountryISO { get; set; }

        /// <summary>Product id</summary>
        int? ProductId { get; set; }

        /// <summary>Product name</summary>
        string ProductName { get; set; }

        /// <summary>Product features</summary>
        string FeatureString { get; set; }

        /// <summary>Is overage or pooled (non-overage)</summary>
        bool IsOverage { get; set; }
    }

    /// <summary>
    /// Splits the product summary into two lists by the IsOverage flag of each product; the lists
    /// hold concrete PeakUsageProductSummary items, not the interface.
    /// </summary>
    public interface IPeakUsageProductSummaryResponse
    {/// <summary>Overage products</summary>
        /// <summary>
        /// Products whose IsOverage flag is true belong here, and the rest belong in
        /// NonOverageProducts.
        /// </summary>
        IEnumerable<PeakUsageProductSummary> OverageProducts { get; set; }

        /// <summary>Non-Overage products</summary>
        IEnumerable<PeakUsageProductSummary> NonOverageProducts { get; set; }
    }
}
