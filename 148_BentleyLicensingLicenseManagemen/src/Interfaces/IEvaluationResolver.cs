/*
 * Decides asynchronously whether an evaluation is available for a session, given a parent window
 * handle and a callback that supplies the policy. It also lists a user's available evaluations.
 */
using Bentley.Entitlement.PolicyEntities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IEvaluationResolver
    {
        /// <param name="getPolicy">a function to get a policy, params: onBehalfOf, keepTokenInEntitlementCache</param>
        Task<bool> IsEvalAvailable(bool onBehalfOf, SessionContext context, IntPtr parentWindowHandle, Func<bool, bool, Policy> getPolicy);

        Task<List<AvailableLicenseItem>> GetAvailableEvaluations(string userId);
    }
}
