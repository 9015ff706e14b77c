/*
 * Declares, under a fixed COM GUID, a settable Value of type
 * Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode, a read-only HasValue flag and a Clear
 * method.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmRebarDetailingCode.
    /// </summary>
    [Guid("59A80D06-013D-46F0-A41E-DDA227C735AB")]
    public interface INullableIsmRebarDetailingCode
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode Value { get; set; }
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
