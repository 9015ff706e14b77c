namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// View categories numbered from 0 for Default through 4 for Sheet.
    /// </summary>
    public enum ViewCategory
    {
        Sheet = 4,
        Visualization = 3,
        Modeling = 2,
        Drafting = 1,
        Default = 0,
    }
}
