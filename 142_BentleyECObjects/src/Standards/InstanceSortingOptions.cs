/*
 * Carries a sorting type, a direction and an optional property name for instances, read from and
 * written to a custom attribute instance. SetValueOfECCustomAttribute writes each field only where
 * the attribute class declares the matching local property. PopulateFromECCustomAttribute parses
 * the fields back with fixed fallbacks, and the three getters expose them.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Provides direction for sorting Instances.  
    /// </summary>
    public class InstanceSortingOptions : EncapsulatedECCustomAttribute<IExtensibleMetadata, InstanceSortingOptions>
        {
        private const string SORTING_TYPE_PROPERTY = "SortingType";
        private const string SORTING_DIRECTION_PROPERTY = "SortingDirection";
        private const string SORTING_PROPERTY_NAME = "SortingProperty";
        private InstanceSortingDirection m_direction;
        private string m_sortingPropertyName;

        public InstanceSortingOptions () : this (InstanceSortingTypes.NaturalSorting, InstanceSortingDirection.Ascending, null) 
            {
            }

        /// <summary>
        /// The constructor below always overwrites this initializer, since the parameterless
        /// constructor also chains to it.
        /// </summary>
        private InstanceSortingTypes m_sortingType = InstanceSortingTypes.NaturalSorting;

        public InstanceSortingOptions (InstanceSortingTypes sortingType, InstanceSortingDirection direction, string sortPropertyName)
            {
            m_sortingType = sortingType;
            m_direction = direction;
            m_sortingPropertyName = sortPropertyName;
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // Both enums are written as integers, and a missing local property skips that value
            // without error.
            if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (SORTING_TYPE_PROPERTY))
                customAttributeInstance[SORTING_TYPE_PROPERTY].IntValue = (int) m_sortingType;
            if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (SORTING_DIRECTION_PROPERTY))
                customAttributeInstance[SORTING_DIRECTION_PROPERTY].IntValue = (int) m_direction;
            // A null property name writes nothing, leaving whatever SortingProperty value the
            // instance already holds.
            if (null != m_sortingPropertyName)
                {
                if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (SORTING_PROPERTY_NAME))
                    customAttributeInstance[SORTING_PROPERTY_NAME].StringValue = m_sortingPropertyName;
                }
            }

        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                // Properties with any other name are ignored, and a later property with a matching
                // name overwrites an earlier result.
                int v;

                string name = value.Property.Name;
                if (name == SORTING_TYPE_PROPERTY)
                    {
                    // A null value gives 1, but text that fails to parse gives 0, because
                    // int.TryParse sets its out value to zero on failure.
                    v = 1;
                    if (!value.IsNull)
                        int.TryParse (value.StringValue, out v);
                    m_sortingType = (InstanceSortingTypes)v;
                    }
                else if (name == SORTING_DIRECTION_PROPERTY)
                    {
                    // Null and unparseable text both give 0 here.
                    v = 0;
                    if (!value.IsNull)
                        int.TryParse (value.StringValue, out v);
                    m_direction = (InstanceSortingDirection)v;
                    }
                else if (name == SORTING_PROPERTY_NAME)
                    {
                    // Null stays null; otherwise the raw string is kept as is.
                    m_sortingPropertyName = null;
                    if (!value.IsNull)
                        m_sortingPropertyName = value.StringValue;
                    }
                }
            }

        public InstanceSortingTypes SortingType
            {
            get { return m_sortingType; }
            }

        public InstanceSortingDirection SortingDirection
            {
            get { return m_direction; }
            }

        public string SortingPropertyName
            {
            get { return m_sortingPropertyName; }
            }
        }
    }
