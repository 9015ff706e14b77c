using System;
using System.Runtime.Serialization;


using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <remarks>
    /// Do *NOT* use Newtonsoft.Json in the contracts. 
    /// KnownType TransferObject in the current DataService .Net Client Implementation incompatible with Newtonsoft attributes.
    /// </remarks>
    public interface IPeakUsageResponse
    {
        /// <summary>Ultimate id</summary>
        string UltimateId { get; set; }

        /// <summary>Organization name</summary>
        string OrgName { get; set; }

        /// <summary>Country ISO</summary>        
        string CountryISO { get; set; }

        /// <summary>Product Id</summary>
        int? ProductId { get; set; }

        /// <summary>Product name</summary>
        string ProductName { get; set; }

        /// <summary>Product features</summary>
        string FeatureString { get; set; }

        /// <summary>Usage date</summary>
        DateTimeOffset? UsageDate { get; set; }

        /// <summary>Peak number of usages</summary>
        int? PeakUsages { get; set; }

        /// <summary>Total pooled usages</summary>
        int? PooledUsage { get; set; }

        /// <summary>Total hours</summary>
        int? TotalHours { get; set; }

        /// <summary>Total number of checkouts</summary>
        int? Checkouts { get; set; }

        /// <summary>Number of overage usages</summary>
        int? Overage { get; set; }

        /// <summary>License quantity</summary>
        int? LicenseQty { get; set; }

        /// <summary>License type</summary>
        string LicenseType { get; set; }
    }

    /// <summary>
    /// LicenseType on IPeakUsageResponse is a string, so any mapping to this enum has to go through
    /// the member names; UNKNOWN is zero and is the default value of the enum.
    /// </summary>
    public enum LicenseType
    {
        UNKNOWN = 0,
        SELECT = 1,
        NO_SELECT = 2,
        ELS = 3,
        SOA = 4
    }
}
