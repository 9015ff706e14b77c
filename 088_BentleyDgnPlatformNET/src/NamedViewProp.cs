namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Indices of named view properties, numbered 0 to 15 with no gaps, even though they are
    /// declared out of order.
    /// </summary>
    public enum NamedViewProp
    {
        /// <summary>
        /// One past TypeSpecificData (15), so it equals the count of the sixteen property indices
        /// below.
        /// </summary>
        NumberProperties = 16,
        TypeSpecificData = 15,
        PortInfoViewPixelRect = 14,
        PortInfoAspectRatio = 13,
        PortInfoRelativeRect = 12,
        GeomInfoViewFlags = 11,
        GeomInfoCameraPosition = 10,
        GeomInfoCameraFocalLen = 9,
        GeomInfoCameraAngle = 8,
        GeomInfoActivez = 7,
        GeomInfoRotMatrix = 6,
        GeomInfoDelta = 5,
        GeomInfoOrigin = 4,
        Name = 1,
        LevelMasks = 3,
        Description = 2,
        Type = 0,
    }
}
