using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System;
using System.Linq;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an application-specific EC schema lookup module.
    /// </summary>
    public abstract class SchemaModule : ECModule
        {
        /// <summary>
        /// When implemented by a derived class, returns all the full qualified names of the EC schemas supported by this module for a specific repository.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <returns>Names of the provided EC schemas.</returns>
        public abstract string[] GetSchemaFullNames (RepositoryConnection connection);

        /// <summary>
        /// When implemented by a derived class, returns an EC schema for the specified repository connection and schema full name.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schemaFullName">The schema full name.</param>
        /// <returns>The requested EC schema; or <c>null</c> if the schema is not provided by this module.</returns>
        public abstract IECSchema GetSchema (RepositoryConnection connection, string schemaFullName);

        /// <summary>
        /// Determines whether this module supports the specified schema.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schema">The schema.</param>
        /// <returns><c>true</c>, if schema is supported; otherwise, <c>false</c>.</returns>
        public virtual bool SupportsSchema (RepositoryConnection connection, IECSchema schema)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            ArgumentChecker.ThrowIfNull(schema, "schema");

            // The default support check relies only on the names that derived classes report for
            // this connection; a null or empty list means nothing is supported.
            string[] schemaFullNames = GetSchemaFullNames(connection);
            if (schemaFullNames == null || schemaFullNames.Length == 0)
                return false;

            string schemaFullName = schema.FullName;
            // Full names are compared ordinally, so names that differ only in case or culture do
            // not match.
            return schemaFullNames.Any(str => string.Equals(str, schemaFullName, StringComparison.Ordinal));
            }

        /// <summary>
        /// Finds the EC class with the specified schema name and class name for a given repository connection.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="schemaName">The name of the schema; may be <c>null</c> or empty; in this case the search will look in all schemas.</param>
        /// <param name="className">The name of the class.</param>
        /// <returns>The requested EC class; or <c>null</c> if the class is not provided by this module.</returns>
        public virtual IECClass FindECClass (RepositoryConnection connection, string schemaName, string className)
            {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            ArgumentChecker.ThrowIfNullOrWhiteSpace(className, "className");

            // With no schemas for the connection, a search is not attempted and null is returned.
            string[] schemaFullNames = GetSchemaFullNames(connection);
            if (schemaFullNames == null || schemaFullNames.Length == 0)
                return null;

            // Only schemas with the specified schema name should be looked in
            if (!string.IsNullOrWhiteSpace(schemaName))
                {
                // Only the first schema whose parsed name equals schemaName is searched, even if
                // several versions share that name.
                foreach (string schemaFullName in schemaFullNames)
                    {
                    string curSchemaName = null;
                    int read, write;
                    // The version numbers are parsed out but not used; only the name part is
                    // compared.
                    ECObjects.ECObjects.ParseFullSchemaName(out curSchemaName, out read, out write, schemaFullName);
                    // This comparison is ordinal and case-sensitive.
                    if (string.Equals(schemaName, curSchemaName))
                        {
                        var schema = GetSchema(connection, schemaFullName);      // Should not really be null
                        if (schema == null)
                            break; // shouldn't happen, but if it does it's a failure

                        return schema.GetClass(className);
                        }
                    }

                return null;
                }

            // Look for the class in all schemas in no particular order
            foreach (string fullSchemaName in schemaFullNames)
                {
                // In the search across all schemas, a schema that fails to load stops the loop, so
                // any schemas after it are never searched.
                IECSchema schema = GetSchema(connection, fullSchemaName);      // Should not really be null
                if (schema == null)
                    break; // shouldn't happen, but if it does it's a failure

                IECClass ecClass = schema.GetClass(className);
                // The first schema that contains the class wins; the order depends on the order of
                // the reported names.
                if (ecClass != null)
                    return ecClass;
                }

            return null;
            }

        /// <summary>
        /// Imports an EC Schema.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="schemaToImport">Schema to import.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        /// <exception cref="System.NotSupportedException">Schema import is not supported</exception>
        public virtual void ImportSchema (RepositoryConnection connection, IECSchema schemaToImport, IExtendedParameters extendedParameters)
            {
            // The base class cannot import; derived modules must override this to support it.
            throw ThrowingPolicy.Apply(new NotSupportedException("Schema import is not supported."));
            }

        /// <summary>
        /// Updates an EC Schema.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="schemaGraph">Schemas to update.</param>
        /// <param name="schemaMaps">Schema maps.</param>
        /// <param name="deleteSchemasMarkedForDeletion">Whether to delete schemas marked for deletion or not. Only applicable for schema update. For schemaImport it's ignored.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        /// <exception cref="System.NotSupportedException">Schema update is not supported</exception>
        public virtual void UpdateSchema (RepositoryConnection connection, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            throw ThrowingPolicy.Apply(new NotSupportedException("Schema update is not supported."));
            }
        }
    }
