using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Describes an IPropertyProviderTypeDescriptorContext - the value to be displayed
    /// and passed to IECPropertyPanePropertyType.TypeConverter.ConvertFromString
    /// when hitting Enter, for example.
    /// </summary>
    public interface IPropertyProviderTypeDescriptorContext
    {
        /// <summary>
        /// The property value backing your ECPropertyPanePropertyType.
        /// </summary>
        IECPropertyValue PropertValue { get; }
    }
}
