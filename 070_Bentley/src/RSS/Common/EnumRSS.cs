namespace Bentley.RSS.Common
{
	/// <summary>
	/// The string value descriptions should be same with the original RSS Feeds xml file's code. (Reference to a RSSFeed xml file.)
	/// </summary>
    public enum CategoryCode
    {
        /// <summary>
        /// GetCategoryCode returns Invalid for unrecognised codes, and such entries are skipped.
        /// </summary>
        Invalid = -1,

        C0,
        C1,
        C2,
        C3,
        C4,
        GE,
        CR,
        VR,
        NE,
        ED,
        RP,
        /// <summary>
        /// Count marks the number of real codes and is not a code itself.
        /// </summary>
        Count
    }

	/// <summary>
	/// The string value descriptions should be same with the original RSS Feeds xml files' code. (Reference to a RSSFeed xml file.)
	/// </summary>
    public enum RegionCode
    {
        /// <summary>
        /// Invalid region codes are never added to the region dictionaries.
        /// </summary>
        Invalid = -1,

        R0,
        R1,
        R2,
        R3,
        R4,
        R5,
        R6,
        R7,
        R8,
        R9,
		/// <summary>
		/// Count marks the number of real regions and is not a region itself.
		/// </summary>
		Count
    }

    public enum VersionCompareMarker
    {
        VN = -1,
        VG = 0,
        VL = 1,
        VE = 2,
    }
}
