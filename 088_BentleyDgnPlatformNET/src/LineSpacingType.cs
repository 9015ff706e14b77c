using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {   
    /// <summary>
    /// Specifies how the spacing between lines of text is interpreted.
    /// </summary>
    public enum LineSpacingType
        {
        /// <summary>
        /// The line spacing is exactly the specifed value.
        /// </summary>
        Exact,
        /// <summary>
        /// The line spacing is determined automatically.
        /// </summary>
        Automatic,
        /// <summary>
        /// The line spacing is exactly the specified value, measured from the top of the line.
        /// </summary>
        ExactFromLineTop,
        /// <summary>
        /// The line spacing is at least as large as the specified value.
        /// </summary>
        AtLeast,
        }
    }
