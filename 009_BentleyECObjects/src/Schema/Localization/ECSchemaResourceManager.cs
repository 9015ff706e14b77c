using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;

using Bentley.ECN;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>
    /// A custom ResourceManager which looks for a external file first
    /// </summary>
    public class ECSchemaResourceManager : ResourceManager
        {
        GetResourceSet m_getResourceSet;
        string m_resourceFolderPath;
        string m_ecSchemaFullName;
        private Dictionary<string, ResourceSet> m_resourceSetCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSchemaResourceManager"/> class.
        /// </summary>
        public ECSchemaResourceManager()
            : base()
            {
            // With this constructor the folder path stays null, so no external file is ever loaded
            // unless SchemaFilePath is set later.
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSchemaResourceManager"/> class.
        /// </summary>
        /// <param name="filePath">Please specify the file path</param>
        /// <param name="schemaFullName">Please specify the schema full name</param>
        public ECSchemaResourceManager(string filePath, string schemaFullName)
            {
            m_resourceFolderPath = filePath;
            m_ecSchemaFullName = schemaFullName;
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
            }

        /// <summary>
        /// Get and set the file path.
        /// </summary>
        public string SchemaFilePath
            {
            get { return m_resourceFolderPath; }
            // Sets already in the cache were loaded from the old folder. Changing the path does
            // not reload them.
            set { m_resourceFolderPath = value; }
            }

        /// <summary>
        /// Return the external resource set first than return the ResourceSet that was built into the assembly resource.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="createIfNotExists"></param>
        /// <param name="tryParents"></param>
        /// <returns></returns>
        public override ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            return InternalGetResourceSet(culture, createIfNotExists, tryParents);
            }

        /// <summary>
        /// Delegate to replace the default ResourceSet retreival method.
        /// </summary>
        public GetResourceSet GetResourceSetDelegate
            {
            get { return  m_getResourceSet; }
            set { m_getResourceSet = value; }
            }

        /// <summary>
        /// Copy of the _resourceSetCache in .Net's ResourceManager which the class inherits.
        /// Needed to clear the cache after copying ResourceSets into the .resources directory.
        /// </summary>
        internal Dictionary<string, ResourceSet> ResourceSetCache
            {
            // This returns the live dictionary, not a copy, so clearing it forces every culture to
            // be looked up again.
            get { return m_resourceSetCache; }
            }

        /// <summary>
        /// Overriding the GetString() function, provide an option to retreive a GUID and return it as a string value.
        /// You can then convert it back to a GUID immediately, without having to handle ANY special cases in your string management code!
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override string GetString(string name)
            {
            return GetString(name, CultureInfo.CurrentUICulture);
            }

        /// <summary>
        /// Overriding the GetString() function, provide an option to retreive a GUID and return it as a string value.
        /// You can then convert it back to a GUID immediately, without having to handle ANY special cases in your string management code!
        /// </summary>
        /// <param name="name"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override string GetString(string name, CultureInfo culture)
            {
            var resourceObject = GetObject(name, culture);
            if (null != resourceObject)
                {
                var resourceType = resourceObject.GetType();
                var resourceValue = resourceObject.ToString();
                // A Guid resource is not returned as text. Its value is formatted into a key such
                // as "GUID:" followed by the Guid text, and that key's string is looked up in the
                // same culture.
                if (resourceType == typeof(Guid))
                    return base.GetString(string.Format(CultureInfo.InvariantCulture, "GUID:{0}", resourceValue), culture);
                else if (resourceType == typeof(string))
                    return resourceValue;
                }
            return base.GetString(name, culture);
            }

        static object s_lock = new object();

        /// <summary>
        /// Gets the specified resource set using the specified culture. 
        /// This function is where the external resource set lookup takes place/
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="createIfNotExists">if set to <c>true</c> [create if not exists].</param>
        /// <param name="tryParents">if set to <c>true</c> [try parents].</param>
        /// <returns>
        /// Returns a ResourceSet. If an external ResourceSet cannot be found, then returns either
        /// a null ResourceSet or a ResourceSet as specified by using a delegate call to the 
        /// assembly's InternalGetResourceSet() call.
        /// </returns>
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            // A null culture means the current UI culture. This matches the culture used by the
            // single-argument GetString.
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;

            // When a delegate is set, it fully replaces this lookup, including the cache and the
            // external files.
            if (null != m_getResourceSet)
                return m_getResourceSet(culture, createIfNotExists, tryParents);

            //
            // If the ResourceSet has already been looked up in the current AssemblyResourceHandler, use that one.
            // Some UI Controls can be declared static so their ResourceHandles will persist beyond a locale change and a project change.
            // Like a Singleton pattern, references change but the object is still in memory and accessible.
            // To guarantee correctness in a project swap, the cache of ResourceSets must not persist across projects.
            //
            lock (s_lock)
                {
                if (m_resourceSetCache.ContainsKey(culture.Name))
                    return m_resourceSetCache[culture.Name];
                }

            // The invariant culture has no external file and is never cached. It always yields
            // null here.
            if (culture.Equals(CultureInfo.InvariantCulture))
                return null; // base call woud have thrown an exception. we might as well achieve the same 'fail' result.

            // The lock is static, so lookups are serialized across all instances. The cache is
            // checked again inside the lock so two threads cannot both load the same culture and
            // hit a duplicate key in Add.
            lock (s_lock)
                {
                ResourceSet acquiredResourceSet = null;
                if (m_resourceSetCache.TryGetValue(culture.Name, out acquiredResourceSet))
                    {

                    return acquiredResourceSet;
                    }

                // Generate the external resource path and filename as if the ecschema file globalization resource file was used.
                string rsrcPath = m_resourceFolderPath + @"\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resources";
                string rsrcPathResxFile = m_resourceFolderPath + @"\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resx";


                // A compiled .resources file wins over a .resx file with the same base name. Both
                // are skipped when no folder is set.
                if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(rsrcPath))
                    {
                    acquiredResourceSet = new ResourceSet(new ResourceReader(rsrcPath));
                    }
                else if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(rsrcPathResxFile))
                    {
                    acquiredResourceSet = new ResourceSet(new ResXResourceReader(rsrcPathResxFile));
                    }

                if (null == acquiredResourceSet)
                    {
                    if (tryParents)
                        {
                        CultureInfo itrCultureInfo = culture;
                        while (!itrCultureInfo.Equals(CultureInfo.InvariantCulture))
                            {
                            // The parent of the invariant culture is the invariant culture, so
                            // this walk ends there. For example fr-CA tries fr and then stops.
                            itrCultureInfo = itrCultureInfo.Parent;
                            if (null != itrCultureInfo && !itrCultureInfo.Equals(CultureInfo.InvariantCulture))
                                {
                                // Parents are searched with createIfNotExists false, so a missing
                                // parent never gets an empty set cached under its name. The nested
                                // call takes s_lock again, which is allowed because a Monitor lock
                                // can be re-entered by the same thread.
                                acquiredResourceSet = InternalGetResourceSet(itrCultureInfo, false, true);
                                if (null != acquiredResourceSet)
                                    {
                                    return acquiredResourceSet;
                                    }
                                }
                            }
                        }
                    }

                if (null == acquiredResourceSet)
                    {
                    //
                    // If we aren't giving up, set up a null resource set.
                    // We need to cache the null resource set for a couple reasons:
                    //  1. so that subsequent calls will not endlessly hit the above if block and attempt the external
                    //      resource lookup that is known to fail.  We've seen adverse affects on system performance.
                    //  2. so that that the results of creating (or not) a resource set are consistent between calls.
                    //
                    if (createIfNotExists)
                        {
                        // This empty set is cached, so later calls for this culture return it
                        // without touching the file system again.
                        acquiredResourceSet = new ResourceSet(new NullResourceReader());
                        }
                    }

                //
                // If the ResourceSet was acquired, add it to the cache so we don't try to look it up again.
                //
                if (null != acquiredResourceSet)
                    {
                    // The set is stored under the requested culture's name. This is the one the
                    // lookup started with, not the parent that supplied it.
                    m_resourceSetCache.Add(culture.Name, acquiredResourceSet);
                    }

                return acquiredResourceSet;
                }
            }

        protected override string GetResourceFileName(CultureInfo culture)
            {
            return base.GetResourceFileName(culture);
            }

        }
    }
