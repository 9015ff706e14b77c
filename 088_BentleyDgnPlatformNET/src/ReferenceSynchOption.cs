namespace Bentley.DgnPlatformNET
{
    public enum ReferenceSynchOption
    {
        /// <summary>
        /// Synchronizes the clip, so that the reference displays the same portion of the referenced design. This is
        /// the default option
        /// </summary>
        Clip = 0,
        /// <summary>
        /// Performs a complete synchronization of the reference parameters when you use CopyViewAttributes
        /// (such as rotation, clip region, working units, and rendering parameters).
        /// </summary>
        AllSettings = 1,
        /// <summary>
        /// Specifies that no synchronization is to take place.
        /// </summary>
        Notsynced = 2,

        /// <summary>
        /// Not covered by the summaries above. The values continue the sequence after Notsynced.
        /// </summary>
        CameraAndClip = 3,

        Presentation = 4

    }

    /// <summary>
    /// Starts at 1, so 0 is not a valid location.
    /// </summary>
    public enum SearchLocation
    {
        Model = 1,
        References = 2
    }
}
