namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Viewport results: Success is 0, and each failure is 0x23000 plus 1 to 6, so any nonzero
    /// value is a failure.
    /// </summary>
    public enum ViewportStatus
    {
        ModelNotFound = 0x00023006,
        NotResized = 0x00023005,
        DrawFailure = 0x00023004,
        NotAttached = 0x00023003, // BENTLEY_ERROR_ViewportNotAttached
        AlreadyAttached = 0x00023002, // BENTLEY_ERROR_ViewportAlreadyAttached
        ViewNotInitialized = 0x00023001,
        Success = 0x00000000, // BENTLEY_SUCCESS   
    }
}
