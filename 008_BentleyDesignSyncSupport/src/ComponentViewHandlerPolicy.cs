using Bentley.ECSystem;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// Policy for ComponentViewHandler behavior.
    /// </summary>
    public class ComponentViewHandlerPolicy: ECPolicy
        {
        /// <summary>
        /// Built once during static initialization, so every caller of DefaultPolicy shares this
        /// one mutable instance.
        /// </summary>
        private static ComponentViewHandlerPolicy s_defaultPolicy = InitializeDefaultPolicy();
        private static ComponentViewHandlerPolicy InitializeDefaultPolicy()
            {
            ComponentViewHandlerPolicy defaultPolicy = new ComponentViewHandlerPolicy
                {
                // Enforcement and assertion values for the default policy
                PolicyEnforcement = ECPolicyEnforcement.Strict
                };

            // The default policy allows model versions to be displayed.
            defaultPolicy.SupportsDisplayOfModelVersions = new PolicyAssertion(true);

            return defaultPolicy;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentViewHandlerPolicy" /> class set to
        /// strict policy control.
        /// </summary>
        public ComponentViewHandlerPolicy()
            { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentViewHandlerPolicy" /> class with the
        /// specified policy enforcement.
        /// </summary>
        /// <param name="policyEnforcement">The initial ECPolicyEnforcement to use.</param>
        public ComponentViewHandlerPolicy(ECPolicyEnforcement policyEnforcement)
            : base(policyEnforcement)
            { }

        /// <summary>
        /// Gets the default ComponentViewHandlerPolicy.
        /// </summary>
        public static ComponentViewHandlerPolicy DefaultPolicy
            {
            get { return s_defaultPolicy; }
            }

        // Named assertions to allow IntelliSense when accessing a property.
        // Note: These fields can also be non-strings as long as they remain static and read-only.
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// The name comes from the getter of the assertion property, so renaming that property
            /// keeps this key in step with it.
            /// </summary>
            public static readonly string SupportsDisplayOfModelVersions
                = ECPolicy.GetPolicyAssertionName(MethodInfo<ComponentViewHandlerPolicy>.GetGetMethod(o => o.SupportsDisplayOfModelVersions));

            /// <summary>
            /// Constructing a policy forces the outer class's static fields, including the default
            /// policy, to initialize before any assertion name is used.
            /// </summary>
            static PolicyAssertionNames()
                {
                // Calling the default constructor to ensure field initialization.
                new ComponentViewHandlerPolicy();
                }
            }

        /// <summary>
        /// Both accessors go through the assertion name, so the value lives in the base policy's
        /// assertion store, not in a field of this class.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsDisplayOfModelVersions
            {
            get
                {
                return GetAssertionValue(PolicyAssertionNames.SupportsDisplayOfModelVersions);
                }
            set
                {
                SetAssertionValue(PolicyAssertionNames.SupportsDisplayOfModelVersions, value);
                }
            }
        }
    }
