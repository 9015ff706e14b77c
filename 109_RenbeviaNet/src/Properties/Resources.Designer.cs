// The string table's class: not shipped with the part; written from the names its callers read.
namespace Renbevia.Net.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("Renbevia.Net.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string CONNECTION_CLOSED => ResourceManager.GetString("CONNECTION_CLOSED", Culture);
        internal static string ERROR_LOAD_ASSEMBLY => ResourceManager.GetString("ERROR_LOAD_ASSEMBLY", Culture);
        internal static string INVALID_BINARY_CAST => ResourceManager.GetString("INVALID_BINARY_CAST", Culture);
        internal static string INVALID_COLUMN_NAME => ResourceManager.GetString("INVALID_COLUMN_NAME", Culture);
        internal static string INVALID_COLUMN_NUMBER => ResourceManager.GetString("INVALID_COLUMN_NUMBER", Culture);
        internal static string INVALID_COMMAND_TIMEOUT => ResourceManager.GetString("INVALID_COMMAND_TIMEOUT", Culture);
        internal static string INVALID_CONNECTION_TYPE => ResourceManager.GetString("INVALID_CONNECTION_TYPE", Culture);
        internal static string INVALID_CONN_AUTH => ResourceManager.GetString("INVALID_CONN_AUTH", Culture);
        internal static string INVALID_CONN_TRANS => ResourceManager.GetString("INVALID_CONN_TRANS", Culture);
        internal static string INVALID_NUM_RESULTS => ResourceManager.GetString("INVALID_NUM_RESULTS", Culture);
        internal static string INVALID_OPR_CLOSED_CONNECTION => ResourceManager.GetString("INVALID_OPR_CLOSED_CONNECTION", Culture);
        internal static string INVALID_PARAM_DIRECTION => ResourceManager.GetString("INVALID_PARAM_DIRECTION", Culture);
        internal static string INVALID_PARAM_NUM => ResourceManager.GetString("INVALID_PARAM_NUM", Culture);
        internal static string INVALID_ROWCOUNT_OPERATION => ResourceManager.GetString("INVALID_ROWCOUNT_OPERATION", Culture);
        internal static string INVALID_STRING_CAST => ResourceManager.GetString("INVALID_STRING_CAST", Culture);
        internal static string INVALID_TRANS_CONN => ResourceManager.GetString("INVALID_TRANS_CONN", Culture);
        internal static string MISSING_ASSEMBLY_NAME => ResourceManager.GetString("MISSING_ASSEMBLY_NAME", Culture);
        internal static string MISSING_IDRIVER => ResourceManager.GetString("MISSING_IDRIVER", Culture);
        internal static string NO_DATA_RETRIEVAL => ResourceManager.GetString("NO_DATA_RETRIEVAL", Culture);
        internal static string ADD_DUPLICATE_PARAM => ResourceManager.GetString("ADD_DUPLICATE_PARAM", Culture);
        internal static string INVALID_PARAM_NAME => ResourceManager.GetString("INVALID_PARAM_NAME", Culture);
        internal static string INVALID_PARAM_OBJECT => ResourceManager.GetString("INVALID_PARAM_OBJECT", Culture);
        internal static string INVALID_PARAM_NULL => ResourceManager.GetString("INVALID_PARAM_NULL", Culture);
        internal static string INVALID_NUM_RESTRICTIONS => ResourceManager.GetString("INVALID_NUM_RESTRICTIONS", Culture);
        internal static string INVALID_RESTRICTION_TYPE => ResourceManager.GetString("INVALID_RESTRICTION_TYPE", Culture);
        internal static string INVALID_SCHEMA_TYPE => ResourceManager.GetString("INVALID_SCHEMA_TYPE", Culture);
        internal static string UNSUPPORTED_SCHEMA_TYPE => ResourceManager.GetString("UNSUPPORTED_SCHEMA_TYPE", Culture);
        internal static string UNSUPPORTED_DB_TYPE => ResourceManager.GetString("UNSUPPORTED_DB_TYPE", Culture);
        internal static string UNSUPPORTED_SQL_TYPE => ResourceManager.GetString("UNSUPPORTED_SQL_TYPE", Culture);
    }
}
