using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the organization contract headers. 
    /// </summary>
    /// <remarks>For reporting API users will search for Organization and get UltimateId and Organization name back.</remarks>
    [DataContract]
    public class ContractHeadersResponse : IContractHeadersResponse
    {
        /// <summary>
        /// Gets the Organization's UltimateId
        /// </summary>
        [JsonProperty("UltimateId", Required = Required.Always)]
        [DataMember(Name = "UltimateId")]
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets the Organization Name.
        /// </summary>
        [JsonProperty("OrganizationName", Required = Required.Always)]
        [DataMember(Name = "OrganizationName")]
        public string OrganizationName { get; set; }

        /// <summary>
        /// Default constructor for ContractHeadersResponse
        /// </summary>
        public ContractHeadersResponse()
        {
        }

        /// <summary>
        /// Parameterized constructor for ContractHeadersResponse
        /// </summary>
        /// <param name="organizationName">Organization Name</param>
        /// <param name="ultimateId">UltimateId</param>
        public ContractHeadersResponse(string organizationName, string ultimateId)
        {
            // The parameter order is name first, then id, which is the reverse of the property
            // order, so positional calls are easy to swap.
            UltimateId = ultimateId;
            OrganizationName = organizationName;
        }

        /// <summary>
        /// Initializes a new instance Copy constructor for ContractHeadersResponse.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public ContractHeadersResponse(IContractHeadersResponse other)
        {
            // Both members are Required.Always, so a null copied here fails Json.NET
            // serialisation; a null argument throws on this read.
            UltimateId = other.UltimateId;
            OrganizationName = other.OrganizationName;
        }
    }
}
