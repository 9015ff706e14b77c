using System.Collections.Generic;

namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// Orders required property accessors of a calculated ECProperty by descending start location.
    /// </summary>
    internal class CalculatedECPropertyAccessorComparer : IComparer<CalculatedECPropertyRequiredPropertyAccessor>
    {
        public int Compare(CalculatedECPropertyRequiredPropertyAccessor x, CalculatedECPropertyRequiredPropertyAccessor y)
        {
            // Subtracting y from x sorts larger start locations first; this relies on start
            // locations being small enough that the difference cannot overflow.
            return y.StartLocation - x.StartLocation;
        }
    }
}
