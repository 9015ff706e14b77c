using System;
using System.Collections.Generic;
using System.IO;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// Provides a way to load schemas from the specified .ecschema.xml path(s).
    /// </summary>
    public class SchemaFilePathContext : SchemaDirectoryPathContext
    {
        /// <summary>
        /// Contructor takes the path to the schema to load and other schema directories to locate
        /// referenced schemas.  This will open the ecschema.xml file and read any referenced
        /// schemas.  If referenced schemas are not found in the same directory as the schema
        /// being loaded, only the directories in the SchemaDirectoryPathContext (and its
        /// subclasses) class, this will look to the directories listed in the params list.
        /// </summary>
        /// <param name="schemaToLoadFilePath">Path to the schema file to load.</param>
        /// <param name="directoryPaths">List of directories to search for schemas.</param>
        public SchemaFilePathContext(string schemaToLoadFilePath, IList<string> directoryPaths)
            : this(schemaToLoadFilePath, null, null, directoryPaths)
        {
        }

        /// <summary>
        /// Contructor takes the path to the schema to load and other schema directories to locate
        /// referenced schemas.  This will open the ecschema.xml file and read any referenced
        /// schemas.  If referenced schemas are not found in the same directory as the schema
        /// being loaded, only the directories in the SchemaDirectoryPathContext (and its
        /// subclasses) class, this will look to the directories listed in the params list.
        /// </summary>
        /// <param name="schemaToLoadFilePath">Path to the schema file to load.</param>
        /// <param name="directoryPaths">Params list of directories to search for schemas.</param>
        public SchemaFilePathContext(string schemaToLoadFilePath, params string[] directoryPaths)
            : this(schemaToLoadFilePath, null, null, directoryPaths)
        {
        }

        /// <summary>
        /// Contructor takes the path to the schema to load and other schema directories to locate
        /// referenced schemas.  This will open the ecschema.xml file and read any referenced
        /// schemas.  If referenced schemas are not found in the same directory as the schema
        /// being loaded, only the directories in the SchemaDirectoryPathContext (and its
        /// subclasses) class, this will look to the directories listed in the params list.
        /// </summary>
        /// <param name="schemaToLoadFilePath">Path to the schema file to load.</param>
        /// <param name="onSearchingForSchemaEvent">Event that gets fired when a reference schema is being searched for.</param>
        /// <param name="onSearchedForSchemaEvent">Event that gets fired when a reference schema us located or there is an error.</param>
        /// <param name="directoryPaths">Params list of directories to search for schemas.</param>
        public SchemaFilePathContext(string schemaToLoadFilePath,
                                     SearchingForSchema onSearchingForSchemaEvent,
                                     SearchedForSchema onSearchedForSchemaEvent,
                                     params string[] directoryPaths) : this(schemaToLoadFilePath, onSearchingForSchemaEvent, onSearchedForSchemaEvent, (IList<string>) directoryPaths)
        {
        }


        /// <summary>
        /// Contructor takes the path to the schema to load and other schema directories to locate
        /// referenced schemas.  This will open the ecschema.xml file and read any referenced
        /// schemas.  If referenced schemas are not found in the same directory as the schema
        /// being loaded, only the directories in the SchemaDirectoryPathContext (and its
        /// subclasses) class, this will look to the directories listed in the params list.
        /// </summary>
        /// <param name="schemaToLoadFilePath">Path to the schema file to load.</param>
        /// <param name="onSearchingForSchemaEvent">Event that gets fired when a reference schema is being searched for.</param>
        /// <param name="onSearchedForSchemaEvent">Event that gets fired when a reference schema us located or there is an error.</param>
        /// <param name="directoryPaths">Params list of directories to search for schemas.</param>
        public SchemaFilePathContext(string schemaToLoadFilePath,
                                     SearchingForSchema onSearchingForSchemaEvent,
                                     SearchedForSchema onSearchedForSchemaEvent,
                                     IList<string> directoryPaths)
        {
            // The path must name an existing file ending in ".ecschema.xml", compared without
            // regard to case; anything else throws.
            if (PathIsFile(schemaToLoadFilePath))
            {
                SchemaToLoadFilePath = schemaToLoadFilePath;
                // The full name is taken from the file path and is the key used later by
                // LocateSchema and LocateGraph.
                SchemaToLoadFullName = ECObjects.SchemaFullNameFromFilePath(schemaToLoadFilePath);

                // Building the finder walks every reference, direct or indirect, inside this
                // constructor, so construction reads files from disk and can throw on a circular
                // reference or an invalid reference path.
                ReferenceFinder = new SchemaReferenceFinder(
                    schemaFilePath: schemaToLoadFilePath,
                    onSearchingForSchemaEvent: onSearchingForSchemaEvent,
                    onSearchedForSchemaEvent: onSearchedForSchemaEvent,
                    refPaths: directoryPaths,
                    buildSupplemented: true);

                // The finder's locater replaces any earlier one in Locaters. Its search path
                // includes the loaded file's directory and every directory where a reference was
                // found, plus the directories given.
                FileLocater = ReferenceFinder.SchemaLocater;
            }
            else
            {
                // The message contains a {0} placeholder, and the path is passed separately so
                // that ThrowingPolicy can fill it in.
                throw ThrowingPolicy.Apply(
                    new ECObjectsException.ArgumentError(
                        "The provided file path for the schema to load is not valid or does not exist : '{0}'"),
                    schemaToLoadFilePath);
            }
        }

        private static bool PathIsFile(string path)
        {
            // FileInfo throws on an empty path or a path with invalid characters before Exists is
            // ever checked.
            var fileInfo = new FileInfo(path);
            if (fileInfo.Exists && fileInfo.Name.EndsWith(".ecschema.xml", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reference Finder used to create this context with the path to the schema to load. This finds
        /// the schemas referenced by the schema file to load and properly initializes the
        /// FileLocater with the necessary search paths.
        /// </summary>
        public SchemaReferenceFinder ReferenceFinder { get; internal set; }

        /// <summary>
        /// FullName of the schema to load specified in the schema file to load
        /// </summary>
        public string SchemaToLoadFullName { get; internal set; }

        /// <summary>
        /// The file path of the schema to load.
        /// </summary>
        public string SchemaToLoadFilePath { get; internal set; }

        /// <summary>
        /// Loads the schema specified by the schema file to load.
        /// </summary>
        public IECSchema LocateSchema(SchemaMatchType matchType)
        {
            // Both overloads depend on SchemaToLoadFullName, which is set only when the
            // constructor found a valid file.
            return LocateSchema(SchemaToLoadFullName, matchType);
        }

        /// <summary>
        /// Loads the schema specified by the schema file to load and returns a schemaGraph containing that schema
        /// and its references.
        /// </summary>
        /// <returns>A schemaGraph containing the schema specified by the schema file to load</returns>
        public SchemaGraph LocateGraph(SchemaMatchType matchType)
        {
            return LocateGraph(SchemaToLoadFullName, matchType);
        }
    }
}
