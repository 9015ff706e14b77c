namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Unit system; Undefined is 0, then English, Metric and USSurvey.
    /// </summary>
    public enum UnitSystem : int
    { 
        Undefined = 0,
        English = 1,
        Metric = 2,
        USSurvey = 3
    }

}
