/*
 * Two plain result holders for policy retrieval: one pairs a fetched policy with a saved flag, the
 * other gathers local policies, product ids without a policy, and an overall success flag.
 */
using System.Collections.Generic;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class FetchPolicyResult
    {
        public Policy Policy { get; set; }
        public bool SavedPolicy { get; set; }
    }

    public class LocalPoliciesResult
    {
        /// <summary>
        /// Starts with allSuccessful true and both lists empty rather than null, so callers can add
        /// to them directly.
        /// </summary>
        public LocalPoliciesResult()
        {
            allSuccessful = true;
            noPolicyProductIdList = new List<int>();
            Policies = new List<Policy>();
        }

        public List<Policy> Policies { get; set; }
        public List<int> noPolicyProductIdList { get; set; }
        public bool allSuccessful { get; set; }
    }
}
