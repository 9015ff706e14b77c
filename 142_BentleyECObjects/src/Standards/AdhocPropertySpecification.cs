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
    public class AdhocPropertySpecification : EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertySpecification>
        {
        /// <summary>
        /// Must match the property name on the specification custom attribute class; it is used for
        /// both writing and reading.
        /// </summary>
        private const string ADHOC_CONTAINER_PROPERTY   = "AdhocPropertyContainer";

        /// <summary>
        /// Holds the container name as a string; null means no container has been specified.
        /// </summary>
        private string          m_adhocPropertyContainer;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AdhocPropertySpecification"/> class.
        /// </summary>
        public AdhocPropertySpecification ()
            : this (null)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdhocPropertySpecification"/> class.
        /// </summary>
        /// <param name="adhocPropertyContainer">The adhoc property container.</param>
        public AdhocPropertySpecification (string adhocPropertyContainer)
            {
            // Null is allowed; the parameterless constructor passes it, and then
            // SetValueOfECCustomAttribute writes nothing.
            m_adhocPropertyContainer = adhocPropertyContainer;
            }
        #endregion

        /// <summary>
        /// Sets the value of ECCustomAttribute.
        /// </summary>
        /// <param name="customAttributeInstance">The ECInstance defining the ECCustomAttribute.  Typically this will only be the default property set for the Adhoc property ECInstance.</param>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // A null container leaves the instance's existing value untouched rather than clearing
            // it.
            if (null != m_adhocPropertyContainer)
                customAttributeInstance[ADHOC_CONTAINER_PROPERTY].StringValue = m_adhocPropertyContainer;
            }

        /// <summary>
        /// Populates this object using the supplied ECCustomAttribute instance.
        /// </summary>
        /// <param name="customAttributeHolder">The ECCustomAttributeContainer holding the ECInstance.</param>
        /// <param name="customAttributeInstance">The ECInstance defining the ECCustomAttribute.</param>
        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Only the property with the exact name is read; all others are ignored, and if it is
            // absent the field keeps its previous value.
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                string name = ((IECNamed)value.Property).Name;
                if (ADHOC_CONTAINER_PROPERTY == name)
                    {
                    // Cleared first so a null-valued property resets the field instead of keeping
                    // a stale name.
                    m_adhocPropertyContainer = null;
                    if (false == value.IsNull)
                        m_adhocPropertyContainer = value.StringValue;
                    }
                }
            }

        /// <summary>
        /// Gets the adhoc property container.
        /// </summary>
        /// <value>The adhoc property container.</value>
        public string AdhocPropertyContainer
            {
            get { return m_adhocPropertyContainer; }
            }
        }
    }
