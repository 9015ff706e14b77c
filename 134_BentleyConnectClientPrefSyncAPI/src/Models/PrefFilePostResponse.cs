/*
 * Reads the result of a file creation. The changed instance holds a PrefFileDTO, and ToInfo copies
 * its id and four properties into a PrefFileInfo.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileCreateResponseDTO
    {
        public PrefFileCreateResponseChangedInstance changedInstance { get; set; }

        /// <summary>
        /// Every field is reached through changedInstance.instanceAfterChange, so both it and its
        /// properties must be present or this throws.
        /// </summary>
        public PrefFileInfo ToInfo()
        {
            return new PrefFileInfo()
            {
                FileId = changedInstance.instanceAfterChange.instanceId,
                AccessUrl = changedInstance.instanceAfterChange.properties.AccessUrl,
                FilePath = changedInstance.instanceAfterChange.properties.FilePath,
                LogicalFileName = changedInstance.instanceAfterChange.properties.LogicalFileName,
                PrefId = changedInstance.instanceAfterChange.properties.PrefId
            };
        }
    }

    public class PrefFileCreateResponseChangedInstance
    {
        public string change { get; set; }
        public PrefFileDTO instanceAfterChange { get; set; }
    }
}
