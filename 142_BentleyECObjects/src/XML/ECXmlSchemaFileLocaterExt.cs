using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Logging;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;
using System.IO;
using System.Globalization;
using System.Diagnostics;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Locates ECSchema files on disk and acts as the schema factory while reading them.
    /// </summary>
    public class ECXmlSchemaFileLocater : IECSchemaLocater, IECSchemaFactory
        {
        /// <summary>
        /// The environment variable that is to contain a list of ';' delimited directories to search for ECSchemas.
        /// </summary>
        public const string ECSCHEMA_PATH = "ECSCHEMA_PATH";

        /// <summary>
        /// Threadstatic dictionary that will be used to cache schemas that are currently under construction from the Deserializer.
        /// This cache is used while reading a specific schema.  If the reader attempts to reference this schema, it will find it
        /// in this threadstatic cache.  As soon as the ECSchema being currently deserialized is completed, the threadstatic cache
        /// will be cleared.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, IECSchema> m_underConstructionCache = null;

        /// <summary>
        /// Threadstatic string that will be used by the schema factory to determine what schema the reader is currently deserializing.
        /// </summary>
        [ThreadStatic]
        private static String m_currentFileName = null;

        /// <summary>
        /// The schema factory that creates ECSchemas, ECClasses, ECProperties, etc.
        /// </summary>
        private IECSchemaFactory m_schemaFactory = null;

        /// <summary>
        /// A flag indicating whether or not we loaded any schemas that contain CardinalityFormat of "Legacy".
        /// </summary>
        private bool m_legacyCardinalityDectected = false;

        /// <summary>
        /// The cache of all schema information types.  The key is defined as "File Name Template".
        /// </summary>
        private Dictionary<string, IECSchema> m_exactMatchCache = new Dictionary<String, IECSchema>();

        /// <summary>
        /// The cache of all schema information types.  The key is defined as "File Name Template".
        /// </summary>
        private Dictionary<string, IECSchema> m_latestCompatibleCache = new Dictionary<String, IECSchema>();

        /// <summary>
        /// The cache of all schema information types.  The key is defined as "File Name Template".
        /// </summary>
        private Dictionary<string, IECSchema> m_latestCache = new Dictionary<String, IECSchema>();

        /// <summary>
        /// A cache dictionary of schema information that we have cached.  
        /// This information relates to the basic schema information such as namespace, schema name, file name, version, etc.
        /// Note, this information does NOT contain the full schema (i.e. the ECSchema).  It is basically used to quickly search
        /// for specific schemas without loading all ECSchema files.  Once a schema has been determined to match the user's request
        /// we can then load the full ECSchema information.
        /// The key of this dictionary is the ECSchema name.
        /// </summary>
        private Dictionary<string, List<SchemaFileInfo>> m_schemaFileInfoCache = new Dictionary<string, List<SchemaFileInfo>>();

        /// <summary>
        /// The lock for only the schema file info cache.
        /// </summary>
        private object m_schemaFileInfoLock = new object();

        /// <summary>
        /// A list of all schema directories cache we have alread searched in.
        /// </summary>
        private List<string> m_schemaDirectoriesCached = new List<string>();

        /// <summary>
        /// A boolean indicating whether or not to cache supplemental schemas in the primary "m_exactMatchCache".
        /// If set to false supplemental schemas will not be cached in the m_exactMatchCache thus the next
        /// call to LocateSchema with a supplemented schema will load the schema again.
        /// </summary>
        private bool m_cacheSupplementalSchemas = true;

        /// <summary>
        /// A boolean indicating whether or not the reader should build supplemented schemas if possible.
        /// </summary>
        private bool m_buildSupplementedSchemas = true;

        /// <summary>
        /// Explicit constructor for creating an ECXmlSchemaFileLocater that will look in all schema path directory for
        /// ECSchema files.  This locater will use the default ECSchema factory (which is
        /// simply used to new up the schema, classes, properties, etc.
        /// </summary>
        public ECXmlSchemaFileLocater()
            {
            m_schemaFactory = new ECSchemaDefaultFactory();
            }

        /// <summary>
        /// Explicit constructor.
        /// </summary>
        /// <param name="buildSupplementedSchemas">A boolean indicating whether or not the reader should build supplemented schemas if possible.</param>
        public ECXmlSchemaFileLocater(bool buildSupplementedSchemas)
            {
            m_schemaFactory = new ECSchemaDefaultFactory();
            m_buildSupplementedSchemas = buildSupplementedSchemas;
            }

        /// <summary>
        /// Get/Set the property that will specify whether or not the file locator should search in the LocalizationSubdirectory.
        /// The LocalizationSubDirectory is defined as the current culture info name or the current culture info's two letter ISO language name.
        /// </summary>
        public bool SearchLocalizationSubdirectory { get; set; }

        /// <summary>
        /// Gets or sets the schema factory to use for creating schemas.  Setting this property will allow the user to insert their own factory used when creating ECSchemas, ECClasses,
        /// ECProperties, etc.
        /// </summary>
        public IECSchemaFactory SchemaFactory
            {
            get
                {
                return m_schemaFactory; ;
                }
            set
                {
                m_schemaFactory = value;
                }
            }

        /// <summary>
        /// Crates the underconstruction cache if it doesn't already exist.
        /// </summary>
        /// <returns>True if the cache was created by this call.</returns>
        protected static bool ObtainUnderConstructionCache()
            {
            if (null == m_underConstructionCache)
                {
                m_underConstructionCache = new Dictionary<string, IECSchema>();
                return true;
                }

            return false;
            }

        /// <summary>
        /// Clears the underconstruction cache.
        /// </summary>
        protected static void ClearUnderConstructionCache()
            {
            if (null != m_underConstructionCache)
                {
                m_underConstructionCache.Clear();
                m_underConstructionCache = null;
                }

            m_currentFileName = null;
            }

        /// <summary>
        /// Attempts to get a schema out of the underconstruction cache by key.
        /// </summary>
        protected static bool TryGetSchemaFromUnderConstructionCache(string schemaKey, out IECSchema schema)
            {
            if (null == m_underConstructionCache)
                {
                schema = null;
                return false;
                }

            return m_underConstructionCache.TryGetValue(schemaKey, out schema);
            }

        /// <summary>
        /// Adds a schema that is under construction to the underconstruction cache, creating the cache if needed.
        /// </summary>
        /// <returns>True if the cache was created by this call.</returns>
        protected static bool AddToUnderConstructionCache(string schemaKey, IECSchema schema)
            {
            bool retVal = ObtainUnderConstructionCache();

            m_underConstructionCache[schemaKey] = schema;
            return retVal;
            }

        /// <summary>
        /// This method is called before deserializing any schema file.  The key (the file name) is used by CreateSchema
        /// to look up and store the schema being read in the underconstruction cache, so that a repeated creation of the same
        /// schema while reading returns the schema that was already created.
        /// </summary>
        /// <param name="schemaKey"></param>
        protected static void SetUnderConstructionCacheKeyForCurrentSchema(String schemaKey)
            {
            m_currentFileName = schemaKey;
            }

        /// <summary>
        /// Clears the file name
        /// </summary>
        protected static void ClearUnderConstructionCacheKey()
            {
            m_currentFileName = null;
            }

        /// <summary>
        ///  Loads the schema file info cache, (if it hasn't already been loaded) 
        /// </summary>
        private void LoadSchemaFileInfoCache(IECSchema parentSchema, object context)
            {
            // The whole scan runs under the file info lock, so two threads cannot append to the
            // same per-name lists at once; the caches of loaded schemas are not covered by this
            // lock.
            lock (this.m_schemaFileInfoLock)
                {
                // Get all of the basic schema information with one call to the disk.
                string[] allFiles = this.GetFiles("*.ecschema.xml", parentSchema, context);
                if (allFiles != null)
                    {
                    foreach (var item in allFiles)
                        {
                        try
                            {
                            // The stream is not wrapped in its own using; it is left to the
                            // reader's disposal to close the file.
                            FileStream fileStream = new FileStream(item, FileMode.Open, FileAccess.Read, FileShare.Read);
                            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(fileStream))
                                {
                                SchemaFileInfo schemaFileInfo = new SchemaFileInfo();
                                // A file whose attributes cannot be read as a schema header is not
                                // added, so it can never be returned by GetSchemaFile.
                                bool hasNext = reader.DeserializeSchemaAttributes(schemaFileInfo);
                                if (hasNext)
                                    {
                                    List<SchemaFileInfo> allSchemasWithTheName = null;
                                    // Several files may share one schema name (one per version, or
                                    // the same version in two folders), so each name maps to a
                                    // list in the order the files were found.
                                    if (!this.m_schemaFileInfoCache.TryGetValue(schemaFileInfo.SchemaName, out allSchemasWithTheName))
                                        {
                                        allSchemasWithTheName = new List<SchemaFileInfo>();
                                        this.m_schemaFileInfoCache.Add(schemaFileInfo.SchemaName, allSchemasWithTheName);
                                        }
                                    allSchemasWithTheName.Add(schemaFileInfo);
                                    }
                                }
                            }
                        catch (ECObjectsException)
                            {
                            // Unable to deserialize the schema
                            ECObjects.Logger.error("SchemaFileLocater encountered a file with an extension of .ecschema.xml that does not contain an ec schema.");
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the supplemental schema files for the primary schema.
        /// </summary>
        private string[] GetSupplementalSchemaFiles(string primarySchemaName, IECSchema parentSchema, object context)
            {
            List<string> filesList = new List<string>();

            LoadSchemaFileInfoCache(parentSchema, context);

            foreach (var schemaFileNameToList in this.m_schemaFileInfoCache)
                {
                // Supplemental schemas are found by name prefix only, so "Foo" collects
                // "Foo_Supplemental_Bar" of any version; version checks happen later in
                // BuildListOfSupplementalSchemas.
                if (schemaFileNameToList.Key.StartsWith(primarySchemaName + "_Supplemental_", StringComparison.Ordinal))
                    {
                    foreach (var schemaFileInfo in schemaFileNameToList.Value)
                        {
                        filesList.Add(schemaFileInfo.FileName);
                        }
                    }
                }

            return filesList.ToArray();
            }

        /// <summary>
        /// Gets the schema file name that meets the criteria as passed in.  
        /// </summary>
        private string GetSchemaFile(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            string retVal = null;

            // Load all of the schema file information as we need this to search.
            LoadSchemaFileInfoCache(parentSchema, context);

            List<SchemaFileInfo> allSchemasWithTheSameName = null;
            // An unknown schema name returns null, which LocateSchema treats as "not found".
            if (this.m_schemaFileInfoCache.TryGetValue(schemaName, out allSchemasWithTheSameName))
                {
                SchemaFileInfo match = null;
                foreach (var item in allSchemasWithTheSameName)
                    {
                    // Exact takes the first file with the same major and minor, so when two
                    // folders hold the same version the earlier folder in the search order wins.
                    if (matchType == SchemaMatchType.Exact)
                        {
                        if (versionMajor == item.VersionMajor && versionMinor == item.VersionMinor)
                            {
                            match = item;
                            break;
                            }
                        }
                    else if (SchemaMatchType.LatestCompatible == matchType || SchemaMatchType.LatestReadCompatible == matchType || SchemaMatchType.LatestWriteCompatible == matchType)
                        {
                        if (versionMajor == item.VersionMajor)
                            {
                            // Within the same major version the highest minor wins; for a request
                            // of 2.01 the files 2.00, 2.05 and 3.00 give 2.05, and a minor below
                            // the requested one can also be returned.
                            if (null == match || item.VersionMinor > match.VersionMinor)
                                {
                                match = item;
                                }
                            }
                        }
                    else if (SchemaMatchType.Latest == matchType)
                        {
                        // Newest overall compares the major version first, then the minor: 3.00
                        // beats 2.09.
                        if (null == match || item.VersionMajor > match.VersionMajor || (item.VersionMajor == match.VersionMajor && item.VersionMinor > match.VersionMinor))
                            {
                            match = item;
                            }
                        }
                    }

                if (null != match)
                    {
                    retVal = match.FileName;
                    }
                }

            return retVal;
            }

        /// <summary>
        /// Locates a schema matching the specific match type by searching through all schema directories.  The directory of the
        /// executing process is searched first, followed by the directories of the schema path environment variable, ECSCHEMA_PATH,
        /// in the order that they are defined in the environment variable.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <param name="matchType"></param>
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            return this.LocateSchema(schemaName, versionMajor, versionMinor, matchType, parentSchema, context, true);
            }

        /// <summary>
        /// Locates a schema matching the specific match type by searching through all schema directories.  The directory of the
        /// executing process is searched first, followed by the directories of the schema path environment variable, ECSCHEMA_PATH,
        /// in the order that they are defined in the environment variable.  Located schemas are cached per match type.
        /// </summary>
        /// <param name="schemaName">The matching schema name.</param>
        /// <param name="versionMajor">The matching major version.</param>
        /// <param name="versionMinor">The matching minor version.</param>
        /// <param name="matchType">The match type (exact, latest compatible, or latest)</param>
        /// <param name="cacheNullSchema">A boolean flag indicating whether or not to cache non-existing schemas.</param>
        /// <returns>The schema matching the specificed search criteria.</returns>
        protected IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor,
                                         SchemaMatchType matchType, IECSchema parentSchema, object context, bool cacheNullSchema)
            {
            IECSchema retVal = null;

            // Each match type has its own cache keyed by its file name template, so
            // "Foo.02.*.ecschema.xml" and "Foo.02.01.ecschema.xml" are separate entries.
            Dictionary<string, IECSchema> cache = this.GetCacheFromMatchType(matchType);

            // Always try to match on requested schema first in the cache.
            retVal = null;
            string fileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, matchType);
            var exactMatchFileNameTemplate = fileNameTemplate;
            bool createdConstructionCache = false;
            // A cached null is also returned here, so a schema that was not found once stays not
            // found for the life of this locater when nulls are cached.
            if (cache.TryGetValue(fileNameTemplate, out retVal) == true)
                {
                return retVal;
                }

            if (matchType != SchemaMatchType.Exact)
                {
                exactMatchFileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);
                }

            string fileName = GetSchemaFile(schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
            if (null != fileName && fileName.Length > 0)
                {
                try
                    {
                    bool loadedFromExactMatchCache = false;

                    // Read the schema from the file.
                    bool loadedFromUnderConstructionCache = false;
                    // Schema references read during this call may call back into LocateSchema on
                    // the same thread; the under construction cache lets those calls get the
                    // partly built schema instead of reading the file again.
                    ReadSchemaFromFileName(matchType, ref retVal, context, fileNameTemplate, ref createdConstructionCache, ref loadedFromUnderConstructionCache, ref loadedFromExactMatchCache, fileName);

                    // The schema is still under construction, so return it as it is.
                    if (loadedFromUnderConstructionCache)
                        {
                        return retVal;
                        }

                    // Only the call that created the under construction cache clears it, so a
                    // nested call never removes schemas the outer read still needs.
                    bool needsToSaveCaches = createdConstructionCache;
                    // A schema taken from the exact match cache was already supplemented and
                    // cached when it was first read, so supplementing is skipped for it.
                    if (this.m_buildSupplementedSchemas && !loadedFromExactMatchCache)
                        {
                        //If this is a supplemental schema, we need to find all of the Primary Schemas and the other Supplemental Schemas and build a supplemented schema
                        List<IECSchema> supplementalSchemas = new List<IECSchema>();
                        bool createdNewConstructionCache = false;
                        if (this.TryLoadingSupplementalSchemas(schemaName, versionMajor, versionMinor, matchType, ref createdNewConstructionCache, parentSchema, context: context, supplementalSchemas: out supplementalSchemas))
                            {
                            SupplementedSchemaBuilder builder = new SupplementedSchemaBuilder();
                            // The builder takes the schema by ref and may replace it with the
                            // supplemented one, which is what gets cached below.
                            builder.UpdateSchema(ref retVal, supplementalSchemas, schemaContext: context);
                            }
                        needsToSaveCaches |= createdNewConstructionCache;
                        }

                    // The exact key is rebuilt from the loaded schema because for the non exact
                    // types the requested minor (or major) is not the version actually found.
                    if (matchType != SchemaMatchType.Exact)
                        {
                        exactMatchFileNameTemplate = GetFileNameTemplate(retVal.Name, retVal.VersionMajor, retVal.VersionMinor, SchemaMatchType.Exact);
                        }

                    // This will add the schema first to the exact match cache and then to whichever cache is specified by the schema match type.
                    // This way we can assume that we have a good chance to find any specific match type should we need to later.
                    this.CacheSchema(ref retVal, matchType, cache, fileNameTemplate, exactMatchFileNameTemplate, cacheNullSchema);

                    // If we had to build some schemas and/or had to cache in-progress schemas for referential links, we should clear out the cache once construction is complete
                    if (needsToSaveCaches)
                        {
                        ClearUnderConstructionCache();
                        }
                    }
                catch (Exception)
                    {
                    // Any catch in the deserialization process must cleanup the under construction cache!
                    ClearUnderConstructionCache();

                    throw;
                    }
                }
            else
                if (null == retVal && null != fileNameTemplate) // If we couldn't find the requested schema, then null will be cached.  (We don't have to cache the null, but
                                     // if we don't the next locate query will have to do all of the work to find the schema again).
                {
                // Nothing is read on this path, so the exact template here is the one built from
                // the requested version.
                this.CacheSchema(ref retVal, matchType, cache, fileNameTemplate, exactMatchFileNameTemplate, cacheNullSchema);
                }

            return retVal;
            }

        /// <summary>
        /// Worker method for reading a schema from a specific file name.
        /// </summary>
        private IECSchema ReadSchemaFromFileName(SchemaMatchType matchType, ref IECSchema outSchema, object context, string fileNameTemplate, ref bool createdConstructionCache, ref bool loadedFromUnderConstructionCache, ref bool loadedFromExactMatchCache, string fileName)
            {
            // Creating the cache here means the first reader on the thread owns it; nested reads
            // see false and leave it in place.
            createdConstructionCache = ObtainUnderConstructionCache();

            loadedFromUnderConstructionCache = false;
            loadedFromExactMatchCache = false;

            // The reader may need to construct more than one schema to resolve references to other schemas, so we
            // can use a cache to store schemas while a reader is still constructing one.
            if (TryGetSchemaFromUnderConstructionCache(fileName, out outSchema))
                {
                loadedFromUnderConstructionCache = true;
                return outSchema;
                }

            // For exact requests the exact match cache was already checked by the caller, so the
            // lookup by file name is only needed for the other match types.
            if (matchType != SchemaMatchType.Exact && this.TryGetFromExactMatchCacheByFilename(fileName, out outSchema))
                {
                loadedFromExactMatchCache = true;
                return outSchema;
                }

            try
                {
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(fileStream, this))
                    {
                    ECObjects.Logger.debug("SchemaFileLocater will attempt to read an ECSchema matching \"" + fileNameTemplate +
                                           "\" from \"" + fileName + "\".");

                    // Set the key under which this schema is kept in the under construction cache, so that
                    // references to it while reading will use the schema under construction and will not create a new one.
                    SetUnderConstructionCacheKeyForCurrentSchema(fileName);

                    reader.SchemaContext = context;
                    reader.DelegateCardinalityFormatDetected = new DelegateCardinalityFormatDetected(OnLegacyCardinalityFound);

                    outSchema = reader.Deserialize();

                    // The schema remembers the file it came from; its directory is also used as
                    // the base for the resource manager below.
                    NamedValueAccessor<SchemaFileLocationAccessor, string>.SetIn(outSchema, fileName);

                    ECSchema schemaImplementation = outSchema as ECSchema;
                    if (null != schemaImplementation)
                        {
                        schemaImplementation.ResourceManager = new Schema.Localization.ECSchemaResourceManager(System.IO.Path.GetDirectoryName(fileName), outSchema.FullName);
                        }

                    // This clear is skipped when reading throws; the caller's catch then clears
                    // the whole cache including the key.
                    ClearUnderConstructionCacheKey();
                    }
                }
            catch (Exception exc)
                {
                // The exception is always rethrown after the policy and the log, so callers still
                // see the failure.
                HandlingPolicy.Apply(exc);

                ECObjects.Logger.error("SchemaFileLocater encountered a problem while attempting to read an ECSchema matching \"" + fileNameTemplate +
                                       "\" from \"" + fileName + "\".");

                throw;
                }
            return outSchema;
            }

        /// <summary>
        /// Loads the supplemental schemas. This can set createUnderConstructionCache to true if there was none supplied
        /// </summary>
        /// <param name="primarySchemaName">Name of the primary schema.</param>
        /// <param name="primaryVersionMajor">The primary version major.</param>
        /// <param name="primaryVersionMinor">The primary version minor.</param>
        /// <param name="matchType">Type of the match.</param>
        /// <param name="createdConstructionCache">A boolean that will be set to true if this method had to create the cache.</param>
        /// <param name="supplementalSchemas">The supplemental schemas.</param>
        /// <returns>True if any supplemental schemas were found.</returns>
        protected virtual bool TryLoadingSupplementalSchemas(string primarySchemaName, int primaryVersionMajor, int primaryVersionMinor,
                                                             SchemaMatchType matchType, ref bool createdConstructionCache,
                                                             IECSchema parentSchema, object context, out List<IECSchema> supplementalSchemas)
            {
            string[] allSupplementalSchemaFiles = this.GetSupplementalSchemaFiles(primarySchemaName, parentSchema, context);

            // The list is set before any early exit, so callers can always read Count.
            supplementalSchemas = new List<IECSchema>();

            if (null != allSupplementalSchemaFiles && allSupplementalSchemaFiles.Length > 0)
                {
                Dictionary<string, IECSchema> exactMatchCache = this.GetCacheFromMatchType(SchemaMatchType.Exact);

                var candidateSupplementalSchemas = new List<IECSchema>();


                foreach (var filename in allSupplementalSchemaFiles)
                    {
                    bool loadedFromUnderConstructionCache = false;
                    bool loadedFromExactMatchCache = false;

                    IECSchema supplementalSchema = null;
                    // The exact match cache key is the bare file name, which matches the exact
                    // template form "Name.MM.mm.ecschema.xml" when files follow that naming.
                    string fileNameTemplate = Path.GetFileName(filename);

                    // check the cacheExact first
                    if (!exactMatchCache.TryGetValue(fileNameTemplate, out supplementalSchema))// try and load schema from file
                        {
                        // This read may create the under construction cache; the ref flag tells
                        // LocateSchema it must clear it afterwards.
                        this.ReadSchemaFromFileName(matchType, ref supplementalSchema, context, fileNameTemplate, ref createdConstructionCache,
                                                            ref loadedFromUnderConstructionCache, ref loadedFromExactMatchCache, filename);
                        }
                    if (null != supplementalSchema)
                        {
                        candidateSupplementalSchemas.Add(supplementalSchema);
                        }
                    }

                // Now that we have an potential list of supplemental schemas, inspect them to make sure they meet criteria (i.e. proper primary schema)
                supplementalSchemas = new List<IECSchema>(SupplementedSchemaBuilder.BuildListOfSupplementalSchemas(primarySchemaName,
                                                                                               primaryVersionMajor, primaryVersionMinor, candidateSupplementalSchemas, null));

                if (null != supplementalSchemas)
                    {
                    // Cache the supplemental schemas that we found.
                    for (int i = 0; i < supplementalSchemas.Count; i++)
                        {
                        IECSchema supplementalSchema = supplementalSchemas[i];

                        ECObjects.Logger.debug("Adding '{0}' to the list of supplemental schemas for the schema '{1}.{2:00}.{3:00}'", supplementalSchema.FullName, primarySchemaName, primaryVersionMajor, primaryVersionMinor);
                        string fileNameTemplate = GetFileNameTemplate(supplementalSchema.Name, supplementalSchema.VersionMajor,
                                                                      supplementalSchema.VersionMinor, SchemaMatchType.Exact);
                        // Supplemental schemas are cached without nulls and only when
                        // CacheSupplementalSchemas is set, because ShouldCache checks the
                        // supplemental custom attribute.
                        this.CacheSchema(ref supplementalSchema, SchemaMatchType.Exact, exactMatchCache, fileNameTemplate, fileNameTemplate, false);
                        }
                    }
                }

            if (supplementalSchemas.Count > 0)
                return true;
            else
                return false;
            }

        /// <summary>
        /// Determines whether a schema should be cached.  Null schemas are cached when cacheNullSchema is set, so that a single
        /// locater instance returns the same result for a given ECSchema name for the life of the instance.
        /// Supplemental schemas are cached only when CacheSupplementalSchemas is set.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="cacheNullSchema"></param>
        private bool ShouldCache(IECSchema schema, bool cacheNullSchema)
            {
            if (schema == null)
                {
                return cacheNullSchema;
                }

            // A schema without the supplemental metadata attribute is a primary schema and is
            // always cached.
            if (schema.GetCustomAttributes(SupplementalSchemaMetaData.CustomAttributeAccessor) == null)
                {
                return true;
                }

            return CacheSupplementalSchemas;
            }

        /// <summary>
        /// Gets the cache that belongs to the match type.
        /// </summary>
        /// <param name="matchType"></param>
        protected Dictionary<string, IECSchema> GetCacheFromMatchType(SchemaMatchType matchType)
            {
            if (matchType == SchemaMatchType.Exact)
                {
                return this.m_exactMatchCache;
                }
            else if (SchemaMatchType.LatestCompatible == matchType)
                {
                return this.m_latestCompatibleCache;
                }
            return this.m_latestCache;
            }

        /// <summary>
        /// Looks up a schema in the exact match cache by the name of its schema file.
        /// </summary>
        private bool TryGetFromExactMatchCacheByFilename(string filename, out IECSchema outSchema)
            {
            outSchema = null;
            if (null == this.m_exactMatchCache)
                {
                return false;
                }

            string schemaFileName = Path.GetFileName(filename);
            string exactFileNameTemplate = null;

            // The file name must contain ".ecschema.xml"; otherwise the index is -1 and Substring
            // throws.
            int index = schemaFileName.IndexOf(".ecschema.xml", 0, StringComparison.OrdinalIgnoreCase);

            string fullSchemaName = schemaFileName.Substring(0, index);
            string schemaName;
            int versionMinor;
            int versionMajor;
            // The name before the extension is split into name and version, so the lookup works
            // whichever match type found the file.
            ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, fullSchemaName);
            exactFileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor,
                                                        SchemaMatchType.Exact);

            return this.m_exactMatchCache.TryGetValue(exactFileNameTemplate, out outSchema);
            }

        /// <summary>
        /// Caches a schema in the cache of the match type and, for other than exact matches, in the exact match cache.
        /// </summary>
        protected virtual void CacheSchema(ref IECSchema outSchema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, string fileNameTemplate, bool cacheNullSchema)
            {
            // Unlike the overload below, a null schema is never cached here, whatever
            // cacheNullSchema says.
            if (null != outSchema && this.ShouldCache(outSchema, cacheNullSchema))
                {
                if (matchType != SchemaMatchType.Exact)
                    {
                    var exactMatchFileNameTemplate = GetFileNameTemplate(outSchema.Name, outSchema.VersionMajor, outSchema.VersionMinor, SchemaMatchType.Exact);

                    // Always cache exact matches if the user asked for any other matches!
                    this.AddToExactMatchCache(ref outSchema, exactMatchFileNameTemplate);
                    }

                // Now cache the schema to the match type.
                AddSchemaToCache(ref outSchema, cache, fileNameTemplate);
                }
            }

        /// <summary>
        /// Caches a schema in the cache of the match type and, for other than exact matches, in the exact match cache.
        /// </summary>
        protected virtual void CacheSchema(ref IECSchema outSchema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, string fileNameTemplate, string exactFileNameTemplate, bool cacheNullSchema)
            {
            // A null schema passes this check when cacheNullSchema is true; for non exact types it
            // is then stored under the exact template as well.
            if (this.ShouldCache(outSchema, cacheNullSchema))
                {
                if (matchType != SchemaMatchType.Exact)
                    {
                    // Always cache exact matches if the user asked for any other matches!
                    this.AddToExactMatchCache(ref outSchema, exactFileNameTemplate);
                    }

                // Now cache the schema to the match type.
                AddSchemaToCache(ref outSchema, cache, fileNameTemplate);
                }
            }

        /// <summary>
        /// Adds a schema to a cache, or replaces the schema by the one already cached.
        /// </summary>
        private static void AddSchemaToCache(ref IECSchema schema, IDictionary<string, IECSchema> cache, string fileNameTemplate)
            {
            IECSchema cachedSchema = null;

            // The first test is made outside the lock for speed; it is repeated under the lock so
            // that two threads adding the same key keep only one schema.
            if (!cache.TryGetValue(fileNameTemplate, out cachedSchema) || ((cachedSchema == null) && (schema != null)))
                {
                lock (cache)
                    {
                    // A cached null may be overwritten by a schema, but a cached schema is never
                    // overwritten here.
                    if (!cache.TryGetValue(fileNameTemplate, out cachedSchema) || cachedSchema == null)
                        {
                        cache[fileNameTemplate] = schema;
                        }
                    else
                        {
                        // The caller gets back the already cached instance, so all callers share
                        // one schema object per key.
                        schema = cachedSchema;
                        }
                    }
                }
            else
                {
                if (null != schema && null != cachedSchema)
                    {
                    // A supplemented schema replaces a plain one, so the cache ends up holding the
                    // richer version.
                    if (schema.IsSupplemented && !cachedSchema.IsSupplemented)
                        {
                        // If the new schema is supplemented and the cached one is not, then update the cache to point to the supplemented schema instead.
                        cache[fileNameTemplate] = schema;
                        }
                    else
                        {
                        // Otherwise the existing entry wins and the caller's reference is switched
                        // to it.
                        schema = cachedSchema;
                        }
                    }
                }

            }

        /// <summary>
        /// Adds a schema to the exact match cache.
        /// </summary>
        private void AddToExactMatchCache(ref IECSchema schemaToCache, string exactFileNameTemplate)
            {
            // All schemas that we load we want to cache in the caches!
            // This will speed up the process of loading the next version returned since it will be in the cache already!
            IDictionary<string, IECSchema> cache = this.GetCacheFromMatchType(SchemaMatchType.Exact);
            AddSchemaToCache(ref schemaToCache, cache, exactFileNameTemplate);
            }

        /// <summary>
        /// The cache of exact matches.
        /// </summary>
        protected Dictionary<string, IECSchema> ExactMatchCache
            {
            get
                {
                return this.m_exactMatchCache;
                }
            }

        /// <summary>
        /// The cache of latest compatible matches.
        /// </summary>
        protected Dictionary<string, IECSchema> LatestCompatibleMatchCache
            {
            get
                {
                return this.m_latestCompatibleCache;
                }
            }


        /// <summary>
        /// The cache of latest matches.
        /// </summary>
        protected Dictionary<string, IECSchema> LatestMatchCache
            {
            get
                {
                return this.m_latestCache;
                }
            }

        /// <summary>
        /// Get the priority of this locater.
        /// </summary>
        /// <param name="context"></param>
        public virtual int GetPriority(object context)
            {
            return this.LocaterPriority;
            }

        private int m_locaterPriority;

        /// <summary>
        /// The priority of this locater.
        /// </summary>
        public int LocaterPriority
            {
            get
                {
                return this.m_locaterPriority;
                }
            set
                {
                this.m_locaterPriority = value;
                }
            }

        /// <summary>
        /// Creates the appropriate file name template used for searching the disk based on the schema name, major version, minor version, and match type.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <param name="matchType"></param>
        protected static string GetFileNameTemplate(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            string fileNameTemplate = null;
            if (matchType == SchemaMatchType.Exact)
                {
                // Exact gives the full schema name with version, e.g. "Foo.02.01.ecschema.xml".
                fileNameTemplate = string.Format(CultureInfo.InvariantCulture, "{0}.ecschema.xml", ECObjects.FormatFullSchemaName(schemaName, versionMajor, versionMinor));
                }
            else if (SchemaMatchType.LatestCompatible == matchType || SchemaMatchType.LatestReadCompatible == matchType || SchemaMatchType.LatestWriteCompatible == matchType)
                {
                // Versions are written with two digits, so major 2 gives "Foo.02.*.ecschema.xml"; the read- and write-compatible matches take the same template.
                fileNameTemplate = string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.*.ecschema.xml", schemaName, versionMajor);
                }
            else if (SchemaMatchType.Latest == matchType)
                {
                fileNameTemplate = string.Format(CultureInfo.InvariantCulture, "{0}.*.*.ecschema.xml", schemaName);
                }
            return fileNameTemplate;
            }

        /// <summary>
        /// Creates the appropriate file name template used for searching the disk for supplemental schemas based on the primary schema name.
        /// </summary>
        /// <param name="primarySchemaName"></param>
        protected static string GetSupplementalFileNameTemplate(string primarySchemaName)
            {
            string fileNameTemplate = string.Format(CultureInfo.InvariantCulture, "{0}_Supplemental_*.*.*.ecschema.xml", primarySchemaName);
            return fileNameTemplate;
            }

        /// <summary>
        /// Worker method for obtaining files based on a schema file name template
        /// </summary>
        /// <param name="fileNameTemplate"></param>
        /// <param name="parentSchema"></param>
        /// <param name="context"></param>
        protected virtual String[] GetFiles(string fileNameTemplate, IECSchema parentSchema, object context)
            {
            // Obtain all of the directories to search in until we find a file matching the search criteria.
            String[] directories = GetDirectories(context);
            if (null == directories)
                {
                return null;
                }

            List<String> allFiles = new List<String>();

            foreach (var directory in directories)
                {
                // A directory is scanned only once per locater, which makes every later GetFiles
                // call return only files from newly added directories; this holds for any template
                // passed in.
                if (m_schemaDirectoriesCached.Contains(directory) == false)
                    {
                    if (System.IO.Directory.Exists(directory))
                        {
                        m_schemaDirectoriesCached.Add(directory);

                        GetMatchingFilesInFolder(fileNameTemplate, allFiles, directory);

                        // The localization subfolders are scanned after the folder itself, so
                        // their files come later in the list and lose to the main folder for exact
                        // matches.
                        if (this.SearchLocalizationSubdirectory == true)
                            {
                            bool foundFile = false;

                            // Check for any sub directory based on the current display culture.
                            string localizationFolder = System.IO.Path.Combine(directory, System.Globalization.CultureInfo.CurrentUICulture.Name);

                            if (m_schemaDirectoriesCached.Contains(localizationFolder) == false)
                                {
                                if (System.IO.Directory.Exists(localizationFolder))
                                    {
                                    m_schemaDirectoriesCached.Add(localizationFolder);

                                    foundFile = GetMatchingFilesInFolder(fileNameTemplate, allFiles, localizationFolder);
                                    }
                                }

                            // If we couldn't find a file in the folder matching the exact culture name, then look in the folder of the "two letter ISO Language Name".
                            if (foundFile == false)
                                {
                                // Check for any sub directory based on the current display culture.
                                string twoLetterISOLanguageName = System.IO.Path.Combine(directory, System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

                                if (m_schemaDirectoriesCached.Contains(twoLetterISOLanguageName) == false)
                                    {
                                    if (System.IO.Directory.Exists(twoLetterISOLanguageName))
                                        {
                                        m_schemaDirectoriesCached.Add(twoLetterISOLanguageName);

                                        GetMatchingFilesInFolder(fileNameTemplate, allFiles, twoLetterISOLanguageName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            return allFiles.ToArray();
            }

        /// <summary>
        /// Helper method for obtaining files matching the file name template in a specific directory.
        /// </summary>
        /// <param name="fileNameTemplate"></param>
        /// <param name="allFiles"></param>
        /// <param name="directory"></param>
        /// <returns>True if any files were found.</returns>
        private static bool GetMatchingFilesInFolder(string fileNameTemplate, List<string> allFiles, string directory)
            {
            String[] files = System.IO.Directory.GetFiles(directory, fileNameTemplate);

            if (files != null && files.Length > 0)
                {
                allFiles.AddRange(files);
                return true;
                }

            return false;
            }

        /// <summary>
        /// Gets all directories to search according to the SchemaPath and the order in which the ECSchemas would be searched.
        /// </summary>
        protected virtual String[] GetDirectories(object context)
            {
            String[] directories;
            List<String> directoryList;

            String schemaDirectories = GetDirectoryList(context);
            // The folder of the process executable, not of this assembly, is always searched
            // first.
            String currentAssemblyDirectory = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

            if (schemaDirectories != null)
                {
                // Empty entries from a trailing or doubled ';' are kept; they are skipped later by
                // Directory.Exists.
                directoryList = new List<string>(schemaDirectories.Split(new char[] { ';' }));
                directoryList.Insert(0, currentAssemblyDirectory);
                directories = directoryList.ToArray();
                }
            else
                {
                directories = new String[1] { currentAssemblyDirectory };
                }

            return directories;
            }

        /// <summary>
        /// Gets a ; delimited list of paths to search in
        /// </summary>
        protected virtual string GetDirectoryList(object context)
            {
            return Environment.GetEnvironmentVariable(ECXmlSchemaFileLocater.ECSCHEMA_PATH);
            }


        /// <summary>
        /// A boolean indicating whether or not to cache supplemental schemas.
        /// </summary>
        protected virtual bool CacheSupplementalSchemas
            {
            get
                {
                return this.m_cacheSupplementalSchemas;
                }
            set
                {
                this.m_cacheSupplementalSchemas = value;
                }
            }

        /// <summary>
        /// A boolean indicating whether or not we loaded any schemas that contain CardinalityFormat of "Legacy".
        /// </summary>
        public bool LegacyCardinalityDetected
            {
            get
                {
                return this.m_legacyCardinalityDectected;
                }
            set
                {
                this.m_legacyCardinalityDectected = value;
                }
            }

        /// <summary>
        /// Called by the reader when a legacy cardinality format is found.
        /// </summary>
        private void OnLegacyCardinalityFound()
            {
            this.LegacyCardinalityDetected = true;
            }

        #region IECSchemaFactory Members

        /// <summary>
        /// Creates a schema.  While a schema file is being read, the schema is stored in (or taken from) the
        /// underconstruction cache under the key of the file currently being read.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <param name="nameSpacePrefix"></param>
        public IECSchema CreateSchema(string schemaName, int versionMajor, int versionMinor, string nameSpacePrefix)
            {
            // The wrapped factory is always called, even when the schema is already under
            // construction and that earlier instance is returned instead.
            IECSchema newSchema = this.m_schemaFactory.CreateSchema(schemaName, versionMajor, versionMinor, nameSpacePrefix);
            IECSchema existingSchema = null;

            // Outside a read through this locater there is no under construction cache and the new
            // schema is returned as is.
            if (null != m_underConstructionCache)
                {
                // If this schema has not been previously created, we need to go ahead and create it and cache it.
                // If it has already been created, the cache should be able to find th schema.
                if (!m_underConstructionCache.TryGetValue(m_currentFileName, out existingSchema))// Verify that it's not already there.
                    {
                    m_underConstructionCache[m_currentFileName] = newSchema;
                    }
                else
                    {
                    newSchema = existingSchema;
                    }
                }

            return newSchema;
            }

        /// <summary>
        /// Forwarding the class creator to the schema factor - no need to do anything extra in this sub class.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        /// <param name="isStruct"></param>
        public IECClass CreateClass(IECSchema schema, string className, IECClass baseClass, bool isStruct)
            {
            return this.m_schemaFactory.CreateClass(schema, className, baseClass, isStruct);
            }

        /// <summary>
        /// Forwarding the relationship class creator to the schema factor - no need to do anything extra in this sub class.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        public IECRelationshipClass CreateRelationshipClass(IECSchema schema, string className, IECClass baseClass)
            {
            return this.m_schemaFactory.CreateRelationshipClass(schema, className, baseClass);
            }

        /// <summary>
        /// Forwarding the property creator to the schema factor - no need to do anything extra in this sub class.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyType"></param>
        public IECProperty CreateProperty(IECClass ecClass, string propertyName, IECType propertyType)
            {
            return this.m_schemaFactory.CreateProperty(ecClass, propertyName, propertyType);
            }


        #endregion
        }

    /// <summary>
    /// A container for partial EC Schema information read from a schema file.  This includes only the file name, schema name, version, 
    /// namespace prefix, namespace, description, and display label strings.
    /// </summary>
    public class SchemaFileInfo

        {
        /// <summary>
        /// The full path (including directory name + file name) to where this ECSchema file resides on disk.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The name of the ECSchema.
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// The namespace prefix as read from the ECSchema file.
        /// </summary>
        public string SchemaNamespacePrefix { get; set; }

        /// <summary>
        /// The namespace as read from the ECSchema file.
        /// </summary>
        public string SchemaNamespace { get; set; }

        /// <summary>
        /// The description as read from the ecschema file.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The display label as read from the ecschema file.
        /// </summary>
        public string DisplayLabel { get; set; }

        /// <summary>
        /// The Major Version of the ecschema.  The version as defined by the ecschema version is the [VersionMajor].[VersionMinor]
        /// </summary>
        public int VersionMajor { get; set; }

        /// <summary>
        /// The Minor Version of the ecschema.  The version as defined by the ecschema version is the [VersionMajor].[VersionMinor]
        /// </summary>
        public int VersionMinor { get; set; }

        /// <summary>
        /// A value indicating whether this schema is a supplemental schema or not
        /// </summary>
        public bool IsSupplemental { get; set; }


        /// <summary>
        /// Default constructor
        /// </summary>
        public SchemaFileInfo()
            {
            SchemaName = string.Empty;
            FileName = string.Empty;
            IsSupplemental = false;
            SchemaNamespace = string.Empty;
            SchemaNamespacePrefix = string.Empty;
            Description = string.Empty;
            DisplayLabel = string.Empty;
            VersionMajor = 0;
            VersionMinor = 0;
            }
        }
    }
