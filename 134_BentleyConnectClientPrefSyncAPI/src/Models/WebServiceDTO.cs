/*
 * Plain data holders for preference records exchanged with the server: a preference set's identity
 * and timestamp, one file entry within a set, and a second preference shape whose version property
 * is named ProductVer. Only PrefInfo has behavior, converting itself to the UserPrefDTO form.
 */
using Newtonsoft.Json;
using System;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefInfo
    {
        String m_productId;
        String m_productVersion;
        String m_prefId;
        String m_lastModified;
        String m_ownerId;
        PrefSyncType m_ownerType;

        public string ProductId { get => m_productId; set => m_productId = value; }
        public string ProductVersion { get => m_productVersion; set => m_productVersion = value; }
        public string PrefId { get => m_prefId; set => m_prefId = value; }
        /// <summary>
        /// Held as text; GenericPlugin parses it with DateTimeOffset.Parse when it needs a time.
        /// </summary>
        public string LastModified { get => m_lastModified; set => m_lastModified = value; }
        public string OwnerId { get => m_ownerId; set => m_ownerId = value; }
        public PrefSyncType OwnerType { get => m_ownerType; set => m_ownerType = value; }

        public UserPrefDTO ToUserPrefDTO()
        {
            // instanceId carries PrefId, class and schema names are fixed, the eTag is empty, and
            // OwnerId and OwnerType are not carried over.
            UserPrefDTO dto = new UserPrefDTO
            {
                instanceId = PrefId,
                className = "UserPref",
                schemaName = "Prefs",
                eTag = String.Empty,
                properties = new UserPrefPropertiesDTO {
                    ProductId = ProductId,
                    ProductVersion = ProductVersion,
                    LastModified = LastModified
                }
            };
            return dto;
        }
    }

    /// <summary>
    /// One file of a preference set: its ids, folder path, logical file name and access URL, all
    /// held as text.
    /// </summary>
    public class PrefFileInfo
    {
        String m_prefId;
        String m_fileId;
        String m_filePath;
        String m_logicalFilename;
        String m_accessUrl;

        public string PrefId { get => m_prefId; set => m_prefId = value; }
        public string FileId { get => m_fileId; set => m_fileId = value; }
        public string FilePath { get => m_filePath; set => m_filePath = value; }
        public string LogicalFileName { get => m_logicalFilename; set => m_logicalFilename = value; }
        public string AccessUrl { get => m_accessUrl; set => m_accessUrl = value; }

    }

    public class PrefGWSEntity
    {
        String m_productId;
        String m_productVersion;
        String m_prefId;
        String m_lastModified;

        public string ProductId { get => m_productId; set => m_productId = value; }
        public string ProductVer { get => m_productVersion; set => m_productVersion = value; }
        public string PrefId { get => m_prefId; set => m_prefId = value; }
        public string LastModified { get => m_lastModified; set => m_lastModified = value; }
    }
}
