using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using System.Text.RegularExpressions;
using System.IO.Compression;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Resolves only the schema names listed in Initialize; any other name returns null at once so
    /// that other locaters can handle it.
    /// </summary>
    internal class StandardSchemaLocater : SearchPathSchemaFileLocater
        {
        // This schema locater loads standard schemas that are stored in the ECObjectsStandardSchemas directory which
        // is held directly under of the directory where the EC DLLs are located. It uses the default SearchPathSchemaFileLocater
        // to search the standard parent folder and if it doesn't find what it needs there, it examines the standard schemas stored 
        // as resources in the ECObjects DLL and loads from there.  The standard schemas should be kept up-to-date in the physical files
        // and in the resources on an ongoing basis
        internal const string SCHEMA_EXTENSION = ".ecschema.xml";
        internal const string SCHEMA_LOCATION = "ECObjectsStandardSchemas\\";
        internal const string UNIT_SCHEMAS_LOCATION = "ECObjectsStandardSchemas\\LibraryUnits\\";

        private string m_ecObjectsDllLocation;

        private Dictionary<string, string> m_ecObjectsStandardSchemas;

        public StandardSchemaLocater ()
            {
            Initialize ();
            // The file search path holds two folders joined by ';', the standard schema folder and
            // its LibraryUnits subfolder, both under the directory this assembly was loaded from.
            SearchPath = System.IO.Path.Combine (m_ecObjectsDllLocation, SCHEMA_LOCATION) + ";" + System.IO.Path.Combine (m_ecObjectsDllLocation, UNIT_SCHEMAS_LOCATION);
            }

        public Dictionary<string, string> StandardSchemaNames
            {
            get { return m_ecObjectsStandardSchemas; }
            }

        /// <summary>
        /// Lookup order is the match-type cache, then the under-construction cache, then the search
        /// path on disk, and last the embedded resource. A disk copy always wins over an embedded
        /// one.
        /// </summary>
        public override IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            string minorVersion = null;
            // minorVersion is the version of the embedded copy, used below to build the embedded
            // resource name, for example "Units_Schema.01.00.ecschema.xml".
            if (!m_ecObjectsStandardSchemas.TryGetValue (schemaName, out minorVersion))
                return null;
            IDictionary<string, IECSchema> cache = GetCacheFromMatchType (matchType);
            IECSchema cachedSchema = null;
            // The file name template also serves as the cache key and as a regex pattern, so the
            // match type decides how loosely the version is matched.
            string schemaFileName = GetFileNameTemplate (schemaName, versionMajor, versionMinor, matchType);
            if (cache.TryGetValue (schemaFileName, out cachedSchema))
                return cachedSchema;

            string exactIdentifier;
            Regex schemaNameMatcher = new Regex (schemaFileName);
            // look in construction cache for any matches - don't call base because it will cache a value that we may want to override
            if (TryGetFromUnderConstructionCache (schemaNameMatcher, out exactIdentifier, out cachedSchema))
                return cachedSchema;

            // Without this call the base lookup would cache a null result, and that cached miss
            // would hide the embedded copy on later lookups.
            DoNotCacheNextSchemaIfNull ();
            // first, look in the standard search path for standard schemas
            IECSchema foundSchema = base.LocateSchema (schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
            if (foundSchema != null)
                {
                ECObjects.Logger.info ("The schema '{0}' was loaded from the file system using the search path {1}", foundSchema.FullName, SearchPath);
                // we found a specific matching schema version somewhere on the search path.  Return it.
                return foundSchema;
                }

            // The embedded copy is used only if its fixed version satisfies the requested version
            // and match type, as the IsMatch test checks.
            string embeddedIdentifier = schemaName + "." + minorVersion + SCHEMA_EXTENSION;
            bool alreadyLoaded = false;
            if (schemaNameMatcher.IsMatch (embeddedIdentifier))
                {
                IDictionary<string, IECSchema> exactCache = GetCacheFromMatchType (SchemaMatchType.Exact);
                // first check to see if it has already been loaded into this context as the exact version with major and minor versions EXACTLY matching what was asked for.
                if (!exactCache.TryGetValue (embeddedIdentifier, out foundSchema) || foundSchema == null)
                    {
                    // Next, look for the precise schema in the ECObjects DLL and load it if found.
                    TryFindSchemaInDLL (exactIdentifier, out foundSchema);
                    }

                if (foundSchema != null)
                    {
                    string actualIdentifier = schemaFileName;
                    // For a non-exact match the found schema's real version can differ from the
                    // request, so its exact key is rebuilt from the schema itself for caching.
                    if (matchType != SchemaMatchType.Exact)
                        {
                        // We have to generate the actual exact key of the schema we found because it is probably a Minimum match
                        actualIdentifier = GetFileNameTemplate (foundSchema.Name, foundSchema.VersionMajor, foundSchema.VersionMinor, SchemaMatchType.Exact);                        
                        }

                    ECObjects.Logger.info ("The schema '{0}' was loaded from Bentley.ECObjects.2.0.dll", foundSchema.FullName);

                    // Caches under both the requested key and the exact key, so later exact and
                    // looser requests both hit the cache.
                    CacheSchema (ref foundSchema, matchType, cache, schemaFileName, actualIdentifier);

                    return foundSchema;
                    }
                }
            return null;
            }

        /// <summary>
        /// Maps the pattern to an embedded resource name first, because the under-construction
        /// cache is keyed by resource name.
        /// </summary>
        private static bool TryGetFromUnderConstructionCache (Regex schemaMatcher, out string underConstructionCacheKey, out IECSchema schema)
            {
            Assembly ecObjectsAssembly; 
            if (TryGetMatchingResourceName (schemaMatcher, out ecObjectsAssembly, out underConstructionCacheKey))
                {
                return TryGetSchemaFromUnderConstructionCache (underConstructionCacheKey, out schema);
                }

            schema = null;
            return false;
            }

        public override int GetPriority (object context)
            {
            // Fixed priority that decides where this locater sits relative to other locaters.
            return 998;
            }

        private bool TryFindSchemaInDLL (string resourceName, out IECSchema foundSchema)
            {
            if (null == resourceName)
                {
                foundSchema = null;
                return false;
                }

            Assembly ecObjectsAssembly = Assembly.GetExecutingAssembly ();
            // The return value records whether this call took the under-construction cache; the
            // cache is cleared afterwards only in that case, so a nested load does not clear an
            // outer one.
            var schemaNameAvailable = ObtainUnderConstructionCache();
            SetUnderConstructionCacheKeyForCurrentSchema(resourceName);
            try
                {
                GetSchemaFromDll (resourceName, ecObjectsAssembly, out foundSchema);
                }
            catch (Exception)
                {
                // On failure the cache is always cleared before rethrowing, so a half-built schema
                // is never left in it.
                ClearUnderConstructionCache();
                throw;
                }
            if (schemaNameAvailable)
                ClearUnderConstructionCache();

            return (null != foundSchema);
            }

        /// <summary>
        /// Using a provided regex, determine whether there is a matching embedded schema resource name.
        /// </summary>
        /// <param name="resourceNameMatcher">A regex to match the schema resource name.</param>
        /// <param name="ecObjectsAssembly">The ECObjects Assembly.</param>
        /// <param name="matchingName">The matching name if one was found. If none was found, returns NULL.</param>
        /// <returns>Whether a matching embedded resource was found.</returns>
        /// <exception cref="SchemaNotFound">If no embedded resources at all were found in the ECObjects Assembly.</exception>
        private static bool TryGetMatchingResourceName (Regex resourceNameMatcher, out Assembly ecObjectsAssembly, out string matchingName)
            {
            ecObjectsAssembly = Assembly.GetExecutingAssembly ();
            string[] names = ecObjectsAssembly.GetManifestResourceNames ();
            if (names == null)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound ("No Schemas were found as embedded resources in the ECObjects DLL."));
                }

            foreach (var name in names)
                {
                // The first matching resource wins, in the order the assembly lists its resources.
                if (resourceNameMatcher.IsMatch (name))
                    {
                    matchingName = name;
                    return true;
                    }
                }

            matchingName = null;
            return false;
            }

        private void GetSchemaFromDll(string dllSchemaName, Assembly ecObjectsAssembly, out IECSchema foundSchema)
            {
            foundSchema = null;
            using (var schemaStream = ecObjectsAssembly.GetManifestResourceStream(dllSchemaName))
                {
                if (null == schemaStream)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound("Could not find expected resource " + dllSchemaName + " in the loaded Assembly: " + ecObjectsAssembly.Location +
                                                         "\\" + ecObjectsAssembly.GetName() + ", Assemblies original location: " +ecObjectsAssembly.CodeBase + "\\" + ecObjectsAssembly.GetName()));
                    }
                // look for any files that are .Deflate files i.e., embedded resources that are compressed schemas because they will not deserialize correctly without first 
                // being decompressed
                if (String.Compare(Path.GetExtension(dllSchemaName), ".Deflate", true, CultureInfo.InvariantCulture) == 0)
                    {
                    using (var decompressedSchemaStream = DecompressSchema(schemaStream))
                        using (var schemaReader = new ECSchemaXmlStreamReader(decompressedSchemaStream, this))
                            {
                            ECObjects.Logger.debug("Loading '{0}' from {1}", dllSchemaName, ecObjectsAssembly.CodeBase);
                            foundSchema = schemaReader.Deserialize();
                            }
                    }
                else
                using (var schemaReader = new ECSchemaXmlStreamReader(schemaStream, this))
                    {
                    ECObjects.Logger.debug("Loading '{0}' from {1}", dllSchemaName, ecObjectsAssembly.CodeBase);
                    foundSchema = schemaReader.Deserialize();
                    }
                }
            }

        /// <summary>
        /// Reads the whole deflated stream into memory in 1000-byte reads, doubling the buffer when
        /// fewer than 1000 free bytes remain. For example, after 9100 bytes, 9100 + 1000 &gt;
        /// 10000, so the buffer grows to 20000.
        /// </summary>
        private MemoryStream DecompressSchema (Stream stream)
            {
            // read a stream, decompress it via a new DeflateStream
            var deflatedStream = new DeflateStream(stream, CompressionMode.Decompress);

            // then read into a memory stream which is returned for use as input into the ECSchemaXmlReader object.
            var currentSize = 10000;
            byte[] buffer = new byte[currentSize];
            var index = 0;
            var size = 0;
            while (true)
                {
                int num = deflatedStream.Read(buffer, index, 1000);
                if (num <= 0)
                    {
                    break;
                    }
                size += num;

                index += num;
                if (index + 1000 > currentSize)
                    {
                    byte[] buffer2 = new byte[currentSize * 2];
                    Array.Copy(buffer, buffer2, buffer.Length);
                    buffer = buffer2;
                    currentSize *= 2;
                    }
                }
            // Only the first size bytes are real data; the rest of the buffer is unused space.
            return new MemoryStream(buffer, 0, size);
            }

        private void Initialize ()
            {
            m_ecObjectsDllLocation = GetECObjectsAssemblyDirectory ();

            // Maps each schema name to the version of its embedded copy. Dictionary.Add throws if
            // a name is added twice.
            m_ecObjectsStandardSchemas = new Dictionary<string, string> ();
            m_ecObjectsStandardSchemas.Add ("Bentley_Standard_CustomAttributes", "01.04");
            m_ecObjectsStandardSchemas.Add ("Bentley_Standard_Classes", "01.00");
            m_ecObjectsStandardSchemas.Add ("Bentley_Common_Classes", "01.00");
            m_ecObjectsStandardSchemas.Add ("Bentley_ECSchemaMap", "01.00");
            m_ecObjectsStandardSchemas.Add ("Dimension_Schema", "01.00");
            m_ecObjectsStandardSchemas.Add ("iip_mdb_customAttributes", "01.00");
            m_ecObjectsStandardSchemas.Add ("KindOfQuantity_Schema", "01.01");
            m_ecObjectsStandardSchemas.Add ("rdl_customAttributes", "01.00");
            m_ecObjectsStandardSchemas.Add ("SIUnitSystemDefaults", "01.00");
            m_ecObjectsStandardSchemas.Add ("Unit_Attributes", "01.00");
            m_ecObjectsStandardSchemas.Add ("Units_Schema", "01.00");
            m_ecObjectsStandardSchemas.Add ("USCustomaryUnitSystemDefaults", "01.00");
            m_ecObjectsStandardSchemas.Add ("EditorCustomAttributes", "01.00");
            }

        private string GetECObjectsAssemblyDirectory ()
            {
            string regularPath = Assembly.GetExecutingAssembly ().CodeBase;
            regularPath = System.IO.Path.GetDirectoryName (regularPath.Substring (regularPath.IndexOf (":///") + 4));
            return regularPath;
            }

        }
    }
