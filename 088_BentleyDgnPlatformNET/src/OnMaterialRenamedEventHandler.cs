namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Material renamed callback: existing id, old palette name, new name, new palette name, store.
    /// </summary>
    public delegate void OnMaterialRenamedEventHandler(MaterialId existingId, string oldPaletteName, string newName, string newPaletteName, MaterialStore store);
}
