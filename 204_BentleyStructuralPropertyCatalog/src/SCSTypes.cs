/*
 * Enumerations shared by catalog data: unit and property kinds, error severity, joist, section,
 * pipe support and antenna categories, and catalog origin.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public enum SCSUnitType
    {
        SCBasic,
        SCCompound,
        SCAlias
    };

    /// <summary>
    /// Members without explicit values are numbered from zero, so a default SCSPropertyType is
    /// SCUnknown.
    /// </summary>
    public enum SCSPropertyType
    {
        SCUnknown,
        SCDouble,
        SCString
    };

    public enum SCSErrorType
    {
        Error,
        Warning,
        Info
    };

    public enum CMSSJoistCategory
    {
        KCS,
        K,
        DLH,
        LH
    };

    public enum SCSSectionCategory 
    {
        SolidSection,
        OpenThinWalledSection,
        ClosedThinWalled
    };
    
    public enum CMSSPipeSupportCategory
    {
        SolidPipeSupport,
        OpenThinWalledPipeSupport,
        ClosedThinWalled
    };

    public enum CMSSAntennaCategory
    {
        Antenna,
        Dish,
    };

    public enum ScoreCatalogType
    {
        Standard,
        Custom
    };
}
