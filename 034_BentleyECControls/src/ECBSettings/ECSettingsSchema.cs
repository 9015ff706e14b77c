/*
 * Describes the settings schema and chooses which copy of it to use for a repository. Schema
 * builds the definition on its first read and caches it. The definition holds a key/value pair
 * class with string Key and Value properties, and a settings class whose Values property is an
 * array of that pair class. Display options and an instance label specification are applied to the
 * result. GetCorrectSchemaObject prefers the schema found through the connection's schema context
 * and falls back to the built-in one when none is found.
 */
namespace Bentley.EC.Controls.ECBSettings
{
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Standards;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.XML;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Repository;
    using Bentley.EC.Persistence;
    using Bentley.Collections;

    internal static class ECSettingsSchema
    {
        // the ECSettings schema's name
        public const string SETTINGS_SCHEMA_NAME = "ECSettings";

        // the ECSettings schema's prefix
        public const string SETTINGS_SCHEMA_PREFIX = "ECSettings";

        // the name of the main settings class
        public const string SETTINGS_CLASS_NAME = "ECSettings";

        // name of the settings item name property
        public const string SETTINGS_ITEM_NAME_PROPERTY_NAME = "SettingsItemName";

        // name of the settings level property
        public const string SETTINGS_LEVEL_PROPERTY_NAME = "Level";

        // name of the settings key/value pairs property
        public const string SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME = "Values";

        // name of the settings key/value pair class
        public const string SETTINGS_KEY_VALUE_PAIR_CLASS_NAME = "ECSettingsKeyValuePair";


        // name of the key property (of key/valye pair class)
        public const string SETTINGS_KEY_PROPERTY_NAME = "Key";

        // name of the value property (of key/valye pair class)
        public const string SETTINGS_VALUE_PROPERTY_NAME = "Value";

        /// <summary>
        /// Cache for the built-in schema; it stays null until Schema is first read.
        /// </summary>
        static IECSchema s_settingsSchema;
        public static IECSchema Schema
        {
            get
            {
                if (null != s_settingsSchema)
                    return s_settingsSchema;

                // Version 1.0, the same version GetCorrectSchemaObject asks the repository for.
                s_settingsSchema = new ECSchema(SETTINGS_SCHEMA_NAME, 1, 0, SETTINGS_SCHEMA_PREFIX);
                s_settingsSchema.DisplayLabel = "Settings library";

                // add ECSettingsKeyValuePair class
                IECClass settingsKeyValuePairClass = new ECClass(SETTINGS_KEY_VALUE_PAIR_CLASS_NAME, true);
                settingsKeyValuePairClass.IsDomainClass = false;
                s_settingsSchema.AddClass(settingsKeyValuePairClass);

                IECProperty settingsKeyProperty = new ECProperty(SETTINGS_KEY_PROPERTY_NAME, ECObjects.StringType);
                IECProperty settingsValueProperty = new ECProperty(SETTINGS_VALUE_PROPERTY_NAME, ECObjects.StringType);

                settingsKeyValuePairClass.Add(settingsKeyProperty);
                settingsKeyValuePairClass.Add(settingsValueProperty);

                // add the ECSettings base class
                IECClass settingsClass = new ECClass(SETTINGS_CLASS_NAME);
                settingsClass.DisplayLabel = "Settings";
                s_settingsSchema.AddClass(settingsClass);

                IECProperty settingsItemNameProperty = new ECProperty(SETTINGS_ITEM_NAME_PROPERTY_NAME, ECObjects.StringType);
                IECProperty settingsLevelProperty = new ECProperty(SETTINGS_LEVEL_PROPERTY_NAME, ECObjects.StringType);
                // Values holds an array of pair-class instances, each carrying one Key string and
                // one Value string.
                IECProperty settingsKeyValuePairsProperty = new ECProperty(SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME, new ECArrayType(settingsKeyValuePairClass));

                // Each settings instance carries a SettingsItemName, a Level and its Values array.
                settingsClass.Add(settingsItemNameProperty);
                settingsClass.Add(settingsLevelProperty);
                settingsClass.Add(settingsKeyValuePairsProperty);

                // hide in grid by default
                DisplayOptions displayOptions = new DisplayOptions(true);
                displayOptions.ApplyTo(s_settingsSchema);
                displayOptions.ApplyTo(settingsClass);
                displayOptions.ApplyTo(settingsKeyValuePairClass);

                // The settings class uses SettingsItemName as the label for its instances.
                InstanceLabelSpecification settingsClassInstanceDefiniton = new InstanceLabelSpecification(SETTINGS_ITEM_NAME_PROPERTY_NAME);
                settingsClassInstanceDefiniton.ApplyTo(settingsClass);

                return s_settingsSchema;
            }
        }

        public static IECSchema GetCorrectSchemaObject(RepositoryConnection connection)
        {
            // Asks the connection's schema context for ECSettings 1.0 using LatestWriteCompatible
            // matching.
            IECSchema SettingsSchemaFromConnection = ECObjects.LocateSchema(SETTINGS_SCHEMA_NAME, 1, 0, SchemaMatchType.LatestWriteCompatible, null, PersistenceServiceFactory.GetService().GetSchemaContext(connection));
            if (null == SettingsSchemaFromConnection)
            {
                // Used when the repository has no matching schema, so callers always receive a
                // non-null schema object.
                return ECSettingsSchema.Schema;
            }

            return SettingsSchemaFromConnection;
        }
    }
}
