using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.PluginBuilder;

namespace Bentley.EC.PluginBuilder
    {
    /// <summary>
    /// Differs from the Bentley.EC.Plugin delegate of the same name by taking the
    /// DefaultPolicyModule as sender. Code that imports both namespaces must qualify the name, or
    /// the reference is ambiguous.
    /// </summary>
    public delegate void PolicyAssertionHandler<TPolicy> (DefaultPolicyModule sender, TPolicy policy, ECPolicyContext context) where TPolicy : ECPolicy;

    /// -----------------------------------------------------------------------------
    /// <summary>
    /// Interface for plugin module that wants to automatically glue up their event handlers approriately when matching
    /// PolicyModule exists in the same plugin.
    /// </summary>
    /// -----------------------------------------------------------------------------
    public interface IAutomaticPolicySupportingModule
        {
        /// <summary>
        /// DefaultPolicyModule would call this method if this module and DefaultPolicyModule are in the same plugin.
        /// </summary>
        void ApplyPolicyHandlers (DefaultPolicyModule policyModule);
        }
    }
