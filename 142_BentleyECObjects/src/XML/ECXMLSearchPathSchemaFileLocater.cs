using System.Collections.Generic;
using System.Text;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Implementation of <see cref="ECXmlSchemaFileLocater" /> that uses a semi-colon separated list of directory search paths to locate ECSchemas.
    /// </summary>
    public class ECXmlSearchPathSchemaFileLocater : ECXmlSchemaFileLocater
        {
        string m_searchPath;

        /// <summary>
        /// Constructs an ECXmlSearchPathSchemaFileLocater, with all default values.  This constructor should be used only when the SearchPath will be set.
        /// </summary>
        public ECXmlSearchPathSchemaFileLocater ()
            {
            // This constructor and every other constructor that is not given a caching flag turn
            // caching of supplemented schemas on.
            CacheSupplementalSchemas = true;
            }

        /// <summary>
        /// Constructs an ECXmlSearchPathSchemaFileLocater, with specified values for building and caching supplemental schemas.  This constructor should be used only when the SearchPath will be set.
        /// </summary>
        /// <param name="buildSupplementedSchemas">Whether to check for ECSupplementalSchemas when locating an SupplementableSchema</param>
        /// <param name="cacheSupplementalSchemas">Whether built supplemented SupplementableSchemas will be cached in this <see cref="ECXmlSearchPathSchemaFileLocater"/>.</param>
        public ECXmlSearchPathSchemaFileLocater (bool buildSupplementedSchemas, bool cacheSupplementalSchemas) : base (buildSupplementedSchemas)
            {
            CacheSupplementalSchemas = cacheSupplementalSchemas;
            }

        /// <summary>
        /// Constructs an ECXmlSearchPathSchemaFileLocater with all default values.
        /// </summary>
        /// <param name="directorySearchPaths">The search paths to locate ECSchemas.</param>
        public ECXmlSearchPathSchemaFileLocater (params string[] directorySearchPaths)
            : this (GetSearchPathFromArray (directorySearchPaths))
            {
            }

        /// <summary>
        /// Constructs an ECXmlSearchPathSchemaFileLocater with all default values.
        /// </summary>
        /// <param name="directorySearchPaths">The search paths to locate ECSchemas.</param>
        public ECXmlSearchPathSchemaFileLocater (IList<string> directorySearchPaths)
            : this (GetSearchPathFromList (directorySearchPaths))
            {
            }

        /// <summary>
        /// Constructs an ECXmlSchemaFileLocater with a set search path
        /// </summary>
        /// <param name="searchPath">The semi-colon separated list of directories</param>
        public ECXmlSearchPathSchemaFileLocater (string searchPath)
            {
            // A null search path is allowed. GetDirectoryList then reports it as an empty string.
            this.SearchPath = searchPath;
            CacheSupplementalSchemas = true;
            }

        /// <summary>
        /// Constructs an ECXmlSchemaFileLocater with a set search path and building supplemented schemas enabled or disabled
        /// </summary>
        /// <param name="searchPath">The semi-colon separated list of directories</param>
        /// <param name="buildSupplementedSchemas">Whether to check for ECSupplementalSchemas when locating an SupplementableSchema</param>
        public ECXmlSearchPathSchemaFileLocater (string searchPath, bool buildSupplementedSchemas)
            : base (buildSupplementedSchemas)
            {
            this.SearchPath = searchPath;
            CacheSupplementalSchemas = true;
            }

        /// <summary>
        /// Constructs an ECXmlSchemaFileLocater with a set search path and building supplemented schemas enabled or disabled and supplemented schema caching enabled or disabled
        /// </summary>
        /// <param name="searchPath">The semi-colon separated list of directories</param>
        /// <param name="buildSupplementedSchemas">Whether to check for ECSupplementalSchemas when locating an SupplementableSchema</param>
        /// <param name="cacheSupplementalSchemas">Whether built supplemented SupplementableSchemas will be cached in this <see cref="ECXmlSearchPathSchemaFileLocater"/></param>
        public ECXmlSearchPathSchemaFileLocater (string searchPath, bool buildSupplementedSchemas, bool cacheSupplementalSchemas)
            : base (buildSupplementedSchemas)
            {
            this.SearchPath = searchPath;
            CacheSupplementalSchemas = cacheSupplementalSchemas;
            }

        /// <summary>
        /// Gets or sets the directory search paths.
        /// </summary>
        public string SearchPath
            {
            get { return m_searchPath; }
            set { m_searchPath = value; }
            }

        /// <summary>
        /// Adds a directory to the existing search path
        /// </summary>
        /// <param name="directory">The fully qualified path to the directory where ECSchemas may reside</param>
        public void AddDirectory(string directory)
            {
            // With no path set yet, the directory becomes the whole path, so the result has no
            // leading ';'.
            if (null == this.SearchPath)
                {
                this.SearchPath = directory;
                }
            else
                {
                this.SearchPath += ";" + directory;
                }
            }

        /// <summary>
        /// Adds directories to the existing search path
        /// </summary>
        /// <param name="directories">An IList of paths to directories where ECSchemas may reside</param>
        public void AddDirectories(IList<string> directories)
            {
            // Adding {"B","C"} to "A" gives "A;B;C;". The joined list always ends with ';'.
            if (null == this.SearchPath)
                {
                this.SearchPath = GetSearchPathFromList(directories);
                }
            else
                {
                this.SearchPath += ";" + GetSearchPathFromList(directories);
                }
            }


        /// <summary>
        /// Gets the directory search paths.
        /// </summary>
        public IEnumerable<string> GetDirectories()
            {
            return GetDirectories(null);
            }

        /// <summary>
        /// Gets the list of directories to use in the search.
        /// </summary>
        /// <param name="context">Ignored (always pass null)</param>
        protected override string[] GetDirectories (object context)
            {
            // GetDirectoryList returns "" rather than null here, so this branch always splits.
            string directorySearchPath = GetDirectoryList (context);
            if (null != directorySearchPath)
                {
                // A trailing ';' leaves an empty last entry. For example, "A;B;" splits into "A",
                // "B" and "".
                List<string> directorySearchPaths = new List<string> (directorySearchPath.Split (';'));
                return directorySearchPaths.ToArray ();
                }
            else
                {
                return null;
                }
            }

        /// <summary>
        /// Gets the string list of directories to use in the search.
        /// </summary>
        /// <param name="context">Ignored (allows overriding in derived classes)</param>
        protected override string GetDirectoryList (object context)
            {
            if (null != this.SearchPath)
                {
                return this.SearchPath;
                }
            else
                {
                // An empty string stands in for an unset path, so callers never receive null from
                // this method.
                return "";
                }
            }

        private static string GetSearchPathFromArray(string[] directorySearchPaths)
            {
            return GetSearchPathFromList(new List<string>(directorySearchPaths));
            }

        /// <summary>
        /// Appends ';' after every entry, including the last. An empty list gives "".
        /// </summary>
        private static string GetSearchPathFromList(IList<string> searchPaths)
            {
            StringBuilder directorySearchPath = new StringBuilder();

            foreach (string directory in searchPaths)
                {
                directorySearchPath.Append(directory + ";");
                }

            return directorySearchPath.ToString();
            }

        }
    }
