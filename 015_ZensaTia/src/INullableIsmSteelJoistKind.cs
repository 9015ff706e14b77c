using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSteelJoistKind.
    /// </summary>
    [Guid("ECCE19A7-A944-46A1-A74E-19124E1DE2B1")]
    public interface INullableIsmSteelJoistKind
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a joist kind; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
