using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls.ECBSettings
{
    /// <summary>
    /// Represents settings for storing in the EC repository
    /// </summary>
    internal class ECSettingsItem : Dictionary<string, string>, IExtendable
    {
        // This name identifies the settings in the repository
        private string m_settingsItemName;

        /// <summary>
        /// The level of the settings, -1 when it is not set.
        /// </summary>
        private int m_level;

        // This can store additional data related to the instance
        private OptimizedDictionary<object> m_extendedData;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSettingsItem"/> class.
        /// </summary>
        /// <param name="settingsItemName">Name of the settings item.</param>
        /// <exception type="ArgumentNullException"><paramref name="settingsItemName"/> is null.</exception>
        public ECSettingsItem(string settingsItemName)
            : this(settingsItemName, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSettingsItem"/> class.
        /// </summary>
        /// <param name="settingsItemName">Name of the settings item.</param>
        /// <param name="level">The level.</param>
        /// <exception type="ArgumentNullException"><paramref name="settingsItemName"/> is null.</exception>
        public ECSettingsItem(string settingsItemName, int level)
        {
            // An empty name is rejected as well as null, both reported as ArgumentNullException,
            // so every item built here has a usable dictionary key for grouping by name.
            if (string.IsNullOrEmpty(settingsItemName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsItemName"));

            // The name has no setter, so it is fixed for the life of the item; only the level can
            // change afterwards.
            m_settingsItemName = settingsItemName;
            // A level of -1 means "not set"; StoreSettings treats -1 as "keep the item's own
            // level".
            m_level = level;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSettingsItem" /> class.
        /// </summary>
        /// <param name="settingsInstance">The settings instance.</param>
        /// <exception type="ArgumentException">Thrown when <paramref name="settingsInstance"/> is the non-supported.</exception>
		/// <exception type="ArgumentNullException"><paramref name="settingsInstance"/> is null.</exception>
        internal ECSettingsItem(IECInstance settingsInstance)
        {
            if (null == settingsInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsInstance"));

            // Only instances of the "ECSettings" class can be read; any other class would not have
            // the Key/Value struct layout read below.
            if ("ECSettings" != settingsInstance.ClassDefinition.Name)
                throw ThrowingPolicy.Apply(new ArgumentException("Not supported settings instance: " + settingsInstance.ClassDefinition.Name));

            // A null name is only logged, not thrown, so the item is still built with a null
            // SettingsItemName; callers that group by name then get a null key.
            if (!settingsInstance["SettingsItemName"].IsNull)
            {
                m_settingsItemName = settingsInstance["SettingsItemName"].StringValue;
            }
            else
            {
                ECSettingsManager.Log.error("SettingsItemName property in ECSettingsInstance should not be null. InstanceId: " + settingsInstance.InstanceId);
            }

            if (!settingsInstance["Level"].IsNull)
            {
                m_level = settingsInstance["Level"].IntValue;
            }
            else
            {
                // A null Level in the repository maps to -1, the same "not set" value the
                // name-only constructor uses.
                m_level = -1;
            }

            IECArrayValue arayValue = settingsInstance["Values"] as IECArrayValue;

            // A missing or null Values array leaves an item with a name and level but no entries.
            if (null == arayValue || arayValue.IsNull)
                return;

            foreach (IECStructValue item in arayValue)
            {

                // Null struct entries and entries with a null key are skipped rather than failing
                // the whole item.
                if (item.IsNull)
                    continue;

                IECPropertyValue keyValue = item["Key"];
                IECPropertyValue valueValue = item["Value"];

                if (keyValue.IsNull)
                    continue;

                string key = keyValue.StringValue;
                // A null value is read back as an empty string, so a stored null and a stored
                // empty string look the same after loading.
                string value = valueValue.IsNull ? string.Empty : valueValue.StringValue;

                // Add throws on a repeated key, so two array entries with the same key fail this
                // constructor.
                this.Add(key, value);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the settings item.
        /// </summary>
        /// <value>The name of the settings item.</value>
        public string SettingsItemName
        {
            get { return m_settingsItemName; }
        }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        public int Level
        {
            get { return m_level; }
            set { m_level = value; }
        }
        #endregion

        /// <summary>
        /// Gets the EC instance.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>Related IECInstance</returns>
        /// <exception type="ArgumentNullException"><paramref name="schema"/> is null.</exception>
        internal IECInstance GetECInstance(Bentley.ECObjects.Schema.IECSchema schema)
        {
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            // Assumes the schema has an "ECSettings" class; the schema passed in comes from
            // ECSettingsSchema.GetCorrectSchemaObject in the manager.
            Bentley.ECObjects.Schema.IECClass settingsClass = schema["ECSettings"];
            IECInstance settingsInstance = settingsClass.CreateInstance();

            settingsInstance["SettingsItemName"].StringValue = m_settingsItemName;
            settingsInstance["Level"].IntValue = m_level;

            // The array slot index follows the dictionary enumeration order, so for keys A and B
            // the entries land at slots 0 and 1 in that order.
            int i = 0;
            IECArrayValue values = (IECArrayValue)settingsInstance["Values"];
            foreach (string key in this.Keys)
            {
                // Relies on the array value creating or returning a struct for each index as it is
                // reached.
                IECStructValue setting = values[i] as IECStructValue;
                setting["Key"].StringValue = key;
                setting["Value"].StringValue = this[key];
                i++;
            }

            return settingsInstance;
        }

        #region IExtendable Members

        /// <summary>
        /// Gets the setter part of the extended parameters.
        /// </summary>
        /// <value>The setter part of the extended parameters.</value>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            // The extended data dictionary is created on first write through the ref argument, so
            // reads before any write do not allocate it.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        /// <summary>
        /// Gets the reader part of the extended parameters.
        /// </summary>
        /// <value>The reader part of the extended parameters.</value>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }
        #endregion
    }
}
