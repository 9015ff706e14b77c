using System;
using Bentley.Collections;
using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> Angle format </summary>
    /// <remarks>Originally DgnPlatform"AngleFormat"</remarks>
    public enum AngleFormat
        {
        /// <summary> Use actively defined angle format. </summary>
        Active = -1,
        /// <summary> No angle format. </summary>
        None = -2,
        /// <summary> Decimal degrees. </summary>
        Degrees = 0,
        /// <summary> Degrees, minutes and seconds. </summary>
        DegMinSec = 1,
        /// <summary> Decimal centesimal. </summary>
        Centesimal = 2,
        /// <summary> Radians. </summary>
        Radians = 3,
        /// <summary> Degrees, minutes. </summary>
        DegMin = 4,
        /// <summary> Surveyor's bearing. </summary>
        Surveyor = 5,
        };

    /// <summary>Enum specifying how (or if) anti-aliasing is used, ignored, or detected</summary>
    /// <remarks>This enum is based on dgnhost\displayp.h</remarks>
    public enum AntiAliasPreference
        {
        /// <summary> Use anti-aliasing, if available and can detect that it is available. </summary>
        Detect = 0,

        /// <summary> Use or ignore anti-aliasing, as specified. </summary>
        On = 1,

        /// <summary> Use or ignore anti-aliasing, as specified. </summary>
        Off = 2
        };
    }
