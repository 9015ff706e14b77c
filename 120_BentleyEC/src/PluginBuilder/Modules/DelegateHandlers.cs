using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.PluginBuilder.SchemaManagement;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Value specifying how standard known repositories are cached by a given ConnectionModule.
    /// </summary>
    public enum KnownRepositoryCaching
        {
        /// <summary>
        /// Standard known repositories are cached at the global ECPlugin level
        /// and hence are shared by all client in the context of all sessions.
        /// </summary>
        Global,

        /// <summary>
        /// Standard known repositories are cached within the context of each session
        /// and hence not shared by clients which do not share the same session.
        /// </summary>
        InSession,

        /// <summary>
        /// Standard known repositories are not cached.
        /// </summary>
        None,
        }

    /// <summary>
    /// Takes the ConnectionModule as sender and the connection being acted on. It has no return
    /// value, so it can report a problem only by throwing or by changing the connection.
    /// </summary>
    public delegate void ConnectionHandler (ConnectionModule sender, RepositoryConnection connection, IExtendedParameters extendedParameters);
    /// <summary>
    /// When includeValues is false, the fields describe only the format of the connection, without
    /// their current values.
    /// </summary>
    public delegate ConnectionFormatFieldInfo[] GetConnectionFormatHandler (ConnectionModule sender, ECSession session, bool includeValues, IExtendedParameters extendedParameters);
    public delegate RepositoryIdentifier GetRepositoryIdentifierHandler (RepositoryModule sender, ECSession session, string location, IExtendedParameters extendedParameters);
    public delegate IEnumerable<RepositoryIdentifier> DiscoverRepositoriesHandler (RepositoryModule sender, ECSession session, IExtendedParameters extendedParameters);
    public delegate LocationFormatInfo GetLocationFormatHandler (RepositoryModule sender, ECSession session);

    public delegate QueryResults QueryHandler (QueryModule sender, RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);
    public delegate IList<IECInstance> ListBasedQueryHandler (QueryModule sender, RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);
    public delegate IEnumerable<IECInstance> EnumerableBasedQueryHandler (QueryModule sender, RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);
    /// <summary>
    /// Returns the instances lazily but must also set resultCount through the out parameter.
    /// Because out parameters must be assigned before returning, the total is fixed before any
    /// element is enumerated.
    /// </summary>
    public delegate IEnumerable<IECInstance> EnumerableCountBasedQueryHandler (QueryModule sender, RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings, out int resultCount);
    public delegate void QueryContextHandler (QueryModule sender, ECQueryContext context);

    /// <summary>
    /// Gets one page of results. For example, startIndex 20 and count 10 asks for the items at
    /// indices 20 to 29, counting from zero.
    /// </summary>
    public delegate IEnumerable<IECInstance> GetItemsInRangeHandler (QueryModule sender, ECQueryContext context, int startIndex, int count);
    /// <summary>
    /// Returns the total count of the number of results from a complete search of that repository given the current query conditions.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="context"></param>
    /// <returns></returns>
    public delegate int PrepareQueryForExecutionHandler (QueryModule sender, ECQueryContext context);

    /// <summary>
    /// Generic over the operation type, so one module can register a separate handler for each
    /// ECOperation subtype. The instance, comments and write modifiers are passed with each call.
    /// </summary>
    public delegate void ExecuteOperationHandler<TOperation> (OperationModule sender, RepositoryConnection connection, TOperation operation, IECInstance instance, String comments, WriteModifiers writeModifiers, IExtendedParameters extendedParameters) where TOperation : Bentley.ECSystem.Operations.ECOperation;

    /// <summary>
    /// Unlike the other handlers it takes no module sender. It gets only the session, the creation
    /// parameters and extended parameters, and returns the identifier of the new repository.
    /// </summary>
    public delegate RepositoryIdentifier CreateRepositoryHandler (ECSession session, IECInstance creationParameters, IExtendedParameters extendedParameters);
    public delegate ICollection<IECClass> GetCreationPropertiesHandler (ECSession session, IExtendedParameters extendedParameters);

    public delegate void ImportSchemaHandler (SchemaModule sender, ECPluginSchemaManager schemaManager, IECSchema schemaToImport, IExtendedParameters extendedParameters);
    /// <summary>
    /// When deleteSchemasMarkedForDeletion is true, schemas marked for deletion in the graph are
    /// deleted during the update.
    /// </summary>
    public delegate void UpdateSchemaHandler (SchemaModule sender, ECPluginSchemaManager schemaManager, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);
    }

namespace Bentley.EC.PluginBuilder.SchemaManagement
    {
    /// <summary>
    /// Finds a schema by its full name through a given connection, so the loaded schema can depend
    /// on which repository the connection points to.
    /// </summary>
    public delegate IECSchema LoadSchemaHandler (RepositoryConnection connection, string schemaFullName);
    }
