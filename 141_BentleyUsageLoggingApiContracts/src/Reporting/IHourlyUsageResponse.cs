using System;


using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <remarks>
    /// Do *NOT* use Newtonsoft.Json in the contracts. 
    /// KnownType TransferObject in the current DataService .Net Client Implementation incompatible with Newtonsoft attributes.
    /// </remarks>
    public interface IHourlyUsageResponse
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

        /// <summary>Feature</summary>
        string FeatureString { get; set; }

        /// <summary>Usage date</summary>
        DateTime? UsageDate { get; set; }

        /// <summary>Usage hour</summary>
        DateTime? UsageHour { get; set; }

        /// <summary>Machine sid</summary>
        string ComputerSid { get; set; }

        /// <summary>Machine name</summary>
        string MachineName { get; set; }

        /// <summary>IMS id</summary>
        string ImsId { get; set; }

        /// <summary>User sid</summary>
        string UserSid { get; set; }

        /// <summary>User name</summary>
        string ImsUserName { get; set; }

        /// <summary>Windows user name</summary>
        string UserName { get; set; }

        /// <summary>Usage in minutes</summary>
        int? MinutesUsed { get; set; }

        /// <summary>Is the usage a checkout</summary>
        bool IsCheckout { get; set; }
    }
}
