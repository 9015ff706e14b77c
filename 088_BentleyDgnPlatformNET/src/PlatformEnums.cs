using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Flags describing the level state of an attachment.
    /// </summary>
    [Flags]
    public enum AttachmentLevelFlags
        {
        /// <summary>
        /// These are flags and can be combined.
        /// </summary>
        EffectiveNeedsUpdate = 1,
        NeedNewLevelCorrection = 2,
        }

    /// <summary>
    /// Types of audit trail records.
    /// </summary>
    public enum AuditTrailRecordType
        {
        CombineRevisions = 0,
        RetireRevisions = 1,
        ChangeDescription = 2,
        ChangeUser = 3,
        MakeShared = 4,
        Create = 5,
        }

    /// <summary>
    /// General length limits.
    /// </summary>
    public enum BentleyConstants
        {
        None = 0,
        MaxFileLength = 256,
        MaxDirectoryLength = 256,
        MaxDeviceLength = 256,
        MaxNameLength = 256,
        MaxExtensionLength = 256,
        /// <summary>
        /// 258 is 256 plus room for the two quote characters.
        /// </summary>
        MaxQuotedFileLength = 258,
        }

    /// <summary>
    /// Source of a tracked change.
    /// </summary>
    public enum ChangeTrackSource
        {
        None = 0,
        UndoRedo = 1,
        HistoryRestore = 2,
        HistoryMerge = 3,
        }

    /// <summary>
    /// Clipping constants.
    /// </summary>
    public enum ClipConstants
        {
        None = 0,
        /// <summary>
        /// Some names share values, such as Inside and None, and Block and Outside, so a value does
        /// not map back to a single name.
        /// </summary>
        Inside = 0,
        Outside = 1,
        Block = 1,
        Shape = 2,
        Bypass = 3,
        Planes = 5,
        }

    /// <summary>
    /// Passes made when drawing through a clip volume.
    /// </summary>
    public enum ClipVolumePass
        {
        /// <summary>
        /// Zero means no pass.
        /// </summary>
        None = 0,
        InsideForward = 1,
        InsideBackward = 2,
        Outside = 3,
        Inside = 4,
        Cut = 5,
        }
    }
