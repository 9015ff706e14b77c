/*
 * Maps service-layer objects from Bentley.Connect.Client.Service.V1.Model into the COM-visible API
 * types of this namespace, one property at a time. Each single-object method builds a new API
 * object with an object initializer. Each list overload walks its source with List.ForEach and
 * calls the matching single-object method, so the output keeps the input's order and length. No
 * state is kept between calls, so the methods can be called in any order. A few mappings replace
 * missing values: null strings become empty strings, null coordinates become 0.0, and an empty
 * user id becomes Guid.Empty. All other values are copied as they are, nulls included.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Client.Service.V1.Model;

namespace Bentley.Connect.Client.API.V1
{
    public static class Converter
    {
        /// <summary>
        /// The source type is written in full because, inside this namespace, an unqualified
        /// ProjectInfo binds to the API class, which C# looks up before types brought in by the
        /// using directive. A null or empty Location becomes string.Empty. A null Latitude or
        /// Longitude becomes 0.0, so a project with no coordinates reads as 0,0 rather than as
        /// missing. Every other field, including nulls, is copied unchanged.
        /// </summary>
        public static ProjectInfo ServerToLocalProjectInfo(Bentley.Connect.Client.Service.V1.Model.ProjectInfo project)
        {
            return new ProjectInfo
            {
                Id = project.Id,
                Name = project.Name,
                Description = project.Description,
                Active = project.Active,
                AssetType = project.AssetType,
                Industry = project.Industry,
                LastModified = project.LastModified,
                Location = string.IsNullOrEmpty(project.Location) ? string.Empty : project.Location,
                Number = project.Number,
                RegisteredDate = project.RegisteredDate,
                Status = project.Status,
                eBBacked = project.eBBacked,
                AssetTypeId = project.AssetTypeId,
                IndustryId = project.IndustryId,
                Latitude = project.Latitude.GetValueOrDefault(0.00),
                Longitude = project.Longitude.GetValueOrDefault(0.00),
                LocationIsUsingLatLong = project.LocationIsUsingLatLong,
                IsFavorite = project.IsFavorite,
                IsMRU = project.IsMRU,
                CountryCode = project.CountryCode,
            };
        }

        /// <summary>
        /// Returns a new list with one converted entry per source entry, in the same order. An
        /// empty list gives an empty result. A null list, or a null element, ends in a
        /// NullReferenceException.
        /// </summary>
        public static List<ProjectInfo> ServerToLocalProjectInfo(List<Bentley.Connect.Client.Service.V1.Model.ProjectInfo> projects)
        {
            List<ProjectInfo> results = new List<ProjectInfo>();
            projects.ForEach(p => results.Add(ServerToLocalProjectInfo(p)));
            return results;
        }

        /// <summary>
        /// Copies the four file fields into the API ConnectUserFile with no null substitution.
        /// </summary>
        public static ConnectUserFile ServerToLocalFileInfo(Bentley.Connect.Client.Service.V1.Model.ConnectUserFile file)
        {
            return new ConnectUserFile
            {
                Id = file.Id,
                FileName = file.FileName,
                DateModified = file.DateModified,
                Size = file.Size
            };
        }

        public static List<ConnectUserFile> ServerToLocalFileInfo(List<Bentley.Connect.Client.Service.V1.Model.ConnectUserFile> files)
        {
            List<ConnectUserFile> results = new List<ConnectUserFile>();
            files.ForEach(fi => results.Add(ServerToLocalFileInfo(fi)));
            return results;
        }

        /// <summary>
        /// Every string field passes through ??, so the API object never holds null for those
        /// fields. UserId is the only parsed field: a null or empty id gives Guid.Empty, and any
        /// other text goes to the Guid(string) constructor. That constructor throws FormatException
        /// when the text is not a valid GUID, so one bad id fails the whole conversion.
        /// </summary>
        public static UserInfo ServerToLocalUserInfo(Bentley.Connect.Client.Service.V1.Model.UserInfo user)
        {
            return new UserInfo
            {
                UserBPID = user.UserBPID ?? string.Empty,
                UserFullName = user.UserFullName ?? string.Empty,
                UserEmail = user.UserEmail ?? string.Empty,
                UserName = user.UserName ?? string.Empty,
                UserCountry = user.UserCountry ?? string.Empty,
                UserLanguage = user.UserLanguage ?? string.Empty,
                UserUltimateSite = user.UserUltimateSite ?? string.Empty,
                UserId = string.IsNullOrEmpty(user.UserId)? Guid.Empty: new Guid(user.UserId),
                IsMarketingProspect = user.IsMarketingProspect,
                IsBentleyEmployee = user.IsBentleyEmployee,
                HasSelect = user.HasSelect,
                Organization = user.Organization ?? string.Empty,
            };
        }

        /// <summary>
        /// Copies Key, Name, Value and Display as they are, nulls included.
        /// </summary>
        public static ProjectProperty ServerToLocalProjectProperty(Bentley.Connect.Client.Service.V1.Model.ProjectProperty property)
        {
            return new ProjectProperty
            {
                Key = property.Key,
                Name = property.Name,
                Value = property.Value,
                Display = property.Display
            };
        }

        public static List<ProjectProperty> ServerToLocalProjectProperties(List<Bentley.Connect.Client.Service.V1.Model.ProjectProperty> properties)
        {
            List<ProjectProperty> results = new List<ProjectProperty>();
            properties.ForEach(p => results.Add(ServerToLocalProjectProperty(p)));
            return results;
        }

        /// <summary>
        /// Builds the same FolderInfo as ServerToLocalFolderInfo except that ParentRelationshipGuid
        /// is not copied, so it stays at its default of Guid.Empty.
        /// </summary>
        public static FolderInfo ServerToLocalRootFolderInfo(Bentley.Connect.Client.Service.V1.Model.FolderInfo folder)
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
                ContentType = folder.ContentType
            };
        }

        /// <summary>
        /// Full folder mapping, including ParentRelationshipGuid; both folder list overloads below
        /// call this method for each element.
        /// </summary>
        public static FolderInfo ServerToLocalFolderInfo(Bentley.Connect.Client.Service.V1.Model.FolderInfo folder)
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
                ParentRelationshipGuid = folder.ParentRelationshipGuid

            };
        }

        /// <summary>
        /// Copies every field of the V1 document model, including ParentRelationshipGuid, with no
        /// null substitution.
        /// </summary>
        public static FileInfo ServerToLocalShareFileInfo(Bentley.Connect.Client.Service.V1.Model.FileInfo file)
        {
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
                ParentRelationshipGuid = file.ParentRelationshipGuid
            };


        }

        /// <summary>
        /// Despite the name, each element goes through ServerToLocalFolderInfo rather than
        /// ServerToLocalRootFolderInfo. The results therefore carry ParentRelationshipGuid and
        /// equal what ServerToLocalFolderInfo(List) returns for the same input.
        /// </summary>
        public static List<FolderInfo> ServerToLocalRootFolderInfo(List<Bentley.Connect.Client.Service.V1.Model.FolderInfo> folders)
        {
            List<FolderInfo> results = new List<FolderInfo>();
            folders.ForEach(p => results.Add(ServerToLocalFolderInfo(p)));
            return results;
        }

        public static List<FolderInfo> ServerToLocalFolderInfo(List<Bentley.Connect.Client.Service.V1.Model.FolderInfo> folders)
        {
            List<FolderInfo> results = new List<FolderInfo>();
            folders.ForEach(p => results.Add(ServerToLocalFolderInfo(p)));
            return results;
        }

        public static List<FileInfo> ServerToLocalShareFileInfo(List<Bentley.Connect.Client.Service.V1.Model.FileInfo> files)
        {
            List<FileInfo> results = new List<FileInfo>();
            files.ForEach(p => results.Add(ServerToLocalShareFileInfo(p)));
            return results;
        }
    }
}
