using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.PluginBuilder.SchemaManagement;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System;
using System.Globalization;
using System.Linq;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an base class for SchemaModule implementations
    /// </summary>
    public abstract class BaseSchemaModule : SchemaModule, IAutomaticPolicySupportingModule
        {
        private readonly bool m_supportsSchemaImport;
        private readonly bool m_supportsSchemaUpdate;

        /// <summary>
        /// Set in OnInitialized, so GetSchemaManager must not be called before the module is
        /// initialized.
        /// </summary>
        private string SchemaManagerKey { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSchemaModule" /> class.
        /// </summary>
        /// <param name="supportsSchemaImport">Boolean parameter to set whether the Import Schema is supported or not. </param>
        /// <param name="supportsSchemaUpdate">Boolean parameter to set whether the Update Schema is supported or not. </param>
        protected BaseSchemaModule (bool supportsSchemaImport = false, bool supportsSchemaUpdate = false)
            {
            m_supportsSchemaImport = supportsSchemaImport;
            m_supportsSchemaUpdate = supportsSchemaUpdate;
            }

        /// <summary>
        /// When implemented by a derived class, populates the schema manager with the EC schemas.
        /// </summary>
        /// <param name="schemaManager">Schema Manager to store EC Schemas.</param>
        public abstract void PopulateSchemas (ECPluginSchemaManager schemaManager);

        /// <summary>
        /// Initializes the module.
        /// </summary>
        protected override void OnInitialized ()
            {
            base.OnInitialized();

            // The key includes the plugin id so that several plugins can each keep their own
            // manager in the extended data of one connection.
            SchemaManagerKey = string.Format(CultureInfo.InvariantCulture, "{0}_SchemaManager", ParentECPlugin.ECPluginId);
            }

        /// <summary>
        /// Gets a value indicating whether this instance supports schema import.
        /// </summary>
        /// <value><c>true</c> if this instance supports schema import; otherwise, <c>false</c>.</value>
        public bool SupportsSchemaImport
            {
            get
                {
                return m_supportsSchemaImport;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this instance supports schema update.
        /// </summary>
        /// <value><c>true</c> if this instance supports schema update; otherwise, <c>false</c>.</value>
        public bool SupportsSchemaUpdate
            {
            get
                {
                return m_supportsSchemaUpdate;
                }
            }

        /// <summary>
        /// Gets the EC plugin schema manager.
        /// </summary>
        /// <param name="connection">Repository connection.</param>
        /// <returns>Plugin schema manager corresponding to the repository connection.</returns>
        public ECPluginSchemaManager GetSchemaManager (RepositoryConnection connection)
            {
            // Locking on the connection ensures that only one manager is created and populated per
            // connection, even when calls race.
            lock (connection)
                {
                ECPluginSchemaManager schemaManager = null;
                if (connection.ExtendedData.TryGetValueAs<ECPluginSchemaManager>(SchemaManagerKey, out schemaManager))
                    return schemaManager;

                schemaManager = CreateSchemaManager(connection);
                // The manager is stored before it is populated, so if population fails, the partly
                // filled manager stays cached for this connection.
                connection.ExtendedDataValueSetter.Add(SchemaManagerKey, schemaManager);
                // Population runs once per connection; later calls return the cached manager
                // without populating it again.
                PopulateSchemas(schemaManager);

                return schemaManager;
                }
            }

        /// <summary>
        /// Creates the schema manager.
        /// </summary>
        /// <param name="connection">Repository connection.</param>
        /// <returns>Plugin schema manager corresponding to the repository connection.</returns>
        protected virtual ECPluginSchemaManager CreateSchemaManager (RepositoryConnection connection)
            {
            // Every manager is backed by the process-wide schema cache.
            return new ECPluginSchemaManager(GlobalECSchemaCache.Cache, connection);
            }

        /// <summary>
        /// When implemented by a derived class, returns all the full qualified names of the EC schemas supported by this module for a specific repository.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <returns>Names of the provided EC schemas.</returns>
        public override string[] GetSchemaFullNames (RepositoryConnection connection)
            {
            var fullNames = GetSchemaManager(connection).GetSchemaFullNames();
            if (fullNames == null)
                return null;

            // Copies the names into a new array, so callers cannot change the manager's name list
            // through the result.
            return fullNames.ToArray();
            }

        /// <summary>
        /// When implemented by a derived class, returns an EC schema for the specified repository connection and schema full name.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schemaFullName">The schema full name.</param>
        /// <returns>The requested EC schema; or <c>null</c> if the schema is not provided by this module.</returns>
        public override IECSchema GetSchema (RepositoryConnection connection, string schemaFullName)
            {
            IECSchema schema = null;
            if (GetSchemaManager(connection).TryGetSchema(schemaFullName, out schema))
                return schema;

            return null;
            }

        /// <summary>
        /// Determines whether this module supports the specified schema.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schema">The schema.</param>
        /// <returns><c>true</c>, if schema is supported; otherwise, <c>false</c>.</returns>
        public override bool SupportsSchema (RepositoryConnection connection, IECSchema schema)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            ArgumentChecker.ThrowIfNull(schema, "schema");

            // This override asks the manager directly instead of matching full names as the base
            // class does.
            return GetSchemaManager(connection).ContainsSchema(schema);
            }

        /// <summary>
        /// Finds the EC class with the specified schema name and class name for a given repository connection.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schemaName">The name of the schema; may be <c>null</c> or empty; in this case the search will look in all schemas.</param>
        /// <param name="className">The name of the class.</param>
        /// <returns>The requested EC class; or <c>null</c> if the class is not provided by this module.</returns>
        public override IECClass FindECClass (RepositoryConnection connection, string schemaName, string className)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            ArgumentChecker.ThrowIfNullOrWhiteSpace(className, "className");

            // The manager handles both the named-schema search and the search across all schemas.
            return GetSchemaManager(connection).FindECClass(schemaName, className);
            }

        /// <summary>
        /// Imports an EC Schema.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="schemaToImport">Schema to import.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        /// <exception cref="System.NotSupportedException">Schema import is not supported</exception>
        public override void ImportSchema (RepositoryConnection connection, IECSchema schemaToImport, IExtendedParameters extendedParameters)
            {
            // The flag is checked before the manager is fetched, so an unsupported import never
            // creates or populates a manager.
            if (!m_supportsSchemaImport)
                throw ThrowingPolicy.Apply(new NotSupportedException("Schema import is not supported."));

            ECPluginSchemaManager schemaManager = GetSchemaManager(connection);
            DoImportSchema(schemaManager, schemaToImport, extendedParameters);
            }

        /// <summary>
        /// Updates new the EC schema.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="schemaGraph">Schemas to update.</param>
        /// <param name="schemaMaps">Schema Maps.</param>
        /// <param name="deleteSchemasMarkedForDeletion">Whether to delete schemas marked for deletion or not. Only applicable for schema update. For schemaImport it's ignored.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        /// <exception cref="System.NotSupportedException">Schema update is not supported</exception>
        public override void UpdateSchema (RepositoryConnection connection, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            if (!m_supportsSchemaUpdate)
                throw ThrowingPolicy.Apply(new NotSupportedException("Schema update is not supported."));

            ECPluginSchemaManager schemaManager = GetSchemaManager(connection);
            DoUpdateSchema(schemaManager, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        /// <summary>
        /// Imports the schema.
        /// </summary>
        /// <param name="schemaManager">Plugin Schema Manger.</param>
        /// <param name="schemaToImport">Schema to import.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        protected virtual void DoImportSchema (ECPluginSchemaManager schemaManager, IECSchema schemaToImport, IExtendedParameters extendedParameters)
            {
            // By default the schema is simply added to this connection's manager.
            schemaManager.AddSchema(ref schemaToImport);
            }

        /// <summary>
        /// Updates the schema.
        /// </summary>
        /// <param name="schemaManager">Plugin Schema Manger.</param>
        /// <param name="schemaGraph">Schemas to update.</param>
        /// <param name="schemaMaps">Schema Maps.</param>
        /// <param name="deleteSchemasMarkedForDeletion">Whether to delete schemas marked for deletion or not. Only applicable for schema update. For schemaImport it's ignored.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        protected virtual void DoUpdateSchema (ECPluginSchemaManager schemaManager, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            // The default update does nothing, so a module that claims update support must
            // override this to have any effect.
            return;
            }

        /// <summary>
        /// Called to apply schema import and schema update policy handlers. Override this to provide a different implementation.
        /// </summary>
        /// <param name="policyModule">The policy module.</param>
        public virtual void ApplyPolicyHandlers (DefaultPolicyModule policyModule)
            {
            // Handlers are added only when none exists yet, so a policy handler that was
            // registered earlier takes precedence.
            if (SupportsSchemaImport)
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.SchemaImport, (module, policy, context) =>
                    {
                    policy.SchemaImport = new SchemaImportPolicyAssertion(true);
                    });

            if (SupportsSchemaUpdate)
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.SchemaUpdate, (module, policy, context) =>
                    {
                    policy.SchemaUpdate = new SchemaUpdatePolicyAssertion(true);
                    });
            }
        }
    }
