/*
 * Builds the body for updating an existing file record. Create nests an instance that names the
 * File class in the Prefs schema, gives the target id and holds only the two editable fields.
 */
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileUpdateRequestDTO
    {
        public PrefFileUpdateRequestInstanceDTO instance { get; set; }

        /// <summary>
        /// fileId becomes instanceId and picks the record to change. PrefId and AccessUrl have no
        /// slot in this body, so only FilePath and LogicalFileName are sent.
        /// </summary>
        public static PrefFileUpdateRequestDTO Create(string fileId, string filePath, string logicalFileName)
        {
            return new PrefFileUpdateRequestDTO()
            {
                instance = new PrefFileUpdateRequestInstanceDTO()
                {
                    className = "File",
                    schemaName = "Prefs",
                    instanceId = fileId,
                    properties = new PrefFileUpdateRequestPropertiesDTO()
                    {
                        FilePath = filePath,
                        LogicalFileName = logicalFileName
                    }
                }
            };
        }
    }

    public class PrefFileUpdateRequestInstanceDTO
    {
        public string schemaName { get; set; }
        public string className { get; set; }
        public string instanceId { get; set; }
        public PrefFileUpdateRequestPropertiesDTO properties { get; set; }
    }

    public class PrefFileUpdateRequestPropertiesDTO
    {
        public string FilePath { get; set; }
        public string LogicalFileName { get; set; }
    }
}
