using System;

using Bentley.Geometry;
using Bentley.GeometryNET;
using Bentley.Units;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Values controlling appearance of ACS tric axis display.
    /// </summary>
    [Flags]
    public enum ACSDisplayOptions
        {
        /// <summary>
        /// These are flags and can be combined with bitwise OR.
        /// </summary>
        None = 0x0000,                /*!< None */
        Active = 0x0001,              /*!< Active */
        Deemphasized = 0x0002,                /*!< deemphasized */
        Hilite = 0x0004,              /*!< highlight*/
        CheckVisible = 0x0008,                /*!< check visibility */
        };
    } // End namespace Bentley.DgnPlatformNET
