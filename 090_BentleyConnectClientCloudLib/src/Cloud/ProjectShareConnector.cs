using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// The project share service through its web service gateway. Each project has a repository
    /// "{gateway}/v2.5/Repositories/ProjectShare--{projectGuid}/ProjectShare" (calls without a project use
    /// "ProjectShare--Default") holding Folder, File and SyncFolder instances as ShareObject JSON:
    /// GET "{repository}/{Class}/{id}/FolderHasContent/{Class}" lists a folder's content, GET "{repository}/{Class}?$filter=…"
    /// queries, POST "{repository}/{Class}" creates (the reply's changedInstance names the new id), POST
    /// "{repository}/{Class}/{id}" changes (properties, or requestOptions.CustomOptions for a move) and DELETE removes.
    /// A created file's reply carries the blob address (AccessUrl) that the file is uploaded to.
    /// </summary>
    public class ProjectShareConnector : CloudServiceConnector, IProjectShareConnector
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProjectShareConnector));
        private const string DefaultProject = "Default";

        public ProjectShareConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
            : base(gatewayUrl, tokenRequestFunction, userAgent)
        {
        }

        /// <summary>Raised when a file's upload has ended; Data is the file's instance id.</summary>
        public event EventHandler<CloudStorageOperationEventArgs> FileCreateComplete;

        private string Repository(string projectGuid)
        {
            return string.Format("{0}/v2.5/Repositories/ProjectShare--{1}/ProjectShare", BaseURL, string.IsNullOrEmpty(projectGuid) ? DefaultProject : projectGuid);
        }

        #region Requests

        private List<ShareInstance> Query(string url)
        {
            return JsonConvert.DeserializeObject<ShareObject>(GetJson(url))?.instances ?? new List<ShareInstance>();
        }

        private ShareInstance Post(string url, ShareInstance instance, ShareCustomOptions options = null)
        {
            var body = new ShareSingleInstance { instance = instance, requestOptions = options == null ? null : new shareRequestOptions { CustomOptions = options } };
            var reply = JsonConvert.DeserializeAnonymousType(PostJson(url, body), new { changedInstance = (ShareChangedInstance)null });
            return reply?.changedInstance?.instanceAfterChange;
        }

        /// <summary>Runs a change; a refused one is logged and gives false.</summary>
        private bool Try(string what, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0} failed: {1}", what, e.GetBaseException().Message);
                return false;
            }
        }

        private static ShareInstance Instance(string className, ShareProperties properties, string parentFolderId = null)
        {
            var instance = new ShareInstance { schemaName = "ProjectShare", className = className, properties = properties };
            if (!string.IsNullOrEmpty(parentFolderId))
            {
                instance.relationshipInstances = new List<ShareRelationshipInstance>
                {
                    new ShareRelationshipInstance
                    {
                        schemaName = "ProjectShare", className = "FolderHasContent", direction = "backward",
                        relatedInstance = new ShareInstance { schemaName = "ProjectShare", className = "Folder", instanceId = parentFolderId }
                    }
                };
            }
            return instance;
        }

        private static string Quote(string value)
        {
            return Uri.EscapeDataString((value ?? string.Empty).Replace("'", "''"));
        }

        #endregion

        #region Conversions

        private static IProjectShareFolderInfo ToFolder(ShareInstance i)
        {
            ShareProperties p = i.properties ?? new ShareProperties();
            return new ProjectShareFolderInfo
            {
                InstanceId = i.instanceId, FolderName = p.FolderName, Name = p.Name ?? p.FolderName, Path = p.Path, Description = p.Description,
                ContentType = p.ContentType, Size = p.Size, CreatedBy = p.CreatedBy, CreatedTimeStamp = p.CreatedTimeStamp, ModifiedBy = p.ModifiedBy,
                ModifiedTimeStamp = p.ModifiedTimeStamp, RootFolder = p.RootFolder ?? false, IsAutomatedPublishingFolder = p.IsAutomatedPublishingFolder,
                ParentRelationshipId = ParentOf(i), Deleted = p.Deleted ?? 0
            };
        }

        private static IProjectShareFileInfo ToFile(ShareInstance i)
        {
            ShareProperties p = i.properties ?? new ShareProperties();
            return new ProjectShareFileInfo
            {
                InstanceId = i.instanceId, FileName = p.FileName, Name = p.Name ?? p.FileName, Path = p.Path, Description = p.Description,
                ContentType = p.ContentType, Size = p.Size, CreatedBy = p.CreatedBy, CreatedTimeStamp = p.CreatedTimeStamp, ModifiedBy = p.ModifiedBy,
                ModifiedTimeStamp = p.ModifiedTimeStamp, AccessUrl = p.AccessUrl, Alias = p.Alias, ContainerName = p.ContainerName,
                FileExists = p.FileExists ?? false, RootFile = p.RootFile ?? false, ParentRelationshipId = ParentOf(i), Deleted = p.Deleted ?? 0,
                Locked = p.Locked ?? false,
                CustomProperties = (p.CustomProperties ?? new List<ShareCustomProperty>())
                    .Select(c => (ICustomProperty)new CustomProperty { Name = c.Name, Value = c.Value, IsDeleted = c.IsDeleted }).ToList()
            };
        }

        private static string ParentOf(ShareInstance i)
        {
            return i.relationshipInstances?.FirstOrDefault(r => r.className == "FolderHasContent")?.relatedInstance?.instanceId;
        }

        private static List<ShareCustomProperty> ToShare(List<ICustomProperty> properties)
        {
            return properties?.Select(c => new ShareCustomProperty { Name = c.Name, Value = c.Value, IsDeleted = c.IsDeleted }).ToList();
        }

        #endregion

        #region Listing and search

        public List<IProjectShareFolderInfo> GetFolders(string instanceId) => GetFolders(instanceId, null);
        public List<IProjectShareFileInfo> GetFiles(string instanceId) => GetFiles(instanceId, null);

        public List<IProjectShareFolderInfo> GetFolders(string instanceId, string projectGuid)
        {
            return Query(string.Format("{0}/Folder/{1}/FolderHasContent/Folder", Repository(projectGuid), instanceId)).Select(ToFolder).ToList();
        }

        public List<IProjectShareFileInfo> GetFiles(string instanceId, string projectGuid)
        {
            return Query(string.Format("{0}/Folder/{1}/FolderHasContent/File", Repository(projectGuid), instanceId)).Select(ToFile).ToList();
        }

        public List<IProjectShareFileInfo> GetMRUFiles(string userId)
        {
            return Query(string.Format("{0}/File?$filter=ModifiedBy+eq+'{1}'&$orderby=ModifiedTimeStamp+desc", Repository(null), Quote(userId))).Select(ToFile).ToList();
        }

        public List<IProjectShareFolderInfo> GetRecycleBinFolders(string projectGuid)
        {
            return Query(Repository(projectGuid) + "/Folder?$filter=Deleted+eq+1").Select(ToFolder).ToList();
        }

        public List<IProjectShareFileInfo> GetRecycleBinFiles(string projectGuid)
        {
            return Query(Repository(projectGuid) + "/File?$filter=Deleted+eq+1").Select(ToFile).ToList();
        }

        public List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, string searchString)
        {
            return Query(string.Format("{0}/Folder?$filter=startswith(Path,'{1}')+and+substringof('{2}',Name)", Repository(projectGuid), Quote(path), Quote(searchString))).Select(ToFolder).ToList();
        }

        public List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            return Query(Search("Folder", projectGuid, path, modifiedTime)).Select(ToFolder).ToList();
        }

        public List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType)
        {
            string filter = string.Format("startswith(Path,'{0}')+and+substringof('{1}',Name)", Quote(path), Quote(searchString));
            if (!string.IsNullOrEmpty(contentType))
                filter += string.Format("+and+ContentType+eq+'{0}'", Quote(contentType));
            return Query(string.Format("{0}/File?$filter={1}", Repository(projectGuid), filter)).Select(ToFile).ToList();
        }

        public List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            return Query(Search("File", projectGuid, path, modifiedTime)).Select(ToFile).ToList();
        }

        private string Search(string className, string projectGuid, string path, DateTime? modifiedTime)
        {
            string filter = string.Format("startswith(Path,'{0}')", Quote(path));
            if (modifiedTime.HasValue)
                filter += string.Format("+and+ModifiedTimeStamp+gt+'{0}'", Quote(modifiedTime.Value.ToUniversalTime().ToString("o")));
            return string.Format("{0}/{1}?$filter={2}", Repository(projectGuid), className, filter);
        }

        public List<string> GetSyncProjects()
        {
            return Query(Repository(null) + "/SyncFolder").Select(i => i.properties?.ProjectId).Where(p => !string.IsNullOrEmpty(p)).Distinct().ToList();
        }

        /// <summary>The service is on for the organization when its default repository answers.</summary>
        public bool IsProjectShareEnabledForOrganization()
        {
            return Try("IsProjectShareEnabledForOrganization", () => Query(Repository(null) + "/Folder?$filter=RootFolder+eq+true"));
        }

        public bool IsProjectShareEnabledForProject(string projectGuid)
        {
            return Try("IsProjectShareEnabledForProject", () => Query(Repository(projectGuid) + "/Folder?$filter=RootFolder+eq+true"));
        }

        #endregion

        #region Folders

        public bool DoesShareRootFolderExist(string projectGuid)
        {
            return Query(Repository(projectGuid) + "/Folder?$filter=RootFolder+eq+true").Any();
        }

        public bool CreateShareRootFolder(string projectGuid)
        {
            return Try("CreateShareRootFolder", () => Post(Repository(projectGuid) + "/Folder", Instance("Folder", new ShareProperties { FolderName = projectGuid, RootFolder = true })));
        }

        public string CreateShareFolder(string name, string parentId) => CreateShareFolder(name, parentId, null);

        public string CreateShareFolder(string name, string parentId, string projectGuid)
        {
            return Post(Repository(projectGuid) + "/Folder", Instance("Folder", new ShareProperties { FolderName = name }, parentId))?.instanceId;
        }

        public bool CreateSyncFolder(string folderId, string projectId)
        {
            return Try("CreateSyncFolder", () => Post(Repository(null) + "/SyncFolder", Instance("SyncFolder", new ShareProperties { Name = folderId, ProjectId = projectId })));
        }

        public bool DeleteSyncFolder(string folderId, string userId, string projectId)
        {
            return Try("DeleteSyncFolder", () =>
            {
                string filter = string.Format("Name+eq+'{0}'+and+ProjectId+eq+'{1}'+and+CreatedBy+eq+'{2}'", Quote(folderId), Quote(projectId), Quote(userId));
                foreach (ShareInstance sync in Query(Repository(null) + "/SyncFolder?$filter=" + filter))
                    DeleteResource(Repository(null) + "/SyncFolder/" + sync.instanceId);
            });
        }

        public bool UpdateShareFolder(string instanceId, string folderName, string folderDescription) => UpdateShareFolder(instanceId, null, folderName, folderDescription);

        public bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDescription)
        {
            return Change("Folder", instanceId, projectGuid, new ShareProperties { FolderName = folderName, Description = folderDescription });
        }

        public bool DeleteShareFolder(string instanceId) => DeleteShareFolder(instanceId, null);

        public bool DeleteShareFolder(string instanceId, string projectGuid)
        {
            return Try("DeleteShareFolder", () => DeleteResource(Repository(projectGuid) + "/Folder/" + instanceId));
        }

        public bool MoveShareFolder(string folderId, string parentFolderId) => MoveShareFolder(folderId, null, parentFolderId);

        public bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId)
        {
            return Move("Folder", folderId, projectGuid, parentFolderId);
        }

        public bool MoveShareFolderToRecycleBin(string folderId) => MoveShareFolderToRecycleBin(folderId, null);
        public bool MoveShareFolderToRecycleBin(string folderId, string projectGuid) => Change("Folder", folderId, projectGuid, new ShareProperties { Deleted = 1 });
        public bool RestoreShareFolder(string folderId) => RestoreShareFolder(folderId, null);
        public bool RestoreShareFolder(string folderId, string projectGuid) => Change("Folder", folderId, projectGuid, new ShareProperties { Deleted = 0 });

        private bool Change(string className, string instanceId, string projectGuid, ShareProperties properties, ShareCustomOptions options = null)
        {
            return Try("Change of " + className + " " + instanceId, () =>
            {
                ShareInstance instance = Instance(className, properties);
                instance.instanceId = instanceId;
                instance.changeState = "modified";
                Post(string.Format("{0}/{1}/{2}", Repository(projectGuid), className, instanceId), instance, options);
            });
        }

        private bool Move(string className, string instanceId, string projectGuid, string parentFolderId)
        {
            return Change(className, instanceId, projectGuid, new ShareProperties(), new ShareCustomOptions { IsMoved = true, ParentFolderId = parentFolderId });
        }

        #endregion

        #region Files

        public string CreateShareFile(string fileName, string filePath, string createdBy, string parentId)
        {
            ShareInstance created = Post(Repository(null) + "/File", Instance("File", FileProperties(fileName, filePath, createdBy, null), parentId));
            Upload(created, filePath, Guid.Empty, true);
            return created?.instanceId;
        }

        public string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, List<ICustomProperty> customProperties)
        {
            ShareInstance created = Post(Repository(projectGuid) + "/File", Instance("File", FileProperties(fileName, filePath, null, customProperties), parentId));
            Upload(created, filePath, Guid.Empty, true);
            return created?.instanceId;
        }

        /// <summary>
        /// Creates the file's instance and starts its upload among the active transfers; the returned id is the
        /// upload's in AsyncOperationTracker (its OperationData the file's instance id once complete).
        /// </summary>
        public Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<ICustomProperty> customProperties)
        {
            ShareInstance created = Post(Repository(projectGuid) + "/File", Instance("File", FileProperties(fileName, filePath, null, customProperties), parentId));
            Guid tracking = Guid.NewGuid();
            AsyncOperationTracker.Start(tracking, AsyncOperationType.FileTransfer_ProjectShare);
            Upload(created, filePath, tracking, false);
            return tracking;
        }

        private static ShareProperties FileProperties(string fileName, string filePath, string createdBy, List<ICustomProperty> customProperties)
        {
            return new ShareProperties
            {
                FileName = fileName,
                Name = fileName,
                Size = new System.IO.FileInfo(filePath).Length.ToString(),
                CreatedBy = createdBy,
                CustomProperties = ToShare(customProperties)
            };
        }

        /// <summary>Uploads the file to the blob address of its new instance; waits for the end unless told not to.</summary>
        private void Upload(ShareInstance created, string filePath, Guid tracking, bool wait)
        {
            string accessUrl = created?.properties?.AccessUrl;
            if (string.IsNullOrEmpty(accessUrl))
                throw new WSGException(0, "The service gave no upload address for " + filePath);

            var done = new System.Threading.ManualResetEventSlim();
            var transfer = new AsyncFileTransfer(filePath, new Uri(accessUrl), null) { ProgresssTrackingId = tracking };
            ActiveFileTransferCollection.GetCollection().AddFileTransfer(transfer);
            transfer.FileTransferComplete += (s, e) =>
            {
                var result = (System.ComponentModel.AsyncCompletedEventArgs)e;
                if (result.Error != null || result.Cancelled)
                    AsyncOperationTracker.Fail(tracking, result.Error?.Message ?? "The upload was cancelled");
                else
                {
                    AsyncOperationTracker.Complete(tracking, created.instanceId);
                    FileCreateComplete?.Invoke(this, new CloudStorageOperationEventArgs(created.instanceId));
                }
                done.Set();
            };
            transfer.UploadFileToBlobAsync();
            if (wait)
                done.Wait();
        }

        public bool UpdateShareFile(string instanceId, string fileName, string fileDescription)
        {
            return Change("File", instanceId, null, new ShareProperties { FileName = fileName, Name = fileName, Description = fileDescription });
        }

        public bool UpdateShareFile(string fileId, string projectGuid, string fileName, string fileDescription, List<ICustomProperty> customProperties, bool enableAdHocChangeset)
        {
            return Change("File", fileId, projectGuid, new ShareProperties { FileName = fileName, Name = fileName, Description = fileDescription, CustomProperties = ToShare(customProperties) },
                new ShareCustomOptions { EnableAdHocChangeset = enableAdHocChangeset });
        }

        public bool DeleteShareFile(string instanceId) => DeleteShareFile(instanceId, null);

        public bool DeleteShareFile(string instanceId, string projectGuid)
        {
            return Try("DeleteShareFile", () => DeleteResource(Repository(projectGuid) + "/File/" + instanceId));
        }

        public bool MoveShareFile(string fileId, string parentFolderId) => MoveShareFile(fileId, null, parentFolderId);
        public bool MoveShareFile(string fileId, string projectGuid, string parentFolderId) => Move("File", fileId, projectGuid, parentFolderId);
        public bool MoveShareFileToRecycleBin(string fileId) => MoveShareFileToRecycleBin(fileId, null);
        public bool MoveShareFileToRecycleBin(string fileId, string projectGuid) => Change("File", fileId, projectGuid, new ShareProperties { Deleted = 1 });
        public bool RestoreShareFile(string fileId) => RestoreShareFile(fileId, null);
        public bool RestoreShareFile(string fileId, string projectGuid) => Change("File", fileId, projectGuid, new ShareProperties { Deleted = 0 });
        public bool LockShareFile(string projectId, string fileId) => Change("File", fileId, projectId, new ShareProperties { Locked = true });
        public bool UnlockShareFile(string projectId, string fileId) => Change("File", fileId, projectId, new ShareProperties { Locked = false });

        #endregion
    }
}
