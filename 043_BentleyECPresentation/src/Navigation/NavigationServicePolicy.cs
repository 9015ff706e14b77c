using System.Runtime.Serialization;
using Bentley.ECSystem;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// The policy class for the INavigationService interface.
    /// </summary>
    [DataContract]
    public class NavigationServicePolicy : ECPolicy
        {
        #region Constructors

        #region Constatnt initiaization
        internal static NavigationServicePolicy DefaultPolicy
            {
            get { return s_defaultPolicy; }
            }

        /// <summary>
        /// The default policy is frozen with SetReadOnly so that the instance shared through
        /// DefaultPolicy cannot be changed by any caller.
        /// </summary>
        static NavigationServicePolicy InitializeNavigationServicePolicy ()
            {
            NavigationServicePolicy navigationServicePolicy = new NavigationServicePolicy ();

            navigationServicePolicy.SetReadOnly ();

            return navigationServicePolicy;
            }

        /// <summary>
        /// Initialized once per AppDomain; every reader of DefaultPolicy gets this same read-only
        /// object.
        /// </summary>
        private static NavigationServicePolicy s_defaultPolicy = InitializeNavigationServicePolicy ();

        #endregion

        /// <summary>
        /// Access to policy assertion names for this policy type.
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// Constructing a policy here forces the NavigationServicePolicy static initializer to
            /// run before the assertion names are read; the instance itself is discarded.
            /// </summary>
            static PolicyAssertionNames ()
                {
                NavigationServicePolicy policy = new NavigationServicePolicy ();
                }
            }

        /// <summary>
        /// The contructor for the class.
        /// </summary>
        public NavigationServicePolicy ()
            {
            }

        /// <summary>
        /// Constructor for the class with an initial policy enforcement setting.
        /// </summary>
        /// <param name="policyEnforcement">The initial policy enforcement setting.</param>
        public NavigationServicePolicy (ECPolicyEnforcement policyEnforcement) :
            base (policyEnforcement)
            {
            }

        #endregion
        }
    }
