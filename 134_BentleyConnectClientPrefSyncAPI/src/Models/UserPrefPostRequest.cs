/*
 * Builds the body for creating a user preference record. Create places a UserPref instance in the
 * Prefs schema that carries only the product id and version.
 */
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class UserPrefCreateRequestDTO
    {
        public UserPrefCreateRequestInstanceDTO instance { get; set; }

        public static UserPrefCreateRequestDTO Create(string productId, string productVersion)
        {
            return new UserPrefCreateRequestDTO()
            {
                instance = new UserPrefCreateRequestInstanceDTO()
                {
                    className = "UserPref",
                    schemaName = "Prefs",
                    properties = new UserPrefCreateRequestPropertiesDTO()
                    {
                        ProductId = productId,
                        ProductVersion = productVersion
                    }
                }
            };
        }
    }

    /// <summary>
    /// Lacks instanceId and, unlike the project-preference create body, also lacks ProjectId. The
    /// record's id is read afterwards from UserPrefCreateResponseDTO.
    /// </summary>
    public class UserPrefCreateRequestInstanceDTO
    {
        public string className { get; set; }
        public string schemaName { get; set; }
        public UserPrefCreateRequestPropertiesDTO properties { get; set; }
    }

    public class UserPrefCreateRequestPropertiesDTO
    {
        public string ProductId { get; set; }
        public string ProductVersion { get; set; }
    }
}
