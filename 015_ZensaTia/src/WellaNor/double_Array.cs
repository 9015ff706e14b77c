/*
 * COM view of a double array with indexer and Length; the COM-hidden GetInterface returns the
 * array itself to managed code.
 */
using System.Runtime.InteropServices;

namespace WellaNor
{
    // Type alias for double[]
    [Guid("928B8B8E-DA2C-4D66-AED4-9276EA6E0FDD")]
    public interface double_Array
    {
        // Indexers
        double this[int Index] { get; set; }

        // Methods
        int Length { get; }

        [ComVisible(false)]
        double[] GetInterface();
    }
}
