using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Specifies the kind of locate operation.
    /// </summary>
    public enum LocateAction
        {
        /// <summary>
        /// These are sequential values from 0 to 6.
        /// </summary>
        None = 0,
        Identify = 1,
        SelectionSet = 2,
        Fence = 3,
        FenceClip = 4,
        Snap = 5,
        AutoLocate = 6,
        }

    /// <summary>
    /// Indicates the reason a locate operation fails.
    /// </summary>
    public enum LocateFailureValue
        {
        /// <summary>
        /// Values run from 0 to 24 and are declared mostly from high to low.
        /// </summary>
        RefNotNowActive=24,
        NotInActiveRef=23,
        RejectedByElement = 22,
        NotInWorkingSet=21,
        LockedComponent=20,
        ParentRefNoRights=19,
        RefNoRights=18,
        ParentNoLocate=17,
        NonSnappableReference=16,
        NotSnappable=15,
        DgnAttachment=14,
        FileReadOnly=13,
        FileNotAllowed=12,
        ByProperties=10,
        ByType=9,
        ByCommand=8,
        ByApp=7,
        ViewOnly=6,
        LockedLevel=5,
        LockedElement=4,
        LevelLock=3,
        LockedFile=2,
        NoElements=1,

        /// <summary>
        /// No failures.
        /// </summary>
        None=0,

        /// <summary>
        /// Transient holds 11, which fills the gap between FileNotAllowed (12) and ByProperties
        /// (10).
        /// </summary>
        Transient=11,
        }

    /// <summary>
    /// Reject is 0, so a default-initialized status is Reject rather than Neutral.
    /// </summary>
    public enum LocateFilterStatus
        {
        Neutral=1,
        Reject=0,
        Accept=2
        }

    /// <summary>
    /// Specifies when surfaces can be located.
    /// </summary>
    public enum LocateSurfacesPref
        {
        /// <summary>
        /// Never and Always are the lowest and highest values.
        /// </summary>
        Never = 0,
        RenderedOrFilled = 1,
        Rendered = 2,
        Filled = 3,
        Always = 4,
        }
    }
