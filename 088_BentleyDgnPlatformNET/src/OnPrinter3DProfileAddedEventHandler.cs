namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives a Printer3DProfile when it is added.
    /// </summary>
    public delegate void OnPrinter3DProfileAddedEventHandler(Printer3DProfile profile);
}
