using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Enum of rounding modes.
    /// </summary>
    public enum RoundingMode
        {
        /// <summary>
        /// Round to the nearest number.
        /// </summary>
        Round       = 0,
        
        /// <summary>
        /// Round up
        /// </summary>
        Up          = 1,

        /// <summary>
        /// Round down
        /// </summary>
        Down        = 2
        }
    }
