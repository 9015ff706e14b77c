using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the connected user summary for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request connected user details.</remarks>
    [DataContract]
    public class ConnectedUserSummaryResponse : IConnectedUserSummaryResponse
    {
        /// <summary>
        /// Gets the UltimateId.
        /// </summary>
        [DataMember(Name = "UltimateId")]
        [JsonProperty("UltimateId", Required = Required.Always)]
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets the organization Name.
        /// </summary>
        [DataMember(Name = "OrgName")]
        [JsonProperty("OrgName", Required = Required.Always)]
        public string OrgName { get; set; }

        /// <summary>
        /// Gets the organization's country iso code.
        /// </summary>
        [DataMember(Name = "CountryIso")]
        [JsonProperty("CountryIso", Required = Required.Always)]
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets the number of connected users.
        /// </summary>
        [DataMember(Name = "ConnectedUsers")]
        [JsonProperty("ConnectedUsers", Required = Required.Always)]
        public int ConnectedUsers { get; set; }

        /// <summary>
        /// Gets the number of unique machines connected to APP.
        /// </summary>
        [DataMember(Name = "ConnectedMachines")]
        [JsonProperty("ConnectedMachines", Required = Required.Always)]
        public int ConnectedMachines { get; set; }

        /// <summary>
        /// Gets the total number of machines.
        /// </summary>
        [DataMember(Name = "TotalMachines")]
        [JsonProperty("TotalMachines", Required = Required.Always)]
        public int TotalMachines { get; set; }

        /// <summary>
        /// Default constructor for ConnectedUserSummaryResponse.
        /// </summary>
        public ConnectedUserSummaryResponse()
        {
        }

        /// <summary>
        /// Copy constructor for ConnectedUserSummaryResponse.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public ConnectedUserSummaryResponse(IConnectedUserSummaryResponse other)
        {
            // UltimateId is a string in this response, while the request holds it as Int64, so
            // callers have to convert between the two forms.
            UltimateId = other.UltimateId;
            // Every member is Required.Always, so a null OrgName or CountryIso copied from the
            // source fails Json.NET serialisation.
            OrgName = other.OrgName;
            CountryIso = other.CountryIso;
            // These counts are plain ints, so a missing value in the source shows up as zero, not
            // null.
            ConnectedUsers = other.ConnectedUsers;
            ConnectedMachines = other.ConnectedMachines;
            // No relation between ConnectedMachines and TotalMachines is checked here; the values
            // are copied as given.
            TotalMachines = other.TotalMachines;
        }
    }
}
