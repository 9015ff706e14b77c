namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Snap modes as single-bit values from Nearest 0x1 to PointOn 0x2000, followed by three Multi
    /// bits; First, LastSnapMode, MultiCount and Multi1Index are plain numbers, not bits.
    /// </summary>
    public enum SnapModeValue
    {
        Origin = 0x0010,
        First = 0,
        LastSnapMode = 17,

        /// <summary>
        /// 0x1C000 = Multi1 0x4000 + Multi2 0x8000 + Multi3 0x10000, so masking with it keeps only
        /// the three Multi bits.
        /// </summary>
        MultiSnaps = 0x1C000,
        MultiCount = 3,
        Multi3 = 0x10000,
        Multi2 = 0x08000,
        Multi1 = 0x04000,
        /// <summary>
        /// Multi1 is 1 &lt;&lt; 14, so shifting a value right by this index moves Multi1 to bit 0.
        /// </summary>
        Multi1Index = 14,

        PointOn = 0x02000,
        PointThrough = 0x01000,

        Parallel = 0x0800,
        PerpendicularPoint = 0x0400,
        Perpendicular = 0x0200,
        TangentPoint = 0x0100,
        Tangency = 0x0080,
        Intersection = 0x0040,
        Bisector = 0x0020,
        Center = 0x0008,
        MidPoint = 0x0004,
        NearestKeypoint = 0x0002,
        Nearest = 0x0001,
    }
}
