/*
 * Simulates the database layer for tests by configuring a Moq mock of IDBManager whose members
 * read and write three in-memory lists: registrations, files and queued jobs. The constructor
 * creates the lists and then registers every setup, so the object returned by GetDBManager already
 * behaves like a small database. The setup lambdas read the list fields at call time, so the Reset
 * methods, which swap in new lists, affect every later call on the mock. Registrations tie the
 * tables together: a file is accepted only if its PrefId belongs to a registration, and a job only
 * if a registration matches its user, product, version and project. Deleting registrations also
 * removes their files.
 */
using Bentley.Connect.Client.PrefSyncAPI;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Moq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// To Mock DBHelper functionalities
    /// </summary>
    class MockDBHelper 
    {
        #region Private Members

        /// <summary>
        /// Registration rows. Each row is keyed by the combination of UserId, ProductId,
        /// ProductVersion and ProjectId, and the insert setup rejects a second row with the same
        /// four values.
        /// </summary>
        private List<PrefAppDBEntity> m_regTable;
        /// <summary>
        /// File rows. Each row is keyed by FileId, and its PrefId must match a registration at the
        /// time of insertion.
        /// </summary>
        private List<PrefFileDBEntity> m_fileTable;
        /// <summary>
        /// Mock whose setups are registered once in CreateMockObject. Its Object is what tests pass
        /// to the code under test.
        /// </summary>
        private Mock<IDBManager> m_mockDBManager;
        /// <summary>
        /// Queued jobs in insertion order. Peek and DequeueJob return the earliest matching job,
        /// which gives first-in, first-out behaviour per user, product and version.
        /// </summary>
        private List<PrefJobDBEntity> m_jobQueueTable;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates empty tables and wires the mock. Without the CreateMockObject call, the mock's
        /// members would return Moq's default values instead of using these lists.
        /// </summary>
        internal MockDBHelper()
        {
            m_regTable = new List<PrefAppDBEntity>();
            m_fileTable = new List<PrefFileDBEntity>();
            m_mockDBManager = new Mock<IDBManager>();
            m_jobQueueTable = new List<PrefJobDBEntity>();
            CreateMockObject();
        }

        #endregion

        #region Internal Functions        
        
        /// <summary>
        /// Helper method to get Mock IDBManager object
        /// </summary>
        /// <returns>Instance of Mock IDBManager object</returns>
        internal IDBManager GetDBManager()
        {
            // The same mock instance is returned on every call, so every caller shares these
            // tables.
            return m_mockDBManager.Object;
        }

        /// <summary>
        /// Helper method to get job queue table size
        /// </summary>
        /// <returns>job queue size</returns>
        internal int GetJobTableSize()
        {
            // Counts jobs for all users, products and versions together, not for one key.
            return m_jobQueueTable.Count;
        }

        /// <summary>
        /// Helper method to reset Registration Table
        /// </summary>
        internal void ResetRegTable()
        {
            // Replaces the list instead of clearing it. A list returned earlier by GetAllPrefApps
            // keeps its old rows, while later mock calls use the new empty list. Files are not
            // touched.
            m_regTable = new List<PrefAppDBEntity>();
        }

        /// <summary>
        /// Helper method to reset file Table
        /// </summary>
        internal void ResetFileTable()
        {
            // Only files are reset here. Registrations stay, so their PrefIds are still accepted
            // by InsertIntoFilesTable.
            m_fileTable = new List<PrefFileDBEntity>();
        }

        /// <summary>
        /// Helper method to reset job queue Table
        /// </summary>
        internal void ResetJobTable()
        {
            // Discards all queued jobs. Registrations and files are not affected.
            m_jobQueueTable = new List<PrefJobDBEntity>();
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Helper method to set up Mock IDBManager object
        /// </summary>
        private void CreateMockObject()
        {
            // Register prefApp, productId and productVersion into Registration Table
            m_mockDBManager.Setup(call => call.InsertIntoRegistrationTable(It.IsAny<String>(),It.IsAny<String>(),It.IsAny<String>(),It.IsAny<String>()))
                .Returns((string userID, string productID, string productVersion, string projectID) =>
                {
                    // A null or empty userID, a duplicate key or a forbidden character makes the
                    // call return false. A null productID or productVersion makes IndexOfAny
                    // throw, and the catch turns that into false too.
                    try
                    {
                        if (String.IsNullOrEmpty(userID))
                            return false;
                        // The duplicate check runs before the character check. Inserting
                        // ("u1","p1","1.0","proj") twice returns true and then false.
                        if (m_regTable.FirstOrDefault(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion && val.ProjectId == projectID) != null)
                            return false;

                        // Only userID, productID and productVersion are checked against this set;
                        // projectID is not. For example, a productID of "p#1" is rejected because
                        // it contains '#'.
                        string invalidChars = "%!@#$%^&*()?/><,;'|}]{[~`+=";
                        char[] invalidCharsarray = invalidChars.ToCharArray();
                        if (userID.IndexOfAny(invalidCharsarray) != -1 || productID.IndexOfAny(invalidCharsarray) != -1 || productVersion.IndexOfAny(invalidCharsarray) != -1)
                           return false;

                        // The row is stored with the given key values. Its PrefId is not set from
                        // any argument here, so it can only be filled in later through
                        // UpdateRegistrationTable.
                        PrefAppDBEntity prefApp = new PrefAppDBEntity(userID, null, productID, productVersion, DateTimeOffset.MinValue, -101, projectID, null);
                        m_regTable.Add(prefApp);
                    }
                    catch(Exception e)
                    {
                        LoggerManager.GetLogger().Error("Insert into Mock Registration Table threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Update prefApp, productId and productVersion
            m_mockDBManager.Setup(call => call.UpdateRegistrationTable(It.IsAny<PrefAppDBEntity>()))
                .Returns((PrefAppDBEntity currentEntity) =>
                {
                    // The row is found by the entity's four key values. Only the fields given in
                    // the entity are copied onto the stored row, so a partial entity updates only
                    // those fields.
                    try
                    {
                        string invalidChars = "%!@#$%^&*()?/><,;'|}]{[~`+=";
                        char[] invalidCharsarray = invalidChars.ToCharArray();

                        // The stored row is modified in place, so lists returned earlier by the
                        // getters show the change.
                        PrefAppDBEntity prefAppUpdate = m_regTable.FirstOrDefault(val => val.UserId == currentEntity.UserId && val.ProductId == currentEntity.ProductId && val.ProductVersion == currentEntity.ProductVersion && val.ProjectId == currentEntity.ProjectId);
                        // If no registration has the entity's key, nothing changes and the result
                        // is false.
                        if (prefAppUpdate == null)
                            return false;

                        // Null or empty values leave the stored PrefId as it is, so an update
                        // cannot clear it.
                        if (!String.IsNullOrEmpty(currentEntity.PrefId))
                            prefAppUpdate.PrefId = currentEntity.PrefId;
                        if (currentEntity.LastSynchronized.HasValue)
                            prefAppUpdate.LastSynchronized = currentEntity.LastSynchronized;
                        // The folder check runs after PrefId and LastSynchronized have been
                        // copied. A missing folder returns false, but those two fields stay
                        // changed.
                        if (!String.IsNullOrEmpty(currentEntity.LocalFolderPath))
                        {
                            if (!Directory.Exists(currentEntity.LocalFolderPath))
                                return false;
                            prefAppUpdate.LocalFolderPath = currentEntity.LocalFolderPath;
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Update into Mock Registration Table threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Delete all registrations
            m_mockDBManager.Setup(call => call.DeleteAllRegistrations())
                .Returns(() =>
                {
                    // Files are removed only when their PrefId matches a registration being
                    // deleted. Files whose PrefId matches no registration stay in the file table.
                    foreach (PrefAppDBEntity prefApp in m_regTable)
                    {
                        m_fileTable.RemoveAll(val => val.PrefId == prefApp.PrefId);
                    }

                    m_regTable.Clear();
                    return true;
                });

            // Delete registration for userid, product id, productVersion and projectId combination
            m_mockDBManager.Setup(call => call.DeleteRegistration(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>(),It.IsAny<String>()))
                .Returns((string userID, string productID, string productVersion, string projectID) =>
                {
                    // If no row matches, prefApp is null and reading its PrefId throws. The catch
                    // logs this and returns false, and nothing is removed.
                    try
                    {
                        PrefAppDBEntity prefApp = m_regTable.FirstOrDefault(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion && val.ProjectId == projectID);
                        // All rows with the key are removed. Because the insert setup rejects
                        // duplicate keys, this removes at most one row.
                        m_regTable.RemoveAll(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion && val.ProjectId == projectID);
                        // Removes the files linked through the deleted row's PrefId. A row whose
                        // PrefId was never set matches no file, because the file insert rejects a
                        // null PrefId.
                        m_fileTable.RemoveAll(val => val.PrefId == prefApp.PrefId);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Delete Mock Registration threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Does Registration table exist
            m_mockDBManager.Setup(call => call.DoesRegistrationTableExist())
                .Returns(() => m_regTable!=null);

            // Get all prefapps
            m_mockDBManager.Setup(call => call.GetAllPrefApps())
                .Returns(() => 
                {
                    // Returns null rather than an empty list when there are no rows, so callers
                    // must check for null. A non-empty result is the live table itself.
                    return m_regTable.Count > 0 ? m_regTable : null;
                });

            // Get the matching row given the userId
            m_mockDBManager.Setup(call => call.GetPrefApps(It.IsAny<String>()))
                .Returns((String userID) => 
                {
                    List<PrefAppDBEntity> prefAppList;
                    prefAppList = m_regTable.FindAll(val => val.UserId == userID);
                    // Returns a new list of matching rows, or null when there is none. Project is
                    // not part of the match, so rows for several projects can come back.
                    return prefAppList.Count > 0 ? prefAppList : null;
                });

            // Get the matching row given the userId, productId and productVersion combination
            m_mockDBManager.Setup(call => call.GetPrefApps(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>()))
                .Returns((String userID, String productID, String productVersion) =>
                {
                    List<PrefAppDBEntity> prefAppList;
                    prefAppList = m_regTable.FindAll(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion);
                    // Matches user, product and version with any project, and returns null instead
                    // of an empty list.
                    return prefAppList.Count > 0 ? prefAppList : null;
                });

            // Get prefapp row based on userid, productid, productversion and projectId combination
            m_mockDBManager.Setup(call => call.GetPrefApp(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>()))
                .Returns((String userID, String productID, String productVersion, String projectID) =>
                {
                    List<PrefAppDBEntity> prefAppList = null;
                    prefAppList = m_regTable.FindAll(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion && val.ProjectId == projectID);
                    // Returns a row only when exactly one row matches. Zero matches give null.
                    // Duplicates would also give null, but the insert setup prevents them.
                    return prefAppList.Count == 1 ? prefAppList[0] : null;
                });

            // Set the registration status for userid, productid, productVersion and projectId combination.
            m_mockDBManager.Setup(call => call.SetStatus(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>(),It.IsAny<String>(),It.IsAny<int>()))
                .Returns((string userID, string productID, string productVersion,string projectID, int status) => 
                {
                    try
                    {
                        List<PrefAppDBEntity> prefAppList;
                        prefAppList = m_regTable.FindAll(val => val.UserId == userID && val.ProductId == productID && val.ProductVersion == productVersion && val.ProjectId == projectID);
                        // When nothing matches, indexing the empty list throws
                        // ArgumentOutOfRangeException, and the catch returns false. Otherwise only
                        // the first match gets the new status.
                        prefAppList[0].StatusInt = status;
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });

            // Insert into file table
            m_mockDBManager.Setup(call => call.InsertIntoFilesTable(It.IsAny<PrefFileDBEntity>()))
                .Returns((PrefFileDBEntity currentFile)=>
                {
                    try
                    {
                        // Null fields are rejected before the character check below so that
                        // IndexOfAny is never called on a null string. Empty strings pass this
                        // check.
                        if (currentFile.FileId == null || currentFile.PrefId==null || currentFile.ETag == null || currentFile.RelFilePath == null)
                            return false;

                        // FileId must be unique across all registrations, so reusing an id under
                        // another PrefId is also refused.
                        if (m_fileTable.FindAll(val => val.FileId == currentFile.FileId).Count > 0)
                            return false;

                        // The file must belong to a registration whose PrefId has already been set
                        // through UpdateRegistrationTable.
                        if(m_regTable.FindAll(val=>val.PrefId == currentFile.PrefId).Count<1)
                            return false;

                        List<Object> fileParams = new List<object>();
                        fileParams.Add(currentFile.PrefId);
                        fileParams.Add(currentFile.FileId);
                        fileParams.Add(currentFile.ETag);
                        fileParams.Add(currentFile.RelFilePath);
                        string invalidChars = "%!@#$%^&*()?/><,;'|}]{[~`+=";
                        char[] invalidCharsarray = invalidChars.ToCharArray();
                        // All four fields are checked, including RelFilePath. For example,
                        // "docs/a.txt" is rejected because '/' is in the set, while "a.txt"
                        // passes.
                        if (currentFile.PrefId.IndexOfAny(invalidCharsarray) != -1 || currentFile.FileId.IndexOfAny(invalidCharsarray) != -1 || currentFile.ETag.IndexOfAny(invalidCharsarray) != -1 || currentFile.RelFilePath.IndexOfAny(invalidCharsarray) != -1)
                            return false;
                        m_fileTable.Add(currentFile);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Insert into Mock Files Table threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Update into file table
            m_mockDBManager.Setup(call => call.UpdateFileTable(It.IsAny<PrefFileDBEntity>()))
                .Returns((PrefFileDBEntity updateFile) =>
                {
                    try
                    {
                        //ignore any invalid characters in update
                        PrefFileDBEntity prefFileUpdate = m_fileTable.FirstOrDefault(val => val.FileId == updateFile.FileId);
                        // An unknown FileId changes nothing but still returns true, so callers
                        // cannot tell from the result whether a row was updated.
                        if (prefFileUpdate != null)
                        {
                            //Update ETag and Remote Relative path which could change
                            if (!String.IsNullOrEmpty(updateFile.ETag))
                                prefFileUpdate.ETag = updateFile.ETag;
                            // Empty or null values keep the stored value, so neither field can be
                            // cleared. PrefId is never changed here.
                            if (!String.IsNullOrEmpty(updateFile.RelFilePath))
                                prefFileUpdate.RelFilePath = updateFile.RelFilePath;
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Update into Mock Files Table threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Delete all files
            m_mockDBManager.Setup(call => call.DeleteAllFiles())
                .Returns(() => 
                {
                    try
                    {
                        // Only files are cleared. Registrations and jobs stay.
                        m_fileTable.Clear();
                    }
                    catch(Exception e)
                    {
                        LoggerManager.GetLogger().Error("Delete Mock Files threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Delete a file
            m_mockDBManager.Setup(call => call.DeleteFile(It.IsAny<String>()))
                .Returns((string fileId) =>
                {
                    try
                    {
                        // Returns true even when no file has the given id.
                        m_fileTable.RemoveAll(val => val.FileId == fileId);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Delete a Mock File threw an Exception : {0}", e.Message);
                        return false;
                    }
                    return true;
                });

            // Does file table exist
            m_mockDBManager.Setup(call => call.DoesFileTableExist())
                .Returns(() => m_fileTable != null);

            // Get all files
            m_mockDBManager.Setup(call => call.GetAllPrefFiles())
                .Returns(() => 
                {
                    // Returns the live file table, or null when it is empty.
                    return m_fileTable.Count > 0 ? m_fileTable : null;
                });


            // Get Files on the basis of prefId
            m_mockDBManager.Setup(call => call.GetPrefFiles(It.IsAny<String>()))
                .Returns((String prefID) =>
                {
                    List<PrefFileDBEntity> prefFileList;
                    prefFileList = m_fileTable.FindAll(val => val.PrefId == prefID);
                    // Returns the files of one registration, or null when it has none.
                    return prefFileList.Count > 0 ? prefFileList : null;
                });

            // Get matching row on the basis of file Id
            m_mockDBManager.Setup(call => call.GetPrefFile(It.IsAny<String>()))
                .Returns((String fileID) =>
                {
                    List<PrefFileDBEntity> prefFileList;
                    prefFileList = m_fileTable.FindAll(val => val.FileId == fileID);
                    // Returns a file only when exactly one row has this id. FileId uniqueness on
                    // insert makes zero matches the only null case in practice.
                    return prefFileList.Count == 1 ? prefFileList[0] : null;
                });

            // Insert into Job Queue Table
            m_mockDBManager.Setup(call => call.EnqueueJob(It.IsAny<PrefJobDBEntity>()))
                .Returns((PrefJobDBEntity job) =>
                {
                    try
                    {
                        // With no matching registration, First throws InvalidOperationException,
                        // and the catch logs it and returns false. The job's UserGuid is compared
                        // with the registration's UserId.
                        if (m_regTable.First(val => val.UserId == job.UserGuid && val.ProductId == job.ProductId && val.ProductVersion == job.ProductVersion && val.ProjectId == job.ProjectId) == null)
                            return false;
                        // Jobs are appended, so earlier jobs are found first by Peek and
                        // DequeueJob. Identical jobs may be queued more than once.
                        m_jobQueueTable.Add(job);
                        return true;
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("Insert into Mock Job Table threw an Exception : {0}", e.Message);
                        return false;
                    }
                });

            // Get Job on the basis of userGuid, productId and productVersion
            m_mockDBManager.Setup(call => call.Peek(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>()))
                .Returns((String userGuid, String productId, String productVersion) =>
                {
                    PrefJobDBEntity job = null;
                    try
                    {
                        // Returns the earliest matching job without removing it. The project is
                        // ignored, so jobs for different projects of the same product and version
                        // share one queue. When nothing matches, First throws, and the catch
                        // leaves job null.
                        job = m_jobQueueTable.First(val => val.UserGuid == userGuid && val.ProductId == productId && val.ProductVersion == productVersion);
                    }
                    catch (InvalidOperationException)
                    {
                        // Do nothing
                    }
                    return job;
                });

            // Dequeue a Job on the basis of userGuid, productId and productVersion
            m_mockDBManager.Setup(call => call.DequeueJob(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>()))
                .Returns((String userGuid, String productId, String productVersion) =>
                {
                    try
                    {
                        // FirstOrDefault gives null when nothing matches. Remove(null) then
                        // removes nothing and does not throw, so the result is null.
                        PrefJobDBEntity job = m_jobQueueTable.FirstOrDefault(val => val.UserGuid == userGuid && val.ProductId == productId && val.ProductVersion == productVersion);
                        m_jobQueueTable.Remove(job);
                        return job;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                });

            // Is job queue empty for the userId, productId and productVersion
            m_mockDBManager.Setup(call => call.IsEmpty(It.IsAny<String>(), It.IsAny<String>(), It.IsAny<String>()))
                .Returns((String userGuid, String productId, String productVersion) =>
                {
                    // Uses the same three-key match as Peek and DequeueJob, so true here means
                    // both of them would return null for the same arguments.
                    return !m_jobQueueTable.Any(val => val.UserGuid == userGuid && val.ProductId == productId && val.ProductVersion == productVersion);
                });
        }

        #endregion
    }
}
