using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Indicates the status of element dependency calculations
    /// </summary>
    public enum DependencyErrorStatus
        {
        /// <summary>
        /// Relationship is OK
        /// </summary>
        OK = 0,
        /// <summary>
        /// Handler not found
        /// </summary>
        HandlerNotFound,
        /// <summary>
        /// Handler refused processing
        /// </summary>
        Refused,
        /// <summary>
        /// Processing error
        /// </summary>
        ProcessingError,
        /// <summary>
        /// Invalid event for handler
        /// </summary>
        InvalidEventForHandler
        }
    }
