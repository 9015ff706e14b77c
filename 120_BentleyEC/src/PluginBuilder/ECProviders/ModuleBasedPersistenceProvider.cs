using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.PluginBuilder.Modules;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.ECProviders
    {
    /// <summary>
    /// A composite Module-based (composite of <see cref="Module"/>s) ECPersistence provider.
    /// </summary>
    internal sealed class ModuleBasedPersistenceProvider : PersistenceProvider, IModuleBasedECProvider
        {
        /// <summary>
        /// Instance of Module-based ECPlugin this provider is associated with
        /// </summary>
        private ECPlugin m_moduleBasedECPlugin;


        /// <summary>
        /// Gets the <see cref="ECPlugin"/> this provider is associated with..
        /// </summary>
        private ECPlugin ModuleBasedECPlugin { get { return m_moduleBasedECPlugin; } }


        /// <summary>
        /// Constructor.
        /// </summary>
        internal ModuleBasedPersistenceProvider ()
            {
            }


        /// <summary>
        /// Called by the containing <see cref="ECPlugin"/> to allow the
        /// provider perform optional plugin-wide initialization.
        /// </summary>
        public void Initialize (ECPlugin parentECPlugin)
            {
            // Initialization fails before any state is stored if no parent plugin is given; every
            // other member dereferences the stored plugin, so none of them may run before this
            // succeeds.
            ArgumentChecker.ThrowIfNull(parentECPlugin, "parentECPlugin");
            // The plugin is stored before the schema module check, so it is already set even when
            // that check throws.
            m_moduleBasedECPlugin = parentECPlugin;
            // Every schema call below asks for SchemaModule as a required module, so its absence
            // is reported here at startup rather than on the first schema request.
            parentECPlugin.VerifyModuleExists<SchemaModule>();
            }


        #region IECPersistenceProvider


        /// <summary>
        /// Returns the names of all the schemas that exist in the repository
        /// represented by the supplied connection.
        /// </summary>
        /// <param name="connection">Connection to the repository to obtain the
        /// schema names from.</param>
        /// <returns>Names of the schemas that exist in the repository represented
        /// by the supplied connection.</returns>
        /// <remarks>
        /// Returns <see langword="null" /> if this provider cannot process <paramref name="connection"/>.
        /// </remarks>
        public override string[] GetLocalSchemaNames (RepositoryConnection connection)
            {
            // A connection that belongs to another plugin gets null, not an exception, so the
            // caller can try other providers; this check comes before connection validation so
            // foreign connections are never checked against this plugin's state.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return null;

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            return ModuleBasedECPlugin.GetModule<SchemaModule>(true).GetSchemaFullNames(connection);
            }


        /// <summary>
        /// Returns the schema identified by the supplied name.
        /// </summary>
        /// <param name="connection">Connection to the repository where the schema
        /// resides.</param>
        /// <param name="schemaFullName">Name of the schema.</param>
        /// <returns>Instance of <see cref="IECSchema"/> representing the
        /// retrieved schema. Will return <see langword="null" /> if this provider cannot process <paramref name="connection"/>.</returns>
        public override IECSchema GetSchema (RepositoryConnection connection, string schemaFullName)
            {
            // Same ownership rule as the schema name listing: a foreign connection yields null
            // before any argument or connection state is looked at.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return null;
            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            return ModuleBasedECPlugin.GetModule<SchemaModule>(true).GetSchema(connection, schemaFullName);
            }


        /// <summary>
        /// Imports the specified schema into the repository represented by the
        /// supplied connection.
        /// </summary>
        /// <param name="connection">Connection to the repository where the schema
        /// is to be imported.</param>
        /// <param name="schema">ECSchema to be imported.</param>
        /// <param name="extendedParameters">Extended parameters for the import; may be
        /// <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="schema"/> is <see langword="null"/>.</exception>
        /// <remarks>
        /// Standard schemas that should not be imported are skipped.
        /// </remarks>
        public override void ImportSchema (RepositoryConnection connection, IECSchema schema, IExtendedParameters extendedParameters)
            {
            // For a foreign connection the import is silently ignored; the null check on the
            // schema comes after this, so a null schema with a foreign connection does not throw.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            // The schema is checked before its full name is read on the next step, which would
            // otherwise fail with a null reference instead of an argument error.
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            // Skipped standard schemas return without checking the connection state, so importing
            // one of them over a closed connection still succeeds quietly.
            if (StandardSchemas.SchemaShouldNotBeImported(schema.FullName))
                return;

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            ModuleBasedECPlugin.GetModule<SchemaModule>(true).ImportSchema (connection, schema, extendedParameters);
            }


        /// <summary>
        /// Imports one or more schemas into the repository.
        /// </summary>
        /// <param name="connection">Connection to the repository where the schemas
        /// are to be imported.</param>
        /// <param name="schemaGraph">SchemaGraph defining the dependencies and
        /// the schemas to be imported.</param>
        /// <param name="schemaMaps">Optional SchemaMaps for enabling  mapping between older and
        /// newer versions of the schemas.</param>
        /// <param name="deleteSchemasMarkedForDeletion">Indicates whether schemas which have been marked for deletion should be deleted</param>
        /// <param name="extendedParameters">Extended parameters for schema update; may be
        /// <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="schemaGraph"/> is <see langword="null"/>.</exception>
        public override void UpdateSchema (RepositoryConnection connection, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            // A foreign connection makes the update a no-op, and in that case a null schema graph
            // is not reported.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            // The schema graph is the only argument checked here; null schema maps and null
            // extended parameters are passed on to the schema module unchanged.
            if (null == schemaGraph)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaGraph"));

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            ModuleBasedECPlugin.GetModule<SchemaModule>(true).UpdateSchema (connection, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }


        /// <summary>
        /// Executes <paramref name="query" /> against the repository
        /// represented by <paramref name="connection" />, returning the
        /// <see cref="IECInstance" /> objects that match the criteria in the query.
        /// </summary>
        /// <param name="connection">Connection to the repository containing the
        /// instances to return from the query execution.</param>
        /// <param name="query">Describes what instances to return and
        /// any filter to use to select matching instances.</param>
        /// <param name="querySettings">Optional query settings to use for query; may be <see langword="null"/>.</param>
        /// <returns>
        /// Instances matching the query, or <see langword="null" /> if this provider cannot process <paramref name="connection"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="query" /> is
        /// <see langword="null" />.</exception>
        public override QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            // The query is checked only after ownership, so a null query on a foreign connection
            // returns null instead of throwing.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return null;

            // Arguments are checked before the connection state, so a null query on a closed
            // connection reports the argument rather than the connection.
            ArgumentChecker.ThrowIfNull(query, "query");

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            return ModuleBasedECPlugin.GetModule<QueryModule>(true).ExecuteQuery(connection, query, querySettings);
            }


        /// <summary>
        /// Executes one or more queries against the repository represented by
        /// <paramref name="connection" />.
        /// </summary>
        /// <param name="connection">Connection to the repository containing the
        /// instances to return from the query execution.</param>
        /// <param name="queries">Collection of <see cref="ECQuery" /> instances,
        /// each describing what instances to return and any filter to use to select
        /// matching instances.</param>
        /// <param name="querySettings">Optional shared query settings for all queries executed in this call; may be <see langword="null" />.</param>
        /// <returns>Collection of <see cref="QueryResults" /> instances resulting from each query,
        /// or <see langword="null" /> if this provider cannot process <paramref name="connection" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="queries" /> is
        /// <see langword="null" />.</exception>
        public override ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
            {
            // Same order as the single query: ownership first, then arguments, then connection
            // state.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return null;

            // Only the sequence itself is checked; null entries inside it are passed on to the
            // query module as they are.
            ArgumentChecker.ThrowIfNull(queries, "queries");

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            return ModuleBasedECPlugin.GetModule<QueryModule>(true).ExecuteQueries(connection, queries, querySettings);
            }

        /// <summary>
        /// Commits all the actions in the specified <see cref="ChangeSet" /> to the
        /// repository associated with <paramref name="connection" />.
        /// </summary>
        /// <param name="connection">Describes the repository containing the
        /// instances to be updated.</param>
        /// <param name="changeSet">Represents a set of database actions to be committed
        /// to the repository.</param>
        /// <param name="comments">Comments to include with the operation; may be <see langword="null"/> or empty.</param>
        /// <param name="writeModifiers">WriteModifiers to use when executing the ChangeSet.</param>
        /// <param name="preCommitSequence">List of ECOperations to execute before the commit operation; may be <see langword="null"/>.</param>
        /// <param name="postCommitSequence">List of ECOperations to execute after the commit operation; may be <see langword="null"/>.</param>
        /// <param name="batchExecutionController">BatchExecutionController to control batch execution.</param>
        /// <param name="extendedParameters">Extended parameters for commit; may be <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="changeSet"/> is <see langword="null"/>;<para/>
        /// or<para/>
        /// <paramref name="batchExecutionController"/> is <see langword="null"/>.</exception>
        /// <exception cref="NotSupportedException">This provider does not support any operations.</exception>
        public override void CommitChangeSet(
            RepositoryConnection connection,
            ChangeSet changeSet,
            string comments,
            WriteModifiers writeModifiers,
            IList<ECOperation> preCommitSequence,
            IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters)
            {
            // Commits on a foreign connection return without doing anything and without reporting
            // null arguments.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            // Comments, write modifiers and both commit sequences may be null and are passed on
            // unchanged; only the change set and controller are required.
            ArgumentChecker.ThrowIfNull(changeSet, "changeSet");
            ArgumentChecker.ThrowIfNull(batchExecutionController, "batchExecutionController");

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            OperationModule operationModule = ModuleBasedECPlugin.OperationModule;
            // Operations are optional for a plugin: unlike the other modules, this one is read as
            // a property that may be null, and its absence is reported as not supported. This is
            // checked only after the connection is verified open.
            if (null == operationModule)
                throw ThrowingPolicy.Apply(new NotSupportedException("This provider does not support any operations."));

            // Both commit sequences are passed through unchanged; running them before and after
            // the commit is left to the operation module.
            operationModule.CommitChangeSet(connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
            }


        /// <summary>
        /// Executes the specified operationSequence against the instances selected by <paramref name="query"/>.
        /// </summary>
        /// <param name="connection">Describes the repository containing instances to be
        /// updated and where the operationSequence is to be executed.</param>
        /// <param name="query">Describes the instance(s) against which the operationSequence is to be executed.</param>
        /// <param name="comments">Comments to include with the operation; may be <see langword="null"/> or empty.</param>
        /// <param name="operationSequence">An ECOperation list, each element identifying a change to make to the repository.</param>
        /// <param name="loadModifiers">LoadModifiers to use when loading the <paramref name="query"/> data; may be null.</param>
        /// <param name="writeModifiers">WriteModifiers to use when writing the changes to the repository; may be null.</param>
        /// <param name="batchExecutionController">BatchExecutionController to control batch execution.</param>
        /// <param name="extendedParameters">Extended parameters for execute changes; may be <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="query"/>, <paramref name="operationSequence"/>
        /// or <paramref name="batchExecutionController"/> is <see langword="null"/>.</exception>
        /// <exception cref="NotSupportedException">This provider does not support any operations.</exception>
        public override void ExecuteOperations(
            RepositoryConnection connection,
            ECQuery query,
            string comments,
            IList<ECOperation> operationSequence,
            LoadModifiers loadModifiers,
            WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters)
            {
            // A foreign connection ends the call before the three required arguments are checked.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            // Load and write modifiers may be null here; only the query, the operation list and
            // the controller must be set.
            ArgumentChecker.ThrowIfNull(query, "query");
            ArgumentChecker.ThrowIfNull(operationSequence, "operationSequence");
            ArgumentChecker.ThrowIfNull(batchExecutionController, "batchExecutionController");

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            OperationModule operationModule = ModuleBasedECPlugin.OperationModule;
            // Reported after the connection check, so a closed connection is reported before a
            // missing operation module.
            if (null == operationModule)
                throw ThrowingPolicy.Apply(new NotSupportedException("This provider does not support any operations."));

            // The load modifiers are passed on here, unlike the container overload, which does not
            // use them.
            operationModule.ExecuteOperations(connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }


        /// <summary>
        /// Executes the specified operationSequence against the instances in <paramref name="container"/>.
        /// </summary>
        /// <param name="connection">Describes the repository containing instances to be
        /// updated and where the operationSequence is to be executed.</param>
        /// <param name="container">Describes the instance(s) against which the operationSequence is to be executed.</param>
        /// <param name="comments">Comments to include with the operation; may be <see langword="null"/> or empty.</param>
        /// <param name="operationSequence">An ECOperation list, each element identifying a change to make to the repository.</param>
        /// <param name="loadModifiers">LoadModifiers; not used by this provider.</param>
        /// <param name="writeModifiers">WriteModifiers to use when writing the changes to the repository; may be null.</param>
        /// <param name="batchExecutionController">BatchExecutionController to control batch execution.</param>
        /// <param name="extendedParameters">Extended parameters for execute changes; may be <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container"/>, <paramref name="operationSequence"/>
        /// or <paramref name="batchExecutionController"/> is <see langword="null"/>.</exception>
        /// <exception cref="NotSupportedException">This provider does not support any operations.</exception>
        public override void ExecuteOperations(
            RepositoryConnection connection,
            PageableContainer<IECInstance> container,
            string comments,
            IList<ECOperation> operationSequence,
            LoadModifiers loadModifiers,
            WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters)
            {
            // Same ownership rule as the other operation calls: a foreign connection makes this a
            // no-op.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            // Load modifiers are not checked because this overload never passes them on.
            ArgumentChecker.ThrowIfNull(container, "container");
            ArgumentChecker.ThrowIfNull(operationSequence, "operationSequence");
            ArgumentChecker.ThrowIfNull(batchExecutionController, "batchExecutionController");

            // Validate connection state
            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen(connection);

            // Redirect to Module implementation
            OperationModule operationModule = ModuleBasedECPlugin.OperationModule;
            // The missing module is reported even when the container is empty, because this check
            // comes before the count check.
            if (null == operationModule)
                throw ThrowingPolicy.Apply(new NotSupportedException("This provider does not support any operations."));

            // With zero elements the operation module is never called, so an empty container
            // changes nothing and throws nothing.
            if (container.Count <= 0)
                return;

            // All pages are passed at once, so every element in the container is handed over in a
            // single call.
            operationModule.ExecuteOperations(connection, container.ElementsInAllPages, comments, operationSequence, writeModifiers, batchExecutionController, extendedParameters);
            }


        /// <summary>
        /// Returns an ECPluginIdentifier which can be used for creating repositories targeting
        /// the provided user <paramref name="session"/>.
        /// </summary>
        /// <param name="session">Unique identifier for client session</param>
        /// <returns>The ECPluginIdentifier to be used when targeting the provided session.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            // This call has no connection to match or validate, so it always reaches the
            // identifier module; that module is required and a missing one is reported by the
            // module lookup.
            return ModuleBasedECPlugin.GetModule<ECPluginIdentifierModule>(true).GetECPluginIdentifier(session);
            }

        #endregion // IECPersistenceProvider

        #region "Policy-Related Methods"

        /// <summary>
        /// Fills the default policy for the entire service.
        /// </summary>
        /// <param name="policy">PersistencePolicy instance to be filled.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be <see langword="null"/>.</param>
        /// <param name="extendedParameters">Extended parameters for get policy; may be <see langword="null"/>.</param>
        public override void GetProviderPolicy(PersistenceServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Policy calls do no ownership or connection checks; every request, including one for
            // a foreign connection, goes straight to the required policy module.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetProviderPolicy(policy, policyAssertions, extendedParameters);
            }
        /// <summary>
        /// Fills the policy for the repository identified by <paramref name="repositoryIdentifier"/>.
        /// </summary>
        /// <param name="repositoryIdentifier">The identifier of the repository associated with the policy.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be null.</param>
        /// <param name = "policy" >PersistencePolicy instance to be filled.</param>
        /// <param name = "extendedParameters" >Extended parameters for get policy; may be null.</param>
        public override void GetRepositoryPolicy(PersistenceServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The repository identifier is not validated here; any checks belong to the policy
            // module.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetRepositoryPolicy(policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }
        /// <summary>
        /// Fills the policy for the particular repository connection.
        /// </summary>
        /// <param name="repositoryConnection">The connection to the repository associated with the policy.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be null.</param>
        /// <param name = "policy" >PersistencePolicy instance to be filled.</param>
        /// <param name = "extendedParameters" >Extended parameters for get policy; may be null.</param>
        public override void GetRepositoryConnectionPolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The connection is not checked for ownership or open state before the policy is
            // filled.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetRepositoryConnectionPolicy(policy, repositoryConnection, policyAssertions, extendedParameters);
            }
        /// <summary>
        /// Fills the default policy for an instance of the specified class.
        /// </summary>
        /// <param name="repositoryConnection">The connection to the repository containing the specified policy class.</param>
        /// <param name="ecClass">The ECClass for which a policy is required.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be null.</param>
        /// <param name = "policy" >PersistencePolicy instance to be filled.</param>
        /// <param name = "extendedParameters" >Extended parameters for get policy; may be null.</param>
        public override void GetClassPolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The class and connection are passed on unchecked.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetClassPolicy(policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }
        /// <summary>
        /// Fills the policy for the specified instance.
        /// </summary>
        /// <param name="repositoryConnection">The connection to the repository containing the instance with the specified policy.</param>
        /// <param name="instance">The IECInstance for which a policy is required.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be null.</param>
        /// <param name = "policy" >PersistencePolicy instance to be filled.</param>
        /// <param name = "extendedParameters" >Extended parameters for get policy; may be null.</param>
        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This overload takes a loaded instance; the overload below takes only its typed key.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetInstancePolicy(policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Fills the policy for the instance identified by <paramref name="typedKey"/>.
        /// </summary>
        /// <param name="repositoryConnection">The connection to the repository containing the instance with the specified policy.</param>
        /// <param name="typedKey">The ECTypedKey of the instance for which a policy is required.</param>
        /// <param name="policyAssertions">Collection of roles for the client; may be null.</param>
        /// <param name = "policy" >PersistencePolicy instance to be filled.</param>
        /// <param name = "extendedParameters" >Extended parameters for get policy; may be null.</param>
        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Same policy module entry point as the instance overload, keyed by typed key so no
            // instance has to be loaded.
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetInstancePolicy(policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }

        #endregion // "Policy-Related Methods"
        }
    }
