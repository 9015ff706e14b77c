using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmRebarCoating.
    /// </summary>
    [Guid("BA8EBCD2-6136-4D50-B38B-61F31B3F8760")]
    public interface INullableIsmRebarCoating
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmRebarCoating Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a coating; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
