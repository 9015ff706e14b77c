/*
 * Defines the ECSettings schema in code: a non-domain class holding a string Key and Value, and an
 * ECSettings class holding SettingsItemName, Level and an array of that key/value class. Schema
 * builds the object on its first read and caches it in a static field. GetCorrectSchemaObject
 * first asks the persistence service's schema context for the connection for an exact match of
 * ECSettings 1.0. It falls back to the built-in object only when that lookup returns null, so
 * instances are created against the repository's own schema when one is found.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;

namespace Bentley.EC.Controls.ECBSettings
    {
    /// <summary>
    /// Describes structure of the ECSettings ECSchema.
    /// </summary>
    internal static class ECSettingsSchema
        {
        #region Constants
        public const string SETTINGS_SCHEMA_NAME = "ECSettings";
        public const string SETTINGS_SCHEMA_PREFIX = "ECSettings";
        public const string SETTINGS_CLASS_NAME = "ECSettings";
        public const string SETTINGS_ITEM_NAME_PROPERTY_NAME = "SettingsItemName";
        public const string SETTINGS_LEVEL_PROPERTY_NAME = "Level";
        public const string SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME = "Values";

        public const string SETTINGS_KEY_VALUE_PAIR_CLASS_NAME = "ECSettingsKeyValuePair";
        public const string SETTINGS_KEY_PROPERTY_NAME = "Key";
        public const string SETTINGS_VALUE_PROPERTY_NAME = "Value";
        #endregion

        /// <summary>
        /// Null until the first read of Schema builds and stores the schema.
        /// </summary>
        private static IECSchema s_settingsSchema = null;

        public static IECSchema Schema
            {

            get
                {
                // Once built, the same object is returned on every later read.
                if (null != s_settingsSchema)
                    return s_settingsSchema;

                // create ECSettings schema.
                s_settingsSchema = new ECSchema (SETTINGS_SCHEMA_NAME, 1, 0, SETTINGS_SCHEMA_PREFIX);
                s_settingsSchema.DisplayLabel = "Settings library";

                // create ECSettingsKeyValuePair class.
                IECClass settingsKeyValuePairClass = new ECClass (SETTINGS_KEY_VALUE_PAIR_CLASS_NAME, true);
                settingsKeyValuePairClass.IsDomainClass = false;
                // The key/value class is added to the schema before its properties are added, and
                // before ECSettings refers to it.
                s_settingsSchema.AddClass (settingsKeyValuePairClass);

                IECProperty keyProperty = new ECProperty (SETTINGS_KEY_PROPERTY_NAME, ECObjects.ECObjects.StringType);
                IECProperty valueProperty = new ECProperty (SETTINGS_VALUE_PROPERTY_NAME, ECObjects.ECObjects.StringType);
                settingsKeyValuePairClass.Add (keyProperty);
                settingsKeyValuePairClass.Add (valueProperty);

                // create ECSettings class.
                IECClass settingsClass = new ECClass (SETTINGS_CLASS_NAME);
                settingsClass.DisplayLabel = "Settings";
                s_settingsSchema.AddClass (settingsClass);

                IECProperty settingsItemNameProperty = new ECProperty (SETTINGS_ITEM_NAME_PROPERTY_NAME, ECObjects.ECObjects.StringType);
                IECProperty levelProperty = new ECProperty (SETTINGS_LEVEL_PROPERTY_NAME, ECObjects.ECObjects.StringType);
                // Values is an array whose elements are of the key/value class; ECSettingsItem
                // walks these elements as IECStructValue.
                IECProperty keyValuePairsProperty = new ECProperty (SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME, new ECArrayType (settingsKeyValuePairClass));

                settingsClass.Add (settingsItemNameProperty);
                settingsClass.Add (levelProperty);
                settingsClass.Add (keyValuePairsProperty);

                // apply ECCustomAttributes
                DisplayOptions ecb = new DisplayOptions (true);
                ecb.ApplyTo (s_settingsSchema);
                ecb.ApplyTo (settingsClass);
                ecb.ApplyTo (settingsKeyValuePairClass);

                // ECSettings instances take their label from SettingsItemName.
                InstanceLabelSpecification instanceLabel = new InstanceLabelSpecification (SETTINGS_ITEM_NAME_PROPERTY_NAME);
                instanceLabel.ApplyTo (settingsClass);

                return s_settingsSchema;
                }
            }

        /// <summary>
        /// Gets the correct schema object given the RepositoryConnection we're going to use to read or write.
        /// </summary>
        public static IECSchema GetCorrectSchemaObject (RepositoryConnection connection)
            {
            // Name, version 1.0 and SchemaMatchType.Exact must all match in the connection's
            // schema context; a schema with any other version yields null here.
            IECSchema correctSchemaObject = ECObjects.ECObjects.LocateSchema (SETTINGS_SCHEMA_NAME, 1, 0,
                SchemaMatchType.Exact, null, PersistenceServiceFactory.GetService ().GetSchemaContext (connection));

            if (null == correctSchemaObject)
                correctSchemaObject = Schema;

            return correctSchemaObject;
            }
        }
    }
