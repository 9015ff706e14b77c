using Bentley.Collections;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Value indicating a project level configured in the .cel project file
    /// note this is NOT a bit field.
    /// </summary>
    public enum DgnLinkProjectLocation
        {
        /// <summary>
        /// These are plain values, not flags, so they must not be combined.
        /// </summary>
        Invalid = -1,
        AnyFile = 0,
        ActiveFile = 1,
        Library = 2,
        }
    /// <summary>
    /// Indicates state of processing.
    /// </summary>
    public enum DgnLinkFollowState
        {
        /// <summary>
        /// Zero means invalid, and the follow states start at one.
        /// </summary>
        Invalid = 0,
        PreFollow = 1,
        PostFollow = 2,
        };
    /// <summary>
    /// Indicates state of processing.
    /// </summary>
    public enum DgnLinkProjectChangeType
        {
        Invalid = 0,
        PreActive = 1,
        PostActive = 2,
        };
    }
