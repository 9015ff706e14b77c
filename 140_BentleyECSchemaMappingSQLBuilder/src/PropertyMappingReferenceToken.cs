namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents a token that evaluates to a property mapped to either a table column or a constant.
    /// Assumptions: This class does not check whether the property supplied is not a property reference
    /// </summary>
    public class PropertyMappingReferenceToken : Token
        {
        /// <summary>
        /// Creates a new property mapping reference
        /// </summary>
        /// <param name="propertyName">The name of the property in the ECClass</param>
        public PropertyMappingReferenceToken(string propertyName)
            : base(propertyName)
            {
            }

        /// <summary>
        /// Gets the referenced property name
        /// </summary>
        /// <value>Property name</value>
        public string PropertyName
            {
            // Value is stored as an object, so a non-string value reads here as null rather than
            // throwing.
            get
                {
                // The property name is the token's Value as passed to the constructor; no lookup
                // against the class is made here.
                return Value as string;
                }
            }
        }
    }
