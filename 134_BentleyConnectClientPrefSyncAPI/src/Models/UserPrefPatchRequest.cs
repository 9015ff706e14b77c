/*
 * Builds the body for updating a user preference record. Create names the UserPref class in the
 * Prefs schema, targets the record by prefId and sends only LastModified.
 */
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class UserPrefUpdateRequestDTO
    {
        public UserPrefUpdateRequestInstanceDTO instance { get; set; }

        /// <summary>
        /// lastModified goes out as given. ProductId and ProductVersion have no slot in this body,
        /// so they cannot change through it.
        /// </summary>
        public static UserPrefUpdateRequestDTO Create(string prefId, string lastModified)
        {
            return new UserPrefUpdateRequestDTO()
            {
                instance = new UserPrefUpdateRequestInstanceDTO()
                {
                    className = "UserPref",
                    schemaName = "Prefs",
                    instanceId = prefId,
                    properties = new UserPrefUpdateRequestPropertiesDTO()
                    {
                        LastModified = lastModified
                    }
                }
            };
        }
    }

    /// <summary>
    /// Same fields as ProjectPrefUpdateRequestInstanceDTO; only className differs.
    /// </summary>
    public class UserPrefUpdateRequestInstanceDTO
    {
        public string instanceId { get; set; }
        public string schemaName { get; set; }
        public string className { get; set; }
        public UserPrefUpdateRequestPropertiesDTO properties { get; set; }
    }

    public class UserPrefUpdateRequestPropertiesDTO
    {
        public string LastModified { get; set; }
    }
}
