using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Globalization;
using System.IO;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// We want to localize ResourceStrings in an EC Schema.
    /// One problem is that an EC Schema can be anywhere and we have resource lookup requirements. 
    /// Another problem is that the EC Schemas are very dynamic, so the resource keys need to be generated,
    /// as they are dynamic themselve (in other words, we should be able to generate new resource keys if properties get added and stuff).
    /// The resource key is a combination of different elements in a schema which should make it cheap to look up information,
    /// but it is not a convenient string format.  We need to be able to generate those key value pairs and store them very easily.
    /// </summary>
    public class ECSchemaResourceManager : ResourceManager
    {
        /// <summary>
        /// When this delegate is set, it replaces the file lookup and the cache entirely.
        /// </summary>
        private GetResourceSet m_getResourceSet;
        private string m_resourceFolderPath;
        private string m_ecSchemaFullName;
        /// <summary>
        /// Entries are keyed by culture name. Once a culture is resolved, including to an empty
        /// set, the files are not read again for it.
        /// </summary>
        private Dictionary<string, ResourceSet> m_resourceSetCache;

        /// <summary>
        /// Constructor to create the resource manager.
        /// </summary>
        public ECSchemaResourceManager()
        {
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
        }

        /// <summary>
        /// Constructs a resource manager associated with the given ECSchema.
        /// </summary>
        /// <param name="filePath">Full file path to the ECSchema.  May be null if the GetResourceSetDelegate is registered.</param>
        /// <param name="schemaFullName">Full name of the schema which the resources are associated with.</param>
        public ECSchemaResourceManager(string filePath, string schemaFullName)
        {
            m_resourceFolderPath = filePath;
            m_ecSchemaFullName = schemaFullName;
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
        }

        /// <summary>
        /// Path to where the schema is located.
        /// </summary>
        public string SchemaFilePath
        {
            get { return m_resourceFolderPath; }
            set { m_resourceFolderPath = value; }
        }

        /// <summary>
        /// Her we will intercept the GetResourceSet to look it up where I want it, because the resource files aren't in the application itself.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="createIfNotExists">if set to <c>true</c> [create if not exists].</param>
        /// <param name="tryParents">if set to <c>true</c> [try parents].</param>
        /// <returns>The resource set.</returns>
        public override ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            return InternalGetResourceSet(culture, createIfNotExists, tryParents);
        }
        /// <summary>
        /// Delegate to intercept the resource set before just going off to the system to figure out the resource set.  
        /// This is because of how resource sets translate to filenames based on culture name and the assembly it is associated with.
        /// </summary>
        public GetResourceSet GetResourceSetDelegate
        {
            get { return m_getResourceSet; }
            set { m_getResourceSet = value; }
        }

        internal Dictionary<string, ResourceSet> ResourceSetCache
        {
            get { return m_resourceSetCache; }
        }

        /// <summary>
        /// Simple definition to look up the string for the current culture.
        /// </summary>
        /// <param name="name">Resource Key in this case.</param>
        /// <returns>The localized string.</returns>
        public override string GetString(string name)
        {
            // Uses the UI culture, not the formatting culture.
            return GetString(name, CultureInfo.CurrentUICulture);
        }
        /// <summary>
        /// This is where we actually implement the resource lookup filter, if necessary.
        /// </summary>
        /// <param name="name">Resource Key</param>
        /// <param name="culture">UI Culture</param>
        /// <returns>The localized string.</returns>
        public override string GetString(string name, CultureInfo culture)
        {
            // A Guid value is treated as a pointer: it is looked up again under the key
            // "GUID:<value>". String values are returned directly. Any other type falls back to
            // the base lookup.
            object o = GetObject(name, culture);

            if (null != o)
            {
                Type stringType = o.GetType();
                string stringValue = o.ToString();

                if (stringType == typeof(Guid))
                    return base.GetString(string.Format(CultureInfo.InvariantCulture, "GUID:{0}", stringValue), culture);
                else if (stringType == typeof(string))
                    return stringValue;
            }

            return base.GetString(name, culture);
        }

        /// <summary>
        /// This is where we intercept the resource set (if not done with the delegate), because the resources are located external to the application itself.
        /// If the culture isn't found, the parent cultures are tried.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="createIfNotExists">if set to <c>true</c> [create if not exists].</param>
        /// <param name="tryParents">if set to <c>true</c> [try parents].</param>
        /// <returns>The resource set.</returns>
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;

            if (m_getResourceSet != null)
                return m_getResourceSet(culture, createIfNotExists, tryParents);

            // The cache is checked before the invariant-culture test. Only resolved sets are ever
            // cached.
            if (m_resourceSetCache.ContainsKey(culture.Name))
                return m_resourceSetCache[culture.Name];

            // The invariant culture has no resource file beside the schema, so it resolves to null
            // here.
            if (culture.Equals(CultureInfo.InvariantCulture))
                return null;

            ResourceSet resourceSet = null;

            // File names have the form "<folder>\<schemaFullName>.ecschema.<culture>.resources".
            // Example: "C:\s\Foo.01.00.ecschema.de-DE.resources".
            string resourceFile_resources
                = m_resourceFolderPath + "\\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resources";
            string resourceFile_resx
                = m_resourceFolderPath + "\\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resx";

            // The binary .resources file takes priority over a .resx file for the same culture.
            if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(resourceFile_resources))
                resourceSet = new ResourceSet(new ResourceReader(resourceFile_resources));
            else if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(resourceFile_resx))
                resourceSet = new ResourceSet(new ResXResourceReader(resourceFile_resx));

            if (null == resourceSet)
            {
                if (tryParents)
                {
                    CultureInfo parentCulture = culture;
                    // Walks up to parent cultures and stops before the invariant culture. Example:
                    // de-DE tries de, which in turn tries its own parents.
                    while (!parentCulture.Equals(CultureInfo.InvariantCulture))
                    {
                        parentCulture = parentCulture.Parent;
                        if (null != parentCulture && !parentCulture.Equals(CultureInfo.InvariantCulture))
                        {
                            // A parent found this way is cached under the parent's name only, so
                            // the child culture is searched again on the next call.
                            resourceSet = InternalGetResourceSet(parentCulture, false, true);
                            if (null != resourceSet)
                                return resourceSet;
                        }
                    }
                }
            }

            if (null == resourceSet)
            {
                // The empty reader gives a set in which every lookup misses. The set is cached, so
                // later calls for this culture skip the file checks.
                if (createIfNotExists)
                    resourceSet = new ResourceSet(new NullResourceReader());
            }

            if (null != resourceSet)
                m_resourceSetCache.Add(culture.Name, resourceSet);

            return resourceSet;
        }
        /// <summary>
        /// Gets the name of the resource file.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <returns>The resource file name.</returns>
        protected override string GetResourceFileName(CultureInfo culture)
        {
            return base.GetResourceFileName(culture);
        }
    }

    /// <summary>
    /// Dummy resource reader to do something stable when we don't want to or can't get to an actual resource reader / resource set.
    /// </summary>
    internal class NullResourceReader : IResourceReader
    {
        private Dictionary<string, string> m_dictionary;

        /// <summary>
        /// Constructor, gets an empty dictionary.
        /// </summary>
        public NullResourceReader()
        {
            m_dictionary = new Dictionary<string, string>();
        }

        #region IResourceReader Members

        /// <summary>
        /// No state to close down.
        /// </summary>
        public void Close()
        {}

        /// <summary>
        /// Returns the dictionary iterator.
        /// </summary>
        /// <returns>The dictionary enumerator.</returns>
        public System.Collections.IDictionaryEnumerator GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Does not actually implement any resource freeing.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
