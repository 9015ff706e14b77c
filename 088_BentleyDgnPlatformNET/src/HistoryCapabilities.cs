using System;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Defines the history capabilities.
    /// </summary>
    [Flags]
    public enum HistoryCapabilities
        {
        /// <summary>
        /// Feature is not supported.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// Feature is supported.
        /// </summary>
        Supported = 0x0001,

        /// <summary>
        /// History may be created.
        /// </summary>
        Create = 0x0002,

        /// <summary>
        /// History may be combined.
        /// </summary>
        Combine = 0x0004,

        /// <summary>
        /// History may be committed.
        /// </summary>
        Commit = 0x0008,

        /// <summary>
        /// History may be deleted.
        /// </summary>
        Delete = 0x0020,

        /// <summary>
        /// History may be retired.
        /// </summary>
        Retire = 0x0040,

        /// <summary>
        /// History may be browsed.
        /// </summary>
        Browse = 0x0010,

        /// <summary>
        /// History may be traced.
        /// </summary>
        Trace = 0x0080,

        /// <summary>
        /// Setting the version is supported.
        /// </summary>
        SetVersion = 0x2000,

        /// <summary>
        /// Setting the revision format is supported.
        /// </summary>
        SetRevisionFormat = 0x1000,

        /// <summary>
        /// Changing the revision author is supported.
        /// </summary>
        ChangeAuthor = 0x0800,

        /// <summary>
        /// Auto upgrade is supported.
        /// </summary>
        AutoUpgrade = 0x0400,

        /// <summary>
        /// Changing the revision description is supported.
        /// </summary>
        ChangeDescription = 0x0200,

        /// <summary>
        /// Tagging is supported.
        /// </summary>
        Tag = 0x0100,

        /// <summary>
        /// All capabilities.
        /// </summary>
        ALL = 0xFFFF
       }
   }
