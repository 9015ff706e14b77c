namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Alert style for an output message: none, dialog or balloon, numbered 0 to 2.
    /// </summary>
    public enum OutputMessageAlert : int
    {
        None = 0,
        Dialog = 1,
        Balloon = 2
    }
}
