/*
 * Defines an abstract service for reading and writing EC instances and schemas in a repository
 * through PersistenceProvider objects. It also gives one shared logger. Derived classes implement
 * the abstract query, commit, operation and schema members. The overloads shown here fill in
 * default settings, None modifiers or null arguments, and then forward to those abstract members.
 * The service also acts as an IECSchemaLocater: a lookup made with a RepositoryConnection,
 * SchemaContext or RepositorySchemaLocaterContext is answered from the SchemaMap of that context's
 * SchemaContext. The abstract GetSchema is called only when the cached descriptor has no schema
 * and has not already been marked as failed.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.EC.Plugin;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECObjects;
using Bentley.ECSystem.Operations;
using Bentley.ECObjects.Transformation;
using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    public abstract class PersistenceService : ECService<PersistenceServicePolicy, PersistenceProvider>, IECSchemaLocater
        {
        internal const bool ERROR_ON_DEPRECATED = false;

        /// <summary>
        /// The abstract ExecuteQuery that every shorter ExecuteQuery overload below ends up
        /// calling, with an ECQuerySettings built from its arguments.
        /// </summary>
        public abstract QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);
        /// <summary>
        /// The full commit; the shorter CommitChangeSet overloads call it with null comments,
        /// sequences, controller or extended parameters, and with WriteModifiers.None.
        /// </summary>
        public abstract void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, String comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);
        public abstract void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, String comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);
        public abstract void ExecuteOperations (RepositoryConnection connection, ECQuery query, String comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);
        public abstract String SupportsSchema (RepositoryConnection connection, String providerID, String schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType);
        public abstract void ImportSchema (RepositoryConnection connection, String providerID, IECSchema schema, IExtendedParameters extendedParameters);
        public abstract void UpdateSchema (RepositoryConnection connection, String providerID, SchemaGraph schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);
        public abstract void UpdateSchema (RepositoryConnection connection, String providerID, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters);
        public abstract void UpdateSchema (RepositoryConnection connection, String providerID, IECSchema schema, IExtendedParameters extendedParameters);
        /// <summary>
        /// Called only from LocateSchema on a cache miss. It sets failedToFindProvider when no
        /// provider can answer; in that case the descriptor is not marked as failed, so a later
        /// lookup tries again.
        /// </summary>
        protected abstract IECSchema GetSchema (RepositoryConnection connection, SchemaDescriptor descriptor, out bool failedToFindProvider);

        protected PersistenceService () : base () { }
        protected PersistenceService (IList<PersistenceProvider> providers) : base (providers) { }

        #region Public Methods

        /// <summary>
        /// Returns object; the methods here cast the result with 'as SchemaContext' and treat any
        /// other type as not found.
        /// </summary>
        public abstract object GetSchemaContext (RepositoryConnection connection);

        /// <summary>
        /// Runs the query with a default-constructed ECQuerySettings.
        /// </summary>
        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query)
            {
            return ExecuteQuery (connection, query, new ECQuerySettings ());
            }

        /// <summary>
        /// The page-size forms that earlier callers use: each runs the query with settings of that page
        /// size, load modifiers (None when not given) and extended parameters (null when not given).
        /// </summary>
        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
            {
            return ExecuteQuery (connection, query, new ECQuerySettings (pageSize, loadModifiers, extendedParameters));
            }

        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers)
            {
            return ExecuteQuery (connection, query, new ECQuerySettings (pageSize, loadModifiers));
            }

        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, IExtendedParameters extendedParameters)
            {
            return ExecuteQuery (connection, query, new ECQuerySettings (pageSize, extendedParameters));
            }

        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize)
            {
            return ExecuteQuery (connection, query, new ECQuerySettings (pageSize));
            }

        /// <summary>
        /// Packs the page size, modifiers and parameters into settings and forwards them. Unless a
        /// derived class overrides the overload below, this form also ends in a
        /// NotImplementedException.
        /// </summary>
        public virtual ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
            {
            return ExecuteQueries (connection, queries, new ECQuerySettings (pageSize, loadModifiers, extendedParameters));
            }

        public virtual ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
            {
            // The base implementation always ends in an exception, which goes through
            // ThrowingPolicy.Apply before it is thrown.
            throw ThrowingPolicy.Apply (new NotImplementedException ("PersistenceService.ExecuteQueries"));
            }

        /// <summary>
        /// The same as the full commit, with null extended parameters.
        /// </summary>
        public virtual void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, String comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController)
            {
            CommitChangeSet (connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, null);
            }

        /// <summary>
        /// Commits with no comments, WriteModifiers.None and no pre-commit sequence, post-commit
        /// sequence or batch controller.
        /// </summary>
        public virtual void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, IExtendedParameters extendedParameters)
            {
            CommitChangeSet (connection, changeSet, null, WriteModifiers.None, null, null, null, extendedParameters);
            }

        public virtual void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet)
            {
            CommitChangeSet (connection, changeSet, null, WriteModifiers.None, null, null, null, null);
            }

        /// <summary>
        /// Comments comes after operationSequence here, unlike in the abstract forms. The list is
        /// wrapped in a PageableContainer that is disposed as soon as the abstract
        /// ExecuteOperations returns, so the callee must not keep the container.
        /// </summary>
        public virtual void ExecuteOperations (RepositoryConnection connection, IList<IECInstance> container, IList<ECOperation> operationSequence, string comments = null, LoadModifiers loadModifiers = LoadModifiers.None, WriteModifiers writeModifiers = WriteModifiers.None, BatchExecutionController<IECInstance> batchExecutionController = null, IExtendedParameters extendedParameters = null)
            {
            using (var pageableContainer = new PageableContainer<IECInstance> (connection, container))
                {
                ExecuteOperations (connection, pageableContainer, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                }
            }

        public virtual IList<IECSchema> GetConnectionSchemas (RepositoryConnection connection)
            {
            // Includes supplemental schemas.
            return this.GetConnectionSchemas (connection, false);
            }

        /// <summary>
        /// Throws ArgumentNullException for a null connection before any abstract member is called.
        /// </summary>
        public virtual IList<IECSchema> GetConnectionSchemas (RepositoryConnection connection, bool excludeSupplementalSchemas)
            {
            if (null == connection)
                {
                throw new ArgumentNullException ("connection");
                }

            string[] schemaFullNames = GetSchemaFullNames (connection);
            object schemaContext = GetSchemaContext (connection);

            List<IECSchema> schemas = new List<IECSchema> ();
            // Each name is located with LatestCompatible matching in the connection's schema
            // context; names that locate to null are skipped silently, so the result may have
            // fewer entries than there are names.
            foreach (string schemaFullName in schemaFullNames)
                {
                IECSchema schema = ECObjects.ECObjects.LocateSchema (schemaFullName, SchemaMatchType.LatestCompatible, null, schemaContext);

                if (null != schema)
                    {
                    SupplementalSchemaMetaData supplementalSchemaMetaData = null;
                    // When excludeSupplementalSchemas is false, the check short-circuits and
                    // TryGetFromSchema is never called; when it is true, a schema is added only if
                    // it carries no supplemental metadata.
                    if (!excludeSupplementalSchemas || !SupplementalSchemaMetaData.TryGetFromSchema (schema, out supplementalSchemaMetaData))
                        {
                        schemas.Add (schema);
                        }
                    }
                }
            return schemas;
            }

        public abstract String[] GetSchemaFullNames (RepositoryConnection connection);

        /// <summary>
        /// Returns null, without calling the locater, when the connection's context is not a
        /// SchemaContext. Otherwise it uses the IECSchemaLocater method below with no parent
        /// schema.
        /// </summary>
        public IECSchema LocateSchema (RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            SchemaContext schemaContext = GetSchemaContext (connection) as SchemaContext;
            if (null == schemaContext)
                {
                return null;
                }

            return this.LocateSchema (schemaName, versionMajor, versionMinor, matchType, null, schemaContext);
            }

        /// <summary>
        /// Locates the schema of a full schema name, or a later compatible version of it.
        /// </summary>
        public IECSchema LocateSchema (RepositoryConnection connection, string schemaFullName)
            {
            return LocateSchema (connection, schemaFullName, SchemaMatchType.LatestCompatible);
            }

        /// <summary>
        /// Splits the full name into a name and major and minor versions, then uses the
        /// connection-based lookup above with the given match type.
        /// </summary>
        public IECSchema LocateSchema (RepositoryConnection connection, string schemaFullName, SchemaMatchType matchType)
            {
            string schemaName;
            int versionMajor;
            int versionMinor;
            ECObjects.ECObjects.ParseFullSchemaName (out schemaName, out versionMajor, out versionMinor, schemaFullName);
            return this.LocateSchema (connection, schemaName, versionMajor, versionMinor, matchType);
            }

        public abstract String[] GetSupplementalSchemaNames (RepositoryConnection connection, String schemaFullName);

        #endregion Public Methods

        #region IECSchemaLocater

        /// <summary>
        /// Returns 1000 for a SchemaContext or RepositoryConnection and -1 for every other context.
        /// It checks only the type, without calling GetSchemaContext.
        /// </summary>
        public virtual int GetPriority (object context)
            {
            // PERF: this method gets called a lot, so we keep it as fast as possible! GetSchemaContext
            // is slightly more expensive because schema contexts which are RepositoryConnections are wrapped with a
            // SchemaContext wrapper.
            if (context is SchemaContext || context is RepositoryConnection)
                {
                // Executing queries is the highest priority item when loading schemas...
                return 1000;
                }
            return -1;
            }

        /// <summary>
        /// Resolves the context to a SchemaContext in one of three ways. A RepositoryConnection
        /// goes through GetSchemaContext. A SchemaContext is used as it is. A
        /// RepositorySchemaLocaterContext goes through GetSchemaContext on its Connection.
        /// </summary>
        public virtual IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            SchemaContext schemaContext;

            RepositoryConnection repositoryConnection = context as RepositoryConnection;
            if (null != repositoryConnection)
                {
                schemaContext = GetSchemaContext (repositoryConnection) as SchemaContext;
                }
            else
                {
                schemaContext = context as SchemaContext;
                if (null == schemaContext)
                    {
                    RepositorySchemaLocaterContext repositorySchemaLocaterCtx = context as RepositorySchemaLocaterContext;
                    if (null != repositorySchemaLocaterCtx)
                        {
                        schemaContext = GetSchemaContext (repositorySchemaLocaterCtx.Connection) as SchemaContext;
                        }
                    }
                }

            // It isn't one of our schema locaters.
            if (null == schemaContext)
                {
                return null;
                }

            // This check runs only after the context is known to be ours, so an empty name with an
            // unrelated context returns null instead of throwing.
            if (string.IsNullOrEmpty (schemaName))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("The schemaName input into LocateSchema is null"));
                }

            //Check to see if we have found this schema already
            SchemaDescriptor descriptor = (SchemaDescriptor) schemaContext.SchemaMap[schemaName];
            // The map is keyed by name only, so each context caches at most one descriptor, and
            // hence one version, per schema name.
            if (null == descriptor)
                {
                // We don't need to check the repository to see if the schema exists.  If the SchemaDescriptor doesn't exist in the map it certainly isn't in the database.
                // In fact, if we did go down this path it would cause infinite recursion.  It would go GetSchema -> GetStructClass -> GetClass -> LocateSchema (here) -> GetSchema -> ...
                descriptor = new SchemaDescriptor (schemaName, versionMajor, versionMinor, null, null);
                // A placeholder records the requested versions with no schema, so the version
                // checks below pass for the first request and GetSchema is asked once.
                schemaContext.SchemaMap[descriptor.Name] = descriptor;
                }

            // A name that failed earlier in this context returns null at once, without asking the
            // repository again.
            if (descriptor.FailedToLocate)
                {
                return null;
                }
            else if (SchemaMatchType.Identical == matchType)
                {
                // Identical needs both versions to match: with a cached 1.2, a request for 1.3
                // returns null. LatestReadCompatible compares only the major version, so the same
                // request passes. Other match types skip both checks.
                if (versionMajor != descriptor.VersionMajor
                    || versionMinor != descriptor.VersionMinor)
                    {
                    return null;
                    }
                }
            else if (SchemaMatchType.LatestReadCompatible == matchType)
                {
                if (versionMajor != descriptor.VersionMajor)
                    {
                    return null;
                    }
                }

            // A cached schema is returned even when the requested minor version differs, because
            // only one version per name is kept.
            if (null != descriptor.Schema)
                {
                // If the schema is in our cache, but the minor versions don't match, we will just return the schema we have in the cache.  There isn't really anyway to go get more than one version of the schema.
                return descriptor.Schema;
                }

            bool failedToFindProvider;
            // GetSchema gets the connection held by the resolved SchemaContext, which may differ
            // from the object passed as context.
            IECSchema schema = GetSchema (schemaContext.Connection, descriptor, out failedToFindProvider);

            // No provider means the answer is unknown, so null is returned and FailedToLocate is
            // left unset.
            if (failedToFindProvider)
                {
                return null;
                }
            else if (null != schema)
                {
                // Caching the schema lets later lookups return at the check above without calling
                // GetSchema.
                descriptor.Schema = schema;
                }
            else
                {
                // Marks a known absence so that later lookups in this context stop at the
                // FailedToLocate check.
                descriptor.FailedToLocate = true;
                }

            return schema;
            }

        #endregion IECSchemaLocater
        }

    /// <summary>
    /// The private constructor prevents instances; the one logger, named "Bentley.EC.Persistence",
    /// is created when the type is initialized and is shared by every caller of Instance.
    /// </summary>
    internal class Logger
        {
        private Logger ()
            {
            }

        internal static Bentley.Logging.ILogger Instance
            {
            get
                {
                return m_logInstance;
                }
            }

        private static Bentley.Logging.ILogger m_logInstance = Bentley.ECSystem.Logging.LoggerManager.CreateLogger ("Bentley.EC.Persistence");
        }
    }
