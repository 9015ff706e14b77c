/*
 * Declares a settable Value of type
 * Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior, a read-only HasValue flag and
 * Clear, under a fixed COM GUID.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSurfaceMemberBendingBehavior.
    /// </summary>
    [Guid("21669138-B199-4F54-BF89-2F77C0184929")]
    public interface INullableIsmSurfaceMemberBendingBehavior
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior Value { get; set; }
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
