using System.Configuration;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Xml.Serialization;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Policy class for RepositoryConnectionService implementation
    /// </summary>
    [DataContract]
    public class RepositoryConnectionServicePolicy : ECPolicy
        {
        /// <summary>
        /// The default policy is built once, when this class is first touched, and the same
        /// read-only instance is handed out by DefaultPolicy.
        /// </summary>
        private static RepositoryConnectionServicePolicy s_defaultPolicy = InitializeDefaultPolicy();

        #region Policy Assertions
        //  These assertions are defined by ECPolicy implementors, and may be set in the plugin's configuration file 
        //  Use the [ECPolicyAssertionNames] attribute to mark your contances
        /// <summary>
        /// Class containing names of defined policy assertions.  This will be read by the ECPolicy code via
        /// reflection in order to enumerate the known policy assertions for an extensible policy.  Note that
        /// this class must have the ECPolicyAssertionNames attribute applied in order for the ECPolicy initialization
        /// code to find and enumerate the fields.
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// Public field identifying the AssertionName for the SupportsWindowsIntegratedAuthentication assertion.  This is
            /// used to add or retrieve assertions from the Assertions dictionary
            /// </summary>
            public static readonly string SupportsWindowsIntegratedAuthentication;

            /// <summary>
            /// Public field identifying the AssertionName for the CreateRepository assertion.  This is
            /// used to add or retrieve assertions from the Assertions dictionary
            /// </summary>
            public static readonly string Creatable;

            /// <summary>
            /// Public field identifying the AssertionName for the Openable assertion.  This is
            /// used to add or retrieve assertions from the Assertions dictionary
            /// </summary>
            public static readonly string Openable;

            /// <summary>
            /// Public field identifying the AssertionName for the Hidden assertion.  This is
            /// used to add or retrieve assertions from the Assertions dictionary
            /// </summary>
            public static readonly string Hidden;

            /// <summary>
            /// Creating an instance runs the outer class's static initializer and the ECPolicy
            /// setup, which fills in the readonly name fields declared above. Without this line the
            /// names could still be null when first read.
            /// </summary>
            static PolicyAssertionNames()
                {
                // Causes the static fields of this class to be instantiated
                new RepositoryConnectionServicePolicy();
                }
            }

        /// <summary>
        /// Gets a value indicating whether this policy supports Windows Integrated Authentication.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsWindowsIntegratedAuthentication
            {
            // The assertion is kept in the base class's assertion store under this name, not in a
            // field here, so the name field must be set before any get or set.
            get { return GetAssertionValue(PolicyAssertionNames.SupportsWindowsIntegratedAuthentication); }
            set { SetAssertionValue(PolicyAssertionNames.SupportsWindowsIntegratedAuthentication, value); }
            }

        /// <summary>
        /// Gets a value indicating whether this policy will creatable.  Setting this policy will not prevent
        /// someone from explicitly calling IECCreateRepositoryGUI.Run()
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Creatable
            {
            get { return GetAssertionValue(PolicyAssertionNames.Creatable); }
            set { SetAssertionValue(PolicyAssertionNames.Creatable, value); }
            }

        /// <summary>
        /// Gets a value indicating whether this policy will be [can be] openable.  Setting this policy will not 
        /// prevent someone from explicitly calling IECOpenRepositoryGUI.Run().
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Openable
            {
            get { return GetAssertionValue(PolicyAssertionNames.Openable); }
            set { SetAssertionValue(PolicyAssertionNames.Openable, value); }
            }

        /// <summary>
        /// Gets a value indicating whether this policy is hidden.  Intended for development only (if you need access to a service opened by)
        /// a hidden policy.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Hidden
            {
            get { return GetAssertionValue(PolicyAssertionNames.Hidden); }
            set { SetAssertionValue(PolicyAssertionNames.Hidden, value); }
            }
        #endregion

        //--------------------------------------------------------------------------------------------------------------------------------

        #region Policy Initialization support
        /// <summary>
        /// Initializes the default policy
        /// </summary>
        private static RepositoryConnectionServicePolicy InitializeDefaultPolicy()
            {
            // The enforcement is set to None and every assertion is set to false before the policy
            // is frozen. Once SetReadOnly runs, these values can no longer be changed.
            RepositoryConnectionServicePolicy policy = new RepositoryConnectionServicePolicy();
            policy.PolicyEnforcement = ECPolicyEnforcement.None;

            policy.Creatable = new PolicyAssertion(false);
            policy.Openable = new PolicyAssertion(false);
            policy.SupportsWindowsIntegratedAuthentication = new PolicyAssertion(false);
            policy.Hidden = new PolicyAssertion(false);

            // Return a read-only default policy
            policy.SetReadOnly();
            return policy;
            }

        /// <summary>
        /// This is shared by every caller, so callers that need different values must build their
        /// own instance rather than change this one.
        /// </summary>
        internal static RepositoryConnectionServicePolicy DefaultPolicy
            {
            get { return s_defaultPolicy; }
            }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructs a new policy instance
        /// </summary>
        public RepositoryConnectionServicePolicy ()
            {
            }

        /// <summary>
        /// Constructs a new policy instance containing the specified policy enforcement
        /// </summary>
        /// <param name="policyEnforcement"></param>
        public RepositoryConnectionServicePolicy (ECPolicyEnforcement policyEnforcement)
            : base (policyEnforcement)
            {
            }

        #endregion
        }
    }
