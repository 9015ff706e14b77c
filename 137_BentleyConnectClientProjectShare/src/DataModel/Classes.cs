/*
 * Plain data carriers for remote ProjectShare items: an empty PSObject base with SyncFile and
 * SyncFolder subclasses. They hold only settable properties: names, paths, instance ids,
 * timestamps, flags and, for files, size, checksum and access URLs.
 */
namespace Bentley.Connect.Client.ProjectShareSync.DataModel
{
    public class PSObject
    {
        public PSObject()
        {

        }
    }

    public class SyncFile : PSObject
    {

        public SyncFile ()
        {

        }

        public string FileName { get; set; }
        public string FolderId { get; set; }
        public bool FileExist { get; set; }
        public string ProjectId { get; set; }
        public string Path { get; set; }
        public string InstanceId { get; set; }
        /// <summary>
        /// Timestamps stay strings, matching the string modifiedTimeStamp parameters of
        /// IProjectShareService and ILocalDb.
        /// </summary>
        public string ModifiedTimeStamp { get; set; }
        public long Size { get; set; }
        public string Checksum { get; set; }
        public string AccessUrl { get; set; }
        public string DeltaAccessUrl { get; set; }
        public bool Deleted { get; set; }
        public bool Locked { get; set; }
        public bool LockedToMe { get; set; }
    }

    public class SyncFolder : PSObject
    {
        public string FolderName { get; set; }
        public string Path { get; set; }
        public string InstanceId { get; set; }
        public bool Deleted { get; set; }
        public string ModifiedTimeStamp { get; set; }
        public string FullPath { get; set; }
    }
}
