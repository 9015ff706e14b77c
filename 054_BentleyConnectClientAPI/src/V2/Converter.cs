/*
 * Maps Bentley.Connect.Client.Service.V2.Model objects into the COM-visible V2 API types, building
 * a fresh object per source item and keeping no state between calls. Folder and notification
 * conversions copy fields directly. The file conversion also rebuilds the custom property list
 * into an array. Async operation info translates its two enum fields by numeric value through
 * ConvertToEnumValue. The list helpers map element by element in input order; a null list throws
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Client.Service.V2.Model;

namespace Bentley.Connect.Client.API.V2
{
    public static class Converter
    {

        /// <summary>
        /// ParentRelationshipId and Name are copied as strings. The API FolderInfo's Deleted field
        /// is not set here, so it stays 0.
        /// </summary>
        public static FolderInfo ServerToLocalFolderInfo(Bentley.Connect.Client.Service.V2.Model.FolderInfo folder)
        {
            return new FolderInfo
            {
                InstanceId = folder.InstanceId,
                FolderName = folder.FolderName,
                CreatedBy = folder.CreatedBy,
                Path = folder.Path,
                CreatedTimeStamp = folder.CreatedTimeStamp,
                ModifiedBy = folder.ModifiedBy,
                ModifiedTimeStamp = folder.ModifiedTimeStamp,
                RootFolder = folder.RootFolder,
                Size = folder.Size,
                Description = folder.Description,
                IsAutomatedPublishingFolder = folder.IsAutomatedPublishingFolder,
                ContentType = folder.ContentType,
                ParentRelationshipId = folder.ParentRelationshipId,
                Name = folder.Name
            };
        }
        /// <summary>
        /// Custom properties are gathered first so that a null source list becomes an empty array
        /// rather than null. Each entry's IsDeleted becomes Deleted on the API CustomProperty. The
        /// API FileInfo's Deleted field is not set, so it stays 0.
        /// </summary>
        public static FileInfo ServerToLocalShareFileInfo(Bentley.Connect.Client.Service.V2.Model.FileInfo file)
        {
            List<CustomProperty> customProperties = new List<CustomProperty>();
            if (file.CustomProperties != null)
                file.CustomProperties.ForEach(cp => customProperties.Add(new CustomProperty
                {
                    Name = cp.Name,
                    Value = cp.Value,
                    Deleted = cp.IsDeleted
                }));

            return new FileInfo
            {
                InstanceId = file.InstanceId,
                ContentType = file.ContentType,
                CreatedBy = file.CreatedBy,
                Path = file.Path,
                CreatedTimeStamp = file.CreatedTimeStamp,
                ModifiedBy = file.ModifiedBy,
                ModifiedTimeStamp = file.ModifiedTimeStamp,
                Size = file.Size,
                Description = file.Description,
                AccessUrl = file.AccessUrl,
                Alias = file.Alias,
                ContainerName = file.ContainerName,
                FileExists = file.FileExists,
                FileName = file.FileName,
                RootFile = file.RootFile,
                ParentRelationshipId = file.ParentRelationshipId,
                Name = file.Name,
                CustomProperties = customProperties.ToArray(),
                Locked = file.Locked
            };
        }
        /// <summary>
        /// Maps through the same single-folder method as ServerToLocalFolderInfo(List), so both
        /// list overloads give equal results.
        /// </summary>
        public static List<FolderInfo> ServerToLocalRootFolderInfo(List<Bentley.Connect.Client.Service.V2.Model.FolderInfo> folders)
        {
            List<FolderInfo> results = new List<FolderInfo>();
            folders.ForEach(p => results.Add(ServerToLocalFolderInfo(p)));
            return results;
        }

        public static List<FolderInfo> ServerToLocalFolderInfo(List<Bentley.Connect.Client.Service.V2.Model.FolderInfo> folders)
        {
            List<FolderInfo> results = new List<FolderInfo>();
            folders.ForEach(p => results.Add(ServerToLocalFolderInfo(p)));
            return results;
        }

        public static List<FileInfo> ServerToLocalShareFileInfo(List<Bentley.Connect.Client.Service.V2.Model.FileInfo> files)
        {
            List<FileInfo> results = new List<FileInfo>();
            files.ForEach(p => results.Add(ServerToLocalShareFileInfo(p)));
            return results;
        }

        /// <summary>
        /// Declared with this, so it can also be called as an extension method on the service
        /// object. Status and Type are cast to int and matched by number, not by name, against the
        /// local AsyncOperationStatus and AsyncOperationType. For example, a service Status whose
        /// value is 2 becomes the local member whose value is 2.
        /// </summary>
        public static AsyncOperationInfo ServerToLocalAsyncOperationInfo(this Bentley.Connect.Client.Service.V2.Model.AsyncOperationInfo info)
        {
            return new AsyncOperationInfo()
            {
                ErrorCode = info.ErrorCode,
                ErrorData = info.ErrorData,
                Id = info.Id,
                OperationData = info.OperationData,
                Status = ConvertToEnumValue<AsyncOperationStatus>((int)info.Status),
                Type = ConvertToEnumValue<AsyncOperationType>((int)info.Type)
            };
        }


        /// <summary>
        /// Copies each notification's fields as they are into a new list, in input order; a null
        /// list makes the foreach throw NullReferenceException.
        /// </summary>
        public static List<Notification> ServerToLocalNotifications(List<Bentley.Connect.Client.Service.V2.Model.Notification> notif)
        {
            List<Notification> notifications = new List<Notification>();
            foreach (Bentley.Connect.Client.Service.V2.Model.Notification notification in notif) {
                notifications.Add(new Notification()
                {
                    MessageId = notification.MessageId,
                    MessageContent = notification.MessageContent,
                    CreatedDate = notification.CreatedDate,
                    IsRead = notification.IsRead,
                    Subject = notification.Subject,
                    TopicName = notification.TopicName,
                    Url = notification.Url
                });
            }

            return notifications;
        }

        /// <summary>
        /// Scans every value of T and keeps the last one whose numeric value equals fromVal. If
        /// none matches, default(T) is returned, which is the enum's zero value, so an unknown 99
        /// comes back as 0 even if no member is defined as 0. The (int)(object) unboxing only
        /// succeeds when T's underlying type is int; otherwise it throws InvalidCastException.
        /// </summary>
        static private T ConvertToEnumValue<T>(int fromVal)
        {
            T returnValue = default(T);
            foreach (T t in Enum.GetValues(typeof(T)))
            {
                if ((int)(object)t == fromVal)
                    returnValue = (T)t;
            }
            return returnValue;
        }
    }
}
