namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives a Printer3DProfile when it is modified.
    /// </summary>
    public delegate void OnPrinter3DProfileModifiedEventHandler(Printer3DProfile profile);
}
