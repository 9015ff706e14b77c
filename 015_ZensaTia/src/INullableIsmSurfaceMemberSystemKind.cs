/*
 * Declares a settable Value typed by Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind, a
 * type distinct from ZensaTia.Enums.IsmSurfaceMemberSystemKind, plus HasValue and Clear.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSurfaceMemberSystemKind.
    /// </summary>
    [Guid("E1A6C12F-620A-4F8D-AD0F-64C735D8E1F5")]
    public interface INullableIsmSurfaceMemberSystemKind
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind Value { get; set; }
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
