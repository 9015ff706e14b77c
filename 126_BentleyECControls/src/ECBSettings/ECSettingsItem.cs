/*
 * One named group of string key/value settings that converts to and from an instance of the
 * ECSettings class. The item itself is the dictionary of keys and values, with a name and an
 * integer level beside it. The level is -1 when none is given or the stored instance has none. The
 * instance constructor reads the name, level and array of key/value structs. GetECInstance writes
 * them back into a new instance of the class taken from the schema the caller supplies. Extended
 * data lives in a separate named-value store.
 */
using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Controls.ECBSettings
    {
    /// <summary>
    /// Represents collection of user settings which share the same start "[Scope]:[Name]".
    /// </summary>
    /// <example>
    /// The [ScopeAndName] "ViewManagement:SelectModelView" means a collection of user settings which are used to save view information for model view selection dialog in notification on model view load.
    /// In this example, "ViewManagement" is global scope, "SelectModelView" is the name of this collection.
    /// 
    /// The [Key-Value pairs] in ECSettingsItem collection would be like these:
    ///     Key="DlgX", Value="100"
    ///     Key="DlgY", Value="100"
    ///     Key="DlgWidth", Value="500"
    ///     Key="DlgHeight", Value="600"
    ///     
    ///     Key="IsColumn3Hidden", Value="false"
    ///     Key="Column3Width", Value="80"
    ///     Key="Column3Header", Value="Latest Activity"
    ///     
    ///     Key="IsColumn5Hidden", Value="true"
    ///     ......
    /// </example>
    internal class ECSettingsItem : Dictionary<string, string>, IExtendable
        {
        private string m_settingsItemName;
        private int m_level;
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Without a level the item gets -1, the same value used when a stored instance has a null
        /// Level.
        /// </summary>
        public ECSettingsItem (string settingsItemName) : this (settingsItemName, -1) { }
        public ECSettingsItem (string settingsItemName, int level)
            {
            // An empty name is rejected with ArgumentNullException as well, not only null.
            if (string.IsNullOrEmpty (settingsItemName))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("settingsItemName"));

            this.m_settingsItemName = settingsItemName;
            this.m_level = level;
            }

        internal ECSettingsItem (IECInstance settingsInstance)
            {
            if (null == settingsInstance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("settingsInstance"));

            // The check compares class names only, so any class named exactly ECSettings is
            // accepted whatever schema object it comes from.
            if (ECSettingsSchema.SETTINGS_CLASS_NAME != settingsInstance.ClassDefinition.Name)
                throw ThrowingPolicy.Apply (new ArgumentException ("Not supported settings instance: " + settingsInstance.ClassDefinition.Name));

            // A null name is logged rather than thrown, so the item is still built and
            // SettingsItemName stays null.
            if (!settingsInstance[ECSettingsSchema.SETTINGS_ITEM_NAME_PROPERTY_NAME].IsNull)
                this.m_settingsItemName = settingsInstance[ECSettingsSchema.SETTINGS_ITEM_NAME_PROPERTY_NAME].StringValue;
            else
                ECSettingsManager.Log.error ("SettingsItemName property in ECSettingsInstance should not be null. InstanceId: " + settingsInstance.InstanceId);

            if (!settingsInstance[ECSettingsSchema.SETTINGS_LEVEL_PROPERTY_NAME].IsNull)
                this.m_level = settingsInstance[ECSettingsSchema.SETTINGS_LEVEL_PROPERTY_NAME].IntValue;
            else
                this.m_level = -1;

            // A missing or null Values array leaves the dictionary empty but keeps the name and
            // level already read.
            IECArrayValue arrayValue = settingsInstance[ECSettingsSchema.SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME] as IECArrayValue;
            if (null == arrayValue || arrayValue.IsNull)
                return;

            IECPropertyValue keyValueInArray;
            IECPropertyValue valueValue;

            string key;
            string value;

            foreach (IECStructValue structInArray in arrayValue)
                {
                // Null structs and structs with a null key are skipped; a null value becomes an
                // empty string, so {Key="DlgX", Value=null} is stored as "DlgX" -> "".
                if (structInArray.IsNull)
                    continue;

                keyValueInArray = structInArray[ECSettingsSchema.SETTINGS_KEY_PROPERTY_NAME];
                valueValue = structInArray[ECSettingsSchema.SETTINGS_VALUE_PROPERTY_NAME];
                if (keyValueInArray.IsNull)
                    continue;

                key = keyValueInArray.StringValue;
                value = valueValue.IsNull ? string.Empty : valueValue.StringValue;

                // add each KeyValuePair to the dictionary.
                this.Add (key, value);
                }
            }

        public string SettingsItemName
            {
            get
                {
                return this.m_settingsItemName;
                }
            }

        public int Level
            {
            get
                {
                return this.m_level;
                }
            set
                {
                this.m_level = value;
                }
            }

        internal IECInstance GetECInstance (IECSchema schema)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));

            // The class comes from the schema passed in, so the instance matches whichever schema
            // object the caller resolved, such as the one from
            // ECSettingsSchema.GetCorrectSchemaObject.
            IECClass ecSettingsClass = schema[ECSettingsSchema.SETTINGS_CLASS_NAME];
            IECInstance settingsInstance = ecSettingsClass.CreateInstance ();

            settingsInstance[ECSettingsSchema.SETTINGS_ITEM_NAME_PROPERTY_NAME].StringValue = this.m_settingsItemName;
            settingsInstance[ECSettingsSchema.SETTINGS_LEVEL_PROPERTY_NAME].IntValue = this.m_level;

            // Keys fill array slots in enumeration order: three keys go to arrayValue[0], [1] and
            // [2].
            int index = 0;
            IECArrayValue arrayValue = (IECArrayValue) settingsInstance[ECSettingsSchema.SETTINGS_KEY_VALUE_PAIRS_PROPERTY_NAME];
            IECStructValue structInArray;
            foreach (string key in this.Keys)
                {
                structInArray = arrayValue[index] as IECStructValue;

                structInArray[ECSettingsSchema.SETTINGS_KEY_PROPERTY_NAME].StringValue = key;
                structInArray[ECSettingsSchema.SETTINGS_VALUE_PROPERTY_NAME].StringValue = this[key];
                index++;
                }

            return settingsInstance;
            }

        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                // The field is passed by ref so the helper can store a store it creates into it;
                // ExtendedData below passes it by value and so cannot replace it.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref this.m_extendedData);
                }
            }

        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (this.m_extendedData);
                }
            }
        }
    }
