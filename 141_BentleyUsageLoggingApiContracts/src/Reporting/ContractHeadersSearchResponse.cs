namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the organization contract headers search response class for our reporting API (<see cref="ContractHeadersResponse" />).
    /// </summary>
    /// <remarks>For reporting API users will search for Organization and get UltimateId and Organization name back.</remarks>
    public class ContractHeadersSearchResponse : IContractHeadersResponse
    {
        /// <summary>
        /// Gets the Organization's UltimateId
        /// </summary>
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets the Organization Name.
        /// </summary>
        public string OrganizationName { get; set; }
    }
}
