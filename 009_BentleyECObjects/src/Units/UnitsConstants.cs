using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema.PrimitiveTypes;
using Bentley.ECObjects.UnitLibrary;

namespace Bentley.ECObjects.Units
{
    /// <summary>
    /// The values are exposed through read-only properties rather than public const. A const is
    /// copied into calling assemblies at compile time, so a changed string would need those callers
    /// rebuilt.
    /// </summary>
    public static class UnitsConstants
    {
        // this constant name must match "s_unitSystemSchema" in the unit libraries
        private const string IS_UNITSYSTEM_SCHEMA = "IsUnitSystemSchema";
        /// <summary>
        /// Like the constant above, these are matched against names written in schemas, so changing
        /// the text stops existing schemas from being recognised.
        /// </summary>
        private const string IS_EXTERNAL_UNIT_DEFINITION_SCHEMA = "IsExternalUnitDefinitionSchema";
        private const string IS_SUPPLEMENTAL_SCHEMA =  "IsSupplementalSchema";

        // these constant names must match the custom attribute names in the standard units and formats schemas
        private const string MIXED_UNIT_SYSTEM = "Mixed_UnitSystem";
        private const string SI_UNIT_SYSTEM = "SI_UnitSystem";
        private const string US_UNIT_SYSTEM = "US_UnitSystem";

        // these constant names must match the property names in the standard units and formats schemas
        private const string UNIT_SPECIFICATIONS_PROPERTY = "UnitSpecifications";
        private const string UNIT_SPECIFICATION_LIST_PROPERTY = "UnitSpecificationList";
        /// <summary>
        /// This property has the same name as the UnitSpecification class. Inside UnitsConstants
        /// the simple name binds to the property, so the type has to be qualified here.
        /// </summary>
        private const string UNIT_SPECIFICATION_PROPERTY = "UnitSpecification";
        private const string DIMENSION_NAME_PROPERTY = "DimensionName";
        private const string CLASS_NAME_PROPERTY = "ClassName";
        private const string PROPERTY_NAME_PROPERTY = "PropertyName";
        private const string KOQ_NAME_PROPERTY = "KindOfQuantityName";
        private const string UNIT_NAME_PROPERTY = "UnitName";
        private const string ALLOWABLE_UNITS_PROPERTY = "AllowableUnits";
        /// <summary>
        /// The display specification names follow the same rule and are also used for import and
        /// export.
        /// </summary>
        private const string DISPLAY_UNIT_SPECIFICATIONS_PROPERTY = "DisplayUnitSpecifications";
        private const string DISPLAY_UNIT_SPECIFICATION_LIST_PROPERTY = "DisplayUnitSpecificationList";
        private const string DISPLAY_UNIT_SPECIFICATION_PROPERTY = "DisplayUnitSpecification";
        /// <summary>
        /// The public names differ from the stored text: DisplayUnitSpecificationKey returns
        /// "DisplayFormatKey" and DisplayUnit returns "DisplayUnitName". Files contain the text,
        /// not the property names.
        /// </summary>
        private const string DISPLAY_UNIT_SPECIFICATION_KEY_PROPERTY = "DisplayFormatKey";
        private const string DISPLAY_UNIT_SPECIFICATION_FORMAT_PROPERTY = "DisplayFormatString";
        private const string DISPLAY_UNIT_SPECIFICATION_UNIT_PROPERTY = "DisplayUnitName";

        /// <summary>
        /// Returned by DefaultUnitSpecificationKey. It must not equal any class.property, kind of
        /// quantity or dimension name used as a key, or the default entry collides with a real one.
        /// </summary>
        private const string NO_KOQ_KEY = "No_Kind_Of_Quantity_@!#$%^&*()";

        #region Definition Schema CustomAttributes

        // can be applied to a schema 
        public static string IsUnitSystemSchema { get { return IS_UNITSYSTEM_SCHEMA; } }

        /* Tells the unit library that a schema should have its tagged elements (Phenomenon, Unit and UnitSystem) added to the unit libraries.
         * Used by a schema developer that wants to write units using SchemaNames.ClassName.PropertyName*/
        public static string ExternalUnitDefinitionSchema { get { return IS_EXTERNAL_UNIT_DEFINITION_SCHEMA; } }

        /* A schema to be loaded at runtime that contains supplemental data for an existing schema that is already present in the unit libraries.
         * The supplemental schema cannot remove elements from the existing schema, but it may override/update the exisiting SchemaElements.
         * Used by a schema developer that wants to update or add definitions to an external schema.*/
        public static string SupplementalSchema { get { return IS_SUPPLEMENTAL_SCHEMA; } }

        /* Altura predefined schemas should define this CustomAttribute in their file formats schemas.
         * Marks that a units schema defines SI units - so that it can be marked as the default units schema and auto-loaded. */
        public static string SIUnitSystemCustomAttribute { get { return SI_UNIT_SYSTEM; } }

        /* Altura predefined schemas should define this CustomAttribute in their file formats schemas.
         * Marks that a units schema defines defines US units - so that it can be marked as the default units schema and auto-loaded. */
        public static string USUnitSystemCustomAttribute { get { return US_UNIT_SYSTEM; } }

        /* Altura predefined schemas should define this CustomAttribute in their file formats schemas.
         * Marks that a units schema defines defines a mix of units - so that it can be marked as the default units schema and auto-loaded. */
        public static string MixedUnitSystemCustomAttribute { get { return MIXED_UNIT_SYSTEM; } }

        #endregion

        #region UnitSpecification

        // name of structure property that contains information, used for import/export
        public static string UnitSpecifications { get { return UNIT_SPECIFICATIONS_PROPERTY; } }

        // name of structure property that contains information, used for import/export
        public static string UnitSpecificationList { get { return UNIT_SPECIFICATION_LIST_PROPERTY; } }

        // name of structure property that contains information, used for import/export
        public static string UnitSpecification { get { return UNIT_SPECIFICATION_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string ClassName { get { return CLASS_NAME_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string PropertyName { get { return PROPERTY_NAME_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string KindOfQuantityName { get { return KOQ_NAME_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string DimensionName { get { return DIMENSION_NAME_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string UnitName { get { return UNIT_NAME_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string AllowableUnits { get { return ALLOWABLE_UNITS_PROPERTY; } }

        // default key for piste units xml
        public static string DefaultUnitSpecificationKey { get { return NO_KOQ_KEY; } }

        #endregion

        #region DisplayUnitSpecification

        // name of structure property that contains information, used for import/export
        public static string DisplayUnitSpecifications { get { return DISPLAY_UNIT_SPECIFICATIONS_PROPERTY; } }

        // name of structure property that contains information, used for import/export
        public static string DisplayUnitSpecificationList { get { return DISPLAY_UNIT_SPECIFICATION_LIST_PROPERTY; } }

        // name of structure property that contains information, used for import/export
        public static string DisplayUnitSpecificationKey { get { return DISPLAY_UNIT_SPECIFICATION_KEY_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string DisplayUnitSpecificationFormatString { get { return DISPLAY_UNIT_SPECIFICATION_FORMAT_PROPERTY; } }

        // name of string property that contains information, used for import/export
        public static string DisplayUnit { get { return DISPLAY_UNIT_SPECIFICATION_UNIT_PROPERTY; } }

        // name of structure property that contains information, used for import/export
        public static string DisplayUnitSpecification { get { return DISPLAY_UNIT_SPECIFICATION_PROPERTY; } }

        #endregion // DisplayUnitSpecification
    }
}
