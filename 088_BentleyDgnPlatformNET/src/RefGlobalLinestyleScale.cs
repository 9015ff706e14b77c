namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Line style scale source for references; Master is 0 and None is 1.
    /// </summary>
    public enum RefGlobalLinestyleScale
    {
        None = 1,
        Reference = 3,
        Both = 2,
        Master = 0,
    }
}
