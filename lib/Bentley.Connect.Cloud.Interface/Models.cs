using System;
using System.Collections.Generic;

namespace Bentley.Connect.Cloud.Interface
{
    /// <summary>
    /// A project as the project services describe it.
    /// </summary>
    public interface IWSGProjectInfo
    {
        string Name { get; set; }
        string Id { get; set; }
        string Description { get; set; }
        string Active { get; set; }
        string AssetType { get; set; }
        string Industry { get; set; }
        string LastModified { get; set; }
        string Location { get; set; }
        string Number { get; set; }
        string RegisteredDate { get; set; }
        string Status { get; set; }
        bool eBBacked { get; set; }
        int AssetTypeId { get; set; }
        int IndustryId { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        bool LocationIsUsingLatLong { get; set; }
        bool IsFavorite { get; set; }
        bool IsMRU { get; set; }
        string CountryCode { get; set; }
        bool HasInvitedMe { get; set; }
    }

    /// <summary>
    /// A named value attached to a project share file.
    /// </summary>
    public interface ICustomProperty
    {
        string Name { get; set; }
        string Value { get; set; }
        bool IsDeleted { get; set; }
    }

    /// <summary>
    /// A folder of a project share.
    /// </summary>
    public interface IProjectShareFolderInfo
    {
        string InstanceId { get; set; }
        string FolderName { get; set; }
        string Name { get; set; }
        string Path { get; set; }
        string Description { get; set; }
        string ContentType { get; set; }
        string Size { get; set; }
        string CreatedBy { get; set; }
        string CreatedTimeStamp { get; set; }
        string ModifiedBy { get; set; }
        string ModifiedTimeStamp { get; set; }
        bool RootFolder { get; set; }
        string IsAutomatedPublishingFolder { get; set; }
        string ParentRelationshipId { get; set; }
        int Deleted { get; set; }
    }

    /// <summary>
    /// A file of a project share.
    /// </summary>
    public interface IProjectShareFileInfo
    {
        string InstanceId { get; set; }
        string FileName { get; set; }
        string Name { get; set; }
        string Path { get; set; }
        string Description { get; set; }
        string ContentType { get; set; }
        string Size { get; set; }
        string CreatedBy { get; set; }
        string CreatedTimeStamp { get; set; }
        string ModifiedBy { get; set; }
        string ModifiedTimeStamp { get; set; }
        List<ICustomProperty> CustomProperties { get; set; }
        string AccessUrl { get; set; }
        string Alias { get; set; }
        string ContainerName { get; set; }
        bool FileExists { get; set; }
        bool RootFile { get; set; }
        string ParentRelationshipId { get; set; }
        int Deleted { get; set; }
        bool Locked { get; set; }
    }

    /// <summary>
    /// A file of the user's own cloud storage.
    /// </summary>
    public interface IWSGConnectUserFile
    {
        string Id { get; }
        string FileName { get; }
        long Size { get; }
        string DateModified { get; }
    }

    /// <summary>
    /// A message of the notification service for the user. Dates and the read flag are the service's texts.
    /// </summary>
    public interface INotificationMessage
    {
        string Id { get; }
        string ApplicationId { get; }
        string TopicId { get; }
        string TopicName { get; }
        string ShortMessage { get; }
        string Url { get; }
        string IsRead { get; }
        string CreatedDate { get; }
        string ReadDate { get; }
        bool DesktopToast { get; }
    }

    /// <summary>
    /// The answer of the product settings service: the setting's properties as T.
    /// </summary>
    public class SettingsServiceResponse<T>
    {
        public T Properties { get; set; }
    }

    /// <summary>
    /// Settings of a product kept by the product settings service for all users or for the user's organization.
    /// </summary>
    public interface IProductSettingsServiceProvider
    {
        System.Threading.Tasks.Task<SettingsServiceResponse<T>> GetGlobalSettingsFromPRDSS<T>(string appId, string name, string nameSpace);
        System.Threading.Tasks.Task<SettingsServiceResponse<T>> GetOrgSettingsFromPRDSS<T>(string appId, string name, string nameSpace);
    }

    /// <summary>
    /// Kinds of search results of the advisor content service.
    /// </summary>
    public interface ILearnItem { }
    public interface ICommunitiesItem { }
    public interface IYouTubeItem { }
    public interface IEventItem { }

    /// <summary>
    /// Searches the advisor content service.
    /// </summary>
    public interface IAdvisorServiceConnector
    {
        System.Threading.Tasks.Task<List<ILearnItem>> GetLearnSearchResults(string query, string language, List<int> productIds);
        System.Threading.Tasks.Task<List<ICommunitiesItem>> GetCommunitiesSearchResults(string query);
        System.Threading.Tasks.Task<List<IYouTubeItem>> GetYoutubeSearchResults(string query, List<int> productIds);
        System.Threading.Tasks.Task<List<IEventItem>> GetEventsSearchResults(string query, string language);
    }
}
