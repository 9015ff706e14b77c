using System.Collections.Generic;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Implementation of <see cref="SchemaFileLocater" /> that uses a semi-colon separated list of directory search paths to locate ECSchemas.
    /// </summary>
    public class SearchPathSchemaFileLocater : SchemaFileLocater
        {
        string m_searchPath;

        /// <summary>
        /// Constructs a SearchPathSchemaFileLocater with no search path; set SearchPath before use.
        /// </summary>
        public SearchPathSchemaFileLocater ()
            {
            }

        /// <summary>
        /// Constructs a SearchPathSchemaFileLocater with a set search path.
        /// </summary>
        /// <param name="searchPath">The semi-colon separated list of directories</param>
        public SearchPathSchemaFileLocater (string searchPath)
            {
            m_searchPath = searchPath;
            }

        /// <summary>
        /// Constructs a SearchPathSchemaFileLocater with a set search path and building supplemented schemas enabled or disabled.
        /// </summary>
        /// <param name="searchPath">The semi-colon separated list of directories</param>
        /// <param name="buildSupplementedSchemas">Whether to check for ECSupplementalSchemas when locating a SupplementableSchema</param>
        public SearchPathSchemaFileLocater (string searchPath, bool buildSupplementedSchemas) : base (buildSupplementedSchemas)
            {
            m_searchPath = searchPath;
            }

        /// <summary>
        /// Gets or sets the semi-colon separated directory search paths.
        /// </summary>
        public string SearchPath
            {
            get { return m_searchPath; }
            set { m_searchPath = value; }
            }

        /// <summary>
        /// Adds a directory to the end of the search path.
        /// </summary>
        public void AddDirectory (string directory)
            {
            m_searchPath = (null == m_searchPath) ? directory : m_searchPath + ";" + directory;
            }

        /// <summary>
        /// Gets the directories of the search path.
        /// </summary>
        public IEnumerable<string> GetDirectories ()
            {
            return GetDirectories (null);
            }

        /// <summary>
        /// Only the directories of the search path are searched (empty entries are skipped by the search).
        /// </summary>
        protected override string[] GetDirectories (object context)
            {
            return GetDirectoryList (context).Split (';');
            }

        /// <summary>
        /// The search path, or an empty string when none is set.
        /// </summary>
        protected override string GetDirectoryList (object context)
            {
            return m_searchPath ?? "";
            }
        }
    }
