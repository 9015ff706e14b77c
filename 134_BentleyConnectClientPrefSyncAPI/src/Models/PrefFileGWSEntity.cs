/*
 * Converts between a flat five-string file record and PrefFileInfo in both directions. Each field
 * copies across under the same name except Access, which pairs with AccessUrl.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileGWSEntity
    {
        public string PrefId { get; set; }

        public string FileId { get; set; }

        public string FilePath { get; set; }

        public string LogicalFileName { get; set; }

        public string Access { get; set; }

        public PrefFileInfo ToInfo()
        {
            return new PrefFileInfo() { AccessUrl = Access, FileId = FileId, FilePath = FilePath, LogicalFileName = LogicalFileName, PrefId = PrefId };
        }

        /// <summary>
        /// This is the inverse of ToInfo, so a round trip keeps all five values. info must not be
        /// null, or this throws before anything is built.
        /// </summary>
        public static PrefFileGWSEntity ToGWSEntity(PrefFileInfo info)
        {
            return new PrefFileGWSEntity() { Access = info.AccessUrl, FileId = info.FileId, FilePath = info.FilePath, LogicalFileName = info.LogicalFileName, PrefId = info.PrefId };
        }
    }
}
