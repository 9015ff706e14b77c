namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Revert material callback with the material id and its palette.
    /// </summary>
    public delegate void OnRevertMaterialEventHandler(MaterialId materialId, PaletteInfo palette);
}
