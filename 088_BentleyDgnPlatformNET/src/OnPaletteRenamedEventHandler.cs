namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Palette renamed callback; the new name comes first, before the old one.
    /// </summary>
    public delegate void OnPaletteRenamedEventHandler(PaletteInfo newName, PaletteInfo oldName);
}
