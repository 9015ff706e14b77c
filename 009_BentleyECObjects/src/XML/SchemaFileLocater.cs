using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;

using Bentley.Exceptions;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
	{
	/// <summary>
	/// Provides the ability to locate ECSchemas by looking in the directories specified by the 
	/// ECSCHEMA_PATH environment variable.  The directory where the executable resides is always 
	/// searched first.  
	/// <para>This implementation never overwrites the entries in the cache ("first one wins") 
	/// because object instances that reference the first version that is "clobbered" 
	/// may not be willing to change their reference.  This restriction can be lifted in a manner 
	/// similar to LatestSchemaLocator once a strategy is decided</para>
	/// <para>If a search is done for ECSchema "ABC" matching the LatestCompatible criteria and the 
	/// loaded ECSchemas contain version 1.1 and 1.2, only version 1.2 will be found, but nothing 
	/// prevents someone from also searching for 1.1 explicitly</para>
	/// </summary>
	public class SchemaFileLocater : IECSchemaLocater, IECSchemaFactory
		{
		/// <summary>
		/// The const string for the ECSCHEMA_PATH environment variable.
		/// </summary>
		public const string ECSCHEMA_PATH = "ECSCHEMA_PATH";
        /// <summary>
        /// One cache per thread, so nested loads triggered while deserializing one file see the
        /// schemas already created on this thread and not those of other threads.
        /// </summary>
        [ThreadStatic]
		private static IDictionary<string, IECSchema> m_underConstructionCache;
        /// <summary>
        /// Per-thread path of the file being deserialized; CreateSchema uses it as the key into the
        /// under-construction cache, so it must be set before Deserialize runs.
        /// </summary>
        [ThreadStatic]
        private static string m_currentFileName;

		// The m_schemaFactory is assigned when the first lock is created on the class.  The property SchemaFactory
		// allows setting the value which would mean that the Client must do so before trying to lock
		// the class.  The value is not expected to be changed after the lock is obtained.
		private IECSchemaFactory m_schemaFactory;

		/// <summary>
		/// Caches any ECSchemas that are located.
		/// </summary>
		private Dictionary<string, IECSchema> m_exactMatchCache = new Dictionary<string, IECSchema> ();

		/// <summary>
		/// Keyed by wildcard templates such as "Name.01.*.ecschema.xml", so one entry answers every
		/// later LatestCompatible request for that name and major version.
		/// </summary>
		private Dictionary<string, IECSchema> m_latestCompatibleCache = new Dictionary<string, IECSchema> ();

		/// <summary>
		/// Keyed by the "Name.*.*.ecschema.xml" template; a null value here records a search that
		/// found nothing, so later Latest requests skip the file system.
		/// </summary>
		private Dictionary<string, IECSchema> m_latestCache = new Dictionary<string, IECSchema> ();

        /// <summary>
        /// When false, schemas carrying the supplemental metadata attribute are kept out of the
        /// caches (see ShouldCache).
        /// </summary>
        private bool m_cacheSupplementalSchemas = true;

        /// <summary>
        /// When false, LocateSchema never looks for supplemental files and returns the primary
        /// schema unsupplemented.
        /// </summary>
        private bool m_buildSupplementedSchemas = true;

		/// <summary>
		/// Constructor for SchemaFileLocator.
		/// </summary>
		public SchemaFileLocater ()
			{
			// The default SchemaFactory must be the ECSchemaDefaultFactory or else we won't be able to deserialize any xml
			m_schemaFactory = new ECSchemaDefaultFactory ();
			}

        /// <summary>
        /// Constructor for SchemaFileLocateror with the option to prevent supplemantal ECSchemas from being built.  The option to build supplemetnal ECSchemas is intended to be used 
        /// by high performance utilities that just need an "invalidated" checksum and nothing more.  This option reduces the work done and the memory allocated down from a completely built
        /// ECSchemas to that of an 'empty' ECSchema.
        /// </summary>
        /// <param name="buildSupplementedSchemas">flag that allows the user to turn off the building of supplemental ECSchemas</param>
        public SchemaFileLocater (bool buildSupplementedSchemas)
            {
            // The default SchemaFactory must be the ECSchemaDefaultFactory or else we won't be able to deserialize any xml
            this.m_schemaFactory = new ECSchemaDefaultFactory();
            // Only affects supplement building; the factory is still the default one so XML can be
            // deserialized.
            this.m_buildSupplementedSchemas = buildSupplementedSchemas;
            }

		/// <summary>
		/// The IECSchemaFactory that this SchemaFileLocator will use.  Setting the value is intended 
		/// to be done once prior to use of the SchemaFileLocator instance because most implementations 
		/// of IECSchemaLocators will cache the instances of ECSchema they find with artifacts originally
		/// created with the original SchemaFactory.  Also be sure to set the SchemaFactory on all external ECSchemaLocators.
		/// </summary>
		public IECSchemaFactory SchemaFactory
			{
			// Changing this after schemas are cached leaves cached instances built by the earlier
			// factory.
			get { return m_schemaFactory; }
			set { m_schemaFactory = value; }
		    }

        /// <summary>
        /// Search method that searches the directoryies for the ECSchema files, deserializes the ECSchemas
        /// and caches them (this SchemaFileLocator never overwrites its cache; first one wins).
        /// </summary>
        /// <param name="schemaName">The name of the schema to find</param>
        /// <param name="versionMajor">The version of the schema to find</param>
        /// <param name="versionMinor">The minor version of the schema to find</param>
        /// <param name="matchType">The IECSchemaLocator.SchemaMatchType (see remarks for the searching differences manifested in this method)</param>
        /// <param name="parentSchema">An optional parameter that can help the IECSchemaLocater find the right ECSchema by searching for references to this ECSchema.  Since ECSchemas don't explicitly define their dependencies this may be the only way to find the schema.</param>
        /// <param name="context">An optional parameter that can provide more information about the search request.  By convention, context is an object array with Schema elements as the first element.  Also by convention, the required element's are schema and the string are optional.</param>
        /// <returns>The ECSchema if found; null otherwise.</returns>
        /// <remarks>
        /// <para>If this method, or any other Search method is called with one or more missing system files, it may return null for the system schema, if it is used in the current search.</para>
        /// <para>If matchType is LatestCompatible or Latest, this method always does a fresh search in the case where no ECSchemas are in the cache because there may be a new, better match available.  The search process will populate the cache with any ECSchema in the directories (the result may be no new ECSchemas added since any of the found schemas may be already in the cache, or may now end up in the cache).  Subsequently, the cache will be referenced to reduce the amount of time performing the search.  Therefore, any search that didn't find an ECSchema and returned null will not waste time in subsequent searches.</para>
        /// <para>One side affect from this behavior is that when searching with matchType set to LatestCompatible or Latest, the deserialized instances that contain references to imported schema, will find different instances based on whether or not the cache was empty when the search occurred the first time.</para>
        /// <para> when the cache was empty the search results query against the results of the first search whereas in the "cached" version the search results query against the first item added to the cache (which generates efficient searches quickly).</para>
        /// <para>This instance of the SchemaFileLocator will never overwrite the cache.  If a new "better" version arrives in the search results by the "cached" technique, the "better" version may not have the more recent ECObjects within it. Clients may either explicitly clear the cache, or they may elect to insert the better version into the chain of "references" in ECSchemas that interest them.</para>
        /// <para>Search attempt to find the ECSchema based on SchemaMatchType:
        /// <para>(1) exact match: specified version (see remarks above for cache behaviors)</para>
        /// <para>(2) latest compatible: highest minor version within the parameter's major version</para>
        /// <para>(3) latest: highest major version, highest minor version</para>
        /// <para>(4) system schemas</para>
        /// </para>
        /// </remarks>
        public virtual IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // Each match type has its own cache, so an Exact hit does not satisfy a Latest request
            // by key; Exact results are copied into the exact cache separately.
            IDictionary<string, IECSchema> cache = GetCacheFromMatchType (matchType);
            IECSchema outSchema = null;
            // For Exact this is the real file name, for the other types a wildcard pattern; either
            // way it doubles as the cache key.
            string fileNameTemplate = GetFileNameTemplate (schemaName, versionMajor, versionMinor, matchType);
            string exactFileNameTemplate = fileNameTemplate;
            // Set by LoadSchemaFromFileNames only when this call created the thread's
            // under-construction cache, so only the outermost call clears it.
            bool createdConstructionCache = false;

            // check the cache based on SchemaMatchType to determine if we've already loaded this ECSchema
            // the fileNameTemplate is the appropriate name, given the SchemaMatchType, that the file system will search against
            // the exactFileNameTemplate is the exact file name of the ECSchema 
            // the fileNameTemplate isn't a key of the cache when one or more wild cards are part of the template
            if (cache.TryGetValue(fileNameTemplate, out outSchema))
                {
                // A cached null is returned as well, meaning an earlier search found nothing.
                return outSchema;
                }

            // Testing for match type, if not then set it to the appropriate name.
            if (matchType != SchemaMatchType.Exact)
                {
                // If a schema we "knew about" when we saved the checksum is dynamically missing, we want to ensure we have at least the same schema we knew about.
                exactFileNameTemplate = GetFileNameTemplate(schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);
                }

            // get all the files that match the search criteria
            string[] fileNames = GetFiles (fileNameTemplate, parentSchema, context);

            // if there are any entries in fileNames, deserialize the files and cache them
            if (fileNames != null && fileNames.Length > 0)
                {
                // Any failure resets the thread-static state so the next call on this thread does
                // not see half-built schemas.
                try
                    {
                    // Fills outSchema with the best match: files are sorted highest version first
                    // for non-Exact types and only the first readable one is loaded.
                    LoadSchemaFromFileNames (matchType, ref outSchema, context, fileNameTemplate, ref createdConstructionCache, fileNames);

                    // Supplements are looked for even if the primary schema came from the exact
                    // cache, so the result may be a new supplemented instance.
                    if (m_buildSupplementedSchemas)
                        {
                        List<IECSchema> supplementalSchemas = new List<IECSchema>();
                        if (TryLoadingSupplementalSchemas(schemaName, versionMajor, versionMinor, matchType, createdConstructionCache, parentSchema, context, out supplementalSchemas))
                            {
                            SupplementedSchemaBuilder supplementedSchemaBuilder = new SupplementedSchemaBuilder();
                            // The builder returns the schema that replaces outSchema;
                            // AddSchemaToCache later prefers a supplemented instance over an
                            // unsupplemented one under the same key.
                            outSchema = supplementedSchemaBuilder.BuildSchema(outSchema, supplementalSchemas, context);
                            }
                        }

                    // The exact key is rebuilt from the loaded schema, so e.g. a Latest search
                    // that loaded version 2.03 is also cached under "Name.02.03.ecschema.xml".
                    if (matchType != SchemaMatchType.Exact)
                        {
                        // Ensuring that we have an exact match, even if we rev the latest or minor match type.
                        exactFileNameTemplate = GetFileNameTemplate(outSchema.Name, outSchema.VersionMajor, outSchema.VersionMinor, SchemaMatchType.Exact);
                        }

                    // outSchema may be swapped for an instance another thread cached first, so
                    // callers always get the cached instance.
                    CacheSchema (ref outSchema, matchType, cache, fileNameTemplate, exactFileNameTemplate);

                    if (createdConstructionCache)
                        {
                        // Cleared only by the call that created it; nested calls triggered by
                        // referenced schemas keep it alive for the whole outer load.
                        m_underConstructionCache.Clear();
                        m_underConstructionCache = null;
                        }
                    }
                catch (Exception)
                    {
                    //Ensure that we don't ever get into a weird state.
                    m_underConstructionCache = null;
                    // Re-thrown unchanged after the reset.
                    m_currentFileName = null;
                    throw;
                    }

                }
            else if (null == outSchema && null != fileNameTemplate)
                {
                // No files found: a null is cached under the template so repeated misses skip the
                // directory scan.
                CacheSchema (ref outSchema, matchType, cache, fileNameTemplate, exactFileNameTemplate);
                }

            // Null when no file matched or the cache held null.
            return outSchema;
            }

        /// <summary>
        /// Loads at most one schema from fileNames and returns it in outSchema;
        /// createdConstructionCache is set to true if this call had to create the thread's
        /// under-construction cache.
        /// </summary>
        private IECSchema LoadSchemaFromFileNames(SchemaMatchType matchType, ref IECSchema outSchema, object context, string fileNameTemplate, ref bool createdConstructionCache, params string[] fileNames)
            {
            // The first load on a thread creates the cache; nested loads reuse it so a reference
            // back to a file being read returns the partly built schema instead of recursing.
            if (m_underConstructionCache == null)
                {
                createdConstructionCache = true;
                m_underConstructionCache = new Dictionary<string, IECSchema>();
                }
            // Exact matches keep directory order, so the program folder, searched first, wins.
            SortFiles(fileNames, matchType);

            // iterate through the files checking to see if they've already been cached or not
            foreach (string fileName in fileNames)
                {
                // Found here means the file is already being deserialized higher up on this
                // thread; returning it stops the cycle.
                if (m_underConstructionCache.TryGetValue(fileName, out outSchema))
                    {
                    // the schema, while being deserialized, has an imported schema that references the same file name
                    // this shouldn't occur, but probable that someone accidentally defines a loop...
                    return outSchema;
                    }

                // A file already loaded under its exact name is reused rather than read again.
                if (SchemaMatchType.Exact != matchType && TryGetFromExactMatchCacheByFilename(fileName, out outSchema))
                    {
                    // we've already cached this file and katamari'd it. 
                    break;
                    }

                try
                    {
                    // FileShare.Read lets other readers open the same schema file concurrently.
                    FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                        using (ECSchemaXmlStreamReader ecSchemaXmlStreamReader = new ECSchemaXmlStreamReader(fileStream, this))
                            {
                            ECObjects.Logger.debug ("SchemaFileLocator will attempt to read an ECSchema matching \"" + fileNameTemplate + "\" from \"" + fileName + "\".");
                            // Must be set before Deserialize, which calls back into CreateSchema
                            // using this name as the key.
                            m_currentFileName = fileName;
                            ecSchemaXmlStreamReader.SchemaContext = context;
                            outSchema = ecSchemaXmlStreamReader.Deserialize();
                            ECSchema ecSchema = outSchema as ECSchema;
                            if (null != ecSchema)
                                {
                            // Resources are looked up beside the schema file, using the schema's
                            // full name.
                            ecSchema.ResourceManager = new ECSchemaResourceManager
                                (Path.GetDirectoryName(fileName), outSchema.FullName);
                        }
                            // Not reset if Deserialize throws; LocateSchema's catch handles that.
                            m_currentFileName = null;
                        }
                    }
                catch (Exception e)
                    {
                    // The error is logged and re-thrown, so one unreadable file aborts the search
                    // rather than falling back to the next candidate.
                    HandlingPolicy.Apply(e);
                    ECObjects.Logger.error ("SchemaFileLocator encountered a problem while attempting to read an ECSchema matching \"" + fileNameTemplate + "\" from \"" + fileName + "\".");
                    throw;
                    }

                // Only the first candidate is ever loaded; with sorted files that is the highest
                // version.
                break;
                }
            return outSchema;
            }

        /// <summary>
        /// Checks for supplemental ECSchemas and loads the set into memory
        /// </summary>
        /// <param name="primarySchemaName">name of the current primary ECSchema</param>
        /// <param name="primaryVersionMajor">major version of the current primary ECSchema</param>
        /// <param name="primaryVersionMinor">minor version of the current primary ECSchema</param>
        /// <param name="matchType">match type of the current primary ECSchema</param>
        /// <param name="createdConstructionCache">flag telling whether the under construction cache was created by the caller</param>
        /// <param name="parentSchema">The parent ECSchema, if it exists.</param>
        /// <param name="context">the context</param>
        /// <returns>true if the schema was supplemented, false otherwise</returns>
        protected virtual bool TryLoadingSupplementalSchemas(string primarySchemaName, int primaryVersionMajor, int primaryVersionMinor, SchemaMatchType matchType, bool createdConstructionCache, IECSchema parentSchema, object context, out List<IECSchema> supplementalSchemas)
            {
            //Get the file name template for a supplemental ECSchema:
            String supplementalFileNameTemplate = GetSupplementalFileNameTemplate(primarySchemaName);

            // get all the files that match the search criteria
            String[] supplementalFileNames = GetFiles(supplementalFileNameTemplate, parentSchema, context);
            // Never null on return, even when no supplemental files exist.
            supplementalSchemas = new List<IECSchema>();

            // if there are any entries in fileNames, deserialize the files and cache them
            if (supplementalFileNames != null && supplementalFileNames.Length > 0)
                {

                // Supplemental schemas are always looked up and stored in the exact cache,
                // whatever the primary match type.
                IDictionary<string, IECSchema> exactMatchCache = GetCacheFromMatchType(SchemaMatchType.Exact);

                List<IECSchema> foundSupplementalSchemas = new List<IECSchema>();
                foreach (String supplementalFileName in supplementalFileNames)
                    {
                    IECSchema supplementalSchema = null;
                    // Bare file name used as the cache key; it matches the exact template for the
                    // same schema, e.g. "Name_Supplemental_X.01.00.ecschema.xml".
                    String fileName = Path.GetFileName(supplementalFileName);

                    if (!exactMatchCache.TryGetValue(fileName, out supplementalSchema))
                        {
                        // Passing the single full path loads exactly that file; the shared
                        // under-construction flag is passed on so the outermost caller still owns
                        // cleanup.
                        LoadSchemaFromFileNames(matchType, ref supplementalSchema, context, fileName, ref createdConstructionCache, supplementalFileName);
                        }
                    
                    if(supplementalSchema != null)
                        {
                        foundSupplementalSchemas.Add(supplementalSchema);
                        }
                    }

                // The builder selects, from all found supplements, those that apply to this
                // primary name and version.
                supplementalSchemas = (List<IECSchema>)SupplementedSchemaBuilder.BuildListOfSupplementalSchemas(primarySchemaName, primaryVersionMajor, primaryVersionMinor, foundSupplementalSchemas, null);

                // The cast may produce null, in which case the list returned is null and the Count
                // check below would throw.
                if (supplementalSchemas != null)
                    {
                    for (int i = 0; i < supplementalSchemas.Count; i++)
                        {
                        IECSchema supplementalSchema = supplementalSchemas[i];

                        ECObjects.Logger.debug("Adding '{0}' to the list of supplemental schemas for the schema '{1}.{2:00}.{3:00}'", supplementalSchema.FullName, primarySchemaName, primaryVersionMajor, primaryVersionMinor);

                        //Always cache at the 'Exact' level, even if the match type is 'Latest' or 'LatestCompatible'.
                        //Build the 'EXACT' file name template:
                        String exactFileNameTemplate = GetFileNameTemplate(supplementalSchema.Name, supplementalSchema.VersionMajor, supplementalSchema.VersionMinor, SchemaMatchType.Exact);
                        // May replace the list entry's reference with an instance already cached
                        // by another thread; the list element itself is not updated.
                        CacheSchema(ref supplementalSchema, SchemaMatchType.Exact, exactMatchCache, exactFileNameTemplate, exactFileNameTemplate);
                        }
                    }
                }

            if (supplementalSchemas.Count > 0)
                return true;

            return false;
        }

        private void SortFiles(string[] fileNames, SchemaMatchType matchType)
            {
            if (matchType != SchemaMatchType.Exact)
                {
                // The comparer orders highest major, then highest minor, first.
                Array.Sort(fileNames, new SchemaVersionComparer());
                }
            }

        /// <summary>
        /// Ordinary schemas are always cached; supplemental ones only when CacheSupplementalSchemas
        /// is true.
        /// </summary>
        private bool ShouldCache(IECSchema schema)
            {
            if (null == schema.GetCustomAttributes(SupplementalSchemaMetaData.CustomAttributeAccessor))
                return true;

            return CacheSupplementalSchemas;
            }

		/// <summary>
		/// Gets the correct cache based on the SchemaMatchType.
		/// </summary>
		/// <param name="matchType">The SchemaMatchType (use Bentley.ECObjects.Schema.Locater.IECSchemaLocater.SchemaMatchType)</param>
		/// <returns>The cache for the schema match type</returns>
		protected Dictionary<string, IECSchema> GetCacheFromMatchType (SchemaMatchType matchType)
            {
            // Any value other than Exact or LatestCompatible falls through to the latest cache.
            if (matchType == SchemaMatchType.Exact)
                {
                return m_exactMatchCache;
                }

            if (SchemaMatchType.LatestCompatible == matchType)
                {
                return m_latestCompatibleCache;
                }

            return m_latestCache;
            }
        /// <summary>
        /// Checks to see if an ECSchema with the same name is in the ExactMatch cache.  If one is there, this method returns it.
        /// </summary>
        /// <param name="filename">the filename to check for</param>
        /// <param name="outSchema">the output ecschema</param>
        /// <returns>true if one is found, false otherwise</returns>
        private bool TryGetFromExactMatchCacheByFilename(String filename, out IECSchema outSchema)
            {
            // Always set, so callers can rely on null when false is returned.
            outSchema = null;
            if (null == m_exactMatchCache)
                {
                return false;
                }

            String schemaName = Path.GetFileName(filename);

            // clipping out extended schema name is cheaper than pumping through the regex searches used in Statics parsing the name.
            int nameEndIndex = schemaName.IndexOf(".ecschema.xml", 0, StringComparison.InvariantCultureIgnoreCase);
            // The suffix is matched case-insensitively; a name without it gives -1 and Substring
            // throws.
            string fullSchemaName = schemaName.Substring(0, nameEndIndex);

            string parsedSchemaName;
            int parsedSchemaMajor, parsedSchemaMinor;
            ECObjects.ParseFullSchemaName (out parsedSchemaName, out parsedSchemaMajor, out parsedSchemaMinor, fullSchemaName);
            String exactSchemaFileTemplate = GetFileNameTemplate(parsedSchemaName, parsedSchemaMajor, parsedSchemaMinor, SchemaMatchType.Exact);

            // Lookup is by the rebuilt exact template, so differences in zero padding in the
            // on-disk name do not matter.
            return m_exactMatchCache.TryGetValue(exactSchemaFileTemplate, out outSchema);
            }
        /// <summary>
        /// Caches the schema unless the outSchema is the result of deserializing remote data AND the outSchema is not in the cache
        /// </summary>
        /// <param name="outSchema">schema to be cached</param>
        /// <param name="matchType">matching type used to find the schema</param>
        /// <param name="cache">cache to add the schema to</param>
        /// <param name="fileNameTemplate">name of the schema to be stored in the cache</param>
        protected virtual void CacheSchema (ref IECSchema outSchema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, String fileNameTemplate)
            {
            // Null can always be cached
            // If the schema was remote, we only need to cache it if it was not already in the cache
            if (outSchema != null && ShouldCache(outSchema))
                {   // SchemaMatchType.Exact by definition finds only an exact match; however it's important to cache our objects just the same; add it to the exact cache along with whatever cache the matchType wanted us to use
                // Non-Exact results go into both caches; for Exact the requested cache already is
                // the exact cache.
                if (matchType != SchemaMatchType.Exact)
                    {
                    // See remarks in comments about caching rules: The schema loaded by the SchemaFileLocater will cache any match type at the EXACT level, so that any new matching type increment (up or down) will get cached correctly.
                    String exactFileNameTemplate = GetFileNameTemplate(outSchema.Name, outSchema.VersionMajor, outSchema.VersionMinor, SchemaMatchType.Exact);
                    // May swap outSchema for an already cached instance, which is then stored in
                    // the requested cache too, so both caches share one object.
                    AddToExactMatchCache(ref outSchema, exactFileNameTemplate);
                    }

                // now cache the schema using the requested cache and whatever the document tells us the key should be
                AddSchemaToCache(ref outSchema, cache, fileNameTemplate);
                }
            }
        /// <summary>
        /// Caches the schema unless the outSchema is the result of deserializing remote data AND the outSchema is not in the cache
        /// </summary>
        /// <param name="schema">schema to be cached</param>
        /// <param name="matchType">matching type used to find the schema</param>
        /// <param name="cache">cache to add the schema to</param>
        /// <param name="fileNameTemplate">name of the schema to be stored in the cache</param>
        /// <param name="exactFileNameTemplate">exact match file name template for the cache</param>
        protected virtual void CacheSchema(ref IECSchema schema, SchemaMatchType matchType, IDictionary<string, IECSchema> cache, String fileNameTemplate, String exactFileNameTemplate)
            {
            // Null can always be cached
            // If the schema was remote, we only need to cache it if it was not already in the cache
            if (schema == null || ShouldCache (schema))
                {   // SchemaMatchType.Exact by definition finds only an exact match; however it's important to cache our objects just the same; add it to the exact cache along with whatever cache the matchType wanted us to use
                // Here a null schema is also recorded in the exact cache under
                // exactFileNameTemplate, remembering the miss there as well.
                if (matchType != SchemaMatchType.Exact)
                    {
                    AddToExactMatchCache(ref schema, exactFileNameTemplate);
                    }

                // now cache the schema using the requested cache and whatever the document tells us the key should be
                AddSchemaToCache(ref schema, cache, fileNameTemplate);
                }
            }
        /// <summary>
        /// Attempts to add the schema to the specified cache.  Whether the ECSchema was already in the cache or the add was successful, the outSchema
        /// will contain what's stored in the cache.
        /// </summary>
        /// <param name="schema">schema to add to the cache</param>
        /// <param name="cache">cache that is to contain the schema</param>
        /// <param name="fileNameTemplate">name of the schema to be stored in the cache</param>
        private void AddSchemaToCache(ref IECSchema schema, IDictionary<string, IECSchema>cache, string fileNameTemplate)
            {
            // Rules: a key once holding a schema is only replaced by a supplemented version of an
            // unsupplemented entry; a null entry may be filled later; on return schema holds the
            // cached instance.
            IECSchema schemaLookup = null;
            // Unlocked pre-check; the same test is repeated inside the lock because another thread
            // may have stored the key in between.
            if (!cache.TryGetValue(fileNameTemplate, out schemaLookup) || (schemaLookup == null && schema != null))
                {
                IDictionary<string, IECSchema> ncache;
                // Writers lock the dictionary itself, so every CacheSchema path for a given cache
                // serializes on the same object.
                lock ((ncache = cache))
                    {
                    if (!cache.TryGetValue(fileNameTemplate, out schemaLookup) || (schemaLookup == null))
                        {
                        // IMPORTANT: this is a design decision to ensure that the cached objects never changed once they are in the cache.
                        cache[fileNameTemplate] = schema;
                        }
                    else
                        {
                        // another thread beat us to it; make sure that thread's version stays in the cache
                        schema = schemaLookup;
                        }
                    }
                }
            else if (schema != null && schemaLookup != null)
                {
                // Replacing with a supplemented instance happens under the same lock as other writers.
                lock (cache)
                    {
                    cache.TryGetValue(fileNameTemplate, out schemaLookup);
                    if (schema.IsSupplemented && !schemaLookup.IsSupplemented)
                        {
                        // update the cache with the supplemented schema
                        cache[fileNameTemplate] = schema;
                        }
                    else
                        {
                        // another thread beat us to it; make sure that thread's version stays in the cache
                        schema = schemaLookup;
                        }
                    }
                }
            }

		/// <summary>
		/// Adds the specified schema to the exact match cache
		/// </summary>
		/// <param name="schemaToCache">schema to add; receives the cached instance</param>
		/// <param name="exactFileNameTemplate">exact match file name template used as the cache key</param>
        private void AddToExactMatchCache (ref IECSchema schemaToCache, string exactFileNameTemplate)
			{
			// Always the exact cache, regardless of the caller's match type.
			IDictionary<string, IECSchema> cache = GetCacheFromMatchType (SchemaMatchType.Exact);
			AddSchemaToCache(ref schemaToCache, cache, exactFileNameTemplate);
			}


        /// <summary>
        /// Returns the priority of this file system schema locater
        /// </summary>
        /// <param name="context">context to be used with GetPriority()</param>
        /// <returns>The priority; always 0</returns>
        public virtual int GetPriority(object context)
            {
            // Fixed at 0 for every context.
            return 0;
            }

		/// <summary>
		/// Gets the file name template that will be used to search the path directory list based on 
		/// the parameters and SchemaMatchType provided.
		/// </summary>
		/// <param name="schemaName">name of the schema.  This is only necessary for system schemas</param>
		/// <param name="versionMajor">desired major version to match</param>
		/// <param name="versionMinor">desired minor version to match.  Not used for LatestCompatible</param>
		/// <param name="matchType">desired IECSchemaLocater::SchemaMatch type.  Use IECSchemaLocater::SchemaMatchType</param>
		/// <returns>File name template to be used with Directory::Search</returns>
        protected String GetFileNameTemplate(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
			{
			// Stays null for any match type not listed, and LocateSchema then caches nothing on a
			// miss.
			string fileNameTemplate = null;

			if (matchType == SchemaMatchType.Exact)
				{				
				// The exact name is the full schema name plus the extension, e.g.
				// "Name.01.02.ecschema.xml" if FormatFullSchemaName pads to two digits.
				fileNameTemplate = String.Format ("{0}.ecschema.xml", ECObjects.FormatFullSchemaName (schemaName, versionMajor, versionMinor));
				}
            else if (SchemaMatchType.LatestCompatible == matchType)
                {
                // Minor version is ignored; major is padded to two digits, so major 1 gives
                // "Name.01.*.ecschema.xml".
                fileNameTemplate = String.Format ("{0}.{1:00}.*.ecschema.xml", schemaName, versionMajor);
                }
            else if (SchemaMatchType.Latest == matchType)
                {
                // Both version parts are wildcards; the comparer picks the highest afterwards.
                fileNameTemplate = string.Format("{0}.*.*.ecschema.xml", schemaName); // any ecschema that matches the naming convention for ECSchemas
                }

            return fileNameTemplate;
			}

        /// <summary>
        /// Every version of every supplement for the primary name matches, e.g.
        /// "Name_Supplemental_*.*.*.ecschema.xml"; filtering by version happens in
        /// BuildListOfSupplementalSchemas.
        /// </summary>
        protected String GetSupplementalFileNameTemplate(string primarySchemaName)
            {
            // get the file name based off the provided name plus the supplemental ECSchema naming convention
            string fileName = string.Format("{0}_Supplemental_*.*.*.ecschema.xml", primarySchemaName);

            return fileName;
            }

        /// <summary>
		/// Override to provide additional directories to look under.  The default implementation
		/// calls ECObjectsStatic::GetDirectories
		/// </summary>
		/// <param name="fileNameTemplate">Template of the file name to search for in the directory list</param>
		/// <param name="parentSchema">The parent ECSchema, if it exists.</param>
		/// <param name="context">context to be used with GetDirectories</param>
		/// <returns>Array of file names.  One for each directory in the directory list where there was a match on the pattern.</returns>
        protected virtual String[] GetFiles(String fileNameTemplate, IECSchema parentSchema, object context)
            {
            // Directories are scanned in order and their matches concatenated, so for Exact the
            // first directory's file is loaded.
            string[] directoryList = GetDirectories(context);
            if (null == directoryList)
                {
                return null;
                }
            
            var fileList = new List<string>();
            foreach(var directory in directoryList)
                {
                // Missing or empty entries in ECSCHEMA_PATH are skipped rather than causing an
                // error.
                if(Directory.Exists(directory))
                    {
                    string[] possibleFiles = Directory.GetFiles(directory, fileNameTemplate);
                    if(null != possibleFiles && possibleFiles.Length > 0)
                        {
                        fileList.AddRange(possibleFiles);
                        }
                    }
                }

            return fileList.ToArray();
            }

        /// <summary>
        /// Override to provide additional directories to look under.  The default implementation
        /// calls ECObjectsStatic::GetDirectories
        /// </summary>
        /// <param name="supplementalFileNameTemplate">Template of the file name to search for in the directory list</param>
        /// <param name="parentSchema">The parent ECSchema, if it exists.</param>
        /// <param name="context">context to be used with GetDirectories</param>
        /// <returns>Array of file names.  One for each directory in the directory list where there was a match on the pattern.</returns>
        protected virtual String[] GetSupplementalFiles(String supplementalFileNameTemplate, IECSchema parentSchema, object context)
            {
            // Same scan as GetFiles; the supplemental lookup in this class calls GetFiles instead.
            string[] directoryList = GetDirectories(context);
            if (null == directoryList)
                {
                return null;
                }

            var fileList = new List<string>();
            foreach (var directory in directoryList)
                {
                if (Directory.Exists(directory))
                    {
                    string[] possibleFiles = Directory.GetFiles(directory, supplementalFileNameTemplate);
                    if (null != possibleFiles && possibleFiles.Length > 0)
                        {
                        fileList.AddRange(possibleFiles);
                        }
                    }
                }

            return fileList.ToArray();
            }

        /// <summary>
        /// Override to provide additional directories to look under.  The default implementation
        /// appends the return value of the virtual method GetDirectoryList to the front of the directory list.
        /// </summary>
        /// <param name="context">context to be used with GetDirectoryList</param>
        /// <returns>Array of strings with directory names.  One for each directory in the directory list.</returns>
        protected virtual string[] GetDirectories(object context)
            {
            // A null list means the environment variable is unset; only the program folder is
            // searched then.
            string pathList = GetDirectoryList(context);
            // put the current directory in the first place where we will check for ECSchema instances
            string currentDirectory = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

            if (pathList != null)
                {
                // Empty segments, e.g. from a trailing ';', become empty strings that GetFiles
                // skips via Directory.Exists.
                List<String> directories = new List<string>(pathList.Split(new char[] { ';' }));
                // Inserted at index 0 so files beside the executable win over configured paths.
                directories.Insert(0, currentDirectory);

                return directories.ToArray();
                }
            else
                return new string[] { currentDirectory };
            }

        /// <summary>
        /// Override to provide alternative directory list
        /// </summary>
        /// <param name="context">context that can affect how GetDirectoryList returns the list of directories</param>
        /// <returns>directory list; the default implementation returns the ECSCHEMA_PATH environment variable</returns>
        protected virtual string GetDirectoryList (object context)
			{
			// Read on every search, so changes to the variable take effect on the next uncached
			// lookup.
			return Environment.GetEnvironmentVariable (ECSCHEMA_PATH);
			}

        /// <summary>
        /// Flag that indicates whether the locator is a cache of supplemental schemas, and if so, should that cache also store supplemental schemas.
        /// </summary>
        protected virtual bool CacheSupplementalSchemas
            {
            // Consulted by ShouldCache for schemas with supplemental metadata.
            get { return m_cacheSupplementalSchemas; }
            set { m_cacheSupplementalSchemas = value; }
            }

        #region IECSchemaFactory Members

        /// <summary>
        /// Creates an instance of an ECSchema. Since this instance is "under construction" we also stow a reference to it
        /// in the IECSchemaLocator's "under construction" cache which exists since the IECSchemaLocator interface has
        /// no "SchemaContext" type method forcing Clients to pass a context throughout the entire process.
        /// </summary>
        /// <param name="schemaName">Name of the new schema</param>
        /// <param name="versionMajor">major version</param>
        /// <param name="versionMinor">minor version</param>
        /// <param name="nameSpacePrefix">prefix used in the XML instance in place of the ECSchema name</param>
        /// <returns>a new instance of ECSchema</returns>
        public IECSchema CreateSchema(string schemaName, int versionMajor, int versionMinor, string nameSpacePrefix)
            {
            // The schema is built by the configured factory, then possibly swapped for one already
            // registered for the current file.
            IECSchema schema = this.m_schemaFactory.CreateSchema(schemaName, versionMajor, versionMinor, nameSpacePrefix);

            IECSchema existingRecord = null;

            // Only when a load is in progress on this thread; direct calls just return the
            // factory's instance.
            if (m_underConstructionCache != null)
                {
                // m_currentFileName is the key; a null name here would make Dictionary throw.
                if (!m_underConstructionCache.TryGetValue(m_currentFileName, out existingRecord))
                    {
                    m_underConstructionCache[m_currentFileName] = schema;
                    }
                else
                    {
                    // The first instance for this file is reused so references resolved during the
                    // load all point to one object.
                    schema = existingRecord;
                    }
                }

            return schema;
            }

        /// <summary>
        /// Creates an instance of an ECClass.
        /// </summary>
        /// <param name="schema">reference to the parent container of the to be created instance</param>
        /// <param name="className">name of the class to be created </param>
        /// <param name="baseClass">base class for the instance to be created; can be null</param>
        /// <param name="isStruct">flag to indicate that the new instance shall be a struct</param>
        /// <returns>a new instance of ECClass</returns>
        public IECClass CreateClass(IECSchema schema, string className, IECClass baseClass, bool isStruct)
            {
            IECClass ecClass = this.m_schemaFactory.CreateClass(schema, className, baseClass, isStruct);

            return ecClass;
            }


        /// <summary>
        /// Creates an instance of an ECRelationshipClass.
        /// </summary>
        /// <param name="schema">reference to the parent container of the to be created instance</param>
        /// <param name="className">name of the class to be created </param>
        /// <param name="baseClass">base class for the instance to be created</param>
        /// <returns>a new instance of ECRelationshipClass</returns>
        public IECRelationshipClass CreateRelationshipClass(IECSchema schema, string className, IECClass baseClass)
            {
            IECRelationshipClass relationshipClass = this.m_schemaFactory.CreateRelationshipClass(schema, className, baseClass);

            return relationshipClass;
            }

        /// <summary>
        /// Creates an instance of an ECProperty
        /// </summary>
        /// <param name="ecClass">reference to the parent container of the to be created instance</param>
        /// <param name="propertyName">name of the property to create</param>
        /// <param name="propertyType">type of the property to create</param>
        /// <returns>a new instance of ECProperty</returns>
        public IECProperty CreateProperty(IECClass ecClass, string propertyName, IECType propertyType)
            {
            IECProperty ecProperty = this.m_schemaFactory.CreateProperty(ecClass, propertyName, propertyType);

            return ecProperty;
            }

        #endregion
    }

    /// <summary>
    /// Sorts schema file names by version descending; null names sort last.
    /// </summary>
    internal class SchemaVersionComparer : IComparer<String>
        {
        #region IComparer<T> Members

        public int Compare(String fileName1, String fileName2)
            {

            if (null == fileName1)
                {
                if (null == fileName2)
                    {
                    return 0;
                    }

                // Positive puts fileName1 after fileName2, pushing nulls to the end.
                return 1;
                }

            if (null == fileName2)
                {
                return -1;
                }

            int fileVersionMajor, fileVersionMinor;
            int compareVersionMajor, compareVersionMinor;

            // Names that do not parse compare as version 0.0, so they sort after valid versions.
            VersionFromFilename(out fileVersionMajor, out fileVersionMinor, fileName1);
            VersionFromFilename(out compareVersionMajor, out compareVersionMinor, fileName2);

            if (fileVersionMajor != compareVersionMajor)
                {
                // Reversed on purpose: a higher version in fileName2 yields 1, giving descending
                // order.
                if (compareVersionMajor > fileVersionMajor)
                    {
                    return 1;
                    }

                return -1;
                }

            if (fileVersionMinor != compareVersionMinor)
                {
                if (compareVersionMinor > fileVersionMinor)
                    {
                    return 1;
                    }

                return -1;
                }

            return 0;
            }

        /// <summary>
        /// Reads "…Name.MM.mm.ecschema.xml" from the end, so dots inside the schema name do not
        /// matter; e.g. "A.B.02.05.ecschema.xml" gives 2 and 5.
        /// </summary>
        private void VersionFromFilename(out int versionMajor, out int versionMinor, string fileName)
            {
            versionMajor = 0;
            versionMinor = 0;
            string[] fileNameParts = fileName.Split('.');

            int index = fileNameParts.Length - 1;
            // Suffix checks are case-sensitive, unlike the case-insensitive search in
            // TryGetFromExactMatchCacheByFilename; other casings yield 0.0.
            if (!fileNameParts[index--].Equals("xml"))
                {
                return;
                }

            if (!fileNameParts[index--].Equals("ecschema"))
                {
                return;
                }

            try
                {
                // Minor is parsed first; if it parses but major fails, minor keeps its value and
                // major stays 0.
                versionMinor = Int32.Parse(fileNameParts[index--]);
                versionMajor = Int32.Parse(fileNameParts[index--]);
                }
            catch (Exception e)
                {
                // Parse failures are passed to the handling policy instead of escaping the
                // comparer.
                HandlingPolicy.Apply(e);
                }

            return;
            }
        #endregion
        }
    }
