/*
 * Declares a settable Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint Value, a HasValue
 * flag and Clear, under a fixed COM GUID.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSectionPlacementPoint.
    /// </summary>
    [Guid("50243DFD-3CC5-4C8C-B755-F7E0527DD89C")]
    public interface INullableIsmSectionPlacementPoint
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint Value { get; set; }
        /// <summary>
        /// Only a getter is declared, so the flag cannot be set through this interface.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
