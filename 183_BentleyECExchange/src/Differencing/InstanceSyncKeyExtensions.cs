using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// The sync key of an instance as the DesignSync contracts (145) ask for it: its sync ID where it has one, else its
    /// own key; a reference-type relationship is keyed by its ends.
    /// </summary>
    public static class InstanceSyncKeyExtensions
    {
        public static ECKey GetSyncKey(this IECInstance instance)
        {
            return Utility.GetSyncKey(instance, true, true);
        }
    }
}
