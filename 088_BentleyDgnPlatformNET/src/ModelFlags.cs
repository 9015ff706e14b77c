/*
 * Numbers the model flags; members hold distinct integers in two groups, 1 to 11 and 32 to 39, and
 * values such as 4 and 10 have no name.
 */
namespace Bentley.DgnPlatformNET
{
    [System.Flags]
    public enum ModelFlags
    {
        UseAnnotationScale = 38,
        AcsLock = 39,
        IsoPlane = 36,
        IsoLock = 35,
        IsoGrid = 34,
        GridLock = 33,
        UnitLock = 32,
        DrawMasterModelLast = 11,
        IsMarkup = 9,
        NonIndexed = 8,
        AutoUpdateFields = 7,
        IsAnnotationScale = 6,
        LinestyleScaleIsAnnotationScale = 5,
        NotInCellList = 3,
        Locked = 2,
        NotInModelList = 1,
    }
}
