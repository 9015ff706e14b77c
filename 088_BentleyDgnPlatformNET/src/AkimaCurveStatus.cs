using Bentley.Geometry;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Interactive spline curve status codes.
    /// </summary>
    public enum AkimaCurveStatus
        {
        Success = 0,
        /// <summary>
        /// This is the positive value 32768, not a negative code.
        /// </summary>
        BadElement = unchecked((int)0x8000), //!< <summary>Element failed to meet required conditions for this operation </summary>
        NullSolution = -752,
        }
    }
