using Bentley.ECObjects.Schema;
using System.Collections.Generic;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Orders accessors by StartLocation from highest to lowest.
    /// </summary>
    partial class CalculatedECPropertyAccessorComparer : IComparer<CalculatedECPropertyRequiredPropertyAccessor>
        {
        }
    }
