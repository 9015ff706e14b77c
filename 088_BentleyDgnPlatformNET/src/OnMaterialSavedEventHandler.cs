namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Material saved callback with the id, the material object and its store.
    /// </summary>
    public delegate void OnMaterialSavedEventHandler(MaterialId id, Material material, MaterialStore store);
}
