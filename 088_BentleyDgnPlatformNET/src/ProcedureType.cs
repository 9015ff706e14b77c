/*
 * Procedural texture kinds numbered from 0 (None) through 31 with no gaps, so a range check from 1
 * to 31 covers every real kind.
 */
namespace Bentley.DgnPlatformNET
{
    public enum ProcedureType : int
    {
        /// <summary>
        /// Zero is also the enum's default value, so an uninitialized field reads as None.
        /// </summary>
        None = 0,
        Noise = 1,
        Checker = 2,
        Grid = 3,
        Dot = 4,
        Constant = 5,
        Cellular = 6,
        Wood = 7,
        Weave = 8,
        Ripples = 9,
        Gradient = 10,
        Boards = 11,
        Brick = 12,
        BWNoise = 13,
        BentleyChecker = 14,
        Checker3d = 15,
        Clouds = 16,
        ColorNoise = 17,
        Flame = 18,
        Fog = 19,
        Marble = 20,
        RGBColorCube = 21,
        Sand = 22,
        Stone = 23,
        Turbulence = 24,
        Turf = 25,
        Water = 26,
        Waves = 27,
        BentleyWood = 28,
        AdvancedWood = 29,
        Occlusion = 30,
        BGradient = 31
    }
}
