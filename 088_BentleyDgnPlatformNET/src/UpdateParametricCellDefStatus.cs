namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Update result; Error is 0x8000, the same value as ParameterStatus.Error.
    /// </summary>
    public enum UpdateParametricCellDefStatus : int
    {
        Success = 0,
        SchemasDiffer = 1,
        ReadOnly = 2,
        CellNotFound = 3,
        Error = 0x8000
    }
}
