/*
 * Declares five assertion types, each a PolicyAssertion subclass whose only code passes the
 * supported flag to the base constructor. A separate type per assertion lets
 * ECPolicy.SetAssertionValue check that a stored value is assignable to the type of the matching
 * [ECPolicyAssertion] property, so an OpenablePolicyAssertion given under the Creatable name is
 * rejected.
 */
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Repository
    {
    #region CreatablePolicyAssertion

    [DataContractAttribute]
    public class CreatablePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// Unlike the base class there is no parameterless constructor, so every caller must state
        /// the supported flag; RepositoryConnectionServicePolicy's default policy passes false to
        /// each of these.
        /// </summary>
        public CreatablePolicyAssertion (bool supported) : base (supported)
            {
            }
        }

    #endregion

    #region OpenablePolicyAssertion

    [DataContractAttribute]
    public class OpenablePolicyAssertion : PolicyAssertion
        {
        public OpenablePolicyAssertion (bool supported) : base (supported)
            {
            }
        }

    #endregion

    #region SupportsWindowsIntegratedAuthenticationPolicyAssertion

    [DataContractAttribute]
    public class SupportsWindowsIntegratedAuthenticationPolicyAssertion : PolicyAssertion
        {
        public SupportsWindowsIntegratedAuthenticationPolicyAssertion (bool supported) : base (supported)
            {
            }
        }

    #endregion

    #region HiddenPolicyAssertion

    [DataContractAttribute]
    public class HiddenPolicyAssertion : PolicyAssertion
        {
        public HiddenPolicyAssertion (bool supported) : base (supported)
            {
            }
        }

    #endregion

    #region SupportsReadOnlyConnectionsPolicyAssertion

    [DataContractAttribute]
    public class SupportsReadOnlyConnectionsPolicyAssertion : PolicyAssertion
        {
        public SupportsReadOnlyConnectionsPolicyAssertion (bool supported) : base (supported)
            {
            }
        }

    #endregion
    }
