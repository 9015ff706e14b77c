using System;
using System.Diagnostics;
using System.IO;

using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A property of a class: a name and a type (a primitive type, a struct class, or an array of either), with
    /// read-only flag, bounds, an optional validator and custom attributes. A property that overrides one of a
    /// base class points to it through <see cref="BaseProperty"/> and inherits its custom attributes.
    /// </summary>
    [Serializable, DebuggerDisplay ("ECProperty: {Name}, Type={Type.Name}")]
    public class ECProperty : ECCustomAttributeContainer, IECProperty, IECNamedDisplayLabelDefined
        {
        string m_name;
        string m_displayLabel;
        string m_description;
        IECType m_type;
        IECClass m_classDefinition;
        IECProperty m_baseProperty;
        bool m_isReadOnly;
        object m_minimumValue;
        object m_maximumValue;
        [NonSerialized]
        IECValidatorDelegate m_validator;
        OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Creates a property; it belongs to a class once added to it with <see cref="IECClass.Add"/>.
        /// </summary>
        /// <param name="propertyName">A valid EC name.</param>
        /// <param name="propertyType">A primitive type, a struct class or an array type.</param>
        public ECProperty (string propertyName, IECType propertyType)
            {
            ECNameValidation.Validate (propertyName);
            if (null == propertyType)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "propertyType");

            m_name = propertyName;
            m_type = propertyType;
            }

        /// <summary>
        /// Gets or sets the name. Renaming a property of a class re-keys it in that class.
        /// </summary>
        public virtual string Name
            {
            get { return m_name; }
            set
                {
                ECNameValidation.Validate (value);
                IECPropertyRenamed owner = m_classDefinition as IECPropertyRenamed;
                if (null != owner && owner.RemovePropertyForRename (m_name))
                    {
                    m_name = value;
                    owner.AddPropertyAfterRename (this);
                    }
                else
                    {
                    m_name = value;
                    }
                }
            }

        string GetLocalizedString (string key)
            {
            IHaveResources resources = (null == m_classDefinition) ? null : m_classDefinition.Schema as IHaveResources;
            if (null == resources || null == resources.ResourceManager)
                return null;
            try
                {
                return resources.ResourceManager.GetString (key);
                }
            catch (System.Resources.MissingManifestResourceException)
                {
                return null;
                }
            }

        string SchemaFullName
            {
            get { return (null == m_classDefinition || null == m_classDefinition.Schema) ? null : m_classDefinition.Schema.FullName; }
            }

        /// <summary>
        /// Gets or sets the display label: a localized label if the schema has one, else the label set, else the
        /// decoded name.
        /// </summary>
        public virtual string DisplayLabel
            {
            get
                {
                if (null != SchemaFullName)
                    {
                    string localized = GetLocalizedString (SchemaResourceStringFormater.FormatPropertyDisplayLabel (SchemaFullName, m_classDefinition.Name, m_name));
                    if (!string.IsNullOrEmpty (localized))
                        return localized;
                    }

                if (!string.IsNullOrEmpty (m_displayLabel))
                    return m_displayLabel;

                string label = m_name;
                ECNameValidation.DecodeFromValidName (ref label);
                return label;
                }
            set { m_displayLabel = value; }
            }

        /// <summary>Gets whether the display label was set explicitly.</summary>
        public virtual bool IsDisplayLabelDefined
            {
            get { return null != m_displayLabel; }
            }

        /// <summary>Gets or sets the description (a localized one wins).</summary>
        public virtual string Description
            {
            get
                {
                if (null != SchemaFullName)
                    {
                    string localized = GetLocalizedString (SchemaResourceStringFormater.FormatPropertyDescription (SchemaFullName, m_classDefinition.Name, m_name));
                    if (!string.IsNullOrEmpty (localized))
                        return localized;
                    }
                return m_description;
                }
            set { m_description = value; }
            }

        /// <summary>Gets the type: an <see cref="IECPrimitiveType"/>, a struct <see cref="IECClass"/> or an <see cref="IECArrayType"/>.</summary>
        public virtual IECType Type
            {
            get { return m_type; }
            }

        /// <summary>Gets whether the type is a primitive type.</summary>
        public bool IsPrimitive
            {
            get { return m_type is IECPrimitiveType; }
            }

        /// <summary>Gets whether the type is a struct class.</summary>
        public bool IsStruct
            {
            get { return m_type is IECClass; }
            }

        /// <summary>Gets whether the type is an array type.</summary>
        public bool IsArray
            {
            get { return m_type is IECArrayType; }
            }

        /// <summary>
        /// Creates the value of this property in container, as the type of this property makes it.
        /// </summary>
        public virtual IECPropertyValue CreateValue (IECValueContainer container)
            {
            return m_type.CreateValue (this, container);
            }

        /// <summary>Gets or sets whether values of this property are read-only.</summary>
        public virtual bool IsReadOnly
            {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
            }

        /// <summary>Gets whether read-only status is decided per instance; false for a plain property.</summary>
        public virtual bool ReadOnlyPerInstance
            {
            get { return false; }
            }

        /// <summary>Gets or sets the validator that checks values before they are set.</summary>
        public virtual IECValidatorDelegate Validator
            {
            get { return m_validator; }
            set { m_validator = value; }
            }

        /// <summary>Gets or sets the lowest allowed value (comparable with the native value type), or null.</summary>
        public virtual object MinimumValue
            {
            get { return m_minimumValue; }
            set { m_minimumValue = value; }
            }

        /// <summary>Gets or sets the highest allowed value (comparable with the native value type), or null.</summary>
        public virtual object MaximumValue
            {
            get { return m_maximumValue; }
            set { m_maximumValue = value; }
            }

        /// <summary>Gets or sets the property of a base class that this one overrides.</summary>
        public virtual IECProperty BaseProperty
            {
            get { return m_baseProperty; }
            set
                {
                if (ReferenceEquals (value, this))
                    throw new ECObjectsException.ArgumentError ("InvalidBaseProperty", m_name);
                m_baseProperty = value;
                }
            }

        /// <summary>Gets or sets the class that owns this property (set by the class when the property is added).</summary>
        public virtual IECClass ClassDefinition
            {
            get { return m_classDefinition; }
            set { m_classDefinition = value; }
            }

        /// <summary>The overridden base property, whose custom attributes this property inherits.</summary>
        public override IECCustomAttributeContainer[] GetBaseContainers ()
            {
            return (null == m_baseProperty) ? null : new IECCustomAttributeContainer[] { m_baseProperty };
            }

        /// <summary>Orders properties by name (ordinal).</summary>
        public virtual int CompareTo (object obj)
            {
            IECProperty other = obj as IECProperty;
            if (null == other)
                return 1;
            return string.CompareOrdinal (m_name, other.Name);
            }

        /// <summary>Returns the name.</summary>
        public override string ToString ()
            {
            return m_name;
            }

        /// <summary>
        /// Writes name, type and custom attributes of this property to output.
        /// </summary>
        public override void Dump (TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine ("{0}IECProperty.Name = <{1}>, Type = <{2}>{3}", linePrefix, m_name, m_type.Name, m_isReadOnly ? ", ReadOnly" : "");
            base.Dump (output, linePrefix + "  ");
            }

        #region extended data

        /// <summary>Adds or sets extended data (extra information that is not part of the ECSchema xml).</summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        /// <summary>Reads and removes extended data.</summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        #endregion
        }
    }
