using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the hourly usage for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request hourly usage for given month.</remarks>
    [DataContract]
    public class HourlyUsageResponse : IHourlyUsageResponse
    {
        /// <summary>
        /// Gets or sets the ultimate id of the organization
        ///  </summary>
        [JsonProperty("UltimateId", Required = Required.Always)]
        [DataMember(Name = "UltimateId")]
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the name of the organization
        ///  </summary>
        [JsonProperty("OrgName", Required = Required.Always)]
        [DataMember(Name = "OrgName")]
        public string OrgName { get; set; }

        /// <summary>
        /// Gets or sets the country iso of the organization
        ///  </summary>
        [JsonProperty("CountryISO", Required = Required.Always)]
        [DataMember(Name = "CountryISO")]
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the product id
        ///  </summary>
        [JsonProperty("ProductId", Required = Required.Always)]
        [DataMember(Name = "ProductId")]
        public int? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the name of the product
        ///  </summary>
        [JsonProperty("ProductName", Required = Required.Always)]
        [DataMember(Name = "ProductName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product's granted feature.
        ///  </summary>
        [JsonProperty("FeatureString", Required = Required.AllowNull)]
        [DataMember(Name = "FeatureString")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the date
        ///  </summary>
        [JsonProperty("UsageDate", Required = Required.Always)]
        [DataMember(Name = "UsageDate")]
        public DateTime? UsageDate { get; set; }

        /// <summary>
        /// Gets or sets the hour
        ///  </summary>
        [JsonProperty("UsageHour", Required = Required.Always)]
        [DataMember(Name = "UsageHour")]
        public DateTime? UsageHour { get; set; }

        /// <summary>
        /// Gets or sets the Computer sid
        ///  </summary>
        [JsonProperty("ComputerSid", Required = Required.Always)]
        [DataMember(Name = "ComputerSid")]
        public string ComputerSid { get; set; }

        /// <summary>
        /// Gets or sets the machine name
        ///  </summary>
        [JsonProperty("MachineName", Required = Required.Always)]
        [DataMember(Name = "MachineName")]
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the IMS Id
        ///  </summary>
        [JsonProperty("ImsId", Required = Required.Always)]
        [DataMember(Name = "ImsId")]
        public string ImsId { get; set; }

        /// <summary>
        /// Gets or sets the user sid
        ///  </summary>
        [JsonProperty("UserSid", Required = Required.Always)]
        [DataMember(Name = "UserSid")]
        public string UserSid { get; set; }

        /// <summary>
        /// Gets or sets the ims user name
        ///  </summary>
        [JsonProperty("ImsUserName", Required = Required.Always)]
        [DataMember(Name = "ImsUserName")]
        public string ImsUserName { get; set; }

        /// <summary>
        /// Gets or sets the user name
        ///  </summary>
        [JsonProperty("UserName", Required = Required.Always)]
        [DataMember(Name = "UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the minutes used
        ///  </summary>
        [JsonProperty("MinutesUsed", Required = Required.Always)]
        [DataMember(Name = "MinutesUsed")]
        public int? MinutesUsed { get; set; }

        /// <summary>
        /// Gets or sets the IsCheckout
        ///  </summary>
        [JsonProperty("IsCheckout", Required = Required.Always)]
        [DataMember(Name = "IsCheckout")]
        public bool IsCheckout { get; set; }

        /// <summary>
        /// Default constructor for HourlyUsageResponse
        /// </summary>
        public HourlyUsageResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance Copy constructor for HourlyUsageResponse.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public HourlyUsageResponse(IHourlyUsageResponse other)
        {
            // ProductId, UsageDate, UsageHour and MinutesUsed are nullable but marked
            // Required.Always, so Json.NET writes a null for them and does not fail; only
            // reference-type members left null fail under Required.Always.
            UltimateId = other.UltimateId;
            OrgName = other.OrgName;
            CountryISO = other.CountryISO;
            ProductId = other.ProductId;
            ProductName = other.ProductName;
            // FeatureString is Required.AllowNull, so the key has to be present while its value
            // may be null.
            FeatureString = other.FeatureString;
            // UsageDate and UsageHour are copied as two separate DateTime values, with no check
            // that the hour falls on the date.
            UsageDate = other.UsageDate;
            UsageHour = other.UsageHour;
            ComputerSid = other.ComputerSid;
            MachineName = other.MachineName;
            ImsId = other.ImsId;
            UserSid = other.UserSid;
            ImsUserName = other.ImsUserName;
            UserName = other.UserName;
            MinutesUsed = other.MinutesUsed;
            // IsCheckout is a non-nullable bool, so it is always written, with false as its
            // default.
            IsCheckout = other.IsCheckout;
        }
    }
}
