using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Represents an object that is able to find <see cref="ECSchema"/> objects that are stored in memory.
    /// </summary>
    internal class InMemorySchemaLocater : IECSchemaLocater
        {
        /// <summary>
        /// Keyed by schema name; each list holds the versions registered under that name.
        /// </summary>
        private Dictionary<string, List<IECSchema>> m_schemaDictionary;

        /// <summary>
        /// Constructs a new <see cref="InMemorySchemaLocater"/>.Following the constructor the object will be empty. To populate it <see cref="AddSchema"/>
        /// must be called for each schema that will be stored in this locater.
        /// </summary>
        public InMemorySchemaLocater ()
            {
            m_schemaDictionary = new Dictionary<string, List<IECSchema>> ();
            }

        /// <summary>
        /// Add a schema to the InMemorySchemaLocater.  
        /// </summary>
        /// <param name="schema">Schema to add to list of available schema. Any schema passed into the locater cannot be null</param>
        /// <remarks>
        /// If a schema quals another schema (Name, Version and NamingConvention are equal). The existing schema will be removed and this added so that any new
        /// in Memory schemas will override ones on the disk or server.
        /// </remarks>
        public void AddSchema (IECSchema schema)
            {
            if (null == schema)
                {
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("schema"));
                }

            List<IECSchema> schemasWithName;
            if (!m_schemaDictionary.TryGetValue (schema.Name, out schemasWithName))
                {
                schemasWithName = new List<IECSchema> ();
                m_schemaDictionary.Add (schema.Name, schemasWithName);
                }

            // A schema equal to one already held replaces it, so each list holds at most one of
            // any equal schemas and the newest addition is kept.
            RemoveExistingSchema (schema, schemasWithName);

            schemasWithName.Add(schema);
            }

        /// <summary>
        /// Remove a schema from the InMemorySchemaLocater.  
        /// </summary>
        /// <param name="schema">Schema to remove from list of available schema</param>
        public void RemoveSchema (IECSchema schema)
            {
            // This is not a mistake.  It's OK to pass in a null and never throw an exception.
            if (null == schema)
                {
                return;
                }

            List<IECSchema> schemasWithName;
            if (m_schemaDictionary.TryGetValue (schema.Name, out schemasWithName))
                {
                RemoveExistingSchema(schema, schemasWithName);
                }
            }

        private static void RemoveExistingSchema(IECSchema schema, List<IECSchema> schemasWithName)
            {
            // Need to go through them by index and remove them that way.  Otherwise there are some weird enum problems I think.
            for (int i = 0; i < schemasWithName.Count; i++)
                {
                IECSchema aSchema = schemasWithName[i];
                if (ECSchemaHelper.AreEqual(aSchema, schema))
                    {
                    // Stops after the first match; adding through AddSchema keeps at most one
                    // equal entry, so one removal is enough.
                    schemasWithName.RemoveAt(i);
                    break;
                    }
                }
            }

        /// <summary>
        /// Gets the set of schemas registered in this in memory schema locator
        /// </summary>
        public IEnumerable<IECSchema> RegisteredSchemas
            {
            get 
                {
                // Enumerated lazily from the live dictionary, so adding or removing a schema while
                // iterating throws.
                foreach (List<IECSchema> schemaList in m_schemaDictionary.Values)
                    foreach (IECSchema schema in schemaList)
                        yield return schema;
                }
            }
        #region IECSchemaLocator Members

        /// <summary>
        /// Searches for a schema by name and version.
        /// </summary>
        /// <param name="schemaName">The name of the schema to search for</param>
        /// <param name="versionMajor">The major version number of the schema</param>
        /// <param name="versionMinor">The minor version number of the schema</param>
        /// <param name="matchType">The version compatibility with which to match the schema</param>
        /// <param name="parentSchema">The delegator providing the reference schema, this schema may override the default locator settings in the case that
        /// this is called by <see cref="Persistence.Providers.ECSchemaReferenceProvider"/></param>
        /// <param name="context">Providers should expect to be passed a pointer to the <see cref="ECSchemaLocaterManager"/> that owns them.  
        /// They may unbox the object and use information about the ECSchemaLocaterManager to help locate schemas. An example would be the XmlSchemaLocater using the search path
        /// stored in the ECSchemaLocaterManager.</param>
        /// <returns>The schema object if found, otherwise null</returns>
        public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            IECSchema returnSchema = null;

            if (String.IsNullOrEmpty (schemaName))
                {
                return null;
                }

            List<IECSchema> schemaList;
            if (!m_schemaDictionary.TryGetValue (schemaName, out schemaList))
                {
                return null;
                }

            // An unknown match type falls through all branches and returns null.
            if (SchemaMatchType.Exact == matchType)
                {
                foreach (IECSchema tempSchema in schemaList)
                    {
                    if (tempSchema.VersionMajor == versionMajor && tempSchema.VersionMinor == versionMinor)
                        {
                        returnSchema = tempSchema;
                        break;
                        }
                    }
                }
            else if (SchemaMatchType.LatestCompatible == matchType)
                {
                List<IECSchema> compatibleSchemas = new List<IECSchema> ();

                foreach (IECSchema tempSchema in schemaList)
                    {
                    // LatestCompatible needs the same major and at least the requested minor;
                    // asking for 2.1 accepts 2.1 or 2.5 and returns 2.5, but never 3.0.
                    if (tempSchema.VersionMajor == versionMajor && tempSchema.VersionMinor >= versionMinor)
                        {
                        compatibleSchemas.Add (tempSchema);
                        }
                    }

                returnSchema = GetLatestSchema (compatibleSchemas);
                }
            else if (SchemaMatchType.Latest == matchType)
                {
                returnSchema = GetLatestSchema (schemaList);
                }

            return returnSchema;
            }

        /// <summary>
        /// Returns null for an empty list; on equal versions the first one listed wins.
        /// </summary>
        private static IECSchema GetLatestSchema (List<IECSchema> schemaList)
            {
            IECSchema returnSchema = null;

            foreach (IECSchema tempSchema in schemaList)
                {
                if (null == returnSchema)
                    {
                    returnSchema = tempSchema;
                    }
                else if (tempSchema.VersionMajor > returnSchema.VersionMajor)
                    {
                    returnSchema = tempSchema;
                    }
                else if (tempSchema.VersionMajor == returnSchema.VersionMajor &&
                            tempSchema.VersionMinor > returnSchema.VersionMinor)
                    {
                    returnSchema = tempSchema;
                    }
                }

            return returnSchema;
            }

        /// <summary>
        /// Returns an integer value indicating the priority of the given InMemorySchemaLocater
        /// </summary>
        /// <param name="context">The InMemorySchemaLocater to obtain priority for</param>
        /// <returns>For instances of <see cref="InMemorySchemaLocater"/>, always returns int.MaxValue, since the in memory schema locator must be queried first.</returns>
        public int GetPriority(object context)
            {
            // Priority is maximal only when the context is this very locater; any other context
            // gets -1.
            if (this == context) 
                return int.MaxValue; // This is the first thing that we need to query

            return -1;
            }

        #endregion
    }
}
