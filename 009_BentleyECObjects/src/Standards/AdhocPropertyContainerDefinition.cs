using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Custom attribute for specifying that a schema contains quick property definitions
    /// </summary>
    public class AdhocPropertyContainerDefinition : EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertyContainerDefinition>
        {
        /// <summary>
        /// Property names on the attribute class; each is written only when its field is non-null.
        /// </summary>
        private const string NAME_PROPERTY = "NameProperty";
        private const string DISPLAY_LABEL_PROPERTY = "DisplayLabelProperty";
        private const string VALUE_PROPERTY = "ValueProperty";
        private const string TYPE_PROPERTY = "TypeProperty";
        private const string UNIT_PROPERTY = "UnitProperty";
        private const string READONLY_PROPERTY = "IsReadOnlyProperty";
        /// <summary>
        /// This constant's value is ExtendTypeProperty, not ExtendedTypeProperty; the attribute
        /// class must use that spelling.
        /// </summary>
        private const string EXTENDEDTYPE_PROPERTY = "ExtendTypeProperty";
        private const string HIDDEN_PROPERTY = "IsHiddenProperty";

        private string m_nameProperty;
        private string m_displayLabelProperty;
        private string m_valueProperty;
        private string m_typeProperty;
        private string m_unitProperty;
        private string m_readOnlyProperty;
        private string m_extendedTypeProperty;
        private string m_hiddenProperty;

        /// <summary>
        /// Construct an empty AdhocPropertyContainerDefinition, producing an attribute that no properties
        /// have been defined.
        /// </summary>
        public AdhocPropertyContainerDefinition()
            : this(null, null, null, null, null)
            {
            }

        /// <summary>
        /// Construct an AdhocPropertyContainerDefinition given a default values for different property names
        /// </summary>
        /// <param name="nameProperty">Default property name for the adhoc property's name</param>
        /// <param name="displayLabelProperty">Default property name for the adhoc property's displaylabel</param>
        /// <param name="valueProperty">Default property name for the adhoc property's value</param>
        /// <param name="typeProperty">Default property name for the adhoc property's type</param>
        /// <param name="unitProperty">Default property name for the adhoc property's units</param>
        public AdhocPropertyContainerDefinition(string nameProperty, string displayLabelProperty, string valueProperty, string typeProperty, string unitProperty)
            : this(nameProperty, displayLabelProperty, valueProperty, typeProperty, unitProperty, null, null, null)
            {
            }

        /// <summary>
        /// Construct an AdhocPropertyContainerDefinition given a default values for different property names
        /// </summary>
        /// <param name="nameProperty">Default property name for the adhoc property's name</param>
        /// <param name="displayLabelProperty">Default property name for the adhoc property's displaylabel</param>
        /// <param name="valueProperty">Default property name for the adhoc property's value</param>
        /// <param name="typeProperty">Default property name for the adhoc property's type</param>
        /// <param name="unitProperty">Default property name for the adhoc property's units</param>
        /// <param name="readOnlyProperty">Default property name for the adhoc property's is read only</param>
        /// <param name="extendedTypeProperty">Default property name for the adhoc property's extended type</param>
        /// <param name="hiddenProperty">Default property name for the adhoc property's is hidden</param>
        public AdhocPropertyContainerDefinition(string nameProperty, string displayLabelProperty, string valueProperty, string typeProperty, string unitProperty, string readOnlyProperty, string extendedTypeProperty, string hiddenProperty)
            {
            m_nameProperty = nameProperty;
            m_displayLabelProperty = displayLabelProperty;
            m_valueProperty = valueProperty;
            m_typeProperty = typeProperty;
            m_unitProperty = unitProperty;
            m_readOnlyProperty = readOnlyProperty;
            m_extendedTypeProperty = extendedTypeProperty;
            m_hiddenProperty = hiddenProperty;
            }

        /// <summary>
        /// Set the values of the properties in the custom attribute instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            // Null means not specified and the property is skipped; an empty string is still
            // written.
            if (m_nameProperty != null)
                customAttributeInstance[NAME_PROPERTY].StringValue = m_nameProperty;

            if (m_displayLabelProperty != null)
                customAttributeInstance[DISPLAY_LABEL_PROPERTY].StringValue = m_displayLabelProperty;

            if (m_valueProperty != null)
                customAttributeInstance[VALUE_PROPERTY].StringValue = m_valueProperty;

            if (m_typeProperty != null)
                customAttributeInstance[TYPE_PROPERTY].StringValue = m_typeProperty;

            if (m_unitProperty != null)
                customAttributeInstance[UNIT_PROPERTY].StringValue = m_unitProperty;

            if (m_readOnlyProperty != null)
                customAttributeInstance[READONLY_PROPERTY].StringValue = m_readOnlyProperty;

            if (m_extendedTypeProperty != null)
                customAttributeInstance[EXTENDEDTYPE_PROPERTY].StringValue = m_extendedTypeProperty;

            if (m_hiddenProperty != null)
                customAttributeInstance[HIDDEN_PROPERTY].StringValue = m_hiddenProperty;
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

                if (propertyName == NAME_PROPERTY)
                    {
                    // Each recognised property resets to null first, so a null value clears what
                    // the constructor set.
                    m_nameProperty = null;
                    if (!propertyValue.IsNull)
                        m_nameProperty = propertyValue.StringValue;
                    }

                if (propertyName == DISPLAY_LABEL_PROPERTY)
                    {
                    m_displayLabelProperty = null;
                    if (!propertyValue.IsNull)
                        m_displayLabelProperty = propertyValue.StringValue;
                    }

                if (propertyName == VALUE_PROPERTY)
                    {
                    m_valueProperty = null;
                    if (!propertyValue.IsNull)
                        m_valueProperty = propertyValue.StringValue;
                    }

                if (propertyName == TYPE_PROPERTY)
                    {
                    m_typeProperty = null;
                    if (!propertyValue.IsNull)
                        m_typeProperty = propertyValue.StringValue;
                    }

                if (propertyName == UNIT_PROPERTY)
                    {
                    m_unitProperty = null;
                    if (!propertyValue.IsNull)
                        m_unitProperty = propertyValue.StringValue;
                    }

                // Same rule as above: a null value gives a null field.
                if (propertyName == READONLY_PROPERTY)
                    m_readOnlyProperty = (!propertyValue.IsNull) ? propertyValue.StringValue : null;

                if (propertyName == EXTENDEDTYPE_PROPERTY)
                    m_extendedTypeProperty = (!propertyValue.IsNull) ? propertyValue.StringValue : null;

                if (propertyName == HIDDEN_PROPERTY)
                    m_hiddenProperty = (!propertyValue.IsNull) ? propertyValue.StringValue : null;
                }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition 
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string NameProperty
            {
            get { return m_nameProperty; }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition 
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string DisplayLabelProperty
            {
            get { return m_displayLabelProperty; }
            }
        
        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string ValueProperty
            {
            get { return m_valueProperty; }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string TypeProperty
            {
            get { return m_typeProperty; }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string UnitProperty
            {
            get { return m_unitProperty; }
            }


        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string ReadOnlyProperty
            {
            get { return m_readOnlyProperty; }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string ExtendedTypeProperty
            {
            get { return m_extendedTypeProperty; }
            }

        /// <summary>
        /// Name of property on ECClass AdhocPropertyDefinition
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public string HiddenProperty
            {
            get { return m_hiddenProperty; }
            }
        }
    }
