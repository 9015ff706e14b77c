/*
 * Finds the instance that owns a value container, either the container itself or a property
 * value's owning instance, and logs a warning when neither applies.
 */
namespace Bentley.ECObjects.XML
    {
    internal partial class UnknownPropertyAccessor : Collections.NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>
        {
        internal static Instance.IECInstance GetContainingInstance(Instance.IECValueContainer propertyValueContainer)
            {
            Instance.IECInstance instance = propertyValueContainer as Instance.IECInstance;
            Instance.IECPropertyValue propertyValue = null;
            if (instance == null)
                {
                // A container that is not an instance reaches its owner through the property
                // value's Instance; any other container kind leaves instance null.
                propertyValue = propertyValueContainer as Instance.IECPropertyValue;
                if (propertyValue != null)
                    instance = propertyValue.Instance;
                }

            // Null is still returned after the warning, so callers must handle a missing instance.
            if (instance == null)
                ECObjects.Logger.warning("Unable to save unknown property xml and xml comments because the containing instance cannot be found.");
            return instance;
            }
        }
    }
