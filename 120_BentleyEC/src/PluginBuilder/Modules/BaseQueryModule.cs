using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    ///     Base class to make implementing read-only behavior even easier than using the base QueryModule.
    ///     This class both derives from QueryModule, and implements IAutomaticPolicySupportingModule, as it only
    ///     supports very basic Selectable queries.
    /// </summary>
    public abstract class BaseQueryModule : QueryModule, IAutomaticPolicySupportingModule
        {
        /// <summary>
        ///     Gets a value indicating whether sorting data is supported.
        /// </summary>
        /// <value>
        ///     <c>true</c> if sorting is supported; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsSorting { get; private set; }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="supportsSorting">Whether automatic policy handling shall enlist the sorting capability in the policy.</param>
        protected BaseQueryModule(bool supportsSorting)
            {
            SupportsSorting = supportsSorting;
            }

        #region IAutomaticPolicySupportingModule implementation
        /// <summary>
        ///     Applies the policy handlers.
        /// </summary>
        /// <param name="policyModule">The policy module.</param>
        public virtual void ApplyPolicyHandlers(DefaultPolicyModule policyModule)
            {
            // Selectable is always asserted once the context checks pass; derived modules are
            // treated as readable at minimum.
            policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Selectable, (module, policy, context) =>
                {
                if (!module.PerformECPolicyContextChecks(context, true, true, true))
                    {
                    return;
                    }
                policy.Selectable = new SelectablePolicyAssertion(true);
                });

            // Sorting is advertised only when requested at construction; this class itself does no
            // sorting.
            if (SupportsSorting)
                {
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.SortableQueries, (module, policy, context) =>
                    {
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.SortableQueries = new SortableQueriesPolicyAssertion(true);
                    });
                }
            }
        #endregion IAutomaticPolicySupportingModule implementation
        }
    }
