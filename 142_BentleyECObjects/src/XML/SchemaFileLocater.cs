using System;
using System.Collections.Generic;
using System.IO;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Schema.Localization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// The SchemaFileLocater class provides the ability to locate ECSchemas in the file system.
    /// </summary>
    public class SchemaFileLocater : IECSchemaLocater, IECSchemaFactory
        {
        /// <summary>
        /// The name of the environment variable holding the semi colon separated list of schema search directories.
        /// </summary>
        public const string ECSCHEMA_PATH = "ECSCHEMA_PATH";

        #region Private member variables

        /// <summary>
        /// One cache per thread, so nested loads on different threads never see each other's partly
        /// built schemas; it exists only while a top-level load that created it is in progress.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, IECSchema> m_underConstructionCache;

        /// <summary>
        /// The static locationfilename is used for the Schema Locater to keep track of the key for the underconstruction
        /// cache.  This must be static to work in conjunction with the ECSchemaXmlStreamReader as we use the schemas 
        /// factory to initialize the USC, but the file name is known only to the SchemaFileLocator.
        /// </summary>
        [ThreadStatic]
        private static string m_currentFileName;

        /// <summary>
        /// Never null after construction, but the SchemaFactory setter accepts null, and
        /// CreateSchema then fails on the first schema read.
        /// </summary>
        private IECSchemaFactory m_schemaFactory;
        /// <summary>
        /// Set by the reader callback and never reset here, so once true it stays true for every
        /// later read on this locater until a caller clears it.
        /// </summary>
        private bool m_legacyCardinalityDectected;

        // When we try to find the schema from the cache we now know what the matchtype is, so what we are really wanting to 
        // do is cache the schema with the name that we find in its data. To do this we will use this flag as we are not 
        // always sure if we want to cache or not.
        private bool m_cacheNextSchemaIfNull = true;

        /// <summary>
        /// All three caches are keyed by file name templates from GetFileNameTemplate, not by full
        /// paths. Non-exact loads are also stored here under the exact name of the schema actually
        /// found.
        /// </summary>
        private Dictionary<string, IECSchema> m_exactMatchCache = new Dictionary<string, IECSchema>();
        private Dictionary<string, IECSchema> m_latestCompatibleCache = new Dictionary<string, IECSchema>();
        private Dictionary<string, IECSchema> m_latestCache = new Dictionary<string, IECSchema>();
        /// <summary>
        /// Read through the virtual CacheSupplementalSchemas property, so a derived class can
        /// override the policy without touching this field.
        /// </summary>
        private bool m_cacheSupplementalSchemas = true;
        private bool m_buildSupplementedSchemas = true;
        
        #endregion
        #region Constructor(s)

        ///<summary>
        /// SchemaFileLocater that will create and supplement any schemas that it deserializes using the default ECSchemaFactory methods.
        ///</summary>
        public SchemaFileLocater()
            {
            // Without a factory, CreateSchema cannot build schemas during deserialization.
            m_schemaFactory = new ECSchemaDefaultFactory();
            }

        /// <summary>
        /// SchemaFileLocater that can be constructed to either supplement or not supplement schemas the SchemaLocater deserializes.
        /// </summary>
        /// <param name="buildSupplementedSchemas">Whether to supplement deserialized schemas.</param>
        public SchemaFileLocater(bool buildSupplementedSchemas)
            {
            m_schemaFactory = new ECSchemaDefaultFactory();
            m_buildSupplementedSchemas = buildSupplementedSchemas;
            }

        #endregion

        /// <summary>
        /// Gets or sets the Schema factory utilized by the schema locator.
        /// The schema factory should be an IECSchemaFactory object that can create ECSchema (use for instancing ECSchemas), 
        /// ECClasses, ECProperties, and ECRelationshipClasses. If the SchemaFactory is not set the SchemaLocator will default 
        /// to using a schema factory that instances classes of the same type as the original schema wherever possible.
        /// </summary>
        public IECSchemaFactory SchemaFactory 
            {
            get { return m_schemaFactory; }
            set { m_schemaFactory = value; }
            }

        #region UnderConstructionCache Methods

        /// <summary>
        /// Creates the UnderConstructionCache if it is not already set.
        /// </summary>
        /// <returns>True if the UnderConstructionCache did not already exist, false otherwise.</returns>
        protected static bool ObtainUnderConstructionCache()
            {
            // Returning whether the cache was created lets only the outermost load clear it.
            // Nested loads triggered by references reuse the existing cache and must leave it
            // alone.
            if (m_underConstructionCache == null)
                {
                m_underConstructionCache = new Dictionary<string, IECSchema>();
                return true;
                }

            return false;
            }

        /// <summary>
        /// Clears and destroys the UnderConstructionCache and the UnderConstructionCacheKey.
        /// </summary>
        protected static void ClearUnderConstructionCache()
            {
            if (m_underConstructionCache != null)
                {
                // Clearing before dropping the reference also empties the dictionary for any
                // caller still holding it.
                m_underConstructionCache.Clear();
                m_underConstructionCache = null;
                }
            // Resets the key even when there was no cache, so a stale file name cannot route a
            // later CreateSchema to the wrong entry.
            m_currentFileName = null;
            }

        /// <summary>
        /// Tries to retrieve a schema from the UnderConstructionCache using the schemaKey.
        /// </summary>
        /// <param name="schemaKey">The schemaKey to look for in the cache. This is the file name of the file where the schema we are looking for is located.</param>
        /// <param name="schema">The schema we found if the call returns true, empty otherwise.</param>
        /// <returns>True if the UnderConstructionCache is not null and the schemaKey is found, false otherwise.</returns>
        protected static bool TryGetSchemaFromUnderConstructionCache(string schemaKey, out IECSchema schema)
            {
            if (m_underConstructionCache == null)
                {
                schema = null;
                return false;
                }

            return m_underConstructionCache.TryGetValue(schemaKey, out schema);
            }

        /// <summary>
        /// Adds a schema to the UnderConstructionCache using the specified schemaKey.
        /// </summary>
        /// <returns>True if the UnderConstructionCache needed to be created, false otherwise.</returns>
        protected static bool AddToUnderConstructionCache(string schemaKey, IECSchema schema)
            {
            // IT IS THE RESPONSIBILITY of the calling function to supply provide a protection on checking 
            // for existing schemas - don't try a get here.
            bool createdCache = ObtainUnderConstructionCache();
            // The indexer overwrites an existing entry rather than throwing, so callers must check
            // for an existing schema first.
            m_underConstructionCache[schemaKey] = schema;
            return createdCache;
            }
        
        /// <summary>
        /// Sets which schema in the cache is the schema currently being constructed
        /// This is necessary for the ECSchemaXmlStreamReader to know when it is calling
        /// back to the SchemaFactory.
        /// </summary>
        protected static void SetUnderConstructionCacheKeyForCurrentSchema(string schemaKey)
            {
            // CreateSchema reads this key when the stream reader calls back into the factory. It
            // must be set before Deserialize and cleared afterwards.
            m_currentFileName = schemaKey;
            }
    
        /// <summary>
        /// Clears the UnderConstructionCacheKey, does not affect the UnderConstructionCache itself.
        /// </summary>
        protected static void ClearUnderConstructionCacheKey()
            {
            m_currentFileName = null;
            }

        #endregion
        #region Locate Methods

        /// <summary>
        /// Call this to instruct the SchemaLocater not to cache the next schmea if it is null.  We are doing this as the SchemaLocater only knows
        /// the filename (and should only know the filename) and what we are requesting that has no reason to not be found be resolved to the
        /// correct match type and cached - so we are pre-empting the schema locater from caching the name of a schema that doesn't exist and
        /// does not have a reason to be requested.
        /// </summary>
        protected void DoNotCacheNextSchemaIfNull()
            {
            m_cacheNextSchemaIfNull = false;
            }

        /// <summary>
        /// This is the main call you use to Locate an ECSchema.
        /// </summary>
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // Each match type has its own cache, so a Latest lookup never returns an entry stored
            // for an Exact request with the same name.
            IDictionary<string, IECSchema> cache = GetCacheFromMatchType(matchType);
            IECSchema outSchema = null;
            string fileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, matchType);
            string exactFileNameTemplate = fileNameTemplate;
            bool createdConstructionCache = false;

            // A cached null is also returned here, so a schema once recorded as not found is not
            // searched for again on disk.
            if (cache.TryGetValue(fileNameTemplate, out outSchema))
                return outSchema;

            // Replace the schem name in the cache with the actual schema name
            if (matchType != SchemaMatchType.Exact)
                exactFileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);

            // Under a non-exact match this may return several versions; ReadSchemaFromFileNames
            // sorts them so the newest is read.
            string[] files = GetFiles(fileNameTemplate, parentSchema, context);

            if (files != null && files.Length > 0)
                {
                try
                    {
                    bool loadedFromUnderConstructionCache = false, loadedFromExactMatchCache = false;
                    // The outer flags say where the schema came from, and the steps below depend
                    // on them.
                    ReadSchemaFromFileNames(matchType, ref outSchema, context, fileNameTemplate, ref createdConstructionCache, 
                        ref loadedFromUnderConstructionCache, ref loadedFromExactMatchCache, files);

                    // The schema that was loaded by read schema from file names was already cached in the respective places.
                    if (loadedFromUnderConstructionCache)
                        {
                        // The schema is still being built by an outer load, which will supplement
                        // and cache it, so doing either here would act on a partial schema.
                        m_cacheNextSchemaIfNull = true;
                        return outSchema;
                        }

                    // A schema found in the exact-match cache was already supplemented and cached,
                    // so it is not supplemented twice.
                    if (m_buildSupplementedSchemas && !loadedFromExactMatchCache)
                        {
                        bool loadedAnySupplementalSchemas;
                        List<IECSchema> supplementalSchemas = new List<IECSchema>();
                        loadedAnySupplementalSchemas = TryLoadingSupplementalSchemas(schemaName, versionMajor, versionMinor, matchType, createdConstructionCache, parentSchema, context, out supplementalSchemas);

                        if (loadedAnySupplementalSchemas)
                            {
                            SupplementedSchemaBuilder supplementedSchemaBuilder = new SupplementedSchemaBuilder();
                            // outSchema now contains the supplemented schema. (the bool return value indicates whether we supplemented with anything and we don't really care.).
                            supplementedSchemaBuilder.UpdateSchema(ref outSchema, supplementalSchemas, context);
                            }
                        }

                    // We need to get a new exactFileNameTemplate if the file on disk differed from the filename used to find the file.
                    if (matchType != SchemaMatchType.Exact)
                        exactFileNameTemplate = GetFileNameTemplate(outSchema.Name, outSchema.VersionMajor, outSchema.VersionMinor, SchemaMatchType.Exact);

                    // The request key, such as "Name.01.*.ecschema.xml", stores the schema in the
                    // match-type cache. The exact key built from the loaded schema's own name and
                    // version is also stored, so exact lookups later reuse it.
                    CacheSchema(ref outSchema, matchType, cache, fileNameTemplate, exactFileNameTemplate);

                    // Only the call that created the construction cache clears it, so nested
                    // references read through this locater keep the outer cache alive.
                    if (createdConstructionCache)
                        ClearUnderConstructionCache();        
                    }
                catch (Exception)
                    {
                    // On any failure the whole construction cache is dropped, even in a nested
                    // call, so no half-built schema stays reachable on this thread.
                    ClearUnderConstructionCache();
                    throw;
                    }
                }
            else if (outSchema == null && fileNameTemplate != null)
                {
                // No files found if we get in here, pass in the fileNameTemplate for the schema not found exception.
                CacheSchema(ref outSchema, matchType, cache, fileNameTemplate, exactFileNameTemplate);
                }

            // The do-not-cache request applies to one call only and is reset even when no file was
            // found.
            m_cacheNextSchemaIfNull = true;
            return outSchema;
            }

        /// <summary>
        /// This method loads the schema out of the filename(s) provided.
        /// </summary>
        private IECSchema ReadSchemaFromFileNames(SchemaMatchType matchType, ref IECSchema outSchema, object context, string fileNameTemplate, 
            ref bool createdConstructionCache, ref bool loadedFromUnderConstructionCache, ref bool loadedFromExactMatchCache, params string[] fileNames)
            {
            // The created flag is ORed in nowhere; a second call through the same ref parameter
            // overwrites it, as TryLoadingSupplementalSchemas does.
            createdConstructionCache = ObtainUnderConstructionCache();
            // Sorting is in place on the caller's array; for Latest and LatestCompatible the
            // highest version ends up first.
            SortFiles(fileNames, matchType);
            loadedFromUnderConstructionCache = false;
            loadedFromExactMatchCache = false;
            foreach (string fileName in fileNames)
                {
                // A hit means this file is already being read higher up the call stack, a circular
                // reference, so the partially built schema is returned instead of reading the file
                // again.
                if (TryGetSchemaFromUnderConstructionCache(fileName, out outSchema))
                    {
                    loadedFromUnderConstructionCache = true;
                    return outSchema;
                    }

                // If we are not doing exact matches, try and populate our internal exact match cache with schemas we might have already deserialized.
                if (matchType != SchemaMatchType.Exact && TryGetFromExactMatchCacheByFilename(fileName, out outSchema))
                    {
                    loadedFromExactMatchCache = true;
                    break;
                    }

                try
                    {
                    // The stream is handed to the reader and not disposed here, so its disposal
                    // depends on the reader.
                    FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using (ECSchemaXmlStreamReader xmlReader = new ECSchemaXmlStreamReader(stream, this))
                            {
                            ECObjects.Logger.debug("SchemaFileLocater will attempt to read an ECSchema matching \"" + fileNameTemplate + "\" from \"" + fileName + "\".");

                            // Must be set before Deserialize, because CreateSchema looks up this
                            // key when the reader asks the factory for the schema object.
                            SetUnderConstructionCacheKeyForCurrentSchema(fileName);
                                xmlReader.SchemaContext = context;
                                xmlReader.DelegateCardinalityFormatDetected = OnLegacyCardinalityFound;

                                outSchema = xmlReader.Deserialize();

                                // Records the source path on the schema; the resource manager
                                // below uses the same directory for localized resources.
                                SchemaFileLocationAccessor.SetIn(outSchema, fileName);

                            ECSchema convertedSchema = outSchema as ECSchema;
                            if (null != convertedSchema)
                                convertedSchema.ResourceManager = new ECSchemaResourceManager(Path.GetDirectoryName(fileName), outSchema.FullName);

                            // Cleared on success only; on an exception the key is left set until
                            // the outer catch clears the whole cache.
                            ClearUnderConstructionCacheKey();
                            }
                    }
                catch (Exception e)
                    {
                    // HandlingPolicy runs before logging, and the exception is always rethrown
                    // afterwards.
                    HandlingPolicy.Apply(e);
                    ECObjects.Logger.error("SchemaFileLocater encountered a problem while attempting to read an ECSchema matching \"" + fileNameTemplate + "\" from \"" + fileName + "\".");

                    throw;
                    }
                // Only the first file in sorted order is read; the others act as fallback only
                // through the cache checks above.
                break;
                }

            return outSchema;
            }

        /// <summary>
        /// This method first found the supplemental files.  It then loads these and attempts to supplement the schema that was found with the primary name.
        /// </summary>
        protected virtual bool TryLoadingSupplementalSchemas(string primarySchemaName, int primaryVersionMajor, int primaryVersionMinor, 
            SchemaMatchType matchType, bool createdConstructionCache, IECSchema parentSchema, object context, out List<IECSchema> supplementalSchemas)
            {
            // Attempt to locate and deserialize any supplemental schema files we might have for the found outSchema.
            string supplementalFileNameTemplate = GetSupplementalFileNameTemplate(primarySchemaName);
            // Uses GetFiles, not the GetSupplementalFiles override, so overriding only
            // GetSupplementalFiles does not change where supplementals are found.
            string[] supplementalFiles = GetFiles(supplementalFileNameTemplate, parentSchema, context);
            supplementalSchemas = new List<IECSchema>();

            if (supplementalFiles != null && supplementalFiles.Length > 0)
                {
                IDictionary<string, IECSchema> exactMatchCache = GetCacheFromMatchType(SchemaMatchType.Exact);
                List<IECSchema> loadedSchemas = new List<IECSchema>();

                foreach (string supFileName in supplementalFiles)
                    {
                    bool bLoadedFromUnderConstructionCache = false;
                    bool bLoadedFromExactMatchCache = false;
                    IECSchema loadedSchema = null;
                    string supplementalFileName = Path.GetFileName(supFileName);

                    // Keyed by the bare file name, which for exact files matches the key
                    // GetFileNameTemplate builds, e.g. "Name_Supplemental_X.01.00.ecschema.xml".
                    if (!exactMatchCache.TryGetValue(supplementalFileName, out loadedSchema))
                        {
                        // Each supplemental file is read with the primary match type and a
                        // single-element file list, so no sort across versions happens here.
                        ReadSchemaFromFileNames(matchType, ref loadedSchema, context, supplementalFileName, 
                            ref createdConstructionCache, ref bLoadedFromUnderConstructionCache, ref bLoadedFromExactMatchCache, supFileName);
                        }

                    if (loadedSchema != null)
                        loadedSchemas.Add(loadedSchema);
                    }

                // Filters the loaded schemas to those that apply to the given primary name and
                // version; the cast assumes a List is returned.
                supplementalSchemas = (List<IECSchema>)SupplementedSchemaBuilder.BuildListOfSupplementalSchemas(primarySchemaName, primaryVersionMajor, primaryVersionMinor, loadedSchemas, null);

                if (supplementalSchemas != null)
                    {
                    for (int i = 0; i < supplementalSchemas.Count; i++)
                        {
                        IECSchema supplementalSchema = supplementalSchemas[i];
                        ECObjects.Logger.debug("Adding '{0}' to the list of supplemental schemas for the schema '{1}.{2:00}.{3:00}'", supplementalSchema.FullName, primarySchemaName, primaryVersionMajor, primaryVersionMinor);

                        string exactFileNameTemplate = GetFileNameTemplate(supplementalSchema.Name, supplementalSchema.VersionMajor, supplementalSchema.VersionMinor, SchemaMatchType.Exact);
                        // Supplementals are always cached under their exact name. ShouldCache may
                        // still refuse this because of CacheSupplementalSchemas.
                        CacheSchema(ref supplementalSchema, SchemaMatchType.Exact, exactMatchCache, exactFileNameTemplate, exactFileNameTemplate);
                        }
                    }
                }

            // A null result from the builder would throw here.
            if (supplementalSchemas.Count > 0)
                return true;

            return false;
            }

        /// <summary>
        /// This method goes a list of fileNames and sorts them putting the latest version of the schema as the first schema in the list.
        /// </summary>
        private void SortFiles(string[] fileNames, SchemaMatchType matchType)
            {
            // don't sort files for exact match, there is only 1
            if (matchType != SchemaMatchType.Exact)
                Array.Sort(fileNames, new SchemaVersionComparer()); // latest will be first
            }
        
        #endregion

        #region Cache methods

        /// <summary>
        /// This method examines the flag m_cacheNextSchemaIfNull and sets it back to true after caching the value.
        /// We do this because the schemalocater is only concerned with the filename, and the subclasses are what call
        /// the schemalocater in combinatino with their match types - if there is no need to cache because we trust the
        /// subclass knows what it is requesting then we do not want to cache.  By default we cache everything by leveraging
        /// the flag m_cacheNextSchemaIfNull.
        /// </summary>
        private bool ShouldCache(IECSchema schema)
            {
            // The flag is read and reset to true in one step, so a DoNotCacheNextSchemaIfNull call
            // affects only the next cache attempt.
            bool shouldCache = m_cacheNextSchemaIfNull;
            m_cacheNextSchemaIfNull = true;

            // The flag only governs null results; a found non-supplemental schema is always
            // cached.
            if (schema == null)
                return shouldCache;

            // Cache all schemas until told not to.
            if (schema.GetCustomAttributes(SupplementalSchemaMetaData.CustomAttributeAccessor) == null)
                return true;

            return CacheSupplementalSchemas;
            }

        /// <summary>
        /// This method gets the actual cache object from the schemalocater member variables.
        /// </summary>
        protected Dictionary<string, IECSchema> GetCacheFromMatchType(SchemaMatchType matchType)
            {
            if (matchType == SchemaMatchType.Exact)
                return m_exactMatchCache;
            else if (SchemaMatchType.LatestCompatible == matchType)
                return m_latestCompatibleCache;

            // Any match type other than Exact or LatestCompatible shares the Latest cache.
            return m_latestCache;
            }

        /// <summary>
        /// This method is used to determine whether a schema exists in the cache pre-deserialization.  As we use the file name
        /// to save the schema we can deduce what the name of the file would be if it existed from the schemaName/version provided.
        /// This method will return more than expected as we maintain latest versions in the cache under their actual fileName.
        /// </summary>
        private bool TryGetFromExactMatchCacheByFilename(string filename, out IECSchema outSchema)
            {
            outSchema = null;
            if (m_exactMatchCache == null)
                return false;

            string exactMatch = Path.GetFileName(filename);
            // The file name must contain ".ecschema.xml"; otherwise IndexOf returns -1 and
            // Substring throws.
            int versionIndex = exactMatch.IndexOf(".ecschema.xml", 0, StringComparison.InvariantCultureIgnoreCase);
            string schemaFilename = exactMatch.Substring(0, versionIndex);

            string schemaName;
            int versionMajor, versionMinor;
            // "Name.01.02" gives name "Name", major 1, minor 2, which rebuilds the key
            // "Name.01.02.ecschema.xml".
            ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, schemaFilename);
            string fileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);

            return m_exactMatchCache.TryGetValue(fileNameTemplate, out outSchema);
            }
        
        /// <summary>
        /// This method is used by derived schemALocater instances that wish to fine tune the caching method they use 
        /// when deserializing.
        /// </summary>
        /// <param name="outSchema">The schema that was loaded.</param>
        /// <param name="matchType">The match type used to load the schema.</param>
        /// <param name="cache">The cache where the schema will be put away.</param>
        /// <param name="fileNameTemplate">The name of the file.</param>
        protected virtual void CacheSchema(ref IECSchema outSchema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, string fileNameTemplate)
            {
            // Unlike the five-argument overload, a null schema is never cached here, so not-found
            // results are not remembered through this path.
            if (outSchema != null && ShouldCache(outSchema))
                {
                if (matchType != SchemaMatchType.Exact)
                    {
                    // We want a version of the cache without wildcards as well that uses the schema ids.
                    string actualFileName = GetFileNameTemplate(outSchema.Name, outSchema.VersionMajor, outSchema.VersionMinor, SchemaMatchType.Exact);
                    AddToExactMatchCache(ref outSchema, actualFileName);
                    }

                AddSchemaToCache(ref outSchema, cache, fileNameTemplate);
                }
            }

        /// <summary>
        /// This method is used to fine tune the schema caching fn for SchemaFileLocater that provide supplemental schemas. 
        /// This method enables us to have a different structure for storing the schema in the exact match cache, so that if
        /// we find out that the outSchema is a supplemental schema, we don't put it in the cache under its FullName. 
        /// </summary>
        /// <param name="outSchema">The schema that was loaded.</param>
        /// <param name="matchType">The match type used to load the schema.</param>
        /// <param name="cache">The cache where the schema will be put away.</param>
        /// <param name="fileNameTemplate">The name of the file.</param>
        /// <param name="exactFileNameTemplate">The exact file name to be used in the cache.</param>
        protected virtual void CacheSchema(ref IECSchema outSchema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, string fileNameTemplate, string exactFileNameTemplate)
            {
            // A null schema can be cached here, so failed lookups are remembered and not searched
            // again on disk.
            if (ShouldCache(outSchema))
                {
                if (matchType != SchemaMatchType.Exact)
                    {
                    // We want a version of the cache without wildcards as well that uses the schema ids.
                    AddToExactMatchCache(ref outSchema, exactFileNameTemplate);
                    }

                AddSchemaToCache(ref outSchema, cache, fileNameTemplate);
                }
            }
        
        /// <summary>
        /// This is a wrapper method for adding the schema to a cache.  It locks the cache while adding the schema, and if
        /// a schema is already cached under the same key the cached schema is returned through the schema argument.
        /// </summary>
        private void AddSchemaToCache(ref IECSchema schema, IDictionary<string, IECSchema> cache, string fileNameTemplate)
            {
            IECSchema cachedSchema = null;
            // Double-checked under the lock; a cached null counts as empty and is replaced by a
            // real schema.
            if (!cache.TryGetValue(fileNameTemplate, out cachedSchema) || (cachedSchema == null && schema != null))
                {
                // The schema type object has dynamically changing data within it, so the cache is locked while it is updated
                // to prevent race conditions.
                lock (cache)
                    {
                    if (!cache.TryGetValue(fileNameTemplate, out cachedSchema) || cachedSchema == null)
                        {
                        cache[fileNameTemplate] = schema;
                        }
                    else
                        {
                        // Another thread cached first, so the caller gets that instance, keeping
                        // one schema object per key.
                        schema = cachedSchema;
                        }
                    }
                }
            else
                {
                if (schema != null && cachedSchema != null)
                    {
                    // A supplemented schema replaces an unsupplemented one so callers get the
                    // merged definitions. This write happens under the same lock as the others.
                    lock (cache)
                        {
                        cache.TryGetValue(fileNameTemplate, out cachedSchema);
                        if (schema.IsSupplemented && !cachedSchema.IsSupplemented)
                            {
                            cache[fileNameTemplate] = schema;
                            return;
                            }
                        }
                    // The cached instance wins even if the caller passed a different one, keeping
                    // references consistent.
                    schema = cachedSchema;
                    }
                }
            }
        
        /// <summary>
        /// This helper method provides some repetition-free code when trying to add a schema to our exact match cache.
        /// </summary>
        private void AddToExactMatchCache(ref IECSchema schemaToCache, string exactFileNameTemplate)
            {
            IDictionary<string, IECSchema> exactMatchCache = GetCacheFromMatchType(SchemaMatchType.Exact);
            AddSchemaToCache(ref schemaToCache, exactMatchCache, exactFileNameTemplate);
            }
        #endregion

        #region Accessors

        /// <summary>
        /// Gets the exact match cache.
        /// </summary>
        protected Dictionary<string, IECSchema> ExactMatchCache
            {
            get { return m_exactMatchCache; }
            }

        /// <summary>
        /// Gets the latest compatible cache
        /// </summary>
        protected Dictionary<string, IECSchema> LatestCompatibleMatchCache
            {
            get { return m_latestCompatibleCache; }
            }

        /// <summary>
        /// Gets the latest cache
        /// </summary>
        protected Dictionary<string, IECSchema> LatestMatchCache
            {
            get { return m_latestCache; }
            }

        #endregion

        #region virtual methods
        
        #region Generic Virtual Methods

        /// <summary>
        /// This is a default method for allocating the priority of a SchemaLocater, if an external outside SchemaLocater is added, it's priority should
        /// be set as 0.  this allows the internal SchemaFileLocater to override it's responses if it has a schema that matches a search parameter.
        /// The 0 priority serves as an indicator to the locater that it is the source of the schema if it has a match.
        /// </summary>
        public virtual int GetPriority(object context)
            {
            // 0 is the default priority; overrides can rank this locater differently from others.
            return 0;
            }

        #endregion

        #region Filename/Directory Management Methods

        /// <summary>
        /// Gets the filename wildcart (template) to use when attempting to find a schema.
        /// </summary>
        /// <param name="schemaName">The name of the schema to search for.</param>
        /// <param name="versionMajor">The major version of the schema to search for.</param>
        /// <param name="versionMinor">The minor version of the schema to search for.</param>
        /// <param name="matchType">The Match Type for the match pattern (reflected in the resulting filename wildcard search term.</param>
        protected string GetFileNameTemplate(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            // Exact - SchemaName.01.02.ecschema.xml
            // LatestCompatible - SchemaName.01.*.ecschema.xml
            // Latest - SchemaName.*.*.ecschema.xml

            string fileNameTemplate = null;
            if (matchType == SchemaMatchType.Exact)
                {
                // Exact names use FormatFullSchemaName, e.g. Name, 1, 2 gives
                // "Name.01.02.ecschema.xml".
                fileNameTemplate = string.Format("{0}.ecschema.xml", ECObjects.FormatFullSchemaName(schemaName, versionMajor, versionMinor));
                }
            else if (SchemaMatchType.LatestCompatible == matchType)
                {
                // The major version is padded to two digits, e.g. 1 gives
                // "Name.01.*.ecschema.xml", matching exact-name formatting.
                fileNameTemplate = string.Format("{0}.{1:00}.*.ecschema.xml", schemaName, versionMajor);
                }
            else if (SchemaMatchType.Latest == matchType)
                {
                fileNameTemplate = string.Format("{0}.*.*.ecschema.xml", schemaName);
                }

            // Null for an unknown match type. LocateSchema then skips the not-found caching, since
            // that requires a non-null template.
            return fileNameTemplate;
            }

        /// <summary>
        /// Gets the supplemental filename wildcart (template) to use when attempting to find a supplemental schema.
        /// </summary>
        /// <param name="primarySchemaName">The name of the schema primary schema to base the supplemental schema search.</param>
        protected string GetSupplementalFileNameTemplate(string primarySchemaName)
            {
            // Supplemental - SchemaName_Supplemental_*.*.*.ecschema.xml

            string supplementalFileNameTemplate = string.Format("{0}_Supplemental_*.*.*.ecschema.xml", primarySchemaName);

            return supplementalFileNameTemplate;
            }

        /// <summary>
        /// Gets all the filenames matching the filename wildcard search term (template) provided.
        /// The default implementation searches the directories returned by the GetDirectories() call in order.
        /// Derived locaters can override this to locate schemas elsewhere, for example next to the schema that
        /// contains the reference to the requested ECSchema.
        /// </summary>
        /// <param name="fileNameTemplate">The filename template that was built with the GetFileNameTemplate() method.</param>
        /// <param name="parentSchema">The schema that contains the reference to the desired requested schema.</param>
        /// <param name="context">A user context to be created and passed through for a user to get schemas out of a different order. (this is special to the ECExpression engine).</param>
        protected virtual string[] GetFiles(string fileNameTemplate, IECSchema parentSchema, object context)
            {
            string[] paths = GetDirectories(context);

            if (paths == null)
                return null;

            List<string> foundFiles = new List<string>();
            // Just search in any paths we might have.
            foreach (string path in paths)
                {
                // Missing or empty entries from the path list are skipped rather than throwing.
                if (!Directory.Exists(path))
                    continue;

                // Directories are searched in order and results are appended, so the process
                // directory's matches come first before sorting.
                string[] files = Directory.GetFiles(path, fileNameTemplate);

                if (files != null && files.Length > 0)
                    foundFiles.AddRange(files);
                }

            return foundFiles.ToArray();
            }

        /// <summary>
        /// Gets all the supplemental schemas from the directories as determined by the GetDirectories() method.
        /// </summary>
        /// <param name="supplementalFileNameTemplate">The supplemental filename template created using the GetSupplementalFileNameTemplate() method.</param>
        /// <param name="parentSchema">The schema that contains the reference to the requested schema that is being supplemented.</param>
        /// <param name="context">A user context to be created and passed through for a user to get schemas out of a different order. (this is special to the ECExpression engine).</param>
        protected virtual string[] GetSupplementalFiles(string supplementalFileNameTemplate, IECSchema parentSchema, object context)
            {
            string[] paths = GetDirectories(context);

            if (paths == null)
                return null;

            List<string> foundFiles = new List<string>();
            // Just search in any paths we might have.
            foreach (string path in paths)
                {
                if (!Directory.Exists(path))
                    continue;

                string[] files = Directory.GetFiles(path, supplementalFileNameTemplate);

                if (files != null && files.Length > 0)
                    foundFiles.AddRange(files);
                }

            return foundFiles.ToArray();

            }

        /// <summary>
        /// This method provides flexility to the set of directories that users will go through in a predetermined search order.
        /// The default implementation always searches the process directory first, followed by the directories
        /// that the GetDirectoryList() method provides.
        /// </summary>
        /// <param name="context">A user context to be created and passed through for a user to get schemas out of a different order. (this is special to the ECExpression engine).</param>
        protected virtual string[] GetDirectories(object context)
            {
            // paths are semi colon seperated
            string paths = GetDirectoryList(context);
            // The process directory is always searched first and is never left out even when the
            // path list is unset.
            string processDirectory = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            if (paths != null)
                {
                // Empty segments from trailing or doubled semicolons stay in the list; the
                // Directory.Exists check skips them.
                List<string> dirs = new List<string>(paths.Split(';'));
                dirs.Insert(0, processDirectory);// always include the process directory
                return dirs.ToArray();
                }
            else
                {
                return new string[] { processDirectory };
                }
            }

        /// <summary>
        /// This method gets a list of directories from a semi-colon delimited string provided by 
        /// the context or elsewhere.
        /// </summary>
        /// <param name="context">The user context that was passed in for the determination of the directory list.</param>
        protected virtual string GetDirectoryList(object context)
            {
            // Null when the variable is unset, which limits the search to the process directory.
            return Environment.GetEnvironmentVariable(ECSCHEMA_PATH);
            }
        #endregion

        #region legacy methods

        /// <summary>
        /// Whether or not to cache supplemental schemas.
        /// </summary>
        protected virtual bool CacheSupplementalSchemas
            {
            get
                {
                return m_cacheSupplementalSchemas;
                }
            set
                {
                m_cacheSupplementalSchemas = value;
                }
            }

        #region Schema Factory Methods

        /// <summary>
        /// Whether legacy cardinality was detected.
        /// </summary>
        public bool LegacyCardinalityDetected
            {
            get { return m_legacyCardinalityDectected; }
            set { m_legacyCardinalityDectected = value; }
            }

        private void OnLegacyCardinalityFound()
            {
            LegacyCardinalityDetected = true;
            }

        #endregion

        #endregion

        #endregion

        #region Defaulted ECSchemaFactory methods.
        //1.2 Methods that have been divested into the SchemaContext - now default pass-throughs to Default Factory
        /// <summary>
        /// Creates a schema using the schema factory and registers it in the UnderConstructionCache for the current file.
        /// </summary>
        public IECSchema CreateSchema(string schemaName, int versionMajor, int versionMinor, string nameSpacePrefix)
            {
            // The factory always creates a new schema, but within a load the first schema
            // registered for the current file wins, so repeated callbacks for the same file return
            // the same object.
            IECSchema schema = m_schemaFactory.CreateSchema(schemaName, versionMajor, versionMinor, nameSpacePrefix);       
            IECSchema firstCompleteSchema = null;

            // Outside a LocateSchema load there is no construction cache and the fresh schema is
            // returned unregistered.
            if (m_underConstructionCache != null)
                {
                // m_currentFileName must be set here; a null key would make TryGetValue throw.
                if (!m_underConstructionCache.TryGetValue(m_currentFileName, out firstCompleteSchema))
                    {
                    m_underConstructionCache[m_currentFileName] = schema;
                    }
                else
                    {
                    schema = firstCompleteSchema;
                    }
                }

            return schema;
            }

        /// <summary>
        /// Creates a class using the schema factory.
        /// </summary>
        public IECClass CreateClass(IECSchema schema, string className, IECClass baseClass, bool isStruct)
            {
            return m_schemaFactory.CreateClass(schema, className, baseClass, isStruct);
            }

        /// <summary>
        /// Creates a relationship class using the schema factory.
        /// </summary>
        public IECRelationshipClass CreateRelationshipClass(IECSchema schema, string className, IECClass baseClass)
            {
            return m_schemaFactory.CreateRelationshipClass(schema, className, baseClass);
            }

        /// <summary>
        /// Creates a property using the schema factory.
        /// </summary>
        public IECProperty CreateProperty(IECClass ecClass, string propertyName, IECType propertyType)
            {
            return m_schemaFactory.CreateProperty(ecClass, propertyName, propertyType);
            }

        #endregion
        }

    internal class SchemaVersionComparer : IComparer<string>
        {
        #region IComparer<string> Members

        public int Compare(string fileName1, string fileName2)
            {
            // Nulls sort after every file name, and two nulls compare equal.
            if (fileName1 == null)
                {
                if (fileName2 == null)
                    return 0;
                return 1;
                }

            if (fileName2 == null)
                return -1;

            int versionMajor1, versionMajor2, versionMinor1, versionMinor2;

            VersionFromFilename(out versionMajor1, out versionMinor1, fileName1);
            VersionFromFilename(out versionMajor2, out versionMinor2, fileName2);

            // The comparison is reversed so higher versions sort first, e.g. Name.02.00 before
            // Name.01.05.
            if (versionMajor1 != versionMajor2)
                {
                if (versionMajor2 < versionMajor1)
                    return -1;
                else
                    return 1;
                }

            if (versionMinor1 != versionMinor2)
                {
                if (versionMinor2 < versionMinor1)
                    return -1;
                else
                    return 1;
                }

            return 0;
            }

        #endregion

        #region Private methods

        /// <summary>
        /// Expects names ending "Major.Minor.ecschema.xml"; anything else leaves version 0.0, which
        /// sorts last.
        /// </summary>
        private void VersionFromFilename(out int versionMajor, out int versionMinor, string fileName)
            {
            versionMajor = 0;
            versionMinor = 0;

            const string PATTERN = @"\.";
            string[] parts = System.Text.RegularExpressions.Regex.Split(fileName, PATTERN);
            int index = parts.Length - 1;

            // The suffix check is case-sensitive, so "X.ECSCHEMA.XML" keeps version 0.0 even
            // though the file search matched it.
            if (!parts[index--].Equals("xml"))
                return;

            if (!parts[index--].Equals("ecschema"))
                return;

            try
                {
                // Minor is parsed before major, so a failed major parse leaves the minor already
                // set; for example "Name.x.05" yields 0.5.
                versionMinor = Int32.Parse(parts[index--]);
                versionMajor = Int32.Parse(parts[index--]);

                }
            catch (Exception e)
                {
                    // Parse failures go to HandlingPolicy and are otherwise swallowed, so a bad
                    // file name sorts as version 0.0 and does not abort the sort.
                    HandlingPolicy.Apply(e);
                }
            }
        #endregion
        }

    /// <summary>
    /// Accessor for the file location stored on a schema that was read from a file.
    /// </summary>
    public class SchemaFileLocationAccessor : NamedValueAccessor<SchemaFileLocationAccessor, string>
        {}
    }
