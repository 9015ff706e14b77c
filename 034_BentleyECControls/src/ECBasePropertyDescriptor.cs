using System;
using System.ComponentModel;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A base class that converts an ECProperty into a PropertyDescriptor that can be exposed to the PropertyGrid.
    /// </summary>
    public class ECBasePropertyDescriptor : PropertyDescriptor, IECPropertyPropertyDescriptor
    {
        /// <summary>
        /// The wrapped schema property; never null once construction finishes, and every name,
        /// label and read-only answer is read from it.
        /// </summary>
        private IECProperty m_property;
        /// <summary>
        /// Stored as given and returned by PropertyType; it may be null, because the constructor
        /// does not check it.
        /// </summary>
        private Type m_propertyType;
        /// <summary>
        /// Creates a new ECBasePropertyDescriptor class.
        /// </summary>
        /// <param name="property">An ECProperty defining the properties of this PropertyDescriptor.</param>
        /// <param name="propertyType">The native type this property is based on.</param>
        /// <param name="attributes">Attributes of this PropertyDescriptor.</param>
        public ECBasePropertyDescriptor(IECProperty property, Type propertyType, Attribute[] attributes)
            : base(property.Name, attributes)
        {
            // The null check runs only after the base constructor has already read property.Name,
            // so a null property fails with a NullReferenceException before this line is reached.
            if (null == property) throw new ArgumentNullException("property");

            m_property = property;
            // The native type is kept apart from the ECProperty so that a derived descriptor can
            // present a type other than the schema's primitive type.
            m_propertyType = propertyType;
        }

        /// <summary>
        /// Creates a new ECBasePropertyDescriptor class.
        /// </summary>
        /// <param name="property">An ECProperty defining the properties of this PropertyDescriptor.</param>
        /// <param name="propertyType">The native type this property is based on.</param>
        public ECBasePropertyDescriptor(IECProperty property, Type propertyType) : this(property, propertyType, null)
        {
        }

        /// <summary>
        /// Returns the name of the property as given in the ECProperty definition.
        /// </summary>
        /// <remarks>
        /// The property name should be used by the associated ECBaseType
        /// when trying to lookup a value into the ECInstance.
        /// This can be a human readable form, so if needed the property's
        /// display label should be examined at the appropriate time.
        /// </remarks>
        protected string PropertyName
        {
            get
            {
                return m_property.Name;
            }
        }

        /// <summary>
        /// The display name of the property as given in the ECProperty definition.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return m_property.DisplayLabel;
            }
        }

        /// <summary>
        /// Indicates whether or not this property is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            // Read-only state comes straight from the schema property, so the grid follows
            // whatever the ECProperty reports on each query.
            get { return m_property.IsReadOnly; }
        }

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        /// <remarks>This implementation does nothing.</remarks>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public override void SetValue(object component, object value)
        {
        }

        /// <summary>
        /// Returns whether resetting an object changes its value. This implementation always returns false.
        /// </summary>
        /// <remarks>This implementation always returns false.</remarks>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>False in all cases.</returns>
        public override bool CanResetValue(object component)
        {
            // Because SetValue and ResetValue do nothing here, the grid is told that a reset is
            // never possible.
            return false;
        }

        /// <summary>
        /// Resets the value of the property. This default implementation does nothing.
        /// </summary>
        /// <param name="component">The component whose value will be reset.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Indicates whether the value of this property needs to be persisted. This default implementation always returns False.
        /// </summary>
        /// <param name="component">The component whose value should be persisted.</param>
        /// <returns>False always</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Returning false means the grid never shows the value as changed from its default and
            // never persists it.
            return false;
        }

        /// <summary>
        /// Because this object doesn't aggregate any other components, this is simply always returned as NULL.
        /// </summary>
        public override Type ComponentType
        {
            // Null tells the grid that this descriptor is not tied to any particular component
            // type.
            get { return null; }
        }
		
        /// <summary>
        /// Returns the type of the property based on the native type given in the constructor.
        /// </summary>
        public override Type PropertyType
        {
            get { return m_propertyType; }
        }

        /// <summary>
        /// Gets the value associated with the property. This default implementation always returns null.
        /// </summary>
        /// <param name="component">The object from which this property obtained its value.</param>
        /// <returns>Always returns null.</returns>
        public override object GetValue(object component)
        {
            // Derived descriptors must override this to read the value from the instance that
            // PropertyName locates.
            return null;
        }

        /// <summary>
        /// The ECProperty which this PropertyDescriptor is based on.
        /// </summary>
        public IECProperty ECProperty
        {
            get
            {
                return m_property;
            }
        }
    }
}
