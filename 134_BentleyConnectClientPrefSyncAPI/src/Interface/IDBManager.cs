using System.Collections.Generic;
using Bentley.Connect.Client.PrefSyncAPI.Models;

namespace Bentley.Connect.Client.PrefSyncAPI.Interface
{
    /// <summary>
    /// Interface for DBManager to perform all DB related operations
    /// </summary>
    public interface IDBManager
    {
        /// <summary>
        /// Inserts data into Registration Table for specific UserID, ProductID, ProductVersion
        /// </summary>
        /// <param name="userID">
        /// UserID
        /// </param>
        /// <param name="productID">
        /// Product unique ID
        /// </param>
        /// <param name="productVersion">
        /// Product version ID
        /// </param>
        /// <param name="projectId">
        /// Project ID
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool InsertIntoRegistrationTable(string userID, string productID, string productVersion, string projectId);

        /// <summary>
        /// Inserts data into Registration Table for specific UserID, ProductID, ProductVersion
        /// </summary>
        /// <param name="currentEntity">
        /// Registration Entity corresponding to Registration Registration
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool UpdateRegistrationTable(PrefAppDBEntity currentEntity);

        /// <summary>
        /// Deletes all the Registrations
        /// </summary>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DeleteAllRegistrations();

        /// <summary>
        /// Deletes specific Registration in Registration Table for specific UserID, ProductID, ProductVersion and ProjectID
        /// </summary>
        /// <param name="userID">
        /// UserID
        /// </param>
        /// <param name="productID">
        /// Product unique ID
        /// </param>
        /// <param name="productVersion">
        /// Product version ID
        /// </param>
        /// <param name="projectID">
        /// Project ID
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DeleteRegistration(string userID, string productID, string productVersion, string projectID);

        /// <summary>
        /// Checks if the registration table exists in the DB
        /// </summary>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DoesRegistrationTableExist();

        /// <summary>
        /// Gets all the PrefApp entries in the registration table
        /// </summary>
        /// <returns>
        /// List of Pref App Objects
        /// </returns>
        List<PrefAppDBEntity> GetAllPrefApps();

        /// <summary>
        /// Gets Prefs corresponding to specified UserID
        /// </summary>
        /// <param name="userID">
        /// userID
        /// </param>
        /// <returns>
        /// List of Pref objects
        /// </returns>
        List<PrefAppDBEntity> GetPrefApps(string userID);

        /// <summary>
        /// Gets Prefs for specified Product and UserID
        /// </summary>
        /// <param name="userID">
        /// userID associated with the registration
        /// </param>
        /// <param name="productID">
        /// product Id in the registration
        /// </param>
        /// <param name="productVersion">
        /// product version in the registration
        /// </param>
        /// <returns>
        /// List of Pref objects
        /// </returns>
        List<PrefAppDBEntity> GetPrefApps(string userID, string productID, string productVersion);

        /// <summary>
        /// Gets Specific Pref App Entry from Registration table
        /// </summary>
        /// <param name="userID">
        /// userID for the Pref App
        /// </param>
        /// <param name="productID">
        /// productID for the Pref App
        /// </param>
        /// <param name="productVersion">
        /// productVersion for the Pref App
        /// </param>
        /// <param name="projectID">
        /// projectID for the Pref App
        /// </param>
        /// <returns>
        /// PrefAppDBEntity corresponding to the entry
        /// </returns>
        PrefAppDBEntity GetPrefApp(string userID, string productID, string productVersion, string projectID);

        /// <summary>
        /// Sets the Status of a pref app
        /// </summary>
        /// <param name="userID">
        /// userID for the Pref App
        /// </param>
        /// <param name="productID">
        /// productID for the Pref App
        /// </param>
        /// <param name="productVersion">
        /// productVersion for the Pref App
        /// </param>
        /// <param name="projectID">
        /// projectID for the Pref App
        /// </param>
        /// <param name="status">
        /// enum corresponding to the status
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool SetStatus(string userID, string productID, string productVersion, string projectID, int status);

        /// <summary>
        /// Inserts a file corresponding to the Pref into the files table
        /// </summary>
        /// <param name="currentFile">
        /// file to be inserted
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool InsertIntoFilesTable(PrefFileDBEntity currentFile);

        /// <summary>
        /// Updates an existing file corresponding to the Pref into the files table
        /// </summary>
        /// <param name="updateFile">
        /// file to be updated
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool UpdateFileTable(PrefFileDBEntity updateFile);

        /// <summary>
        /// Deletes All the Pref Files Entries
        /// </summary>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DeleteAllFiles();

        /// <summary>
        /// Deletes the entry corresponding to specific file Guid
        /// </summary>
        /// <param name="fileId">
        /// File Id
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DeleteFile(string fileId);

        /// <summary>
        /// Checks if the File table exists in the DB
        /// </summary>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool DoesFileTableExist();

        /// <summary>
        /// Gets all the File Entries
        /// </summary>
        /// <returns>
        /// List of PrefFileDBEntity
        /// </returns>
        List<PrefFileDBEntity> GetAllPrefFiles();

        /// <summary>
        /// Gets all the File Entries corresponding to a specific PrefID
        /// </summary>
        /// <param name="prefID">
        /// Pref corresponding to the Files
        /// </param>
        /// <returns>
        /// List of PrefFileDBEntity for the specified PrefID
        /// </returns>
        List<PrefFileDBEntity> GetPrefFiles(string prefID);

        /// <summary>
        /// Gets the information of the Pref File corresponding to File Id
        /// </summary>
        /// <param name="fileID">
        /// Id of the File
        /// </param>
        /// <returns>
        /// PrefFileDBEntity corresponding to File Id
        /// </returns>
        PrefFileDBEntity GetPrefFile(string fileID);

        /// <summary>
        /// Enqueues a job into the queue
        /// </summary>
        /// <param name="job">
        /// job to Enqueue
        /// </param>
        /// <returns>
        /// boolean status of the operation
        /// </returns>
        bool EnqueueJob(PrefJobDBEntity job);

        /// <summary>
        /// Peeks the object at the head of the queue
        /// </summary>
        /// <param name="userGuid">
        /// Guid of the user in scope
        /// </param>
        /// <returns>
        /// Job Message of the job at the head
        /// </returns>
        PrefJobDBEntity Peek(string userGuid);

        /// <summary>
        /// Dequeues a job from the queue
        /// </summary>
        /// <param name="userGuid">
        /// Guid of the user in scope
        /// </param>
        /// <returns>
        /// Job Message of the job at the queue
        /// </returns>
        PrefJobDBEntity DequeueJob(string userGuid);

        /// <summary>
        /// Checks if the queue for a specific userId is empty
        /// </summary>
        /// <param name="userGuid">
        /// Guid of the user in scope
        /// </param>
        /// <returns>
        /// boolean status
        /// </returns>
        bool IsEmpty(string userGuid, string productId, string productVersion);
    }
}
