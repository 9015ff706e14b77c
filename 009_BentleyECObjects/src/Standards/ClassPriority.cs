/*
 * Wraps the ClassPriority custom attribute as one integer priority, defaulting to 0.
 * PopulateFromECCustomAttribute reads the attribute's Priority value into m_priority,
 * SetValueOfECCustomAttribute writes m_priority back into an attribute instance, and
 * GetECCustomAttributeClass resolves the attribute's class from the editor custom attributes
 * schema. The Priority getter reads the same field.
 */
using System;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XmlSerialization;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// Supports encapsulation of a ClassPriority ECCustomAttribute
    /// </summary>
    public class ClassPriority : EncapsulatedECCustomAttribute<IExtensibleMetadata, ClassPriority>
    {
        /// <summary>
        /// The default priority of a class.
        /// </summary>
        public const int DefaultPriority = 0;

        private const string PRIORITY_PROPERTY = "Priority";
        private int m_priority;

        /// <summary>
        /// Creates a new <code cref="ClassPriority">ClassPriority</code> with a priority value of 0.
        /// </summary>
        public ClassPriority() : this(DefaultPriority)
        {}
        /// <summary>
        /// Creates a new <code cref="ClassPriority">ClassPriority</code> with a provided priority.
        /// </summary>
        public ClassPriority(int classPriority)
        {
            m_priority = classPriority;
        }

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            // Priority is written only when FindLocalProperty finds it on the attribute's class;
            // otherwise the instance is left untouched.
            if (customAttributeInstance.ClassDefinition.FindLocalProperty(PRIORITY_PROPERTY) != null)
            {
                customAttributeInstance[PRIORITY_PROPERTY].IntValue = m_priority;
            }
        }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
        {
            foreach (IECPropertyValue pv in customAttributeInstance)
            {
                if (PRIORITY_PROPERTY == pv.Property.Name)
                {
                    int priority = 0;
                    // A null value skips parsing, so priority stays 0. A non-null value that does
                    // not parse also gives 0. For example, "12" gives 12, "abc" gives 0, and null
                    // gives 0.
                    if (!pv.IsNull && !Int32.TryParse(pv.StringValue, out priority))
                    {
                        priority = 0;
                    }
                    m_priority = priority;
                }
            }
        }
        /// <summary>
        /// Gets the class priority of the ClassPriority ECCustomAttribute.
        /// </summary>
        public int Priority
        {
            get
            {
                return m_priority;
            }
        }

        protected override IECClass GetECCustomAttributeClass()
        {
            // NameOfECCustomAttributeClass is inherited; the class is looked up by that name in
            // the editor custom attributes schema.
            IECClass cls = ECPropertyPane.EditorCustomAttributesSchema[NameOfECCustomAttributeClass];
            if (null == cls)
            {
                // A missing class is reported as an environmental error, with the class name and
                // the schema's full name.
                throw ThrowingPolicy.Apply<EnvironmentalException>(new EnvironmentalException("Failed to load class {0} from {1}", NameOfECCustomAttributeClass, ECPropertyPane.EditorCustomAttributesSchema.FullName));
            }
            return cls;
        }
    }
}
