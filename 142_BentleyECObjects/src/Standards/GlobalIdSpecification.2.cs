using System;
using System.Diagnostics;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Specifies which property of a type should be exposed as the globally unique idendentifier of instances of that type
    /// </summary>
    public class GlobalIdSpecification: EncapsulatedECCustomAttribute<IECClass, GlobalIdSpecification>, ISinglePropertyBasedSpecification
        {
        private string m_propertyName;
        private static string PropertyName_PropertyName = "PropertyName";

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalIdSpecification" /> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public GlobalIdSpecification(string propertyName)
            {
            // Null and empty are rejected separately so that the message tells which one occurred.
            if (propertyName == null)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException(GetType().Name + " must have a non-null value for PropertyName"));
                }
            if(String.IsNullOrEmpty(propertyName))
                {
                throw ThrowingPolicy.Apply(new ProgrammerException(GetType().Name + " cannot have an empty PropertyName"));
                }
            m_propertyName = propertyName;
            }

        /// <summary>
        /// Initializes a new, default instance of the <see cref="GlobalIdSpecification" /> class.
        /// </summary>
        public GlobalIdSpecification()
            {

            }

        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeInstance">The GlobalIdSpecification instance.</param>
        /// <remarks>This method is called by the ApplyChanges() method</remarks>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            ((IECInstance) customAttributeInstance)[PropertyName_PropertyName].StringValue = PropertyName;
            }

        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeHolder">The customAttributeHolder.</param>
        /// <param name="customAttributeInstance">The GlobalIdSpecification instance.</param>
        /// <remarks>This method is called by the ApplyChanges() method</remarks>
        protected override void SetValueOfECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // The name must exist on the holder class before it is written to the attribute
            // instance.
            ValidatePropertyName(customAttributeHolder, PropertyName);
            SetValueOfECCustomAttribute(customAttributeInstance);
            }

        /// <summary>
        /// Copies the data
        /// </summary>
        /// <param name="customAttributeHolder">The custom attribute holder.</param>
        /// <param name="customAttributeInstance">The globalIdSpecification.</param>
        protected override void PopulateFromECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            var propertyNameProperty = ((IECInstance)customAttributeInstance).GetPropertyValue(PropertyName_PropertyName);
            if (propertyNameProperty == null || propertyNameProperty.IsNull)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.InvalidCustomAttribute("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));
                }

            string propertyName = propertyNameProperty.StringValue;
            // The name is checked against the holder class before it is stored, so PropertyName
            // always names an existing property after population.
            ValidatePropertyName(customAttributeHolder, propertyName);

            m_propertyName = propertyName;
            }

        /// <summary>
        /// Gets the value that denotes the name of the property of an instance that identifies the instance globally
        /// </summary>
        public string PropertyName
            {
            [DebuggerStepThrough]
            get
                {
                return m_propertyName;
                }
            }

        private static void ValidatePropertyName(IECClass ecClass, string propertyName)
            {
            if(ecClass[propertyName]==null)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The " + NameOfECCustomAttributeClass + "'s " + PropertyName_PropertyName + " of \"" + propertyName + "\" does not exist on the ECClass \"" + ecClass.Name + "\"."));
                }
            }
        }
    }
