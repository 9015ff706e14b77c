namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// Whether an event is raised before or after the host does what it reports.
    /// </summary>
    public enum WhenCode
    {
        Before,
        After
    }
}
