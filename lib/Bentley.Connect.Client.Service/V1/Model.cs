using System;

// The V1 API service's messages (written from the members that 053 sets and 054 reads); serialized by their public
// properties.
namespace Bentley.Connect.Client.Service.V1.Model
{
    public class UserInfo
    {
        public string UserBPID { get; set; }
        public string UserFullName { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string UserCountry { get; set; }
        public string UserLanguage { get; set; }
        public string UserUltimateSite { get; set; }
        public string UserId { get; set; }
        public bool IsMarketingProspect { get; set; }
        public bool IsBentleyEmployee { get; set; }
        public bool HasSelect { get; set; }
        public string Organization { get; set; }
    }

    public class ProjectInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Active { get; set; }
        public string AssetType { get; set; }
        public string Industry { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public string Number { get; set; }
        public string RegisteredDate { get; set; }
        public string Status { get; set; }
        public bool eBBacked { get; set; }
        public int AssetTypeId { get; set; }
        public int IndustryId { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool LocationIsUsingLatLong { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsMRU { get; set; }
        public string CountryCode { get; set; }
    }

    public class ProjectProperty
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public bool Display { get; set; }
    }

    public class ConnectUserFile
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string DateModified { get; set; }
        public long Size { get; set; }
    }

    public class FolderInfo
    {
        public Guid InstanceId { get; set; }
        public string FolderName { get; set; }
        public string CreatedBy { get; set; }
        public string ContentType { get; set; }
        public string Path { get; set; }
        public string CreatedTimeStamp { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedTimeStamp { get; set; }
        public bool RootFolder { get; set; }
        public string Size { get; set; }
        public string Description { get; set; }
        public string IsAutomatedPublishingFolder { get; set; }
        public Guid ParentRelationshipGuid { get; set; }
    }

    public class FileInfo
    {
        public Guid InstanceId { get; set; }
        public string FileName { get; set; }
        public string CreatedBy { get; set; }
        public string Path { get; set; }
        public string ContentType { get; set; }
        public string CreatedTimeStamp { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedTimeStamp { get; set; }
        public bool RootFile { get; set; }
        public string Size { get; set; }
        public string Description { get; set; }
        public string AccessUrl { get; set; }
        public string Alias { get; set; }
        public string ContainerName { get; set; }
        public bool FileExists { get; set; }
        public Guid ParentRelationshipGuid { get; set; }
    }
}
