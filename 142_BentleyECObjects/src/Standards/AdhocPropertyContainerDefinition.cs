using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// In ECObjects, Adhoc properties are property instances in which another property (usually called Name) defines the behavior or
    /// classification of the property.  Adhoc properties are intended to be created arbitrarily by users of the ECObjects API.
    /// <para>
    /// Since instances of an ECClass that contains an ECProperty array are all constrained to have the same type, we designed Adhoc properties to give us reference to
    /// both a name and a type for all instances in the array.
    /// </para>
    /// <para>
    /// Adhoc properties are similar to custom properties in that both allow users to add unknown properties to ECInstances
    /// at runtime.  They are different in their approach.  Custom properties are string-valued name-value pairs and their
    /// instances are typeless.  Adhoc properties are typed and their element data can have multiple multi-dimensional values.
    /// </para>
    /// <para>
    /// Adhoc properties have a few different specifications that can be implemented by an ECClass' ECCustomAttributes.
    /// As of this writing, we have only defined on Container Specification.  Containers are classes that hold groups of
    /// adhoc properties and provide references to their Name, DisplayLabel, Value, Type, and Unit components.
    /// </para>
    /// </summary>
    public class AdhocPropertyContainerDefinition : EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertyContainerDefinition>
        {
        /// <summary>
        /// These names must match the property names of the container custom attribute class; they
        /// are used both to write values and to recognise values when reading.
        /// </summary>
        private const string NAME_PROPERTY              = "NameProperty";
        private const string DISPLAY_LABEL_PROPERTY     = "DisplayLabelProperty";
        private const string VALUE_PROPERTY             = "ValueProperty";
        private const string TYPE_PROPERTY              = "TypeProperty";
        private const string UNIT_PROPERTY              = "UnitProperty";

        /// <summary>
        /// Each field holds the name of a property on the container class rather than a value; null
        /// means the component is not specified.
        /// </summary>
        private string          m_nameProperty;
        private string          m_displayLabelProperty;
        private string          m_valueProperty;
        private string          m_typeProperty;
        private string          m_unitProperty;

#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AdhocPropertyContainerDefinition"/> class.
        /// </summary>
        public AdhocPropertyContainerDefinition ()
            : this(null, null, null, null, null)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdhocPropertyContainerDefinition"/> class.
        /// </summary>
        /// <param name="nameProperty">The name property.</param>
        /// <param name="displayLabelProperty">The display label property.</param>
        /// <param name="valueProperty">The value property.</param>
        /// <param name="typeProperty">The type property.</param>
        /// <param name="unitProperty">The unit property.</param>
        public AdhocPropertyContainerDefinition (string nameProperty, string displayLabelProperty, string valueProperty, string typeProperty, string unitProperty)
            {
            m_nameProperty = nameProperty;
            m_displayLabelProperty = displayLabelProperty;
            m_valueProperty = valueProperty;
            m_typeProperty = typeProperty;
            m_unitProperty = unitProperty;
            }
#endregion

        /// <summary>
        /// Sets the value of ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeInstance">The ECInstance defining the ECCustomAttribute.  Typically this will only be the default property set for the Adhoc property ECInstance.</param>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // Null fields are skipped, so an unset component keeps whatever value the instance
            // already had instead of being cleared.
            if (null != m_nameProperty)
                customAttributeInstance[NAME_PROPERTY].StringValue = m_nameProperty;
            if (null != m_displayLabelProperty)
                customAttributeInstance[DISPLAY_LABEL_PROPERTY].StringValue = m_displayLabelProperty;
            if (null != m_valueProperty)
                customAttributeInstance[VALUE_PROPERTY].StringValue = m_valueProperty;
            if (null != m_typeProperty)
                customAttributeInstance[TYPE_PROPERTY].StringValue = m_typeProperty;
            if (null != m_unitProperty)
                customAttributeInstance[UNIT_PROPERTY].StringValue = m_unitProperty;            
            }

        /// <summary>
        /// Populates this object using the supplied ECCustomAttribute instance.
        /// </summary>
        /// <param name="customAttributeHolder">The ECCustomAttributeContainer holding the ECInstance.</param>
        /// <param name="customAttributeInstance">The ECInstance defining the ECCustomAttribute.</param>
        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Matching is by exact, case-sensitive property name; properties with other names are
            // ignored, and fields whose property is absent keep their earlier values.
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                string name = ((IECNamed)value.Property).Name;
                if (NAME_PROPERTY == name)
                    {
                    // Reset before the null test so a null-valued property clears any earlier
                    // value instead of leaving it stale.
                    m_nameProperty = null;
                    if (false == value.IsNull)
                        m_nameProperty = value.StringValue;
                    }
                else if (DISPLAY_LABEL_PROPERTY == name)
                    {
                    // As above, a null display label value clears the field rather than keeping
                    // the old one.
                    m_displayLabelProperty = null;
                    if (false == value.IsNull)
                        m_displayLabelProperty = value.StringValue;
                    }
                else if (VALUE_PROPERTY == name)
                    {
                    // As above, a null value property clears the field.
                    m_valueProperty = null;
                    if (false == value.IsNull)
                        m_valueProperty = value.StringValue;
                    }
                else if (TYPE_PROPERTY == name)
                    {
                    // As above, a null type property clears the field.
                    m_typeProperty = null;
                    if (false == value.IsNull)
                        m_typeProperty = value.StringValue;
                    }
                else if (UNIT_PROPERTY == name)
                    {
                    // As above, a null unit property clears the field.
                    m_unitProperty = null;
                    if (false == value.IsNull)
                        m_unitProperty = value.StringValue;
                    }
                }                   
            }

        /// <summary>
        /// Gets the name property.
        /// </summary>
        /// <value>The name property.</value>
        public string NameProperty
            {
            // Null when the component was neither supplied nor read from a non-null value.
            get { return m_nameProperty; }
            }

        /// <summary>
        /// Gets the display label property.
        /// </summary>
        /// <value>The display label property.</value>
        public string DisplayLabelProperty
            {
            get { return m_displayLabelProperty; }
            }

        /// <summary>
        /// Gets the value property.
        /// </summary>
        /// <value>The value property.</value>
        public string ValueProperty
            {
            get { return m_valueProperty; }
            }

        /// <summary>
        /// Gets the type property.
        /// </summary>
        /// <value>The type property.</value>
        public string TypeProperty
            {
            get { return m_typeProperty; }
            }

        /// <summary>
        /// Gets the unit property.
        /// </summary>
        /// <value>The unit property.</value>
        public string UnitProperty
            {
            get { return m_unitProperty; }
            }
        }
    }
