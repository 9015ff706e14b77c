/*
 * Answers whether products are under evaluation by interpreting policies through the helper
 * factory and comparing the resulting status to Evaluation. One path checks a session's product
 * against a single policy; the other scans every stored policy of a user and collects the product
 * and feature-string pairs whose status matches. Both run synchronously and return an already
 * completed task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Finds evaluation rights in the user's policies: a product counts as under evaluation only
    /// while its policy grants an evaluation that has not ended.
    /// </summary>
    public class EvaluationResolver : IEvaluationResolver
    {
        private static readonly ILog Logger = LogManager.GetLogger<EvaluationResolver>();
        private readonly IPolicyProvider _policyProvider;
        private readonly IPolicyHelperFactory _policyHelperFactory;

        public EvaluationResolver(IPolicyProvider policyProvider, IPolicyHelperFactory policyHelperFactory)
        {
            _policyProvider = policyProvider;
            _policyHelperFactory = policyHelperFactory;
        }

        public Task<bool> IsEvalAvailable(bool onBehalfOf, SessionContext context, IntPtr parentWindowHandle, Func<bool, bool, Policy> getPolicy)
        {
            // A caller-supplied getter takes precedence and receives false as its second argument;
            // without one, the provider finds or requests the policy for the context.
            var policy = getPolicy != null ? getPolicy(onBehalfOf, false) : _policyProvider.SearchForOrRequestPolicy(context);
            // With no policy, evaluation is reported as unavailable.
            if (policy == null)
                return Task.FromResult(false);
            var status = _policyHelperFactory.InterpretPolicy(policy)
                .GetEvalStatus(context.Product.Id, context.Product.FeatureString, context.Product.Version?.ToString(), out _, false);
            Logger.Trace($"IsEvalAvailable - product {context.Product.Id}: {status.Status}");
            return Task.FromResult(status.Status == LicenseStatus.Evaluation);
        }

        /// <summary>The products under a running evaluation in the user's stored policies.</summary>
        public Task<List<AvailableLicenseItem>> GetAvailableEvaluations(string userId)
        {
            var items = new List<AvailableLicenseItem>();
            // A user id that is not a GUID yields an empty list rather than an error.
            if (!Guid.TryParse(userId, out var imsId))
                return Task.FromResult(items);
            // A null policy list, or a null securable list at 569, is treated as empty.
            foreach (var policy in _policyProvider.GetAllStoredPolicies(imsId) ?? new List<Policy>())
            {
                var helper = _policyHelperFactory.InterpretPolicy(policy);
                foreach (var securable in policy.SecurableData ?? new List<SecurableData>())
                {
                    var status = helper.GetEvalStatus(securable.ProductId, securable.FeatureString, null, out _, true);
                    // Keeps one entry per product and feature string even when several policies
                    // grant it, using the first match's name and quantity; NumAvailable is always
                    // 1.
                    if (status.Status == LicenseStatus.Evaluation && !items.Any(i => i.Id == securable.ProductId && i.FeatureString == securable.FeatureString))
                        items.Add(new AvailableLicenseItem { Id = securable.ProductId, FeatureString = securable.FeatureString, Name = securable.ProductName, NumAvailable = 1, MaxQuantity = securable.Quantity });
                }
            }
            return Task.FromResult(items);
        }
    }
}
