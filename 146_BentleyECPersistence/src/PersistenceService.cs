/*
 * Declares the duplex WCF contract through which clients reach a persistence service, plus the
 * callback contract the service uses to call back into the client. Every operation takes a
 * RepositoryConnection first and declares faults as ExceptionSerializationInfo. Most operations
 * get a client inspector that builds a proxy repository connection, while both ExecuteOperations
 * overloads instead get one that adds the working directory to the extended parameters. Overloads
 * carry distinct operation names, since WCF needs unique names within one contract. During batch
 * work and paging the service calls back through the callback contract, passing the same
 * BatchExecutionController or container id the client supplied.
 */
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.ServiceModel;

using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Serialization;

namespace Bentley.EC.Persistence
{
	/// <summary>
	/// ServiceKnownType registers DynamicType and QueryResults with the serializer so values of
	/// those types can travel through parameters declared as interfaces or base types;
	/// CallbackContract makes the channel duplex, binding it to
	/// IPersistenceServiceContractCallback.
	/// </summary>
	[ServiceContract(Namespace = "http://Bentley.EC.Persistence", Name = "PersistenceService", CallbackContract = typeof(IPersistenceServiceContractCallback))]
	[ServiceKnownType(typeof(DynamicType))]
	[ServiceKnownType(typeof(QueryResults))]
	internal interface IPersistenceServiceContract : IECServiceContract<PersistenceServicePolicy>
	{
		/// <summary>
		/// Resolves a schema by name and major and minor version for the given connection.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		IECSchema LocateSchema(RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor);

		/// <summary>
		/// This method is useful when doing schema negotiation while trying to determine
		/// certain properties of a schema before loading the whole thing for performance
		/// reasons. A classic example is the IsOfficialSchema, IsInternalSchema, or 
		/// MSReservedSchema methods on PlatformDataContext.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		string[] GetSchemaFullNames(RepositoryConnection connection);

		/// <summary>
		/// Returns the names of the supplemental schemas that apply to the schema given by its full
		/// name.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		string[] GetSupplementalSchemaNames(RepositoryConnection connection, string schemaFullName);

		/// <summary>
		/// Query form that takes ECQuerySettings and returns QueryResults; it keeps the default
		/// operation name, so the overload below must be renamed.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);

        /// <summary>
        /// Renamed to ExecuteQueryReturningResults so it does not clash with the settings-based
        /// overload; returns an instance list and takes load modifiers and extended parameters
        /// directly instead of a settings object.
        /// </summary>
        [OperationContract(Name = "ExecuteQueryReturningResults")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		IList<IECInstance> ExecuteQuery(RepositoryConnection connection, ECQuery query, LoadModifiers loadModifiers, IExtendedParameters extendedParameters);

        /// <summary>
        /// Runs several queries under one ECQuerySettings and returns a collection of QueryResults.
        /// </summary>
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings);

		/// <summary>
		/// Besides the change set, takes operation sequences to run before and after the commit;
		/// the batch controller is the same type the callbacks receive, so the service can report
		/// results and ask whether to continue while committing.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

		/// <summary>
		/// Uses the working-directory inspector rather than the proxy-connection one, unlike the
		/// non-ExecuteOperations operations.
		/// </summary>
		[OperationContract(Name = "ExecuteOperationsOnContainer")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        // The composite client has to know whether a ref param is out and handle repositioning itself. The composite container has to marshal this manually to the children. 
        // Also, the container might have more instances within it than those contributed by the children, so it needs to decide on this as well.
        [AddClientParameterInspectorBehavior(typeof(AddWorkingDirectoryToExtendedParametersParameterInspector))]
        void ExecuteOperations(RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        /// <summary>
        /// Same operation sequence and modifiers as the container form, but the instances are
        /// selected by a query; renamed ExecuteOperationsOnQuery to avoid a clash.
        /// </summary>
        [OperationContract(Name = "ExecuteOperationsOnQuery")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        // Support of this signature is per-backing-factory, so will fail if there is any container backing.
        [AddClientParameterInspectorBehavior(typeof(AddWorkingDirectoryToExtendedParametersParameterInspector))]
        void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

		/// <summary>
		/// Asks whether a provider supports the named schema version under the given
		/// SchemaMatchType and answers with a string.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		string SupportsSchema(RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType);

        /// <summary>
        /// The three UpdateSchema overloads are told apart by name: this one takes a schema graph,
        /// the next adds schema maps, and the last takes a single schema with the default name.
        /// </summary>
        [OperationContract(Name = "UpdateSchemaWithGraphNodeDictionary")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		void UpdateSchema(RepositoryConnection connection, string providerID, SchemaGraph schemas, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);

        [OperationContract(Name = "UpdateSchemaWithMapCollection")]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void UpdateSchema(RepositoryConnection connection, string providerID, SchemaGraph schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);

		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        void UpdateSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters);

		/// <summary>
		/// Imports one schema into the given provider, with extended parameters passed through.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		void ImportSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters);
	}

	/// <summary>
	/// Operations the service invokes on the client over the duplex channel; DynamicType is
	/// registered here too for the untyped results these calls return.
	/// </summary>
	[ServiceKnownType(typeof(DynamicType))]
	internal interface IPersistenceServiceContractCallback : IECServiceContractCallback
	{
		/// <summary>
		/// Returns the current page of the client-side pageable container named by containerId as
		/// an untyped enumerable.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		IEnumerable GetPageableContainerCurrentPage(RepositoryConnection connection, string containerId);

		/// <summary>
		/// Delivers a list of execution results for the batch run by the given controller.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		void BatchExecutionResultsCallback(RepositoryConnection connection, BatchExecutionController<IECInstance> controller, List<ExecutionResult<IECInstance>> results);

		/// <summary>
		/// Lets the client decide whether the batch should go on; the out parameter carries the
		/// reason for cancelling.
		/// </summary>
		[OperationContract]
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
		bool ContinuingBatchCallback(RepositoryConnection connection, BatchExecutionController<IECInstance> controller, out string reasonForCancel);
	}

}
