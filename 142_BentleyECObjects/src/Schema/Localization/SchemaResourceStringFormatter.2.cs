using System;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>   This class is used to provide key values that are used by the ECSchema Resource Generator to read/write the ECSchema and supplimental schema resource files.
    ///     Note: Culture support is just handled by supplying the culture name to the GetString functions.  </summary>
    internal class SchemaResourceStringFormatter
        {
        /// <summary>
        /// Keys use ':' between schema, class and property and '.' before the attribute name, for
        /// example "Standard:S.01.00:Pipe:Length.DisplayLabel".
        /// </summary>
        internal const string STANDARD = "Standard";
        internal const string CUSTOM = "Custom";
        internal const string DISPLAYLABEL = "DisplayLabel";
        internal const string DESCRIPTION = "Description";
        internal const string SOURCEROLELABEL = "SourceRoleLabel";
        internal const string TARGETROLELABEL = "TargetRoleLabel";

        internal const string COLONSEPERATOR = ":";
        internal const string DOTSEPERATOR = ".";
        internal const string GUID = "GUID";

        public static string FormatSchemaDescription(string schemaFullName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DESCRIPTION;
            }

        public static string FormatSchema(string schemaFullName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName;
            }

        public static string FormatProperty(string schemaFullName, string className, string propertyName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName;
            }

        /// <summary>
        /// Returns the number of parts recognised, counting the prefix. For example
        /// "Standard:S:C:P.Description" gives 5. A dot inside the schema full name is not split,
        /// because only the fourth colon part is split on '.'. A null key throws.
        /// </summary>
        public static int Parse(string key, out string prefix, out string schemaFullName, out string className, out string propertyName, out string attribute)
            {
            string[] splitKeyPortions;
            string[] splitKeyEnd;
            string[] seperator = { COLONSEPERATOR };
            string[] smallSeperator = { DOTSEPERATOR };
            prefix = schemaFullName = className = propertyName = attribute = null;
            splitKeyPortions = key.Split(seperator, StringSplitOptions.None);

            if (splitKeyPortions.Length > 0)
                prefix = splitKeyPortions[0];
            if (splitKeyPortions.Length > 1)
                schemaFullName = splitKeyPortions[1];
            if (splitKeyPortions.Length > 2)
                className = splitKeyPortions[2];
            if (splitKeyPortions.Length > 3)
                {
                splitKeyEnd = splitKeyPortions[3].Split(smallSeperator, StringSplitOptions.None);
                if (splitKeyEnd.Length > 0)
                    propertyName = splitKeyEnd[0];
                if (splitKeyEnd.Length > 1)
                    attribute = splitKeyEnd[1];

                // Adds 3 for prefix, schema and class, plus the pieces of the fourth part after
                // splitting on '.'.
                return 3 + splitKeyEnd.Length;
                }

            return splitKeyPortions.Length;
            }

        /// <summary>   Returns a key:
        ///     Standard:{SchemaFullName}.DisplayLabel
        ///     The Value part is not formatted and is not part of this class!  </summary>
        public static string FormatSchemaDisplayLabel(string schemaFullName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DISPLAYLABEL;
            }

        /// <summary>   Returns a formatted string for a class related key.
        ///     Standard:{SchemaFullName}:{ClassName}  </summary>
        public static string FormatClass(string schemaFullName, string className)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className;
            }

        /// <summary>   Returns a formatted description for the specified class.
        ///     Standard:{schemaFullName}:{className}.Description  </summary>
        public static string FormatClassDescription(string schemaFullName, string className)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DESCRIPTION;
            }

        /// <summary>   Returns a formatted display label for the specified class.
        ///     Standard:{schemaFullName}:{className}.DisplayLabel  </summary>
        public static string FormatClassDisplayLabel(string schemaFullName, string className)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DISPLAYLABEL;
            }

        /// <summary>   Returns formatted key:
        ///     Standard:{SchemaFullName}:{RelationshipName}.SourceRoleLabel  </summary>
        public static string FormatRelationshipClassSourceRoleLabel(string schemaFullName, string relationshipClassName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + SOURCEROLELABEL;
            }

        /// <summary>   Returns formatted key:
        ///     Standard:{SchemaFullName}:{RelationshipName}.TargetRoleLabel  </summary>
        public static string FormatRelationshipClassTargetRoleLabel(string schemaFullName, string relationshipClassName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + TARGETROLELABEL;
            }

        /// <summary>   Returns a string for the formatted description key value pair.
        ///     Standard:{SchemaFullName}:{className}:{propertyName}.Description  </summary>
        public static string FormatPropertyDescription(string schemaFullName, string className, string propertyName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DESCRIPTION;
            }

        /// <summary>   Returns a key string for the specific property:
        ///     Standard:{SchemaFullName}:{className}:{propertyName}.DisplayLabel  </summary>
        public static string FormatPropertyDisplayLabel(string schemaFullName, string className, string propertyName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DISPLAYLABEL;
            }

        /// <summary>   Returns a formatted string for the GUID lable that will be referenced in the ECSchema resource file.
        ///     GUID:{GUIDValue}  </summary>
        public static string FormatGUIDLabel(string guidValue)
            {
            return GUID + COLONSEPERATOR + guidValue;
            }

        }
    }
