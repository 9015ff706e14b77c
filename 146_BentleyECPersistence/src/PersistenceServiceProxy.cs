/*
 * Acts as a client-side persistence service that sends queries, change-set commits, batched
 * operations, schema transfers and policy requests over a WCF duplex channel to a remote
 * persistence service. It is also the callback target the remote side uses to pull pages of
 * client-side containers and to report batch progress. Most overrides first call
 * CheckChannelState, which may replace the inner client, and then delegate to the nested
 * PersistenceServiceWcfClient. That client turns CommunicationException into
 * EnvironmentalException and, during batched calls, stores the BatchExecutionController in the
 * session under "BEC_" plus its key so the callbacks can find it. GetSchemaContext caches one
 * SchemaContext per connection and registers this proxy once as the schema locater, whose
 * GetSchema fetches schemas remotely.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Diagnostics;

using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Operations;
using Bentley.Exceptions;

using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Transformation;

namespace Bentley.EC.Persistence
    {
    #region PersistenceServiceProxy

    /// <summary>
    /// UseSynchronizationContext = false makes WCF run callbacks on its own threads instead of
    /// posting them to the caller's synchronization context. Reentrant concurrency lets this
    /// callback instance receive messages while one of its own outgoing calls is still waiting for
    /// a reply.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    [LocalizationBehavior]
    [CallbackBaseAddressBehavior(CallbackPort = 0)]
    [CallbackErrorHandlerBehavior]
    [ECExtension]
    internal class PersistenceServiceProxy : PersistenceService, IPersistenceServiceContractCallback, IDisposable
        {
        /// <summary>
        /// Inner WCF client that carries every remote call. CheckChannelState may swap it for
        /// another instance, and CloseChannel sets it to null, so methods read the field only after
        /// calling CheckChannelState.
        /// </summary>
        private PersistenceServiceWcfClient m_wcfClient;

        #region Constructor

        /// <summary>
        /// Queries the global ECObjects locater registry on every read, so it sees a registration
        /// made by any thread. GetSchemaContext reads it both before and after taking the lock on
        /// this proxy.
        /// </summary>
        private bool LocaterRegistered
            {
            get { return ECObjects.ECObjects.IsSchemaLocaterRegistered(this); }
            }

        /// <summary>
        /// Wraps this proxy in a callback context so remote callbacks reach the
        /// IPersistenceServiceContractCallback members below. The client gets only that context,
        /// and the base client chooses the binding and address.
        /// </summary>
        public PersistenceServiceProxy ()
            {
            var instanceContext = new InstanceContext (this); //new instance of the class that will handle any callbacks - it shares a single thread for all messages; so it's important for the callbacks to not do any long processing
            m_wcfClient = new PersistenceServiceWcfClient (instanceContext);
            }

        /// <summary>
        /// Returns whatever inner client is current. The value is null after CloseChannel and may
        /// be a different instance after the next CheckChannelState, so callers should read it each
        /// time rather than keep it.
        /// </summary>
        internal PersistenceServiceWcfClient Client { get { return m_wcfClient; } }

        /// <summary>
        /// Same as the default constructor, except that the caller supplies the binding and the
        /// remote endpoint address.
        /// </summary>
        public PersistenceServiceProxy (System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            {
            var instanceContext = new InstanceContext (this);
            m_wcfClient = new PersistenceServiceWcfClient (instanceContext, binding, remoteAddress);
            }

        #endregion

        #region SchemaContext [Helpers]

        /// <summary>
        /// Uses double-checked creation. A lock-free lookup comes first, then a lock on the
        /// connection, then a second lookup before anything is built. For example, threads A and B
        /// both miss at the first lookup. A takes the lock, builds the context and stores it. B
        /// then enters the lock, finds the stored context at the second lookup and returns it, so
        /// both threads share one instance. If GetSchemaFullNames throws, nothing is stored and the
        /// next call tries again.
        /// </summary>
        public override object GetSchemaContext (RepositoryConnection connection)
            {
            // Must ensure that there is never more than one instance of SchemaContext per RepositoryConnection.
            SchemaContext schemaContext;
            // Fast path with no lock, taken by every call after the context has been stored for
            // this connection.
            if (connection.ExtendedData.TryGetValueAs<SchemaContext> ("Bentley.EC.Persistence:schema", out schemaContext))
                return schemaContext;

            // Locking the connection serializes creation per connection, so threads working on
            // different connections do not wait for each other.
            lock (connection)
                {
                // Must ensure our LocateSchema provider is available to the SchemaLocator, but we dont want this object to be a singleton.
                // We still might share it across connections so we want to make sure we have only one instance.
                if (!LocaterRegistered)
                    {
                    // A second lock on this proxy is needed because threads holding locks on
                    // different connections could otherwise both add the locater. The registry
                    // check is repeated inside this lock.
                    lock (this)
                        {
                        if (!LocaterRegistered)
                            {
                            ECObjects.ECObjects.AddSchemaLocater (this);
                            }
                        }
                    }

                // Second lookup. Another thread holding this connection's lock may have stored the
                // context while this thread was waiting.
                if (connection.ExtendedData.TryGetValueAs ("Bentley.EC.Persistence:schema", out schemaContext))
                    return schemaContext;

                #region Instantiate & Populate SchemaContext

                // Instantiates a new instance with a populated schema map
                schemaContext = new SchemaContext (connection);

                // The channel is checked only on the path that actually makes a remote call;
                // cached lookups skip it.
                CheckChannelState();

                // Each full name returned by the remote service becomes a descriptor that holds
                // only the name. Entries are keyed by the descriptor's Name, so two full names
                // that give the same Name leave only the last one in the map.
                foreach (var schemaName in m_wcfClient.GetSchemaFullNames (connection))
                    {
                    var descriptor = new SchemaDescriptor (schemaName, null, null);
                    schemaContext.SchemaMap[descriptor.Name] = descriptor;
                    }
                // Stored only once the remote call has filled the schema map, so a lookup on this
                // connection never finds a partly filled map and a failed fetch caches nothing.
                connection.ExtendedDataValueSetter["Bentley.EC.Persistence:schema"] = schemaContext;

                #endregion

                return schemaContext;
                }
            }

        /// <summary>
        /// Forwards the request to the remote service without caching, unlike GetSchemaContext.
        /// </summary>
        public override string[] GetSupplementalSchemaNames (RepositoryConnection connection, string schemaFullName)
            {
            CheckChannelState();
            return m_wcfClient.GetSupplementalSchemaNames (connection, schemaFullName);
            }

        /// <summary>
        /// Makes a fresh remote call on every use. The result is not taken from any cached
        /// SchemaContext.
        /// </summary>
        public override string[] GetSchemaFullNames (RepositoryConnection connection)
            {
            CheckChannelState();
            return m_wcfClient.GetSchemaFullNames (connection);
            }

        #endregion

        #region EC-Query

        /// <summary>
        /// A PageSize of -1 means all results are wanted at once. The remote-backed results are
        /// read to the end into a local list, and the caller gets results backed by an in-memory
        /// forward cursor, so iterating makes no further remote calls. Any other page size returns
        /// the remote-backed results directly, and their pages are fetched by results ID as they
        /// are read.
        /// </summary>
        public override QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            CheckChannelState();
            if (-1 == querySettings.PageSize)
                {
                var results = m_wcfClient.ExecuteQuery (connection, query, querySettings);
                // Enumerating ElementsInAllPages pulls every page from the remote side. The count
                // passed on is taken from the list, so it matches the elements actually received.
                IList<IECInstance> list = new List<IECInstance> (results.ElementsInAllPages);

                QueryResults retVal = new QueryResults (connection, list.Count, querySettings, new ForwardCursorDataSupplier<IECInstance> (list), query);

                return retVal;
                }
            else
                return m_wcfClient.ExecuteQuery (connection, query, querySettings);
            }

        /// <summary>
        /// Overload that builds the ECQuerySettings from its arguments so both paths use the same
        /// settings. With a pageSize of -1 it uses a different remote operation that returns the
        /// whole list in one reply instead of a paged results object.
        /// </summary>
        public QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            var querySettings = new ECQuerySettings(pageSize, loadModifiers, extendedParameters);
            if (-1 == pageSize)
                {
                var results = m_wcfClient.ExecuteQuery (connection, query, loadModifiers, extendedParameters);

                var retVal = new QueryResults (connection, results.Count, querySettings, new ForwardCursorDataSupplier<IECInstance> (results), query);
                return retVal;
                }
            else
                return m_wcfClient.ExecuteQuery (connection, query, querySettings);
            }

        /// <summary>
        /// For PageSize -1, each remote result is read fully into memory and rewrapped with its
        /// ContainerQuery. Null entries are skipped, so the returned list can be shorter than the
        /// query sequence and its positions then no longer match the queries.
        /// </summary>
        public override ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
            {
            CheckChannelState();
            if (-1 == querySettings.PageSize)
                {
                List<QueryResults> retVal = new List<QueryResults>();
                ICollection<QueryResults> results = null;
                try
                    {
                    results = m_wcfClient.ExecuteQueries (connection, queries, querySettings);
                    foreach (QueryResults result in results)
                        {
                        if (null != result)
                            {
                            IList<IECInstance> list = new List<IECInstance> (result.ElementsInAllPages);
                            retVal.Add (new QueryResults (connection, list.Count, querySettings, new ForwardCursorDataSupplier<IECInstance> (list), result.ContainerQuery));
                            }
                        }
                    }
                finally
                    {
                    // Runs even if reading a result throws. Every remote-backed result received,
                    // including those already copied into local lists, is disposed.
                    if (null != results)
                        {
                        foreach (QueryResults result in results)
                            {
                            if (null != result)
                                result.Dispose();
                            }
                        }
                    }

                return retVal;
                }
            else
                return m_wcfClient.ExecuteQueries (connection, queries, querySettings);
            }

        #endregion

        #region ECOperations

        /// <summary>
        /// RaiseCommitted runs only after the remote commit returns normally. If the remote call
        /// throws, the change set raises no commit event.
        /// </summary>
        public override void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.CommitChangeSet (connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
            changeSet.RaiseCommitted();
            }

        /// <summary>
        /// Passes straight to the inner client, which also makes the batch controller visible to
        /// the callbacks while the remote call runs.
        /// </summary>
        public override void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.ExecuteOperations (connection, container, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }

        /// <summary>
        /// Same as the container overload, except that the remote side selects the instances to
        /// operate on with the query.
        /// </summary>
        public override void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.ExecuteOperations (connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }

        #endregion

        #region Schema-Transfer

        /// <summary>
        /// The remote service's string reply is passed back unchanged.
        /// </summary>
        public override string SupportsSchema (RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            CheckChannelState();
            return m_wcfClient.SupportsSchema (connection, providerID, schemaName, versionMajor, versionMinor, matchType);
            }

        /// <summary>
        /// The three UpdateSchema overloads and ImportSchema differ only in what schema data they
        /// send; each checks the channel and forwards.
        /// </summary>
        public override void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraph schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.UpdateSchema (connection, providerID, schemaGraph, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        public override void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.UpdateSchema (connection, providerID, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        public override void UpdateSchema (RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.UpdateSchema (connection, providerID, schema, extendedParameters);
            }

        public override void ImportSchema (RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            m_wcfClient.ImportSchema (connection, providerID, schema, extendedParameters);
            }

        #endregion

        #region LocateSchema Provider

        /// <summary>
        /// Schema-locater callback, which works only after GetSchemaContext has registered this
        /// proxy. It always sets failedToFindProvider to false, so whether a schema was found shows
        /// only in the value LocateSchema returns or in an exception it throws. Only the
        /// descriptor's name and major and minor version are sent.
        /// </summary>
        protected override IECSchema GetSchema (RepositoryConnection connection, SchemaDescriptor descriptor, out bool failedToFindProvider)
            {
            failedToFindProvider = false;
            CheckChannelState();
            return m_wcfClient.LocateSchema (connection, descriptor.Name, descriptor.VersionMajor, descriptor.VersionMinor);
            }
        #endregion

        /// <summary>
        /// Answered locally from the static default policy without any remote call, so it works
        /// even when the channel is closed.
        /// </summary>
        public override PersistenceServicePolicy DefaultPolicy { get { return PersistenceServicePolicy.DefaultPolicy; } }

        /// <summary>
        /// Like the policy methods that follow, this checks the channel and forwards the request.
        /// The remote service's answer is returned as received.
        /// </summary>
        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session)
            {
            CheckChannelState();
            return m_wcfClient.GetECPluginIdentifierCollection (session);
            }

        public override bool IsProviderRegistered (string pluginID)
            {
            CheckChannelState();
            return m_wcfClient.IsProviderRegistered (pluginID);
            }

        #region Policy

        /// <summary>
        /// Every policy overload follows one pattern: check the channel, then forward the same
        /// arguments, including any policy assertions, to the inner client.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID)
            {
            CheckChannelState();
            return m_wcfClient.GetECPluginIdentifier (session, pluginID);
            }

        public override PersistenceServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy (pluginID, parameters);
            }

        public override PersistenceServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy (pluginID, parameters, policyAssertions);
            }

        public override PersistenceServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, parameters);
            }

        public override PersistenceServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, parameters, policyAssertions);
            }

        public override PersistenceServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, parameters);
            }

        public override PersistenceServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, parameters, policyAssertions);
            }

        public override PersistenceServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, parameters);
            }

        public override PersistenceServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, parameters, policyAssertions);
            }

        public override IDictionary<IECClass, PersistenceServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters);
            }

        public override IDictionary<IECClass, PersistenceServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            }

        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, parameters);
            }

        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, parameters, policyAssertions);
            }

        public override IDictionary<ECTypedKey, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters);
            }

        public override IDictionary<ECTypedKey, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters, policyAssertions);
            }

        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters parameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, parameters);
            }

        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, parameters, policyAssertions);
            }

        public override IDictionary<IECInstance, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters);
            }

        public override IDictionary<IECInstance, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters, policyAssertions);
            }

        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions);
            }
        #endregion

        #region IEntityHierarchyReadCallbackService Callback methods

        /// <summary>
        /// Callback through which the remote host reports that it has closed. Closing here leaves
        /// m_wcfClient null. The next remote call passes that null to CheckChannelState and keeps
        /// whatever client it returns.
        /// </summary>
        public void ServiceHostHasClosed ()
            {
            this.CloseChannel();
            }

        /// <summary>
        /// Called by the remote service to pull pages of a client-side container, such as one
        /// passed to ExecuteOperations. It takes the container's current page and then calls
        /// NextPage before returning, so each callback for the same ID moves the container on by
        /// one page. A missing session dictionary and an unknown containerID both end in the same
        /// exception.
        /// </summary>
        public IEnumerable GetPageableContainerCurrentPage (RepositoryConnection connection, string containerID)
            {
            // The session keeps its live containers by ID under this key (see SystemHookHandler).
            IPageableContainer backendContainer = null;
            // The "as" cast yields null when the session holds something of another type under
            // this key. That case is handled the same as a missing entry.
            var containersInSession = connection.Session["Bentley.ECSystem.PageableContainer:allContainers"] as System.Collections.Concurrent.ConcurrentDictionary<string, IPageableContainer>;
            if (null != containersInSession)
                containersInSession.TryGetValue(containerID, out backendContainer);

            if (null == backendContainer)
                {
                // The message names both the container ID and the session ID, so the failing
                // lookup can be identified from the remote side.
                throw ThrowingPolicy.Apply (new EnvironmentalException ("The containerID " + containerID + " does not exist in the context of session " + connection.Session.ID));
                }
            IEnumerable retVal = backendContainer.ElementsInCurrentPage;
            backendContainer.NextPage();
            return retVal;
            }

        /// <summary>
        /// Replaces the controller received in the message with the instance the inner client
        /// stored in the session under "BEC_" plus its Key, so the events reach the handlers the
        /// caller attached. If no such entry exists, the received controller is used as it is. An
        /// exception is thrown only if the controller ends up null. Results are raised one at a
        /// time, in list order.
        /// </summary>
        public void BatchExecutionResultsCallback (RepositoryConnection connection, BatchExecutionController<IECInstance> controller, List<ExecutionResult<IECInstance>> results)
            {
            Logger.Instance.info ("In BatchExecutionResultsCallback");
            if (connection.Session.Contains ("BEC_" + controller.Key))
                {
                controller = connection.Session["BEC_" + controller.Key] as BatchExecutionController<IECInstance>;
                }
            if (null != controller)
                {
                foreach (ExecutionResult<IECInstance> result in results)
                    {
                    controller.RaiseExecutionResultAvailable (result);
                    }
                }
            else
                {
                throw ThrowingPolicy.Apply (new EnvironmentalException ("BatchExecutionController is missing from session in callback."));
                }
            }

        /// <summary>
        /// Finds the controller in the session the same way as BatchExecutionResultsCallback. The
        /// remote side learns whether to go on from CanContinue's return value and reasonForCancel.
        /// </summary>
        public bool ContinuingBatchCallback (RepositoryConnection connection, BatchExecutionController<IECInstance> controller, out string reasonForCancel)
            {
            if (connection.Session.Contains ("BEC_" + controller.Key))
                {
                controller = connection.Session["BEC_" + controller.Key] as BatchExecutionController<IECInstance>;
                }
            if (null != controller)
                {
                return controller.CanContinue (out reasonForCancel);
                }
            else
                {
                throw ThrowingPolicy.Apply (new EnvironmentalException ("BatchExecutionController is missing from session in callback."));
                }
            }

        #endregion

        /// <summary>
        /// Passes the current client, its concrete type and this proxy, as the callback target, to
        /// the base client's static check, and stores whatever it returns. This is why m_wcfClient
        /// may be a different instance after any call.
        /// </summary>
        private void CheckChannelState ()
            {
            m_wcfClient = (PersistenceServiceWcfClient)ECServiceClient<IPersistenceServiceContract, PersistenceServicePolicy>.CheckChannelState (m_wcfClient, typeof(PersistenceServiceWcfClient), this);
            }

        /// <summary>
        /// Safe to call repeatedly: after the first call the field is null, so later calls do
        /// nothing until CheckChannelState supplies a client.
        /// </summary>
        public override void CloseChannel ()
            {
            if (null != m_wcfClient)
                {
                m_wcfClient.CloseChannel();
                m_wcfClient = null;
                }
            }

        #region ShutdownHandler

        /// <summary>
        /// Hook handler that reacts only when the extension directory application raises hook code
        /// 1. It returns true to mark that event handled. Every other event returns false and
        /// leaves returnCode unchanged.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
            {
            /// <summary>
            /// The single application type this handler reports through ApplicationTypes;
            /// EventCallback checks the same value again before acting.
            /// </summary>
            static string[] s_applicationTypes = new string[] { ExtensionDirectoryEvent.APPLICATION };

            public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
                {
                if (application == ExtensionDirectoryEvent.APPLICATION && 1 == hookCode)
                    {
                    // Closes the channel of the service the factory returns, which need not be the
                    // proxy that contains this class.
                    PersistenceServiceFactory.GetService().CloseChannel();
                    return true;
                    }
                return false;
                }

            public string[] ApplicationTypes { get { return s_applicationTypes; } }
            }

        #endregion ShutdownHandler

        #region wcfclient inner class

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over these thin wrappers. Every member calls
        /// the matching Channel operation, and the catching members turn only
        /// CommunicationException into EnvironmentalException through ThrowingPolicy.Apply, keeping
        /// the message and the inner exception. Other exceptions pass through unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        internal class PersistenceServiceWcfClient :
            ECServiceClient<IPersistenceServiceContract, PersistenceServicePolicy>
            ,IPersistenceServiceContract
            {
            /// <summary>
            /// Each constructor passes the callback context and any endpoint details on to the
            /// matching base constructor and does nothing else.
            /// </summary>
            public PersistenceServiceWcfClient (InstanceContext callbackInstance)
                : base (callbackInstance)
                {
                }

            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName)
                : base (callbackInstance, endpointConfigurationName)
                {
                }

            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
                : base (callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress)
                : base (callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            public PersistenceServiceWcfClient (InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
                : base (callbackInstance, binding, remoteAddress)
                {
                }

            #region SchemaContext [Helpers]

            /// <summary>
            /// Unlike GetSchemaFullNames and GetSupplementalSchemaNames below, wraps the remote
            /// call in a RepositoryConnectionContext for the connection. The using block disposes
            /// it when the call returns or throws.
            /// </summary>
            public IECSchema LocateSchema (RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor)
                {
                try
                    {
                    using (var connectionContext = new RepositoryConnectionContext(connection))
                        {
                        return Channel.LocateSchema (connection, schemaName, versionMajor, versionMinor);
                        }
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            /// <summary>
            /// Calls the channel directly with no connection context; the outer proxy calls
            /// CheckChannelState first.
            /// </summary>
            public string[] GetSchemaFullNames (RepositoryConnection connection)
                {
                try
                    {
                    return Channel.GetSchemaFullNames (connection);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            public string[] GetSupplementalSchemaNames (RepositoryConnection connection, string schemaFullName)
                {
                try
                    {
                    return Channel.GetSupplementalSchemaNames (connection, schemaFullName);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            #endregion

            #region EC Query

            /// <summary>
            /// Keeps only the Count and ID of the remote results object and disposes it when the
            /// method returns. The new QueryResults has a supplier that asks the remote service for
            /// pages by that ID. For example, a reply with Count 250 gives the caller results that
            /// report 250, and no elements arrive until they are read.
            /// </summary>
            public QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
                {
                try
                    {
                    using (var localContext = new RepositoryConnectionContext (connection))
                        {
                        using (QueryResults results = Channel.ExecuteQuery (connection, query, querySettings))
                            {
                            QueryResults retVal = new QueryResults (connection, results.Count, querySettings, new ForwardCursorRemoteServiceDataSupplier<IECInstance>(null, connection, results.ID), query);
                            return retVal;
                            }
                        }
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            /// <summary>
            /// Returns the remote list as received, with no cursor or ID, which is what the outer
            /// pageSize -1 overload depends on.
            /// </summary>
            public IList<IECInstance> ExecuteQuery (RepositoryConnection connection, ECQuery query, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (var localContext = new RepositoryConnectionContext (connection))
                        {
                        return Channel.ExecuteQuery (connection, query, loadModifiers, extendedParameters);
                        }
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            /// <summary>
            /// Builds one remote-ID-backed QueryResults for each result received, in the order the
            /// remote service returned them. The finally block disposes every received result,
            /// whether the loop finishes or throws.
            /// </summary>
            public ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
                {
                try
                    {
                    using (var localContext = new RepositoryConnectionContext (connection))
                        {
                        ICollection<QueryResults> retVal = new List<QueryResults>();
                        ICollection<QueryResults> results = null;
                        try
                            {
                            results = Channel.ExecuteQueries (connection, queries, querySettings);
                            foreach (QueryResults result in results)
                                {
                                QueryResults rslts = new QueryResults (connection, result.Count, querySettings, new ForwardCursorRemoteServiceDataSupplier<IECInstance>(null, connection, result.ID), result.ContainerQuery);
                                retVal.Add (rslts);
                                }

                            return retVal;
                            }
                        finally
                            {
                            if (null != results)
                                {
                                foreach (QueryResults result in results)
                                    {
                                    if (null != result)
                                        result.Dispose();
                                    }
                                }
                            }
                        }
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            #endregion

            #region ECOperations

            /// <summary>
            /// The controller is added to the session before the remote call so the batch callbacks
            /// that arrive while the call is running can find it. The finally block removes it even
            /// when the call throws, so the entry never lasts beyond this call. A null controller
            /// skips both steps.
            /// </summary>
            public void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);
                try
                    {
                    Channel.CommitChangeSet (connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }

            /// <summary>
            /// Same session add-and-remove pattern for the controller as CommitChangeSet, here with
            /// a container of instances.
            /// </summary>
            public void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);
                try
                    {
                    Channel.ExecuteOperations (connection, container, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }

            /// <summary>
            /// Same session add-and-remove pattern for the controller as CommitChangeSet, here with
            /// the instances chosen by a query.
            /// </summary>
            public void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);
                try
                    {
                    Channel.ExecuteOperations (connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }

            #endregion

            #region Schema-Transfer

            /// <summary>
            /// Schema transfer wrappers make no session or connection-context changes; they only
            /// translate communication failures.
            /// </summary>
            public string SupportsSchema (RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
                {
                try
                    {
                    return Channel.SupportsSchema (connection, providerID, schemaName, versionMajor, versionMinor, matchType);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraph schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schemaGraph, deleteSchemasMarkedForDeletion, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraph schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schemas, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schema, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            public void ImportSchema (RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.ImportSchema (connection, providerID, schema, extendedParameters);
                    }
                catch (CommunicationException ex)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (ex.Message, ex));
                    }
                }

            #endregion
            }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the inner client current at the time of the call, if there is one. The field is
        /// not cleared.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// A false disposing argument releases nothing; the only work is disposing the managed
        /// inner client.
        /// </summary>
        protected void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (null != m_wcfClient)
                    ((IDisposable)m_wcfClient).Dispose();
                }
            }
        #endregion Dispose
        }
    #endregion
    }
