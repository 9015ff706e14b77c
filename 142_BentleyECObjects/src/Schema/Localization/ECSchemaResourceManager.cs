/*
 * Supplies localized strings for one EC schema by loading a resource set for each culture from
 * files in a folder. InternalGetResourceSet first defers to an optional delegate, then checks a
 * cache keyed by culture name. After that it probes a binary .resources file, then a .resx file,
 * and finally walks up the parent cultures. GetString adds one step: a resource stored as a Guid
 * is resolved by looking up the key "GUID:{guid}" instead.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Resources;

namespace Bentley.ECObjects.Schema.Localization
    {
    public class ECSchemaResourceManager : ResourceManager
        {
        #region Private Members

        private GetResourceSet m_getResourceSet;
        private string m_resourceFolderPath;
        private string m_ecSchemaFullName;
        private Dictionary<string, ResourceSet> m_resourceSetCache;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the folder path null, so no files are probed; only the delegate, the cache or an
        /// empty set can supply resources.
        /// </summary>
        public ECSchemaResourceManager()
            {
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
            }

        public ECSchemaResourceManager(string filePath, string schemaFullName)
            {
            m_resourceFolderPath = filePath;
            m_ecSchemaFullName = schemaFullName;
            m_resourceSetCache = new Dictionary<string, ResourceSet>();
            }

        #endregion

        #region Properties

        public string SchemaFilePath
            {
            get { return m_resourceFolderPath; }
            set { m_resourceFolderPath = value; }
            }

        #endregion

        #region Methods

        public override ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            return InternalGetResourceSet(culture, createIfNotExists, tryParents);
            }

        /// <summary>
        /// When set, this delegate replaces the whole lookup in InternalGetResourceSet, including
        /// the cache.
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

        public override string GetString(string name)
            {
            return GetString(name, CultureInfo.CurrentUICulture);
            }

        public override string GetString(string name, CultureInfo culture)
            {
            object result = GetObject(name, culture);
            if (result != null)
                {
                Type resultType = result.GetType();
                string resultString = result.ToString();
                // A Guid value points to shared text: a value g leads to a second lookup of key
                // "GUID:g" in the same culture.
                if (resultType == typeof(Guid))
                    {
                    return GetString(string.Format(CultureInfo.InvariantCulture, "GUID:{0}", resultString), culture);
                    }
                else
                    if (resultType == typeof(string))
                        return resultString;
                }

            return base.GetString(name, culture);
            }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            // A null culture means the current UI culture, so the cache key below always comes
            // from a real culture.
            if (culture == null)
                {
                culture = System.Globalization.CultureInfo.CurrentUICulture;
                }
            if (m_getResourceSet != null)
                {
                return m_getResourceSet(culture, createIfNotExists, tryParents);
                }
            if (m_resourceSetCache.ContainsKey(culture.Name))
                {
                return m_resourceSetCache[culture.Name];
                }

            // The invariant culture is answered with null and never cached, even when
            // createIfNotExists is true.
            if (culture.Equals(CultureInfo.InvariantCulture))
                {
                return null;
                }

            ResourceSet resSet = null;
            // For folder "res", schema "Foo.01.00" and culture "de-DE", this gives
            // res\Foo.01.00.ecschema.de-DE.resources. The binary file is tried before the .resx
            // file of the same stem.
            var resourceSchemaBinaryFileName = m_resourceFolderPath + @"\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resources";
            var resourceSchemaRsxFileName = m_resourceFolderPath + @"\" + m_ecSchemaFullName + ".ecschema." + culture.Name + ".resx";

            if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(resourceSchemaBinaryFileName))
                {
                resSet = new ResourceSet(new ResourceReader(resourceSchemaBinaryFileName));
                }
            else
                {
                if (!string.IsNullOrEmpty(m_resourceFolderPath) && File.Exists(resourceSchemaRsxFileName))
                    {
                    resSet = new ResourceSet(new ResXResourceReader(resourceSchemaRsxFileName));
                    }
                }

            if (resSet == null)
                {
                if (tryParents)
                    {
                    CultureInfo currentCulture = culture;
                    // For example, de-DE moves to de, which is probed with a recursive call, and
                    // then to the invariant culture, which ends the loop. A set found for a parent
                    // is returned before caching, so it is stored only under the parent's name,
                    // and the child culture is probed again on its next request.
                    while (!currentCulture.Equals(CultureInfo.InvariantCulture))
                        {
                        currentCulture = currentCulture.Parent;

                        if (currentCulture != null && !currentCulture.Equals(CultureInfo.InvariantCulture))
                            {
                            resSet = InternalGetResourceSet(currentCulture, false, true);
                            if (resSet != null)
                                {
                                return resSet;
                                }
                            }
                        }
                    }
                }

            if (resSet == null)
                {
                // The empty set is cached like a real one, so when creation was requested a
                // culture with no file is probed only once.
                if (createIfNotExists)
                    {
                    resSet = new ResourceSet(new NullResourceReader());
                    }
                }

            if (resSet != null)
                {
                m_resourceSetCache.Add(culture.Name, resSet);
                }

            return resSet;
            }

        protected override string GetResourceFileName(CultureInfo culture)
            {
            return base.GetResourceFileName(culture);
            }

        #endregion
        }

    /// <summary>Resource Reader used only for Setting up an empty reuseable resource set.</summary>
    internal class NullResourceReader : System.Resources.IResourceReader
        {
        /// <summary>
        /// This dictionary stays empty, so any ResourceSet built on this reader has no entries.
        /// </summary>
        private Dictionary<string, string> m_dictionary;

        public NullResourceReader()
            {
            m_dictionary = new Dictionary<string, string>();
            }

        #region IResourceReader Members

        public void Close() {}

        public IDictionaryEnumerator GetEnumerator()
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

        public void Dispose()
            {
            // The reader holds only a dictionary, so Dispose just suppresses finalization.
            GC.SuppressFinalize(this);
            }

        #endregion
        }
    }
