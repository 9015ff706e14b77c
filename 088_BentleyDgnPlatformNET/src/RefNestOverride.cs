namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Nest override choice for references; default(RefNestOverride) is AsRequired.
    /// </summary>
    public enum RefNestOverride
    {
        Never = 2,
        Always = 1,
        AsRequired = 0,
    }
}
