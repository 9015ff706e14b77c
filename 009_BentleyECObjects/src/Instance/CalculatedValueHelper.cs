/*
 * Guards writes to a calculated property value by throwing ECObjectsException.ReadOnly when either
 * the owning instance or the calculated property itself forbids change.
 */
namespace Bentley.ECObjects.Instance
{
    using System.Xml.Serialization;
    using Bentley.ECObjects.Schema;

    internal static class CalculatedValueHelper
        {
        /// <summary>
        /// Throws an exception if the specified instance is ready-only.
        /// </summary>
        /// <param name="instance"></param>
        internal static void CheckReadOnly(IECInstance instance, IECCalculatedPropertyValue propValue)
            {
            if (instance != null && instance.IsReadOnly)
                {
                throw new ECObjectsException.ReadOnly(propValue);
                }

            // A null instance skips the first test, and the property's own read-only flag only
            // blocks the write while the value is in the Calculated state.
            if ((propValue.State == CalculatedPropertyState.Calculated) && propValue.Property.IsReadOnly)
                {
                throw new ECObjectsException.ReadOnly(propValue);
                }
            }
        }
    }
