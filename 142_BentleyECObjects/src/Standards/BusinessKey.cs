using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Helper class for the BusinessKeySpecification iECSensitive.
    /// </summary>
    public class BusinessKey
        {
        /// <summary>
        /// Returns the propertyname defined by BusinessKeySpecification in the specified ECClass.
        /// </summary>
        public static string GetPropertyName (IECClass ecClass)
            {
            // Returns null when the class has no BusinessKeySpecification.
            BusinessKeySpecification businessKeySpecification = BusinessKeySpecification.Get (ecClass);
            if (null == businessKeySpecification)
                return null;
            return businessKeySpecification.PropertyName;
            }

        /// <summary>
        /// Gets the BusinesKey value for the specified instance, or null if the BusinessKey is not set or does not apply to the instance.
        /// </summary>
        public static string Get (IECInstance instance)
            {
            // A null instance or a null class definition is treated as a programmer error rather
            // than a missing key.
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            IECClass ecClass = instance.ClassDefinition;
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ProgrammerException ("The IECInstance must have a non-null ClassDefinition"));

            string propertyName = GetPropertyName (ecClass);
            if (null == propertyName)
                return null;

            IECPropertyValue businessKeyPropertyValue = instance[propertyName];
            // A missing property value and a null property value are both reported as no business
            // key.
            if (null == businessKeyPropertyValue || businessKeyPropertyValue.IsNull)
                return null;
            return businessKeyPropertyValue.StringValue;
            }
        }
    }
