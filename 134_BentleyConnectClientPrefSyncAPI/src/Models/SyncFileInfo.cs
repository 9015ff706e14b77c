/*
 * Represents one synced preference file and decides when two such records count as the same file,
 * both through an Equals override and through a separate IEqualityComparer. Both compare PrefId
 * first. If both FileIds are set, they decide the result. Otherwise the joined FilePath and
 * LogicalFileName strings are compared.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class SyncFileInfo
    {
        public string PrefId { get; set; }

        public string FileId { get; set; }

        public string ETag { get; set; }

        public string FilePath { get; set; }

        public string LogicalFileName { get; set; }

        public string Access { get; set; }

        public string LastModified { get; set; }

        public DateTime BlobSyncTime { get; set; }

        public DateTime LastLocalWriteTime { get; set; }

        public bool SyncStatus { get; set; }

        public SyncConditionType UpdateType { get; set; }

        public override bool Equals(Object syncFile)
        {
            if (syncFile == null)
                return false;

            SyncFileInfo c = syncFile as SyncFileInfo;

            // The exact-type check means an instance of a subclass never equals a SyncFileInfo,
            // even when every field matches.
            if (c == null || c.GetType() != typeof(SyncFileInfo))
            {
                return false;
            }

            if (c.PrefId != this.PrefId)
                return false;
            else if (c.FileId != null && this.FileId != null)
            {
                return c.FileId == this.FileId;
            }
            else
            {
                // Concatenation turns a null part into an empty string, so a missing path or name
                // does not throw here.
                string thisFilePath = this.FilePath + this.LogicalFileName;
                string otherFilePath = c.FilePath + c.LogicalFileName;
                return thisFilePath.Equals(otherFilePath);
            }
        }

        public override int GetHashCode()
        {
            // Hashing PrefId alone is consistent with Equals, because every equal pair has the
            // same PrefId, whichever branch decides.
            return PrefId == null ? 0 : PrefId.GetHashCode();
        }
    }

    class SyncFileInfoEqualityComparer : IEqualityComparer<SyncFileInfo>
    {
        public bool Equals(SyncFileInfo x, SyncFileInfo y)
        {
            // A null argument makes the result false, even when both arguments are null.
            if (x == null || y == null)
                return false;

            if (x.PrefId != y.PrefId)
                return false;
            else if (x.FileId != null && y.FileId != null)
            {
                return x.FileId == y.FileId;
            }
            else
            {
                string firstFilePath = x.FilePath + x.LogicalFileName;
                string secondFilePath = y.FilePath + y.LogicalFileName;
                return firstFilePath.Equals(secondFilePath);
            }
        }

        public int GetHashCode(SyncFileInfo obj)
        {
            return base.GetHashCode();
        }
    }
}
