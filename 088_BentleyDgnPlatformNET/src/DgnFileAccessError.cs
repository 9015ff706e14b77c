using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    * @bsiclass
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// DgnPlatform status codes returned on DgnFile operations.
    /// </summary>
    public enum DgnFileAccessError
        {
        None = 0,
        /// <summary>
        /// The codes are 0x14000 plus an offset; for example, 81922 is 0x14002. They are not listed
        /// in numeric order and have gaps.
        /// </summary>
        NotOpen = 81922, //!< file was not already open
        BadArg = 81926, //!< A bad argument was supplied
        NotLoaded = 81921, //!< file header was not already loaded, or the file has been unloaded
        AlreadyLoaded = 81923, //!< file header was already loaded
        ReadError = 81927, //!< the DgnFile could not be read
        WriteError = 81928, //!< the DgnFile could not be written
        CompressionError = 81929, //!< the DgnFile was compressed
        ModelAlreadyLoaded = 81936, //!< the model was already loaded
        UnknownFormat = 81937, //!< the DgnFile was in an unknown format
        NotOpenForWrite = 81938, //!< the DgnFile was not writable
        NoSuchModel = 81939, //!< no such model
        NotLocked = 81940, //!< file not locked
        UnableToImportSeed = 81941, //!< unable to import element to seed
        ModelLoadError = 81942, //!< model could not be loaded
        RenameError = 81943, //!< DgnFile could not be renamed
        CopyError = 81944, //!< DgnFile could not be copied
        ModelNotFilled = 81945, //!< the model was not filled
        NoModel = 81952, //!< no model
        InvalidOperationForNestedFile = 81953, //!< invalid operation for a nested file
        RightNotGranted = 81954, //!< file right not granted
        PasswordAlreadyUsed = 81955, //!< password already used
        CertificatePurpose = 81956, //!< certificate purpose
        NeverWritable = 81957, //!< file is never writable
        /// <summary>
        /// 81925 belongs to the same range even though it is listed last.
        /// </summary>
        HasChanges = 81925, //!< file has changes
        };
    }
