/*
 * COM view of an object array with indexer and Length; the COM-hidden GetInterface returns the
 * array itself to managed code.
 */
using System.Runtime.InteropServices;

namespace WellaNor
{
    // Type alias for object[]
    [Guid("081A449C-F82C-4360-8CDE-FC1838F2B7AA")]
    public interface Object_Array
    {
        // Indexers
        object this[int Index] { get; set; }

        // Methods
        int Length { get; }

        [ComVisible(false)]
        object[] GetInterface();
    }
}
