using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Logging;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Transformation
    {
    public static partial class SchemaMapHelper
        {
        /// <summary>
        /// This is the generic failure code returned when there is no instance to write, the file
        /// is missing or empty, or deserialization fails.
        /// </summary>
        private const int FailureStatus = 21;

        /// <summary>
        /// Creates an object of type <see cref="IECSchemaMap"/> using two <see cref="Bentley.ECObjects.Schema.IECSchema IECSchemas"/> as inputs and 
        /// having <see cref="IECSchemaMap.ConversionType"/> set to <see cref="SchemaTransformationConversionType.Default"/>
        /// </summary>
        /// <param name="sourceSchema">The source schema.</param>
        /// <param name="targetSchema">The target schema.</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term>Possible Result Codes</term>
        /// <description>Description</description>
        /// </listheader>
        /// <item>
        /// <term>SUCCESS(00)</term>
        /// <description>Returned when <see cref="IECSchemaMap"/> is successfully created.</description>
        /// </item>
        /// <item>
        /// <term>SCHEMA_NULL_OR_EMPTY(01)</term>
        /// <description>Returned when any one of the source or target schemas is <see langword="null"/>.</description>
        /// </item>
        /// <item>
        /// <term>INVALID_PROP_TYPE_FOR_SERIALIZATION(05)</term>
        /// <description>If the schemaMaps <see cref="IECSchemaMap.ConversionType"/> property comes back with a <see langword="null"/> 
        /// or there are no values in it.</description>
        /// </item>
        /// <item>
        /// <term>INVALID_SEARCH_STRING(11)</term>
        /// <description>Returned when the <see cref="IECSchemaMap.IgnorePropertyValueRegEx"/> is not a valid regex pattern.</description>
        /// </item>
        /// </list></returns>
        public static IECSchemaMap GetSchemaMap (IECSchema sourceSchema, IECSchema targetSchema, out int statusCode)
            {
            // The SchemaMap constructor does all the validation; the code is passed through
            // untouched and the map is returned even when the code is not success.
            SchemaMap schemaMapFromSchemas = new SchemaMap (sourceSchema, targetSchema, out statusCode);
            return schemaMapFromSchemas;
            }
        /// <summary>
        /// Creates an object of type <see cref="IECSchemaMap"/> using two schema path strings and two schema full name as inputs and 
        /// having <see cref="IECSchemaMap.ConversionType"/> set to <see cref="SchemaTransformationConversionType.Default"/>.
        /// </summary>
        /// <param name="sourceSchemaPath">The source schema path.</param>
        /// <param name="sourceSchemaFullName">Full name of the source schema.</param>
        /// <param name="targetSchemaPath">The target schema path.</param>
        /// <param name="targetSchemaFullName">Full name of the target schema.</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term>Possible Result Codes</term>
        /// <description>Description</description>
        /// </listheader>
        /// <item>
        /// <term>SCHEMA_PATH_BAD(13)</term>
        /// <description>returned when one of more of the schema paths are invalid (e.g. points to a directory that doesnt actually exist).</description>
        /// </item>
        /// <item>
        /// <term>SCHEMA_NAME_NULL_OR_EMPTY(02)</term>
        /// <description>returned when one or more of the schema full names are null.</description>
        /// </item>
        /// <item>
        /// <term>SCHEMA_CANNOT_BE_LOCATED(20)</term>
        /// <description>Returned if any one of the schemas could not be located based on the path and full name provided.</description>
        /// </item>
        /// <item>
        /// <term>SCHEMA_NULL_OR_EMPTY(01)</term>
        /// <description>Returned when any one of the source or target schemas is <see langword="null"/>.</description>
        /// </item>
        /// <item>
        /// <term>INVALID_PROP_TYPE_FOR_SERIALIZATION(05)</term>
        /// <description>If the schemaMaps <see cref="IECSchemaMap.ConversionType"/> property comes back with a <see langword="null"/> 
        /// or there are no values in it.</description>
        /// </item>
        /// <item>
        /// <term>INVALID_SEARCH_STRING(11)</term>
        /// <description>Returned when the <see cref="IECSchemaMap.IgnorePropertyValueRegEx"/> is not a valid regex pattern.</description>
        /// </item>
        /// </list></returns>
        // ReSharper disable InconsistentNaming
        public static IECSchemaMap GetSchemaMap (string sourceSchemaPath, string sourceSchemaFullName, string targetSchemaPath, string targetSchemaFullName, out int statusCode)
            // ReSharper restore InconsistentNaming
            {
            // Path and name checks happen inside SchemaMap; callers must test statusCode before
            // using the returned map.
            SchemaMap schemaMapFromSchemas = new SchemaMap (sourceSchemaPath, sourceSchemaFullName, targetSchemaPath, targetSchemaFullName, out statusCode);
            return schemaMapFromSchemas;
            }

        /// <summary>
        /// Creates an object of type <see cref="IECSchemaMap"/> and having <see cref="IECSchemaMap.ConversionType"/> set to <see cref="SchemaTransformationConversionType.Default"/>
        /// </summary>
        /// <param name="sourceSchemaFullName">Full namespacePrefix.name.version of the source schema.</param>
        /// <param name="targetSchemaFullName">Full namespacePrefix.name.version of the target schema.</param>
        /// <param name="sourceSchemaNamespacePrefix">Namespace prefix for the source schema.</param>
        /// <param name="targetSchemaNamespacePrefix">Namespace prefix for the target schema.</param>
        // ReSharper disable InconsistentNaming
        public static IECSchemaMap GetSchemaMap (string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix)
            // ReSharper restore InconsistentNaming
            {
            SchemaMap schemaMapFromSchemas = new SchemaMap (sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            return schemaMapFromSchemas;
            }
        /// <summary>
        /// Creates an object of type <see cref="IECSchemaMap"/> and having <see cref="IECSchemaMap.ConversionType"/> set to <see cref="SchemaTransformationConversionType.Default"/>
        /// </summary>
        /// <param name="sourceSchemaFullName">Full namespacePrefix.name.version of the source schema.</param>
        /// <param name="targetSchemaFullName">Full namespacePrefix.name.version of the target schema.</param>
        /// <param name="sourceSchemaNamespacePrefix">Namespace prefix for the source schema.</param>
        /// <param name="targetSchemaNamespacePrefix">Namespace prefix for the target schema.</param>
        /// <param name="classMappings">An <see cref="IList&lt;ClassMap&gt;"/> containing class maps which should be added to the schema map when it is created.</param>
        public static IECSchemaMap GetSchemaMap (string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix, IList<ClassMap> classMappings)
            {
            SchemaMap schemaMapFromSchemas = null;
            // A null list of class mappings picks the constructor without mappings instead of
            // passing null on.
            if (classMappings == null)
                schemaMapFromSchemas = new SchemaMap (sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix);
            else
                schemaMapFromSchemas = new SchemaMap (sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix, classMappings);
            return schemaMapFromSchemas;
            }

        /// <summary>
        /// Writes the string representation of a Schema Map Object to a file.
        /// </summary>
        /// <param name="schemaMapObject">An object implementing IECSchemaMap.</param>
        /// <param name="path">Path of the file to write.</param>
        /// <returns>
        /// A status code.
        /// </returns>
        /// <result>
        /// <list type="table">
        /// <listheader>
        /// <term>Possible Result Codes</term>
        /// <description>Description</description>
        /// </listheader>
        /// <item>
        /// <term><paramref name="schemaMapObject"/> is <see langword="null"/> (<see cref="int">int</see> value 1)</term>
        /// <description>Returned when <paramref name="schemaMapObject"/> is <see langword="null"/>.</description>
        /// </item>
        /// <item>
        /// <term><see cref="ECObjectsStatus.DirectoryNotFound">DIRECTORY_NOT_FOUND</see> (<see cref="int">int</see> value 13)</term>
        /// <description>Returned while trying to create the schemaMap physical file.</description>
        /// </item>
        /// <item>
        /// <term><see cref="ECObjectsStatus.TargetFileAlreadyExists">TARGET_FILE_ALREADY_EXISTS</see> (<see cref="int">int</see> value 20)</term>
        /// <description>returned when the <paramref name="path"/> refers to an already existing file that could not be removed.</description>
        /// </item>
        /// <item>
        /// <term>Any other status returned by <see cref="WriteSchemaMapToString"/></term>
        /// <description>Returned when <paramref name="schemaMapObject"/> could not be converted to a string.</description>
        /// </item>
        /// </list>
        /// </result>
        public static int WriteSchemaMapToFile (IECSchemaMap schemaMapObject, string path)
            {
            if (schemaMapObject == null)
                return ((int)ECObjectsStatus.NullSource);

            string xmlString;
            // Serialization runs before any existing file is deleted, so a failure here leaves
            // that file in place.
            int status = WriteSchemaMapToString (schemaMapObject, out xmlString);
            if (status != (int)ECObjectsStatus.Success)
                return status;

            // Any existing file is deleted before the directory is checked.
            if (System.IO.File.Exists (path))
                System.IO.File.Delete (path);

            // A file that survives deletion leads to TargetFileAlreadyExists rather than an
            // overwrite attempt.
            if (System.IO.File.Exists (path))
                return ((int)ECObjectsStatus.TargetFileAlreadyExists);

            // A path with no directory part gives an empty directory, which is taken as the
            // current directory.
            string directory = System.IO.Path.GetDirectoryName (path);
            if (directory == string.Empty)
                directory = System.IO.Directory.GetCurrentDirectory ();

            try
                {
                // CreateDirectory does nothing when the directory already exists, so this also
                // checks an existing directory.
                System.IO.Directory.CreateDirectory (directory);
                if (!System.IO.Directory.Exists (directory))
                    {
                    return (int)ECObjectsStatus.DirectoryNotFound;
                    }
                }
            catch (System.IO.IOException)
                {
                return (int)ECObjectsStatus.DirectoryNotFound;
                }
            catch (ArgumentException)
                {
                return (int)ECObjectsStatus.DirectoryNotFound;
                }

            // StreamWriter writes UTF-8; if Write throws, the writer is not closed on that path.
            System.IO.StreamWriter sw = new System.IO.StreamWriter (path);

            sw.Write (xmlString);
            sw.Close ();
            sw.Dispose ();
            return ((int)ECObjectsStatus.Success);
            }
        /// <summary>
        /// Reads a schema map from a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="schemaMap">The schema map.</param>
        public static int ReadSchemaMapFromFile (string filePath, out IECSchemaMap schemaMap) {
            schemaMap = null;
            // Null or empty paths give NullSource (1), matching the string reader.
            if (String.IsNullOrEmpty (filePath))
                return (int)ECObjectsStatus.NullSource;
            // A missing file gives 21 rather than a directory or file-specific code.
            if (!System.IO.File.Exists (filePath))
                return FailureStatus;
            string contents = System.IO.File.ReadAllText (filePath);
            if (string.IsNullOrEmpty(contents))
                return FailureStatus;
            // Deserialization is bound to the standard schema-map schema, so XML for any other
            // schema does not produce a usable instance.
            ECInstanceXmlReader reader = new ECInstanceXmlReader (StandardSchemas.Bentley_ECSchemaMap);
            try {
                // Only ECObjectsException is caught; XML parse errors or other exceptions
                // propagate to the caller.
                IECInstance instance = reader.Deserialize (contents);
                int status;
                // The cast throws InvalidCastException if the deserialized instance is not an
                // IECNamedValueContainer, and a null instance is passed on unchecked.
                SchemaMap map = new SchemaMap ((IECNamedValueContainer)instance, out status);
                if (status != (int)ECObjectsStatus.Success)
                    return status;
                // The out value is assigned only on success, so it stays null on every failure
                // path.
                schemaMap = map;
                }
            catch (ECObjectsException) {
                return FailureStatus;
                }
            return (int)ECObjectsStatus.Success;
            }
        /// <summary>
        /// Reads a ECSchemaMap object from the given string
        /// </summary>
        /// <param name="valueToConvert">String from which ECSchemaMap has to be retrieved.</param>
        /// <param name="schemaMapObj">Receives the schema map read from the string.</param>
        /// <returns>
        /// A status code.
        /// </returns>
        /// <result>
        /// <list type="table">
        /// <listheader>
        /// <term>Possible Result Codes</term>
        /// <description>Description</description>
        /// </listheader>
        /// <item>
        /// <term><paramref name="valueToConvert"/> is <see langword="null"/> (<see cref="int">int</see> 1)</term>
        /// <description>Returned when any <paramref name="valueToConvert"/> is <see langword="null"/>.</description>
        /// </item>
        /// <item>
        /// <term>(<see cref="int">int</see> value 21)</term>
        /// <description>Returned when <paramref name="valueToConvert"/> yields no instance or <paramref name="schemaMapObj"/> could not be created.</description>
        /// </item>
        /// </list>
        /// </result>
        public static int ReadSchemaMapFromString (string valueToConvert, out IECSchemaMap schemaMapObj)
            {
            schemaMapObj = null;
            if (String.IsNullOrEmpty(valueToConvert))
                {
                return ((int)ECObjectsStatus.NullSource);
                }

            IECSchemaMap schemaToReturn = null;
            int status;

            // Unlike ReadSchemaMapFromFile, this has no try/catch, so deserialization exceptions
            // reach the caller.
            ECInstanceXmlReader reader = new ECInstanceXmlReader (StandardSchemas.Bentley_ECSchemaMap);
            IECInstance instance = reader.Deserialize (valueToConvert);
            // A null result is reported as 21 before the cast, so the constructor is never given
            // null here.
            if (instance == null)
                return FailureStatus;

            IECSchemaMap schemaMap = new SchemaMap ((IECNamedValueContainer)instance, out status);
            if (status != (int)ECObjectsStatus.Success)
                return status;

            // This is a defensive check; a constructor result is never null, so this branch is
            // reached only if the code above changes.
            if (schemaMap == null)
                {
                return FailureStatus;
                }
            schemaToReturn = schemaMap;

            schemaMapObj = schemaToReturn;
            return ((int)ECObjectsStatus.Success);

            }

        }
    }
