namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// The method to use when searching custom criteria
    /// </summary>
    public enum SearchType
        {
        /// <summary>
        /// Find the default ranking.
        /// First filters by class, then filters all classes based on 
        /// whether the available ICustomPropertyCriteriaProviders 
        /// contain a supported property.
        /// </summary>
        PropertyFirst,

        /// <summary>
        /// First filters by class, then finds the class and another sub-class, 
        /// then filters on the two superclasses new WhereCriteria
        /// </summary>
        ClassFirst,

        /// <summary>
        /// Filter only by class, which ignores the available
        /// ICustomCriteriaProvider.
        /// </summary>
        Class
        }
    }
