namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives a Printer3DProfile when it is added to a file.
    /// </summary>
    public delegate void OnPrinter3DProfileAddedToFileEventHandler(Printer3DProfile profile);
}
