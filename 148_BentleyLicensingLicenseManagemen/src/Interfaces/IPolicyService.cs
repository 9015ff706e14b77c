using Bentley.Entitlement.PolicyEntities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Remote source of policy tokens; IPolicyProvider is the side that validates and stores them.
    /// </summary>
    public interface IPolicyService
    {
        /// <summary>
        /// Provides a policy for the current IMS account for use with a product
        /// </summary>
        /// <param name="securables">List of secruables for which a policy will be created for.</param>
        /// <returns>Granted policy token.</returns>
        Task<string> FetchPolicyToken(List<RequestedSecurable> securables, string accessKeyName = "");

        /// <summary>
        /// Provides a policy for the current IMS account for use with a product within the scope of the project
        /// </summary>
        /// <param name="securables">List of secruables for which a policy will be created for.</param>
        /// <param name="projectId"> Project for which this policy is used for </param>
        /// <returns>Granted policy token.</returns>
        Task<string> FetchProjectPolicyToken(List<RequestedSecurable> securables, Guid projectId, string accessKeyName = "");

        /// <summary>
        /// Project-scoped token request made for the account onBehalfId from hostName; hostName
        /// comes before projectId.
        /// </summary>
        Task<string> FetchProjectPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string hostName, Guid projectId, string accessKeyName = "");

        /// <summary>
        /// Provides a policy for a given OnBehalfOf account for use with a product
        /// </summary>
        /// <param name="securables">List of secruables for which a policy will be created for.</param>
        /// <returns>Granted policy token.</returns>
        Task<string> FetchPolicyTokenOnBehalfOf(List<RequestedSecurable> securables, Guid onBehalfId, string hostName, string accessKeyName = "");

        /// <summary>
        /// Sends one batch refresh request and returns the server's response data, one list for the
        /// whole batch.
        /// </summary>
        Task<List<RefreshPolicyResponseData>> RefreshPolicies(List<RefreshPolicyRequestData> refreshPolicyList);
    }
}
