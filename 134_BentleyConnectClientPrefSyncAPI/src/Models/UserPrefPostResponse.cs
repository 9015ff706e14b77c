/*
 * Reads the result of a preference creation. The changed instance wraps a record with an id, a
 * class name and a UserPrefPropertiesDTO, and ToInfo maps it to a PrefInfo using the same rules as
 * UserPrefDTO.ToInfo.
 */
using System;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class UserPrefCreateResponseDTO
    {
        public UserPrefCreateResponseInstanceDTO changedInstance { get; set; }

        /// <summary>
        /// All fields are read through changedInstance.instanceAfterChange before className is
        /// tested. A missing wrapper or properties object therefore throws rather than returning
        /// null.
        /// </summary>
        public PrefInfo ToInfo()
        {
            PrefInfo result = new PrefInfo()
            {
                ProductId = changedInstance.instanceAfterChange.properties.ProductId,
                ProductVersion = changedInstance.instanceAfterChange.properties.ProductVersion,
                LastModified = changedInstance.instanceAfterChange.properties.LastModified,
                PrefId = changedInstance.instanceAfterChange.instanceId,
                OwnerId = changedInstance.instanceAfterChange.properties.ProjectId
            };

            // Only an exact match counts: "ProjectPref" sets Project and "UserPref" sets User. A
            // null or any other class name discards the filled result and returns null.
            if (changedInstance.instanceAfterChange.className == null) return null;
            else if (changedInstance.instanceAfterChange.className.Equals("ProjectPref"))
                result.OwnerType = PrefSyncType.Project;
            else if (changedInstance.instanceAfterChange.className.Equals("UserPref"))
                result.OwnerType = PrefSyncType.User;
            else
            {
                return null;
            }
            return result;
        }
    }

    public class UserPrefCreateResponseInstanceDTO
    {
        public string change { get; set; }
        public UserPrefCreateResponseInstanceAfterChangeDTO instanceAfterChange { get; set; }
    }

    public class UserPrefCreateResponseInstanceAfterChangeDTO
    {
        public string instanceId { get; set; }
        public string schemaName { get; set; }
        public string className { get; set; }
        public UserPrefPropertiesDTO properties { get; set; }
    }
}
