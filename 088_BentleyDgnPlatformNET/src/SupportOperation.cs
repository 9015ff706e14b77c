namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Operation kinds numbered 0 to 5, with Selection as 0.
    /// </summary>
    public enum SupportOperation
    {
        Selection = 0,
        LineStyle = 5,
        CacheCutGraphics = 4,
        TransientManipulators = 3,
        CellUnGroup = 2,
        CellGroup = 1,
    }
}
