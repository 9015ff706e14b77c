using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Globalization;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A subclass of System.Resources.ResourceManager.  This class is different, because it reads the resources
    /// from the specified file path.  If no resource file is found there, it returns an empty resource set.
    /// </summary>
    public class ECSchemaResourceManager : ResourceManager
        {
        /// <summary>
        /// The directory can be null when the parameterless constructor is used. In that case every
        /// resource set comes back empty.
        /// </summary>
        private string m_resourceFilePath;
        private string m_ecSchemaFullName;

        /// <summary>
        /// Constructor
        /// </summary>
        public ECSchemaResourceManager ()
            {
            }

        /// <summary>
        /// Constructor taking the directory of the resource files and the full name of the schema.
        /// </summary>
        /// <param name="filePath">Directory holding the schema's resource files.</param>
        /// <param name="schemaFullName">Full name of the schema.</param>
        public ECSchemaResourceManager (string filePath, string schemaFullName)
            {
            this.m_resourceFilePath = filePath;
            this.m_ecSchemaFullName = schemaFullName;
            }

        /// <summary>
        /// Set or get the ResourceFilePath.  This directory is the base path used when retrieving
        /// resources for localizable schemas.  File names for resources must have this format:
        /// schemaFullName.ecschema.cultureName.resx or schemaFullName.ecschema.cultureName.resources.
        /// </summary>
        public string SchemaFilePath
            {
            get
                {
                return m_resourceFilePath;
                }
            set
                {
                m_resourceFilePath = value;
                }
            }

        /// <summary>
        /// Returns the resource set for the given culture, read from the schema's resource files.
        /// </summary>
        /// <param name="culture">Culture whose resources are retrieved.</param>
        /// <param name="createIfNotExists">Passed on to InternalGetResourceSet.</param>
        /// <param name="tryParents">Passed on to InternalGetResourceSet.</param>
        /// <returns>The resource set for the culture.</returns>
        public override System.Resources.ResourceSet GetResourceSet (CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            // The check has to come before InternalGetResourceSet, which builds paths from
            // culture.Name and would otherwise fail with a null reference.
            if (culture == null)
                throw new ArgumentNullException ("culture");

            // Every call reads the files again, because the override never caches what it returns.
            // The flags are passed along but do not change the result.
            return InternalGetResourceSet (culture, createIfNotExists, tryParents);
            }

        /// <summary>
        /// Reads the binary resource file of the culture if present, else the XML resource file,
        /// else returns an empty resource set.
        /// </summary>
        /// <param name="culture">Culture whose resources are retrieved.</param>
        /// <param name="createIfNotExists">Not used.</param>
        /// <param name="tryParents">Not used.</param>
        /// <returns>The resource set for the culture.</returns>
        protected override System.Resources.ResourceSet InternalGetResourceSet (CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
            // Both paths share one prefix, so a schema "S.01.00" with culture "de-DE" in directory
            // "C:\r" gives "C:\r\S.01.00.ecschema.de-DE.resources" and the matching ".resx". An
            // invariant culture has an empty Name, which yields "S.01.00.ecschema..resources".
            string binaryExtFilePath = this.m_resourceFilePath + "\\" + this.m_ecSchemaFullName + ".ecschema." + culture.Name + ".resources";
            string xmlExtFilePath = this.m_resourceFilePath + "\\" + this.m_ecSchemaFullName + ".ecschema." + culture.Name + ".resx";

            // The binary file is checked first, so when both files exist the .resx file is never
            // read. An empty or null directory skips both files and falls through to the empty
            // set.
            if ((!String.IsNullOrEmpty (this.m_resourceFilePath)) && (File.Exists (binaryExtFilePath)))
                {
                using (ResourceReader reader = new ResourceReader (binaryExtFilePath))
                    return new System.Resources.ResourceSet (reader);
                }

            if ((!String.IsNullOrEmpty (this.m_resourceFilePath)) && (File.Exists (xmlExtFilePath)))
                return new System.Resources.ResourceSet (new ResXResourceReader (xmlExtFilePath));

            // return empty resource set
            return new System.Resources.ResourceSet (new NullResourceReader());
            }

        /// <summary>
        /// Returns the base class' resource file name.
        /// </summary>
        /// <param name="culture">Culture of the resource file.</param>
        /// <returns>The resource file name.</returns>
        protected override string GetResourceFileName (CultureInfo culture)
            {
            // The base name is never used for loading, because InternalGetResourceSet builds its
            // own paths.
            return base.GetResourceFileName (culture);
            }
        }

    /// <summary>
    /// This reader stands in for a missing resource file. It yields no entries, so every lookup
    /// returns null rather than throwing.
    /// </summary>
    internal class NullResourceReader : IResourceReader
        {
        private Dictionary<string, string> m_dictionary;
        public NullResourceReader ()
            {
            this.m_dictionary = new Dictionary<string, string>();
            }
        #region IResourceReader Members

        public void Close ()
            {
            }

        public IDictionaryEnumerator GetEnumerator ()
            {
            return m_dictionary.GetEnumerator();
            }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return m_dictionary.GetEnumerator();
            }

        #endregion

        #region IDisposable Members

        public void Dispose ()
            {
            // No finalizer or unmanaged state exists here, so Dispose has nothing to release.
            GC.SuppressFinalize (this);
            }

        #endregion
        }
    }
