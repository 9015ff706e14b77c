/*
 * Reports unassigned and total license counts and whether any are unassigned.
 */
namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class UnassignedResponse
    {
        public int UnassignedCount { get; set; }
        public int TotalCount { get; set; }
        /// <summary>
        /// Set independently of the counts, not derived from them.
        /// </summary>
        public bool HasUnassigned { get; set; }
    }
}
