#region using

using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.ServiceModel;
using System.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.EC.Plugin;
using Bentley.Exceptions;
using Bentley.Collections;

#endregion

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Implementation of the in-process service.
    /// </summary>
    [ErrorHandlerBehavior()]
    [LocalizationBehavior()]
    [ChannelInitializerBehavior()]
    [ECExtension()]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RepositoryConnectionServiceInProcess : RepositoryConnectionService, IRepositoryConnectionServiceContract
        {
        /// <summary>
        /// Parameterless constructor, used when the service host creates the single shared
        /// instance; providers are then supplied by the base class.
        /// </summary>
        public RepositoryConnectionServiceInProcess ()
            : base ()
            {

            }

        /// <summary>
        /// Create a new instance of the service.
        /// </summary>
        /// <param name="providers"></param>
        public RepositoryConnectionServiceInProcess (IList<RepositoryConnectionProvider> providers)
            : base (providers)
            {
            }

        /// <summary>
        /// Returns the default policy to act as the basis of ECPolicies.
        /// </summary>
        public sealed override RepositoryConnectionServicePolicy DefaultPolicy
            {
            get { return RepositoryConnectionServicePolicy.DefaultPolicy; }
            }

        /// <summary>
        /// Get the repositories that are known to the ECSystem for a session.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="extendedParameters"></param>
        public sealed override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters)
            {
            // A null session is rejected before any provider is asked, so no provider ever sees a
            // null session from this method.
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            List<RepositoryIdentifier> knownRepositories = new List<RepositoryIdentifier>();

            // Only providers left after filtering by the extended parameters are queried; an empty
            // list yields an empty result, never null.
            ICollection<string> pluginList = FilterProviderCollection(extendedParameters);

            foreach (string pluginID in pluginList)
                {
                // Entries from the filtered list are used without a null check, so the filter is
                // expected to return only IDs that resolve to a provider.
                RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

                ICollection<RepositoryIdentifier> knownRepositoriesForPlugin = repositoryProvider.GetKnownRepositories(session, extendedParameters);

                // A provider may return null for "nothing known"; that is treated like an empty
                // collection and simply skipped.
                if (null != knownRepositoriesForPlugin)
                    knownRepositories.AddRange(knownRepositoriesForPlugin);
                }
            // The result keeps provider order and is not de-duplicated, so a repository reported
            // by two providers appears twice.
            return knownRepositories;
            }

        /// <summary>
        /// Get the repositories that are known to the ECSystem for a session.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="pluginID"></param>
        /// <param name="extendedParameters"></param>
        public sealed override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, string pluginID, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            // Unlike the aggregate overload, an unknown pluginID here raises
            // ProviderNotFoundException instead of being silently filtered out.
            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            ICollection<RepositoryIdentifier> knownRepositories = repositoryProvider.GetKnownRepositories(session, extendedParameters);
            
            // Callers always get a collection: a null from the provider becomes a new empty list.
            if (null == knownRepositories)
                return new List<RepositoryIdentifier>();

            return knownRepositories;
            }

        /// <summary>
        /// Return a list of RepositoryConnections to which there is already an open connection for a session.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(CacheReturnedRepositoryConnectionInspector))]
        public sealed override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            List<RepositoryConnection> openList = new List<RepositoryConnection>();

            ICollection<string> pluginList = FilterProviderCollection(extendedParameters);

            // The connection filter is optional; when it is absent every open connection from
            // every filtered provider is returned.
            RepositoryConnectionFilter repositoryConnectionFilter = null;
            NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(extendedParameters, out repositoryConnectionFilter);

            foreach (string pluginID in pluginList)
                {
                RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

                // Each provider reports its own open connections for the session, and null counts
                // as none.
                ICollection<RepositoryConnection> repositoryConnections = repositoryProvider.GetOpenConnections(session, extendedParameters);

                if (null != repositoryConnections)
                    {
                    if (null != repositoryConnectionFilter)
                        {
                        foreach (RepositoryConnection connection in repositoryConnections)
                            {
                            // Only connections the filter reports as visible are added, so the
                            // returned count can be lower than what providers report.
                            if (repositoryConnectionFilter.IsVisible(connection))
                                openList.Add(connection); 
                            }
                        }
                    else
                        openList.AddRange(repositoryConnections);
                    }
                }
            // Unlike this overload, the single-provider overloads do not apply the
            // RepositoryConnectionFilter.
            return openList;
            }

        /// <summary>
        /// Return a list of RepositoryConnections to which there already an open connection for a session.
        /// </summary>
        /// <param name="session">The session information</param>
        /// <param name="pluginID">Only consider RepositoryConnections that are provided by the provider identified by pluginID.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(CacheReturnedRepositoryConnectionInspector))]
        public sealed override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, string pluginID, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(pluginID));

            ICollection<RepositoryConnection> repositoryConnections = repositoryProvider.GetOpenConnections(session, extendedParameters);

            if (null == repositoryConnections)
                return new List<RepositoryConnection>();

            return repositoryConnections;
            }

        /// <summary>
        /// Return a list of RepositoryConnections to which there already an open connection for a session.
        /// </summary>
        /// <param name="session">The session information</param>
        /// <param name="repository">Only consider RepositoryConnections that are for the same repository as repository.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(CacheReturnedRepositoryConnectionInspector))]
        public sealed override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (null == repository)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repository"));

            // The provider is chosen from the repository's own ECPluginID, so the caller need not
            // name it separately.
            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(repository.ECPluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (repository.ECPluginID));

            ICollection<RepositoryConnection> repositoryConnections = repositoryProvider.GetOpenConnections(session, repository, extendedParameters);

            // A null from the provider is normalised to an empty list, as in the other
            // single-provider lookups.
            if (null == repositoryConnections)
                return new List<RepositoryConnection>();

            return repositoryConnections;
            }

        /// <summary>
        /// Get the RepositoryIdentifier that uniquely identifies a repository defined at location.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="pluginID">The pluginID of the provider, or null if unknown and the first provider that knows about the repository should be returned.</param>
        /// <param name="location">The location of the repository.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public sealed override RepositoryIdentifier GetIdentifier(ECSession session, string pluginID, string location, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (null == location)
                throw ThrowingPolicy.Apply(new ArgumentNullException("location"));

            // With no pluginID, providers are tried in filtered order and the first non-null
            // identifier wins; later providers are not consulted.
            if (null == pluginID)
                {
                ICollection<string> pluginList = FilterProviderCollection(extendedParameters);

                foreach (string iterPluginID in pluginList)
                    {
                    RepositoryConnectionProvider repositoryProvider = GetProviderInstance(iterPluginID);

                    RepositoryIdentifier repositoryIdentifier = repositoryProvider.GetIdentifier(session, location, extendedParameters);

                    if (null != repositoryIdentifier)
                        return repositoryIdentifier;
                    }
                // Null means no filtered provider recognised the location; no exception is thrown
                // in this case.
                return null;
                }

            // With an explicit pluginID an unknown provider is an error, unlike the search path
            // above, which never throws for that.
            RepositoryConnectionProvider impliedProvider = GetProviderInstance(pluginID);

            if (null == impliedProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            return GetProviderInstance(pluginID).GetIdentifier(session, location, extendedParameters);
            }

        /// <summary>
        /// Get the ECPluginInfo that describes how a user selects a repository.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pluginID"></param>
        /// <param name="includeValues"></param>
        /// <param name="extendedParameters"></param>
        public sealed override ConnectionFormatInfo GetConnectionFormat(ECSession session, string pluginID, bool includeValues, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            return repositoryProvider.GetConnectionFormat(session, includeValues, extendedParameters);
            }

        /// <summary>
        /// Get the state of a RepositoryConnection.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public sealed override ECSystem.Repository.ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // Session and RepositoryIdentifier are both needed before dispatch, because the
            // provider is found from the identifier's plugin ID.
            if (null == connection.Session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection", "connection.Session can not be null"));

            if (null == connection.RepositoryIdentifier)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection", "connection.RepositoryIdentifier can not be null"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(connection.RepositoryIdentifier.ECPluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (connection.RepositoryIdentifier.ECPluginID));

            return repositoryProvider.GetState(connection, extendedParameters);
            }

        /// <summary>
        /// Open a connection to a repository.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="repository">Defines the connection to open.</param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(CacheReturnedRepositoryConnectionInspector))]
        public sealed override RepositoryConnection Open(ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            // This overload only unpacks the identifier; all event and provider handling happens
            // in the string-based Open.
            if (null == repository)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repository"));

            // A null plugin ID is rejected here because the string overload would otherwise fail
            // only at provider lookup.
            if (null == repository.ECPluginID)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repository", "repository.ECPluginID can not be null"));

            return Open(session, repository.ECPluginID, repository.Location, connectionInfo, extendedParameters);
            }

        /// <summary>
        /// Open a connection to a repository.
        /// </summary>
        /// <param name="session">The session information.</param>
        /// <param name="pluginID">The pluginID of the provider used to open the connection.</param>
        /// <param name="location">The location of the repository.</param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(CacheReturnedRepositoryConnectionInspector))]
        public sealed override RepositoryConnection Open(ECSession session, string pluginID, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (null == location)
                throw ThrowingPolicy.Apply(new ArgumentNullException("location"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            // These record why opening failed so the post event can report it; they stay null and
            // zero on success.
            string failureMessage = null;
            int errorCode = 0;
            RepositoryConnection resultConnection = null;
            try
                {
                OpenConnectionPreEvent prevent = new OpenConnectionPreEvent(session, location, connectionInfo, extendedParameters);

                // Handlers of the pre event are aggregated; a result of zero means a handler
                // vetoed the open, which is reported as a FailedToOpenException with error code 0.
                int swallowCount = prevent.Trigger(false, EventHookManager.TriggerEventFlags.AggragateZero);

                // A null FailureMessage from the handlers is replaced with an empty string so the
                // exception always carries a message.
                if (0 == swallowCount)
                    throw ThrowingPolicy.Apply(new FailedToOpenException(new RepositoryIdentifier(pluginID, location, null, null, null), (prevent.FailureMessage == null) ? "" : prevent.FailureMessage, 0));

                // The pre event's ExtendedParameters are passed on rather than the caller's, so
                // handlers can change what the provider receives.
                resultConnection = repositoryProvider.Open(session, location, connectionInfo, prevent.ExtendedParameters);
                }
            catch (FailedToOpenException fex)
                {
                failureMessage = fex.Message;
                errorCode = fex.ErrorCode;
                // The exception is rethrown unchanged; catching it only records details for the
                // post event.
                throw;
                }
            catch (Exception ex)
                {
                failureMessage = ex.Message;
                errorCode = 0;
                throw;
                }
            finally
                {
                OpenConnectionPostEvent postEvent;

                // A non-null connection means success; otherwise the recorded message and code
                // describe the failure.
                if (null != resultConnection)
                    postEvent = new OpenConnectionPostEvent(session, resultConnection);
                else
                    postEvent = new OpenConnectionPostEvent(session, failureMessage, errorCode);

                postEvent.Trigger(false);
                }
            return resultConnection;
            }

        /// <summary>
        /// Close a connection to a repository.
        /// </summary>
        /// <param name="connection">The open connection that should be closed</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        [AddServerParameterInspectorBehavior(typeof(RemoveCachedRepositoryConnectionInspector))]
        public sealed override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == connection.Session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection", "connection.Session can not be null"));

            // Unlike GetState, RepositoryIdentifier is not checked for null before its plugin ID
            // is read.
            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(connection.RepositoryIdentifier.ECPluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (connection.RepositoryIdentifier.ECPluginID));

            // Pre and post close events surround the provider call; if the provider throws, the
            // post event is not raised.
            CloseConnectionPreEvent preEvent = new CloseConnectionPreEvent (connection.Session, connection);
            preEvent.Trigger(false);

            repositoryProvider.Close(connection, extendedParameters);

            CloseConnectionPostEvent postEvent = new CloseConnectionPostEvent(connection.Session, connection);
            postEvent.Trigger(false);
            }

        /// <summary>
        /// Get properties that could be provided to Create that define a new ECData repository.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to look at creation properties.</param>
        /// <param name="pluginID">The plugin that we want creation properties for.</param>
        /// <param name="extendedParameters">The extended parameters for the operation.</param>
        /// <returns>A collection of classes for a property set that could be used in Create of the specifed plugin.</returns>
        public sealed override ICollection<IECClass> GetCreationProperties(ECSession session, string pluginID, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            // Providers that do not override creation throw NotSupportedException from the base
            // implementation.
            return repositoryProvider.GetCreationProperties(session, extendedParameters);
            }

        /// <summary>
        /// Create a new repository in the persistence store.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to create.</param>
        /// <param name="pluginID">The plugin that we want to create the repository for.</param>
        /// <param name="propertiesInstance">An instance of a class returned by GetCreationProperties that describe the new repository.</param>
        /// <param name="extendedParameters">The extended parameters for the operation.</param>
        /// <returns>A RepositoryIdentifier for the newly created repository.</returns>
        public sealed override RepositoryIdentifier Create(ECSession session, string pluginID, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            RepositoryConnectionProvider repositoryProvider = GetProviderInstance(pluginID);

            if (null == repositoryProvider)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException (pluginID));

            return repositoryProvider.Create(session, propertiesInstance, extendedParameters);
            }
        }
    }
