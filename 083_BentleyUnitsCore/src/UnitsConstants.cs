/*
 * Fixed names the units library uses for schema annotations, custom attributes and their
 * properties, plus one extra key. Each const is private, so other code reaches a value only
 * through the matching read-only static property. Because of that, changing a value here takes
 * effect without recompiling callers. Several accessor names differ from their const names, so
 * trace a value through the property rather than the const.
 */
namespace Bentley.Units.Core
    {
    public static class UnitsConstants
        {
        #region SCHEMA ANNOTATIONS

        /// <summary>
        /// Returned by IsUnitSystemSchema. The next two are exposed as ExternalUnitDefinitionSchema
        /// and SupplementalSchema; those accessor names drop the "Is" prefix, but the string values
        /// keep it.
        /// </summary>
        const string IS_UNITSYSTEM_SCHEMA = "IsUnitSystemSchema";

        const string IS_EXTERNAL_UNIT_DEFINITION_SCHEMA = "IsExternalUnitDefinitionSchema";
        const string IS_SUPPLEMENTAL_SCHEMA = "IsSupplementalSchema";

        /// <summary>
        /// Returned by MixedUnitSystemCustomAttribute. The SI and US names below follow the same
        /// "&lt;system&gt;_UnitSystem" pattern and are returned by SIUnitSystemCustomAttribute and
        /// USUnitSystemCustomAttribute.
        /// </summary>
        const string MIXED_UNIT_SYSTEM = "Mixed_UnitSystem";

        const string SI_UNIT_SYSTEM = "SI_UnitSystem";
        
        const string US_UNIT_SYSTEM = "US_UnitSystem";
        
        /// <summary>
        /// These two names differ only by suffix. UnitSpecifications is documented as a custom
        /// attribute, while UnitSpecificationList carries the note not to place it in one, so keep
        /// them apart when editing.
        /// </summary>
        const string UNIT_SPECIFICATIONS_PROPERTY = "UnitSpecifications";
        const string UNIT_SPECIFICATION_LIST_PROPERTY = "UnitSpecificationList";

        const string UNIT_SPECIFICATION_PROPERTY = "UnitSpecification";
        
        /// <summary>
        /// These strings match UnitSpecification's ClassName, PropertyName, KindOfQuantityName,
        /// DimensionName and AllowableUnits properties. UnitName pairs with its Unit property,
        /// which holds a Unit object rather than text.
        /// </summary>
        const string DIMENSION_NAME_PROPERTY = "DimensionName";
        
        const string CLASS_NAME_PROPERTY = "ClassName";
        
        const string PROPERTY_NAME_PROPERTY = "PropertyName";
        
        const string KOQ_NAME_PROPERTY = "KindOfQuantityName";
        
        const string UNIT_NAME_PROPERTY = "UnitName";

        const string ALLOWABLE_UNITS_PROPERTY = "AllowableUnits";

        /// <summary>
        /// Returned by DisplayUnitSpecification. The three that follow are exposed as
        /// DisplayUnitSpecificationKey, DisplayUnitSpecificationFormatString and DisplayUnit, whose
        /// values are "DisplayFormatKey", "DisplayFormatString" and "DisplayUnitName".
        /// </summary>
        const string DISPLAY_UNIT_SPECIFICATION_PROPERTY = "DisplayUnitSpecification";
        const string DISPLAY_UNIT_SPECIFICATION_KEY_PROPERTY = "DisplayFormatKey";
        const string DISPLAY_UNIT_SPECIFICATION_FORMAT_PROPERTY = "DisplayFormatString";
        const string DISPLAY_UNIT_SPECIFICATION_UNIT_PROPERTY = "DisplayUnitName";

        /// <summary>
        /// Exposed only as DefaultUnitSpecificationKey. UnitSpecification.BuildUnitSpecificationKey
        /// yields "Class.Property", a kind-of-quantity name, a dimension name or null. This fixed
        /// string differs from any of those unless a name equals it exactly.
        /// </summary>
        const string NO_KOQ_KEY = "No_Kind_Of_Quantity_@!#$%^&*()";
        #endregion

        #region Public accessors      
        public static string IsUnitSystemSchema 
            { 
            get 
                { 
                return IS_UNITSYSTEM_SCHEMA;
                }
            }

        public static string ExternalUnitDefinitionSchema
            {
            get
                {
                return IS_EXTERNAL_UNIT_DEFINITION_SCHEMA;
                }
            }

        public static string SupplementalSchema
            {
            get
                {
                return IS_SUPPLEMENTAL_SCHEMA;
                }
            }

        public static string SIUnitSystemCustomAttribute 
            { 
            get 
                {
                return SI_UNIT_SYSTEM;
                }
            }
        
        public static string USUnitSystemCustomAttribute 
            { 
            get 
                { 
                return US_UNIT_SYSTEM;
                }
            }

        public static string MixedUnitSystemCustomAttribute
            {
            get
                {
                return MIXED_UNIT_SYSTEM;
                }
            }

        /// <summary>
        /// The name of the custom attribute that contains an array of UnitSpecifications (one for each unit system).
        /// </summary>
        public static string UnitSpecifications 
            { 
            get 
                { 
                return UNIT_SPECIFICATIONS_PROPERTY;
                }
            }

        // Used as an opaque type... Do not place this string in a schema custom attribute.
        public static string UnitSpecificationList
            {
            get
                {
                return UNIT_SPECIFICATION_LIST_PROPERTY;
                }
            }

        /// <summary>
        /// The name of the custom attribute that contains an individual UnitSpecification.
        /// </summary>
        public static string UnitSpecification 
            { 
            get 
                { 
                return UNIT_SPECIFICATION_PROPERTY;
                }
            }
        
        public static string ClassName 
            { 
            get 
                { 
                return CLASS_NAME_PROPERTY;
                }
            }
        
        public static string PropertyName 
            { 
            get 
                { 
                return PROPERTY_NAME_PROPERTY;
                }
            }
        
        public static string KindOfQuantityName 
            { 
            get 
                { 
                return KOQ_NAME_PROPERTY;
                }
            }
        
        public static string DimensionName 
            { 
            get 
                { 
                return DIMENSION_NAME_PROPERTY;
                }
            }
        
        public static string UnitName 
            { 
            get 
                { 
                return UNIT_NAME_PROPERTY;
                }
            }


        public static string AllowableUnits
            {
            get
                {
                return ALLOWABLE_UNITS_PROPERTY;
                }
            }

        public static string DefaultUnitSpecificationKey 
            { 
            get 
                { 
                return NO_KOQ_KEY;
                }
            }

        public static string DisplayUnitSpecificationKey
            {
            get
                {
                return DISPLAY_UNIT_SPECIFICATION_KEY_PROPERTY;
                }
            }

        public static string DisplayUnitSpecificationFormatString
            {
            get
                {
                return DISPLAY_UNIT_SPECIFICATION_FORMAT_PROPERTY;
                }
            }

        /// <summary>
        /// Gives the property name "DisplayUnitName", not a Unit object, so a caller reading it
        /// still has to look up the unit by that name.
        /// </summary>
        public static string DisplayUnit
            {
            get
                {
                return DISPLAY_UNIT_SPECIFICATION_UNIT_PROPERTY;
                }
            }

        /// <summary>
        /// The name of the custom attribute that contains an individual display UnitSpecification.
        /// </summary>
        public static string DisplayUnitSpecification
            {
            get
                {
                return DISPLAY_UNIT_SPECIFICATION_PROPERTY;
                }
            }

        #endregion

        }

    }
