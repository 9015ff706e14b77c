using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmRebarHook.
    /// </summary>
    [Guid("3ED9CF7D-EF51-4BF3-9D4C-B7B49F827B83")]
    public interface INullableIsmRebarHook
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a hook; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
