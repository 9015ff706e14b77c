/*
 * Client for a remote repository's REST API: each method builds a URL from _baseUrl and, in most
 * cases, the ProjectId property, sends it through ISyncRequest, and reads the JSON reply. Replies
 * with an "instances" array become SyncFolder and SyncFile objects through jsonToSyncFolder and
 * jsonToSyncFile. Writes are POSTs of instance documents carrying a changeState, and deletes are
 * likewise POSTed modifications carrying an IsDeleted option. CreateFile registers a file with
 * FileExists false and returns its access URLs; UpdateFileUploadStatus sets FileExists true, and
 * until then jsonToSyncFile leaves the file out of GetItems and GetFile. Failures surface
 * differently per method: SyncException, false, null or an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Bentley.Connect.Client.ProjectShareSync.DataModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public class ProjectShareService : IProjectShareService
    {
        private readonly ISyncRequest _syncRequest;
        private Action<string> _logAction;
        private readonly string _baseUrl;
        /// <summary>
        /// Stored lower-case so it can be compared with the lower-cased ModifiedBy in
        /// jsonToSyncFile.
        /// </summary>
        private readonly string _userId;
        /// <summary>
        /// Interpolated into the repository name of every URL except those in GetSyncProjects and
        /// GetSyncFolders, so it must be set before the other calls.
        /// </summary>
        public string ProjectId { get; set; }

        public ProjectShareService(ISyncRequest syncRequest, string userId, string baseUrl, Action<string> logAction)
        {
            _syncRequest = syncRequest;
            _logAction = logAction;
            _baseUrl = baseUrl;
            // userId must not be null, because ToLower is called on it.
            _userId = userId.ToLower();
            // Guarantees one slash before the relative "v2.4/..." segments, so a base of
            // "host/api" becomes "host/api/".
            if (!_baseUrl.EndsWith("/"))
            {
                _baseUrl += "/";
            }
        }

        public void GetItems(string folderId, string modifiedTimeStamp, out List<SyncFolder> folders, out List<SyncFile> files)
        {
            // Path filter is a prefix match, so folderId "Docs" also matches "Docs2"; single
            // quotes are doubled, as OData string literals require, before URL encoding.
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/Item!poly" + "?$filter=startswith(Path, '" +
                      HttpUtility.UrlEncode(folderId.Replace("'", "''")) + "')";
            // Appended after the closing parenthesis, so the reply is limited to items modified
            // after the given time stamp.
            if (!string.IsNullOrEmpty(modifiedTimeStamp))
                url += " and ModifiedTimeStamp gt datetime'" + modifiedTimeStamp + "'";

            var response = _syncRequest.Get(url);
            // This call throws on failure, while GetFile and GetFolder return null instead.
            if (!response.IsSuccess())
                throw new SyncException();

            folders = new List<SyncFolder>();
            files = new List<SyncFile>();

            var jsonItem = response.GetJson();
            // A reply without "instances" leaves this null, and the loop then throws.
            var instances = (JArray) jsonItem["instances"];
            // Items of other classes are ignored; folders are kept even when flagged Deleted,
            // while files whose FileExists is false are dropped.
            foreach (var item in instances)
            {
                if ((string) item["className"] == "Folder")
                {
                    var res = jsonToSyncFolder(item);
                    folders.Add(res);
                }
                if ((string) item["className"] == "File")
                {
                    var res = jsonToSyncFile(item);
                    if (res != null)
                        files.Add(res);
                }
            }
        }
        
        /// <summary>
        /// Returns null on a failed request, an empty result, or a file that still has FileExists
        /// false.
        /// </summary>
        public SyncFile GetFile(string instanceId)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/File" + "/" + instanceId;
            var response = _syncRequest.Get(url);
            if (!response.IsSuccess()) return null;
            var jo = response.GetJson();
            var instances = (JArray) jo["instances"];
            if (instances == null || instances.Count == 0) return null;

            return jsonToSyncFile(instances[0]);
        }

        /// <summary>
        /// Returns the last part of the name, except for DGN names, where compound endings are
        /// kept. "a.txt" gives "txt", "a" gives "", "m.i.dgn" gives "i.dgn", "m.dgn.i.dgn" gives
        /// "dgn.i.dgn" and "m.x.dgn" gives "dgn". A plain extension keeps its original case; the
        /// compound results are always lower-case.
        /// </summary>
        public string GetFileExtension(string fileName)
        {
            var nameParts = fileName.Split('.');
            if (nameParts.Length > 1)
            {
                string extension = nameParts[(nameParts.Length - 1)].ToLower();
                return extension != "dgn" ? nameParts[(nameParts.Length - 1)] : (nameParts[(nameParts.Length - 2)].ToLower() != "i" ? nameParts[(nameParts.Length - 1)] : (nameParts.Length < 3 || nameParts[(nameParts.Length - 3)].ToLower() != "dgn" ? "i.dgn" : "dgn.i.dgn"));
            }
            else return "";
        }

        public string GetContentTypeFromFileName(string fileName)
        {
            // Lower-cased before the switch, so "PDF" and "pdf" both map to "Pdf"; an empty or
            // unlisted extension yields "Unknown".
            string lowerCase = GetFileExtension(fileName).ToLower();
            string contentType;

            switch (lowerCase)
            {
                case "anim":
                    contentType = "Anim";
                    break;
                case "amim":
                    contentType = "Amim";
                    break;
                case "dgn.i.dgn":
                case "i.dgn":
                case "i-model":
                case "imodel":
                    contentType = "i-model";
                    break;
                case "bim":
                    contentType = "Bim";
                    break;
                case "dgndb":
                    contentType = "DgnDb";
                    break;
                case "dgn-db":
                    contentType = "Dgn-Db";
                    break;
                case "txt":
                    contentType = "Text";
                    break;
                case "png":
                case "jpg":
                case "bmp":
                case "gif":
                case "tif":
                    contentType = "Image";
                    break;
                case "dwg":
                case "dxf":
                case "skp":
                case "obj":
                case "cad":
                    contentType = "AutoCad";
                    break;
                case "mism":
                    contentType = "Mism";
                    break;
                case "pdf":
                    contentType = "Pdf";
                    break;
                case "pptx":
                case "pptm":
                case "potx":
                case "potm":
                case "pot":
                case "pps":
                case "ppsx":
                case "ppsm":
                case "ppam":
                case "ppa":
                case "ppt":
                    contentType = "PowerPoint";
                    break;
                case "avi":
                case "amv":
                case "mp4":
                case "wmv":
                    contentType = "Video";
                    break;
                case "doc":
                case "dot":
                case "wbk":
                case "docx":
                case "docm":
                case "dotx":
                case "dotm":
                case "docb":
                    contentType = "Word";
                    break;
                case "xls":
                case "xlt":
                case "xlm":
                case "xlsx":
                case "xlsm":
                case "xltx":
                case "xltm":
                    contentType = "Excel";
                    break;
                case "xml":
                case "html":
                case "htm":
                    contentType = "Document";
                    break;
                case "rvt":
                case "rfa":
                    contentType = "Revit";
                    break;
                case "rcnx":
                case "retx":
                    contentType = "RAM";
                    break;
                case "std":
                    contentType = "Staad";
                    break;
                case "zip":
                case "rar":
                case "arj":
                case "tar":
                case "tgz":
                case "7z":
                    contentType = "Compressed";
                    break;
                case "dgn":
                    contentType = "MicroStation";
                    break;
                case "xfdf":
                    contentType = "Markup";
                    break;
                case "log":
                    contentType = "Log";
                    break;
                case "msg":
                    contentType = "Message";
                    break;
                default:
                    contentType = "Unknown";
                    break;
            }
            return contentType;
        }
        
        public bool CreateFile(SyncFile file, out string instanceId, out string accessUrl, out string deltaAccessUrl)
        {
            instanceId = null;
            accessUrl = null;
            deltaAccessUrl = null;

            // Checked before any request is made; the out values stay null.
            if (file.FileName == null || file.FolderId == null)
            {
                _logAction.Invoke("Failed to create file because FileName or FolderId not specified.");
                return false;
            }

            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/File";
            // Serialized with JsonConvert, so the file name is escaped properly. The file starts
            // with FileExists false and is linked to its folder through a backward
            // FolderHasContent relationship that refers to the existing folder FolderId.
            var request = new
            {
                instance = new
                {
                    schemaName = "ProjectShare",
                    className = "File",
                    properties = new
                    {
                        FileExists = false,
                        Size = file.Size,
                        Name = file.FileName,
                        Locked = false,
                        ContentType = GetContentTypeFromFileName(file.FileName)
                    },
                    relationshipInstances = new[]
                    {
                        new
                        {
                            schemaName = "ProjectShare",
                            className = "FolderHasContent",
                            direction = "backward",
                            relatedInstance = new
                            {
                                schemaName = "ProjectShare",
                                className = "Folder",
                                instanceId = file.FolderId,
                                changeState = "existing"
                            }
                        }
                    }
                }
            };

            var response = _syncRequest.Post(url, JsonConvert.SerializeObject(request));

            if (!response.IsSuccess())
            {
                _logAction.Invoke("Failed to create file " + file.FileName + " in folder " + file.FolderId + ".");
                return false;
            }

            // Reads instanceId, AccessUrl and DeltaAccessUrl from
            // changedInstance.instanceAfterChange; if any of them is absent, the reply makes these
            // lines throw.
            var result = response.GetJson();
            var changedInstance = (JObject) result["changedInstance"];
            var instanceAfterChange = (JObject) changedInstance["instanceAfterChange"];
            instanceId = instanceAfterChange["instanceId"].ToString();
            var properties = (JObject) instanceAfterChange["properties"];
            accessUrl = properties["AccessUrl"].ToString();
            deltaAccessUrl = properties["DeltaAccessUrl"].ToString();
            return true;
        }

        public bool UpdateFileMetadata(SyncFile remoteFile, out string modifiedTimeStamp)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/File" + "/" + remoteFile.InstanceId;
            // Only Size is sent as modified, and the reply's ModifiedTimeStamp is handed back so
            // the caller can record the server's new time.
            var command = "{instance: {instanceId: \"" + remoteFile.InstanceId + "\", schemaName: \"ProjectShare\", className: \"File\", \u00A0" +
                          "properties: { Size: \"" + remoteFile.Size.ToString() + "\"}, changeState: \"modified\"} \n}\u200B";
            var response = _syncRequest.Post(url, command);
            if (!response.IsSuccess())
            {
                _logAction.Invoke("Failed to update file metadata.");
                modifiedTimeStamp = null;
                return false;
            }

            var result = response.GetJson();
            var changedInstance = (JObject) result["changedInstance"];
            var instanceAfterChange = (JObject) changedInstance["instanceAfterChange"];
            var properties = (JObject) instanceAfterChange["properties"];
            modifiedTimeStamp = properties["ModifiedTimeStamp"].ToString();
            return true;
        }

        public bool UpdateFileUploadStatus(string fileId, out string modifiedTimeStamp)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/File" + "/" + fileId;

            // Sets FileExists true, which makes the file visible to jsonToSyncFile and therefore
            // to GetItems and GetFile.
            var command = @"{instance: {instanceId: """ + fileId + @""",schemaName: ""ProjectShare"",className: ""File"",properties: {FileExists: true},changeState: ""modified""}}";
            var response = _syncRequest.Post(url, command);
            if (!response.IsSuccess())
            {
                _logAction.Invoke("Failed to update file upload status.");
                modifiedTimeStamp = null;
                return false;
            }

            var result = response.GetJson();
            var changedInstance = (JObject) result["changedInstance"];
            var instanceAfterChange = (JObject) changedInstance["instanceAfterChange"];
            var properties = (JObject) instanceAfterChange["properties"];
            modifiedTimeStamp = properties["ModifiedTimeStamp"].ToString();
            return true;
        }

        public bool DeleteFile(string instanceId)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/File" + "/" + instanceId;
            // The file is marked deleted through the IsDeleted custom option on a "modified"
            // instance; only success is reported, and nothing is logged.
            var command = "{instance: {instanceId: \"" + instanceId + "\", schemaName: \"ProjectShare\", className: \"File\",  changeState: \"modified\"}, requestOptions : {CustomOptions: {IsDeleted : true }} \n}\u200B";

            var response = _syncRequest.Post(url, command);
            return response.IsSuccess();
        }

        /// <summary>
        /// Logs a failed request and returns null; an empty result also gives null, without
        /// logging.
        /// </summary>
        public SyncFolder GetFolder(string instanceId)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/Folder" + "/" + instanceId;
            var response = _syncRequest.Get(url);
            if (!response.IsSuccess())
            {
                _logAction.Invoke("Failed to get folder " + instanceId);
                return null;
            }

            var jo = response.GetJson();
            var instances = (JArray) jo["instances"];
            if (instances == null || instances.Count == 0) return null;

            return jsonToSyncFolder(instances[0]);
        }

        public bool CreateFolder(SyncFolder folder, string parentId, out string instanceId)
        {
            // A successful call also writes the server's ModifiedTimeStamp into the passed folder
            // object, in addition to setting instanceId.
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/Folder";
            // FolderName and parentId are inserted without escaping, so a quote in the name breaks
            // the JSON.
            var command = "{ \n" +
                          "   instance: {  \n" +
                          " schemaName: \"ProjectShare\", \n" +
                          " className: \"Folder\",\u00A0properties: {Name: \"" + folder.FolderName + "\",\n" +
                          " ContentType: \"Folder\",\n" +
                          " RootFolder: false \n" +
                          "}, \n" +
                          "relationshipInstances: [ \n" +
                          " { \n" +
                          "  schemaName: \"ProjectShare\", \n" +
                          " className: \"FolderHasContent\", \n" +
                          " direction: \"backward\", \n" +
                          " relatedInstance: { \n" +
                          " schemaName: \"ProjectShare\", \n" +
                          " className: \"Folder\", \n" +
                          " instanceId: \"" + parentId + "\", \n" +
                          " changeState: \"existing\" \n" +
                          " } \n" +
                          " } \n" +
                          " ] \n" +
                          " } \n" +
                          "}\u200B";
            var response = _syncRequest.Post(url, command);
            if (!response.IsSuccess())
            {
                _logAction.Invoke("Failed to create folder " + folder.FolderName + " in folder " + parentId + ".");
                instanceId = null;
                return false;
            }

            var result = response.GetJson();
            var changedInstance = (JObject) result["changedInstance"];
            var instanceAfterChange = (JObject) changedInstance["instanceAfterChange"];
            instanceId = instanceAfterChange["instanceId"].ToString();
            var properties = (JObject) instanceAfterChange["properties"];
            folder.ModifiedTimeStamp = properties["ModifiedTimeStamp"].ToString();
            return true;
        }

        public bool DeleteFolder(string instanceId)
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{ProjectId}/ProjectShare/Folder" + "/" + instanceId;

            // Same soft delete as DeleteFile, applied to a Folder instance.
            var command = "{instance: {instanceId: \"" + instanceId + "\", schemaName: \"ProjectShare\", className: \"Folder\",  changeState: \"modified\"}, requestOptions : {CustomOptions: {IsDeleted : true }} \n}\u200B";
            var response = _syncRequest.Post(url, command);
            return response.IsSuccess();
        }

        /// <summary>
        /// Iterator: the request is sent, and SyncException thrown, only when enumeration starts,
        /// and each new enumeration sends it again. The repository name has nothing after "--".
        /// </summary>
        public IEnumerable<string> GetSyncProjects()
        {
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--/ProjectShare/SyncFolder?$select=ProjectId";
            var response = _syncRequest.Get(url);
            if (!response.IsSuccess()) throw new SyncException("Failed to get sync projects.");

            var jsonResponse = response.GetJson();
            var array = (JArray) jsonResponse["instances"];

            foreach (var item in array)
            {
                var props = (JObject) item["properties"];
                yield return props["ProjectId"].ToString();
            }
        }

        public IEnumerable<SyncFolder> GetSyncFolders(string projectId)
        {
            // Uses the projectId argument rather than the ProjectId property; a failed request
            // ends the sequence empty without logging or throwing.
            var url = _baseUrl + $"v2.4/Repositories/BentleyCONNECT.ProjectShareV2--{projectId}/ProjectShare/User?$select=SyncFolder-forward-Folder.*";
            var response = _syncRequest.Get(url);
            if (!response.IsSuccess())
            {
                yield break;
            }

            var jsonResponse = response.GetJson();
            var array = (JArray) jsonResponse["instances"];

            foreach (var item in array)
            {
                var relArray = (JArray) item["relationshipInstances"];
                // Every relationship instance of every returned user record yields one folder.
                foreach (var relInst in relArray)
                {

                    var relatedInstance = (JObject)relInst["relatedInstance"];
                    var props = (JObject)relatedInstance["properties"];
                    var syncFolder = new SyncFolder()
                    {
                        Path = props["Path"].ToString(),
                        InstanceId = (string)relatedInstance["instanceId"],
                        FolderName = props["Name"].ToString()
                    };
                    
                    // Path "Docs/" and Name "Plans" give FullPath "Docs\Plans". Path itself keeps
                    // its forward slashes here, unlike in jsonToSyncFolder.
                    syncFolder.FullPath = System.IO.Path.Combine(syncFolder.Path, syncFolder.FolderName).Replace("/", @"\");
                    yield return syncFolder;
                    
                }
            }
        }

        private SyncFile jsonToSyncFile(JToken item)
        {
            var properties = (JObject) item["properties"];
            // Returns null when FileExists is false; a missing FileExists, Size or Path makes the
            // casts below throw.
            if ((bool) properties["FileExists"])
            {
                string path = (string) properties["Path"];
                path = path.Replace("/", "\\");
                // ModifiedBy and Locked may be missing or JSON null; both then fall back to null
                // and false.
                var modifiedBy = properties["ModifiedBy"] == null || properties["ModifiedBy"].Type == JTokenType.Null
                    ? null : ((string)properties["ModifiedBy"]).ToLower();
                var locked = properties["Locked"] == null || properties["Locked"].Type == JTokenType.Null ? false : (bool)properties["Locked"];
                // LockedToMe is false whenever ModifiedBy equals the current user; in every other
                // case it copies Locked. So a file locked with ModifiedBy "User@X", where the user
                // id is "user@x", gives Locked true and LockedToMe false.
                var file = new SyncFile()
                {
                    FileName = (string) properties["Name"],
                    FolderId = (string) properties["FolderId"],
                    Size = (long) properties["Size"],
                    FileExist = true,
                    AccessUrl = (string) properties["AccessUrl"],
                    DeltaAccessUrl = (string) properties["DeltaAccessUrl"],
                    InstanceId = (string) item["instanceId"],
                    ModifiedTimeStamp = (string) properties["ModifiedTimeStamp"],
                    ProjectId = (string) properties["ProjectId"],
                    Path = path,
                    Checksum = (string) properties["Checksum"],
                    Deleted = properties["Deleted"] != null && properties["Deleted"].Type != JTokenType.Null && (int) properties["Deleted"] > 0,
                    Locked = locked,
                    LockedToMe = modifiedBy == _userId ? false : locked

                };
                return file;
            }

            return null;
        }

        private SyncFolder jsonToSyncFolder(JToken item)
        {
            var properties = (JObject) item["properties"];
            // A missing Path becomes ""; slashes become backslashes and trailing ones are trimmed,
            // so "Docs/Plans/" becomes "Docs\Plans".
            string path = properties["Path"] == null ? "" : (string)properties["Path"];
            path = path.Replace("/", "\\");
            path = path.TrimEnd('\\');
            var folder = new SyncFolder()
            {
                Path = path,
                InstanceId = (string) item["instanceId"],
                FolderName = (string) properties["Name"],
                Deleted = properties["Deleted"] != null && properties["Deleted"].Type != JTokenType.Null && (int) properties["Deleted"] > 0,
                ModifiedTimeStamp = (string) properties["ModifiedTimeStamp"]
            };
            return folder;
        }



    }

    /// <summary>
    /// Thrown by GetItems and GetSyncProjects on failed requests, by LocalDirectoryState for paths
    /// outside BasePath, and by ProjectNameWrapper when the project id is missing.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException() : base()
        {
        }

        public SyncException(string message) : base(message)
        {
        }
    }
}
