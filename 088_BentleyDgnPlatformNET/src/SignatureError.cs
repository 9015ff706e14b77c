namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Signature check results: None is 0, and the errors run from -2002 to -2006.
    /// </summary>
    public enum SignatureError
    {
        Sileng = -2006,
        RightNotGranted = -2005,
        NotRecognized = -2004,
        NotVerified = -2003,
        None = 0,
        NotFound = -2002,
    }
}
