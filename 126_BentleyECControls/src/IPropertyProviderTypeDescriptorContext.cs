/*
 * Exposes an IECPropertyValue through the read-only PropertValue property.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    public interface IPropertyProviderTypeDescriptorContext
    {
        IECPropertyValue    PropertValue { get;  }
    }
}
