using Bentley.EC.PluginBuilder.SchemaManagement;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.Exceptions;
using System;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an application-specific EC schema lookup module that uses a delegate as a search implementation.
    /// </summary>
    internal sealed class HandlerBasedSchemaModule : BaseSchemaModule
        {
        private readonly Action<SchemaModule, ECPluginSchemaManager> m_populateSchemasAction;
        private readonly ImportSchemaHandler m_importSchemaHandler;
        private readonly UpdateSchemaHandler m_updateSchemaHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="HandlerBasedSchemaModule" /> class.
        /// </summary>
        /// <param name="populateSchemasAction">The delegate that populates the schema manager.</param>
        /// <param name="importSchemaHandler">The import schema handler.</param>
        /// <param name="updateSchemaHandler">The update schema handler.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="populateSchemasAction"/> is <c>null</c>.</exception>
        public HandlerBasedSchemaModule (Action<SchemaModule, ECPluginSchemaManager> populateSchemasAction, ImportSchemaHandler importSchemaHandler = null, UpdateSchemaHandler updateSchemaHandler = null)
            : base(importSchemaHandler != null, updateSchemaHandler != null)
            {
            ArgumentChecker.ThrowIfNull(populateSchemasAction, "populateSchemasAction");

            m_populateSchemasAction = populateSchemasAction;
            m_importSchemaHandler = importSchemaHandler;
            m_updateSchemaHandler = updateSchemaHandler;
            }

        /// <summary>
        /// Populates the EC Schema.
        /// </summary>
        /// <param name="schemaManager">Schema Manager to store EC Schemas.</param>
        public override void PopulateSchemas (ECPluginSchemaManager schemaManager)
            {
            m_populateSchemasAction(this, schemaManager);
            }

        /// <summary>
        /// Imports the schema.
        /// </summary>
        /// <param name="schemaManager">Plugin Schema Manger.</param>
        /// <param name="schemaToImport">Schema to import.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        protected override void DoImportSchema (ECPluginSchemaManager schemaManager, IECSchema schemaToImport, Collections.IExtendedParameters extendedParameters)
            {
            // The support flags follow the handlers being non-null, so this check keeps a null
            // handler from being invoked.
            if (SupportsSchemaImport)
                m_importSchemaHandler(this, schemaManager, schemaToImport, extendedParameters);
            else
                base.DoImportSchema(schemaManager, schemaToImport, extendedParameters);
            }

        /// <summary>
        /// Updates the schema.
        /// </summary>
        /// <param name="schemaManager">Plugin Schema Manger.</param>
        /// <param name="schemaGraph">Schemas to update.</param>
        /// <param name="schemaMaps">Schema Maps.</param>
        /// <param name="deleteSchemasMarkedForDeletion">Whether to delete schemas marked for deletion or not. Only applicable for schema update. For schemaImport it's ignored.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        protected override void DoUpdateSchema (ECPluginSchemaManager schemaManager, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, Collections.IExtendedParameters extendedParameters)
            {
            if (SupportsSchemaUpdate)
                m_updateSchemaHandler(this, schemaManager, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            else
                base.DoUpdateSchema(schemaManager, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }
        }
    }
