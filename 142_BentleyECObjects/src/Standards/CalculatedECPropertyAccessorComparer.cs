/*
 * Orders required-property accessors by descending StartLocation, so sorting with this comparer
 * puts the accessor that starts furthest along first.
 */
using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Compares two <see cref="CalculatedECPropertyRequiredPropertyAccessor"/>s in reverse order.
    /// </summary>
    internal partial class CalculatedECPropertyAccessorComparer : IComparer<CalculatedECPropertyRequiredPropertyAccessor>
        {
        public int Compare (CalculatedECPropertyRequiredPropertyAccessor x, CalculatedECPropertyRequiredPropertyAccessor y)
            {
            // Subtracting x from y reverses the usual order: if x starts at 10 and y at 4, the
            // result is -6, so x sorts before y.
            return y.StartLocation - x.StartLocation;
            }
        }
    }
