using Bentley.EC.PluginBuilder.SchemaManagement;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an application-specific EC schema lookup module that uses a single schema.
    /// </summary>
    internal sealed class SimpleSchemaModule : BaseSchemaModule
        {
        private IECSchema m_schema;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleSchemaModule" /> class.
        /// </summary>
        /// <param name="schema">The schema provided by this module.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="schema" /> is <c>null</c>.</exception>
        public SimpleSchemaModule (IECSchema schema)
            : base(false)
            {
            ArgumentChecker.ThrowIfNull(schema, "schema");

            m_schema = schema;
            }

        /// <summary>
        /// Populates the EC Schema.
        /// </summary>
        /// <param name="schemaManager">Schema Manager to store EC Schemas.</param>
        public override void PopulateSchemas (ECPluginSchemaManager schemaManager)
            {
            // The field is passed by ref, so the manager may replace the stored schema instance
            // with the one it keeps.
            schemaManager.AddSchema(ref m_schema);
            }
        }
    }
