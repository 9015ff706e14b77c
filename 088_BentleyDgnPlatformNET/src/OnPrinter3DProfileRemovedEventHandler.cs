namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives a Printer3DProfile when it is removed.
    /// </summary>
    public delegate void OnPrinter3DProfileRemovedEventHandler(Printer3DProfile profile);
}
