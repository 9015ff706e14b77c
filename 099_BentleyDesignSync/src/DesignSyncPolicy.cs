using Bentley.ECSystem;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Instances are used to configure system behavior
    /// </summary>
    public class DesignSyncPolicy : ECPolicy
    {
        // internal default policy
        private static DesignSyncPolicy s_defaultPolicy = InitializeDefaultPolicy();
        /// <summary>
        /// Builds the shared default used when no policy is supplied. It runs from a static field
        /// initializer, so it executes once per AppDomain before DefaultPolicy is first read.
        /// </summary>
        private static DesignSyncPolicy InitializeDefaultPolicy()
        {
            // The parameterless constructor is used, so enforcement starts at the base default and
            // is then set explicitly on the next line.
            DesignSyncPolicy policy = new DesignSyncPolicy();
            // Enforcement is Never, so these assertions describe supported features rather than
            // being enforced.
            policy.PolicyEnforcement = ECPolicyEnforcement.None;
            // Only the transaction log and the Always Rejected option are enabled; every revision
            // operation is off by default.
            policy.SupportsTransactionLog = new PolicyAssertion(true);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(true);
            policy.SupportsRevisionDifferencing = new PolicyAssertion(false);
            policy.SupportsViewRevisionData = new PolicyAssertion(false);
            policy.SupportsRevisionRecover = new PolicyAssertion(false);
            policy.SupportsRevisionUpdate = new PolicyAssertion(false);
            policy.SupportsRevisionMerge = new PolicyAssertion(false);
            // Must come after every assertion is set; once read-only, the shared instance cannot
            // be changed by any caller. Any further assertion added above this line becomes part
            // of the frozen default.
            policy.SetReadOnly();

            return policy;
        }
        
        /// <summary>
        /// Returns the same shared, read-only instance on every call. Callers that need different
        /// settings must build their own DesignSyncPolicy instead of modifying this one.
        /// </summary>
        internal static DesignSyncPolicy DefaultPolicy
        {
            get { return s_defaultPolicy; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public DesignSyncPolicy()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="policyEnforcement"></param>
        public DesignSyncPolicy(ECPolicyEnforcement policyEnforcement)
            : base(policyEnforcement)
        {
        }

        /// <summary>
        /// Action Name
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
        {
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsTransactionLog;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsAlwaysRejectedOption;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsViewRevisionData;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsRevisionDifferencing;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsRevisionRecover;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsRevisionUpdate;
            /// <summary>
            /// action name
            /// </summary>
            public static readonly string SupportsRevisionMerge;


            /// <summary>
            /// The readonly name fields are never assigned here; constructing a policy is what gets
            /// them filled in, presumably by the ECPolicy base through the ECPolicyAssertionNames
            /// attribute. Do not remove the seemingly unused construction.
            /// </summary>
            static PolicyAssertionNames()
            {
                // The instance is discarded; only the side effect of creating it matters.
                new DesignSyncPolicy();
            }
        }

        /// <summary>
        /// indicates whether to record the changes to transaction log
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsTransactionLog
        {
            get
            {
                // The value is looked up by the name string from PolicyAssertionNames, so that
                // name must already be filled in before this getter is used.
                return GetAssertionValue(PolicyAssertionNames.SupportsTransactionLog);
            }
            set
            {
                // Stores the value under the same name the getter reads. On the read-only default
                // this is expected to be refused by the base class.
                SetAssertionValue(PolicyAssertionNames.SupportsTransactionLog, value);
            }
        }

        /// <summary>
        /// indicates whether Merges of Revisions are supported by the host App.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsRevisionMerge
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsRevisionMerge);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsRevisionMerge, value);
            }
        }

        /// <summary>
        /// Indicates whether to support the Always Rejected option for conflicting ECInstances.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsAlwaysRejectedOption
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsAlwaysRejectedOption);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsAlwaysRejectedOption, value);
            }
        }

        /// <summary>
        /// indicates whether the host App supports viewing Revision data
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsViewRevisionData
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsViewRevisionData);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsViewRevisionData, value);
            }
        }

        /// <summary>
        /// indicates whether supports the Difference of Revisions.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsRevisionDifferencing
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsRevisionDifferencing);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsRevisionDifferencing, value);
            }
        }

        /// <summary>
        /// indicates whether to support Recover of Revisions
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsRevisionRecover
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsRevisionRecover);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsRevisionRecover, value);
            }
        }

        /// <summary>
        /// indicates whether supports the Update of Revisions.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsRevisionUpdate
        {
            get
            {
                return GetAssertionValue(PolicyAssertionNames.SupportsRevisionUpdate);
            }
            set
            {
                SetAssertionValue(PolicyAssertionNames.SupportsRevisionUpdate, value);
            }
        }

    }
}
