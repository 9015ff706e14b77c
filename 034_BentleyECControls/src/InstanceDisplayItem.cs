using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A AUIDisplayItem for presenting an IECInstance.
    /// </summary>
    public class InstanceDisplayItem : AUIDisplayItem
    {
        /// <summary>
        /// The instance is stored on the base class, so it is read back through the inherited
        /// IECInstance property.
        /// </summary>
        public InstanceDisplayItem(IECInstance instance)
        {
            base.IECInstance = instance;
        }
    }
}
