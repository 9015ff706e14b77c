using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Bentley.Connect.Client.Service;
using BlobTransfer;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Utils = Bentley.Connect.Client.PrefSyncAPI.Utilities;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>Main class that the clients of the API should use.</summary>
    public partial class SyncAPI
    {
        private IDBManager m_dbManager;
        private IAuthentication m_authentication;
        private IFSClient m_fsClient;
        private IPluginFactory m_factory;
        private string m_userID; // cached userId.
        private int m_waitTime = 0; // in milliseconds, to workaround 'file still in use' issue
        private static Dictionary<string, Semaphore> s_progressSemaphores = new Dictionary<string, Semaphore>(); // store cross-thread sempahores

        /// <summary>
        /// The root temporary folder and File name that will be in the user's profile.The temporary extracted files will be here.
        /// </summary>
        public static readonly string ROOTTEMPFOLDER = "ConnectSyncTemp";
        /// <summary>
        /// Project ID used for preferences that belong to the user rather than to a project.
        /// </summary>
        public static readonly string PROJECTID_USER = "User";
        /// <summary>
        /// Toggle for debug messages to be sent to console
        /// </summary>
        public static readonly bool DEBUG_MODE_ON = true;
        /// <summary>
        /// File name for temporary zip file
        /// </summary>
        public static readonly string TEMPFILE = "temp.zip";
        /// <summary>
        /// Return value if certain values such as Folder Path do not exist
        /// </summary>
        public static readonly string ERR_NOT_AVAILABLE = "NotAvailable";

        /// <summary>
        /// Instantiates the Sync API class with DBManager and pointers to account and the Account information.
        /// </summary>
        public SyncAPI(IDBManager dbManager, IAuthentication authentication, IFSClient fsClient, IPluginFactory factory)
        {
            // init vars
            m_dbManager = dbManager;
            m_authentication = authentication;
            m_fsClient = fsClient; // presigned URL doesn't require credential at this point (only when FS Client retrieved upon download and upload)
            m_fsClient.TransferChangedEvent += TransferChangedEventCallback;
            // The user id is cached when the object is built. Methods that check for null refill
            // it, but they never notice a user switch. Only GetCurrentUserID does that.
            m_userID = m_authentication.GetUserID(); // save a copy of current user ID
            m_factory = factory == null ? new GenericPluginFactory() : factory;
        } // end new

        public SyncAPI()
        {
            // init vars
            m_dbManager = new DBManager(); // DBManager needs userId for each operation, so the caller can switch userId from time to time.
            m_authentication = new AuthenticationManager();
            m_userID = m_authentication.GetUserID();
            m_fsClient = new FSClient(m_authentication, m_userID); // see above comment
            m_fsClient.TransferChangedEvent += TransferChangedEventCallback;
            m_factory = new GenericPluginFactory();
        } // end new

        // get or creates a semaphore in our static dictionary for a specified product
        private bool WaitProgressSemaphore(string productId, string productVersion, string projectId, int timeout)
        {
            String semaphoreName = String.Format("{0}_{1}_{2}", productId, productVersion, projectId);
            // Semaphores are created on first use and are shared by every SyncAPI instance in the
            // process. The key is "productId_productVersion_projectId", for example "P_10.3_User".
            // A new waiter semaphore starts with one free slot, so the first wait succeeds at
            // once.
            Semaphore semaphore;
            lock (s_progressSemaphores) { if (!s_progressSemaphores.TryGetValue(semaphoreName, out semaphore)) s_progressSemaphores[semaphoreName] = semaphore = new Semaphore(1, 1); }
            return semaphore.WaitOne(timeout);
        }

        // release or creates a semaphore in our static dictionary for a specified product
        private void ReleaseProgressSemaphore(string productId, string productVersion, string projectId)
        {
            String semaphoreName = String.Format("{0}_{1}_{2}", productId, productVersion, projectId);
            // If a release arrives before any waiter has created the semaphore, it is created with
            // zero free slots and then released to one. A later waiter therefore sees exactly one
            // pending signal.
            Semaphore semaphore;
            lock (s_progressSemaphores) { if (!s_progressSemaphores.TryGetValue(semaphoreName, out semaphore)) s_progressSemaphores[semaphoreName] = semaphore = new Semaphore(0, 1); }
            // The count is capped at 1, so repeated status updates collapse into a single pending
            // signal instead of piling up.
            try { semaphore.Release(1); } catch (SemaphoreFullException) { } // If semaphore has been released already, its fine.
        }

        /// <summary>
        /// Sets the amount of time the SyncAPI module will wait before unzipping or copying a folder.
        /// </summary>
        /// <param name="waitTime">Time in milliseconds. Set to zero to disable.</param>
        public void SetWaitTime(int waitTime)
        {
            m_waitTime = waitTime;
        }

        /// <summary>
        /// Returns the current user for the associated Access Token
        /// </summary>
        /// <returns>The user ID.</returns>
        public string GetCurrentUserID()
        {
            // get latest user ID
            String latestUserID = m_authentication.GetUserID();

            // A logged-out user gives null even though the user id was read above, and the cache
            // is left untouched.
            if (!m_authentication.LogonCredentialsAvailable())
                // user has logged out 
                return null;

            // detect user change and update
            if (m_userID != m_authentication.GetUserID()) m_userID = m_authentication.GetUserID();

            // The file client's credential is refreshed on every call, so uploads and downloads
            // after a user switch go out as the new user.
            m_fsClient.UpdateCredential(m_userID);

            return m_userID;
        } // end GetCurrentUserID

        /// <summary>
        /// Compares the results of a Sync Diff to see if it synced successfully.
        /// </summary>
        /// <param name="taskDiffList">The results of the Files that are List to Sync and their result </param>
        /// <returns>True or False</returns>
        public bool IsStatusSuccess(List<Task<SyncFileInfo>> taskDiffList)
        {
            foreach (Task<SyncFileInfo> info in taskDiffList)
            {
                // Task.Result blocks until each task finishes and rethrows a task's failure
                // wrapped in an AggregateException.
                if (!info.Result.SyncStatus) return false;
            }
            return true;
        } // end IsStatusSuccess

        internal List<JobQueueMessage> GetRedownloadJobs()
        {
            List<JobQueueMessage> jobs = new List<JobQueueMessage>();
            // get all products in the DB and the status for them

            List<PrefAppDBEntity> lstPrefApps = m_dbManager.GetAllPrefApps();
            if (lstPrefApps == null)
                return jobs;

            foreach (PrefAppDBEntity prefEntity in lstPrefApps)
            {
                // do work queue syncs for ALL users because products registered under any of them are valid to be synched
                if (prefEntity.ProjectId.Equals(PROJECTID_USER))
                {
                    // for User prefs, do nothing. 
                    // We don't know what file names were downloaded, so no point trying to re-download.
                }
                else
                {
                    IRoamingProfilePlugin plugin = GetPlugin(prefEntity.ProductId, prefEntity.ProductVersion);
                    // Products with no plugin installed are skipped silently rather than failing
                    // the whole list.
                    if (plugin == null)
                        continue;

                    JobQueueMessage newJob = new JobQueueMessage(prefEntity.UserId, prefEntity.ProductId, prefEntity.ProductVersion, prefEntity.ProjectId, SyncJobAction.PULL, plugin);
                    jobs.Add(newJob);
                }
            }
            return jobs;
        }

        /// <summary>
        /// Enqueues a job to the queue DB.
        /// </summary>
        /// <param name="prefQueueMsg">The PrefQueue Message</param>
        /// <returns>Whether the operation was successful or not</returns>
        public bool JobEnqueue(JobQueueMessage prefQueueMsg)
        {
            // real users can only enqueue for themselves
            if (m_userID == null)
                m_userID = m_authentication.GetUserID();

            return m_dbManager.EnqueueJob(prefQueueMsg.GetPrefJobDBEntity());
        }

        /// <summary>
        /// Dequeues a job to the queue DB.
        /// </summary>
        /// <returns>A JobQueueMessage of the dequeued job.</returns>
        public JobQueueMessage JobDequeue()
        {
            if (m_userID == null)
                m_userID = m_authentication.GetUserID();

            // Jobs are dequeued only for the cached user, so jobs queued under other users stay in
            // the queue.
            PrefJobDBEntity prefJob = m_dbManager.DequeueJob(m_userID);

            // if no job was dequeue, return null;
            if (prefJob == null) return null;

            // build the JobQueueMessage from the data returned.
            return CreateJobQueueMessage(prefJob.UserGuid, prefJob.ProductId, prefJob.ProductVersion, prefJob.ProjectId, prefJob.Action, prefJob.FilePaths);
        }

        /// <summary>
        /// Peeks a job to the queue DB.
        /// </summary>
        /// <returns>A JobQueueMessage of the job at the front of the queue.</returns>
        public JobQueueMessage JobPeek()
        {
            if (m_userID == null)
                m_userID = m_authentication.GetUserID();

            PrefJobDBEntity prefJob = m_dbManager.Peek(m_userID);

            // if no job was dequeue, return null;
            if (prefJob == null) return null;

            // build the JobQueueMessage from the data returned.
            return CreateJobQueueMessage(prefJob.UserGuid, prefJob.ProductId, prefJob.ProductVersion, prefJob.ProjectId, prefJob.Action, prefJob.FilePaths);
        }

        /// <summary>
        /// Creates a JobQueueMessage given information. Useful for when we need a temporary entry and JobQueueMessage constuctor
        /// is marked internal.
        /// </summary>
        /// <returns>A JobQueueMessage of the given information.</returns>
        public JobQueueMessage CreateJobQueueMessage(string userGuid, string productId, string productVersion, string projectId, SyncJobAction action, List<string> filePaths = null)
        {
            // default to the user Project if not specified
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            // The prefApp lookup uses the cached user, not userGuid, so the product must be
            // registered for the current user.
            PrefAppDBEntity prefApp = GetPrefApp(productId, productVersion, projectId);
            // if there's no pref_app, return null;
            if (prefApp == null)
                return null;

            // find the right plugin based on ProductId and ProductVersion
            IRoamingProfilePlugin plugin = GetPlugin(prefApp.ProductId, prefApp.ProductVersion);

            // if no plugin found return null;
            if (plugin == null) return null;

            return new JobQueueMessage(userGuid, prefApp.ProductId, prefApp.ProductVersion, projectId, action, plugin, filePaths);
        }

        /// <summary>
        /// Deletes all files that are related to this preferenceId on the server.
        /// </summary>
        /// <param name="prefId">The preference ID</param>
        /// <returns>Returns success of operation</returns>
        public bool DeleteFilesFromServer(String prefId)
        {
            try
            {
                // get the user files of this preference
                List<PrefFileInfo> filesToDelete = m_fsClient.GetPrefFiles(PrefSyncType.User, prefId);

                // now loop through all the files and delete them
                foreach (PrefFileInfo info in filesToDelete)
                {
                    // Deletion stops at the first failure and returns false, so the server can be
                    // left with only part of the files removed.
                    if (!m_fsClient.DeletePrefFile(info.FileId)) return false;
                }

                // get the project files of this preference
                filesToDelete = m_fsClient.GetPrefFiles(PrefSyncType.Project, prefId);

                // now loop through all the files and delete them
                foreach (PrefFileInfo info in filesToDelete)
                {
                    if (!m_fsClient.DeletePrefFile(info.FileId)) return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // end DeleteFilesFromServer

        // Returns whether the local modified time matches the server's
        public bool IsUpToDateWithServer(PrefSyncType ownerType, string productId, string productVersion, string ownerId = null)
        {
            PrefInfo serverPref = GetPrefFromServer(ownerType, productId, productVersion, ownerId);

            // check to see if Pref information on server exists.
            if (serverPref == null || string.IsNullOrEmpty(serverPref.PrefId))
                throw new Exception("serverPref == null || string.IsNullOrEmpty (serverPref.PrefId)"); // caller should know what to do if failure

            PrefAppDBEntity localPref = GetPrefApp(productId, productVersion, ownerId);

            // Without a local LastSynchronized value nothing can be compared, so the result is
            // always false.
            if (localPref == null || !localPref.LastSynchronized.HasValue)
                return false; // app wasn't ever sync'ed. Can't really check for timestamps OR upload to server because don't know what files to upload!

            DateTimeOffset localTime = localPref.LastSynchronized.Value;
            DateTimeOffset serverTime;
            // A server timestamp without an offset is taken as UTC. A timestamp that cannot be
            // parsed counts as not up to date rather than throwing.
            if (!DateTimeOffset.TryParse(serverPref.LastModified, null, System.Globalization.DateTimeStyles.AssumeUniversal, out serverTime))
                return false; // server time didn't come back correctly, shouldn't be possible

            // Comparison is at millisecond precision. Times that differ only in sub-millisecond
            // ticks count as equal, which matches what the "o" format sends through
            // UpdateServerTime.
            return CompareTimeStampIgnoringTicks(serverTime, localTime) == 0;
        }

        /// <summary>
        /// Post all files to the server. Removes files that are updated and removes files that aren't up to date on the local machine.
        /// </summary>
        /// <param name="ownerType"></param>
        /// <param name="productId"></param>
        /// <param name="productVersion"></param>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        public PrefInfo ForcePostPrefToServer(PrefSyncType ownerType, string productId, string productVersion, string ownerId = null)
        {
            PrefInfo serverPref = GetPrefFromServer(ownerType, productId, productVersion, ownerId);

            // Any existing server pref is removed together with its project files before a new one
            // is posted, so the server copy is fully replaced by the local one.
            if (serverPref != null)
            {
                // find if there exists any items under project associated with the pref
                List<PrefFileInfo> filesOnServer = m_fsClient.GetPrefFiles(PrefSyncType.Project, serverPref.PrefId);

                // delete them
                foreach (PrefFileInfo fileInfo in filesOnServer)
                    m_fsClient.DeletePrefFile(fileInfo.FileId);

                // lastly delete the pref itself
                m_fsClient.DeletePref(PrefSyncType.Project, serverPref.PrefId);
            }

            // finally we upload our local pref, will create a new one if not
            serverPref = m_fsClient.PostPref(ownerType, productId, productVersion, ownerId);

            if (serverPref == null)
                return null;

            return serverPref;
        }

        // Compares time up to milliseconds, ignoring the remaining ticks and the offset.
        public static int CompareTimeStampIgnoringTicks(DateTimeOffset date1, DateTimeOffset date2)
        {
            // create non-tick version of the datetimeoffsets
            DateTimeOffset noTickDate1 = new DateTimeOffset(date1.Year, date1.Month, date1.Day, date1.Hour, date1.Minute, date1.Second, date1.Millisecond, TimeSpan.Zero);
            DateTimeOffset noTickDate2 = new DateTimeOffset(date2.Year, date2.Month, date2.Day, date2.Hour, date2.Minute, date2.Second, date2.Millisecond, TimeSpan.Zero);

            return noTickDate1.CompareTo(noTickDate2);
         }
        
        /// <summary>
        /// Get Pref Information if available from the server.
        /// </summary>
        /// <param name="productId">Product Id</param>
        /// <param name="productVersion">Product Version</param>
        /// <returns>The first PrefInfo found from the server, if there isn't one we make one when we create the app</returns>
        public PrefInfo GetPrefFromServer(PrefSyncType ownerType, string productId, string productVersion, string ownerId = null, bool createIfNotExist = false)
        {
            // get all prefs 
            List<PrefInfo> prefs = m_fsClient.GetPrefs(ownerType, ownerId);

            // The server versions are trimmed to the same number of version parts as the requested productVersion,
            // so that e.g. 10.3 and 10.3.0 are grouped as the same product.
            int versionLength = productVersion.Count(f => f == '.');
            // A requested version with no dot, such as "10", matches nothing and returns null,
            // even when createIfNotExist is true.
            if (prefs != null && versionLength > 0)
            {
                foreach (PrefInfo serverPref in prefs)
                {
                    NORLANIAVersion productVersionFromServer = new NORLANIAVersion(serverPref.ProductVersion);
                    // The server entries are changed in place, so the returned PrefInfo carries
                    // the shortened version string, not the server's full one.
                    serverPref.ProductVersion = productVersionFromServer.GetVersionString(0, versionLength + 1);
                }
                prefs = prefs.FindAll(p => p.ProductId.Equals(productId) && p.ProductVersion.Equals(productVersion)).ToList();
                // A pref is returned only when exactly one matches. Two or more matches fall
                // through to creation when createIfNotExist is set, and otherwise return null.
                if (prefs != null && prefs.Count == 1) return prefs[0];
                else if (createIfNotExist) return m_fsClient.PostPref(ownerType, productId, productVersion, ownerId);
            }
            return null;
        }

        public bool UpdateServerTime(PrefSyncType ownerType, DateTimeOffset dateTimeOffset, string prefId)
        {
            return m_fsClient.UpdatePref(ownerType, prefId, dateTimeOffset.ToString("o"));
        } // end UpdateServerTime

        /// <summary>
        /// Retrieves the active preference folder for the current User and product
        /// </summary>
        /// <returns>Folder Path where the local preferences are saved.</returns>
        public string GetPrefFolder(string productId, string productVersion, string projectId)
        {
            try
            {
                if (string.IsNullOrEmpty(projectId))
                    projectId = PROJECTID_USER;

                PrefAppDBEntity dbModel = GetPrefApp(productId, productVersion, projectId);
                // An unregistered product makes dbModel null, and the exception that follows is
                // returned as null.
                return dbModel.LocalFolderPath;
            }
            catch (Exception)
            {
                return null;
            }
        } // end GetPrefFolder

        /// <summary>
        /// Takes the source file and uploads it to the Azure Blob in the prefix location of PreferenceID/FileRelativePath/FileName
        /// </summary>
        /// <param name="srcFile">The local file path</param>
        /// <param name="filePath">The List of files and the RelFilePath on Azure where the files should go</param>
        /// <param name="logicalFileName">The which logical filenames are associated with the file uploaded</param>
        /// <param name="prefId">The PrefID</param>
        /// <returns>etag</returns>
        public Tuple<DateTimeOffset?, string, string> UploadBlob(string srcFile, string filePath, string logicalFileName, string prefId, string productId, string productVersion, string projectId)
        {
            if (srcFile == null || string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(productVersion) || !File.Exists(srcFile))
                return null;

            PrefFileInfo relevantFileInfo = null;

            // filePath and logicalFileName are joined with no separator, so filePath is expected
            // to end in "/". The root path "/" alone maps to just the file name.
            string topLevelFileName = filePath + logicalFileName;

            // if filePath is "/" just put the logicalFile Name.
            if (filePath.Equals("/"))
                topLevelFileName = logicalFileName;

            // check existing files under same matching filePath and LFN, check if it exists, should only be 1 possibility or none, whats in the exiting list may be stale
            List<PrefFileInfo> existFiles = m_fsClient.GetPrefFiles(PrefSyncType.Project, prefId); // pre-test for matching file name, length, X-MS-Meta-LocalModifiedTime
            foreach (PrefFileInfo f in existFiles)
            {
                // If the name is same, then the file is already on the server and we want to update it. Delete any other names if needed for some reason.
                if (f.LogicalFileName.Equals(topLevelFileName))
                    relevantFileInfo = f;
                else
                    m_fsClient.DeletePrefFile(f.FileId);
            }
            
            //Create the file if it didn't exist.
            if (relevantFileInfo == null)
                relevantFileInfo = m_fsClient.PostPrefFile(prefId);
            else
                relevantFileInfo = m_fsClient.GetPrefFile(relevantFileInfo.FileId); // get the latest download URL

            // upload to Azure blob
            SetStatus(productId, productVersion, projectId, 0); // starting upload
            // The blob is uploaded before the metadata is set, so a failed metadata update leaves
            // the blob on the server with no name.
            Tuple<DateTimeOffset?, string> result = m_fsClient.UploadBlob(relevantFileInfo.AccessUrl, srcFile, productId, productVersion, projectId);

            // upon new file upload we need to update with appropriate data
            if (string.IsNullOrEmpty(relevantFileInfo.LogicalFileName))
            {
                try
                {
                    // update this file's filepath or logicalfilename
                    if (!m_fsClient.UpdatePrefFile(relevantFileInfo.FileId, filePath, logicalFileName))
                        return null;
                }
                catch (ConflictException)
                {
                    // This is possible, we already saw this file on our existFiles before. Simply delete the stale data on the local machine
                    // and on the server after updating. May not be needed.
                    List<PrefFileInfo> staleFiles = m_fsClient.GetPrefFiles(PrefSyncType.Project, prefId);
                    IEnumerable<PrefFileInfo> deleteInfos = staleFiles.Where((f) => logicalFileName.Equals(f.LogicalFileName) && filePath.Equals(f.FilePath));
                    foreach (PrefFileInfo info in deleteInfos)
                    {
                        m_fsClient.DeletePrefFile(info.FileId);
                        m_dbManager.DeleteFile(info.FileId);
                    }

                    // try again, afterwards we have to delete the remaining file
                    if (!m_fsClient.UpdatePrefFile(relevantFileInfo.FileId, filePath, logicalFileName))
                        return null;
                }
            }

            // The result holds the transfer's timestamp and tag plus the server file id, which the
            // caller needs for the file table.
            return (result == null) ? null : Tuple.Create(result.Item1, result.Item2, (relevantFileInfo != null)? relevantFileInfo.FileId : null);     
        }

        /// <summary>
        /// Downloads the blob from Azure Blob at the location to the local machine if the MD5 or directory Etag has changed on Azure blob
        /// </summary>
        /// <param name="srcFileId">The Azure blob download URL</param>
        /// <param name="dstFile">The PW Local full path with file name</param>
        public bool DownloadBlob(string srcFileId, string dstFile, string prefId, string productId, string productVersion, string projectId)
        {
            if (string.IsNullOrEmpty(prefId) || string.IsNullOrEmpty(srcFileId) || string.IsNullOrEmpty(dstFile) || string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(productVersion))
                return false;

            // the dstFile is constructed as the local file system folder + ProjectID + File Path + File Name
            // FSClient download only cares about the file system folder , File path + File name --> meaning "that is going to be the domain of SyncAPI Module
            // We need to substring out the subpath (which is File Path + File Name) to pass in to FS/Azure to download corrrectly.
            string extractedRelFilePath = dstFile.Substring(dstFile.IndexOf(projectId));
            // The leading project segment is then dropped, which leaves the path stored in the
            // file table, for example "cfg\a.xml". dstFile must contain projectId followed by a
            // backslash, or Substring throws.
            extractedRelFilePath = extractedRelFilePath.Substring(extractedRelFilePath.IndexOf(Path.DirectorySeparatorChar)).TrimStart(Path.DirectorySeparatorChar); // The remaining path with file name.

            // The stored ETag is handed to the download so the client can compare it with the
            // server copy. A null value means the file has never been downloaded.
            string existingTag = GetStoredEtag(srcFileId);

            // download from the file service
            PrefFileInfo prefFileInfo = m_fsClient.GetPrefFile(srcFileId); // also get the file enrty for access URL, updated access URL
            // The access URL is fetched fresh for every download, because an earlier URL may have
            // expired.
            if (string.IsNullOrEmpty(prefFileInfo.AccessUrl))
                return false;

            SetStatus(productId, productVersion, projectId, 0); // starting download
            String etag = m_fsClient.DownloadBlob(prefFileInfo.AccessUrl, dstFile, productId, productVersion, projectId, existingTag);

            // We cannot continue without a stored ETag.
            if (string.IsNullOrEmpty(etag))
                throw new Exception("string.IsNullOrEmpty(etag)");

            // If it the etag if the same, no need to make db entries.
            if (etag.Equals(existingTag))
                throw new Exception("same etag");

            // The file row is written only after the download has succeeded, so the stored ETag
            // always matches a file actually on disk.
            return CreateOrUpdateFileTableEntries(new PrefFileDBEntity(prefId, srcFileId, etag, extractedRelFilePath), productId, productVersion, projectId);
        } // end DownloadBlob

        /// <summary>
        /// Deletes matching server files by the pair of path+lfn pair.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="logicalFileName"></param>
        /// <param name="prefId"></param>
        /// <returns></returns>
        public bool DeleteServerFileByPathAndLFN(String filePath, String logicalFileName, string prefId)
        {
            try
            {
                // find the user files matching the filePath and LFN and delete them
                List<PrefFileInfo> existFiles = m_fsClient.GetPrefFiles(PrefSyncType.User, prefId).FindAll(f => f.FilePath.Equals(filePath) && f.LogicalFileName.Equals(logicalFileName)).ToList();
                foreach (PrefFileInfo f in existFiles) // it's possible that file doesn't exist
                    if (!m_fsClient.DeletePrefFile(f.FileId)) return false;

                existFiles = m_fsClient.GetPrefFiles(PrefSyncType.Project, prefId).FindAll(f => f.FilePath.Equals(filePath) && f.LogicalFileName.Equals(logicalFileName)).ToList(); // possible there isn't any!
                foreach (PrefFileInfo f in existFiles) // it's possible that file doesn't exist
                    if (!m_fsClient.DeletePrefFile(f.FileId)) return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // end deleteFileByPathAndLFN

        private void TransferChangedEventCallback(Object sender, ProgressChangedEventArgs e)
        {
            // BytesRead is gain since beginning of upload/download.
            PrefAppDBEntity dbApp = GetPrefApp(e.ProductId, e.ProductVersion, e.ProjectId);
            int progressInPercent = dbApp.StatusInt;
            // Progress is BytesRead * 100 / TotalBytes in integer math, so 512 of 2048 bytes gives
            // 25. The status read on the line above is overwritten here, so that read only matters
            // for the lookup it performs.
            progressInPercent = (int)((e.BytesRead * 100) / e.TotalBytes);
            // The value is capped at 99 so a finished transfer never reports 100. 100 is read as
            // UPTODATE by the status interpretation, and only an explicit SetStatusUpToDate should
            // produce it.
            if (progressInPercent >= 100) progressInPercent = 99; // 100 is a special status meaning "up to date" and we shouldn't set that yet
            SetStatus(e.ProductId, e.ProductVersion, e.ProjectId, progressInPercent);
        } // end TransferChangedEventCallback

        /// <summary>
        /// Call to clear the contents of a folder, not a file system deletion
        /// </summary>
        /// <param name="folderPath">Folder path that needs to be cleared</param>
        public void ClearFolder(string folderPath)
        {
            Utilities.ClearFolder(folderPath);
        }

        /// <summary>
        /// Get the temporary folder by combining ROOTTEMPFOLDER and registered productId and Version
        /// </summary>
        /// <returns>The folder path</returns>
        public static string GetTempFolderPath(string productId, string productVersion)
        {
            // The folder is per machine user, under
            // LocalApplicationData\Bentley\ConnectSyncTemp\productId_productVersion.
            string localDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley");
            return Path.Combine(localDataPath, ROOTTEMPFOLDER, string.Format("{0}_{1}", productId, productVersion));
        }

        /// <summary>
        /// Call to zip all the files within the folder and output a zipped file with all files.
        /// </summary>
        /// <param name="srcDir">Folder Path to zip or "" if zipping a single file</param>
        /// <param name="destFile">File Path of where the zip is located</param>
        /// <returns>The success of the operation</returns>
        public bool ZipFiles(string srcDir, string destFile)
        {
            return Utilities.DotNetZipFiles(srcDir, destFile);
        }

        /// <summary>
        /// Call to unzip a file to a destination directory
        /// </summary>
        /// <param name="srcFile">File Path of the zip file</param>
        /// <param name="destDir">The destination directory to unzip the zip file to</param>
        /// <returns>The success of the operation</returns>
        public bool UnzipFiles(string srcFile, string destDir)
        {
            try{
                // The optional delay runs before unzipping, so files just written by the transfer
                // can be released first. Zero or a negative value skips it.
                if (m_waitTime > 0) Thread.Sleep(m_waitTime);
                bool ret = Utilities.DotNetUnzipFiles(srcFile, destDir);

                if (!ret)
                    return false;
                return true;
             }
             catch (Exception)
             {
                 return false;
             }
        }

        /// <summary>
        /// Call to copy all the files of a folder to a new destination folder
        /// </summary>
        /// <param name="srcFolder">The source folder</param>
        /// <param name="destFolder">The destination folder</param>
        /// <returns>The success of the operation</returns>
        public bool CopyFolder(string srcFolder, string destFolder)
        {
            // The same optional delay is applied before the copy.
            if (m_waitTime > 0) Thread.Sleep(m_waitTime);

            return Utilities.CopyFolder(srcFolder, destFolder);
        }


        /// <summary>
        /// Call to get prefApp from the database.
        /// </summary>
        /// <returns>Returns a PrefAPP if the user has one already from the DB.</returns>
        public PrefAppDBEntity GetPrefApp(String productID, String productVersion, String projectID)
        {
            // Respect user switch
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            if (String.IsNullOrEmpty(projectID)) projectID = PROJECTID_USER;

            PrefAppDBEntity ret = m_dbManager.GetPrefApp(m_userID, productID, productVersion, projectID);
            return ret;
        }

        /// <summary>
        /// Creates the preference if it doesn't exist in the database
        /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the result of if it already exists, or it creates it</returns>
        public bool CreatePrefApp(String productId, String productVersion, String projectId)
        {
            // Respect user switch
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            // check if it exists first
            var prefApp = GetPrefApp(productId, productVersion, projectId);

            // if it doesn't exist make it
            if (prefApp == null)
            {
                if (m_dbManager.InsertIntoRegistrationTable(m_userID, productId, productVersion, projectId))
                    return true;
                else
                    return false;
            }
                
            return true;
        } // end CreatePrefApp

        private bool UpdateProjectID(string userID, String productID, String productVersion, String projectID)
        {
            if (String.IsNullOrEmpty(projectID)) projectID = PROJECTID_USER;
            // This row uses m_userID and not the userID parameter.
            PrefAppDBEntity dbModel = new PrefAppDBEntity() { UserId = m_userID, ProductId = productID, ProductVersion = productVersion, ProjectId = projectID };

            if (!m_dbManager.UpdateRegistrationTable(dbModel))
                return false;

            // Confirm the update work by getting the updated regtable.
            dbModel = m_dbManager.GetPrefApp(m_userID, productID, productVersion, projectID);
            return (dbModel == null) ? false : true;
        } // end UpdateProjectID

        /// <summary>
        /// Gets the status of the preference folder if available
        /// /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the current preference folder status from ProductStatus enum</returns>
        public ProductStatus GetStatus(String productID, String productVersion, String projectID)
        {
            try
            {
                if (String.IsNullOrEmpty(projectID)) projectID = PROJECTID_USER;
                PrefAppDBEntity dbModel = GetPrefApp(productID, productVersion, projectID);
                // A registration with no local folder is reported as NONEAVAILABLE, whatever its
                // stored status.
                if (string.IsNullOrEmpty(dbModel.LocalFolderPath)) return ProductStatus.NONEAVAILABLE;
                return Utilities.InterpretStatusInfo(dbModel.StatusInt);
            }
            catch (Exception)
            {
                return ProductStatus.SYNCERROR;
            }
        } // end Status

        // if user is using this instead of GetStatus, we must block until these conditions are true
        // Status is UPTODATE, OUTOFSYNC, REFRESHNEEDED (not SYNCERROR or DISABLED, which can mean the user is enabling the plugin)
        // progress is progress reported must be strictly greater than "progress to compare", or we timeout and return "current progress"
        internal int GetProgress(String productID, String productVersion, String projectId, int progressToCompare, int timeout)
        {
            // sanitize "progress to compare" values
            progressToCompare = NormalizeProgress(progressToCompare);
            // A missing registration makes dbModel null, and the exception that follows is turned
            // into the -1 result below.
            try
            {
                if (string.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

                PrefAppDBEntity dbModel = GetPrefApp(productID, productVersion, projectId);

                ProductStatus currentStatus = Utilities.InterpretStatusInfo(dbModel.StatusInt);
                // Status integers can lie outside 0..100 (a status level may be -1), so the value
                // is clamped before being compared with the target.
                int currentProgress = NormalizeProgress(dbModel.StatusInt);
                switch (currentStatus)
                {
                    // status modes that we can return automatically
                    case ProductStatus.UPTODATE:
                    // REFRESHNEEDED counts as complete because the transfer has finished and the
                    // caller only has to reload the files.
                    case ProductStatus.REFRESHNEEDED:
                        System.Diagnostics.Debug.WriteLine("[SyncAPI] getProgress() for {0}, {1}: returning 100 for status {2}", productID, productVersion, currentStatus);
                        return 100;
                    // status modes that we have to wait for some change
                    case ProductStatus.OUTOFSYNC:
                    case ProductStatus.INPROGRESS:
                        // keep using Semaphore until status changes
                        // if we waited too long, then return the progress we got.
                        while (currentProgress < progressToCompare)
                        {
                            // semaphore enhancement for cross-thread safety
                            if (!WaitProgressSemaphore(productID, productVersion, projectId, timeout))
                            {
                                dbModel = GetPrefApp(productID, productVersion, projectId);
                                currentProgress = NormalizeProgress(dbModel.StatusInt);
                                System.Diagnostics.Debug.WriteLine("[SyncAPI] getProgress() for {0}, {1}: return with timeout progress value", productID, productVersion);
                                return currentProgress; // return whatever progress we had after timeout
                            }
                            dbModel = GetPrefApp(productID, productVersion, projectId);
                            currentProgress = NormalizeProgress(dbModel.StatusInt);
                        }
                        System.Diagnostics.Debug.WriteLine("[SyncAPI] getProgress() for {0}, {1}: return gained progress value", productID, productVersion);
                        return currentProgress;
                    // same as error case
                    default:
                        System.Diagnostics.Debug.WriteLine("[SyncAPI] getProgress() for {0}, {1}: invalid/error state", productID, productVersion);
                        return -1;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("[SyncAPI] getProgress() caught exception {0}", e);
                return -1;
            }
        } // end GetProgress

        // check for bad progress number
        private int NormalizeProgress(int progress)
        {
            // The value is clamped into 0..100: -1 becomes 0 and 150 becomes 100.
            if (progress < 0) progress = 0; // 0% base
            if (progress > 100) progress = 100; // 100% base
            return progress;
        }


        /// <summary>
        /// Sets the status of a preference folder.
        /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the area for success of the operation</returns>
        public bool SetStatus(string productID, string productVersion, string projectId, ProductStatus status)
        {
            // normalize the project id incase its null
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            // convert the status to an int
            if (!SetStatus(productID, productVersion, projectId, Utilities.InterpretStatusInfo(status))) return false;            

            return true;
        } // end Status

        /// <summary>
        /// Sets a preference to up to date.
        /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the success of the operation</returns>
        public bool SetStatusUpToDate(string productID, string productVersion, string projectId)
        {
            // normalize the project id incase its null
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            if (!SetStatus(productID, productVersion, projectId, ProductStatus.UPTODATE)) return false;
                                    
            return true;       
        } // end SetStatusUpToDate

        /// <summary>
        /// Sets a preference to refresh needed.
        /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the success of the operation</returns>
        // Note: public version of status are for PW APPs to modify
        public bool SetRefreshNeeded(string productID, string productVersion, string projectId)
        {        
            // normalize the project id incase its null
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            if (!SetStatus(productID, productVersion, projectId, ProductStatus.REFRESHNEEDED)) return false;

            OnSettingsUpdated(productID, productVersion, projectId);
            return true;
        } // end SetRefreshNeeded

        /// <summary>
        /// Sets a preference to sync error
        /// </summary>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>the success of the operation </returns>
        public bool SetSyncError(string productID, string productVersion, string projectId)
        {          
            // normalize the project id incase its null
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            if (!SetStatus(productID, productVersion, projectId, ProductStatus.SYNCERROR)) return false;

            return true;
        } // end SyncError

        // this version accepts an int level (-1..100)
        internal bool SetStatus(String productID, String productVersion, String projectID, int statusInt)
        {
            // Using the default user until the caller sets the authentication!
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            if (String.IsNullOrEmpty(projectID)) projectID = PROJECTID_USER;

            // The semaphore is released only after the database write succeeds, so a waiter never
            // wakes up to stale data.
            if (!m_dbManager.SetStatus(m_userID, productID, productVersion, projectID, statusInt))
                return false;

            // semaphore enhancement for cross-thread safety
            try { ReleaseProgressSemaphore(productID, productVersion, projectID); } catch (SemaphoreFullException) { } // If semaphore has been released already, its fine.

            return true;
        } // end prefSetStatus

        /// <summary>
        /// Checks if there's already a registration entry for this product/version and sets it to the associated prefId.
        /// The point is to make sure the prefIds match between other machines. If they don't the DB is reset.
        /// </summary>
        /// <param name="prefId">The preference id seen on the server.</param>
        /// <param name="productId"></param>
        /// <param name="productVersion"></param>
        /// <param name="projectId"></param>
        /// <returns>whether this operation was a success or not.</returns>
        internal bool CheckForUpdatedPrefId(String prefId, String productId, String productVersion, String projectId)
        {
            // The default registered UserID might no longer belong to the user.
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            // normalize input
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            PrefAppDBEntity dbModel = GetPrefApp(productId, productVersion, projectId);

            // to prevent Active Connection errors we are going to not handle inserts here and make the caller "startApp() -> refreshPref()" do it instead
            if (dbModel == null)
                return false;            

            // If there's no PrefID already associated with this ProductId and Product Version, Map the current PrefId with this
            // productId and product Version pair.
            else if (dbModel.PrefId == null)
            {
                return m_dbManager.UpdateRegistrationTable(new PrefAppDBEntity()
                {
                    UserId = m_authentication.GetUserID(),
                    PrefId = prefId,
                    ProductId = productId,
                    ProductVersion = productVersion,
                    LastSynchronized = null, // don't alter
                    ProjectId = projectId,
                    LocalFolderPath = null // don't alter
                });
            }

            // There's already a prefId for this userId+productId+version pair, but it's not the same Id. Reset the RegistrationTable AND the DB
            // Note that this is a brute force way to sync the server and client DBs.
            else if (!dbModel.PrefId.Equals(prefId))
            {
                // Remove All Files and their references for the prefID associated
                List<PrefFileDBEntity> lstPrefFiles = m_dbManager.GetPrefFiles(prefId);
                if (lstPrefFiles != null)                
                    foreach(PrefFileDBEntity fileEntity in lstPrefFiles)
                        m_dbManager.DeleteFile(fileEntity.FileId);

                // Updates the PrefId and doesn't alter the other values
                return m_dbManager.UpdateRegistrationTable(new PrefAppDBEntity()
                {
                    UserId = m_authentication.GetUserID(),
                    PrefId = prefId,
                    ProductId = productId,
                    ProductVersion = productVersion,
                    LastSynchronized = null, // don't alter
                    ProjectId = projectId,
                    LocalFolderPath = null // don't alter
                });
            }
            else return true;
        } // end CheckForUpdatedPrefId

        /// <summary>
        /// Checks to see if a FileTable Entry exists for the prefId and FileID. If it does not, create an entry in the file table for the FileID
        /// </summary>
        /// <param name="file">a local file entry so that the FileID's actual prefID and the FileTable's entry can be compared when creating</param>
        /// <param name="productId">the product Id</param>
        /// <param name="productVersion">the product version</param>
        /// <returns>Whether the operation (insert or create) was a success or not, or if the entry already exists</returns>
        public bool CreateOrUpdateFileTableEntries(PrefFileDBEntity file, string productId, string productVersion, string projectId)
        {
            // Check if we actually saw the right PrefId locally and if not then update the local BD.
            if (!CheckForUpdatedPrefId(file.PrefId, productId, productVersion, projectId))
                return false;            

            // Check if ETag or RelFilePath are NULL
            if (String.IsNullOrEmpty(file.ETag) || String.IsNullOrEmpty(file.RelFilePath))
                return false;

            // Check if FileID matches any entry, if not add.
            try
            {
                PrefFileDBEntity existEntry = m_dbManager.GetPrefFile(file.FileId);
                // The lookup is by FileId alone. A file that moves between prefs keeps its single
                // row.
                if (existEntry == null)
                    return m_dbManager.InsertIntoFilesTable(file);
                else if (!existEntry.ETag.Equals(file.ETag) || !existEntry.RelFilePath.Equals(file.RelFilePath))
                    return m_dbManager.UpdateFileTable(file);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // end CreateOrUpdateFileTableEntries

        /// <summary>
        /// Gets and returns the etag stored for the given file id.
        /// </summary>
        /// <param name="fileID">The id of the file on the server</param>
        /// <returns>Returns the stored etag, or null if there is no entry for the file.</returns>
        internal string GetStoredEtag(string fileID)
        {
            PrefFileDBEntity dbModel = m_dbManager.GetPrefFile(fileID);
            if (dbModel == null)
                return null;

            return dbModel.ETag;
        }

        /// <summary>
        /// Gets and returns the sync type (User or Project) of the prefApp
        /// </summary>
        /// <param name="prefApp">the preference app</param>
        /// <returns>whether the sync type could be determined</returns>
        public bool GetPrefSyncType(ref PrefSyncType syncType, PrefAppDBEntity prefApp)
        {
            if (prefApp == null || String.IsNullOrEmpty(prefApp.ProjectId)) // NOTE: PrefID might be null, empty (default "")
                return false;

            // Only the "User" project id maps to user sync. Any other non-empty id is treated as a
            // project.
            syncType = (prefApp.ProjectId.Equals(PROJECTID_USER)) ? PrefSyncType.User : PrefSyncType.Project;
            return true;
        } // end GetPrefSyncType

        /// <summary>
        /// Gets and returns the collection of pref apps associated with the current user.
        /// </summary>
        /// <returns>Returns a collection of pref apps or null if none exist.</returns>
        public List<PrefAppDBEntity> GetPrefApps()
        {
            // Using the default user until the caller sets the authentication!
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            List<PrefAppDBEntity> ret = m_dbManager.GetPrefApps(m_userID);
            return ret;
        } //end GetPrefIds

        public List<PrefAppDBEntity> GetPrefApps(string productId, string productVersion)
        {
            // Use default user.
            if (m_userID == null) m_userID = m_authentication.GetUserID();
            return m_dbManager.GetPrefApps(m_userID, productId, productVersion);
        } // end GetPrefApps

        public IRoamingProfilePlugin GetPlugin(String productID, String productVersion)
        {
            return m_factory.GetPlugin(this, productID, productVersion);
        } // end GetPlugin

        /// <summary>
        /// Gets whether or not a user's plugin is enabled.
        /// </summary>
        /// <returns>returns a boolean whether the plugin is enabled or not</returns>
        public bool IsPluginEnabled(String productID, String productVersion, String projectID)
        {
            // Need to include the Project ID anywyas
            if (String.IsNullOrEmpty(projectID)) projectID = PROJECTID_USER;
            PrefAppDBEntity dbModel = GetPrefApp(productID, productVersion, projectID);

            if (dbModel == null)
                return false;
            ProductStatus status = Utilities.InterpretStatusInfo(dbModel.StatusInt);
            // A registration whose status is SYNCERROR or DISABLED counts as not enabled. Any
            // other status counts as enabled.
            if  (status == ProductStatus.SYNCERROR || status == ProductStatus.DISABLED)
                return false;
            return true;        
        } //end IsPluginEnabled

        // newer API is to just use DownloadStart immediately upon update or download success
        public bool UpdateLocalTime(DateTimeOffset lastSyncDateTime, string productId, string productVersion, string projectId, bool createIfNotExist = false)
        {
            // Using the default user until the caller sets the authentication!
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            // normalize projectId
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            // PrefId and LocalFolderPath are passed as null so that the update leaves those
            // columns unchanged.
            PrefAppDBEntity dbModel = new PrefAppDBEntity() { UserId = m_userID, PrefId = null, ProductId = productId, ProductVersion = productVersion, LastSynchronized = lastSyncDateTime, ProjectId = projectId, LocalFolderPath = null };
            // Only the createIfNotExist path inserts a registration. Otherwise the update is
            // applied to whatever row exists, and nothing is created.
            if (createIfNotExist) // Here we have no special requirements, the only case this is true is for user sync.
            {
                // Note this is a quirk and won't crash is we call InsertIntoRegistration more than once for the pref (appdata scenario)
                PrefAppDBEntity existingDB = m_dbManager.GetPrefApp(m_userID, productId, productVersion, projectId);
                if (existingDB == null)
                    if (!m_dbManager.InsertIntoRegistrationTable(m_userID, productId, productVersion, projectId))
                        return false;
            }

            return m_dbManager.UpdateRegistrationTable(dbModel);
        } // end UpdateLocalTime

        /// <summary>
        /// Update PrefApp set to User if prefId and localFolderPath are null
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool UpdateProjectId(string projectId, string productId, string productVersion)
        {
            // Using the default user until the caller sets the authentication!
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            // normalize projectId
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            // PrefId and LocalFolderPath are null, which leaves them unchanged while the project
            // id is updated.
            return m_dbManager.UpdateRegistrationTable(new PrefAppDBEntity()
            {
                UserId = m_authentication.GetUserID(),
                PrefId = null,
                ProductId = productId,
                ProductVersion = productVersion,
                LastSynchronized = null, // don't alter
                ProjectId = projectId,
                LocalFolderPath = null
            }); ;
        } // end UpdateProjectId

        /// <summary>
        /// Update PrefApp set the path to use when tied to a product and version
        /// </summary>
        /// <param name="localFolderPath"></param>
        /// <returns></returns>
        public bool UpdateLocalFolderPath(string localFolderPath, string productId, string productVersion, string projectId)
        {
            // Using the default user until the caller sets the authentication!
            if (m_userID == null) m_userID = m_authentication.GetUserID();

            // normalize projectId
            if (String.IsNullOrEmpty(projectId)) projectId = PROJECTID_USER;

            return m_dbManager.UpdateRegistrationTable(new PrefAppDBEntity()
            {
                UserId = m_authentication.GetUserID(),
                PrefId = null,
                ProductId = productId,
                ProductVersion = productVersion,
                LastSynchronized = null, // don't alter
                ProjectId = projectId,
                LocalFolderPath = localFolderPath
            });
        } // end UpdateLocalFolderPath

        /// <summary>
        /// Compare two list of SyncFileInfo and returns the list of differences
        /// </summary>
        /// <param name="mainList">The mainList is usually the Server List when compared to the local and DB entries</param>
        /// <param name="compareList">The compareList is the comparison list</param>
        /// <returns>The list of differences between the two lists.  The information contains details about how the list was different</returns>
        public List<SyncFileInfo> GetListDiff(List<SyncFileInfo> mainList, List<SyncFileInfo> compareList)
        {
            List<SyncFileInfo> ret = new List<SyncFileInfo>();
            SyncFileInfoEqualityComparer comparer = new SyncFileInfoEqualityComparer();

            // Intersect is all items that are the same
            IEnumerable<SyncFileInfo> unionResult = mainList.Intersect(compareList, comparer);
            // Items are taken by reference, so setting UpdateType changes the caller's list
            // objects.
            foreach (SyncFileInfo item in unionResult)
            {
                item.UpdateType = SyncConditionType.SAME;
                ret.Add(item);
            }

            // Items of the main list that are missing from the compare list
            IEnumerable<SyncFileInfo> lhsResult = mainList.Except(compareList, comparer);
            foreach (SyncFileInfo item in lhsResult)
            {
                item.UpdateType = SyncConditionType.UNPRESENT;
                ret.Add(item);
            }

            // Items of the compare list that are new to the main list
            IEnumerable<SyncFileInfo> rhsResult = compareList.Except(mainList, comparer);
            foreach (SyncFileInfo item in rhsResult)
            {
                item.UpdateType = SyncConditionType.NEW;
                ret.Add(item);
            }
            return ret;
        }

        /// <summary>
        /// Returns the FS server file list for a preference
        /// </summary>
        /// <param name="ownerType">Whether the files are User or Project files</param>
        /// <param name="prefId">The preference ID</param>
        /// <returns>A list of all the files on the server</returns>
        public List<SyncFileInfo> GetServerList(PrefSyncType ownerType, string prefId)
        {
            try
            {
                List<SyncFileInfo> retList = new List<SyncFileInfo>();
                List<PrefFileInfo> filesInfoList = m_fsClient.GetPrefFiles(ownerType, prefId);
                foreach (PrefFileInfo info in filesInfoList)
                {
                    SyncFileInfo syncInfo = new SyncFileInfo();

                    syncInfo.PrefId = info.PrefId;
                    syncInfo.FileId = info.FileId;
                    syncInfo.FilePath = info.FilePath;
                    syncInfo.LogicalFileName = info.LogicalFileName;
                    syncInfo.Access = info.AccessUrl;

                    retList.Add(syncInfo);
                }

                return retList;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetServerList() Threw an Exception : {0}", e.Message);
                // Null here signals failure and is distinct from an empty list, which means there
                // are no files.
                return null;
            }
        } // end GetServerList

        /// <summary>
        /// Returns the file list from Local Machine
        /// </summary>
        /// <param name="folderName">The folder whose files are listed. The file paths will be converted into FilePath and FileName</param>
        /// <returns>A list of all the files on the Local Machine</returns>
        public List<SyncFileInfo> GetLocalFileList(string folderName, string productId, string productVersion)
        {
            try
            {
                List<SyncFileInfo> retList = new List<SyncFileInfo>();

                // get a list of the files for the local folder
                List<FileInfo> lstFilesInfo = new List<FileInfo>();
                Utilities.GetAllFiles(folderName, ref lstFilesInfo);

                // Traverse over the files and output the File Paths.
                foreach (FileInfo fileInfo in lstFilesInfo)
                {
                    SyncFileInfo info = new SyncFileInfo();
                    // The root folder prefix and its surrounding backslashes are stripped, so
                    // "C:\p\cfg\a.xml" under "C:\p" is split from "cfg\a.xml".
                    string[] fileNameArry = Utilities.GetRelativePathAndFilename(fileInfo.FullName.Remove(0, folderName.Length).Trim('\\'));

                    string filePath = fileNameArry[0];
                    string fileName = fileNameArry[1];

                    info.FilePath = filePath;
                    info.LogicalFileName = fileName;
                    info.LastLocalWriteTime = fileInfo.LastWriteTime;

                    retList.Add(info);
                }

                return retList;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetLocalList() Threw an Exception : {0}", e.Message);
                return null;
            }
        } // end GetLocalFileList

        /// <summary>
        /// Returns the DBManager file list for a specified Preference ID.  The saved list is a old list and NOT the latest
        /// </summary>
        /// <param name="prefId">The PrefID to find files related to it</param>
        /// <returns>A list of the FS server file list from the DB.</returns>
        public List<SyncFileInfo> GetDatabaseList(string prefId, string productId, string productVersion)
        {
            try
            {
                // check if the DB is still valid
                if(m_userID == null) m_userID = m_authentication.GetUserID();
                List<SyncFileInfo> retList = new List<SyncFileInfo>();

                List<PrefFileDBEntity> lstFiles = m_dbManager.GetPrefFiles(prefId);
                // A null result from the database counts as an empty list, not an error.
                if (lstFiles == null)
                    return new List<SyncFileInfo>();

                foreach (PrefFileDBEntity dbModel in lstFiles)
                {           
                    string[] relFilePathArry = Utilities.GetRelativePathAndFilename(dbModel.RelFilePath);
                    string filePath = relFilePathArry[0];
                    string fileName = relFilePathArry[1];

                    SyncFileInfo info = new SyncFileInfo();
                    info.PrefId = dbModel.PrefId;
                    info.FileId = dbModel.FileId;
                    info.ETag = dbModel.ETag;
                    info.FilePath = filePath;
                    info.LogicalFileName = fileName;
                    // Database entries carry no local write time. DateTime.MinValue marks that the
                    // value is not known.
                    info.LastLocalWriteTime = DateTime.MinValue;

                    retList.Add(info);
                }                
                return retList;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetDatabaseList() Threw an Exception : {0}", e.Message);
                return null;
            }
        }
    } // end SyncAPI
} // end Bentley.Connect.Client.PrefSyncAPI
