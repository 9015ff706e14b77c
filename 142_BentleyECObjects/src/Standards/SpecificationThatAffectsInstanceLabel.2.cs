using System;
using System.Linq;
using System.Diagnostics;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using ECObjectsException = Bentley.ECObjects.ECObjectsException;
using CustomAttribute = Bentley.ECObjects.Schema.CustomAttribute;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Specifies that a given CustomAttribute will affect the InstanceLabel on the instances to which it is applied.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SpecificationThatAffectsInstanceLabel<T> : EncapsulatedECCustomAttribute<IECClass, T>, ISinglePropertyBasedSpecification
        where T : EncapsulatedECCustomAttribute<IECClass, T>, new()
        {
        private string m_propertyName;
        private static string PropertyName_PropertyName = "PropertyName";

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecificationThatAffectsInstanceLabel" /> class.
        /// </summary>
        /// <param name="propertyName"></param>
        protected SpecificationThatAffectsInstanceLabel (string propertyName)
            {
            // Null and empty are rejected separately so that the message tells which one occurred.
            if (propertyName == null)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (GetType ().Name + " must have a non-null value for PropertyName"));
                }
            if (String.IsNullOrEmpty (propertyName))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (GetType ().Name + " cannot have an empty PropertyName"));
                }
            m_propertyName = propertyName;
            }

        /// <summary>
        /// Initializes a new, default instance.
        /// </summary>
        protected SpecificationThatAffectsInstanceLabel ()
            {
            }

        private static void RefreshInstanceLabel (IECClass ecClass, T spec)
            {
            InstanceLabel.RefreshCachedStrategy (ecClass);
            }

        static SpecificationThatAffectsInstanceLabel ()
            {
            // Removing the attribute must invalidate the cached label strategy. Otherwise labels
            // would still come from the old property.
            Removed += RefreshInstanceLabel;
            }

        /// <summary>
        /// Copies the data
        /// </summary>
        /// <param name="ecClass">The class.</param>
        /// <param name="calculatedECPropertySpecification">The calculated property specification.</param>
        protected override void PopulateFromECCustomAttribute (IECClass ecClass, IECInstance calculatedECPropertySpecification)
            {
            var propertyNameProperty = ((IECInstance) calculatedECPropertySpecification).GetPropertyValue (PropertyName_PropertyName);
            if (propertyNameProperty == null || propertyNameProperty.IsNull)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidCustomAttribute ("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));
                }

            string propertyName = propertyNameProperty.StringValue;
            // The named property must exist on the holder class. The field is assigned only after
            // that check passes.
            ValidatePropertyName (ecClass, propertyName);

            m_propertyName = propertyName;
            }


        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeHolder">The customAttributeHolder.</param>
        /// <param name="customAttributeInstance">The specification that affects the instance label.</param>
        /// <remarks>
        /// This method is called by the ApplyChanges() method
        /// </remarks>
        protected override void SetValueOfECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // The name is validated against the holder before it is written, so a dangling
            // property name is never stored.
            ValidatePropertyName (customAttributeHolder, PropertyName);
            SetValueOfECCustomAttribute (customAttributeInstance);
            // The cache is refreshed after the write, so the next label lookup sees the new
            // property.
            InstanceLabel.RefreshCachedStrategy (customAttributeHolder);
            }

        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeInstance">The specification instance.</param>
        /// <remarks>
        /// This method is called by the ApplyChanges() method
        /// </remarks>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            ((IECInstance) customAttributeInstance)[PropertyName_PropertyName].StringValue = PropertyName;
            }

        /// <summary>
        /// Gets the value that denotes the name of the property of an instance represents the instance label
        /// </summary>
        public string PropertyName
            {
            [DebuggerStepThrough]
            get
                {
                return m_propertyName;
                }
            }

        private static void ValidatePropertyName (IECClass ecClass, string propertyName)
            {
            if (ecClass[propertyName] == null)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("The " + NameOfECCustomAttributeClass + "'s " + PropertyName_PropertyName + " of \"" + propertyName + "\" does not exist on the ECClass \"" + ecClass.Name + "\"."));
                }
            }
        }
    }
