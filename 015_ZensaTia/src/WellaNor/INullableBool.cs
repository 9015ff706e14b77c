using System.Runtime.InteropServices;

namespace WellaNor
{
    /// <summary>
    /// System.Nullable wrapper for bool.
    /// </summary>
    [Guid("0F6B5C97-8381-4CD3-AF17-315300EC601F")]
    public interface INullableBool
    {
        // Properties
        bool Value { get; set; }
        /// <summary>
        /// Check before reading Value, since Value alone cannot show that no bool is set.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
