using System;
using System.IO;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema.ClassDerivation;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// This provides a helper method for generating <see cref="SchemaMap"/>s from two simple files.
    /// </summary>
    public static class SchemaMapHelper
    {
        /// <summary>
        /// Status codes returned by the methods below; 0 means success, and codes returned by
        /// SchemaMap calls are passed on unchanged.
        /// </summary>
        private const int StatusSuccess = 0;
        private const int StatusNullOrInvalidArgument = 1;
        private const int StatusFailedToCreatePath = 13;
        private const int StatusUnableToOverwriteFile = 20;
        private const int StatusInvalidInput = 21;

        /// <summary>
        /// Generates a <see cref="SchemaMap"/> contract from existing <see cref="IECSchema"/>s.
        /// </summary>
        /// <param name="sourceSchema"></param>
        /// <param name="targetSchema"></param>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public static IECSchemaMap GetSchemaMap(IECSchema sourceSchema, IECSchema targetSchema, out int statusCode)
        {
            SchemaMap sMap = new SchemaMap(sourceSchema, targetSchema, out statusCode);

            return sMap;
        }

        /// <summary>
        /// Generates a <see cref="SchemaMap"/> contract from two simple files.  First, reads these instances into memory and converts them to ECObjects instances, and from there into a <see cref="SchemaMap"/>.
        /// </summary>
        /// <param name="sourceSchemaPath">The full file path to the source schema XML.</param>
        /// <param name="sourceSchemaFullName"></param>
        /// <param name="targetSchemaPath">The full file path to the target schema XML.</param>
        /// <param name="targetSchemaFullName"></param>
        /// <returns></returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaPath, string sourceSchemaFullName,
            string targetSchemaPath, string targetSchemaFullName, out int statusCode)
        {
            SchemaMap sMap = new SchemaMap(sourceSchemaPath, sourceSchemaFullName, targetSchemaPath, targetSchemaFullName, out statusCode);
            return sMap;
        }

        /// <summary>
        /// Builds a <see cref="SchemaMap"/> from two schemas, looking up the schemas from using the standard schema locaters.
        /// </summary>
        /// <param name="sourceSchemaFullName">Full name of the source schema.</param>
        /// <param name="targetSchemaFullName">Full name of the target schema.</param>
        /// <param name="sourceSchemaNamespacePrefix"></param>
        /// <param name="targetSchemaNamespacePrefix"></param>
        /// <returns></returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaFullName,
                                                string targetSchemaFullName,
                                                string sourceSchemaNamespacePrefix,
                                                string targetSchemaNamespacePrefix)
        {
            SchemaMap sMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            return sMap;
        }

        /// <summary>
        /// Builds a <see cref="SchemaMap"/> from two schemas, optionally using the supplied class mappings.
        /// </summary>
        /// <param name="sourceSchemaFullName"></param>
        /// <param name="targetSchemaFullName"></param>
        /// <param name="sourceSchemaNamespacePrefix"></param>
        /// <param name="targetSchemaNamespacePrefix"></param>
        /// <param name="classMappings"></param>
        /// <returns></returns>
        public static IECSchemaMap GetSchemaMap(string sourceSchemaFullName,
                                                string targetSchemaFullName,
                                                string sourceSchemaNamespacePrefix, 
                                                string targetSchemaNamespacePrefix,
                                                IList<ClassMap> classMappings)
        {
            SchemaMap sMap = null;
            if (classMappings == null)
                sMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            else
                sMap = new SchemaMap(sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix, classMappings);
            return sMap;
        }

        /// <summary>
        /// Writes the passed in schemaMapObject into an XML string.
        /// </summary>
        public static int WriteSchemaMapToString(IECSchemaMap schemaMapObject, out string result)
        {
            // result is always set, so callers get an empty string on every failure path.
            result = String.Empty;
            if (schemaMapObject == null)
                return StatusNullOrInvalidArgument;

            IECInstance instanceToSerialize;
            // A non-zero code from the map is returned as is.
            int status = schemaMapObject.GetECInstanceValue(out instanceToSerialize);
            if (status != StatusSuccess)
                return status;

            if (instanceToSerialize == null)
                return StatusInvalidInput;

            // Serializes the instance into xml text
            ECInstanceXmlStringWriter instanceWriter = new ECInstanceXmlStringWriter();
            result = instanceWriter.Serialize(instanceToSerialize);

            return StatusSuccess;
        }

        /// <summary>
        /// Writes the passed in SchemaMap object to a file at the specified path.  If a file is already present at that path, it will be overwritten.
        /// </summary>
        public static int WriteSchemaMapToFile(IECSchemaMap schemaMapObject, string path)
        {
            if (schemaMapObject == null)
                return StatusNullOrInvalidArgument;

            // The old file is deleted first, and if it still exists afterwards the write is
            // abandoned and no map is serialized.
            if (File.Exists(path))
                File.Delete(path);

            if (File.Exists(path))
                return StatusUnableToOverwriteFile;

            // Path.GetDirectoryName returns null for a root path, which CreateDirectory rejects
            // with an ArgumentException, caught below.
            string directoryPath = Path.GetDirectoryName(path);
            try
            {
                Directory.CreateDirectory(directoryPath);
                if (!Directory.Exists(directoryPath))
                    return StatusFailedToCreatePath;
            }
            catch (IOException)
            {
                return StatusFailedToCreatePath;
            }
            catch (ArgumentException)
            {
                return StatusFailedToCreatePath;
            }

            string result;
            // Serialization happens after the directory exists and the old file is gone, so a
            // serialization failure leaves no file at the path.
            int writeStatus = WriteSchemaMapToString(schemaMapObject, out result);

            if (writeStatus != StatusSuccess)
                return (writeStatus);

            StreamWriter write = new StreamWriter(path);
            write.Write(result);
            write.Close();
            write.Dispose();

            return StatusSuccess;
        }

        /// <summary>
        /// Reads a SchemaMap (in XML format) from the specified FilePath.  If the file does not exist, or is empty, or does not represent a valid SchemaMap, returns a non-zero status code, otherwise zero.
        /// </summary>
        public static int ReadSchemaMapFromFile(string filePath, out IECSchemaMap schemaMap)
        {
            schemaMap = null;
            if (string.IsNullOrEmpty(filePath))
                return StatusNullOrInvalidArgument;

            if (!File.Exists(filePath))
                return StatusInvalidInput;

            // A file that exists but is empty counts as invalid input, not a bad argument.
            string valueToConvert = File.ReadAllText(filePath);
            if (string.IsNullOrEmpty(valueToConvert))
                return StatusInvalidInput;

            int schemaMapStatus;

            // The reader is bound to the standard schema-map schema, so only XML in that shape can
            // deserialize.
            ECInstanceXmlReader r = new ECInstanceXmlReader(StandardSchemas.Bentley_ECSchemaMap);
            try
            {
                IECInstance instance = r.Deserialize(valueToConvert);

                SchemaMap map = new SchemaMap(instance, out schemaMapStatus);

                if (schemaMapStatus != StatusSuccess)
                    return (schemaMapStatus);

                schemaMap = map;
            }
            catch (ECObjectsException)
            {
                // Only ECObjectsException is turned into a status; other exceptions from reading
                // pass through to the caller.
                return StatusInvalidInput;
            }

            return StatusSuccess;
        }

        /// <summary>
        /// Converts the given xml string into its schema map object form.
        /// </summary>
        public static int ReadSchemaMapFromString(string valueToConvert, out IECSchemaMap schemaMapObj)
        {
            schemaMapObj = null;
            if (string.IsNullOrEmpty(valueToConvert))
                return StatusNullOrInvalidArgument;

            int schemaMapStatus;
            ECInstanceXmlReader r = new ECInstanceXmlReader(StandardSchemas.Bentley_ECSchemaMap);
            // Unlike the file variant, no exception is caught here, so a deserialization failure
            // reaches the caller.
            IECInstance instance = r.Deserialize(valueToConvert);

            if (instance == null)
                return StatusInvalidInput;

            SchemaMap map = new SchemaMap(instance, out schemaMapStatus);

            if (schemaMapStatus != StatusSuccess)
                return (schemaMapStatus);

            if (map == null)
                return StatusInvalidInput;

            // schemaMapObj stays null on every failure path and is set only on success.
            schemaMapObj = map;
            return StatusSuccess;
        }
    }
}
