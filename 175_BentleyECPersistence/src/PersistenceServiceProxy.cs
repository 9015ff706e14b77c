using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.InformationManagement;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Content proxy that extends <see cref="PersistenceService"/> abstract class but
    /// forwards calls to a remote executor.
    /// </summary>
    [ECExtension]
    [LocalizationBehavior]
    [CallbackBehavior (UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    [CallbackBaseAddressBehavior (CallbackPort = 0)]
    [CallbackErrorHandlerBehavior]
    internal class PersistenceServiceProxy : PersistenceService, IECSchemaLocater, IPersistenceServiceContractCallback, IECServiceContractCallback, IDisposable
        {
        /// <summary>
        /// Key under which a connection's schema context is stored in its extended data; the same
        /// key is used for every connection.
        /// </summary>
        private const string SchemaContextKey = "Bentley.EC.Persistence:schema";

        /// <summary>
        /// Asked each time rather than cached, so registration done elsewhere is seen.
        /// </summary>
        private bool LocaterRegistered { get { return Bentley.ECObjects.ECObjects.IsSchemaLocaterRegistered (this); } }

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public PersistenceServiceProxy ()
            {
            // The proxy itself is the callback target, so the remote host can call back into this
            // instance for page fetches, batch results, cancel checks and host shutdown.
            InstanceContext        callbackInstance = new InstanceContext (this);

            m_wcfClient = new PersistenceServiceWcfClient (callbackInstance);
            }

        internal PersistenceServiceWcfClient Client
            {
            get { return m_wcfClient; }
            }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PersistenceServiceProxy (System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            {
            // Same callback wiring as the default constructor, with the binding and remote address
            // given explicitly.
            InstanceContext callbackInstance = new InstanceContext (this);

            m_wcfClient = new PersistenceServiceWcfClient (callbackInstance, binding, remoteAddress);
            }

        #endregion Construction

        #region PersistenceService impl
        
        /// <summary>
        /// Return the schema context of the given connection, creating it if necessary.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public override object GetSchemaContext (RepositoryConnection connection)
            {
            SchemaContext schemaContext;
            
            // Fast path without locking: once a connection holds a schema context, later calls
            // return it directly and never take the connection lock.
            if (connection.ExtendedData.TryGetValueAs (SchemaContextKey, out schemaContext))
                {
                return schemaContext;
                }

            lock (connection)
                {
                if (!LocaterRegistered)
                    {
                    // Double-checked registration: the outer test skips the lock once the locater
                    // is registered, and the inner test under the lock on this proxy keeps two
                    // threads holding different connection locks from both adding it.
                    lock (this)
                        {
                        if (!LocaterRegistered)
                            Bentley.ECObjects.ECObjects.AddSchemaLocater (this);
                        }
                    }

                // Checked again under the connection lock, because another thread may have built
                // and stored the context between the unlocked check and acquiring the lock; this
                // keeps one context per connection.
                if (connection.ExtendedData.TryGetValueAs (SchemaContextKey, out schemaContext))
                    {
                    return schemaContext;
                    }

                // The context is keyed to this connection, so each connection caches its own
                // schema map and its own failed lookups.
                schemaContext = new SchemaContext (connection);

                // Refreshes the client before use, because a closed or faulted channel may have
                // been replaced; every remote call below is preceded by this.
                CheckChannelState ();
                
                // Each supported schema name is recorded as a descriptor with no schema loaded
                // yet; the actual schema is fetched on demand in LocateSchema. A later name with
                // the same schema name overwrites the earlier entry, so only one version per name
                // is kept.
                foreach (string fullName in m_wcfClient.GetSchemaFullNames (connection))
                    {
                    SchemaDescriptor    schemaDescriptor = new SchemaDescriptor (fullName, null, null);

                    schemaContext.SchemaMap[schemaDescriptor.Name] = schemaDescriptor;
                    }

                // The context is stored on the connection only after the remote call has filled
                // it, so other threads never see a partly filled map and a failed call caches nothing.
                connection.ExtendedDataValueSetter[SchemaContextKey] = schemaContext;
                }

            return schemaContext;
            }

        /// <summary>
        /// Return the names of the schemas that have supplemented the given <paramref name="schemaFullName">schema</paramref>.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemaFullName"></param>
        /// <returns></returns>
        public override string[] GetSupplementalSchemaNames (RepositoryConnection connection, string schemaFullName)
            {
            CheckChannelState ();
            return m_wcfClient.GetSupplementalSchemaNames (connection, schemaFullName);
            }
        
        /// <summary>
        /// Return the schemas that are supported by the <see cref="PersistenceService"/>.
        /// </summary>
        public override string[] GetSchemaFullNames (RepositoryConnection connection)
            {
            CheckChannelState ();
            return m_wcfClient.GetSchemaFullNames (connection);
            }

        /// <summary>
        /// Execute the <paramref name="query"/>.
        /// </summary>
        /// <param name="connection">The query's ECRepositoryConnection .</param>
        /// <param name="query">The query to execute.</param>
        /// <param name="pageSize">Describes what page size the returned results will have (-1 for all results on a page).</param>
        /// <param name="loadModifiers">Describes how to load the instances corresponding to the query.</param>
        /// <param name="extendedParameters">Extension mechanism to pass additional arguments.  Can be null.</param>
        /// <returns>QueryResults of the query.</returns>
        public override QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers,
                                                   IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

            // A page size of -1 asks for every result at once: the full list is fetched in one
            // call and wrapped in a local forward cursor, so no further remote page requests are
            // made.
            if (-1 == pageSize)
                {
                IList<IECInstance>    fullQuery = m_wcfClient.ExecuteQuery (connection, query, loadModifiers, extendedParameters);

                // The total count is taken from the fetched list, so an empty result gives a count
                // of 0 with an empty cursor.
                QueryResults    fullResults = new QueryResults (connection, fullQuery.Count, pageSize,
                                                                new ForwardCursorDataSupplier<IECInstance> (fullQuery), query);
                
                return fullResults;
                }

            // Any other page size returns results whose pages are pulled from the remote host
            // through the result ID.
            return m_wcfClient.ExecuteQuery (connection, query, pageSize, loadModifiers, extendedParameters);
            }

        public override ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, int pageSize, LoadModifiers loadModifiers,
                                                                  IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            // With -1, each returned result is read out completely and rewrapped locally; the
            // originals are disposed in the finally block whether or not the copying succeeds.
            if (-1 == pageSize)
                {
                List<QueryResults>  resultsList = new List<QueryResults> ();
                ICollection<QueryResults> queryResults = null;

                try
                    {
                    queryResults = m_wcfClient.ExecuteQueries (connection, queries, pageSize, loadModifiers, extendedParameters);
                    
                    foreach (QueryResults queryResult in queryResults)
                        {
                        // Null entries are skipped, so the returned list can be shorter than the
                        // number of queries sent.
                        if (null != queryResult)
                            {
                            // All pages are copied into a list before the original result is
                            // disposed, because the new cursor must not depend on the disposed
                            // result.
                            var fullQuery = new List<IECInstance> (queryResult.ElementsInAllPages);

                            resultsList.Add (new QueryResults (connection, fullQuery.Count, pageSize,
                                                    new ForwardCursorDataSupplier<IECInstance> (fullQuery), queryResult.ContainerQuery));
                            }
                        }
                    }
                finally
                    {
                    // Null when the remote call itself threw; there is then nothing to dispose.
                    if (queryResults != null)
                        {
                        foreach (QueryResults queryResult in queryResults)
                            {
                            if (null != queryResult)
                                {
                                queryResult.Dispose ();
                                }
                            }
                        }
                    }

                return resultsList;
                }

            return m_wcfClient.ExecuteQueries (connection, queries, pageSize, loadModifiers, extendedParameters);
            }

        /// <summary>
        /// Commit the given <paramref name="changeSet"/>.
        /// </summary>
        /// <param name="connection">The changeset's ECRepositoryConnection.</param>
        /// <param name="changeSet">The changeset to commit.</param>
        /// <param name="comments">Comments describing the change.</param>
        /// <param name="writeModifiers">Describes how to save the ECInstances</param>
        /// <param name="preCommitSequence">Sequence of ECOperations to copy changes from the temporary stores</param>
        /// <param name="postCommitSequence">Sequence of ECOperations to execute after committing the changes.</param>
        /// <param name="batchExecutionController">If given, multiple commits may occur, and feedback is provided on results and progress.</param>
        /// <param name="extendedParameters">Extension mechanism to pass additional arguments.  Can be null.</param>
        public override void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers,
                                              IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
                                              BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

            m_wcfClient.CommitChangeSet (connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);

            // Raised only after the remote commit returns; a thrown exception skips it, so
            // listeners see only successful commits.
            changeSet.RaiseCommitted ();
            }

        /// <summary>
        /// Execute the given sequence of operations.
        /// </summary>
        /// <param name="connection">The connection context for executing the operations</param>
        /// <param name="container">Optional ECInstanceContainer which is suitable for executing the operations.</param>
        /// <param name="comments">Comments describing the operation being performed.</param>
        /// <param name="operationSequence">Sequence of ECOperations to execute.</param>
        /// <param name="loadModifiers">Describes how to load the instances corresponding to the query.</param>
        /// <param name="writeModifiers">Describes how to save the ECInstances</param>
        /// <param name="batchExecutionController">If given, allows cancelling operations and varying batch size upon callbacks.</param>
        /// <param name="extendedParameters">Extension mechanism to pass additional arguments.  Can be null.</param>
        public override void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments,
                                                IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                                BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            m_wcfClient.ExecuteOperations (connection, container, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }

        /// <summary>
        /// Execute the given sequence of operations.
        /// </summary>
        /// <param name="connection">The connection context for executing the operations</param>
        /// <param name="query">ECQuery which is suitable for executing the operations, and supplies data for any query-valued operation predicates.</param>
        /// <param name="comments">Comments describing the operation being performed.</param>
        /// <param name="operationSequence">Sequence of ECOperations to execute.</param>
        /// <param name="loadModifiers">Describes how to load the instances corresponding to the query.</param>
        /// <param name="writeModifiers">Describes how to save the ECInstances</param>
        /// <param name="batchExecutionController">If given, allows cancelling operations and varying batch size upon callbacks.</param>
        /// <param name="extendedParameters">Extension mechanism to pass additional arguments.  Can be null.</param>
        public override void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence,
                                                LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController,
                                                IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            m_wcfClient.ExecuteOperations (connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }

        /// <summary>
        /// Determine if an ECSchema is supported by the schemaName and version range specified.
        /// Return the full name of the matching supported ecschema.
        /// </summary>
        /// <param name="connection">The connection to the repository containing the schema.</param>
        /// <param name="providerID"></param>
        /// <param name="schemaName">Name of desired ECschema.</param>
        /// <param name="versionMajor">Minimum major version number value to search for.</param>
        /// <param name="versionMinor">Minimum minor version number value to search for.</param>
        /// <param name="matchType"></param>
        /// <returns>Full name of the matching supported ecschema</returns>
        public override string SupportsSchema (RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            CheckChannelState ();
            
            return m_wcfClient.SupportsSchema (connection, providerID, schemaName, versionMajor, versionMinor, matchType);
            }

        /// <summary>
        /// Update the given schemas in the <see cref="ProviderType.Source">source</see> <see cref="ECPluginIdentifier">provider</see>
        /// using the changes given by the <paramref name="schemaGraph"/>.  It is assumed that all of the schemas reside within
        /// the given <paramref name="connection">repository</paramref>.
        /// </summary>
        /// <param name="connection">The connection to the repository containing the schema.</param>
        /// <param name="providerID"></param>
        /// <param name="schemaGraph"></param>
        /// <param name="deleteSchemasMarkedForDeletion">If a schema has SupplementalProvenance with schemaDeleted=true, delete it from the repository instead of updating.</param>
        /// <param name="extendedParameters">Extension mechanism to pass additional arguments.  Can be null.</param>
        public override void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraphNodeDictionary schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
             m_wcfClient.UpdateSchema (connection, providerID, schemaGraph,  deleteSchemasMarkedForDeletion, extendedParameters);
            }

        public override void UpdateSchema (RepositoryConnection connection, string providerID, ECObjects.Transformation.SchemaGraphNodeDictionary schemaGraph, ECObjects.Transformation.SchemaMapCollection schemaMaps,
                                           bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
             m_wcfClient.UpdateSchema (connection, providerID, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        public override void UpdateSchema (RepositoryConnection connection, string providerID, ECObjects.Schema.IECSchema schema, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

             m_wcfClient.UpdateSchema (connection, providerID, schema, extendedParameters);
            }

        public override void ImportSchema(RepositoryConnection connection, string providerID, ECObjects.Schema.IECSchema schema, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

             m_wcfClient.ImportSchema (connection, providerID, schema, extendedParameters);
            }

        /// <summary>
        /// Callback from SchemaLocater.  Specifies that this locater should win.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public int GetPriority (object context)
            {
            // 1000 for the two context kinds this proxy can resolve and -1 for anything else, so
            // other locaters handle other context types.
            if ((context is SchemaContext) || (context is RepositoryConnection))
                return 1000;

            return -1;
            }
        
        /// <summary>
        /// Locate the schema using the schema context of the given connection.  Returns null if there is no schema context.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <param name="matchType"></param>
        /// <returns></returns>
        public override IECSchema LocateSchema (RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            // This may create and fill the connection's schema context, with a remote call, on
            // first use.
            SchemaContext schemaContext = GetSchemaContext (connection) as SchemaContext;

            if (null == schemaContext)
                return null;

            return LocateSchema (schemaName, versionMajor, versionMinor, matchType, null, schemaContext);
            }

        /// <summary>
        /// Takes a schemaFullName formatted with SchemaName.MM.II
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemaFullName"></param>
        /// <param name="matchType"></param>
        /// <returns></returns>
        public override IECSchema LocateSchema (RepositoryConnection connection, string schemaFullName, SchemaMatchType matchType)
            {
            string  schemaName;
            int versionMajor;
            int versionMinor;

            // The full name is split into name, major and minor, for example Name.01.02 into Name,
            // 1 and 2, and then matched by the given match type.
            Bentley.ECObjects.ECObjects.ParseFullSchemaName (out schemaName, out versionMajor, out versionMinor, schemaFullName);

            return LocateSchema (connection, schemaName, versionMajor, versionMinor, matchType);
            }

        /// <summary>
        /// Support callback from <see cref="IECSchemaLocater"/>.  Locate the schema using the given <paramref name="context">connection.</paramref>
        /// </summary>
        /// <param name="schemaName">Name of desired ECBaseSchema.</param>
        /// <param name="versionMajor">Major version number value to search for.  Used with <paramref name="matchType"/> to
        /// determine how to match.</param>
        /// <param name="versionMinor">Minor version number value to search for.  Used with <paramref name="matchType"/> to
        /// determine how to match.</param>
        /// <param name="matchType">How to match the <paramref name="versionMajor"/> and <paramref name="versionMinor"/>.</param>
        /// <param name="parentSchema">The parent schema.</param>
        /// <param name="context">Object representing information on how to locate schemas.</param>
        /// <returns>ECBaseSchema that is the schema given version number, or null if not found</returns>
        /// <exception cref="ProgrammerException">Thrown if <paramref name="schemaName"/> is null or empty.</exception>
        public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            SchemaContext schemaContext;
            // The context may be a connection, whose cached context is fetched or created, or a
            // schema context passed directly; any other object gives null.
            RepositoryConnection connection      = context as RepositoryConnection;

            if (null != connection)
                schemaContext = GetSchemaContext (connection) as SchemaContext;
            else
                schemaContext = context as SchemaContext;

            if (null == schemaContext)
                return null;

            // This check comes after the context test, so a call with no usable context returns
            // null even when the name is empty.
            if (String.IsNullOrEmpty (schemaName))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The schemaName input into LocateSchema is null"));

            // The map is keyed by schema name alone, not by version, so every requested version of
            // a name shares one descriptor and one fetch result.
            SchemaDescriptor schemaDescriptor = schemaContext.SchemaMap[schemaName] as SchemaDescriptor;

            if (null == schemaDescriptor)
                {
                // An unknown name gets a descriptor built from the requested version, for example
                // "Name" with 1 and 2 becomes the full name formatted from Name, 1 and 2, and is
                // cached so later lookups reuse it.
                schemaDescriptor = new SchemaDescriptor (Bentley.ECObjects.ECObjects.FormatFullSchemaName (schemaName, versionMajor, versionMinor), null, null);

                schemaContext.SchemaMap[schemaDescriptor.Name] = schemaDescriptor;
                }

            // A schema that failed to load once is never requested again over this context; every
            // later call for that name returns null without a remote call.
            if (schemaDescriptor.FailedToLocate)
                return null;

            // Version rules: Exact needs both major and minor to match the cached descriptor;
            // LatestCompatible needs only the major to match; any other match type accepts
            // whatever version the descriptor holds.
            if (SchemaMatchType.Exact == matchType)
                {
                if ((versionMajor != schemaDescriptor.VersionMajor) || (versionMinor != schemaDescriptor.VersionMinor))
                    return null;
                }
            else if ((SchemaMatchType.LatestCompatible == matchType) && (versionMajor != schemaDescriptor.VersionMajor))
                {
                return null;
                }
            
            if (null != schemaDescriptor.Schema)
                return schemaDescriptor.Schema;

            // The remote fetch always asks for the descriptor's version, not the caller's, so a
            // compatible match loads the version the host listed.
            CheckChannelState ();
            IECSchema       schema = m_wcfClient.LocateSchema (schemaContext.Connection, schemaName, schemaDescriptor.VersionMajor, schemaDescriptor.VersionMinor);

            // A null result is remembered as a failure, so a missing schema costs one round trip
            // per context, not one per lookup.
            if (null != schema)
                schemaDescriptor.Schema = schema;
            else
                schemaDescriptor.FailedToLocate = true;

            return schema;
            }

        /// <summary>
        /// Property to return default policy for this PersistenceServiceProxy instance.
        /// </summary>
        public override PersistenceServicePolicy DefaultPolicy { get { return PersistenceServicePolicy.DefaultPolicy; } }

        /// <summary>
        /// Return the collection of ECPluginIdentifiers associated with registered persistence services.
        /// </summary>
        /// <param name="session">user to whom service and repository connections belong</param>
        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetECPluginIdentifierCollection (session);
            }

        /// <summary>
        /// Determine whether a provider is registered.
        /// </summary>
        /// <param name="pluginID">ID of plugin.</param>
        public override bool IsProviderRegistered (string pluginID)
            {
            CheckChannelState ();
            
            return m_wcfClient.IsProviderRegistered (pluginID);
            }

        /// <summary>
        /// Return <see cref="ECPluginIdentifier"/> corresponding to input pluginID.  May require network transaction.
        /// </summary>
        /// <param name="session">user to whom service and repository connections belong</param>
        /// <param name="pluginID">ID of plugin.</param>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetECPluginIdentifier (session, pluginID);
            }

        /// <summary>
        /// Get the policy for a provider.
        /// </summary>
        /// <param name="pluginID">An identifier for the provider.</param>
        /// <param name="parameters"></param>
        /// <returns>The policy.</returns>
        public override PersistenceServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetProviderPolicy (pluginID, parameters);
            }

        /// <summary>
        /// Get the policy for a provider, where only the results of the <paramref name="policyAssertions">given assertions</paramref> are relevant.
        /// </summary>
        /// <param name="pluginID">An identifier for the provider.</param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions">An array of strings corresponding to the <see cref="ECPolicyServices"/>.</param>
        /// <returns>The policy.</returns>
        public override PersistenceServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetProviderPolicy (pluginID, parameters, policyAssertions);
            }

        /// <summary>
        /// Get the policy for a Repository containing information managed by the persistence provider.
        /// </summary>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="parameters"></param>
        /// <returns>The policy.</returns>
        public override PersistenceServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, parameters);
            }

        /// <summary>
        /// Get the policy for a Repository containing information managed by the persistence provider, where only the
        /// results of the <paramref name="policyAssertions">given assertions</paramref> are relevant.
        /// </summary>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions">An array of strings corresponding to the <see cref="ECPolicyServices"/>.</param>
        /// <returns>The policy.</returns>
        public override PersistenceServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, parameters, policyAssertions);
            }

        /// <summary>
        /// Get the policy for a Repository connection containing information managed by the persistence provider.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, parameters);
            }

        /// <summary>
        /// Get the policy for a Repository connection containing information managed by the persistence provider.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions">What policies to consider and return.</param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, parameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instance associated with the given ecClass.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass">Only potentially relevant policies are returned.</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, parameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given ecClass.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass">Only potentially relevant policies are returned.</param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions">What policies to consider and return.</param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters parameters,
                                                                 params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, parameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instance associated with the given ecClasses.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClasses">Only potentially relevant policies are returned.</param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override IDictionary<IECClass, PersistenceServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given ecClasses.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClasses">Only potentially relevant policies are returned.</param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override IDictionary<IECClass, PersistenceServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses,
                                                                                          IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, parameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey"></param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters parameters,
                                                                    params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, parameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKeys"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override IDictionary<ECTypedKey, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKeys"></param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override IDictionary<ECTypedKey, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys,
                                                                                               IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters parameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, parameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given instance.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance"></param>
        /// <param name="parameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override PersistenceServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters parameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, parameters, policyAssertions);
            }

        /// <summary>
        /// Return the policy instances associated with the given instances.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instances"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override IDictionary<IECInstance, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters);
            }

        /// <summary>
        /// Return the policy instance associated with the given instances.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instances"></param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override IDictionary<IECInstance, PersistenceServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances,
                                                                                               IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// Return a collection of ECClasses that (at runtime in this context) support all of the given <paramref name="policyAssertions" />.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="schemas">All classes in the collection of schemas are examined for support for the given assertions.</param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas,
                                                                                    IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions);
            }

        #endregion PersistenceService impl
        #region IPersistenceServiceContractCallback impl

        /// <summary>
        /// Remote callback when the remote service host is closed.
        /// </summary>
        public void ServiceHostHasClosed ()
            {
            // The host is gone, so the channel is closed and the client dropped; the next call
            // goes through CheckChannelState to get a working client.
            CloseChannel ();
            }

        /// <summary>
        /// Fetch the next page of the container, receiving the current page from the internal container.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="containerID">ID of container.</param>
        public IEnumerable GetPageableContainerCurrentPage (RepositoryConnection connection, string containerID)
            {
            // Called by the remote host to pull pages from a container held in this session.
            IPageableContainer  container = PageableContainerService.FindContainer (connection.Session, containerID);

            // A missing container is treated as an environment error, not a programmer error,
            // because the container is looked up by an ID that came from the remote side.
            if (null == container)
                throw ThrowingPolicy.Apply (new EnvironmentalException ("The containerID " + containerID + " does not exist in the context of session " + connection.Session.ID));

            // The current page is captured before advancing, so the caller gets this page while
            // the container already points to the next one.
            IEnumerable elementsInCurrentPage = container.ElementsInCurrentPage;

            container.NextPage ();

            return elementsInCurrentPage;
            }

        /// <summary>
        /// Provide controller and results callback.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="controller"></param>
        /// <param name="results"></param>
        public void BatchExecutionResultsCallback (RepositoryConnection connection, BatchExecutionController<IECInstance> controller, List<ExecutionResult<IECInstance>> results)
            {
            Logger.Instance.info ("In BatchExecutionResultsCallback");

            // The controller received over the channel is a deserialized copy; the session entry
            // under "BEC_" plus its key is the caller's original object, so events reach the
            // listeners that were attached locally. Without a session entry, the copy is used.
            if (connection.Session.Contains ("BEC_" + controller.Key))
                {
                controller = connection.Session["BEC_" + controller.Key] as BatchExecutionController<IECInstance>;
                }

            // Results are raised one by one, in the order the host sent them.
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
        /// Provide controller with callback to canCountinue function
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="controller"></param>
        /// <param name="reasonForCancel"></param>
        public bool ContinuingBatchCallback (RepositoryConnection connection, BatchExecutionController<IECInstance> controller, out string reasonForCancel)
            {
            // As in the results callback, the local controller registered in the session replaces
            // the deserialized copy, so cancel decisions come from the caller's controller.
            if (connection.Session.Contains ("BEC_" + controller.Key))
                {
                controller = connection.Session["BEC_" + controller.Key] as BatchExecutionController<IECInstance>;
                }

            if (null != controller)
                {
                // The answer goes back to the remote host and decides whether the batch keeps
                // running.
                bool canContinue = controller.CanContinue (out reasonForCancel);

                return canContinue;
                }

            throw ThrowingPolicy.Apply (new EnvironmentalException ("BatchExecutionController is missing from session in callback."));
            }

        #endregion IPersistenceServiceContractCallback impl
        #region Private

        /// <summary>
        /// Check the channel state.
        /// </summary>
        private void CheckChannelState ()
            {
            // The shared helper may hand back a new client, so the field is reassigned rather than
            // only checked; the proxy is passed so a replacement can route callbacks back here.
            m_wcfClient = (PersistenceServiceWcfClient) ECServiceClient<IPersistenceServiceContract, PersistenceServicePolicy>.CheckChannelState (m_wcfClient, typeof (PersistenceServiceWcfClient), this);
            }

        #endregion Private
        #region IDisposable impl

        /// <summary>
        /// Close the channel to the remote service.
        /// </summary>
        public override void CloseChannel ()
            {
            // Setting the field to null makes repeated calls harmless and forces CheckChannelState
            // to supply a fresh client for later calls.
            if (null != m_wcfClient)
                {
                m_wcfClient.CloseChannel ();
                m_wcfClient = null;
                }
            }

        /// <summary>
        /// Explicit interface call to release resources managed by this.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);

            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Release managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose (bool disposing)
            {
            // Only managed resources are held, so a finalizer-driven call does nothing.
            if (!disposing)
                return;

            // Disposes the client but leaves the field set; unlike CloseChannel, later calls will
            // still see this client.
            if (null != m_wcfClient)
                ((IDisposable) m_wcfClient).Dispose ();
            }

        #endregion IDisposable impl
        #region Private

        /// <summary>
        /// Closes the channel of the persistence service when the application shuts down.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
            {
            /// <summary>
            /// Hook code that marks application shutdown for this handler.
            /// </summary>
            private const int ShutdownHookCode = 1;

            /// <summary>
            /// Hook event handler interface.
            /// </summary>
            /// <param name="application"></param>
            /// <param name="hookCode"></param>
            /// <param name="args"></param>
            /// <param name="returnCode"></param>
            /// <returns></returns>
            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                // Reacts only to the shutdown hook of the application event, closing the shared
                // service's channel; other events return false and are left to other handlers.
                if (ExtensionDirectoryEvent.APPLICATION == application && ShutdownHookCode == hookCode)
                    {
                    PersistenceServiceFactory.GetService ().CloseChannel ();
                    return true;
                    }

                return  false;
                }

            /// <summary>
            /// Gets the application types.
            /// </summary>
            /// <value>
            /// The application types.
            /// </value>
            public string[] ApplicationTypes
                {
                get { return s_applicationTypes; }
                }

            private static string[] s_applicationTypes = new string[] { ExtensionDirectoryEvent.APPLICATION };
            }

        #endregion Private
        #region PersistenceServiceWcfClient

        /// <summary>
        /// Simply forward the remote calls.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        internal class PersistenceServiceWcfClient : ECServiceClient<IPersistenceServiceContract, PersistenceServicePolicy>, IPersistenceServiceContract
            {
            public PersistenceServiceWcfClient (InstanceContext callbackInstance)
                : base (callbackInstance) {}
            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName)
                : base (callbackInstance, endpointConfigurationName) { }
            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
                : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
            public PersistenceServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress)
                : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
            public PersistenceServiceWcfClient (InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress)
                        : base (callbackInstance, binding, remoteAddress) { }

            #region IPersistenceServiceContract impl

            public IECSchema LocateSchema (RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor)
                {
                try
                    {
                    // The connection context is set for the duration of the call so that the
                    // session sent with the request carries this connection's user data.
                    using (new RepositoryConnectionContext (connection))  // set the context so that the Clone of Session gets the right UserData
                        {
                        return Channel.LocateSchema (connection, schemaName, versionMajor, versionMinor);
                        }
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            /// <summary>
            /// No connection context is set here, unlike the query and locate calls.
            /// </summary>
            public string[] GetSchemaFullNames (RepositoryConnection connection)
                {
                try
                    {
                    return Channel.GetSchemaFullNames (connection);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public string[] GetSupplementalSchemaNames (RepositoryConnection connection, string schemaFullName)
                {
                try
                    {
                    return Channel.GetSupplementalSchemaNames (connection, schemaFullName);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize,
                                              LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (new RepositoryConnectionContext (connection))  // set the context so that the Clone of Session gets the right UserData
                        {
                        // The remote result only supplies a count and an ID; a new result with a
                        // remote-paging cursor is returned, and the original is disposed when the
                        // using block ends.
                        using (QueryResults results = Channel.ExecuteQuery (connection, query, pageSize, loadModifiers, extendedParameters))
                            {
                            QueryResults containerResults = new QueryResults (connection, results.Count, pageSize,
                                                                            new ForwardCursorRemoteServiceDataSupplier<IECInstance> (null, connection, results.ID),
                                                                            query);
                                               
                            return containerResults;
                            }
                        }
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public IList<IECInstance> ExecuteQuery (RepositoryConnection connection, ECQuery query, LoadModifiers loadModifiers,
                                                    IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (new RepositoryConnectionContext (connection))  // set the context so that the Clone of Session gets the right UserData
                        {
                        return Channel.ExecuteQuery (connection, query, loadModifiers, extendedParameters);
                        }
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, int pageSize,
                                                             LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (new RepositoryConnectionContext (connection))  // set the context so that the Clone of Session gets the right UserData
                        {
                        ICollection<QueryResults> containerResults = new List<QueryResults> ();
                        ICollection<QueryResults> results = null;

                        try
                            {
                            // Each remote result is replaced by one that pages through the remote
                            // host by its ID; the originals are always disposed in the finally
                            // block, even if building the replacements fails.
                            results = Channel.ExecuteQueries (connection, queries, pageSize, loadModifiers, extendedParameters);

                            foreach (QueryResults result in results)
                                {
                                QueryResults containerResult =
                                    new QueryResults (connection, result.Count, pageSize,
                                                      new ForwardCursorRemoteServiceDataSupplier<IECInstance> (null, connection, result.ID),
                                                      result.ContainerQuery);

                                containerResults.Add (containerResult);
                                }

                            return containerResults;
                            }
                        finally
                            {
                            if (results != null)
                                {
                                foreach (QueryResults result in results)
                                    {
                                    // Null entries are skipped when disposing; the loop above does
                                    // not skip them.
                                    if (result != null)
                                        {
                                        result.Dispose ();
                                        }
                                    }
                                }
                            }
                        }
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public ICollection<IList<IECInstance>> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries,
                                                                   LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (new RepositoryConnectionContext (connection))  // set the context so that the Clone of Session gets the right UserData
                        {
                        return Channel.ExecuteQueries (connection, queries, loadModifiers, extendedParameters);
                        }
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers,
                                         IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
                                         BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                // The controller is registered in the session before the remote call so that
                // callbacks arriving during the call can find it; the finally block removes it on
                // success and failure alike.
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);

                try
                    {
                    // Communication failures are rewrapped as environment errors; other exceptions
                    // pass through unchanged.
                    Channel.CommitChangeSet (connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }

            public void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence,
                                           LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                // Same session registration and removal around the call as for commits, so batch
                // callbacks resolve to the caller's controller.
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);

                try
                    {
                    Channel.ExecuteOperations (connection, container, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }

            public void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence,
                                           LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
                {
                // Same registration pattern as the container overload of ExecuteOperations.
                if (null != batchExecutionController)
                    connection.Session.Add ("BEC_" + batchExecutionController.Key, batchExecutionController);

                try
                    {
                    Channel.ExecuteOperations (connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                finally
                    {
                    if (null != batchExecutionController)
                        connection.Session.Remove ("BEC_" + batchExecutionController.Key);
                    }
                }
            
            public string SupportsSchema (RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
                {
                try
                    {
                    return Channel.SupportsSchema (connection, providerID, schemaName, versionMajor, versionMinor, matchType);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraphNodeDictionary schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schemaGraph, deleteSchemasMarkedForDeletion, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, SchemaGraphNodeDictionary schemas, ECObjects.Transformation.SchemaMapCollection schemaMaps,
                                      bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schemas, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public void UpdateSchema (RepositoryConnection connection, string providerID, ECObjects.Schema.IECSchema schema, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.UpdateSchema (connection, providerID, schema, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            public void ImportSchema (RepositoryConnection connection, string providerID, ECObjects.Schema.IECSchema schema, IExtendedParameters extendedParameters)
                {
                try
                    {
                    Channel.ImportSchema (connection, providerID, schema, extendedParameters);
                    }
                catch (CommunicationException e)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                    }
                }

            #endregion IPersistenceServiceContract impl
            }

        #endregion PersistenceServiceWcfClient
        #region private attribute

        private PersistenceServiceWcfClient m_wcfClient;
        #endregion private attribute
        }
    }
