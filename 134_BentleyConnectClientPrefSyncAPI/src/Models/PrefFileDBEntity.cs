/*
 * Holds one preference file record (pref id, file id, ETag, relative path) and gives it value
 * semantics: Equals compares all four strings, and GetHashCode mixes the same four so that equal
 * records hash alike.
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

        public override bool Equals(object otherPrefFile)
        {
            if (otherPrefFile == null)
                return false;
            PrefFileDBEntity prefFile = otherPrefFile as PrefFileDBEntity;
            // The exact type check rejects subclasses, which the `as` cast alone would accept, so
            // a.Equals(b) and b.Equals(a) cannot disagree.
            if (prefFile == null || prefFile.GetType() != typeof(PrefFileDBEntity))
                return false;
            // String == compares ordinally and treats two nulls as equal, so two records with a
            // null ETag still match.
            return (PrefId == prefFile.PrefId && FileId == prefFile.FileId
                && ETag == prefFile.ETag && RelFilePath == prefFile.RelFilePath);
        }

        /// <summary>
        /// Hash code built from the same four fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the usual 17 and 31 mixing; a null field adds 0, and unchecked lets the
                // multiplication wrap instead of throwing.
                int hash = 17;
                hash = hash * 31 + (PrefId == null ? 0 : PrefId.GetHashCode());
                hash = hash * 31 + (FileId == null ? 0 : FileId.GetHashCode());
                hash = hash * 31 + (ETag == null ? 0 : ETag.GetHashCode());
                hash = hash * 31 + (RelFilePath == null ? 0 : RelFilePath.GetHashCode());
                return hash;
            }
        }
    }
}
