namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Pattern placement kind: Hatch 0, CrossHatch 1, Area 2.
    /// </summary>
    public enum PatternPlacementType
    {
        Area = 2,
        CrossHatch = 1,
        Hatch = 0,
    }
}
