namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Frustum errors: None is 0, and each failure is 0x22000 plus 1 to 5.
    /// </summary>
    public enum ViewFrustumError
    {
        MaxDisplayDepth = 0x00022005,
        MinDisplayDepth = 0x00022004,
        MaxWindow = 0x00022003,
        MinWindow = 0x00022002,
        InvalidWindow = 0x00022001,
        None = 0x00000000,
    }
}
