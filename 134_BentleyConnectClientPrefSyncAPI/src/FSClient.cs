using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// Client of the sync data (file) service: preference records (UserPref, ProjectPref), their files (File, each
    /// with a blob access URL) and projects, as web service gateway instances, and the files' contents as blobs.
    /// No file gives the service's routes; they are the gateway's instance routes under the service address
    /// (IAuthentication.GetBuddiUrl): {address}/v2.4/Repositories/BentleyCONNECT--Main/{schema}/{class}[/{id}].
    /// Refused requests and unreachable servers give null/false (a 409 on a file update: ConflictException).
    /// </summary>
    public class FSClient : IFSClient
    {
        private const string REPOSITORY = "/v2.4/Repositories/BentleyCONNECT--Main/";
        private readonly IAuthentication m_authentication;
        private string m_userId;

        public event EventHandler<BlobTransfer.ProgressChangedEventArgs> TransferChangedEvent;

        public FSClient(IAuthentication authentication, string userId)
        {
            m_authentication = authentication;
            m_userId = userId;
        }

        public void UpdateCredential(string userId)
        {
            m_userId = userId;
        }

        private static string PrefClass(PrefSyncType ownerType)
        {
            return ownerType == PrefSyncType.Project ? "ProjectPref" : "UserPref";
        }

        /// <summary>Sends a request to the service; null when the server can't be reached or there is no address.</summary>
        private HttpResponseMessage Send(HttpMethod method, string route, object body = null)
        {
            string address = m_authentication.GetBuddiUrl();
            if (string.IsNullOrEmpty(address))
                return null;
            try
            {
                using (var client = new HttpClient())
                {
                    var request = new HttpRequestMessage(method, address.TrimEnd('/') + REPOSITORY + route);
                    string token = m_authentication.GetSecurityToken();
                    if (!string.IsNullOrEmpty(token))
                        request.Headers.TryAddWithoutValidation("Authorization", (Manager.GetManager().UseSAML ? "Token " : "Bearer ") + token);
                    if (body != null)
                        request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = client.SendAsync(request).Result;
                    response.Content.LoadIntoBufferAsync().Wait();
                    return response;
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("FSClient: {0} {1} failed: {2}", method, route, e.GetBaseException().Message);
                return null;
            }
        }

        private T Read<T>(HttpMethod method, string route, object body = null) where T : class
        {
            HttpResponseMessage response = Send(method, route, body);
            if (response == null || !response.IsSuccessStatusCode)
            {
                if (response != null)
                    LoggerManager.GetLogger().Error("FSClient: {0} {1} refused: {2}", method, route, (int)response.StatusCode);
                return null;
            }
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        private bool Succeeds(HttpMethod method, string route, object body = null)
        {
            HttpResponseMessage response = Send(method, route, body);
            return response != null && response.IsSuccessStatusCode;
        }

        public List<PrefInfo> GetPrefs(PrefSyncType ownerType, string ownerId = null)
        {
            string route = "Prefs/" + PrefClass(ownerType);
            if (ownerType == PrefSyncType.Project && !string.IsNullOrEmpty(ownerId))
                route += "?$filter=ProjectId+eq+'" + Uri.EscapeDataString(ownerId) + "'";
            UserPrefListDTO list = Read<UserPrefListDTO>(HttpMethod.Get, route);
            return list?.instances?.Select(i => i.ToInfo()).Where(i => i != null).ToList();
        }

        public PrefInfo GetPref(PrefSyncType ownerType, string prefId)
        {
            UserPrefListDTO list = Read<UserPrefListDTO>(HttpMethod.Get, "Prefs/" + PrefClass(ownerType) + "/" + prefId);
            return list?.instances?.FirstOrDefault()?.ToInfo();
        }

        public List<PrefFileInfo> GetPrefFiles(PrefSyncType ownerType, string prefId)
        {
            PrefFileListDTO list = Read<PrefFileListDTO>(HttpMethod.Get, "Prefs/File?$filter=PrefId+eq+'" + Uri.EscapeDataString(prefId) + "'");
            return list?.instances?.Select(i => i.ToInfo()).ToList();
        }

        public PrefFileInfo GetPrefFile(string fileId)
        {
            PrefFileListDTO list = Read<PrefFileListDTO>(HttpMethod.Get, "Prefs/File/" + fileId);
            return list?.instances?.FirstOrDefault()?.ToInfo();
        }

        public bool UpdatePref(PrefSyncType ownerType, string prefId, string lastModified)
        {
            object body = ownerType == PrefSyncType.Project
                ? (object)ProjectPrefUpdateRequestDTO.Create(prefId, lastModified)
                : UserPrefUpdateRequestDTO.Create(prefId, lastModified);
            return Succeeds(HttpMethod.Post, "Prefs/" + PrefClass(ownerType) + "/" + prefId, body);
        }

        public bool UpdatePrefFile(string fileId, string filePath, string logicalFileName)
        {
            HttpResponseMessage response = Send(HttpMethod.Post, "Prefs/File/" + fileId, PrefFileUpdateRequestDTO.Create(fileId, filePath, logicalFileName));
            if (response != null && response.StatusCode == HttpStatusCode.Conflict)
                throw new ConflictException();
            return response != null && response.IsSuccessStatusCode;
        }

        public PrefInfo PostPref(PrefSyncType ownerType, string productId, string productVersion, string ownerId = null)
        {
            object body = ownerType == PrefSyncType.Project
                ? (object)ProjectPrefCreateRequestDTO.Create(productId, productVersion, ownerId)
                : UserPrefCreateRequestDTO.Create(productId, productVersion);
            return Read<UserPrefCreateResponseDTO>(HttpMethod.Post, "Prefs/" + PrefClass(ownerType), body)?.ToInfo();
        }

        public PrefFileInfo PostPrefFile(string prefId)
        {
            return Read<PrefFileCreateResponseDTO>(HttpMethod.Post, "Prefs/File", PrefFileCreateRequestDTO.Create(prefId))?.ToInfo();
        }

        public bool DeletePref(PrefSyncType ownerType, string prefId)
        {
            return Succeeds(HttpMethod.Delete, "Prefs/" + PrefClass(ownerType) + "/" + prefId);
        }

        public bool DeletePrefFile(string fileId)
        {
            return Succeeds(HttpMethod.Delete, "Prefs/File/" + fileId);
        }

        public ProjectInfo PostProject(string name, string number)
        {
            return Read<ProjectCreateResponseDTO>(HttpMethod.Post, "GlobalSchema/Project", ProjectCreateRquestInstanceDTO.Create(name, number))?.CovertToProjectInfo();
        }

        public bool DeleteProject(string projectGuid)
        {
            return Succeeds(HttpMethod.Delete, "GlobalSchema/Project/" + projectGuid);
        }

        public List<ProjectInfo> GetProjects()
        {
            return Read<ProjectResponseListDTO>(HttpMethod.Get, "GlobalSchema/Project")?.instances?.Select(p => p.ConvertToProjectInfo()).ToList();
        }

        public ProjectInfo GetProject(string projectGuid)
        {
            return Read<ProjectResponseListDTO>(HttpMethod.Get, "GlobalSchema/Project/" + projectGuid)?.instances?.FirstOrDefault()?.ConvertToProjectInfo();
        }

        /// <summary>
        /// Uploads the file to its blob (the access URL holds the blob's shared access signature) through the
        /// connection client's blob transfer, reporting progress; gives the blob's last-modified time and ETag, or
        /// null when the upload fails.
        /// </summary>
        public Tuple<DateTimeOffset?, string> UploadBlob(string uriToblob, string localFile, string productId, string productVersion, string projectId)
        {
            try
            {
                var blob = new CloudBlockBlob(new Uri(uriToblob));
                var transfer = new Bentley.Connect.Cloud.Client.BlobTransfer();
                Exception error = null;
                transfer.TransferProgressChanged += (s, e) => TransferChangedEvent?.Invoke(this, new BlobTransfer.ProgressChangedEventArgs(productId, productVersion, projectId, e.BytesSent, e.TotalBytes));
                transfer.TransferCompleted += (s, e) => error = e.Error;
                transfer.UploadBlobAsync(blob, localFile).Wait();
                if (error != null)
                    throw error;
                return Tuple.Create(blob.Properties.LastModified, blob.Properties.ETag);
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("FSClient.UploadBlob failed: {0}", e.GetBaseException().Message);
                return null;
            }
        }

        /// <summary>
        /// Downloads the blob into localFile unless its ETag is the one given (the file is then already here);
        /// gives the blob's ETag, or null when the download fails.
        /// </summary>
        public string DownloadBlob(string uriToblob, string localFile, string productId, string productVersion, string projectId, string etag)
        {
            try
            {
                var blob = new CloudBlockBlob(new Uri(uriToblob));
                blob.FetchAttributes();
                if (!string.IsNullOrEmpty(etag) && etag == blob.Properties.ETag)
                    return etag;
                long total = blob.Properties.Length;
                var progress = new Progress(p => TransferChangedEvent?.Invoke(this, new BlobTransfer.ProgressChangedEventArgs(productId, productVersion, projectId, p.BytesTransferred, total)));
                string folder = Path.GetDirectoryName(localFile);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                blob.DownloadToFileAsync(localFile, FileMode.Create, AccessCondition.GenerateIfMatchCondition(blob.Properties.ETag), new BlobRequestOptions(), new OperationContext(), progress, CancellationToken.None).Wait();
                return blob.Properties.ETag;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("FSClient.DownloadBlob failed: {0}", e.GetBaseException().Message);
                return null;
            }
        }

        private class Progress : IProgress<Microsoft.WindowsAzure.Storage.Core.Util.StorageProgress>
        {
            private readonly Action<Microsoft.WindowsAzure.Storage.Core.Util.StorageProgress> m_report;

            public Progress(Action<Microsoft.WindowsAzure.Storage.Core.Util.StorageProgress> report)
            {
                m_report = report;
            }

            public void Report(Microsoft.WindowsAzure.Storage.Core.Util.StorageProgress value)
            {
                m_report(value);
            }
        }
    }
}
