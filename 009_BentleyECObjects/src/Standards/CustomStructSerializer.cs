using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Custom attribute for specifying the serializer that should be used when a struct of a this class type is persisted
    /// </summary>
    /// <seealso cref="CustomStructSerializerManager.AddSerializer"/>
    public class CustomStructSerializer : EncapsulatedECCustomAttribute<IECClass, CustomStructSerializer>
        {
        /// <summary>
        /// Name of ECClass in ECSchema ECDbMap
        /// </summary>
        /// <seealso cref="ECDbSchemaItems.CustomAttributes.CustomStructSerializerManager"/>
        public static string CustomStructSerializerClassName
            {
            get { return "CustomStructSerializer"; }
            }

        /// <summary>
        /// Name of property on ECClass ECDbMap.CustomStructSerializerManager
        /// </summary>
        /// <remarks>
        /// Must string literals, cannot use custom attribute classes during serialization initialization.
        /// </remarks>
        public static string SerializerNamePropertyName
            {
            get { return "SerializerName"; }
            }
        
        /// <summary>
        /// Set the values of the properties in the custom attribute instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            // A null or empty name leaves the property unset on the instance.
            if (!string.IsNullOrEmpty(SerializerName))
                customAttributeInstance[SerializerNamePropertyName].StringValue = SerializerName;
            }

        /// <summary>
        /// Internal constructor from custom attribute
        /// </summary>
        /// <param name="customAttributeHolder">Custom attribute holder</param>
        /// <param name="customAttributeInstance">Custom attribute instance</param>
        protected override void PopulateFromECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // A missing property gives null.
            SerializerName = customAttributeInstance.GetInstanceStringValue(SerializerNamePropertyName, null);
            }

        /// <summary>
        /// Default constructor, SerializerName is assumed to be specifed
        /// </summary>
        /// <remarks>SerializerName must be specified</remarks>
        public CustomStructSerializer ()
            {
            }

        /// <summary>
        /// Construct with an explict Serializer
        /// </summary>
        /// <param name="serializerName">Name of serializer</param>
        public CustomStructSerializer(string serializerName)
            {
            // An empty string is also rejected, reported as ArgumentNullException.
            if (string.IsNullOrEmpty(serializerName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("serializerName"));

            SerializerName = serializerName;
            }

        /// <summary>
        /// Set or Get the name of the Serializer to use for this Type (or Base classes of this Type)
        /// </summary>
        public string SerializerName
            {
            get;
            set;
            }
        }
    }
