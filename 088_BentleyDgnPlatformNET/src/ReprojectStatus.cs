namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Reprojection outcomes: Success is 0, the CsMapper codes are 1, 2 and 0x1000, and other
    /// failures are numbered 100 to 104.
    /// </summary>
    public enum ReprojectStatus
    {
        DoNotValidateRange = 104,
        DataError = 103,
        StrokeError = 102,
        NoChange = 101,
        BadArgument = 100,
        CsMapperError = 0x00001000,
        CsMapperOutOfMathematicalDomain = 0x00000002,
        CsMapperOutOfUsefulRange = 0x00000001,
        Success = 0,
    }
}
