using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmTransition.
    /// </summary>
    [Guid("12896BF3-5A74-4AB7-9412-242B457B6C13")]
    public interface INullableIsmTransition
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmTransition Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a transition; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
