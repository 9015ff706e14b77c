using System;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// Provides static access to retrieve the business key of an ECInstance.
    /// </summary>
    /// <remarks>
    /// The <see cref="BusinessKey"/> type provides convenience methods for interacting with the 
    /// BusinessKeySpecification custom attribute.
    /// </remarks>
    public class BusinessKey
    {
        /// <summary>Gets the name of the business key property for the specified class.</summary>
        /// <param name="ecClass">The class whose business key property is to be retrieved.</param>
        /// <returns>Returns the name of the business key property for the specified class or null if no business key has been specified for the class.</returns>
        public static string GetPropertyName(IECClass ecClass)
        {
            BusinessKeySpecification businessKeySpec = BusinessKeySpecification.Get(ecClass);
            return null == businessKeySpec ? null : businessKeySpec.PropertyName;
        }

        /// <summary>Gets the business key string of the specified <see cref="IECInstance"/>, if one has been specified by the instance's ECClass.</summary>
        /// <param name="instance">The instance whose business key is to be retrieved.</param>
        /// <returns>Returns the business key of the instance or null if no business key has been specified for the instances class.</returns>
        public static string Get(IECInstance instance)
        {
            // A null instance throws, but a class without a business key only returns null, so
            // callers have to tell an error apart from having no key.
            if (null == instance)
                throw ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("instance"));

            IECClass definition = instance.ClassDefinition;
            if (null == definition)
                throw ThrowingPolicy.Apply(new ProgrammerException("The IECInstance must have a non-null ClassDefinition"));

            string businessKeyPropertyName = GetPropertyName(definition);
            if (null == businessKeyPropertyName)
                return null;
            
            string instanceLabel;
            // The key comes from the label lookup on the named property, so a property missing on
            // the instance or that cannot be read gives null as well.
            if (InstanceLabel.GetLabelFromProperty(instance, businessKeyPropertyName, out instanceLabel))
            {
                return instanceLabel;
            }

            return null;
        }
    }
}
