using Bentley.Collections;
using Bentley.ECSystem;

namespace Bentley.EC.Presentation.View
    {
[System.Runtime.Serialization.DataContractAttribute]
public class ViewServicePolicy : ECPolicy
    {
    [ECPolicyAssertionNamesAttribute]
    public static class PolicyAssertionNames
        {
        /// <summary>
        /// Creating an instance forces ViewServicePolicy's static setup, which the base class
        /// relies on to fill the assertion names.
        /// </summary>
        static PolicyAssertionNames ()
            {
            // NOTE: Force initialization of static policy assertions
            new ViewServicePolicy();
            }
        /// <summary>
        /// Left without an initializer here; its value comes from the forced policy construction.
        /// </summary>
        public static readonly string SupportsSpecialGridView;
        }
    
    /// Initializes a new instance of the <see cref="ViewServicePolicy"/> class.
    public ViewServicePolicy() : base() {}
    
    /// Initializes a new instance of the <see cref="ViewServicePolicy"/> class.
    /// <param name="policyEnforcement">Policy enforcement mode.</param>
    public ViewServicePolicy(ECPolicyEnforcement policyEnforcement) : base(policyEnforcement) {}

    private static ViewServicePolicy s_defaultPolicy = InitializeViewServicePolicy();
    
    private static ViewServicePolicy InitializeViewServicePolicy()
        {
        // The default is not enforced, frozen read-only and shared by every caller.
        ViewServicePolicy policy = new ViewServicePolicy();

        // NOTE: Do not enforce policies from rules/providers, as all consumers necessarily search all rules, which would cause their own failure to comply!! Such a policy would be useless.
        policy.PolicyEnforcement = ECPolicyEnforcement.None;
        
        // Defaults to false, so a provider is treated as lacking the special grid view unless its
        // policy says otherwise.
        policy.SupportsSpecialGridView = new PolicyAssertion(false); //this policy is anti-monotonic: PolicyConjunction.Minimum implies Remote views i.e. provide views which hide all SupportsSpecialGridView==false
        policy.SetReadOnly();
        
        return policy;
        }
    
    internal static ViewServicePolicy DefaultPolicy { get { return s_defaultPolicy; } }

    /// SupportsSpecialGridView
    [ECPolicyAssertionAttribute]
    public PolicyAssertion SupportsSpecialGridView
        {
        get
            {
            return GetAssertionValue(PolicyAssertionNames.SupportsSpecialGridView);
            }
        set
            {
            SetAssertionValue(PolicyAssertionNames.SupportsSpecialGridView, value);
            }
        }

    }

}
