using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Basic Persistence provider implementation suitable for extension and customization by ECPlugins when needed.
    /// This abstract base class has been derived from the basic Persistence provider provided by various ECPlugins.
    /// </summary>
    public abstract class BasicPersistenceProvider : PersistenceProvider
        {
        /// <summary>
        /// Creates and initializes the persistence service policy manager back by a collection of policy assertion handlers.
        /// </summary>
        /// <returns>A persistence policy manager with a handler for each known policy assertion.</returns>
        protected abstract ECPolicyManager<PersistenceServicePolicy> InitializePolicyManager();

        /// <summary>
        /// Gets the identifier manager.
        /// </summary>
        public IPluginIdManager PluginIdManager
            {
            get;
            protected set;
            }

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        public IRepositoryConnectionManager ConnectionManager
            {
            get;
            protected set;
            }

        /// <summary>
        /// Gets the policy manager.
        /// </summary>
        public ECPolicyManager<PersistenceServicePolicy> PolicyManager
            {
            get;
            protected set;
            }

        /// <summary>
        /// Creates a persistence provider.
        /// </summary>
        /// <param name="pluginIdManager">The identifier manager (cannot be <c>null</c>).</param>
        /// <param name="repositoryConnectionManager">The connection manager (cannot be <c>null</c>).</param>
        protected BasicPersistenceProvider(IPluginIdManager pluginIdManager, IRepositoryConnectionManager repositoryConnectionManager)
            {
            ArgumentChecker.ThrowIfNull(pluginIdManager, "pluginIdManager");
            ArgumentChecker.ThrowIfNull(repositoryConnectionManager, "repositoryConnectionManager");

            PluginIdManager = pluginIdManager;
            ConnectionManager = repositoryConnectionManager;
            // Called from the base constructor before derived constructor bodies run. Overrides
            // may only rely on the two managers assigned just above.
            PolicyManager = InitializePolicyManager();

            // A null manager would fail later on every policy call, so the constructor rejects it
            // at once.
            if (null == PolicyManager)
                throw ThrowingPolicy.Apply(new ProgrammerException("InitializePolicyManager() must never return null."));
            }

        /// <inheritdoc/>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            return PluginIdManager.CreatePluginIdentifier(session);
            }

        /// <inheritdoc/>
        public override void GetProviderPolicy(PersistenceServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetProviderPolicy(policy, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetRepositoryPolicy(PersistenceServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetRepositoryPolicy(policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetRepositoryConnectionPolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetRepositoryConnectionPolicy(policy, repositoryConnection, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetClassPolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetClassPolicy(policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetInstancePolicy(policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetInstancePolicy(policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            // Operations for a connection this plugin does not own are ignored silently, before
            // any closed-connection check.
            if (!PluginIdManager.IsMatchingPluginId(connection))
                return;

            // Fails on a closed connection before the query runs, so no query work is done for it.
            ConnectionManager.ThrowIfConnectionClosed(connection);

            // As per SCR 40080 all ExecuteOperations override has to be implemented in terms of a query followed by one or more operations linked to the query instances.
            // The code below implements that requirement using our standard implementation for all ECPlugin
            // It might need to be reevaluated in the future if some specific ECPlugin does not allow queries to result in instances that can be used with operations.
            ECQuerySettings querySettings = new ECQuerySettings{ PageSize = 50, PagingMode = PagingMode.ForwardOnly, LoadModifiers = loadModifiers, ExtendedParameters = extendedParameters };
            QueryResults queryResults = ExecuteQuery(connection, query, querySettings);
            // Both a null result and an empty result end the call without running any operation.
            // An operation sequence that needs no query instances therefore never executes here.
            if (null == queryResults)
                return;

            // The results are disposed only after the overload that applies the operations has
            // returned, so the instances stay usable while it runs.
            using (queryResults)
                {
                if (0 == queryResults.Count)
                    return;

                ExecuteOperations(connection, queryResults, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                }
            }
        }
    }
