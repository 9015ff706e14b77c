using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmPlacementSurface.
    /// </summary>
    [Guid("07CA04ED-E25F-4E23-9635-03C6DC249953")]
    public interface INullableIsmPlacementSurface
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a surface; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
