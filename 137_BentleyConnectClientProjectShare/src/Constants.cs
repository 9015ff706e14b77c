/*
 * Holds the relative service paths for ProjectShare items, folders, files, sync projects and sync
 * folders, where {0} is filled in by string formatting, plus the names of the local SQLite file
 * and the local folders used for synced data.
 */
namespace Bentley.Connect.Client.ProjectShareSync
{
    public static class Constants
    {
        public const string ITEM_V2_URL = "v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{0}/ProjectShare/Item!poly";
        public const string FOLDER_V2_URL = "v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{0}/ProjectShare/Folder";
        public const string FILE_V2_URL = "v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{0}/ProjectShare/File";
        public const string SYNCPROJECT_URL = "v2.4/Repositories/BentleyCONNECT.ProjectShareV2--/ProjectShare/SyncFolder?$select=ProjectId";
        public const string SYNCFOLDER_URL = "v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{0}/ProjectShare/User?$select=SyncFolder-forward-Folder.*";

				public const string LOCAL_SYNCPROJECT_DB_NAME = "syncprojects.sqlite";
        public const string LOCAL_SHARE_FOLDER_NAME = "Share";
        /// <summary>
        /// The escaped backslash makes this a two-level relative path.
        /// </summary>
        public const string LOCAL_SYNC_APPDATA_FOLDER_NAME = "Bentley\\ProjectShareSync";
    }

}
