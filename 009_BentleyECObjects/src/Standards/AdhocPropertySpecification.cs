using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// Names the property that holds the value of ad-hoc properties on instances of the metadata
    /// carrying this attribute.
    /// </summary>
    public class AdhocPropertySpecification : EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertySpecification>
    {
        private const string ADHOC_CONTAINER_PROPERTY = "AdhocPropertyContainer";
        string m_adhocPropertyContainer;

        /// <summary>
        /// Constructs a new AdhocPropertySpecification custom attribute.
        /// </summary>
        public AdhocPropertySpecification()
            : this(null)
        {
        }

        /// <summary>
        /// Constructs a new AdhocPropertySpecification custom attribute.
        /// </summary>
        /// <param name="adhocPropertyContainer">Name of the property used to hold the value of the 
        /// adhoc property. Instance is of a roll up adhoc property type.</param>
        public AdhocPropertySpecification(string adhocPropertyContainer)
        {
            m_adhocPropertyContainer = adhocPropertyContainer;
        }

        /// <summary>
        /// Sets the values in the specified customAttributeInstance to the state of this custom
        /// attribute encapsulated class.
        /// </summary>
        /// <param name="customAttributeInstance">Instance of an EC Custom Attribute. Should have AdhocPropertySpecification EC schema layout.</param>
        protected override void SetValueOfECCustomAttribute(Instance.IECInstance customAttributeInstance)
        {
            // With no container name the property is left as it was, rather than being set to
            // null.
            if (m_adhocPropertyContainer != null)
            {
                customAttributeInstance[ADHOC_CONTAINER_PROPERTY].StringValue = m_adhocPropertyContainer;
            }
          
        }

        /// <summary>
        /// Initializes this object's values from the supplied customAttributeInstance.
        /// </summary>
        /// <param name="customAttributeHolder">Object to which the customAttributeInstance pertains. The actual instance may or may not actually be cached from this object.</param>
        /// <param name="customAttributeInstance">Instance of an EC Custom Attribute. Should have AdhocPropertySpecification EC schema layout.</param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, Instance.IECInstance customAttributeInstance)
        {
            // Every property is visited; if the container property appears more than once, the
            // last one wins.
            foreach (IECPropertyValue propertyValue in customAttributeInstance)
            {
                string propertyName = propertyValue.Property.Name;

                if (propertyName == ADHOC_CONTAINER_PROPERTY)
                {
                    // Reset first so that a null value in the instance clears any earlier name.
                    m_adhocPropertyContainer = null;
                    if (!propertyValue.IsNull)
                    {
                        m_adhocPropertyContainer = propertyValue.StringValue;
                    }
                }
            }
        }
        /// <summary>
        /// Name of the property used to hold the value of the adhoc property. 
        /// Instance is of a roll up adhoc property type.
        /// </summary>
        public string AdhocPropertyContainer
        {
            get { return m_adhocPropertyContainer; }
        }
    }
}
