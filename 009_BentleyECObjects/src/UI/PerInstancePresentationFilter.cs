using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// PresentationFilter that responds to property level custom attributes instead of class level custom attributes.
    //// Use this filter when PresentationFilterMetadata is applied at property level rather than class level.
    /// </summary>
    public class PerInstancePresentationFilter : IECPresentationFilter
        {
        /// <summary>
        /// Initializes a new instance of the PerInstancePresentationFilter class.
        /// </summary>
        public PerInstancePresentationFilter()
            {
            }

        /// <summary>
        /// Determines whether a property wants to be filtered.
        /// </summary>
        /// <param name="requestor">The suffix for the name of the type of the control.</param>
        /// <param name="controlType">The generic type of the control. Examples: PropertyGrid, Tooltip, Table.</param>
        /// <param name="propertyEnabler">The property enabler provides a mechanism for the presentation
        public PresentationFilterReturnValue FilterProperty(string requestor, string controlType, string propertyEnabler, string category, string stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
            {
            // The PresentationFilterMetadata attribute on the instance's class names a string
            // property. That property's text holds a state character in front of each
            // ":AccessString:" marker.
            IECInstance presentationFilterMetadataAttribute = propertyValue.Instance.ClassDefinition.GetCustomAttributes("PresentationFilterMetadata");
            IECPropertyValue pv = presentationFilterMetadataAttribute == null ? null : presentationFilterMetadataAttribute["PropertyName"];
            string propertyName = pv == null || pv.IsNull ? null : pv.StringValue;
            IECPropertyValue propertyWithValue = propertyName == null ? null : propertyValue.Instance.GetPropertyValue(propertyName);
            // If there is no attribute, no named property, or the named property is null, nothing
            // changes.
            if (null == propertyWithValue || propertyWithValue.IsNull)
                return PresentationFilterReturnValue.NoEffect; // If we can't find the property with the information, then return no effect 

            IECPrimitiveType primitiveType = propertyWithValue.Property.Type as IECPrimitiveType;
            if (null == primitiveType || typeof(string) != primitiveType.NativeCLRType)
                return PresentationFilterReturnValue.NoEffect; // It doesn't make sense for a property that was not a string to have attributes embedded

            string propertyWithStateValue = propertyWithValue.StringValue;
            // For the access string "Width" the marker is ":Width:". With state text
            // "1:Width:2:Height:", Width is shown read-only and Height is hidden. The match is
            // ordinal, so it is case-sensitive, and only the first occurrence counts.
            string attributeIndicator = string.Format(CultureInfo.InvariantCulture, ":{0}:", propertyValue.AccessString);
            int idx = propertyWithStateValue.IndexOf(attributeIndicator, System.StringComparison.Ordinal);

            // -1 means the marker was not found. 0 means there is no character before the marker
            // to read as a state.
            if (idx <= 0 || 0 == idx)
                return PresentationFilterReturnValue.NoEffect; // If indicator is not found or found at position 0 (no state-value precedes the attribute indicator)
            
            // Only the single character just before the marker is read. '1' means read-only, '2'
            // means hidden, and any other character has no effect.
            switch (propertyWithStateValue[idx-1])
                {
                case '1':
                    return PresentationFilterReturnValue.ShowReadOnly;
                    
                case '2':
                    return PresentationFilterReturnValue.DontShow;
                 
                default:
                   return PresentationFilterReturnValue.NoEffect;                  
                }
            }
        }
}
