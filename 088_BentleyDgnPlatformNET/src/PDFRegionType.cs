namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Describes the type of a PDF region.
    /// </summary>
    internal enum PDFRegionType : int
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// Bookmark (outline).
        /// </summary>
        Bookmark = 1
    }
}
