/*
 * Holds one registration row: the user, product, version and project a preference set belongs to,
 * plus its pref ID, last sync time, integer status and local folder path, all as plain settable
 * properties.
 */
using System;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefAppDBEntity
    {
        public PrefAppDBEntity(string userID, string prefID, string productID,
            string productVersion, DateTimeOffset lastSynchronized, int status, 
            string projectID, string localFolderPath)
        {
            UserId = userID;
            PrefId = prefID;
            ProductId = productID;
            ProductVersion = productVersion;
            LastSynchronized = lastSynchronized;
            StatusInt = status;
            ProjectId = projectID;
            LocalFolderPath = localFolderPath;
        }

        public PrefAppDBEntity()
        {
        }

        public string UserId { get; set; }
        public string PrefId { get; set; }
        public string ProductId { get; set; }
        public string ProductVersion { get; set; }
        /// <summary>
        /// Nullable, so the parameterless constructor leaves it null, while the full constructor
        /// always sets it from a non-nullable DateTimeOffset.
        /// </summary>
        public DateTimeOffset? LastSynchronized { get; set; }
        public int StatusInt { get; set; }
        public string ProjectId { get; set; }
        public string LocalFolderPath { get; set; }
    }
}
