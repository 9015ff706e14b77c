using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// A module is a semi-independent partition of an ECProvider that is dedicated to providing related functionalities. 
    /// ECModules are designed to be aggregated into sets, which allows ECProviders to be composed out of ECModule instances.
    /// </summary>
    public abstract class ECModule
    {
        private ECPlugin m_parentECPlugin;

        /// <summary>
        /// Gets the ECPlugin that owns this module.
        /// </summary>
        public ECPlugin ParentECPlugin { get { return m_parentECPlugin; } }

        /// <summary>
        /// Called once per module when it joins a plugin. ParentECPlugin is set before
        /// OnInitialized, so overrides can rely on it.
        /// </summary>
        internal void Initialize(ECPlugin parentECPlugin)
        {
            ArgumentChecker.ThrowIfNull(parentECPlugin, "parentECPlugin");
            m_parentECPlugin = parentECPlugin;
            OnInitialized();
        }

        /// <summary>
        /// Allows subclasses to do some post-initialization work that requires the <see cref="ParentECPlugin"/> to be setup.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }
    }

    /// <summary>
    /// Represents a Module that is able to manage RepositoryConnections.
    /// </summary>
    public abstract class ConnectionModule : ECModule
    {
        /// <summary>
        /// Gets a <see cref="ConnectionFormatInfo"/> that describes the set of parameters required to open connection objects.
        /// </summary>
        public abstract ConnectionFormatFieldInfo[] GetConnectionFormatFieldInfos(ECSession session, bool includeValues, IExtendedParameters extendedParameters);

        /// <summary>
        /// Opens the given <paramref name="repository"/> using this provider.  The  <paramref name="connectionInfo"/> can be used
        /// to pass any additional connection information that is needed for providers that do not have a <see cref="ConnectionFormatFieldInfo"/> defined.
        /// </summary>
        /// <remarks>
        /// The <paramref name="repository"/> argument may no longer be on the list returned by <see cref="GetKnownRepositories"/> if user added it manually
        /// or if it was specified using a command-line switch.
        /// </remarks>
        public abstract RepositoryConnection Open(ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets all connections currently open that were originally opened by this Module.
        /// </summary>
        /// <remarks>
        /// The optional <paramref name="repository"/> argument allows you to scope to only the results to connections to that repository.
        /// </remarks>
        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters, RepositoryIdentifier repository = null);

        /// <summary>
        /// Gets the <see cref="ConnectionState"/> of a specified <paramref name="connection"/>.
        /// If the connection is not open, this function returns <see cref="ConnectionState.Closed"/>.
        /// </summary>
        public abstract ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Closes the specified connection.  The provider may also close any child connections associated with it. 
        /// For example, if Analytical has a provider connection to a .STR file of a STAAD design, STAAD may explode the design 
        /// into a native Analytical state that requires several ECViewFramework connection objects.  
        /// If the provider can maintain all of those connections independently, it can choose to handle it that way. 
        /// If it would be more convenient to only track the root connection object opened by Analytical, the provider may choose 
        /// to track the child connections and close them if the parent connection is ever closed.
        /// </summary>
        public abstract void Close(RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Verifies that the specified connection is a provider that is currently opened.
        /// </summary>        
        /// <remarks>
        ///An exception is thrown if the connection is not an open provider connection.
        /// </remarks>
        public virtual void VerifyConnectionIsOpen(RepositoryConnection connection)
        {
            // Passes null extended parameters to GetState; any state other than Open, including
            // ExternalConnection, throws ClosedRepositoryException.
            if (ConnectionState.Open != GetState(connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException());
        }
    }

    /// <summary>
    /// Represents a base Module implementation that is able to manage RepositoryConnections. Subclasses MUST define
    /// a parent-less constructor.
    /// </summary>
    public abstract class BaseConnectionModule : ConnectionModule, IAutomaticPolicySupportingModule
    {
        /// <summary>
        /// This is the session key for this plugin's connection list. It is built from the plugin
        /// id, so modules of different plugins keep separate lists in one session. It is null until
        /// OnInitialized runs.
        /// </summary>
        private string ConnectionCacheKey { get; set; }

        /// <summary>
        /// Constructor for this module.
        /// </summary>
        protected BaseConnectionModule()
        {
        }

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // For example, a plugin id "Foo" gives the key "Foo_ConnectionCache". The trailing
            // culture argument has no placeholder and is ignored by Format.
            ConnectionCacheKey = string.Format(CultureInfo.InvariantCulture, "{0}_ConnectionCache", ParentECPlugin.ECPluginId, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Opens the given <paramref name="repository"/> using this module.  The  <paramref name="connectionInfo"/> can be used
        /// to pass any additional connection information that is needed for modules that do not have a <see cref="ConnectionFormatFieldInfo"/> defined.
        /// </summary>
        /// <remarks>
        /// The <paramref name="repository"/> argument may no longer be on the list returned by <see cref="IRepositoryModule.GetKnownRepositories"/> if user added it manually
        /// or if it was specified using a command-line switch.
        /// </remarks>
        public override RepositoryConnection Open(ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
        {
            // The connection is created with the current Windows user name. OnConnectionOpening
            // runs before caching, so an exception thrown there leaves the connection untracked
            // and unopened.
            var connection = new RepositoryConnection(session, repository, connectionInfo, Environment.UserName, false);
            OnConnectionOpening(connection, extendedParameters);

            ICollection<RepositoryConnection> connectionCache = GetOrCreateConnectionCache(session);
            // The cached list is shared by every caller in the session, so all reads and writes
            // take a lock on the list itself.
            lock (connectionCache)
            {
                connectionCache.Add(connection);
            }

            return connection;
        }

        /// <summary>
        /// Invoked when an <see cref="RepositoryConnection"/> is opening. Module subclasses should override this method with
        /// whatever initialization is necessary for an open session to this repository.
        /// </summary>
        public virtual void OnConnectionOpening(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
        }

        /// <summary>
        /// Holds the session lock across the check and the add, so two threads cannot both create a
        /// list for one session. If the stored value is not an
        /// ICollection&lt;RepositoryConnection&gt;, the cast yields null.
        /// </summary>
        private ICollection<RepositoryConnection> GetOrCreateConnectionCache(ECSession session)
        {
            lock (session)
            {
                if (!session.Contains(ConnectionCacheKey))
                {
                    var newConnectionCache = new List<RepositoryConnection>();
                    session.Add(ConnectionCacheKey, newConnectionCache);
                    return newConnectionCache;
                }
                return session[ConnectionCacheKey] as ICollection<RepositoryConnection>;
            }
        }

        /// <summary>
        /// Closes the specified connection.  The module may also close any child connections associated with it. 
        /// For example, if Analytical has a module connection to a .STR file of a STAAD design, STAAD may explode the design 
        /// into a native Analytical state that requires several ECViewFramework connection objects.  
        /// If the module can maintain all of those connections independently, it can choose to handle it that way. 
        /// If it would be more convenient to only track the root connection object opened by Analytical, the module may choose 
        /// to track the child connections and close them if the parent connection is ever closed.
        /// </summary>
        public override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            // A null connection is tolerated here, although GetState would fail on one.
            if (null == connection)
                return;

            ICollection<RepositoryConnection> connectionCache = GetOrCreateConnectionCache(connection.Session);
            var removedConnection = false;
            lock (connectionCache)
            {
                // Remove uses the connection's equality, and OnConnectionClosed fires only for a
                // connection that was actually cached. Closing twice or closing an unknown
                // connection does not run the hook again.
                removedConnection = connectionCache.Remove(connection);
            }

            if (removedConnection)
                OnConnectionClosed(connection, extendedParameters);
        }

        /// <summary>
        /// Invoked when an <see cref="RepositoryConnection"/> is closed. Module subclasses should override this method with
        /// whatever code is necessary for closing this session.
        /// </summary>
        public virtual void OnConnectionClosed(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
        }

        /// <summary>
        /// Gets all connections currently open that were originally opened by this provider.
        /// </summary>
        /// <remarks>
        /// The optional <paramref name="repository"/> argument allows you to scope to only the results to connections to that repository.
        /// </remarks>
        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters, RepositoryIdentifier repository = null)
        {
            ICollection<RepositoryConnection> connectionCache = GetOrCreateConnectionCache(session);
            lock (connectionCache)
            {
                // The filter uses ==, so which connections match depends on RepositoryIdentifier's
                // equality operator. ToList returns a snapshot, so callers can enumerate it
                // outside the lock.
                if (null != repository)
                    return connectionCache.Where(connection => connection.RepositoryIdentifier == repository).ToList();

                return connectionCache.ToList();
            }
        }

        /// <summary>
        /// Gets the <see cref="ConnectionState"/> of a specified <paramref name="connection"/>.
        /// If the connection is not open, this function returns <see cref="ConnectionState.Closed"/>.
        /// </summary>
        public override ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            // Open is reported only when this exact connection (by ==) is among the cached
            // connections for its repository; anything else is Closed.
            if (!ParentECPlugin.IsMatchingPluginId(connection))
                return ConnectionState.NonAccessible;

            var openConnections = GetOpenConnections(connection.Session, extendedParameters, connection.RepositoryIdentifier);
            if (null == openConnections)
                return ConnectionState.Closed;

            return openConnections.Any(openConnection => connection == openConnection)
                ? ConnectionState.Open
                : ConnectionState.Closed;
        }

        /// <summary>
        /// Called at the appropriate time so that the module can populate the policy handlers it wants to use.
        /// </summary>
        public virtual void ApplyPolicyHandlers(DefaultPolicyModule policyModule)
        {
            // Registers Openable only if no handler exists yet, so a handler set earlier keeps
            // precedence.
            policyModule.SetPolicyAssertionHandlerIfNotExists(RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable,
                (DefaultPolicyModule module, RepositoryConnectionServicePolicy policy, ECPolicyContext context) =>
                {
                    policy.Openable = new OpenablePolicyAssertion(true);
                });
        }
    }
    /// <summary>
    /// The provided <see cref="DefaultConnectionModule"/> that is used when you have no custom logic for connection.
    /// </summary>
    internal sealed class DefaultConnectionModule : BaseConnectionModule
    {
        public override ConnectionFormatFieldInfo[] GetConnectionFormatFieldInfos(ECSession session, bool includeValues, IExtendedParameters extendedParameters)
        {
            // Declares no connection fields, so the provider rejects any ConnectionInfo that
            // carries fields.
            return null;
        }
    }
    /// <summary>
    /// Adapts delegates into a connection module; the format handler is required, while the open
    /// and close hooks are optional.
    /// </summary>
    internal sealed class HandlerBasedConnectionModule : BaseConnectionModule
    {
        private readonly GetConnectionFormatHandler m_getConnectionFormatHandler;
        private readonly ConnectionHandler m_openingConnectionAction;
        private readonly ConnectionHandler m_closedConnectionAction;

        internal HandlerBasedConnectionModule(GetConnectionFormatHandler getConnectionFormatHandler, ConnectionHandler openingConnectionAction = null, ConnectionHandler closedConnectionAction = null)
        {
            ArgumentChecker.ThrowIfNull(getConnectionFormatHandler, "getConnectionFormatHandler");

            m_getConnectionFormatHandler = getConnectionFormatHandler;
            m_openingConnectionAction = openingConnectionAction;
            m_closedConnectionAction = closedConnectionAction;
        }

        public override ConnectionFormatFieldInfo[] GetConnectionFormatFieldInfos(ECSession session, bool includeValues, IExtendedParameters extendedParameters)
        {
            return m_getConnectionFormatHandler.Invoke(this, session, includeValues, extendedParameters);
        }

        /// <summary>
        /// The opening hook runs before the base implementation and therefore before the connection
        /// is cached.
        /// </summary>
        public override void OnConnectionOpening(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            if (null != m_openingConnectionAction)
                m_openingConnectionAction.Invoke(this, connection, extendedParameters);

            base.OnConnectionOpening(connection, extendedParameters);
        }

        public override void OnConnectionClosed(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            if (null != m_closedConnectionAction)
                m_closedConnectionAction.Invoke(this, connection, extendedParameters);

            base.OnConnectionClosed(connection, extendedParameters);
        }
    }
}
