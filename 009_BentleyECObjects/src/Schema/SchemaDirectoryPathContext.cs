using System;
using System.Collections.Generic;
using System.IO;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// Extends LocaterContext and provides a way to load schemas from the specified paths.
    ///	All .ecschema.xml files in the directories tree are searched.
    /// </summary>
    public class SchemaDirectoryPathContext : SchemaLocaterContext
    {
        private SearchPathSchemaFileLocater m_fileLocater;

        /// <summary>
        /// Constructor takes a params list of directories.
        /// </summary>
        /// <param name="directoryPaths">params list of directories</param>
        /// <exception cref="ArgumentNullException">Thrown if directoryPaths == null</exception>
        public SchemaDirectoryPathContext(params string[] directoryPaths)
            : this((IList<string>) directoryPaths)
        {
        }

        /// <summary>
        /// Constructor takes a list of directories.
        /// </summary>
        /// <param name="directoryPaths">List of directories each of which will be recursively searched for schemas.</param>
        /// <exception cref="ArgumentNullException">Thrown if directoryPaths is null</exception>
        public SchemaDirectoryPathContext(IList<string> directoryPaths) : base()
        {
            // A null list is rejected, while an empty list is accepted and leaves the locater with
            // no directories.
            if (null == directoryPaths)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("directoryPaths", "You cannot pass a null directory path"));
            }

            // Directories are registered before the locater is added to Locaters, so the locater
            // is already populated when it joins the list.
            InitializeLocaterWith(directoryPaths);

            // Reading FileLocater has already added a newly created locater to Locaters, so this
            // call can add the same locater a second time.
            Locaters.Add(FileLocater);
        }

        /// <summary>
        /// This constructor does not call the FileLocater property to initialize the FileLocater. This is done by the
        /// Compatibility Context which initializes the FileLocater with a String (unlike this class) and so cannot use the InitializeLocaterWith
        /// </summary>
        protected SchemaDirectoryPathContext() : base()
        {
        }

        private void InitializeLocaterWith(IList<string> directoryPaths)
        {
            foreach (string directory in directoryPaths)
            {
                AddDirectoryPathToLocater(directory);
            }
        }

        private void AddDirectoryPathToLocater(string directory)
        {
            // The check compares the directory against each registered directory, so only an
            // exact match is treated as present and is skipped.
            if (PathRegisteredWithFileLocater(directory))
            {
                return;
            }

            // A path to a file or to a missing directory only produces a warning and is never
            // added, so construction does not fail on bad paths.
            if (Directory.Exists(directory))
            {
                FileLocater.AddDirectory(directory);
            }
            else
            {
                ECObjects.Logger.warning("A path was given to SchemaDirectoryPathContext that was a file path or path that doesn't exist : '{0}'", directory);
            }
        }

        private bool PathRegisteredWithFileLocater(string directory)
        {
            // With no search path yet registered, nothing can match, so the directory is treated
            // as new.
            if (string.IsNullOrEmpty(FileLocater.SearchPath))
                return false;

            foreach (string registered in FileLocater.GetDirectories())
            {
                if (string.Equals(registered, directory, StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The DirectoryPaths associated with this locater
        /// </summary>
        public IEnumerable<string> DirectoryPaths
        {
            get
            {
                return FileLocater.GetDirectories();
            }
        }

        /// <summary>
        /// File Locater associated with the DirectoryPaths
        /// </summary>
        public SearchPathSchemaFileLocater FileLocater
        {
            get
            {
                // The locater is created on first access and added to Locaters at that moment, so
                // merely reading the property changes the Locaters list.
                if (m_fileLocater == null)
                {
                    m_fileLocater = new SearchPathSchemaFileLocater();
                    Locaters.Add(m_fileLocater);
                }
                return m_fileLocater;
            }
            protected set
            {
                // A null assignment is ignored and the current locater stays in place.
                if (value != null)
                {
                    if (m_fileLocater != null)
                    {
                        // The old locater is removed before the new one is added, so Locaters
                        // never holds both at once.
                        Locaters.Remove(m_fileLocater);
                    }
                    m_fileLocater = value;
                    Locaters.Add(m_fileLocater);
                }
            }
        }
    }
}
