namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Responsible for formatting strings that are used as resource string keys for localizable schemas.
    /// </summary>
    internal class SchemaResourceStringFormater
        {
        private const string STANDARD = "Standard";
        /// <summary>
        /// The "Custom" prefix is declared here, but every key built in this class begins with
        /// "Standard".
        /// </summary>
        private const string CUSTOM = "Custom";
        private const string DISPLAYLABEL = "DisplayLabel";
        private const string DESCRIPTION = "Description";
        private const string SOURCEROLELABEL = "SourceRoleLabel";
        private const string TARGETROLELABEL = "TargetRoleLabel";
        private const string COLONSEPERATOR = ":";
        private const string DOTSEPERATOR = ".";

        /// <summary>
        /// Formats a resource string key for an ECSchema's Description property
        /// </summary>
        public static string FormatSchemaDescription (string schemaFullName)
            {
            // The schema keys join the parts with a dot only, as in
            // "Standard:S.01.00.Description". Class and property keys put a colon before each
            // further name segment.
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DESCRIPTION;
            }

        /// <summary>
        /// Formats a resource string key for an ECSchema's DisplayLabel property
        /// </summary>
        public static string FormatSchemaDisplayLabel (string schemaFullName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + DOTSEPERATOR + DISPLAYLABEL;
            }

        /// <summary>
        /// Formats a resource string key for an ECClass' Description property
        /// </summary>
        public static string FormatClassDescription (string schemaFullName, string className)
            {
            // A class key ends up as "Standard:S.01.00:Pipe.Description". The resource files must
            // use exactly this text, since lookups match the whole key.
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DESCRIPTION;
            }

        /// <summary>
        /// Formats a resource string key for an ECClass' DisplayLabel property
        /// </summary>
        public static string FormatClassDisplayLabel (string schemaFullName, string className)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + DOTSEPERATOR + DISPLAYLABEL;
            }

        /// <summary>
        /// Formats a resource string key for an ECRelationshipClass' SourceRoleLabel property
        /// </summary>
        public static string FormatRelationshipClassSourceRoleLabel (string schemaFullName, string relationshipClassName)
            {
            // Relationship role labels share the class segment layout. Only the suffix tells them
            // apart from class labels, so a class name never clashes with a role label key.
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + SOURCEROLELABEL;
            }

        /// <summary>
        /// Formats a resource string key for an ECRelationshipClass' TargetRoleLabel property
        /// </summary>
        public static string FormatRelationshipClassTargetRoleLabel (string schemaFullName, string relationshipClassName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + relationshipClassName + DOTSEPERATOR + TARGETROLELABEL;
            }

        /// <summary>
        /// Formats a resource string key for an ECProperty's Description property
        /// </summary>        
        public static string FormatPropertyDescription (string schemaFullName, string className, string propertyName)
            {
            // A property key gets one more colon segment, giving
            // "Standard:S.01.00:Pipe:Diameter.Description". Names that contain ":" or "." could
            // produce the same key for different items.
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DESCRIPTION;
            }

        /// <summary>
        /// Formats a resource string key for an ECProperty's DisplayLabel property
        /// </summary>
        public static string FormatPropertyDisplayLabel (string schemaFullName, string className, string propertyName)
            {
            return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName + DOTSEPERATOR + DISPLAYLABEL;
            }
        }
    }
