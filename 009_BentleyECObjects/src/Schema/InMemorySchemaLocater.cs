using System;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// An ECSchemaLocater that will locate ECSchemas that have been added to it.
    /// </summary>
    class InMemorySchemaLocater : IECSchemaLocater
    {
        /// <summary>
        /// Schemas are keyed by name with the default case-sensitive string comparer. Each list
        /// holds the versions registered under that name, in the order they were added.
        /// </summary>
        private Dictionary<string, List<IECSchema>> m_schemaDictionary;

        /// <summary>
        /// Initializes an instance of InMemorySchemaLocater.
        /// </summary>
        public InMemorySchemaLocater()
            {
            // One dictionary for the life of the locater. No locking is done here.
            m_schemaDictionary = new Dictionary<string, List<IECSchema>>();
            }

        /// <summary>
        /// Adds a schema to the locater.
        /// </summary>
        /// <param name="schema">The schema. May not be null.</param>
        public void AddSchema(IECSchema schema)
            {
            // I could completely ignore a null schema, however causing an exception is far better as the
            // caller is clearly doing something unexpected.
            if (schema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            List<IECSchema> schemasWithName;
            if (!m_schemaDictionary.TryGetValue(schema.Name, out schemasWithName))
                {
                schemasWithName = new List<IECSchema>();
                m_schemaDictionary.Add(schema.Name, schemasWithName);
                }

            // A schema equal to one already held replaces it, so a list never holds two equal
            // schemas. The replacement moves to the end of the list.
            RemoveExistingSchema(schema, schemasWithName);

            schemasWithName.Add(schema);
            }

        /// <summary>
        /// Removes a schema from the locater.
        /// </summary>
        /// <param name="schema">The schema to remove.</param>
        public void RemoveSchema(IECSchema schema)
            {
            // Remove function should handle nulls gracefully.
            if (schema == null)
                return;

            List<IECSchema> schemasWithName;
            // An unknown name is ignored. A list emptied by removal stays in the dictionary and
            // simply yields no match.
            if (m_schemaDictionary.TryGetValue(schema.Name, out schemasWithName))
                {
                RemoveExistingSchema(schema, schemasWithName);
                }
            }

        /// <summary>
        /// Removes the first schema equal to the schema from the list.
        /// </summary>
        /// <param name="schema">The schema to compare.</param>
        /// <param name="schemasWithName">The list of schemas with the same name.</param>
        private static void RemoveExistingSchema(IECSchema schema, List<IECSchema> schemasWithName)
            {
            for (int i = 0; i < schemasWithName.Count; i++)
                {
                IECSchema existingSchema = schemasWithName[i];
                if (ECSchemaHelper.AreEqual(existingSchema, schema))
                    {
                    schemasWithName.RemoveAt(i);
                    return;
                    }
                }
            }

        /// <summary>
        /// Gets a list of all registered schemas.
        /// </summary>
        /// <value>
        /// The registered schemas.
        /// </value>
        public IEnumerable<IECSchema> RegisteredSchemas
            {
            get
                {
                // This is enumerated lazily. Adding or removing schemas while a caller is still
                // iterating invalidates the dictionary or list enumerator and throws
                // InvalidOperationException.
                foreach (List<IECSchema> schemas in m_schemaDictionary.Values)
                    {
                    foreach (IECSchema schema in schemas)
                        {
                        yield return schema;
                        }
                    }
                }
            }

        /// <summary>
        /// Locates an ECSchema from an in-memory collection of schemas.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="versionMajor">The version major.</param>
        /// <param name="versionMinor">The version minor.</param>
        /// <param name="matchType">Indicates how closely the version must match the request.</param>
        /// <param name="parentSchema">The schema that the reference was from.</param>
        /// <param name="context">The context that was registered with the SchemaContainer.</param>
        /// <returns>An ECSchema or null if the locater cannot honor the request.</returns>
        public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // A null name is turned into a null result here, because the dictionary lookup would
            // otherwise throw on a null key.
            if (string.IsNullOrEmpty(schemaName))
                return null;

            List<IECSchema> schemasWithName;

            if (!m_schemaDictionary.TryGetValue(schemaName, out schemasWithName))
                return null;

            switch (matchType)
                {
                // Returns the first exact major.minor match in insertion order.
                case SchemaMatchType.Exact:
                    {
                    foreach (IECSchema schema in schemasWithName)
                        {
                        if (schema.VersionMajor == versionMajor && schema.VersionMinor == versionMinor)
                            return schema;
                        }
                    return null;
                    }
                case SchemaMatchType.LatestCompatible:
                    {
                    List<IECSchema> compatibleSchemas = new List<IECSchema>();
                    foreach (IECSchema schema in schemasWithName)
                        {
                        // The major version must be equal and the minor version at least the one
                        // requested. For example, a request for 1.2 with 1.1, 1.3, 1.5 and 2.0
                        // held returns 1.5.
                        if (schema.VersionMajor == versionMajor && schema.VersionMinor >= versionMinor)
                            compatibleSchemas.Add(schema);
                        }
                    return GetLatestSchema(compatibleSchemas);
                    }
                case SchemaMatchType.Latest:
                    {
                    // Ignores the requested version entirely.
                    return GetLatestSchema(schemasWithName);
                    }

                default:
                    return null;
                }
            }

        /// <summary>
        /// Returns null for an empty list. On equal versions, the schema earlier in the list wins.
        /// </summary>
        private static IECSchema GetLatestSchema(List<IECSchema> schemaList)
            {
            IECSchema latestSchema = null;
            foreach (IECSchema schema in schemaList)
                {
                if (latestSchema == null)
                    {
                    latestSchema = schema;
                    }
                else if (schema.VersionMajor > latestSchema.VersionMajor)
                    {
                    latestSchema = schema;
                    }
                else if (schema.VersionMajor == latestSchema.VersionMajor && schema.VersionMinor > latestSchema.VersionMinor)
                    {
                    latestSchema = schema;
                    }
                }
            return latestSchema;
            }

        /// <summary>
        /// Gets the priority of this locater.
        /// </summary>
        /// <param name="context">The context that was registered with the SchemaContainer.</param>
        /// <returns>
        /// The priority of locating schemas for the given context. -1 if it cannot locate it's in
        /// the given context.
        /// </returns>
        public int GetPriority(object context)
            {
            // Answers only when the context is this locater itself, and then with the highest
            // possible priority.
            if (this == context)
                return int.MaxValue;

            return -1;
            }
        }
}
