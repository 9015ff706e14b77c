/*
 * Raster display plane: none, back, design or front, numbered 0 to 3.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RasterDisplayPriorityPlane
    {
        None = 0,
        BackPlane = 1,
        DesignPlane = 2,
        FrontPlane = 3
    }
}
