/*
 * Reads a preference list in which each UserPrefDTO holds either a user or a project preference.
 * ToInfo turns each one into a PrefInfo whose OwnerType is taken from className.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class UserPrefListDTO
    {
        public List<UserPrefDTO> instances { get; set; }
    }

    public class UserPrefDTO
    {
        public string instanceId { get; set; }
        public string className { get; set; }
        public string schemaName { get; set; }
        public string eTag { get; set; }
        public UserPrefPropertiesDTO properties { get; set; }

        /// <summary>
        /// Properties are read before className is checked, so a missing properties object throws
        /// even for a record that would be rejected.
        /// </summary>
        public PrefInfo ToInfo()
        {
            PrefInfo result = new PrefInfo()
            {
                ProductId = properties.ProductId,
                ProductVersion = properties.ProductVersion,
                LastModified = properties.LastModified,
                PrefId = instanceId,
                OwnerId = properties.ProjectId
            };

            // The match is case-sensitive: "ProjectPref" gives Project and "UserPref" gives User.
            // A null class name or any other value, such as "userpref", makes the whole result
            // null.
            if (this.className == null) return null;
            else if (this.className.Equals("ProjectPref"))
                result.OwnerType = PrefSyncType.Project;
            else if (this.className.Equals("UserPref"))
                result.OwnerType = PrefSyncType.User;
            else
            {
                return null;
            }
            return result;
        }
    }

    public class UserPrefPropertiesDTO
    {
        public string ProjectId { get; set; }
        public string ProductId { get; set; }
        public string ProductVersion { get; set; }
        public string LastModified { get; set; }
    }
}
