using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmRebarSurface.
    /// </summary>
    [Guid("E368CF23-E220-485B-8C44-297E092BB64E")]
    public interface INullableIsmRebarSurface
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmRebarSurface Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a rebar surface; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
