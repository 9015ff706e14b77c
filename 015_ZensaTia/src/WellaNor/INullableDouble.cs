using System.Runtime.InteropServices;

namespace WellaNor
{
    /// <summary>
    /// System.Nullable wrapper for double.
    /// </summary>
    [Guid("3B22D9DF-F085-4B10-BA54-DE66BF540854")]
    public interface INullableDouble
    {
        // Properties
        double Value { get; set; }
        /// <summary>
        /// Check before reading Value, as no double value can mark absence here.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
