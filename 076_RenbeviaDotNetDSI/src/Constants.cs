namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// Holds sentinel values shared across the kit. Row and column have two negatives each: -1
    /// means "none/ignore" and -2 means "unknown". Code must compare against the right one.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Indicates the driver should return all data when retrieving.
        /// </summary>
        public const long RETRIEVE_ALL_DATA = -1;

        /// <summary>
        /// Indicates the number of rows is unknown.
        /// </summary>
        public const long ROW_COUNT_UNKNOWN = -1;

        /// <summary>
        /// Indicates that there is no row number, and therefore it is to be ignored.
        /// </summary>
        public const long NO_ROW_NUMBER = -1;

        /// <summary>
        /// Indicates the driver cannot determine which row number caused the error/exception.
        /// </summary>
        public const long ROW_NUMBER_UNKNOWN = -2;

        /// <summary>
        /// Indicates that there is no column number, and therefore it is to be ignored.
        /// </summary>
        public const long NO_COLUMN_NUMBER = -1;

        /// <summary>
        /// Indicates the driver cannot determine which column number caused the error/exception.
        /// </summary>
        public const long COLUMN_NUMBER_UNKNOWN = -2;

        /// <summary>
        /// The indicator prepending a connection setting to denote the setting is not a required setting.
        /// </summary>
        public const string CONN_SETTING_INDICATOR = "?";
    }
}
