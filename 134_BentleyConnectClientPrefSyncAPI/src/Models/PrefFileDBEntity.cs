/*
 * Holds one row of the files table, linking a file ID to its pref, the blob ETag and the file's
 * relative path, and compares rows by value.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileDBEntity
    {
        public PrefFileDBEntity(string prefID, string fileID, string eTag, string relFilePath)
        {
            PrefId = prefID;
            FileId = fileID;
            ETag = eTag;
            RelFilePath = relFilePath;
        }

        public string PrefId { get; set; }
        public string FileId { get; set; }
        public string ETag { get; set; }
        public string RelFilePath { get; set; }

        /// <summary>
        /// Two rows are equal only when all four strings match with ordinal, case-sensitive
        /// comparison; null, other types and derived types give false, so a row whose ETag changed
        /// no longer equals its earlier copy.
        /// </summary>
        public override bool Equals(object otherPrefFile)
        {
            if (otherPrefFile == null)
                return false;
            PrefFileDBEntity prefFile = otherPrefFile as PrefFileDBEntity;
            if (prefFile == null || prefFile.GetType() != typeof(PrefFileDBEntity))
                return false;
            return (PrefId == prefFile.PrefId && FileId == prefFile.FileId
                && ETag == prefFile.ETag && RelFilePath == prefFile.RelFilePath);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
