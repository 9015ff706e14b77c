using System.Globalization;
using System.IO;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    ///<summary>
    /// Static class for saving ECSheamas to and from the file system.
    ///</summary>
    public static class SchemaFile
        {
        /// <summary>
        /// Saves the specific schema to directory specified by destination.
        /// </summary>
        /// <param name="schema">The schema to be saved.</param>
        /// <param name="destination">Destination directory for the schema to be saved.</param>
        public static void Save(this IECSchema schema, string destination)
            {
            // The file name is the schema's full name plus ".ecschema.xml", the same pattern
            // LoadGraph searches for. FileMode.Create overwrites an existing file of that name.
            var filePath = Path.Combine(destination, schema.FullName + ".ecschema.xml");
            using (var fileStream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                using (var xmlStreamWriter = new ECSchemaXmlStreamWriter(fileStream))
                    xmlStreamWriter.Serialize(schema);
                }
            }

        /// <summary>
        /// Saves the schema graph to directory specified by destination. Will not save standard schemas by default.
        /// </summary>
        /// <param name="graph">The schema graph to be saved.</param>
        /// <param name="destination">Destination directory for the schema graph to be saved.</param>
        /// <param name="includeStandardSchemas">If <see langword="true"/> include standard schemas in save.</param>
        public static void Save(this SchemaGraph graph, string destination, bool includeStandardSchemas = false)
            {
            // The directory is checked once, before the loop, so a missing directory fails before
            // any file is written.
            if (!Directory.Exists(destination))
                {
                throw ThrowingPolicy.Apply(
                    new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Could not save the schema graph because the directory '{0}' does not exist", destination)));
                }
            foreach (IECSchema schema in graph.AllSchemas)
                {
                // Standard schemas are skipped unless the caller asks for them.
                if (!includeStandardSchemas && StandardSchemas.IsStandardSchema(schema.Name))
                    continue;
                
                Save(schema, destination);
                }
            }

        /// <summary>
        /// Loads the schema from the specified full path.
        /// </summary>
        /// <param name="fullPath">Full Path to the schema. (Ex: C:\temp\schema1.ecschema.xml)</param>
        public static IECSchema Load(string fullPath)
            {
            SchemaFilePathContext context = new SchemaFilePathContext(fullPath);
            return context.LocateSchema(SchemaMatchType.Exact);
            }

        /// <summary>
        /// Loads the graph from the specified full path.
        /// </summary>
        /// <param name="fullPath">Full path to the schema. (Ex: C:\temp\schema1.ecschema.xml)</param>
        /// <returns>A shcema graph with the loaded schema and any dependant schemas.</returns>
        /// <remarks>This method only loads the schema at the specified path. To load all schemas in a
        /// directory, use <see cref="SchemaFile.LoadGraph(string, SearchOption)"/></remarks>
        public static SchemaGraph LoadGraph(string fullPath)
            {
            SchemaFilePathContext context = new SchemaFilePathContext(fullPath);
            // The located schema is discarded. The graph gathered by the context, including
            // referenced schemas, is what the caller gets.
            context.LocateSchema(SchemaMatchType.Exact);
            return context.LocatedSchemaGraph;
            }

        /// <summary>
        /// Loads all ec schema files in the directory specified.
        /// </summary>
        /// <param name="directoryPath">Directory to look for schemas.</param>
        /// <param name="directorySearchOption">Whether or not to also resursively search child directories.</param>
        /// <returns>A SchemaGraph containing all of schemas in the directory.</returns>
        public static SchemaGraph LoadGraph(string directoryPath, SearchOption directorySearchOption)
            {
            // An empty path is rejected too, with the same exception type as null.
            if (string.IsNullOrEmpty(directoryPath))
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("directoryPath"));
            
            var context = new SchemaDirectoryPathContext(new[] { directoryPath });

            // With SearchOption.AllDirectories, child directories are searched recursively.
            string[] schemaPaths = System.IO.Directory.GetFiles(directoryPath, "*.ecschema.xml", directorySearchOption);
            foreach (var path in schemaPaths)
                {
                string schemaFullName = ECObjects.SchemaFullNameFromFilePath(path);
                // Every file is located by the full name derived from its path. Schemas already
                // pulled in as references end up in the same graph.
                context.LocateSchema(schemaFullName, SchemaMatchType.Exact);
                }
            return context.LocatedSchemaGraph;
            }
        }
}
