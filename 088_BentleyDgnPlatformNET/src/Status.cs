/*
 * Lists status codes for platform and tool operations as negative ints, with zero meaning success
 * or none.
 */
namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// DgnPlatform status codes
    /// </summary>
    public enum DgnPlatformStatus
        {
        Success = 0,
        /// <summary>
        /// BadArg (-126), BadParameter (-509), TooLarge (-148) and InsufficientMemory (-116) use
        /// the same numbers in both enums, so values can be compared across them after casting to
        /// int.
        /// </summary>
        BadArg = -126,
        LinkageNotFound = -160,
        BadParameter = -509,
        ViewNotFound = -761,
        ElementTooLarge = -750,
        NoChange = -163,
        TooLarge = -148,
        InsufficientMemory = -116,
        }

    /// <summary>
    /// DgnPlatform tool status codes.
    /// </summary>
    public enum DgnPlatformToolsStatus
        {
        None = 0,
        BadArg = -126,
        InsufficientMemory = -116,
        BadParameter = -509,
        NameTooLong = -169,
        FileNotFound = -166,
        ReadFailed = -120,
        WriteFailed = -111,
        TooLarge = -148,
        BadStringListIndex = -134,
        NoMatch = -123,
        Ambiguous = -124,
        /// <summary>
        /// Codes -1100 to -1107 form their own block, and -1105 is not used.
        /// </summary>
        BadVariableArraySize = -1100,
        NotConversionRules = -1101,
        BadDataDef = -1102,
        DataDefNotFound = -1103,
        BufferAlignmentsDiffer = -1104,
        InvalidPlatformId = -1106,
        VoidDataType = -1107,
        AddressNotValid = -725,
        };
    }
