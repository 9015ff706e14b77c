using System;
using System.Collections;


namespace Bentley.OgrECMapping
{
    /// <summary>
    /// Captures how OGR Feature property values and which ones to use for forming the
    /// properties and values of an ECInstance to be instantiated from the OgrFeature.
    /// </summary>
    public class OGRFeatureToECMapping
    {
        public string ECClassName;
        /// <summary>
        /// Non-generic table: values must be cast back to OgrField when read, and a duplicate
        /// property name overwrites the earlier field.
        /// </summary>
        public IDictionary PropertyNameToFieldMap; // key = ecPropertyName, value = OgrField object

        public OGRFeatureToECMapping()
        {
            // Starts empty rather than null so callers can test the length without a null check.
            ECClassName = String.Empty;
            PropertyNameToFieldMap = new Hashtable();
        }
    }
}
