using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSurfaceMemberUse.
    /// </summary>
    [Guid("3E176E56-4CAA-431F-8E27-20363F32E4AC")]
    public interface INullableIsmSurfaceMemberUse
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a member use; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
