using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Specifies how a DateTime should be interpreted.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>Date.</summary>
        Date = 0,

        /// <summary>Time.</summary>
        Time = 1,

        /// <summary>Custom.</summary>
        Custom = 2
    }

}
