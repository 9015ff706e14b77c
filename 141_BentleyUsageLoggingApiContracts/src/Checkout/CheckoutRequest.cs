using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(CheckoutOnBehalfOfRequest))]
    [KnownType(typeof(BulkCheckoutRequest))]
    public class CheckoutRequest : CheckoutRequestBase
    {
        /// <summary>
        /// The KnownType attributes let DataContractSerializer accept the on-behalf and bulk
        /// subclasses where this type is declared.
        /// </summary>
        [JsonProperty("hID", Required = Required.Always)]
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// To be used only for Bulk request from Admin. 
        /// </summary>
        [JsonIgnore]
        public bool IgnoreQtyCheck { get; set; }

        /// <summary>
        /// To be used only for Bulk request from Admin. 
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, int> ChildToMasterMap { get; set; }

        // Metering parameters
        // Practitioner License ID
        [JsonProperty("practitionerLicenseId", Required = Required.Default)]
        [DataMember]
        public System.Guid? PractitionerLicenseId { get; set; }

        // Is Capped for given Practitioner License ID
        [JsonProperty("cappedPractitioner", Required = Required.Default)]
        [DataMember]
        public bool CappedPractitioner { get; set; }
    }
}
