/*
 * Holds string keys for the project list column labels; each constant's value is identical to its
 * own name.
 */
namespace Bentley.Connect.Project.UI.Resources
{
    public static class ConnectStrings
    {
        public const string LABEL_COLUMN_ISFAVORITE = "LABEL_COLUMN_ISFAVORITE";
        public const string LABEL_COLUMN_ID = "LABEL_COLUMN_ID";
        public const string LABEL_COLUMN_NUMBER = "LABEL_COLUMN_NUMBER";
        public const string LABEL_COLUMN_NAME = "LABEL_COLUMN_NAME";
        public const string LABEL_COLUMN_INDUSTRY = "LABEL_COLUMN_INDUSTRY";
        public const string LABEL_COLUMN_LOCATION = "LABEL_COLUMN_LOCATION";
        public const string LABEL_COLUMN_ASSETTYPE = "LABEL_COLUMN_ASSETTYPE";
    }

}
