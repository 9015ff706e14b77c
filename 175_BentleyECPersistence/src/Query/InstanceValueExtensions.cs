using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Reads of one property value of an instance by access string, as the compiled where-criteria
    /// use them; a property the instance lacks counts as null.
    /// </summary>
    internal static class InstanceValueExtensions
        {
        internal static bool IsNull (this IECInstance instance, string accessor)
            {
            IECPropertyValue value = instance.FindPropertyValue (accessor, false, false, false);
            return null == value || value.IsNull;
            }

        internal static T GetValueOrDefault<T> (this IECInstance instance, string accessor)
            {
            IECPropertyValue value = instance.FindPropertyValue (accessor, false, false, false);
            if (null == value || value.IsNull || !(value.NativeValue is T))
                return default (T);
            return (T)value.NativeValue;
            }

        internal static string GetString (this IECInstance instance, string accessor)
            {
            IECPropertyValue value = instance.FindPropertyValue (accessor, false, false, false);
            return null == value || value.IsNull ? null : value.StringValue;
            }
        }
    }
