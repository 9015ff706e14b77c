using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Derived policy managers provide appropriate deriving signature types which are used to help
    /// registered policy assertion handlers.
    /// </summary>
    /// <typeparam name="TPolicy">The derived provider policy signature type.</typeparam>
    public class ECPolicyManager<TPolicy> where TPolicy : ECPolicy
        {
        /// <summary>
        /// Gets or sets the handler responsible for hiding the differences between server and session resolution of policy assertion handlers.
        /// </summary>
        protected PolicyHandler<TPolicy> Handler { get; private set; }

        /// <summary>
        /// Gets the plugin identifier provider.
        /// </summary>
        protected IPluginIdManager PluginIdManager { get; private set; }

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        protected IRepositoryConnectionManager ConnectionManager { get; private set; }

        /// <summary>
        /// Initializes a new <see cref="ECPolicyManager{TPolicy}"/> instance which will consider the specified <see cref="PolicyHandler{TPolicy}"/>.
        /// </summary>
        /// <param name="pluginIdManager">The plugin identifier manager (may not be null).</param>
        /// <param name="connectionManager">The connection manager (may not be null).</param>
        /// <param name="handler">The handler which will be invoked for each applicable policy assertion.</param>
        public ECPolicyManager(IPluginIdManager pluginIdManager, IRepositoryConnectionManager connectionManager, PolicyHandler<TPolicy> handler)
            {
            ArgumentChecker.ThrowIfNull(pluginIdManager, "pluginIdManager");
            ArgumentChecker.ThrowIfNull(connectionManager, "connectionManager");
            ArgumentChecker.ThrowIfNull(handler, "handler");

            this.Handler = handler;
            this.PluginIdManager = pluginIdManager;
            this.ConnectionManager = connectionManager;
            }

        /// <summary>
        /// Non-public constructor for derived classes.
        /// </summary>
        /// <param name="pluginIdManager">The plugin identifier manager (may not be null).</param>
        /// <param name="connectionManager">The connection manager (may not be null).</param>
        protected ECPolicyManager(IPluginIdManager pluginIdManager, IRepositoryConnectionManager connectionManager)
            {
            ArgumentChecker.ThrowIfNull(pluginIdManager, "pluginIdManager");
            ArgumentChecker.ThrowIfNull(connectionManager, "connectionManager");

            this.PluginIdManager = pluginIdManager;
            this.ConnectionManager = connectionManager;
            }

        /// <summary>
        /// Used to invoke the registered policy handlers.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="context">The relevant context.</param>
        protected virtual void HandlePolicy(TPolicy policy, ICollection<string> policyAssertions, ECPolicyContext context)
            {
            // Handler is null when the protected constructor was used. Derived classes that use
            // that constructor must override this method.
            Handler(policy, policyAssertions, context);
            }

        /// <summary>
        /// Invokes the handler for all remoting policy assertions.
        /// </summary>
        /// <param name="policy">The remoting policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetProviderPolicy(TPolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ECPolicyContext context = new ECPolicyContext{ ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }

        /// <summary>
        /// Invokes the handler for all repository policy assertions.
        /// </summary>
        /// <param name="policy">The Repository policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="repositoryIdentifier">The repository identifier.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetRepositoryPolicy(TPolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Repository identifiers owned by another plugin, and null identifiers, leave the
            // policy untouched.
            if (null == repositoryIdentifier || !PluginIdManager.IsMatchingPluginId(repositoryIdentifier))
                return; // Not our Plugin

            ECPolicyContext context = new ECPolicyContext{ RepositoryIdentifier = repositoryIdentifier, ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }

        /// <summary>
        /// Checks that the repository connection is valid for this ECPlugin, then invokes the handler for all repository connection policy assertions.
        /// </summary>
        /// <param name="policy">The repository connection policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetRepositoryConnectionPolicy(TPolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // A null connection is reported as not matching by PluginIdManager, so it returns here
            // without error.
            if (!PluginIdManager.IsMatchingPluginId(repositoryConnection))
                return; // Not our Plugin

            // The ownership check comes before the closed check, so a foreign closed connection
            // returns quietly instead of throwing.
            ConnectionManager.ThrowIfConnectionClosed(repositoryConnection);

            ECPolicyContext context = new ECPolicyContext { RepositoryIdentifier = repositoryConnection.RepositoryIdentifier, RepositoryConnection = repositoryConnection, ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }

        /// <summary>
        /// Checks that the repository connection is valid for this ECPlugin, then invokes the handler for all class policy assertions.
        /// </summary>
        /// <param name="policy">The class policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="ecClass">The ECClass.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetClassPolicy(TPolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId(repositoryConnection))
                return; // Not our Plugin

            // The class is checked after ownership but before the closed check, so a null class on
            // a closed connection does not throw.
            if (null == ecClass)
                return; // This policy handler cannot support a class policy for an instance of null class.

            ConnectionManager.ThrowIfConnectionClosed(repositoryConnection);

            ECPolicyContext context = new ECPolicyContext { RepositoryIdentifier = repositoryConnection.RepositoryIdentifier, RepositoryConnection = repositoryConnection, ECClass = ecClass, ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }

        /// <summary>
        /// Checks that the repository connection is valid for this ECPlugin, then invokes the handler for all instance policy assertions.
        /// </summary>
        /// <param name="policy">The instance policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="instance">The ECInstance.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetInstancePolicy(TPolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId(repositoryConnection))
                return; // Not our Plugin

            if (null == instance)
                return; // A plugin cannot support this policy without a valid instance

            ConnectionManager.ThrowIfConnectionClosed(repositoryConnection);

            // ECClass is filled from the instance, so class-level handlers also work for instance
            // queries.
            ECPolicyContext context = new ECPolicyContext { RepositoryIdentifier = repositoryConnection.RepositoryIdentifier, RepositoryConnection = repositoryConnection, ECClass = instance.ClassDefinition, ECInstance = instance, ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }

        /// <summary>
        /// Checks that the repository connection is valid for this ECPlugin, then invokes the handler for all instance policy assertions.
        /// </summary>
        /// <param name="policy">The instance policy.</param>
        /// <param name="policyAssertions">The assertions to check.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="typedKey">The ECPluginIdentifier, ECClass and ECInstance identifiers.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public void GetInstancePolicy(TPolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId(repositoryConnection))
                return; // Not our Plugin

            if (null == typedKey)
                return; // This policy handler cannot support a policy for an instance of null id.

            ConnectionManager.ThrowIfConnectionClosed(repositoryConnection);

            // ECClass and ECInstance stay null here. Handlers given only a typed key must resolve
            // the instance themselves.
            ECPolicyContext context = new ECPolicyContext { RepositoryIdentifier = repositoryConnection.RepositoryIdentifier, RepositoryConnection = repositoryConnection, ECTypedKey = typedKey, ExtendedParameters = extendedParameters };
            HandlePolicy(policy, policyAssertions, context);
            }
        }

    /// <summary>
    /// A generic policy manager implementation suitable for use by an ECPlugin's policy manager.
    /// </summary>
    /// <typeparam name="TPolicy">The remoting policy to manage.</typeparam>
    public class HandlerBasedECPolicyManager<TPolicy> : ECPolicyManager<TPolicy> where TPolicy : ECPolicy
        {
        /// <summary>
        /// Keys use the default case-sensitive string comparer. An assertion must match its
        /// registered name exactly.
        /// </summary>
        private IDictionary<string, PolicyAssertionHandler<TPolicy>> m_handlers = new Dictionary<string, PolicyAssertionHandler<TPolicy>>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pluginIdManager">The plugin identifier manager (may not be null).</param>
        /// <param name="connectionManager">The connection manager (may not be null).</param>
        public HandlerBasedECPolicyManager(IPluginIdManager pluginIdManager, IRepositoryConnectionManager connectionManager) : base(pluginIdManager, connectionManager)
            {
            }

        /// <summary>
        /// Sets the handler for a policy assertion.
        /// </summary>
        /// <param name="assertionName">Assertion name.</param>
        /// <param name="handler">Assertion handler.</param>
        public void SetHandler(string assertionName, PolicyAssertionHandler<TPolicy> handler)
            {
            ArgumentChecker.ThrowIfNull(assertionName, "assertionName");
            ArgumentChecker.ThrowIfNull(handler, "handler");

            // Registering a name again replaces the earlier handler instead of adding a second
            // one.
            m_handlers[assertionName] = handler;
            }

        /// <inheritdoc/>
        protected override void HandlePolicy(TPolicy policy, ICollection<string> policyAssertions, ECPolicyContext context)
            {
            // With no assertions requested, no handler runs and the policy is left as it was.
            if (null == policyAssertions || 0 == policyAssertions.Count)
                return;

            PolicyAssertionHandler<TPolicy> policyHandler;
            foreach (string assertion in policyAssertions)
                {
                // Unknown assertions, and names registered with a null handler, are skipped
                // without error. A name listed twice runs its handler twice, in the order of the
                // collection.
                if (m_handlers.TryGetValue(assertion, out policyHandler)
                    && policyHandler != null)
                    {
                    policyHandler(policy, context);
                    }
                }
            }
        }

    /// <summary>
    /// This class provides context for policy managers without exposing the ECPlugin's and ECPolicies' use of extended parameters or duplicating them in the derived ECPolicies.
    /// </summary>
    public sealed class ECPolicyContext
        {
        /// <summary>
        /// Gets or sets the RepositoryIdentifier, etc. to which the policy should aply.
        /// </summary>
        public RepositoryIdentifier RepositoryIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the optional RepositoryConnection for which the policy should apply.
        /// </summary>
        public RepositoryConnection RepositoryConnection { get; set; }

        /// <summary>
        /// Gets or sets the optional ECClass for which the policy should apply.
        /// </summary>
        public IECClass ECClass { get; set; }

        /// <summary>
        /// Gets or sets the optional ECInstance for which the policy should apply.
        /// </summary>
        public IECInstance ECInstance { get; set; }

        /// <summary>
        /// Gets or sets the optional ECPluginIdentifier, ECClass and ECInstance identifiers for which the policy should apply.
        /// </summary>
        public ECTypedKey ECTypedKey { get; set; }

        /// <summary>
        /// Gets or sets extended parameters which the plugins may consider.
        /// </summary>
        public IExtendedParameters ExtendedParameters { get; set; }
        }
    }
