using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the connected user summary search result (<see cref="ConnectedUserSummaryResponse"/>).
    /// </summary>
    /// <remarks>For reporting API users will request connected user details.</remarks>
    public class ConnectedUserSummarySearchResponse : IConnectedUserSummaryResponse
    {
        /// <summary>
        /// Gets the UltimateId.
        /// </summary>
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets the organization Name.
        /// </summary>
        public string OrgName { get; set; }

        /// <summary>
        /// Gets the organization's country iso code.
        /// </summary>
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets the number of connected users.
        /// </summary>
        public int ConnectedUsers { get; set; }

        /// <summary>
        /// Gets the number of unique machines connected to APP.
        /// </summary>
        public int ConnectedMachines { get; set; }

        /// <summary>
        /// Gets the total number of machines.
        /// </summary>
        public int TotalMachines { get; set; }
    }
}
