/*
 * Holds a file-list response, which is a list of instances, each with its own id and a nested
 * property bag. ToInfo flattens each instance into a PrefFileInfo.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileListDTO
    {
        public List<PrefFileDTO> instances { get; set; }
    }

    public class PrefFileDTO
    {
        public string instanceId { get; set; }
        public string className { get; set; }
        public string schemaName { get; set; }
        public string eTag { get; set; }
        public PrefFilePropertiesDTO properties { get; set; }

        /// <summary>
        /// FileId comes from the instance's own instanceId, not from properties. The other four
        /// values come from properties, so properties must be set or this throws.
        /// </summary>
        public PrefFileInfo ToInfo()
        {
            return new PrefFileInfo()
            {
                PrefId = properties.PrefId,
                FileId = instanceId,
                FilePath = properties.FilePath,
                LogicalFileName = properties.LogicalFileName,
                AccessUrl = properties.AccessUrl
            };
        }
    }

    public class PrefFilePropertiesDTO
    {
        public string PrefId { get; set; }
        public string FilePath { get; set; }
        public string LogicalFileName { get; set; }
        public string AccessUrl { get; set; }
    }
}
