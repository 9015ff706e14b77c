/*
 * Declares a settable Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse Value, a HasValue
 * flag and Clear.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSurfaceMemberModifierUse.
    /// </summary>
    [Guid("0C2E7589-0DE6-4A25-BA36-2CFEF4FFF255")]
    public interface INullableIsmSurfaceMemberModifierUse
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse Value { get; set; }
        /// <summary>
        /// The interface leaves open what Value returns while HasValue is false.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
