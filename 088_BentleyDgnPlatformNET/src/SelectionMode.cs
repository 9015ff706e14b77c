namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Selection change modes numbered 0 to 5, with New as 0.
    /// </summary>
    public enum SelectionMode
    {
        Subtract = 2,
        New = 0,
        Inverse = 3,
        All = 5,
        Clear = 4,
        Add = 1,
    }
}
