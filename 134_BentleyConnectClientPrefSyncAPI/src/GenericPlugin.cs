/*
 * Keeps one product version's project-scoped preferences in step between the server and a local
 * cache, delegating server calls, status records and folder helpers to SyncAPI. Pull downloads the
 * single root-level zip into a staging folder and, under a per-project lock, swaps it into the
 * cache. RefreshPrefsFromCache later unzips that cached zip into the product's preference folder,
 * while RefreshPrefBlobsFromCache copies the cache folder as it is. Push uploads one file, aligns
 * the server timestamp and refreshes the cache and local file entry. Pull, Push and both refresh
 * methods turn exceptions into a logged sync error and a false return.
 */
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// Per-project locks live in this instance's dictionary of unnamed semaphores, so they only
    /// serialize calls made through the same GenericPlugin object.
    /// </summary>
    public class GenericPlugin : IRoamingProfilePlugin
    {
        /// <summary>
        /// Keyed by project id, or DEFAULT_PROJECTID, and filled lazily by StartCriticalSection and
        /// EndCriticalSection; each semaphore has one slot, so it acts as a mutex that, unlike
        /// Monitor, may be released from a different thread.
        /// </summary>
        private Dictionary<string, Semaphore> m_semaphoreForCache;

        /// <summary>
        /// Milliseconds passed to WaitOne, so a caller gives up after 3 seconds if another
        /// operation holds the project's lock.
        /// </summary>
        private readonly int TIMEOUT = 3000;
        /// <summary>
        /// Lock key used when the project id is null or empty, so those calls share one semaphore.
        /// </summary>
        private readonly String DEFAULT_PROJECTID = "DEFAULT_PROJECTID";

        private string m_productId;
        private string m_productVersion;
        /// <summary>
        /// Root for per-project working folders: &lt;projectId&gt; holds the cached download,
        /// &lt;projectId&gt;_DL stages a download and &lt;projectId&gt;_UNZIP holds extracted
        /// files.
        /// </summary>
        private string m_tempFolder;
        private SyncAPI m_syncAPI;

        public GenericPlugin(SyncAPI syncAPI, string productId, string productVersion)
        {
            m_syncAPI = syncAPI;
            m_productId = productId;
            m_productVersion = productVersion;
            SetTempFolder();
            m_semaphoreForCache = new Dictionary<string, Semaphore>();
        }

        public string GetProductId()
        {
            return m_productId;
        }

        public string GetProductVersion()
        {
            return m_productVersion;
        }

        public bool IsUpToDate(string projectId = null)
        {
            return ProductStatus.UPTODATE.Equals(m_syncAPI.GetStatus(m_productId, m_productVersion, projectId));
        }

        public bool Pull(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                if (String.IsNullOrEmpty(projectId))
                    throw new Exception("string.IsNullOrEmpty (projectId)");

                string finalFolder = Path.Combine(m_tempFolder, projectId);
                string dlFolder = Path.Combine(m_tempFolder, projectId + "_DL");

                if (!Directory.Exists(finalFolder))
                    Directory.CreateDirectory(finalFolder);
                if (!Directory.Exists(dlFolder))
                    Directory.CreateDirectory(dlFolder);

                PrefInfo pref = m_syncAPI.GetPrefFromServer(PrefSyncType.Project, m_productId, m_productVersion, projectId, false);
                // A missing preference record is not an error here: the status becomes
                // NONEAVAILABLE and the call reports success.
                if (pref == null)
                {
                    LoggerManager.GetLogger().Warn("Pull: No settings found");
                    m_syncAPI.SetStatus(m_productId, m_productVersion, projectId, ProductStatus.NONEAVAILABLE);
                    return true;
                }

                //To be sure, clear Folder
                m_syncAPI.ClearFolder(dlFolder);

                // Entries with an empty logical name or path are dropped, so a list that is empty
                // after filtering fails the pull just like a null one.
                List<SyncFileInfo> serverList = m_syncAPI.GetServerList(PrefSyncType.Project, pref.PrefId);
                if (serverList == null)
                    throw new Exception("serverList == null");
                serverList = serverList.Where(f => (!String.IsNullOrEmpty(f.LogicalFileName)) && (!String.IsNullOrEmpty(f.FilePath))).ToList();
                if (serverList.Count == 0)
                    throw new Exception("serverList is empty");

                // Exactly one entry must sit at the root path "/"; that entry is taken as the
                // project's zip and all other entries are ignored.
                List<SyncFileInfo> zipList = serverList.FindAll(info => info.FilePath.Equals("/"));
                if (zipList == null || zipList.Count != 1)
                    throw new Exception("zipList == null || zipList.Count != 1");

                SyncFileInfo zipInfo = zipList[0];
                // Builds the staging path from server data, e.g. FilePath "/" and name "prefs.zip"
                // give "\prefs.zip", trimmed to "prefs.zip"; the trim matters because Path.Combine
                // returns a rooted second argument on its own and would drop dlFolder.
                string path = Path.Combine(dlFolder, (zipInfo.FilePath + zipInfo.LogicalFileName).Replace('/', '\\').TrimStart('\\'));
                string finalPath = Path.Combine(finalFolder, zipInfo.LogicalFileName);
                // Rejects names that resolve outside the staging or cache folder, such as
                // "..\other.zip", before anything is written.
                if (!IsInsideFolder(dlFolder, path) || !IsInsideFolder(finalFolder, finalPath))
                    throw new Exception(String.Format("Invalid file name for FileID {0} , PrefID {1}, ProjectID {2}", zipInfo.FileId, pref.PrefId, projectId));

                // The download goes to the staging folder without the lock, so a slow download
                // does not hold up other operations on the cached copy.
                if (false == m_syncAPI.DownloadBlob(zipInfo.FileId, path, pref.PrefId, m_productId, m_productVersion, projectId))
                    throw new Exception(String.Format("Download Failed for FileID {0} , PrefID {1}, ProjectID {2}", zipInfo.FileId, pref.PrefId, projectId));

                if (!StartCriticalSection(projectId, TIMEOUT))
                    throw new Exception("timeout: not able to acquire a lock.");
                lockTaken = true;

                // Do not update finalFolder before download has happened!
                m_syncAPI.ClearFolder(finalFolder);
                // File.Copy does not overwrite, so this relies on ClearFolder having emptied the
                // cache; a leftover file with the same name makes it throw, and the catch then
                // releases the lock.
                File.Copy(path, finalPath);
                Directory.Delete(dlFolder, true);
                EndCriticalSection(projectId);
                lockTaken = false;

                // LastModified without an offset is read as UTC; because of &&, SetRefreshNeeded
                // runs only when UpdateLocalTime succeeds, and the result is true only when both
                // do.
                return m_syncAPI.UpdateLocalTime(DateTimeOffset.Parse(pref.LastModified, null, System.Globalization.DateTimeStyles.AssumeUniversal), m_productId, m_productVersion,
                        projectId, false)
                    && m_syncAPI.SetRefreshNeeded(m_productId, m_productVersion, projectId);
            }
            catch (Exception e)
            {
                // Releases the lock only when this call took it and has not released it yet.
                if (lockTaken)
                    EndCriticalSection(projectId);

                // A message of exactly "same etag" is not treated as a failure: no sync error is
                // set and the result is whatever SetRefreshNeeded returns.
                if (e.Message.Equals("same etag"))
                {
                    return m_syncAPI.SetRefreshNeeded(m_productId, m_productVersion, projectId);
                }

                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(String.Format("Plugin.Pull({0},{1}): {2}", m_productId, m_productVersion,
                    e.Message));
                return false;
            }
        }

        public bool Push(string projectId = null, List<string> filePaths = null)
        {
            try
            {
                // Only a single existing file per push is accepted; anything else becomes a logged
                // sync error.
                if (String.IsNullOrEmpty(projectId) || filePaths == null || filePaths.Count != 1) throw new Exception("invalid args");
                FileInfo fileInfo = new FileInfo(filePaths[0]);
                if (!fileInfo.Exists)
                    throw new Exception("file not exist");

                PrefInfo pref = m_syncAPI.GetPrefFromServer(PrefSyncType.Project, m_productId, m_productVersion, projectId, true);
                // Unlike Pull, a missing preference record is an error here.
                if (pref == null)
                    throw new Exception("pref == null");

                // The upload is always placed at the root path "/" under the file's own name,
                // matching the single root entry Pull expects; the tuple carries the new server
                // time, the value kept as eTagLocal and a file id used when no local entry exists.
                Tuple<DateTimeOffset?, String, String> serverResult = m_syncAPI.UploadBlob(fileInfo.FullName, "/", fileInfo.Name, pref.PrefId, m_productId, m_productVersion, projectId);
                if (serverResult == null || (serverResult.Item1.HasValue == false))
                    throw new Exception("syncAPI.UploadBlob returned null");

                DateTimeOffset? serverNewTime = serverResult.Item1;
                DateTimeOffset serverTime = DateTimeOffset.Parse(pref.LastModified, null, System.Globalization.DateTimeStyles.AssumeUniversal);
                // When CompareTimeStampIgnoringTicks returns nonzero, the new time is rebuilt from
                // LastModified cut to whole milliseconds plus 1 ms with a zero offset, e.g.
                // 10:00:00.1234567 becomes 10:00:00.124, and written to the server; that value is
                // also stored as local time below, and a failed write returns false without
                // setting a sync error.
                if (SyncAPI.CompareTimeStampIgnoringTicks(serverTime, serverNewTime.Value) != 0 )
                {
                    // Server should round timestamps
                    serverNewTime = new DateTimeOffset(serverTime.Year, serverTime.Month, serverTime.Day, serverTime.Hour, serverTime.Minute, serverTime.Second, serverTime.Millisecond, TimeSpan.Zero).AddMilliseconds(1);
                    
                    // Update server modified time
                    if (!m_syncAPI.UpdateServerTime(PrefSyncType.Project, serverNewTime.Value, pref.PrefId))
                        return false;
                }

                String eTagLocal = serverResult.Item2;

                // The lock is taken only after the server work, and the inner finally releases it
                // on every path, including the early false returns.
                if (!StartCriticalSection(projectId, TIMEOUT))
                    throw new Exception("timeout: not able to acquire a lock.");

                try
                {
                    string finalFolder = m_syncAPI.GetPrefFolder(m_productId, m_productVersion, projectId);

                    // With no preference folder known, the cache and local file entry are left
                    // alone but the status is still set to up to date.
                    if (!String.IsNullOrEmpty(finalFolder))
                    {
                        string tempFolder = Path.Combine(m_tempFolder, projectId);
                        if (!Directory.Exists(tempFolder))
                            Directory.CreateDirectory(tempFolder);
                        
                        // The cache folder is emptied and receives a copy of the pushed file, so a
                        // later refresh from cache reads what was just uploaded.
                        m_syncAPI.ClearFolder(tempFolder);
                        File.Copy(fileInfo.FullName, Path.Combine(tempFolder, fileInfo.Name));

                        if (!m_syncAPI.UpdateLocalTime(serverNewTime.Value, m_productId, m_productVersion, projectId, true))
                            return false;

                        List<SyncFileInfo> serverFileList = m_syncAPI.GetDatabaseList(pref.PrefId, m_productId, m_productVersion);
                        // Reuses the file id of an existing entry with the same logical name,
                        // otherwise stores the id returned by the upload; either way the entry
                        // records eTagLocal.
                        SyncFileInfo info = serverFileList.FirstOrDefault(f => f.LogicalFileName.Equals(fileInfo.Name));
                        if (info != null)
                        {
                            PrefFileDBEntity entity = new PrefFileDBEntity(pref.PrefId, info.FileId, eTagLocal, fileInfo.Name);
                            if (!m_syncAPI.CreateOrUpdateFileTableEntries(entity, m_productId, m_productVersion, projectId))
                                return false;
                        }
                        else
                        {
                            String fileId = serverResult.Item3;
                            PrefFileDBEntity entity = new PrefFileDBEntity(pref.PrefId, fileId, eTagLocal, fileInfo.Name);
                            if (!m_syncAPI.CreateOrUpdateFileTableEntries(entity, m_productId, m_productVersion, projectId))
                                return false;
                        }
                    }
                    
                    return m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);
                }
                finally
                {
                    EndCriticalSection(projectId);
                }
            }
            catch (Exception e)
            {
                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(String.Format("Plugin.Push({0},{1}): {2}", m_productId, m_productVersion, e.Message));
                return false;
            }
        }

        // called by BuddiSyncManager when product comes to foreground
        // tempFolder will contain only zipped data folder
        public bool RefreshPrefsFromCache(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                // A null projectId makes Path.Combine throw ArgumentNullException, which ends in
                // the catch as a sync error; unlike Pull, an empty id is not rejected and resolves
                // to the temp root itself.
                String tempFolder = Path.Combine(m_tempFolder, projectId);
                string finalFolder = m_syncAPI.GetPrefFolder(m_productId, m_productVersion, projectId);

                string tempUnzipFolder = Path.Combine(m_tempFolder, projectId + "_UNZIP");

                // The lock is taken before the cache is inspected, so a concurrent Pull cannot
                // swap the zip while it is being read.
                if (!StartCriticalSection(projectId, TIMEOUT))
                    throw new Exception("timeout: not able to acquire a lock.");
                lockTaken = true;

                if (!Directory.Exists(tempFolder))
                    throw new Exception(String.Format("!Directory.Exists ({0})", tempFolder));

                DirectoryInfo info = new DirectoryInfo(tempFolder);
                if (info.GetFiles().Length + info.GetDirectories().Length == 0)
                    throw new Exception("tempFolder empty");

                // Takes the first file whose name ends in ".zip", compared case-sensitively; other
                // files in the cache are ignored.
                FileInfo zipInfo = info.GetFiles().FirstOrDefault(f => f.Name.EndsWith(".zip"));
                if (zipInfo == null)
                    throw new Exception("No zipfile found");

                // The extraction folder is recreated empty so files from an earlier refresh are
                // not copied along.
                if (Directory.Exists(tempUnzipFolder))
                    Directory.Delete(tempUnzipFolder, true);
                Directory.CreateDirectory(tempUnzipFolder);

                if (!m_syncAPI.UnzipFiles(zipInfo.FullName, tempUnzipFolder))
                    throw new Exception(String.Format("!m_syncAPI.UnzipFiles ({0}, {1})", zipInfo.FullName, tempUnzipFolder));

                if (!m_syncAPI.CopyFolder(tempUnzipFolder, finalFolder))
                    throw new Exception(String.Format("!m_syncAPI.CopyFolder ({0},{1})", tempUnzipFolder, finalFolder));

                // The lock covers the copy into the preference folder; removing the extraction
                // folder afterwards happens outside it.
                EndCriticalSection(projectId);
                lockTaken = false;

                Directory.Delete(tempUnzipFolder, true);

                return m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);
            }
            catch (Exception e)
            {
                if (lockTaken)
                    EndCriticalSection(projectId);

                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(String.Format("Plugin.RefreshPrefsFromCache({0},{1}): {2}", m_productId, m_productVersion, e.Message));
                return false;
            }
        }

        // called by BuddiSyncManager when product comes to foreground
        public bool RefreshPrefBlobsFromCache(string projectId = null)
        {
            bool lockTaken = false;
            try
            {
                // Same lock and checks as RefreshPrefsFromCache, but the cache folder's contents
                // are copied to the preference folder directly, without unzipping.
                String tempFolder = Path.Combine(m_tempFolder, projectId);
                string finalFolder = m_syncAPI.GetPrefFolder(m_productId, m_productVersion, projectId);

                if (!StartCriticalSection(projectId, TIMEOUT))
                    throw new Exception("timeout: not able to acquire a lock.");
                lockTaken = true;

                if (!Directory.Exists(tempFolder))
                    throw new Exception(String.Format("!Directory.Exists ({0})", tempFolder));

                DirectoryInfo info = new DirectoryInfo(tempFolder);
                if (info.GetFiles().Length + info.GetDirectories().Length == 0)
                    throw new Exception("tempFolder empty");

                if (!m_syncAPI.CopyFolder(tempFolder, finalFolder))
                    throw new Exception(String.Format("!m_syncAPI.CopyFolder ({0},{1})", tempFolder, finalFolder));

                EndCriticalSection(projectId);
                lockTaken = false;

                return m_syncAPI.SetStatusUpToDate(m_productId, m_productVersion, projectId);
            }
            catch (Exception e)
            {
                if (lockTaken)
                    EndCriticalSection(projectId);
                m_syncAPI.SetSyncError(m_productId, m_productVersion, projectId);
                LoggerManager.GetLogger().Error(String.Format("Plugin.RefreshPrefBlobsFromCache({0},{1}): {2}", m_productId, m_productVersion, e.Message));
                return false;
            }
        }

        public bool Sync(string projectId = null)
        {
            // Only apps whose sync type is Project and that are not up to date with the server are
            // pulled; the first failure of GetPrefSyncType or Pull returns false and leaves later
            // apps unsynced.
            List<PrefAppDBEntity> prefApps = m_syncAPI.GetPrefApps(m_productId, m_productVersion);
            foreach (var prefApp in prefApps)
            {
                PrefSyncType syncType = PrefSyncType.User;
                if (!m_syncAPI.GetPrefSyncType(ref syncType, prefApp))
                    return false;

                if (syncType == PrefSyncType.Project)
                {
                    if (!m_syncAPI.IsUpToDateWithServer(syncType, m_productId,
                        m_productVersion, prefApp.ProjectId))
                    {
                        if (!Pull(prefApp.ProjectId))
                            return false;
                    }
                }
            }
            return true;
        }

        private void SetTempFolder()
        {
            m_tempFolder = SyncAPI.GetTempFolderPath(m_productId, m_productVersion);
            if (!Directory.Exists(m_tempFolder))
                Directory.CreateDirectory(m_tempFolder);
        }

        /// <summary>
        /// Appending the separator stops prefix matches on sibling folders: for folder "C:\tmp\p1",
        /// the path "C:\tmp\p1_DL\x" does not start with "C:\tmp\p1\" and is rejected; GetFullPath
        /// resolves ".." first, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates a one-slot semaphore that starts free on first use, so the first caller for an
        /// owner gets it at once; later callers wait up to timeout milliseconds and get false if it
        /// stays held.
        /// </summary>
        private bool StartCriticalSection(String ownerId, int timeout)
        {
            if (String.IsNullOrEmpty(ownerId))
                ownerId = DEFAULT_PROJECTID;

            if (!m_semaphoreForCache.ContainsKey(ownerId))
                m_semaphoreForCache[ownerId] = new Semaphore(1, 1);

            return m_semaphoreForCache[ownerId].WaitOne(timeout);
        }

        /// <summary>
        /// If no semaphore exists yet, it is created empty so this release leaves it free for the
        /// next StartCriticalSection.
        /// </summary>
        private void EndCriticalSection(String ownerId)
        {
            if (String.IsNullOrEmpty(ownerId))
                ownerId = DEFAULT_PROJECTID;

            if (!m_semaphoreForCache.ContainsKey(ownerId))
                m_semaphoreForCache[ownerId] = new Semaphore(0, 1);
            // A release with no matching wait would overflow the 1-slot semaphore; that exception
            // is ignored.
            try
            {
                m_semaphoreForCache[ownerId].Release(1);
            }
            catch (SemaphoreFullException)
            {
            }
        }
    }
}
