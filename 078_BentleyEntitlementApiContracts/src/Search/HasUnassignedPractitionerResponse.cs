namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// HasUnassignedPractitionerResponse.cs
    /// It is the resposne class to show number of seats consumed
    /// </summary>
    public class HasUnassignedPractitionerResponse
    {
        /// <summary>
        /// Number of seats are not consumed
        /// </summary>
        public int UnassignedCount { get; set; }

        /// <summary>
        /// Number of seats are that are part of subscription
        /// </summary>
        public int TotalCount { get; set; }
       
        /// <summary>
        /// Set to true if the count of `UnassignedCount` > 0
        /// </summary>
        public bool HasUnassigned { get; set; }
    }
}
