/*
 * Builds the body for creating a project preference record. Create places a ProjectPref instance
 * in the Prefs schema with the product id, product version and project id as its properties.
 */
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectPrefCreateRequestDTO
    {
        public ProjectPrefCreateRequestInstanceDTO instance { get; set; }

        /// <summary>
        /// As with the other create bodies, no instanceId is set. Unlike UserPrefCreateRequestDTO,
        /// this body also carries ProjectId, which UserPrefDTO.ToInfo later reads back as OwnerId.
        /// </summary>
        public static ProjectPrefCreateRequestDTO Create(string productId, string productVersion, string projectId)
        {
            return new ProjectPrefCreateRequestDTO()
            {
                instance = new ProjectPrefCreateRequestInstanceDTO()
                {
                    className = "ProjectPref",
                    schemaName = "Prefs",
                    properties = new ProjectPrefCreateRequestPropertiesDTO()
                    {
                        ProductId = productId,
                        ProductVersion = productVersion,
                        ProjectId = projectId
                    }
                }
            };
        }
    }

    public class ProjectPrefCreateRequestInstanceDTO
    {
        public string className { get; set; }
        public string schemaName { get; set; }
        public ProjectPrefCreateRequestPropertiesDTO properties { get; set; }
    }

    public class ProjectPrefCreateRequestPropertiesDTO
    {
        public string ProductId { get; set; }
        public string ProductVersion { get; set; }
        public string ProjectId { get; set; }
    }
}
