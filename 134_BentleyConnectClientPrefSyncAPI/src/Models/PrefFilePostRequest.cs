/*
 * Builds the body for creating a file record. Create wraps a File instance in the Prefs schema
 * whose only property is the owning PrefId.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefFileCreateRequestDTO
    {
        public PrefFileCreateRequestInstanceDTO instance { get; set; }

        public static PrefFileCreateRequestDTO Create(string prefId)
        {
            return new PrefFileCreateRequestDTO()
            {
                instance = new PrefFileCreateRequestInstanceDTO()
                {
                    className = "File",
                    schemaName = "Prefs",
                    properties = new PrefFileCreateRequestPropertiesDTO()
                    {
                        PrefId = prefId
                    }
                }
            };
        }
    }

    /// <summary>
    /// Unlike the update shape, this has no instanceId field. The id of the new record is read
    /// later from PrefFileCreateResponseDTO.
    /// </summary>
    public class PrefFileCreateRequestInstanceDTO
    {
        public string schemaName { get; set; }
        public string className { get; set; }
        public PrefFileCreateRequestPropertiesDTO properties { get; set; }
    }

    public class PrefFileCreateRequestPropertiesDTO
    {
        public string PrefId { get; set; }
    }
}
