using System.Collections.Generic;
using Bentley.Connect.Client.PrefSyncAPI.Models;

namespace Bentley.Connect.Client.PrefSyncAPI.Interface
{
    /// <summary>
    /// Client for the cloud file service that stores preference records, their files and projects,
    /// and moves file contents as blobs.
    /// </summary>
    public interface IFSClient
    {
        /// <summary>
        /// Updates the Credential.
        /// </summary>
        /// <param name="userId">
        /// User Id for updating the credential.
        /// </param>
        void UpdateCredential(string userId);

        /// <summary>
        /// Gets the list of Pref objects from FS
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="ownerId"> owner (User/Project) Guid</param>
        /// <returns>
        /// PrefInfo object corresponding to the queried Pref
        /// </returns>
        List<PrefInfo> GetPrefs(PrefSyncType ownerType, string ownerId = null);

        /// <summary>
        /// Gets the PrefInfo corresponding a Pref 
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="prefId">PreferanceInfo Guid of the pref in question</param>
        /// <returns>
        /// PrefInfo object corresponding to the queried Pref
        /// </returns>
        PrefInfo GetPref(PrefSyncType ownerType, string prefId);

        /// <summary>
        /// Gets the list of PrefFile Objects information corresponding to a specific Pref
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="prefId">PreferanceInfo Guid of the pref in question</param>
        /// <returns>
        /// Collection of PrefFileInfo objects corresponding to the queried Pref
        /// </returns>
        List<PrefFileInfo> GetPrefFiles(PrefSyncType ownerType, string prefId);

        /// <summary>
        /// Gets the information corresponding to a PrefFile 
        /// </summary>
        /// <param name="fileId">PrefFileInfo Guid of the file in question</param>
        /// <returns>
        /// PrefFileInfo object of the queried Pref File
        /// </returns>
        PrefFileInfo GetPrefFile(string fileId);

        /// <summary>
        /// Updates the Pref information on the cloud
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="prefId">PreferanceInfo Guid of the pref in question</param>
        /// <param name="lastModified">Custom attribute for last modified checking</param>
        /// <returns>
        /// Status of the update operation
        /// </returns>
        bool UpdatePref(PrefSyncType ownerType, string prefId, string lastModified);

        /// <summary>
        /// Updates the PrefFile information on the cloud
        /// </summary>
        /// <param name="fileId">PrefFileInfo Guid of the file in question</param>
        /// <param name="filePath">Updated file path</param>
        /// <param name="logicalFileName">Logical file name associated update</param>
        /// <returns>
        /// Status of the update operation
        /// </returns>
        bool UpdatePrefFile(string fileId, string filePath, string logicalFileName);

        /// <summary>
        /// Creates a Pref on the cloud for specified User and Product, ProductVersion
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="productId">The Product Id of the Pref being created</param>
        /// <param name="productVersion">The Product Version of the Pref being created</param>
        /// <param name="ownerId"> owner (User/Project) Guid</param>
        /// <returns>
        /// PrefInfo object corresponding to the created Pref
        /// </returns>
        PrefInfo PostPref(PrefSyncType ownerType, string productId, string productVersion, string ownerId = null);

        /// <summary>
        /// Creates a PrefFile on the cloud for specified user and the parent Pref
        /// </summary>        
        /// <param name="prefId">PreferenceInfo Guid of the Pref for which a file is to be created</param>
        /// <returns>
        /// PrefFileInfo object corresponding to the created Pref
        /// </returns>
        PrefFileInfo PostPrefFile(string prefId);

        /// <summary>
        /// Deletes a Pref on the cloud
        /// </summary>
        /// <param name="ownerType"> User or Project </param>
        /// <param name="prefId">PreferanceInfo Guid of the pref in question</param>
        /// <returns>
        /// Status of the delete operation
        /// </returns>
        bool DeletePref(PrefSyncType ownerType, string prefId);

        /// <summary>
        /// Deletes a PrefFile on the cloud
        /// </summary>
        /// <param name="fileId">PrefFileInfo Guid of the file in question</param>
        /// <returns>
        /// Status of the delete operation
        /// </returns>
        bool DeletePrefFile(string fileId);

        /// <summary>
        /// Creates a Project on the cloud
        /// </summary>
        /// <param name="name">Name of project</param>
        /// <param name="number">Number of project</param>
        /// <returns>
        /// ProjectInfo object corresponding to the created project.
        /// </returns>
        ProjectInfo PostProject(string name, string number);

        /// <summary>
        /// Deletes a project on the cloud
        /// </summary>
        /// <param name="projectGuid">projectGuid</param>
        /// <returns>
        /// Status of the delete operation
        /// </returns>
        bool DeleteProject(string projectGuid);

        /// <summary>
        /// Gets project
        /// </summary>
        /// <returns>
        /// List of ProjectInfo objects corresponding to the queried Project.
        /// </returns>
        List<ProjectInfo> GetProjects();

        /// <summary>
        /// Gets Project
        /// </summary>
        /// <param name="projectGuid">projectGuid</param>
        /// <returns>
        /// ProjectInfo object corresponding to the queried Project.
        /// </returns>
        ProjectInfo GetProject(string projectGuid);

        /// <summary>
        /// Uploads a blob corresponding to the Pref File specified
        /// </summary>
        /// <param name="uriToblob">Uri of the blob in question</param>
        /// <param name="localFile">The absolute local path of the file which will be uploaded</param>
        /// <param name="productId">Product Id associated with the file</param>
        /// <param name="productVersion">Product Version associated with the file</param>
        /// <param name="projectId">Project Id associated with the file</param>
        /// <returns>
        /// Tuple containing the Last Modified and Etag information after the operation</returns>
        System.Tuple<System.Nullable<System.DateTimeOffset>, string> UploadBlob(string uriToblob, string localFile, 
            string productId, string productVersion, string projectId);

        /// <summary>
        /// Downloads a blob corresponding to the Pref File specified
        /// </summary>
        /// <param name="uriToblob">Uri of the blob in question</param>
        /// <param name="localFile">The absolute local path the file will be downloaded to</param>
        /// <param name="productId">Product Id associated with the file</param>
        /// <param name="productVersion">Product Version associated with the file</param>
        /// <param name="projectId">Project Id associated with the file</param>
        /// <param name="etag">Etag Information</param>
        /// <returns>
        /// Status of the operation</returns>
        string DownloadBlob(string uriToblob, string localFile, string productId, string productVersion, string projectId, string etag);

        /// <summary>
        /// The event on which the progress of all the blob transfer is to be reported
        /// The event would provide the status information from the Azure File Service
        /// </summary>
        event System.EventHandler<BlobTransfer.ProgressChangedEventArgs> TransferChangedEvent;
    }
}
