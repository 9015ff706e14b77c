using System;
using System.IO;
using System.Threading.Tasks;
using Garsavia.Central.Client.API.DataContracts;

namespace Garsavia.Central.Client.API
{
    /// <summary>
    /// The central-server client that CentralClientFactory hands out (written from CentralClient's public members).
    /// </summary>
    public interface ICentralClient : IDisposable
    {
        bool LogExceptions { get; set; }
        CentralClientError GetLastError();

        Task<string> Authorize(string id_token);
        Task<CentralApi> GetApi();
        Task<CentralRoles> GetMyRoles();
        Task<bool> GetMyLicenseWithinLimits();
        Task<CentralTermsAndConditions> GetMyTermsAndConditions();
        Task<bool> AcceptMyTermsAndConditions();
        Task<CentralFeatures> GetFeatures();

        Task<CentralProjectList> GetProjects(CentralApi api);
        Task<CentralProjectStageList> GetProjectStages(CentralApi api);
        Task<CentralProject> RegisterProject(CentralProjectList projects, CentralRegisterProject newProjects);
        Task<CentralProject> UpdateProject(CentralProject project);
        Task<CentralBranchList> GetProjectBranches(CentralProject project);
        Task<CentralPublishEvent> PublishProject(CentralProject project, CentralPublishRequest publish);
        Task<bool> FinishPublishEvent(CentralPublishEvent ev);
        Task<CentralPublishEventSlimList> GetPublishEvents(CentralProject project);
        Task<CentralPublishEvent> GetPublishEvent(CentralPublishEventSlim publishEvent);
        Task<CentralProjectFilesFingerprintsWithIds> GetMissingProjectDataFiles(CentralPublishEvent publishEvent, CentralProjectFilesFingerprintsWithSizes hashes);
        Task<byte[]> GetProjectManifest(CentralPublishEvent publishEvent);
        Task<Tuple<FileTransferStatus, string, byte[]>> DownloadProjectDataFile(int id, FileInfo file, ICentralFileProgressHandler progressHandler);
        Task<Tuple<FileTransferStatus, string, byte[]>> DownloadArtifactBlob(string url, FileInfo file, ICentralFileProgressHandler progressHandler);
        Task<Tuple<FileTransferStatus, string, byte[]>> UploadProjectDataFile(int id, FileInfo file, ICentralFileProgressHandler progressHandler);
        Task<Tuple<FileTransferStatus, string, byte[]>> UploadArtifactBlob(string url, FileInfo file, ICentralFileProgressHandler progressHandler);
        Task<Tuple<FileTransferStatus, string, byte[]>> UploadProjectFile(string url, FileInfo file, ICentralFileProgressHandler progressHandler);
        Task<string> PublishArtifact(CentralPublishEvent publishEvent, string artifact);
        Task<string> GetArtifact(string artifactUrl);
        Task<bool> DeletePublishEvent(int eventId);

        Task<CentralItems> GetItems(CentralLink datastore_parent);
        Task<CentralItem> CreateItem(CentralLink datastore_parent, CentralNewItem new_item);
        Task<CentralItemVersions> GetItemVersions(CentralItem item);
        Task<Guid> UploadNewItemVersion(CentralItem item, string file_name, ICentralFileProgressHandler progress_handler);
        Task<bool> DeleteItem(CentralItem item);
        Task<bool> DeleteItemVersion(CentralItemVersion item_version);
    }
}
