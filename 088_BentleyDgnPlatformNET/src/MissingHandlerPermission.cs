namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Permissions as single-bit values from Delete (1) to ChangeAttrib (512), combinable by
    /// bitwise OR.
    /// </summary>
    public enum MissingHandlerPermission
    {
        Draw = 8,
        None = 0,
        Move = 32,
        /// <summary>
        /// ~0 is -1 with every bit set, so All contains each permission bit.
        /// </summary>
        All = ~0,
        ChangeAttrib = 512,
        CurveEdit = 128,
        Transform = 64,
        Manipulators = 16,
        Copy = 2,
        Delete = 1,
    }
}
