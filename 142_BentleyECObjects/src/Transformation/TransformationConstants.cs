/*
 * Holds the string names that the transformation code uses for schema-map classes and properties
 * and for mapping tags. The first group are compile-time constants naming the SchemaMap class and
 * its properties. The second group are static string fields naming tags and keys for a mapping
 * layout whose root tag is "Mapping". The class is internal, so all of these are visible only
 * inside this assembly.
 */
namespace Bentley.ECObjects.Transformation
{
    static internal partial class TransformationConstants
    {
        /// <summary>
        /// Several of these values reappear in the second group, for example "SourceClassName",
        /// "TargetPropertyName" and the namespace-prefix names. Changing one copy does not change
        /// the other.
        /// </summary>
        public const string SCHEMA_schemaMapClass = "SchemaMap";
        public const string SCHEMA_sourceSchemaFullName = "SourceSchemaFullName";
        public const string SCHEMA_targetSchemaFullName = "TargetSchemaFullName";
        public const string SCHEMA_sourceSchemaNamespacePrefix = "SourceSchemaNamespacePrefix";
        public const string SCHEMA_targetSchemaNamespacePrefix = "TargetSchemaNamespacePrefix";
        public const string SCHEMA_classMaps = "ClassMaps";
        public const string SCHEMA_sourceClassName = "SourceClassName";
        public const string SCHEMA_targetClassName = "TargetClassName";
        public const string SCHEMA_classType = "ClassType";
        public const string SCHEMA_propertyMaps = "PropertyMaps";
        public const string SCHEMA_sourcePropertyName = "SourcePropertyName";
        public const string SCHEMA_targetPropertyName = "TargetPropertyName";
        public const string SCHEMA_propertyType = "PropertyType";
        /// <summary>
        /// The constant's name and its value differ: the stored property name is
        /// "UnitConversionRequired".
        /// </summary>
        public const string SCHEMA_propertyUnitConversionRequired = "UnitConversionRequired";

        /// <summary>
        /// Unlike the constants above, these are ordinary static fields, neither const nor
        /// readonly. Their values are read at run time and could be reassigned within the assembly.
        /// </summary>
        internal static string ROOTTAG = "Mapping";
        internal static string SCHEMA_TAG = "Schemas";
        internal static string CLASSES_TAG = "Classes";
        internal static string RELATIONSHIP_CLASSES_TAG = "RelationshipClasses";
        /// <summary>
        /// Here the schemas are named by "SourceSchemaName" and "TargetSchemaName", not by the
        /// FullName strings of the first group.
        /// </summary>
        internal static string SOURCE_SCHMEA_NAME = "SourceSchemaName";
        internal static string TARGET_SCHMEA_NAME = "TargetSchemaName";
        internal static string TARGET_SCHEMA_NAMESPACEPREFIX = "TargetSchemaNamespacePrefix";
        internal static string SOURCE_SCHEMA_NAMESPACEPREFIX = "SourceSchemaNamespacePrefix";
        internal static string SOURCE_SCHEMA_MAJOR_MINOR_VERSION = "SourceSchemaMajorMinorVersion";
        internal static string TARGET_SCHEMA_MAJOR_MINOR_VERSION = "TargetSchemaMajorMinorVersion";
        internal static string RELATIONSHIP_CLASS_MAPPING_TAG = "RelationshipClassMapping";
        internal static string CLASS_MAPPING_TAG = "ClassMapping";
        /// <summary>
        /// These two values name the kind of class being mapped: one for relationship classes and
        /// one for ordinary classes.
        /// </summary>
        internal static string RELATIONSHIP_CLASS_TYPE = "RelationshipClass";
        internal static string CLASS_TYPE = "Class";
        internal static string SOURCE_CLASS_NAME = "SourceClassName";
        internal static string TARGET_CLASS_NAME = "TargetClassName";
        internal static string SOURCE_RELATIONSHIP_CLASS_NAME = "SourceRelationshipClassName";
        internal static string TARGET_RELATIONSHIP_CLASS_NAME = "TargetRelationshipClassName";
        internal static string PROPERTY_MAPPING_TAG = "PropertyMapping";
        internal static string SOURCE_PROPERTY_NAME = "SourcePropertyName";
        internal static string TARGET_PROPERTY_NAME = "TargetPropertyName";
        /// <summary>
        /// IsArray, IsStruct and IsPrimitive are three separate names rather than one value holding
        /// an enumeration.
        /// </summary>
        internal static string IS_ARRAY = "IsArray";
        internal static string IS_STRUCT = "IsStruct";
        internal static string IS_PRIMITIVE = "IsPrimitive";

    }
}
