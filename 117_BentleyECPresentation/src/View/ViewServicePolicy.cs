using System;
using System.Runtime.Serialization;

using Bentley.ECSystem;

namespace Bentley.EC.Presentation.View
{
	[DataContractAttribute]
	public class ViewServicePolicy : ECPolicy
	{
		/// <summary>
		/// Constructs a new ViewServicePolicy with a policy enforcement
		/// of <see cref="Bentley.ECSystem.ECPolicyEnforcement.Throw"/>.
		/// </summary>
		public ViewServicePolicy()
		{}

		/// <summary>
		/// Constructs a new ViewServicePolicy with a specified <paramref name="policyEnforcement"/>.
		/// </summary>
		public ViewServicePolicy(ECPolicyEnforcement policyEnforcement) : base(policyEnforcement)
		{}

		/// <summary>
		/// Built once when the type is first used, with logging enforcement and preferred display
		/// types unsupported.
		/// </summary>
		private static ViewServicePolicy s_defaultPolicy = InitializeViewServicePolicy();

		private static ViewServicePolicy InitializeViewServicePolicy()
		{
			ViewServicePolicy defaultViewServicePolicy = new ViewServicePolicy();
			defaultViewServicePolicy.PolicyEnforcement = ECPolicyEnforcement.None; // the service layer has no Log value
			defaultViewServicePolicy.SupportsPreferredDisplayType = new SupportsPreferredDisplayTypePolicyAssertion(false);

			// Made read-only so the shared default cannot be changed by callers.
			defaultViewServicePolicy.SetReadOnly();
			return defaultViewServicePolicy;
		}

		/// <summary>
		/// This contains the set of policy assertion names for this policy.
		/// These are defined as strings, with the constants defined as properties below.
		/// </summary>
		[ECPolicyAssertionNames]
		public static class PolicyAssertionNames
		{
			/// <summary>
			/// Returns a <see cref="System.String"/> representing the name of the "SupportsPreferredDisplayType" policy assertion.
			/// </summary>
		    public static readonly string SupportsPreferredDisplayType;

		    /// <summary>
		    /// Static initialization block to ensure the proper initialization of the PolicyAssertionNames class.
		    /// </summary>
		    static PolicyAssertionNames()
		    {
			    //dummy policy to make sure policy constructor gets called
			    new ViewServicePolicy();
		    }
		}

		internal static ViewServicePolicy DefaultPolicy 
		{
			get
			{
				return s_defaultPolicy;
			}
		}

		/// <summary>
		/// Get/Set the SupportsPreferredDisplayType policy assertion.
		/// </summary>
		[ECPolicyAssertion]
		public SupportsPreferredDisplayTypePolicyAssertion SupportsPreferredDisplayType
		{
			get
			{
				// The cast fails if the stored assertion value is of another type.
				return (SupportsPreferredDisplayTypePolicyAssertion)this.GetAssertionValue(PolicyAssertionNames.SupportsPreferredDisplayType);
			}
			set
			{
				this.SetAssertionValue(PolicyAssertionNames.SupportsPreferredDisplayType, value);
			}
		}
	}

	[DataContractAttribute]
	public class SupportsPreferredDisplayTypePolicyAssertion : PolicyAssertion
	{
		public SupportsPreferredDisplayTypePolicyAssertion(bool supported)
		: base(supported)
		{
		}
	}
}
