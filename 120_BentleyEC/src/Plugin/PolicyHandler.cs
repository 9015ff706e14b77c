/*
 * Declares delegate signatures that handle one ECPolicy subtype together with its ECPolicyContext.
 */
using System.Collections.Generic;

using Bentley.ECSystem;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Unlike the assertion handler, this one also receives the policy's assertion strings.
    /// </summary>
    public delegate void PolicyHandler<TPolicy> (TPolicy policy, ICollection<string> policyAssertions, ECPolicyContext context) where TPolicy : ECPolicy;
    public delegate void PolicyAssertionHandler<TPolicy> (TPolicy policy, ECPolicyContext context) where TPolicy : ECPolicy;
    }
