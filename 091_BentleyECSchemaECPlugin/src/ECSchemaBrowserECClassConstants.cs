/*
 * String constants for the ECClass display pane: the first eight values match the property names
 * that getDisplayECClass gives its EC_CLASS display class, and the last two match the Yes and No
 * strings shown for its Boolean properties.
 */
namespace Bentley.ECSchema.ECPlugin
    {
    internal class ECSchemaBrowserECClassConstants
        {
        public const string CLASS_NAME_INDEXOR             = "Name";
        public const string BASE_CLASS_INDEXOR             = "BaseClass";
        public const string DISPLAY_LABEL_INDEXOR          = "DisplayLabel";
        public const string DESCRIPTION_INDEXOR            = "Description";
        public const string IS_CUSTOM_ATTRIBUTE_INDEXOR    = "IsCustomAttribute";
        public const string IS_DOMAIN_CLASS_INDEXOR        = "IsDomain";
        public const string IS_STRUCT_INDEXOR              = "IsStruct";
        public const string SCHEMA_INDEXOR                 = "Schema";
        
        public const string BOOLEAN_YES                    = "Yes";
        public const string BOOLEAN_NO                     = "No";
        }
    }
