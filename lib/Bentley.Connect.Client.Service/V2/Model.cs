using System;
using System.Collections.Generic;

// The V2 API service's messages (written from the members that 053 sets and 054 reads); serialized by their public
// properties. Ids are strings in V2.
namespace Bentley.Connect.Client.Service.V2.Model
{
    public class FolderInfo
    {
        public string InstanceId { get; set; }
        public string FolderName { get; set; }
        public string Name { get; set; }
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
        public string ParentRelationshipId { get; set; }
        public int Deleted { get; set; }
    }

    public class FileInfo
    {
        public string InstanceId { get; set; }
        public string FileName { get; set; }
        public string Name { get; set; }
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
        public string ParentRelationshipId { get; set; }
        public List<CustomProperty> CustomProperties { get; set; }
        public int Deleted { get; set; }
        public bool Locked { get; set; }
    }

    public class CustomProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsDeleted { get; set; }
    }

    public enum AsyncOperationStatus
    {
        Unknown = 0,
        InProgress = 1,
        Complete = 2,
        Error = 3
    }

    public enum AsyncOperationType
    {
        Unknown = 0,
        FileTransfer_PersonalShare = 1,
        FileTransfer_ProjectShare = 2
    }

    public class AsyncOperationInfo
    {
        public Guid Id { get; set; }
        public AsyncOperationType Type { get; set; }
        public AsyncOperationStatus Status { get; set; }
        public string OperationData { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorData { get; set; }
    }

    public class Notification
    {
        public string MessageId { get; set; }
        public string MessageContent { get; set; }
        public string CreatedDate { get; set; }
        public bool IsRead { get; set; }
        public string Subject { get; set; }
        public string TopicName { get; set; }
        public string Url { get; set; }
    }
}
