using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.Serialization;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// The Namespace and Name given here, together with each operation name, identify this contract
    /// on the wire. Clients built against the current values expect them exactly, so renaming the
    /// interface or its methods is harmless, but changing Namespace, Name or any explicit operation
    /// Name breaks those clients.
    /// </summary>
    [ServiceContract(Namespace = "http://Bentley.EC.Persistence", Name = "PersistenceService", CallbackContract = typeof(IPersistenceServiceContractCallback))]
    [ServiceKnownType (typeof (DynamicType))]
    [ServiceKnownType (typeof (QueryResults))]
    internal interface IPersistenceServiceContract : IECServiceContract<PersistenceServicePolicy>
        {
        // LocateSchema
        // connection:      connection string and credentials for accessing the repository
        // schemaName:      name of schema to locate
        // versionMajor:    major version number desired
        // versionMinor:    minor version number desired

        /// <summary>
        /// Returns an IECSchema implementing the requested version of the named schema if the schema is present
        /// as a part of current repository, otherwise it throws an exception.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="schemaName"> The schema name. </param>
        /// <param name="versionMajor"> The version major. </param>
        /// <param name="versionMinor"> The version minor. </param>
        /// <returns>IECSchema</returns>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        IECSchema LocateSchema(RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor);

        // GetSchemaFullNames
        // connection:              connection string and credentials for accessing the repository
        /// <summary>
        /// Returns string names of all IECSchemas from the repository.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <returns>string[]</returns>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string[] GetSchemaFullNames(RepositoryConnection connection);

        // GetSupplementalSchemaNames   returns string names of VS's Supplemental schemas which are applied to the specified schema
        // connection:                  connection string and credentials for accessing the repository
        // schemaFullName:              full string name of the schema whose supplemental customizations are being requested
        /// <summary>
        /// Get supplemental schema names returns string names of VS's Supplemental schemas which are applied to the specified schema.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="schemaFullName"> full string name of the schema whose supplemental customizations are being requested. </param>
        /// <returns>string[]</returns>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string[] GetSupplementalSchemaNames(RepositoryConnection connection, string schemaFullName);

        // ExecuteQuery                 returns query results with the given page size
        // connection:                  connection string and credentials for accessing the repository
        // query:                       query object specifying the query
        // pageSize:                    maximum number of instances to return in the first page of the result
        // loadModifiers:               instructs the Persistence Service to include or exclude certain elements during the query.
        //                              This is a powerful way to boost query performance, but at the expense of optimizing for the
        //                              application which actually consumes the query instances.
        // extendedParameters:          parameter list which can passed between client and server to provide per-installation customizations
        /// <summary>
        /// Execute query returns query results with the given page size.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="query"> The query. </param>
        /// <param name="pageSize"> Size of the page. </param>
        /// <param name="loadModifiers"> The load modifiers. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        /// <returns>Paged query results.</returns>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters);

        // ExecuteQuery (no paging)
        // connection:                  connection string and credentials for accessing the repository
        // query:                       query to execute
        // loadModifiers:               instructs the Persistence Service to include or exclude certain elements during the query.
        //                              This is a powerful way to boost query performance, but at the expense of optimizing for the
        //                              application which actually consumes the query instances.
        // extendedParameters:          parameter list which can passed between client and server to provide per-installation customizations
        /// <summary>
        /// Execute query returning results.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="query"> The query. </param>
        /// <param name="loadModifiers"> The load modifiers. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        /// <returns>List of IECInstances.</returns>
        [OperationContract(Name = "ExecuteQueryReturningResults")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        IList<IECInstance> ExecuteQuery (RepositoryConnection connection, ECQuery query, LoadModifiers loadModifiers,
            IExtendedParameters extendedParameters);

        // ExecuteQueries
        // connection:                  connection string and credentials for accessing the repository
        // query:                       array of query objects specifying the query
        // pageSize:                    maximum number of instances to return in the first page of the result
        // loadModifiers:               instructs the Persistence Service to include or exclude certain elements during the query.
        //                              This is a powerful way to boost query performance, but at the expense of optimizing for the
        //                              application which actually consumes the query instances.
        // extendedParameters:          parameter list which can passed between client and server to provide per-installation customizations

        /// <summary>
        /// Executes multiple queries using the provided connection as an execution "separator". Only
        /// read-only operations are possible within the same transaction.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="queries"> The queries. </param>
        /// <param name="pageSize"> Size of the page. </param>
        /// <param name="loadModifiers"> The load modifiers. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        /// <returns>ICollection of QueryResults.</returns>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters);

        // ExecuteQueries (no paging)
        // connection:                  connection string and credentials for accessing the repository
        // query:                       array of query objects specifying the query
        // loadModifiers:               instructs the Persistence Service to include or exclude certain elements during the query.
        //                              This is a powerful way to boost query performance, but at the expense of optimizing for the
        //                              application which actually consumes the query instances.
        // extendedParameters:          parameter list which can passed between client and server to provide per-installation customizations
        /// <summary>
        /// Executes multiple queries using the provided connection as an execution "separator". Only
        /// read-only operations are possible within the same transaction.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="queries"> The queries. </param>
        /// <param name="loadModifiers"> The load modifiers. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        /// <returns>ICollection of List of IECInstances.</returns>
        [OperationContract(Name = "ExecuteQueriesReturningResults")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ICollection<IList<IECInstance>> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, LoadModifiers loadModifiers, IExtendedParameters extendedParameters);
        
        // CommitChangeset
        // connection:                  connection string and credentials for accessing the repository
        // changeSet:                   the changeset to persist into the database
        // comments:                    the reason for performing the transaction
        // writeModifiers:              instructs the Persistence Service to include certain elements during the write.
        // preCommitSequence:           actions to take prior to any changes
        // postCommitSequence:          actions to take after all changes
        // batchController:             dispatcher of changeset's updates, inserts and deletes. The dispatcher includes a pair
        //                              of callback functions, one of which will be called when the batch operation
        //                              completes, the other will be called after each portion of updates completes.
        // extendedParameters           parameter list which can passed between client and server to provide per-installation customizations

        /// <summary>
        /// Persist the provided change set to disk.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="changeSet"> The change set. </param>
        /// <param name="comments"> The comments. </param>
        /// <param name="writeModifiers"> The write modifiers. </param>
        /// <param name="preCommitSequence"> The pre commit sequence. </param>
        /// <param name="postCommitSequence"> The post commit sequence. </param>
        /// <param name="batchExecutionController"> The batch execution controller. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, 
            string comments, WriteModifiers writeModifiers, 
            IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        // ExecuteOperationsOnContainer (for resource management and ECContentManagement APIs)
        // connection:                  connection string and credentials for accessing the repository
        // container:                   the pageable container whose instances the operations will execute upon. The page size
        //                              is employed in this method either to control the amount of data returned over the wire, or
        //                              to drive multiple copies of the provided sequence for smaller portions of the container (batching).
        //                              WARNING: If paging is enabled, then only the current page is returned 
        //                              and the rest of the result set remains on the server.
        // comments:                    the reason for performing the transaction
        // operationSequence            the sequence of operations to perform for each instance in the query result using the provided controller
        /// <summary>
        /// Executes the operations.
        /// </summary>
        [OperationContract(Name = "ExecuteOperationsOnContainer")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.AddWorkingDirectoryToExtendedParametersParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector")]
        void ExecuteOperations(RepositoryConnection connection, PageableContainer<IECInstance> container, 
            string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        // ExecuteOperationsOnQuery
        // connection:                  connection string and credentials for accessing the repository
        // query:                       query to run
        // comments:                    the reason for performing the transaction
        // operationSequence            the sequence of operations to perform for each instance in the query result using the provided controller
        // loadModifiers:               instructs the Persistence Service to include or exclude certain elements during the query.
        //                              This is a powerful way to boost query performance, but at the expense of optimizing for the
        //                              application which actually consumes the query instances.
        // writeModifiers:              instructs the Persistence Service to include certain elements during the write.
        // batchController:             dispatcher of the operation sequence. The dispatcher includes a pair
        //                              of callback functions, one of which will be called when the batch operation
        //                              completes, the other will be called after each batch completes. The controller
        //                              applies in situations where large result sets are batched, but sections of
        //                              the operation sequence are unconditionally conducted over all of these results.
        // extendedParameters           parameter list which can passed between client and server to provide per-installation customizations

        /// <summary>
        /// Executes the operations.
        /// </summary>
        [OperationContract(Name = "ExecuteOperationsOnQuery")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.AddWorkingDirectoryToExtendedParametersParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector")]
        void ExecuteOperations(RepositoryConnection connection, ECQuery query, 
            string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        // SupportsSchema
        // connection           connection information (including credentials) for the repository
        // providerID           the human readable provider ID of the service provider to be registered
        // schemaName           full name of the schema in question
        // versionMajor         major version of the schema in question
        // versionMinor         minor version of the schema in question
        // matchType            defines whether the schema is specifically supported, wire compatible etc.
        /// <summary>
        /// Returns a human readable response from the provider returning whether or not the specified schema name and version combination is supported.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="providerID"> The provider ID. </param>
        /// <param name="schemaName"> Name of the schema. </param>
        /// <param name="versionMajor"> The version major. </param>
        /// <param name="versionMinor"> The version minor. </param>
        /// <param name="matchType"> The match type. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string SupportsSchema(RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType);

        // UpdateSchema (with Graphs)   Uploads or updates the set of IECSchemas to the repository. Includes tracking any references to classes and enums on
        // parameters and methods.
        // connection       connection information (including credentials) for the repository
        // providerID       the human readable provider ID of the service provider to be registered
        // schemas          schema graphs dictionary to update
        // deleteSchemasMarkedForDeletion   indicates whether schemas marked to be deleted are to be deleted.
        // extendedParameters           parameter list which can passed between client and server to provide per-installation customizations
        /// <summary>
        /// Updates the schemas with the ones provided.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="providerID"> The provider ID. </param>
        /// <param name="schemas"> The schemas. </param>
        /// <param name="deleteSchemasMarkedForDeletion"> The delete schemas marked for deletion. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        [OperationContract(Name = "UpdateSchemaWithGraphNodeDictionary")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void UpdateSchema(RepositoryConnection connection, string providerID, SchemaGraphNodeDictionary schemas, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);

        // UpdateSchema (now using SchemaMapCollection)
        // connection       connection information (including credentials) for the repository
        // providerID       the human readable provider ID of the service provider to be registered
        // schemas          schema graphs to update
        // schemaMaps       maps from any non-dynamic schemas in the graph to runtime schemas residing the memory of the running programm
        // deleteSchemasMarkedForDeletion   indicates whether schemas marked to be deleted are to be deleted.
        // extendedParameters           parameter list which can passed between client and server to provide per-installation customizations
        [OperationContract(Name = "UpdateSchemaWithMapCollection")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void UpdateSchema(RepositoryConnection connection, string providerID, SchemaGraphNodeDictionary schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);

        // UpdateSchema (one at a time)
        // connection       connection information (including credentials) for the repository
        // providerID       the human readable provider ID of the service provider to be registered
        // schema           IECSchema to update
        // extendedParameters           parameter list which can passed between client and server to provide per-installation customizations
        /// <summary>
        /// Updates the schema.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="providerID"> The provider ID. </param>
        /// <param name="schema"> The schema. </param>
        /// <param name="extendedParameters"> The extended parameters. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void UpdateSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters);

        // ImportSchema (one at a time)
        // connection       connection information (including credentials) for the repository
        // providerID       the human readable provider ID of the service provider to be registered
        // schema           IECSchema to import
        /// <summary>
        /// Imports the schemas indicated in the graph into this repository connection's backing store.
        /// </summary>
        /// <remarks>
        /// If a schema with the same name, namespace and major version already exists in the backing store, an error will be generated.
        /// </remarks>
        /// <param name="connection">repository connection</param>
        /// <param name="providerID">the human readable provider ID of the service provider to be registered</param>
        /// <param name="schema">schema graph to be imported</param>
        /// <param name="extendedParameters">parameter list which can passed between client and server to provide per-installation customizations</param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void ImportSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters);
        }

    //***********************************************************************************

    /// <summary>
    /// Callback contract of the Persistence Service, used for paging containers and batch execution.
    /// </summary>
    [ServiceKnownType (typeof (DynamicType))]
    internal interface IPersistenceServiceContractCallback : IECServiceContractCallback
        {
        /// <summary>
        /// Returns the current page of the pageable container with the given id.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="containerId"> The container id. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        IEnumerable GetPageableContainerCurrentPage(RepositoryConnection connection, string containerId);

        /// <summary>
        /// Delivers the results of a batch to the client.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="controller"> The batch execution controller. </param>
        /// <param name="results"> The execution results. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void BatchExecutionResultsCallback(RepositoryConnection connection, BatchExecutionController<IECInstance> controller, List<ExecutionResult<IECInstance>> results);

        /// <summary>
        /// Asks the client whether the batch should continue.
        /// </summary>
        /// <param name="connection"> The repository connection. </param>
        /// <param name="controller"> The batch execution controller. </param>
        /// <param name="reasonForCancel"> The reason given when the batch is cancelled. </param>
        [OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        bool ContinuingBatchCallback(RepositoryConnection connection, BatchExecutionController<IECInstance> controller, out string reasonForCancel);
        }

    //***********************************************************************************

    /// <summary>
    /// Options for what the Persistence Service will include or exclude during query operations.
    /// </summary>
    [Flags]
    public enum LoadModifiers
        {
        /// <summary>
        /// Returns the instances without the stuff that wouldn't be copied over the wire anyway (i.e. large properties) 
        /// </summary>
        None                        = 0x0,
            
        /// <summary>
        /// ECInstances return with the additional ECQuery information (the query results values) in the 
        /// ECQueryInfo property.
        /// </summary>
        IncludeECQueryBackedDescriptor  = 0x1,

        /// <summary>
        /// Files are loaded up and ready to be copied over the wire. any changes will not show up in the repository.
        /// If files are loaded up as streams, their results may return as IStreamBackedDescriptor. A proper clone/restream must
        /// be implemented in the object or else a null stream will potentially be written back on an update.
        /// </summary>
        IncludeFileBackedDescriptor     = 0x2,

        /// <summary>
        /// The folders that the instance occupies will be loaded up and ready to be
        /// copied over the wire.
        /// </summary>
        IncludeFolderBackedDescriptor   = 0x4,

        /// <summary>
        /// The instances will be returned with the Lock State property
        /// </summary>
        IncludeLockDescriptor           = 0x8,

        /// <summary>
        /// The instances will be returned with additional information about what has changed locally (if anything).
        /// </summary>
        IncludeChangeTrackedDescriptor  = 0x10,

        /// <summary>
        /// Include the business key information
        /// </summary>
        IncludeECBusinessKey             = 0x20,

        /// <summary>
        /// Include the locator information for the object
        /// </summary>
        IncludeLocationMoniker           = 0x40,

        /// <summary>
        /// Include the permanent information for the object
        /// </summary>
        IncludePermanentMoniker          = 0x80,

        /// <summary>
        /// Any optional properties on objects will return as empty.
        /// </summary>
        SuppressOptionalECProperties = 0x100,

        /// <summary>
        /// Include the decoded geometry references for all the IGeometryBackedDescriptor objects.
        /// </summary>
        LoadGeometryFromDGN = 0x200,

        /// <summary>
        /// Instances returned via the query are fully prepared to allow cloning/restreaming and setting Stream properties
        /// </summary>
        IncludeStreamDescriptor         = 0x400,
        }

    /// <summary>
    /// Specifies various options during Write of an ECInstance.
    /// </summary>
    [Flags]
    public enum WriteModifiers
        {
        /// <summary>
        /// Instances with backing queries do not need to include the extra information necessary about the query (mostly for speed).
        /// </summary>
        None                = 0x0,

        /// <summary>
        /// Instances with backing queries want the full query information as well as the instance itself (slower).
        /// </summary>
        IncludeBackingECQueries             = 0x1,

        /// <summary>
        /// Either the instance has the file contents in-memory (for smaller files) or is using a transfer-protocol 
        /// supporting resources for this instance. IncludedBackingFiles is ignored if the contents are not already present.
        /// </summary>
        IncludeBackingFiles = 0x2,

        /// <summary>
        /// Folders always need to be copied/transported if they are a part of the instance.
        /// </summary>
        IncludeBackingFolders = 0x4,

        /// <summary>
        /// Either the instance has the geometry decoded reference contents in-memory already or is an IGeometryBackedDescriptor instance.
        /// IncludeBackingGeometries is ignored if the contents are not already present.
        /// </summary>
        IncludeBackingGeometries = 0x8
        }

    //---------------------------------------------------------------------------------------
    /// <summary>
    /// Represents the type of InstanceChangedEvent.
    /// </summary>
    //---------------------------------------------------------------------------------------
    public enum InstanceChangedEventCode
        {
        /// <summary>
        /// Event is for preview of instance changed
        /// </summary>
        InstanceChangePreview,

        /// <summary>
        /// Event is for instance changed
        /// </summary>
        InstanceChanged,

        /// <summary>
        /// Event is for instance changing
        /// </summary>
        InstanceChanging
        }

//***********************************************************************************

/// <summary>
/// Represents the lock state for the object given.
/// </summary>
public enum LockState
    {
    /// <summary>
    /// The object or any of its dependents are not checked out at all.
    /// </summary>
    NoLock          = 0,
    /// <summary>
    /// Objects or dependents are checked out as shared (others may see them). May mean there
    /// are dependent objects with separate LockStates.
    /// </summary>
    SharedLock      = 1,
    /// <summary>
    /// Object or a dependent are checked out with an exclusive lock.
    /// </summary>
    ExclusiveLock   = 2
    }
    }
