using Bentley.ECObjects.Schema;
using System.Collections.Generic;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Orders accessors by StartLocation from highest to lowest.
    /// </summary>
    class CalculatedECPropertyAccessorComparer : IComparer<CalculatedECPropertyRequiredPropertyAccessor>
        {
        public int Compare (CalculatedECPropertyRequiredPropertyAccessor x, CalculatedECPropertyRequiredPropertyAccessor y)
            {
            // For example, StartLocations 5 and 12 give 12 - 5 = 7 when x is 5, so 12 sorts first.
            return y.StartLocation - x.StartLocation;
            }
        }
    }
