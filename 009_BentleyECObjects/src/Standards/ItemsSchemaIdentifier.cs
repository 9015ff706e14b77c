using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Records ItemTypeSchemaIdentifierProperties on a custom attribute
    /// </summary>
    public class ItemsSchemaIdentifier : EncapsulatedECCustomAttribute<Bentley.ECObjects.Schema.IExtensibleMetadata,ItemsSchemaIdentifier>
        {
        /// <summary>
        /// Property name on the custom attribute class; it is also the dictionary key, so both the
        /// write and the read paths must use this exact spelling.
        /// </summary>
        private const string PROPERTY_NAME_IsItemsSchema = "IsItemsSchema";

        private bool m_isItemsSchema;
        /// <summary>
        /// Construct an empty ItemsSchemaIdentifier, defaults the IsItemsSchema property to false
        /// </summary>
        public ItemsSchemaIdentifier ()
            : this(false, null)
            {
            }

        /// <summary>
        /// Construct an empty ItemsSchemaIdentifier with an indication of whether the ECSchema is a ItemType
        /// </summary>
        /// <param name="isItemsSchema"></param>
        public ItemsSchemaIdentifier (bool isItemsSchema)
            : this (isItemsSchema, null)
            {
            }

        /// <summary>
        /// Every option goes into this map, including IsItemsSchema itself, and all of them are
        /// written as properties of the attribute instance.
        /// </summary>
        private IDictionary<string, string> m_options = new Dictionary<string, string>();

        /// <summary>
        /// Construct an empty ItemsSchemaIdentifier with an indication of whether the ECSchema is a ItemType and extra options to be included into custom attributes
        /// </summary>
        /// <param name="isItemsSchema"></param>
        /// <param name="otherOptions"></param>
        public ItemsSchemaIdentifier (bool isItemsSchema, IDictionary<string, string> otherOptions) 
            {
            // The typed field and its string copy in the options map are set together so that
            // IsItemsSchema and GetSpecifiedOption agree after construction.
            m_isItemsSchema = isItemsSchema;
            m_options[PROPERTY_NAME_IsItemsSchema] = isItemsSchema.ToString ();

            // A null options dictionary means no extra options; only IsItemsSchema is written.
            if (otherOptions == null)
                return;

            // Extra options are copied after IsItemsSchema, so an extra entry with that key
            // replaces the string value while m_isItemsSchema keeps the constructor argument.
            foreach (string key in otherOptions.Keys)
                {
                m_options[key] = otherOptions[key];
                }
            }

        /// <summary>
        /// Set the values of the properties in the custom attribute instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            IECProperty prop;
            // Every key must name a local property of the attribute class; the first unknown key
            // throws and stops the loop, so properties already set stay set.
            foreach (string name in m_options.Keys)
                {
                prop = customAttributeInstance.ClassDefinition.FindLocalProperty(name);
                if (prop != null)
                    {
                    customAttributeInstance.SetAsString(name, m_options[name]);
                    }
                else
                    {
                    // The message names DisplayOptions although this attribute is
                    // ItemsSchemaIdentifier.
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Option (" + name + ") does not exist in DisplayOptions ECClass"));
                    }
                }
            }

        /// <summary>
        /// Internal constructor from custom attribute
        /// </summary>
        /// <param name="customAttributeHolder">Custom attribute holder</param>
        /// <param name="customAttributeInstance">Custom attribute instance</param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            string propertyName;
            foreach (IECPropertyValue propertyValue in customAttributeInstance)
                {
                propertyName = propertyValue.Property.Name;

                // A null value reads as false. A non-null value is cast straight to bool, so the
                // property must hold a boolean native value or the cast throws.
                if (propertyName == PROPERTY_NAME_IsItemsSchema)
                    {
                    m_isItemsSchema = false;
                    if (!propertyValue.IsNull)
                        m_isItemsSchema = (bool)propertyValue.NativeValue;
                    }

                // The string form of every property, known or not, is kept so GetSpecifiedOption
                // can return it.
                m_options[propertyName] = propertyValue.StringValue;
                }
            }


    
        /// <summary>
        /// Returns <see langword="true"/> if the schema this custom attribute is applied to is
        /// a ItemType Schema.
        /// </summary>
        public bool IsItemsSchema
            {
            get { return m_isItemsSchema; }
            }

        /// <summary>
        /// Get an option for which options were included in custom attribute, returns <code>null</code> if they are not defined.
        /// </summary>
        /// <param name="optionName">Name of option to return</param>
        /// <returns></returns>
        public string GetSpecifiedOption (string optionName)
            {
            string value;
            if (m_options.TryGetValue (optionName, out value))
                return value;

            // An option that was never set or read back gives null, not an empty string.
            return null;
            }

        /// <summary>
        /// Utility method used for searching of an <see cref="Bentley.ECObjects.Schema.IECSchema"/>, returns <code>true</code> if the schema doesn't have a
        /// <see cref="T:ItemsSchemaIdentifier"/> or <see cref="P:IsItemsSchema"/> is <code>true</code>.
        /// </summary>
        /// <param name="schema">Schema to search</param>
        /// <returns>returns <code>true</code> if the schema doesn't have a <see cref="T:ItemsSchemaIdentifier"/> or <see cref="P:IsItemsSchema"/> is <code>true</code>.</returns>
        public static bool GetIsItemsSchema (IECSchema schema)
            {
            ItemsSchemaIdentifier schemaIdentifier = ItemsSchemaIdentifier.Get (schema);
            // A schema with no ItemsSchemaIdentifier counts as an items schema; only an attribute
            // holding false excludes it.
            return schemaIdentifier == null || schemaIdentifier.IsItemsSchema;
            }

        }

    }
