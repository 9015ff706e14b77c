namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Material deleted callback with the material id, its store and its palette.
    /// </summary>
    public delegate void OnMaterialDeletedEventHandler(MaterialId material, MaterialStore store, PaletteInfo palette);
}
