using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the hourly usage for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request hourly usage for given month.</remarks>
    public class HourlyUsageSearchResponse : IHourlyUsageResponse
    {
        /// <summary>
        /// Gets or sets the ultimate id of the organization
        ///  </summary>
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the name of the organization
        ///  </summary>
        public string OrgName { get; set; }

        /// <summary>
        /// Gets or sets the country iso of the organization
        ///  </summary>
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the product id
        ///  </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the name of the product
        ///  </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product's granted feature.
        ///  </summary>
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the date
        ///  </summary>
        public DateTime? UsageDate { get; set; }

        /// <summary>
        /// Gets or sets the hour
        ///  </summary>
        public DateTime? UsageHour { get; set; }

        /// <summary>
        /// Gets or sets the Computer sid
        ///  </summary>
        public string ComputerSid { get; set; }

        /// <summary>
        /// Gets or sets the machine name
        ///  </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the IMS Id
        ///  </summary>
        public string ImsId { get; set; }

        /// <summary>
        /// Gets or sets the user sid
        ///  </summary>
        public string UserSid { get; set; }

        /// <summary>
        /// Gets or sets the ims user name
        ///  </summary>
        public string ImsUserName { get; set; }

        /// <summary>
        /// Gets or sets the user name
        ///  </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the minutes used
        ///  </summary>
        public int? MinutesUsed { get; set; }

        /// <summary>
        /// Gets or sets the IsCheckout
        ///  </summary>
        public bool IsCheckout { get; set; }
    }
}
