using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Return codes used here: 0 success, 1 null or empty input, 13 directory could not be created,
    /// 20 existing file could not be removed, 21 missing or unreadable map content. Other values
    /// come straight from the map object.
    /// </summary>
    public static class SchemaMapHelper
    {
        #region Public Methods

        /// <summary>
        /// Get SchemaMap
        /// </summary>
        /// <param name="sourceSchema">The required source schema</param>
        /// <param name="targetSchema">The required target schema</param>
        /// <param name="statusCode">The status code (optional)</param>
        /// <returns>the SchemaMap object</returns>
        /// <remarks>
        /// This method will create a new SchemaMap object based on the input and 
        /// any existing IECSchemaMap objects contained in any custom attribute object of the provided target schema
        /// </remarks>
        public static IECSchemaMap GetSchemaMap(IECSchema sourceSchema, IECSchema targetSchema, out int statusCode)
        {
            SchemaMap schemaMap = new SchemaMap(sourceSchema, targetSchema, out statusCode);
            return schemaMap;
        }

        /// <summary>
        /// Get SchemaMap
        /// </summary>
        /// <param name="sourceSchemaPath">The path to the source schema</param>
        /// <param name="sourceSchemaFullName">The full source schema name</param>
        /// <param name="targetSchemaPath">The path to the target schema</param>
        /// <param name="targetSchemaFullName">The full target schema name</param>
        /// <param name="statusCode">The status code</param>
        /// <returns>the SchemaMap object</returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaPath, string sourceSchemaFullName, string targetSchemaPath, string targetSchemaFullName, out int statusCode)
        {
            SchemaMap schemaMap = new SchemaMap(sourceSchemaPath, sourceSchemaFullName, targetSchemaPath, targetSchemaFullName, out statusCode);
            return schemaMap;
        }

        /// <summary>
        /// Get SchemaMap
        /// </summary>
        /// <param name="sourceSchemaFullName">The full source schema name</param>
        /// <param name="targetSchemaFullName">The full target schema name</param>
        /// <param name="sourceSchemaNamespacePrefix">the namespace prefix of the source schema or null</param>
        /// <param name="targetSchemaNamespacePrefix">the namespace prefix of the target schema or null</param>
        /// <returns>the SchemaMap object</returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix)
        {
            SchemaMap schemaMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            return schemaMap;
        }

        /// <summary>
        /// Get SchemaMap
        /// </summary>
        /// <param name="sourceSchemaFullName">The full source schema name</param>
        /// <param name="targetSchemaFullName">The full target schema name</param>
        /// <param name="sourceSchemaNamespacePrefix">the namespace prefix of the source schema or null</param>
        /// <param name="targetSchemaNamespacePrefix">the namespace prefix of the target schema or null</param>
        /// <param name="classMappings">a list of class mappings that define more granular class to class mappings outside of those declared in the custom attributes of the source and target schemas. If two maps are found for the same class, the one from these mappings will be chosen</param>
        /// <returns>the SchemaMap object</returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix, IList<ClassMap> classMappings)
        {
            SchemaMap schemaMap = null;
            // A null list falls back to the constructor that uses only the maps declared in the
            // schemas' custom attributes.
            if (null == classMappings)
                schemaMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            else
                schemaMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix, classMappings);
            return schemaMap;
        }

        /// <summary>
        /// Writes the schema map to a string
        /// </summary>
        /// <param name="schemaMapObject"></param>
        /// <param name="result">The string in which the result is written to</param>
        /// <returns>Returns an integer value signifying the success (= 0) or failure (> 0) of the operation.</returns>
        public static int WriteSchemaMapToString(IECSchemaMap schemaMapObject, out string result)
        {
            // Result is set before any early return, so callers never get null even on failure.
            result = string.Empty;

            if (null == schemaMapObject)
            {
                return 1;
            }

            Instance.IECInstance schemaMap;
            // A non-zero status from the map object is returned to the caller unchanged.
            int status = schemaMapObject.GetECInstanceValue(out schemaMap);
            if (status != 0)
                return status;

            if (null == schemaMap)
            {
                return 21;
            }

            XML.ECInstanceXmlStringWriter serializer = new XML.ECInstanceXmlStringWriter();
            result = serializer.Serialize(schemaMap);
            return 0;
        }

        /// <summary>
        /// Writes the schema map to a file
        /// </summary>
        /// <param name="schemaMapObject"></param>
        /// <param name="path">the path to the file.</param>
        /// <returns>Returns an integer value signifying the success (= 0) or failure (> 0) of the operation.</returns>
        public static int WriteSchemaMapToFile(IECSchemaMap schemaMapObject, string path)
        {
            if (null == schemaMapObject)
            {
                return 1;
            }

            // Get schema map object into a string
            string result; 
            // Serialization runs before the old file is deleted, so a serialization
            // failure leaves any previous file at the path untouched.
            int status = WriteSchemaMapToString(schemaMapObject, out result);
            if (status != 0)
                return status;

            // An existing file is deleted before writing. The second check catches a file that
            // still exists after Delete returns.
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            if (System.IO.File.Exists(path))
            {
                return 20;
            }

            // A bare file name gives an empty directory path, which is taken as the current directory.
            string directoryPath = System.IO.Path.GetDirectoryName(path);
            if (directoryPath == string.Empty)
                directoryPath = System.IO.Directory.GetCurrentDirectory();
            try
            {
                // CreateDirectory does nothing if the directory already exists; the Exists check
                // covers a path that still is not a directory afterwards.
                System.IO.Directory.CreateDirectory(directoryPath);
                if (!System.IO.Directory.Exists(directoryPath))
                {
                    return 13;
                }
            }
            catch (System.IO.IOException)
            {
                return 13;
            }
            catch (ArgumentException)
            {
                return 13;
            }

            //Write schema map string to the specified file
            System.IO.StreamWriter sw = new System.IO.StreamWriter(path);
            sw.Write(result);
            sw.Close();
            sw.Dispose();
            return 0;
        }

        /// <summary>
        /// Reads an .ecschemamap file and converts it into a schemaMap object
        /// </summary>
        /// <param name="filePath">Full path to file which needs to be read in.</param>
        /// <param name="schemaMap">the schemaMap object retrieved from the file</param>
        /// <returns>Returns an integer value signifying the success (= 0) or failure (> 0) of the operation.</returns>
        public static int ReadSchemaMapFromFile(string filePath, out IECSchemaMap schemaMap)
        {
            schemaMap = null;
            if (String.IsNullOrEmpty(filePath))
            {
                return 1;
            }

            if (!System.IO.File.Exists(filePath))
            {
                return 21;
            }

            // An empty file is reported as 21, unreadable content, not 1, invalid argument.
            string valueToConvert = System.IO.File.ReadAllText(filePath);
            if (string.IsNullOrEmpty(valueToConvert))
            {
                return 21;
            }

            int status;
            // Content is parsed against the standard ECSchemaMap schema, so maps that use other
            // classes give a null instance and code 21.
            XML.ECInstanceXmlReader xmlReader = new XML.ECInstanceXmlReader(Standards.StandardSchemas.Bentley_ECSchemaMap);
            Instance.IECInstance instance = xmlReader.Deserialize(valueToConvert);
            if (instance == null)
            {
                return 21;
            }

            //return status, schemaMap object is populated
            SchemaMap schemaMapFromFile = new SchemaMap(instance, out status);
            
            // schemaMap stays null on every failure path; it is assigned only after the map has
            // been built successfully.
            if (status != 0)
            {
                return status;
            }

            schemaMap = schemaMapFromFile;
            return 0;
        }

        /// <summary>
        /// Converts an .ecschemamap file into a schemaMap object
        /// </summary>
        /// <param name="valueToConvert">The xml read from the file you want to convert.</param>
        /// <param name="schemaMapObj">the schemaMap object converted from the file</param>
        /// <returns>Returns an integer value signifying the success (= 0) or failure (> 0) of the operation.</returns>
        public static int ReadSchemaMapFromString(string valueToConvert, out IECSchemaMap schemaMapObj)
        {
            schemaMapObj = null;

            if (string.IsNullOrEmpty(valueToConvert))
            {
                return 1;
            }

            int status;

            XML.ECInstanceXmlReader xmlReader = new XML.ECInstanceXmlReader(Standards.StandardSchemas.Bentley_ECSchemaMap);
            Instance.IECInstance instance = xmlReader.Deserialize(valueToConvert);
            if (instance == null)
            {
                // A null instance means the XML did not describe a schema map instance.
                return 21; //from xmldeserializer
            }

            //return status, schemaMap object is populated
            SchemaMap schemaMap = new SchemaMap(instance, out status);
            if (status != 0)
            {
                return status;
            }

            if (null == schemaMap)
            {
                return 21;
            }
            else
            {
                schemaMapObj = schemaMap;
                return 0;
            }
        }
        #endregion
    }
}
