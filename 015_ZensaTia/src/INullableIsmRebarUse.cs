using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmRebarUse.
    /// </summary>
    [Guid("54F31F17-8992-4AD1-B015-91A71544F031")]
    public interface INullableIsmRebarUse
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmRebarUse Value { get; set; }
        /// <summary>
        /// Tells whether Value holds a rebar use; Clear resets it to no value.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
