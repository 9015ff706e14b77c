namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Resource call results: Success is 0 and each failure is a negative code from -900 down to
    /// -924, so a sign test separates success from failure.
    /// </summary>
    public enum RscStatus
    {
        ConditionFalse = -924,
        FileHandleTableFull = -923,
        FileOpenFailure = -922,
        ResourceFileCorrupt = -921,
        AliasRequired = -920,
        InvalidFileHandle = -919,
        BadResourceSize = -918,
        FileNotOpen = -917,
        BadRangeTree = -916,
        DirectAddPending = -915,
        QueryIdInvalid = -914,
        StringNotFound = -913,
        InUse = -911,
        AlreadyExists = -909,
        ResourceTypeInvalid = -908,
        AddressInvalid = -907,
        WriteViolation = -906,
        InsufficientMemory = -904,
        FileNotFound = -903,
        HandleInvalid = -902,
        FileError = -901,
        /// <summary>
        /// NotFound (-912) is declared here, but its value lies between StringNotFound (-913) and
        /// InUse (-911).
        /// </summary>
        NotFound = -912,
        /// <summary>
        /// Error (-900) is the highest failure code; each more specific failure lies below it.
        /// </summary>
        Error = -900,
        Success = 0,
    }
}
