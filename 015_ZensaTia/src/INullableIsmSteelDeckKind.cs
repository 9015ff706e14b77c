using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSteelDeckKind.
    /// </summary>
    [Guid("9B2B690E-3364-4919-B367-3A0C4D82EB5D")]
    public interface INullableIsmSteelDeckKind
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a deck kind; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
