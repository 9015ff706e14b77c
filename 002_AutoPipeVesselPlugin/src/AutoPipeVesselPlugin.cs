using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;

using Bentley.Connect.Client.PrefSyncPlugin.Interface.V1_0;
using Bentley.Connect.Client.PrefSyncAPI;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Bentley.Select.Shareable;
using Microsoft.Win32;
using Bentley.Connect.Client.Service;

namespace AutoPipeVesselPlugin
{
    /// <summary>
    /// Each import creates a new instance, so every product version gets its own semaphore
    /// dictionary; locking only coordinates calls made on the same instance.
    /// </summary>
    [InheritedExport(typeof(IRoamingProfilePlugin))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AutoPipeVesselPlugin : IRoamingProfilePlugin
    {
        private string m_productId;
        private string m_productVersion;
        private string m_tempFolder;

        /// <summary>
        /// Milliseconds to wait for the per-project cache lock before failing with a sync error.
        /// </summary>
        readonly int TIMEOUT = 3000;
        /// <summary>
        /// Key used for the lock when no project id is given, so user prefs share a single
        /// semaphore.
        /// </summary>
        readonly string DEFAULT_PROJECTID = "DEFAULT_PROJECTID";
        
        private Bentley.Connect.Client.PrefSyncAPI.SyncAPI m_syncAPI;
        /// <summary>
        /// Keyed by project id; entries are created lazily and never removed, at most one per
        /// project seen.
        /// </summary>
        private Dictionary<string, Semaphore> m_semaphoreForCache; //Used for preventing race condition between the two functions that write files to the cache: GetPrefFromServer(down side), RefreshPrefsFromCache (up side)

        [ImportingConstructor]
        public AutoPipeVesselPlugin(SyncAPI syncAPI, string productId, string productVersion)
        {
            m_syncAPI = syncAPI;
            m_productId = productId;
            m_productVersion = productVersion;

            // Runs after the product id and version are set because the temp path is derived from
            // them.
            SetTempFolder();
            m_semaphoreForCache = new Dictionary<string, Semaphore>();
        }
        
        /// <summary>
        /// Gets the product id.
        /// </summary>
        /// <returns></returns>
        public string GetProductId()
        {
            return m_productId;
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <returns></returns>
        public string GetProductVersion()
        {
            return m_productVersion;
        }

        /// <summary>
        /// Checks synchronization status given a project id.
        /// Returns true when and only when the local pref is synchronized with the one in the project
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool IsUpToDate(string projectId = null)
        {
            // status should be explicitly UpToDate
            return ProductStatus.UPTODATE.Equals(m_syncAPI.GetStatus(m_productId, m_productVersion, projectId));
        }

        /// <summary>
        /// Downloads a pref from remote retrieval location. Pushes onto cached location so it can be refreshed.
        /// NOTE: This function must be idempotent.
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool Pull(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                // check projectId NOTE: this must go inside try/catch in order to call SetSyncError
                if (string.IsNullOrEmpty(projectId))
                {
                    // Thrown rather than returned so the catch block records a sync error for this
                    // project.
                    throw new Exception("string.IsNullOrEmpty (projectId)");
                }

                // locate temp paths
                string tempFolder_unzip = Path.Combine(m_tempFolder, projectId);
                string tempFolder_downloaded = Path.Combine(m_tempFolder, projectId + "_DL");
                
                // make sure m_tempFolder exists
                if (!Directory.Exists(tempFolder_unzip))
                    Directory.CreateDirectory(tempFolder_unzip);
                
                // make sure tempFolder_downloaded exists
                if (!Directory.Exists(tempFolder_downloaded))
                    Directory.CreateDirectory(tempFolder_downloaded);
                
                // retrieve prefInfo
                PrefInfo pref = m_syncAPI.GetPrefFromServer(PrefSyncType.Project, m_productId, m_productVersion, projectId, false);
                if (pref == null)
                {
                    // Null here means no project pref exists; this goes to the catch block as a
                    // sync error, not the refresh-only path.
                    throw new Exception("pref == null");
                }
                
                // ideally, the incoming pref content has been committed to project with the assumption of everything in the directory is part of the pref
                m_syncAPI.ClearFolder(tempFolder_downloaded);
                // The download folder is cleared first so leftovers from an earlier failed pull
                // cannot mix with this download.
                List<SyncFileInfo> serverList = m_syncAPI.GetServerList(PrefSyncType.Project, pref.PrefId);
                if (serverList == null)
                {
                    throw new Exception("serverList == null");
                }

                // HACK!!!  filter and keep those which has non-empty LogicalFileName and non-empty FilePath
                serverList = serverList.Where(f => !string.IsNullOrEmpty(f.LogicalFileName) && !string.IsNullOrEmpty(f.FilePath)).ToList();
                // Entries without a logical name or path cannot be turned into a local file path,
                // so they are dropped before counting.
                if (serverList.Count == 0)
                {
                    throw new Exception("serverList is empty");
                }

                // HACK!!!  look for those which the FilePath == "/"
                List<SyncFileInfo> zipList = serverList.FindAll(delegate(SyncFileInfo info) { return info.FilePath.Equals("/"); });
                // Exactly one root-level entry must exist. Zero or several root files fail the
                // pull rather than guessing which one is the archive.
                if (zipList == null || zipList.Count != 1)
                {
                    throw new Exception("zipList == null || zipList.Count != 1");
                }
              
                // should be asign only one item when this function was called from sandbox 
                SyncFileInfo file = zipList[0];

                // download the pref content zip file
                string filepath = Path.Combine(tempFolder_downloaded, (file.FilePath + file.LogicalFileName).Replace('/', '\\').TrimStart(new char[] { '\\' }));
                string copyPath = Path.Combine(tempFolder_unzip, file.LogicalFileName);
                // Rejects names that resolve outside either temp folder, for example through "..\"
                // segments, before anything is written.
                if (!IsInsideFolder(tempFolder_downloaded, filepath) || !IsInsideFolder(tempFolder_unzip, copyPath))
                {
                    throw new Exception(string.Format("Invalid file name for FileID {0} , PrefID {1}, ProjectID {2}", file.FileId, pref.PrefId, projectId));
                }
                if (!m_syncAPI.DownloadBlob(file.FileId, filepath, pref.PrefId, m_productId, m_productVersion, projectId))
                {
                    throw new Exception(string.Format("Download Failed for FileID {0} , PrefID {1}, ProjectID {2}", file.FileId, pref.PrefId, projectId));
                }

                // use semaphore to avoid race condition with RefreshPrefsFromCache so that even in multisession (same project, different sessions) environment, they cannot mess up with the same tempFolder 
                if (!StartCriticalSection(projectId, TIMEOUT))
                {
                    throw new Exception("timeout: not able to acquire a lock.");
                }
                lockTaken = true;

                // copy over to tempfolder to write to cache later
                m_syncAPI.ClearFolder(tempFolder_unzip);
                // The unzip folder was just cleared, so it holds only this archive and File.Copy
                // will not hit an existing file.
                File.Copy(filepath, copyPath);
                // The whole download folder is removed; it is recreated on the next pull.
                Directory.Delete(tempFolder_downloaded, true);

                EndCriticalSection(projectId);
                lockTaken = false;

                // update local access time and flag need-refresh
                return
                    m_syncAPI.UpdateLocalTime(DateTimeOffset.Parse(pref.LastModified, null, System.Globalization.DateTimeStyles.AssumeUniversal), m_productId, m_productVersion, projectId, false) // update ExpireDate_Server for PrefSyncType.Project.  assumption that server's ModifiedDate has already been changed successfully in ClearFolderAndUploadFiles
                    && m_syncAPI.SetRefreshNeeded(m_productId, m_productVersion, projectId);
            }
            catch (Exception ex)
            {
                // Releases the lock only when this call took it and has not released it yet.
                if (lockTaken)
                    EndCriticalSection(projectId);

                // This exact message means the content has not changed, so only a refresh is
                // flagged and no error is recorded.
                if (ex.Message.Equals("same etag"))
                {
                    // need to refresh, assumption is that GetPrefFromServer will throw this exception when ETag is the same.
                    return m_syncAPI.SetRefreshNeeded(m_productId, m_productVersion, projectId);
                }
                else
                {
                    m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                    LoggerManager.GetLogger().Error(string.Format("APVPlugin.Pull: {0}", ex.Message));
                    Console.WriteLine(string.Format("APVPlugin.Pull: {0}", ex.Message));
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads a pref to remote storage retrieval location, modifies the cache accordingly, and calls SaveChanges if needed.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        public bool Push(string projectId = null, List<string> filePaths = null)
        {
            try
            {
                // Only a project id with exactly one file is accepted; user prefs and multi-file
                // uploads always fail.
                if (string.IsNullOrEmpty(projectId) || // only supports upload of project specific data, not user specific data
                    filePaths == null || filePaths.Count != 1) // doesn't support multiple file at once
                {
                    throw new Exception("invalid args");
                }

                // get file info
                FileInfo fileInfo = new FileInfo(filePaths[0]);
                if (!fileInfo.Exists)
                {
                    throw new Exception("file not exist");
                }

                // get pref info from server
                PrefInfo pref = m_syncAPI.GetPrefFromServer(PrefSyncType.Project, m_productId, m_productVersion, projectId, true);
                if (pref == null)
                {
                    throw new Exception("pref == null");
                }

                // upload blob onto server (and update LastModified of folder)
                DateTimeOffset? CSOverrideTime = m_syncAPI.UploadBlob(fileInfo.FullName, "/", fileInfo.Name, pref.PrefId, m_productId, m_productVersion, projectId)?.Item1;
                if (!CSOverrideTime.HasValue)
                {
                    throw new Exception("syncAPI.UploadBlob returned null");
                }
                DateTimeOffset curr = CSOverrideTime.GetValueOrDefault();
            
                // in Connect, the time return by CS may be earlier than the time in SyncAPI, because SyncAPI return the time from Project, but CS return from somewhere else. and the ticks are truncated. So we need the max function.
                DateTimeOffset prev = DateTimeOffset.Parse(pref.LastModified, null, System.Globalization.DateTimeStyles.AssumeUniversal);

                // NOTE:  it was noticed that the uploadblob call doesn't update the LastModified attribute which(?) made sandbox to download from server. so until fix, do max.  This is a performance hit but not incorrect.
                if (SyncAPI.CompareTimeStampIgnoringTicks(prev, curr) >= 0)
                    curr = new DateTimeOffset(prev.Year, prev.Month, prev.Day, prev.Hour, prev.Minute, prev.Second, prev.Millisecond, new TimeSpan(0)).AddMilliseconds(1); // +1ms so that it won't be treated that they are the same

                // update local prefinfo (sync last modified date with server)
                return m_syncAPI.UpdateServerTime(PrefSyncType.Project, curr, pref.PrefId) &&
                    m_syncAPI.UpdateLocalTime(curr, m_productId, m_productVersion, projectId, true) &&
                    m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);

            }
            catch (Exception ex)
            {
                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(string.Format("APVPlugin.Push: {0}", ex.Message));
                Console.WriteLine(string.Format("APVPlugin.Push: {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Refresh prefs from cached copy using the common SyncAPI method
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool RefreshPrefsFromCache(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                // locate temp paths
                string tempFolder_unzip = Path.Combine(m_tempFolder, projectId);
                // This is the live preference folder; anything copied here reaches the
                // application.
                string tempFolder_downloaded = m_syncAPI.GetPrefFolder(m_productId, m_productVersion, projectId); // this is the top folder for preference.  Files in this folder will propagate to users.  This function must be called after PrefSyncPlugin.json is confirmed.
                // Scratch folder for extraction, so a failed unzip never leaves a half-written
                // live folder.
                string tempFolder_unzip_temp = Path.Combine(m_tempFolder, projectId + "_UNZIP");

                // use semaphore to avoid race condition with Pull so that even in multisession (same project, different sessions) environment, they not just read/write to the same tempFolder 
                if (!StartCriticalSection(projectId, TIMEOUT))
                {
                    throw new Exception("timeout: not able to acquire a lock.");
                }
                lockTaken = true;

                // confirm tempFolder has the content pushed by Pull                
                if (!Directory.Exists(tempFolder_unzip))
                {
                    throw new Exception(string.Format("!Directory.Exists ({0})", tempFolder_unzip));
                }

                // A folder holding only subdirectories passes this check but then fails the zip
                // lookup below.
                DirectoryInfo tfolder = new DirectoryInfo(tempFolder_unzip);
                if (tfolder.GetFiles().Length + tfolder.GetDirectories().Length == 0)
                {
                    throw new Exception("tempFolder empty");
                }

                // Takes the first file ending in ".zip" (case-sensitive); any other files are
                // ignored.
                FileInfo file = tfolder.GetFiles().FirstOrDefault(f => f.Name.EndsWith(".zip"));
                if (file == null) 
                {
                    throw new Exception("No zipfile found");
                }

                // copy and unzip
                if (Directory.Exists(tempFolder_unzip_temp))
                    Directory.Delete(tempFolder_unzip_temp, true);

                Directory.CreateDirectory(tempFolder_unzip_temp);

                if (!m_syncAPI.UnzipFiles(file.FullName, tempFolder_unzip_temp))
                {
                    throw new Exception(string.Format("!m_syncAPI.UnzipFiles ({0}, {1})", file.FullName, tempFolder_unzip_temp));
                }
                if (!m_syncAPI.CopyFolder(tempFolder_unzip_temp, tempFolder_downloaded))
                {
                    throw new Exception(string.Format("!m_syncAPI.CopyFolder ({0},{1})", tempFolder_unzip_temp, tempFolder_downloaded));
                }

                // The lock is released before the scratch folder is deleted. Only the shared cache
                // reads need protection.
                EndCriticalSection(projectId);
                lockTaken = false;

                Directory.Delete(tempFolder_unzip_temp, true);

                return m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);
            }
            catch (Exception ex)
            {
                if (lockTaken)
                    EndCriticalSection(projectId);

                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(string.Format("APVPlugin.RefreshPrefsFromCache: {0}", ex.Message));
                Console.WriteLine(string.Format("APVPlugin.RefreshPrefsFromCache: {0}", ex.Message));
                return false;
            }
        }
        
        /// <summary>
        /// Copy blobs from cached copy to local preferences folder
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool RefreshPrefBlobsFromCache(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                // locate temp paths
                string tempFolder = Path.Combine(m_tempFolder, projectId);
                string destinationFolder = m_syncAPI.GetPrefFolder(m_productId, m_productVersion, projectId);

                // use semaphore to avoid race condition with Pull so that even in multisession (same project, different sessions) environment, they cannot mess up with the same tempFolder 
                if (!StartCriticalSection(projectId, TIMEOUT))
                {
                    throw new Exception("timeout: not able to acquire a lock.");
                }
                lockTaken = true;

                // confirm tempFolder has the content pushed by Pull                
                if (!Directory.Exists(tempFolder))
                {
                    throw new Exception(string.Format("!Directory.Exists ({0})", tempFolder));
                }

                DirectoryInfo tfolder = new DirectoryInfo(tempFolder);
                if (tfolder.GetFiles().Length + tfolder.GetDirectories().Length == 0)
                {
                    throw new Exception("tempFolder empty");
                }

                if (!m_syncAPI.CopyFolder(tempFolder, destinationFolder))
                {
                    throw new Exception(string.Format("!m_syncAPI.CopyFolder ({0},{1})", tempFolder, destinationFolder));
                }

                EndCriticalSection(projectId);
                lockTaken = false;

                return m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);
            }
            catch (Exception ex)
            {
                if (lockTaken)
                    EndCriticalSection(projectId);

                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(string.Format("APVPlugin.RefreshPrefBlobsFromCache: {0}", ex.Message));
                Console.WriteLine(string.Format("APVPlugin.RefreshPrefBlobsFromCache: {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Processes all the pref apps from the database
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool Sync(string projectId = null)
        {
            //Concept: "aaa|bbb" in the original multi-sync needs to call "Sync(aaa)" and "Sync(bbb)"

            // all subscribed for this plugin
            List<PrefAppDBEntity> prefAppList = m_syncAPI.GetPrefApps(m_productId, m_productVersion);
            foreach (PrefAppDBEntity pref in prefAppList)
            {
                // check pref type
                PrefSyncType type = PrefSyncType.User;
                // Type defaults to User. Non-project prefs are not pulled here.
                if (!m_syncAPI.GetPrefSyncType(ref type, pref))
                {
                    return false;
                }

                // skip if up-to-date
                if (type == PrefSyncType.Project)
                {
                    if (!m_syncAPI.IsUpToDateWithServer(type, m_productId, m_productVersion, pref.ProjectId))
                    {
                        if (!Pull(pref.ProjectId))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private void SetTempFolder()
        {
            // assumption that the machine will have this folder.
            string roamingAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley");
            m_tempFolder = SyncAPI.GetTempFolderPath(m_productId, m_productVersion);

            // create TempFolder if not exist
            if (!Directory.Exists(m_tempFolder))
            {
                Directory.CreateDirectory(m_tempFolder);
            }
        }

        // checks that the resolved path lies below the given folder
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // A trailing separator is added so a sibling such as "abc_DL" is not taken as inside
            // "abc". The comparison ignores case, as Windows paths do.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        // use semaphore to allow only one session can have an access to the tempFolder cache as only one write operation is allowed
        private bool StartCriticalSection(string ownerId, int timeout)
        {
            if (string.IsNullOrEmpty(ownerId))
                ownerId = DEFAULT_PROJECTID; // use a constant DEFAULT_PROJECTID for user pref

            // create semaphore if not exist
            if (!m_semaphoreForCache.ContainsKey(ownerId))
                m_semaphoreForCache[ownerId] = new Semaphore(1,1);

            return m_semaphoreForCache[ownerId].WaitOne(timeout);
        }

        // use semaphore to release access, then it will be a signal to allow other session to do write operation (which requires to acquire the same semaphore)
        private void EndCriticalSection(string ownerId)
        {
            if (string.IsNullOrEmpty(ownerId))
                ownerId = DEFAULT_PROJECTID; // use a constant DEFAULT_PROJECTID for user pref

            // create semaphore if not exist
            if (!m_semaphoreForCache.ContainsKey(ownerId))
                m_semaphoreForCache[ownerId] = new Semaphore(0, 1);
                             
            try
            {
                m_semaphoreForCache[ownerId].Release(1);
            }
            catch (SemaphoreFullException)
            {
                // Don't care if it was full.
            }
        }

    }
}
