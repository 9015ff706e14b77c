/*
 * Provides the repository connection service for one plugin by delegating to three collaborators.
 * Policy queries go to a policy manager that the derived class builds during construction, while
 * listing, state and closing of connections go to the connection manager. The plugin id manager
 * decides whether a repository or connection belongs to this plugin. The constructor assigns both
 * managers before asking the derived class for the policy manager, so the override can already use
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Basic repository connection service provider implementation suitable for extension and customization by ECPlugins when needed.
    /// This abstract base class has been derived from the basic repository connection provider provided by various ECPlugins.
    /// </summary>
    public abstract class BasicRepositoryConnectionProvider : RepositoryConnectionProvider
        {
        /// <summary>
        /// Creates and initializes a repository connection policy manager with a handler for each known policy assertion.
        /// </summary>
        /// <returns>A repository connection policy manager with a handler for each known policy assertion.</returns>
        protected abstract ECPolicyManager<RepositoryConnectionServicePolicy> InitializePolicyManager();

        /// <summary>
        /// Gets the identifier manager.
        /// </summary>
        public IPluginIdManager PluginIdManager
            {
            get;
            // Only derived classes can replace this after construction; the constructor guarantees
            // it starts non-null.
            protected set;
            }

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        public IRepositoryConnectionManager ConnectionManager
            {
            get;
            // Only derived classes can replace this; every connection query in this class relies
            // on it being non-null.
            protected set;
            }

        /// <summary>
        /// Gets the policy manager.
        /// </summary>
        public ECPolicyManager<RepositoryConnectionServicePolicy> PolicyManager
            {
            get;
            // Only derived classes can replace this; the policy forwarding methods below would
            // fail on a null value.
            protected set;
            }

        /// <summary>
        /// Creates a repository connection provider.
        /// </summary>
        /// <param name="pluginIdManager">The identifier manager (cannot be <c>null</c>).</param>
        /// <param name="repositoryConnectionManager">The connection manager (cannot be <c>null</c>).</param>
        protected BasicRepositoryConnectionProvider(IPluginIdManager pluginIdManager, IRepositoryConnectionManager repositoryConnectionManager)
            {
            // Both managers are checked before anything else, so a failed construction never calls
            // the abstract initializer.
            ArgumentChecker.ThrowIfNull(pluginIdManager, "pluginIdManager");
            ArgumentChecker.ThrowIfNull(repositoryConnectionManager, "repositoryConnectionManager");

            PluginIdManager = pluginIdManager;
            ConnectionManager = repositoryConnectionManager;
            // A virtual call from the base constructor: the derived constructor body has not run
            // yet, so the override can rely on the two managers assigned just above but not on
            // state that derived constructor sets.
            PolicyManager = InitializePolicyManager();

            // A null manager is rejected here so the policy methods below never have to check for
            // it.
            if (null == PolicyManager)
                throw ThrowingPolicy.Apply(new ProgrammerException("InitializePolicyManager() must never return null."));
            }

        /// <inheritdoc/>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            return PluginIdManager.CreatePluginIdentifier(session);
            }

        /// <inheritdoc/>
        public override void GetProviderPolicy(RepositoryConnectionServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Provider-level policy carries no repository or connection, so the policy manager
            // applies it without a plugin id check.
            PolicyManager.GetProviderPolicy(policy, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetRepositoryPolicy(RepositoryConnectionServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The policy manager ignores repositories whose plugin id is not this plugin's.
            PolicyManager.GetRepositoryPolicy(policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetRepositoryConnectionPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The policy manager ignores foreign connections and throws for a closed connection of
            // this plugin.
            PolicyManager.GetRepositoryConnectionPolicy(policy, repositoryConnection, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetClassPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetClassPolicy(policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetInstancePolicy(policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            PolicyManager.GetInstancePolicy(policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }

        /// <inheritdoc/>
        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters)
            {
            // Returns every open connection of the session with no plugin id filter, copied into a
            // new list so callers cannot enumerate the manager's source directly.
            ArgumentChecker.ThrowIfNull(session, "session");

            return ConnectionManager.GetOpenConnections(session).ToList();
            }

        /// <inheritdoc/>
        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
            {
            ArgumentChecker.ThrowIfNull(session, "session");
            ArgumentChecker.ThrowIfNull(repository, "repository");

            // A repository of another plugin yields null rather than an empty list, letting
            // callers tell "not ours" apart from "ours but none open".
            if (!PluginIdManager.IsMatchingPluginId(repository))
                return null;

            IEnumerable<RepositoryConnection> browseableConnections = ConnectionManager.GetOpenConnections(session);
            // Location is compared case-insensitively, so connections to "C:\Data" and "c:\data"
            // both match; no match yields an empty list.
            return browseableConnections.Where(c => string.Equals(c.RepositoryIdentifier.Location, repository.Location, StringComparison.OrdinalIgnoreCase)).ToList();
            }

        /// <inheritdoc/>
        public override ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            // No plugin id check is made here; the connection manager answers for any connection
            // passed in.
            return ConnectionManager.GetConnectionState(connection);
            }

        /// <inheritdoc/>
        public override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");

            // Connections of other plugins are ignored silently instead of raising an error.
            if (!PluginIdManager.IsMatchingPluginId(connection))
                return;

            // The connection manager records the connection as closed; no state is kept in this
            // provider itself.
            ConnectionManager.PopulateClosedConnection(connection);
            }

        /// <inheritdoc/>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters)
            {
            ArgumentChecker.ThrowIfNull(session, "session");

            // Known repositories are derived only from currently open connections, so a repository
            // with no open connection is not reported.
            IEnumerable<RepositoryConnection> connections = ConnectionManager.GetOpenConnections(session);
            // Repeated repositories are reduced by the helper using a case-insensitive ordinal
            // comparison, and the result is copied into a new list.
            return RepositoryIdentifierHelper.GetDistinctRepositories(connections, StringComparison.OrdinalIgnoreCase).ToList();
            }
        }
    }
