/*
 * Builds the colon- and dot-separated resource keys under which localized schema, class,
 * relationship-role and property strings are looked up, and splits such keys back into their
 * parts. Colons separate schema, class and property names, while a trailing dot part names the
 * attribute, such as Description or DisplayLabel. Parse follows the same layout, so changing a
 * separator here changes both directions.
 */
using System;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// Convenience class for creating schema resource strings
    /// </summary>
    internal class SchemaResourceStringFormatter
    {
        /// <summary>
        /// Every Format method except FormatGUIDLabel begins its key with this prefix.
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

        /// <summary>
        /// The attribute is joined with a dot, not a colon, so "Foo" gives
        /// "Standard:Foo.Description".
        /// </summary>
        public static string FormatSchemaDescription(string schemaFullName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DESCRIPTION;
        }

        public static string FormatSchema(string schemaFullName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName;
        }

        /// <summary>
        /// A property key has four colon parts; for example, "Foo", "Pipe" and "Length" give
        /// "Standard:Foo:Pipe:Length".
        /// </summary>
        public static string FormatProperty(string schemaFullName, string className, string propertyName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName;
        }

        /// <summary>
        /// Parses an ECSchemaResourceKey and returns the individual parts of the key.
        /// </summary>
        /// <param name="key">The key to be parsed.</param>
        /// <param name="prefix">Indicates if the key is applicale to Standard or Custom localization.</param>
        /// <param name="schemaFullName">The full name of the schema.</param>
        /// <param name="className">The name of the class</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="attribute">The attribute name.</param>
        /// <remarks>Returns the number of parts parsed by the method. Legal return values are: 1-4, 6.</remarks>
        /// <returns>The number of key parts.</returns>
        public static int Parse(string key, out string prefix, out string schemaFullName, out string className, out string propertyName, out string attribute)
        {
            // The key is split on colons only, so dots stay inside a part;
            // "Standard:Foo.Description" yields schemaFullName "Foo.Description" with attribute
            // left null.
            string[] keyParts = key.Split(new string[] { COLONSEPERATOR }, StringSplitOptions.None);
            // All outputs start null, so any part the key lacks comes back as null.
            prefix = schemaFullName = className = propertyName = attribute = null;

            if (keyParts.Length > 0)
                prefix = keyParts[0]; //Standard or Custom
            if (keyParts.Length > 1)
                schemaFullName = keyParts[1]; //SchemaFullName
            if (keyParts.Length > 2)
                className = keyParts[2]; //ClassName

            //propertyName + attribute
            if (keyParts.Length > 3)
            {
                // Only the fourth colon part is split on dots, and any colon parts after it are
                // ignored; "Length.DisplayLabel" gives propertyName "Length" and attribute
                // "DisplayLabel".
                string[] attributeParts = keyParts[3].Split(new string[] { DOTSEPERATOR }, StringSplitOptions.None);
                if (attributeParts.Length > 0)
                    propertyName = attributeParts[0]; //PropertyName
                if (attributeParts.Length > 1)
                    attribute = attributeParts[1]; //DescriptionOrDisplayLabel

                // The count grows with the dot parts: "Standard:Foo:Pipe:Length" returns 4, and
                // "Standard:Foo:Pipe:Length.Description" returns 5.
                return 3 + attributeParts.Length;
            }

            // With three or fewer colon parts the count is the part count: "Standard:Foo" returns
            // 2, and an empty key splits into one empty part and returns 1.
            return ((keyParts.Length <= 3) ? keyParts.Length : 3);
        }

        public static string FormatSchemaDisplayLabel(string schemaFullName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DISPLAYLABEL;
        }

        public static string FormatClass(string schemaFullName, string className)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className;
        }

        /// <summary>
        /// Class keys carry the attribute after a dot; for example, "Foo" and "Pipe" give
        /// "Standard:Foo:Pipe.Description".
        /// </summary>
        public static string FormatClassDescription(string schemaFullName, string className)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DESCRIPTION;
        }

        public static string FormatClassDisplayLabel(string schemaFullName, string className)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DISPLAYLABEL;
        }

        /// <summary>
        /// Role labels hang off the relationship class key the same way, as
        /// "Standard:Foo:Rel.SourceRoleLabel".
        /// </summary>
        public static string FormatRelationshipClassSourceRoleLabel(string schemaFullName, string relationshipClassName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + SOURCEROLELABEL;
        }

        public static string FormatRelationshipClassTargetRoleLabel(string schemaFullName, string relationshipClassName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + TARGETROLELABEL;
        }

        public static string FormatPropertyDescription(string schemaFullName, string className, string propertyName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DESCRIPTION;
        }

        public static string FormatPropertyDisplayLabel(string schemaFullName, string className, string propertyName)
        {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DISPLAYLABEL;
        }

        /// <summary>
        /// GUID keys skip the Standard prefix and the schema name, giving "GUID:" followed by the
        /// value as passed.
        /// </summary>
        public static string FormatGUIDLabel(string guidValue)
        {
            return GUID + COLONSEPERATOR + guidValue;
        }
    }
}
