using System;
using System.Runtime.InteropServices;

namespace WellaNor
{
    /// <summary>
    /// System.Nullable wrapper for DateTime.
    /// </summary>
    [Guid("A2793866-F72D-4521-87B9-8F5B1E935646")]
    public interface INullableDateTime
    {
        // Properties
        DateTime Value { get; set; }
        /// <summary>
        /// Check before reading Value; Clear returns the wrapper to the no-value state.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
