using System.Runtime.InteropServices;

namespace WellaNor
{
    /// <summary>
    /// System.Nullable wrapper for int.
    /// </summary>
    [Guid("42174FD8-F96E-4333-989E-64057A7CFED9")]
    public interface INullableInt
    {
        // Properties
        int Value { get; set; }
        /// <summary>
        /// Check before reading Value; zero is a valid int and cannot mark absence.
        /// </summary>
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
