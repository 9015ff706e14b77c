using System.Security.Permissions;
using Bentley.ECSystem;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// The policy that determines whether a <see cref="ContentService"/> supports specific functionality.
    /// </summary>
    public class ContentServicePolicy : ECPolicy
        {
        /// <summary>
        /// The default policy assertion names for ContentServicePolicy.
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// Set this property to True to indicate that the service supports modifying contents.
            /// </summary>
            public static readonly string SupportsUpdate;

            /// <summary>
            /// The static field SupportsUpdate is never assigned here; constructing a
            /// ContentServicePolicy is what forces the policy type to initialize, so the assertion
            /// names are filled in before this class is first used.
            /// </summary>
            static PolicyAssertionNames()
                {
                // Bootstrap ContentServicePolicy.
                new ContentServicePolicy();
                }
            }

        /// <summary>
        /// Built once when the type initializes and shared by every caller, so it must stay
        /// read-only.
        /// </summary>
        private static ContentServicePolicy s_defaultPolicy = InitializeDefaultContentServicePolicy();

        static private ContentServicePolicy InitializeDefaultContentServicePolicy()
            {
            // Enforcement is None and SupportsUpdate is false, so a service with no policy of its
            // own reports that updates are not allowed.
            ContentServicePolicy defaultContentServicePolicy = new ContentServicePolicy();
            defaultContentServicePolicy.PolicyEnforcement = ECPolicyEnforcement.None;
            defaultContentServicePolicy.SupportsUpdate = new PolicyAssertion(false);
            // Sealed after setup so no caller can change the shared default, for example by
            // switching SupportsUpdate to true.
            defaultContentServicePolicy.SetReadOnly();
            return defaultContentServicePolicy;
            }

        /// <summary>
        /// Gets the default policy for a <see cref="ContentService"/>.
        /// </summary>
        static internal ContentServicePolicy DefaultPolicy
            {
            get { return s_defaultPolicy; }
            }

        /// <summary>
        /// Initializes a new instance of the ContentServicePolicy class.
        /// </summary>
        public ContentServicePolicy()
            {
            }

        /// <summary>
        /// Initializes a new instance of the ContentServicePolicy class.
        /// </summary>
        /// <param name="policyEnforcement">The enforcement level that determines how responsive the service is to policy.</param>
        public ContentServicePolicy(ECPolicyEnforcement policyEnforcement) : base(policyEnforcement)
            {
            }

        /// <summary>
        /// Gets a PolicyAssertion indicating whether the specified operation is supported by the service.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsUpdate
            {
            get
                {
                // The assertion is looked up by name, so it depends on
                // PolicyAssertionNames.SupportsUpdate having been initialized.
                return GetAssertionValue(PolicyAssertionNames.SupportsUpdate);
                }

            set
                {
                SetAssertionValue(PolicyAssertionNames.SupportsUpdate, value);
                }
            }
        }
    }
