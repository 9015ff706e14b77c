namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Shadow technique: ray tracing (0) or deep shadow map (1).
    /// </summary>
    public enum ShadowType
    {
        RayTrace = 0,
        DeepShadowMap = 1
    }
}
