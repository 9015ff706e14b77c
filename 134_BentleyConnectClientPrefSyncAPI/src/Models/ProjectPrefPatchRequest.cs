/*
 * Builds the body for updating a project preference record. Create names the ProjectPref class in
 * the Prefs schema, targets the record by id and sends only LastModified.
 */
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectPrefUpdateRequestDTO
    {
        public ProjectPrefUpdateRequestInstanceDTO instance { get; set; }

        /// <summary>
        /// prefId becomes instanceId. lastModified is passed through as an untouched string, so any
        /// formatting is up to the caller.
        /// </summary>
        public static ProjectPrefUpdateRequestDTO Create(string prefId, string lastModified)
        {
            return new ProjectPrefUpdateRequestDTO()
            {
                instance = new ProjectPrefUpdateRequestInstanceDTO()
                {
                    className = "ProjectPref",
                    schemaName = "Prefs",
                    instanceId = prefId,
                    properties = new ProjectPrefUpdateRequestPropertiesDTO()
                    {
                        LastModified = lastModified
                    }
                }
            };
        }
    }

    /// <summary>
    /// Matches UserPrefUpdateRequestInstanceDTO field for field; only the className set by Create
    /// tells the two apart.
    /// </summary>
    public class ProjectPrefUpdateRequestInstanceDTO
    {
        public string instanceId { get; set; }
        public string schemaName { get; set; }
        public string className { get; set; }
        public ProjectPrefUpdateRequestPropertiesDTO properties { get; set; }
    }

    public class ProjectPrefUpdateRequestPropertiesDTO
    {
        public string LastModified { get; set; }
    }
}
