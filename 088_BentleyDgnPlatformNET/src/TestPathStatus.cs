namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Path test outcome: NotOnPath 0, IsOnPath 1, TestAborted 2.
    /// </summary>
    public enum TestPathStatus
    {
        TestAborted = 2,
        IsOnPath = 1,
        NotOnPath = 0,
    }
}
