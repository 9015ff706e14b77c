/*
 * Defines the navigation service policy. Its one assertion, SupportsUpdate, is read and written
 * through the base class's assertion storage under the name held in PolicyAssertionNames. A
 * read-only default instance is also kept.
 */
using System.Runtime.Serialization;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// NavigationServicePolicy
    /// </summary>
    [DataContract]
    public class NavigationServicePolicy : ECPolicy
    {
        private static NavigationServicePolicy InitializeNavigationServicePolicy()
        {
            NavigationServicePolicy nsp = new NavigationServicePolicy();
            // The enforcement is set to OptInOnly.
            nsp.PolicyEnforcement = ECPolicyEnforcement.OptInOnly; // the service layer's enforcing value (it has no Block)
            // A policy carrying false causes UpdateNodes to skip that provider.
            nsp.SupportsUpdate = new SupportsUpdatePolicyAssertion(false);
            // The shared default is frozen so no caller can change it for everyone.
            nsp.SetReadOnly();
            return nsp;
        }

        internal static NavigationServicePolicy DefaultPolicy
        {
            get { return s_defaultPolicy; }
        }

        /// <summary>
        /// NavigationServicePolicy
        /// </summary>
        public NavigationServicePolicy()
        {
            ;
        }

        /// <summary>
        /// NavigationServicePolicy with policy enforcement
        /// </summary>
        public NavigationServicePolicy(ECPolicyEnforcement policyEnforcement)
            : base(policyEnforcement)
        {
            ;
        }

        /// <summary>
        /// SupportsUpdate
        /// </summary>
        [ECPolicyAssertion]
        public SupportsUpdatePolicyAssertion SupportsUpdate
        {
            // Returns whatever assertion is stored under the name, cast to the assertion type.
            get { return (SupportsUpdatePolicyAssertion)this.GetAssertionValue(PolicyAssertionNames.SupportsUpdate); }
            set { this.SetAssertionValue(PolicyAssertionNames.SupportsUpdate, value); }
        }

        /// <summary>
        /// Policy assertion names
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
        {
            /// <summary>
            /// Creating an instance forces NavigationServicePolicy's static members, including the
            /// default policy, to be set up before any assertion name is read.
            /// </summary>
            static PolicyAssertionNames()
            {
                // run the static constructor
                new NavigationServicePolicy();
            }
            /// <summary>
            /// SupportsUpdate
            /// </summary>
            public static readonly string SupportsUpdate;
        }

        /// <summary>
        /// This is the last static field in the class, so the default policy is built once when the
        /// class is first initialized.
        /// </summary>
        private static NavigationServicePolicy s_defaultPolicy = InitializeNavigationServicePolicy();
    }

    /// <summary>
    /// SupportsUpdatePolicyAssertion
    /// </summary>
    [DataContract]
    public class SupportsUpdatePolicyAssertion : PolicyAssertion
    {
        /// <summary>
        /// SupportsUpdatePolicyAssertion with supported
        /// </summary>
        public SupportsUpdatePolicyAssertion(bool supported)
            : base(supported)
        {
            ;
        }
    }
}
