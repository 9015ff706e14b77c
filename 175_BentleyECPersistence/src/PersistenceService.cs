using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;

using Bentley.Collections;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// This is the public interface exposed by the Persistence Service, the entry-point into instance data access.  This service
    /// and its extension points (i.e. Process/Service Policies), is the primary class that allows the loading and saving of ECInstances.
    /// <para><b>Adding API Parameters</b></para>
    /// In order to be the least disruptive with future enhancements and additions, existing API's need not change with respect to 
    /// adding tweaks that an end user wants control over when making calls (ie.  ExecuteQuery(ECQuery query) adding a max return of items?).  
    /// If there is a desire to provide an additional tweak to an API for future development, an <c>Extended Parameters</c> set should be passed as an
    /// additional overload to that API circumventing any necessity to break existing consumers.
    /// </summary>
    /// <example>
    /// <code>
    /// //Add the Extended property to specify what the supplemental schema should be.
    /// ExtendedParameters extendedParameters = new ExtendedParameters();
    /// extendedParameters.Add(ExtendedParameterNames.SUPPLEMENTALSCHEMAID, "ExampleSupplemental.01.00.00");
    /// ecService.ExecuteQuery(ecQuery, PAGESIZE, extendedParameters);
    /// </code>
    /// </example>
    public abstract class PersistenceService : ECService<PersistenceServicePolicy, PersistenceProvider>
    {
        /// <summary>
        /// Creates a persistence service without providers.
        /// </summary>
        public PersistenceService()
        {
        }

        /// <summary>
        /// Creates a persistence service with the given providers.
        /// </summary>
        /// <param name="providers"> The persistence providers of the service. </param>
        public PersistenceService(IList<PersistenceProvider> providers)
            : base(providers)
        {
        }

        /// <summary>
        /// Returns the Schema Context associatd with this connection.
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        public abstract object GetSchemaContext(RepositoryConnection connection);

        /// <summary>
        /// Returns a set of schemas the connection is currently configured to recognize
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <returns> The Full names of the schemas utilized by the connection</returns>
        public abstract string[] GetSchemaFullNames(RepositoryConnection connection);

        /// <summary>
        /// Returns the IECSchemas associated to the connection.
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        public virtual IList<IECSchema> GetConnectionSchemas(RepositoryConnection connection)
        {
            // Supplemental schemas are included by default.
            return GetConnectionSchemas(connection, false);
        }

        /// <summary>
        /// Returns the IECSchemas associated to the connection.
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="excludeSupplementalSchemas">true if supplemental schemas should be excluded</param>
        public virtual IList<IECSchema> GetConnectionSchemas(RepositoryConnection connection, bool excludeSupplementalSchemas)
        {
            // Checked before calling the abstract members, so providers never see a null
            // connection.
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }

            string[] schemaNames = GetSchemaFullNames(connection);
            object schemaContext = GetSchemaContext(connection);

            List<IECSchema> schemas = new List<IECSchema>();

            foreach (String schemaName in schemaNames)
            {
                // Only an exact match is accepted; names that cannot be located are left out of
                // the result with no error.
                IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
                if (null != schema)
                {
                    SupplementalSchemaMetaData metaData = null;
                    // A supplemental schema is one that carries supplemental metadata; when
                    // exclusion is off, TryGetFromSchema is not called at all.
                    if (!excludeSupplementalSchemas || !SupplementalSchemaMetaData.TryGetFromSchema(schema, out metaData))
                    {
                        schemas.Add(schema);
                    }
                }
            }
            // The list follows the order returned by GetSchemaFullNames, minus any unlocated or
            // excluded schemas.
            return schemas;
        }

        /// <summary>
        /// Returns the Supplemental Schemas names prioritized by the specified order, containing supplemental values for 
        /// a particular SchemaName. 
        /// </summary>
        /// <param name="connection">The connection to get the supplemental schema names from</param>
        /// <param name="schemaFullName">Full name of the to add</param>
        public abstract string[] GetSupplementalSchemaNames(RepositoryConnection connection, string schemaFullName);

        /// <summary>
        /// Utilizes load modifiers and a set of extended parameters to execute the given <paramref name="query"/>.
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="query">The query to be executed.</param>
        /// <param name="pageSize">The size of the result pages.</param>
        /// <param name="loadModifiers">The flags that modify how the query results are loaded.</param>
        /// <param name="extendedParameters">The list of extended parameters utilized in the query.</param>
        /// <returns>The results of the query.</returns>
        public abstract QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters);

        /// <summary>
        /// Executes the given query <paramref name="query"/> and prepares results
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="query">    The query to execute</param>
        /// <returns> The queryResults from the query </returns>
        public virtual QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers)
        {
            // All the ExecuteQuery overloads end up in the abstract five-argument version; a
            // missing argument becomes LoadModifiers.None or null extended parameters.
            return ExecuteQuery(connection, query, pageSize, loadModifiers, null);
        }

        /// <summary>
        /// Utilizes a set of extended parameters to execute the given <paramref name="query"/>.
        /// </summary>
        /// <remarks>
        /// The queryResults from the query
        /// </remarks>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="query">The query to be executed.</param>
        /// <param name="extendedParameters">The list of extended parameters utilized in the query.</param>
        /// <returns>The results of the query.</returns>
        public virtual QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize, IExtendedParameters extendedParameters)
        {
            return ExecuteQuery(connection, query, pageSize, LoadModifiers.None, extendedParameters);
        }

        /// <summary>
        /// Executes the given query <paramref name="query"/> and prepares results
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="query">    The query to execute</param>
        /// <returns> The queryResults from the query </returns>
        public virtual QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize)
        {
            return ExecuteQuery(connection, query, pageSize, LoadModifiers.None, null);
        }

        /// <summary>
        /// Executes the given set of queries utilizing of extendedparameters
        /// </summary>
        /// <param name="connection"> The connection to the repository. </param>
        /// <param name="queries"> The queries to execute. </param>
        /// <param name="extendedParameters"> The list of extended parameters utilized in the queries. </param>
        public virtual ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
        {
            // Any subclass that needs batch queries must override this; the base version always
            // throws.
            throw ThrowingPolicy.Apply(new System.NotImplementedException("PersistenceService.ExecuteQueries"));
        }

        /// <summary>
        /// Commits all the changes to instances in to the persistece store identified by <paramref name="connection"/>
        /// </summary>
        /// <param name="connection">The connection to the repository to commit the changes to.</param>
        /// <param name="changeSet">The target set of added, removed, and modified instances.</param>
        /// <param name="comments">A set of comments associated with the change set.  These are arbitrary comments to be used in an 'undo' modal.</param>
        /// <param name="writeModifiers">A set of options specifying how the change set should be commited (backwards compatibility capabilities, verbosity, security, etc.).</param>
        /// <param name="preCommitSequence">A collection of user specified ECOperations that are to be run prior to committing the changeset. All operations must be of type 'PreCommitOperation'</param>
        /// <param name="postCommitSequence">A collection of user specified ECOperations that are to be run after committing the changeset. All operations must be of type 'PostCommitOperation'</param>
        /// <param name="batchExecutionController">An optional BatchExecutionController that will invoke execution callbacks every N instances while the container is being commited. If this parameter is null then no call backs with occur (<see cref="BatchExecutionController\<T\>" />)</param>
        public abstract void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        /// <summary>
        /// Commits all the changes to instances in to the persistece store identified by <paramref name="connection"/>
        /// </summary>
        /// <param name="connection">The connection to the repository to commit the changes to.</param>
        /// <param name="changeSet">The target set of added, removed, and modified instances.</param>
        /// <param name="comments">A set of comments associated with the change set.  These are arbitrary comments to be used in an 'undo' modal.</param>
        /// <param name="writeModifiers">A set of options specifying how the change set should be commited (backwards compatibility capabilities, verbosity, security, etc.).</param>
        /// <param name="preCommitSequence">A collection of user specified ECOperations that are to be run prior to committing the changeset. All operations must be of type 'PreCommitOperation'</param>
        /// <param name="postCommitSequence">A collection of user specified ECOperations that are to be run after committing the changeset. All operations must be of type 'PostCommitOperation'</param>
        public virtual void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController)
        {
            // All the CommitChangeSet overloads end up in the abstract eight-argument version,
            // filling any missing argument with null or WriteModifiers.None.
            CommitChangeSet(connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, null);
        }

        /// <summary>
        /// Commits all the changes to instances in to the persistece store identified by <paramref name="connection"/>
        /// </summary>
        /// <param name="connection">The connection to the repository to commit the changes to.</param>
        /// <param name="changeSet">The target set of added, removed, and modified instances.</param>
        /// <param name="extendedParameters">Additional ExtendedParameters can be added and passed through to make other customizations.</param>
        public virtual void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, IExtendedParameters extendedParameters)
        {
            // No comments, no pre- or post-commit operations and no batch callbacks are used here.
            CommitChangeSet(connection, changeSet, null, WriteModifiers.None, null, null, null, extendedParameters);
        }

        /// <summary>
        /// Commits all the changes to instances in to the persistece store identified by <paramref name="connection"/>
        /// </summary>
        /// <param name="connection">The connection to the repository to commit the changes to.</param>
        /// <param name="changeSet">The target set of added, removed, and modified instances.</param>
        public virtual void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet)
        {
            // The cast picks the seven-argument overload when the call would otherwise be
            // ambiguous between the null arguments.
            CommitChangeSet(connection, changeSet, null, WriteModifiers.None, null, null, (BatchExecutionController<IECInstance>)null, null);
        }
        
        /// <summary>
        /// Responsible for executing end-user defined operations (ECOperations) on current ECInstances in the specified connection.
        /// </summary>
        /// <param name="connection">The Connection that contains the ECInstances to perform the ECOperation on</param>
        /// <param name="container">The PageableContainer of IECInstances to be passed into each ECOperation to perform</param>
        /// <param name="comments">An optional comments to be stored on the repository</param>
        /// <param name="operationSequence">A collection of user specified ECOperations that requires the target instances.</param>
        /// <param name="loadModifiers">The flags that modify how the query results are loaded by Service</param>
        /// <param name="writeModifiers">The flags that modify how the query results are written by the Service</param>
        /// <param name="batchExecutionController">An optional BatchExecutionController that will invoke execution callbacks every N instances while the container is being commited. If this parameter is null then no call backs with occur (<see cref="BatchExecutionController\<T\>" />)</param>
        /// <param name="extendedParameters">Additional ExtendedParameters can be added and passed through to make other customizations</param>
        public abstract void ExecuteOperations(RepositoryConnection connection, PageableContainer<IECInstance> container, string comments,
            IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        /// <summary>
        /// Responsible for executing end-user defined operations (ECOperations) on current ECInstances in the specified connection.
        /// Will use the query to retrieve ECInstances that will passed into each the operation.
        /// </summary>
        /// <param name="connection">The Connection that contains the ECInstances to perform the ECOperations on</param>
        /// <param name="query">The ECQuery to be used to retrieve the target instances for the ECOperation.</param>
        /// <param name="operationSequence">A collection of user specified ECOperations that require the target instances retrieved by the ECQuery.</param>
        /// <param name="comments">An optional comments to be stored on the repository</param>
        /// <param name="loadModifiers">The flags that modify how the query results are loaded by Service</param>
        /// <param name="writeModifiers">The flags that modify how the query results are written by the Service</param>
        /// <param name="batchExecutionController">An optional BatchExecutionController that will invoke execution callbacks every N instances while the container is being commited. If this parameter is null then no call backs with occur (<see cref="BatchExecutionController\<T\>" />)</param>
        /// <param name="extendedParameters">Additional ExtendedParameters can be added and passed through to make other customizations</param>
        public abstract void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments,
            IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

        /// <summary>
        /// Checks the given schema against the connection through the specified provider.
        /// </summary>
        /// <param name="connection">The connection to check the schema against.</param>
        /// <param name="providerID">The identifier of the extensible provider used to check the schema.</param>
        /// <param name="schemaName">Name of the schema (not namespace).</param>
        /// <param name="versionMajor">The target major version.</param>
        /// <param name="versionMinor">The target minor version.</param>
        /// <param name="matchType">Specification of the quality of the match.</param>
        public abstract String SupportsSchema(RepositoryConnection connection, string providerID, String schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType);

        /// <summary>
        /// Imports the specified schema to the connection based on the providerID.  
        /// </summary>
        /// <param name="connection">The connection for which the ECSchemas are to be imported.</param>
        /// <param name="providerID">The identifier of the extensible provider used to import the schema, if null, will use the default warehouse.</param>
        /// <param name="schema">The schema to be imported.</param>
        /// <param name="extendedParameters">Additional ExtendedParameters can be added and passed through to make other customizations.</param>
        /// <exception>
        /// <system cref="ECSchemaConflictException">if there is a conflict on the ECSchema.</system>
        /// <system cref="ArgumentException">If the schema name is not specified.</system>
        /// <system cref="ECProviderNotFoundException">if there is no persistence provider by that name.</system>
        /// </exception>
        public abstract void ImportSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters);

        /// <summary>
        /// Locates the given schema in the context of the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaName">Name of the schema (not namespace).</param>
        /// <param name="versionMajor">The target major version, -1 to get the latest.</param>
        /// <param name="versionMinor">The target minor version, -1 to get the latest.</param>
        /// <param name="matchType">Specification of the quality of the match.</param>
        /// <returns>
        /// An instance of a schema, or null if no schema is compatible with the given params and MachtType.
        /// Since a connection may be an aggregation of schemas from various sources, this method allows the user to interrogate the schemas in that connection.
        /// </returns>
        public abstract IECSchema LocateSchema(RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType);

        /// <summary>
        /// Locates the given schema in the context of the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaNameFullName">Full name of the target schema (which includes name and version numbers).</param>
        /// <param name="matchType">Specification of the quality of the match.</param>
        /// <remarks>
        /// <para><see cref="Bentley.ECObjects.ECObjects.LocateSchema(string,SchemaMatchType,IECSchemaLocaterContext)" /> for the rules if found in more than one connection.</para>
        /// </remarks>
        /// <returns>
        /// An instance of a schema, or null if no schema is compatible with the given params and MachtType.
        /// Since a connection may be an aggregation of schemas from various sources, this method allows the user to interrogate the schemas in that connection.
        /// </returns>
        public abstract IECSchema LocateSchema(RepositoryConnection connection, string schemaNameFullName, SchemaMatchType matchType);
    }

    /// <summary>
    /// Builds ECTypedKey values that are tagged with the ECObjects type system.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Every key made here uses this type system name, so keys built elsewhere with another
        /// name will not match them.
        /// </summary>
        public static readonly String TYPESYSTEM_ECOBJECTS = "ECObjects";

        public static ECTypedKey CreateECObjectsKey(string schemaName, string className, string instanceId)
        {
            return new ECTypedKey(TYPESYSTEM_ECOBJECTS, schemaName, className, instanceId);
        }

        public static ECTypedKey CreateECObjectsKey(string className, string instanceId)
        {
            // This overload passes no schema name, so the key holds only the class and the
            // instance id.
            return new ECTypedKey(TYPESYSTEM_ECOBJECTS, className, instanceId);
        }

        public static ECTypedKey CreateECObjectsKey(IECInstance ecInstance)
        {
            // Reads the schema and class from the instance's class definition, so a null instance
            // throws NullReferenceException.
            return new ECTypedKey(TYPESYSTEM_ECOBJECTS, ecInstance.ClassDefinition.Schema.Name, ecInstance.ClassDefinition.Name, ecInstance.InstanceId);
        }
    }
}
