/*
 * Wraps a single integer priority that is read from and written to a custom attribute instance,
 * defaulting to zero. SetValueOfECCustomAttribute copies the stored priority into the instance's
 * Priority property, PopulateFromECCustomAttribute reads it back, and the Priority getter exposes
 * the result.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    public class ClassPriority : EncapsulatedECCustomAttribute<IExtensibleMetadata, ClassPriority>
        {
        public const int DefaultPriority = 0;
        private const string PRIORITY_PROPERTY = "Priority";
        private int m_priority;

        public ClassPriority () : this (DefaultPriority)
            {
            }

        public ClassPriority (int classPriority)
            {
            this.m_priority = classPriority;
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // The write is skipped without error when the attribute's class has no local Priority
            // property.
            if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (PRIORITY_PROPERTY))
                customAttributeInstance[PRIORITY_PROPERTY].IntValue = this.m_priority;
            }

        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                if (value.Property.Name == PRIORITY_PROPERTY)
                    {
                    // A null value keeps v at zero, and unparseable text falls back to
                    // DefaultPriority, so "7" yields 7 while "abc" or null both yield 0.
                    int v = 0;
                    if (!value.IsNull && !int.TryParse (value.StringValue, out v))
                        v = DefaultPriority;
                    this.m_priority = v;
                    }
                }
            }

        public int Priority
            {
            get { return this.m_priority; }
            }
        }
    }
