using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.PluginBuilder;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.SchemaManagement {

    /// <summary>
    /// Describes a schema known to the <see cref="ECPluginSchemaManager"/>, either already loaded
    /// or loadable through its <see cref="LoadSchemaHandler"/>.
    /// </summary>
    internal sealed class ECSchemaDescriptor
        {
        /// <summary>
        /// Null until the schema is loaded or supplied. While it is null, the name, version and
        /// hash properties come from the values given at construction.
        /// </summary>
        internal IECSchema Schema { get; set; }

        private readonly string m_schemaHash;
        internal string Hash
            {
            // Once a schema is present the hash is computed again on every read, and the stored
            // expected hash is no longer used.
            get { return (Schema != null) ? ECHashCalculator.GetHash(Schema, ECHashCalculatorOptions.Default) : m_schemaHash; }
            }

        private readonly string m_schemaFullName;
        private readonly string m_schemaName;
        private readonly int m_versionMajor;
        private readonly int m_versionMinor;

        /// <summary>
        /// Stays set once a load attempt has failed, so the load handler is not called again for
        /// this descriptor.
        /// </summary>
        private bool m_failedToLoad;
        private LoadSchemaHandler m_loadSchemaHandler;

        internal LoadSchemaHandler LoadSchemaHandler
            {
            get { return m_loadSchemaHandler; }
            }

        internal string SchemaFullName
            {
            get { return (Schema != null) ? Schema.FullName : m_schemaFullName; }
            }

        public string Name
            {
            get { return (Schema != null) ? Schema.Name : m_schemaName; }
            }

        public int VersionMajor
            {
            get { return (Schema != null) ? Schema.VersionMajor : m_versionMajor; }
            }

        public int VersionMinor
            {
            get { return (Schema != null) ? Schema.VersionMinor : m_versionMinor; }
            }

        internal bool FailedToLoad
            {
            get { return m_failedToLoad; }
            set { m_failedToLoad = value; }
            }

        internal ECSchemaDescriptor(IECSchema schema)
            {
            Schema = schema;
            }

        internal ECSchemaDescriptor(string schemaFullName, LoadSchemaHandler loadSchemaHandler, string schemaHash = null)
            {
            // A descriptor built this way has no schema, so the full name, handler and hash given
            // here are the only source for its properties until a load happens.
            m_schemaFullName = schemaFullName;
            m_loadSchemaHandler = loadSchemaHandler;
            m_schemaHash = schemaHash;

            // in this case we should have schemaFullName only; just need to figure
            // out schema name and versions
            if (!ECObjects.ECObjects.ParseFullSchemaName(out m_schemaName, out m_versionMajor, out m_versionMinor, m_schemaFullName))
                {
                // A full name that cannot be parsed is rejected at construction, so every stored
                // descriptor has a valid name and version.
                throw ThrowingPolicy.Apply(new ArgumentException
                    (string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Failed to parse ECSchema full name: {0}", new object[] { schemaFullName })));
                }
            }

        internal ECSchemaDescriptor(string schemaName, int versionMajor, int versionMinor, LoadSchemaHandler loadSchemaHandler, string schemaHash = null)
            {
            // The full name is built from its parts, so it can be compared exactly with the loaded
            // schema's full name later.
            m_schemaFullName = ECObjects.ECObjects.FormatFullSchemaName(schemaName, versionMajor, versionMinor);
            m_schemaName = schemaName;
            m_versionMajor = versionMajor;
            m_versionMinor = versionMinor;
            m_loadSchemaHandler = loadSchemaHandler;
            m_schemaHash = schemaHash;
            }
        }

    public class ECPluginSchemaManager
        {
        #region local variables

        private readonly ECSchemaCache m_schemaCache;

        /// <summary>
        /// Keyed by schema name without version, so only one version of each schema can be
        /// registered at a time.
        /// </summary>
        private readonly IDictionary<string, ECSchemaDescriptor> m_schemaDictionary = new Dictionary<string, ECSchemaDescriptor>();
        private readonly RepositoryConnection m_repositoryConnection;

        #endregion // local variables

        internal IDictionary<string, ECSchemaDescriptor> SchemaDictionary
            {
            get { return m_schemaDictionary; }
            }

        /// <summary>
        /// Cached schemas
        /// </summary>
        public ECSchemaCache SchemaCache
            {
            get { return m_schemaCache; }
            }

        /// <summary>
        /// Repository connection
        /// </summary>
        public RepositoryConnection RepositoryConnection
            {
            get { return m_repositoryConnection; }
            }

        #region constructor

        public ECPluginSchemaManager(ECSchemaCache schemaCache, RepositoryConnection repositoryConnection)
            {
            m_schemaCache = schemaCache;
            m_repositoryConnection = repositoryConnection;
            }
        #endregion // "constructor"

        #region public methods

        /// <summary>
        /// Add a schema with the following designated schema full name and current schema load handler to the schema manager.
        /// The schema returned by the load handler must match the requested schema full name, otherwise it is treated as failed to load.
        /// </summary>
        /// <param name="schemaFullName">schemaFullName to add to the schema manager</param>
        /// <param name="loadSchemaHandler">the load schemaHandler to be used to get this schema in the event it is necessary</param>
        /// <param name="schemaHash">hash of the schema's contents that is expected to be returned</param>
        public void AddSchema(string schemaFullName, LoadSchemaHandler loadSchemaHandler, string schemaHash = null)
            {
            // The descriptor is built outside the lock, so a name that cannot be parsed throws
            // without taking the lock.
            ECSchemaDescriptor schemaDescriptor = new ECSchemaDescriptor(schemaFullName, loadSchemaHandler, schemaHash);
            lock (this)
                {
                // If a schema with this name is already registered, the call is ignored, even when
                // the version or handler differs. The first one registered wins.
                if (SchemaDictionary.ContainsKey(schemaDescriptor.Name))
                    return;

                SchemaDictionary.Add(schemaDescriptor.Name, schemaDescriptor);
                }
            }

        /// <summary>
        /// Add a schema with the following designated schema name, version number(exact match) and current schema load handler to the schema manager.
        /// </summary>
        /// <param name="schemaName">schema name of the schema to be added</param>
        /// <param name="versionMajor">exact version to be matched in the GetSchema routines</param>
        /// <param name="versionMinor">exact version to be matched in the GetSchema routines</param>
        /// <param name="loadSchemaHandler">the load schemaHandler to be used to get this schema in the event it is necessary</param>
        /// <param name="schemaHash">hash of the schema's contents that is expected to be returned</param>
        public void AddSchema(string schemaName, int versionMajor, int versionMinor, LoadSchemaHandler loadSchemaHandler, string schemaHash = null)
            {
            ECSchemaDescriptor schemaDescriptor = new ECSchemaDescriptor(schemaName, versionMajor, versionMinor, loadSchemaHandler, schemaHash);
            lock (this)
                {
                // Same rule as the full name overload: an existing entry with this name is kept as
                // it is.
                if (SchemaDictionary.ContainsKey(schemaDescriptor.Name))
                    return;

                SchemaDictionary.Add(schemaDescriptor.Name, schemaDescriptor);
                }
            }

        /// <summary>
        /// Adds the provided schema to the schema manager; no load schema handler is needed in this case.
        /// On return, <paramref name="schema"/> refers to the cached instance.
        /// </summary>
        /// <param name="schema">the schema to add to the manager</param>
        public void AddSchema(ref IECSchema schema)
            {
            lock (this)
                {
                ECSchemaDescriptor schemaDescriptor;
                // Three cases: if the name is registered but not loaded, the cached copy fills the
                // descriptor; if it is already loaded, the caller gets the loaded copy; if it is
                // not registered, it is added. In each case the ref parameter ends up pointing at
                // the shared instance.
                if (SchemaDictionary.TryGetValue(schema.Name, out schemaDescriptor))
                    {
                    if (schemaDescriptor.Schema == null)
                        {
                        schema = SchemaCache.GetOrAdd(schema);
                        schemaDescriptor.Schema = schema;
                        }
                    else
                        {
                        // The schema passed in is thrown away here even if its version differs
                        // from the one already held.
                        schema = schemaDescriptor.Schema;
                        }

                    }
                else
                    {
                    schema = SchemaCache.GetOrAdd(schema);
                    SchemaDictionary.Add(schema.Name, new ECSchemaDescriptor(schema));
                    }
                }
            }

        /// <summary>
        /// Clear all the schemas from the schema manager
        /// </summary>
        public void Clear()
            {
            lock (this)
                {
                SchemaDictionary.Clear();
                }
            }

        /// <summary>
        /// Remove a schema with the designated name from the schema manager
        /// </summary>
        /// <param name="schemaName">schema name for the schema to be removed</param>
        /// <returns>boolean indicator as to whether the schema was removed</returns>
        public bool RemoveSchema(string schemaName)
            {
            lock (this)
                {
                return SchemaDictionary.Remove(schemaName);
                }
            }

        /// <summary>
        /// Get all the schemaFullNames added to the manager
        /// </summary>
        /// <returns>the full names of the schemas added to the manager</returns>
        public IEnumerable<string> GetSchemaFullNames()
            {
            lock (this)
                {
                // The names are copied into a list while the lock is held, so the caller
                // iterates a snapshot rather than the dictionary itself.
                return SchemaDictionary.Values.Select(schemaDescriptor => schemaDescriptor.SchemaFullName).ToList();
                }
            }

        /// <summary>
        /// Try and get the following schema by given schemaName, which may or may not include version number(s) depending on nullable parameters specified
        /// </summary>
        /// <param name="schemaName">the name of the schema to get</param>
        /// <param name="versionMajor">major version to specifically target</param>
        /// <param name="versionMinor">minor version to specifically target</param>
        /// <param name="schema">schema to be retrieved if method is successful</param>
        /// <returns>a boolean based on whether or not the schema was found</returns>
        public bool TryGetSchema(string schemaName, int? versionMajor, int? versionMinor, out IECSchema schema)
            {
            lock (this)
                {
                ECSchemaDescriptor schemaDescriptor = null;
                if (!SchemaDictionary.TryGetValue(schemaName, out schemaDescriptor))
                    {
                    schema = null;
                    return false;
                    }

                // Only a direct dictionary write could store a null descriptor; the add methods
                // never do.
                if (schemaDescriptor == null)
                    {
                    schema = null;
                    return false;
                    }

                // make sure we find the one that matches the specified versions
                if (versionMajor != null && schemaDescriptor.VersionMajor != versionMajor.Value)
                    {
                    schema = null;
                    return false;
                    }
                // make sure we find the one that matches the specified versions
                if (versionMinor != null && schemaDescriptor.VersionMinor != versionMinor.Value)
                    {
                    schema = null;
                    return false;
                    }

                // This runs inside the manager lock, so the load handler is called while all other
                // manager calls wait.
                LoadSchemaIfNecessary(schemaDescriptor);

                if (schemaDescriptor.Schema == null)
                    {
                    schema = null;
                    return false;
                    }

                schema = schemaDescriptor.Schema;
                return true;
                }
            }

        /// <summary>
        /// Try and get the following schema by given schemaFullName
        /// </summary>
        /// <param name="schemaFullName">the full name of the schema to get</param>
        /// <param name="schema">schema to be retrieved if method is successful</param>
        /// <returns>a boolean based on whether or not the schema was found</returns>
        public bool TryGetSchema(string schemaFullName, out IECSchema schema)
            {
            string schemaName = null;
            int versionMajor, versionMinor;
            if (!ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, schemaFullName))
                {
                schema = null;
                return false;
                }

            // Both versions are given, so only an exact version match succeeds.
            return TryGetSchema(schemaName, versionMajor, versionMinor, out schema);
            }

        /// <summary>
        /// Get the collection of schemas, loading them where necessary; schemas that fail to load are skipped
        /// </summary>
        /// <returns>the schemas held by the manager</returns>
        public IEnumerable<IECSchema> GetAllSchemas()
            {
            // Because this is an iterator, the lock is taken only when enumeration starts and is
            // held until it ends, and it is held across each yield. Changing the dictionary from
            // inside the loop on another thread will block; changing it on the same thread will
            // make the enumerator throw.
            lock (this)
                {
                foreach (ECSchemaDescriptor schemaDescriptor in SchemaDictionary.Values)
                    {
                    LoadSchemaIfNecessary(schemaDescriptor);
                    // The schema null check also skips the case where the cache returned a schema
                    // without setting the failure flag.
                    if (schemaDescriptor.FailedToLoad || schemaDescriptor.Schema == null)
                        continue;

                    yield return schemaDescriptor.Schema;
                    }
                }
            }


        private void LoadSchemaIfNecessary(ECSchemaDescriptor schemaDescriptor)
            {
            lock (schemaDescriptor)
                {
                // Failed loads are not retried; removing the schema and adding it again is the
                // only way to try again.
                if (schemaDescriptor.Schema != null || schemaDescriptor.FailedToLoad)
                    return;

                var hash = schemaDescriptor.Hash;
                IECSchema schema = null;
                // if hash is available in the schemaDescriptor, retrieve it from the schema cache instead of loading schema
                if (hash != null && SchemaCache.TryGetSchema(hash, out schema))
                    {
                    schemaDescriptor.Schema = schema;
                    return;
                    }

                // otherwise load schema
                schema = schemaDescriptor.LoadSchemaHandler(RepositoryConnection, schemaDescriptor.SchemaFullName);
                // A handler that returns a different version than requested counts as a failure,
                // and is not cached under the requested name.
                if (schema == null || !String.Equals(schema.FullName, schemaDescriptor.SchemaFullName, StringComparison.Ordinal))
                    {
                    schemaDescriptor.FailedToLoad = true;
                    return;
                    }

                // If an identical schema is already cached, that instance replaces the one just
                // loaded, so all managers share it.
                schema = SchemaCache.GetOrAdd(schema);
                schemaDescriptor.Schema = schema;
                }
            }
        /// <summary>
        /// Does the manager contain the specified schema?
        /// </summary>
        /// <param name="ecSchema">the schema</param>
        /// <returns>a boolean based on whether or not the schema was contained in the manager</returns>
        public bool ContainsSchema (IECSchema ecSchema)
            {
            ArgumentChecker.ThrowIfNull(ecSchema, "ecSchema");
            IECSchema returnedSchema;
            // The lookup is by name only, so this returns false when the held version differs,
            // even though a schema with that name is present.
            if (!TryGetSchema(ecSchema.Name, null, null, out returnedSchema))
                {
                return false;
                }

            return string.Equals(ecSchema.FullName, returnedSchema.FullName, StringComparison.Ordinal);
            }
        /// <summary>
        /// Find the class using the following parameters
        /// </summary>
        /// <param name="schemaName">Class' schema name</param>
        /// <param name="className">Class name</param>
        /// <returns>the following ECClass if found, otherwise null</returns>
        public virtual IECClass FindECClass(string schemaName, string className)
            {
            ArgumentChecker.ThrowIfNullOrWhiteSpace(className, "className");
            ArgumentChecker.ThrowIfNullOrWhiteSpace(schemaName, "schemaName");

            // try to load the correct version
            IECSchema schema;
            // Any registered version of the schema is used to look up the class.
            if (!TryGetSchema(schemaName, null, null, out schema))
                {
                // not found
                return null;
                }

            return schema.GetClass(className);
            }


        #endregion // "public methods"
        }
    }
