namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Palette unload choice: remove, or convert to external, the assignments and attachments.
    /// </summary>
    public enum PaletteUnloadOption:int
    {
        RemoveAssignmentsAndAttachments = 0,
        ConvertToExternalAssignmentsAndAttachments = 1
    }
}
