using System.Runtime.Serialization;

using Bentley.ECObjects;

namespace Bentley.ECSystem.Repository
    {
    #region RepositoryConnectionServicePolicy Class

    /// <summary>
    /// Capabilities of a repository connection service. Every property is read through
    /// GetAssertionValue, so an unset assertion throws when read.
    /// </summary>
    [DataContractAttribute]
    public class RepositoryConnectionServicePolicy : ECPolicy
        {
        /// <summary>
        /// Built when the type is initialized. Its constructor runs the base per-type setup first,
        /// which fills the PolicyAssertionNames fields before the property setters below use them.
        /// </summary>
        private static RepositoryConnectionServicePolicy s_defaultPolicy = InitializeDefaultPolicy ();

        /// <exclude/>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <exclude/>
            public static readonly string SupportsWindowsIntegratedAuthentication;

            /// <exclude/>
            public static readonly string Creatable;

            /// <exclude/>
            public static readonly string Openable;

            /// <exclude/>
            public static readonly string Hidden;

            /// <exclude/>
            public static readonly string SupportsReadOnlyConnections;

            /// <summary>
            /// Touching the names class forces the base setup, so the name fields are never read
            /// while still null even if this class is used before the policy type.
            /// </summary>
            static PolicyAssertionNames ()
                {
                new RepositoryConnectionServicePolicy ();
                }
            }

        /// <summary>
        /// Sets every assertion to not supported and then locks the policy.
        /// </summary>
        private static RepositoryConnectionServicePolicy InitializeDefaultPolicy ()
            {
            RepositoryConnectionServicePolicy policy = new RepositoryConnectionServicePolicy ();
            // With enforcement None, the opt-in rule in SetAssertionValue does not apply, so these
            // false values are stored.
            policy.PolicyEnforcement = ECPolicyEnforcement.None;

            policy.Creatable = new CreatablePolicyAssertion (false);
            policy.Openable = new OpenablePolicyAssertion (false);
            policy.SupportsWindowsIntegratedAuthentication = new SupportsWindowsIntegratedAuthenticationPolicyAssertion (false);
            policy.Hidden = new HiddenPolicyAssertion (false);
            policy.SupportsReadOnlyConnections = new SupportsReadOnlyConnectionsPolicyAssertion (false);

            // Locked because the single shared instance is handed out to all callers.
            policy.SetReadOnly ();
            return policy;
            }

        internal static RepositoryConnectionServicePolicy DefaultPolicy
            {
            get
                {
                return s_defaultPolicy;
                }
            }

        /// <summary>
        /// Uses the base default of OptInOnly enforcement.
        /// </summary>
        public RepositoryConnectionServicePolicy ()
            {
            // Do not add any other code to this constructor.
            //'None' assertions by default
            }

        public RepositoryConnectionServicePolicy (ECPolicyEnforcement policyEnforcement)
            : base (policyEnforcement)
            {
            // Do not add any other code to this constructor.
            //'None' assertions by default
            }

        /// <summary>
        /// Declares if the repository connection service supports Windows Integrated Authentication to a repository.
        /// </summary>
        [ECPolicyAssertion]
        public SupportsWindowsIntegratedAuthenticationPolicyAssertion SupportsWindowsIntegratedAuthentication
            {
            get
                {
                return (SupportsWindowsIntegratedAuthenticationPolicyAssertion) GetAssertionValue (
                    PolicyAssertionNames.SupportsWindowsIntegratedAuthentication);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsWindowsIntegratedAuthentication, value);
                }
            }

        /// <summary>
        /// Declares if the repository connection service supports creating new repositories.
        /// </summary>
        [ECPolicyAssertion]
        public CreatablePolicyAssertion Creatable
            {
            get
                {
                return (CreatablePolicyAssertion) GetAssertionValue (PolicyAssertionNames.Creatable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Creatable, value);
                }
            }

        /// <summary>
        /// Declares if the repository connection service supports opening new repositories.
        /// </summary>
        [ECPolicyAssertion]
        public OpenablePolicyAssertion Openable
            {
            get
                {
                return (OpenablePolicyAssertion) GetAssertionValue (PolicyAssertionNames.Openable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Openable, value);
                }
            }

        /// <summary>
        /// Declares if the repository connection service supports hiding itself from things like file open dialogs
        /// </summary>
        [ECPolicyAssertion]
        public HiddenPolicyAssertion Hidden
            {
            get
                {
                return (HiddenPolicyAssertion) GetAssertionValue (PolicyAssertionNames.Hidden);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Hidden, value);
                }
            }

        /// <summary>
        /// Declares if the repository connection service supports read-only connections to a repository.
        /// </summary>
        [ECPolicyAssertion]
        public SupportsReadOnlyConnectionsPolicyAssertion SupportsReadOnlyConnections
            {
            get
                {
                return (SupportsReadOnlyConnectionsPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SupportsReadOnlyConnections);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsReadOnlyConnections, value);
                }
            }
        }

    #endregion
    }
