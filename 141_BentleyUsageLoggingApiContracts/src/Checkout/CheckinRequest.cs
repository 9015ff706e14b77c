using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Only CappedPractitioner has DataMember, so under DataContractSerializer that is the only
    /// member serialized; the rest travel only through Newtonsoft.
    /// </summary>
    [DataContract]
    public class CheckinRequest
    {
        /// <summary>
        /// Name of the machine String
        /// </summary>
        [JsonProperty("hID", Required = Required.Always)]
        public string MachineName { get; set; }

        /// <summary>
        /// Ultimate Primary Identifier
        /// </summary>
        [JsonProperty("ultID", Required = Required.Always)]
        public string UltimateId { get; set; }

        /// <summary>
        /// Policy Id
        /// </summary>
        [JsonProperty("polID", Required = Required.Always)]
        public string PolicyId { get; set; }

        /// <summary>
        /// Country has to be passed, not located with the IP Address.
        /// </summary>
        [JsonProperty("country", Required = Required.Always)]
        public string CountryIso { get; set; }

        /// <summary>
        /// The Product ID
        /// </summary>
        [JsonProperty("prdid", Required = Required.Always)]
        public string ProductId { get; set; }

        /// <summary>
        /// The FeatureString usage type
        /// </summary>
        [JsonProperty("fstr", Required = Required.Always)]
        public string FeatureString { get; set; }

        /// <summary>
        /// This is the Local Checkout date.
        /// </summary>
        [JsonProperty("lcDate", Required = Required.Always)]
        public string CurrentDateUtc { get; set; }

        // Metering parameters
        // Practitioner License ID
        [JsonProperty("practitionerLicenseId", Required = Required.Default)]
        public Guid? PractitionerLicenseId { get; set; }

        // Is Capped for given Practitioner License ID
        [JsonProperty("cappedPractitioner", Required = Required.Default)]
        [DataMember]
        public bool CappedPractitioner { get; set; }
    }
}
