/*
 * Synchronizes one project's local folder tree with the remote service in both directions. Process
 * wraps ProcessMain, which first reconciles the sync roots, then loads the local database rows and
 * compares them with the disk, then lists remote changes since the last run and turns them into
 * pending creates, deletes, moves, downloads and lock changes. Those are applied in a fixed order,
 * after which local deletions, edits and new items are pushed to the service and the run time is
 * stored for the next delta listing. The dictionaries and lists created in ProcessMain are shared
 * by reference between the steps, and a step removes entries that an earlier one has already
 * settled.
 */
using Bentley.Connect.Client.ProjectShareSync.DataModel;
using Bentley.Connect.Client.ProjectShareSync.DFT;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    /// <summary>
    /// Holds no per-run state of its own: every collection a run uses is created in ProcessMain and
    /// passed to the helpers, so anything carried from one run to the next goes through the
    /// collaborators below.
    /// </summary>
    public class Synchronizer
    {
        /// <summary>
        /// _localDb keeps the last run time, the sync roots and one row per known folder and file
        /// (path, instance id, service timestamp, checksum, last write time, needsDownload and lock
        /// flags); comparing those rows with the disk is how local changes are found.
        /// </summary>
        private ILocalDb _localDb;
        /// <summary>
        /// _projectShareService is the remote side: it lists changes and creates, deletes, looks up
        /// and updates folders and files.
        /// </summary>
        private IProjectShareService _projectShareService;
        /// <summary>
        /// _localDirectoryState works on paths relative to the local root and turns them into full
        /// paths with GetPathInSystem; its Folders and Files lists feed the locally-created passes.
        /// </summary>
        private ILocalDirectoryState _localDirectoryState;
        private Action<string> _logAction;
        /// <summary>
        /// _dft moves file contents and takes an access url and a delta access url for each
        /// transfer; its exceptions are caught per file.
        /// </summary>
        private IDFT _dft;
        /// <summary>
        /// _limits supplies the single-file size, project size and folder count limits checked
        /// before uploads.
        /// </summary>
        private ILimits _limits;

        /// <summary>
        /// Stores the collaborators as given; nothing is called until Process runs.
        /// </summary>
        public Synchronizer(ILocalDb localDb, IProjectShareService projectShareService, ILocalDirectoryState localDirectoryState, IDFT dft, ILimits limits, Action<string> logAction)
        {
            _localDb = localDb;
            _projectShareService = projectShareService;
            _localDirectoryState = localDirectoryState;
            _logAction = logAction;
            _dft = dft;
            _limits = limits;
        }

        /// <summary>
        /// Runs one sync of the project rooted at folderId and returns its counters. Any exception
        /// escaping ProcessMain ends the run early, is logged in full and counts as one Failure;
        /// the counters are logged and returned in both cases, so callers never see the exception.
        /// </summary>
        public SyncStatistics Process(string folderId)
        {
            SyncStatistics syncStat = new SyncStatistics();
            try
            {
                ProcessMain(folderId, syncStat);
            }
            catch (Exception e)
            {
                _logAction($"Failed to sync project \"{folderId}\" with following exception: {e.ToString()}");
                syncStat.AddStat("Failure", 1);
            }
            _logAction($"Sync statisticts for project {folderId}: {syncStat.ToString()}");
            return syncStat;
        }
        /// <summary>
        /// Does the whole run in a fixed order: sync roots, database and disk scan, remote listing,
        /// planning, applying remote changes, pushing local changes, and storing the new run time.
        /// Exceptions are not caught here, so a failure part way leaves the stored run time
        /// unchanged and the next run lists from the previous time again.
        /// </summary>
        public void ProcessMain(string folderId, SyncStatistics syncStat)
        {
            syncStat.StartStopwatch("total");

            // Calculate last sync time for delta sync
            var lastSyncRunTime = _localDb.GetLastSyncRunTime();
            // && binds tighter than ||, so the tree is wiped and the database emptied when the
            // root folder is missing, or when a run is recorded and lies more than 30 days back:
            // with a run 31 days ago TotalDays is 31 and the reset happens, while with no recorded
            // run only a missing folder triggers it.
            if (!_localDirectoryState.FolderExists(folderId) || lastSyncRunTime != null && (DateTime.UtcNow - DateTime.Parse(lastSyncRunTime)).TotalDays > 30)
            {
                //ALWAYS delete contents fully
                _localDirectoryState.DeleteFolder(folderId, true);
                _localDb.Cleanup();
                // Clearing the time makes every listing in this run a full one.
                lastSyncRunTime = null;
            }

            // Init variables
            var foldersToSyncSet = new HashSet<string>();
            var instancesToFolders = new Dictionary<string, string>();

            // Process Sync Folders
            var needsFreshSync = false;
            // Fills foldersToSyncSet with the full paths of the service's sync roots and
            // instancesToFolders with instance id to path, and sets needsFreshSync when a root is
            // new, moved or lost on disk; the set later decides which remote and local items are
            // in scope at all.
            ProcessSyncFolders(folderId, foldersToSyncSet, instancesToFolders, ref needsFreshSync, syncStat);

            // Local DB Folders
            var folderPathToData = new Dictionary<string, FolderData>(StringComparer.OrdinalIgnoreCase);
            // Path keys here ignore case, so a path differing only in case still matches its
            // database row; locallyDeletedFolders is kept sorted by path.
            var folderInstanceIdToPathMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var locallyDeletedFolders = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ProcessLocalFolders(folderPathToData, folderInstanceIdToPathMap, locallyDeletedFolders);

            // Local DB Files
            var filePathToData = new Dictionary<string, FileData>(StringComparer.OrdinalIgnoreCase);
            var fileInstanceIdToPathMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var filePathToChecksumMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var locallyDeletedFiles = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var locallyModifiedFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // filesToDownload already receives entries from the database scan for downloads that
            // never completed; ProcessFiles adds remote updates to the same dictionary, so each
            // path appears there at most once.
            var filesToDownload = new Dictionary<string, SyncFile>(StringComparer.OrdinalIgnoreCase);
            ProcessLocalFiles(filePathToData, fileInstanceIdToPathMap, filePathToChecksumMap, locallyDeletedFiles, locallyModifiedFiles, filesToDownload);

            // New Sync Stamp
            var newLastSyncTime = DateTime.UtcNow.ToString("o");

            // Folders/Files from Service
            var foldersList = new List<SyncFolder>();
            var filesList = new List<SyncFile>();

            // Changes from the service
            var foldersToCreate = new List<string>();
            var foldersToDelete = new List<string>();
            var filesToDelete = new List<string>();
            var filesToLock = new List<string>();
            var filesToUnlock = new List<string>();
            // filesToMove pairs an old local path with its new one; the other lists hold relative
            // paths, filled during planning and applied only after both planning passes finish.
            var filesToMove = new List<Tuple<string, string>>();

            // Process data recursively
            var takenPaths = new HashSet<string>();
            // takenPaths collects every path a live remote folder or file will occupy so conflict
            // copies avoid them; duplicatePaths, ignoring case, only serves to log a path the
            // listing returns twice.
            var duplicatePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The new sync stamp was taken before any listing, so a change made on the service
            // while this run is listing lies after the stamp and is listed again next time.
            syncStat.StartStopwatch("GetItems");
            foreach (var syncPair in instancesToFolders)
            {
                // The service takes forward-slash paths while local paths use backslashes.
                var systemForwardSlashPath = syncPair.Value.Replace('\\', '/');
                var fullPathToFolderInSystem = _localDirectoryState.GetPathInSystem(syncPair.Value);
                // Creating the root directory up front gives each sync root a local folder even
                // when it has no items.
                Directory.CreateDirectory(fullPathToFolderInSystem);

                // A fresh sync passes null instead of the last run time, the same value used when
                // no run is recorded; needsFreshSync is shared by all roots, so one new root makes
                // every root list without a time.
                _projectShareService.GetItems(systemForwardSlashPath, needsFreshSync ? null : lastSyncRunTime,
                    out List<SyncFolder> temp, out List<SyncFile> tempFiles);
                // Results from all roots are merged into one list before planning.
                foldersList.AddRange(temp);
                filesList.AddRange(tempFiles);

                // The root's own folder record is fetched separately and added only when it
                // changed after the last run, or always on a fresh or first sync, so
                // ProcessFolders stores or refreshes the root's own row.
                var syncFolderObj = _projectShareService.GetFolder(syncPair.Key);
                if (needsFreshSync || (lastSyncRunTime == null || DateTime.Parse(syncFolderObj.ModifiedTimeStamp) > DateTime.Parse(lastSyncRunTime)))
                    foldersList.Add(syncFolderObj);
            }
            syncStat.StopStopwatch("GetItems");

            // Apart from the conflict copies made in ProcessFiles, planning changes only database
            // rows and the pending lists; the disk changes in the steps below.
            ProcessFolders(foldersList, folderPathToData, foldersToSyncSet, takenPaths, folderInstanceIdToPathMap, duplicatePaths, locallyDeletedFolders, foldersToCreate, foldersToDelete, syncStat);
            ProcessFiles(filesList, filePathToData, ref newLastSyncTime, foldersToSyncSet, takenPaths, fileInstanceIdToPathMap, duplicatePaths, filePathToChecksumMap, locallyDeletedFiles, locallyModifiedFiles, filesToDownload, filesToMove, filesToDelete, filesToLock, filesToUnlock, syncStat);

            // Process Error Cases
            var filesToCreateNewFile = new List<Tuple<string, string>>(); // path, new path
            // Each move takes two steps: the file is hidden and parked under the project root with
            // a GUID name and its old row is dropped, then after folder deletes and creates it is
            // moved to its new path. Parking first keeps it out of an old folder the deletes below
            // may remove, and the second move runs only once the new folder exists.
            foreach (var fileMove in filesToMove)
            {
                var tempPath = folderId + "\\" + Guid.NewGuid();
                _localDirectoryState.HideFile(fileMove.Item1);
                _localDirectoryState.MoveFile(fileMove.Item1, tempPath);
                filesToCreateNewFile.Add(new Tuple<string, string>(tempPath, fileMove.Item2));
                _localDb.DeleteFile(fileMove.Item1);
            }

            // Remote deletions remove both the local file and its row.
            foreach (var fileDelete in filesToDelete)
            {
                _localDirectoryState.DeleteFile(fileDelete);
                _localDb.DeleteFile(fileDelete);
            }
            syncStat.AddStat("FilesDeleted", filesToDelete.Count);

            // Delete Folders - deleting depth-first. Deleting a folder will cascade delete all child folders anyways, but this will
            // allow us to handle deletion failures where we only keep track of the topmost folders that could only
            // NOT get deleted
            foldersToDelete.Sort();
            // Sorting then reversing puts children before parents: A, A\B and A\B\C become A\B\C,
            // A\B, A.
            foldersToDelete.Reverse();

            foreach (var folderDelete in foldersToDelete)
            {
                _localDirectoryState.DeleteFolder(folderDelete, false);
                _localDb.DeleteFolder(folderDelete);
            }
            syncStat.AddStat("FoldersDeleted", foldersToDelete.Count);

            // Create folders
            foreach (var folderCreate in foldersToCreate)
            {
                // Folders are created only after the deletions, so a folder moved on the service
                // is removed at its old path before it appears at the new one.
                _localDirectoryState.CreateFolder(folderCreate);
            }
            syncStat.AddStat("FoldersCreated", foldersToCreate.Count);

            // Execute moves and download new files
            foreach (var moveEntry in filesToCreateNewFile)
            {
                // The parked file reaches its new path and is unhidden, and its new write time is
                // stored so the next scan does not take the move as a local edit.
                _localDirectoryState.MoveFile(moveEntry.Item1, moveEntry.Item2);
                _localDirectoryState.UnhideFile(moveEntry.Item2);
                _localDb.UpdateFileLastWriteTime(moveEntry.Item2, _localDirectoryState.GetLastWriteTime(moveEntry.Item2));
            }
            syncStat.AddStat("FilesMoved", filesToCreateNewFile.Count);

            // Downloads run after folder creation, so their target folders have been created.
            DownloadFiles(filesToDownload, syncStat);

            // Lock flags are applied after downloads so files just written get them; files flagged
            // LockedToMe are made read-only, the rest lose the read-only attribute, and paths not
            // on disk, such as a failed download, are skipped.
            foreach (var fileLock in filesToLock)
            {
                if (_localDirectoryState.FileExists(fileLock))
                {
                    _localDirectoryState.SetReadOnly(fileLock);
                }
            }

            foreach (var fileLock in filesToUnlock)
            {
                if (_localDirectoryState.FileExists(fileLock) && _localDirectoryState.IsFileReadOnly(fileLock))
                {
                    _localDirectoryState.UnSetReadOnly(fileLock);
                }
            }

            // Sync Locally Changed Data
            SyncLocallyDeletedFolders(locallyDeletedFolders, folderPathToData, syncStat);
            // Local deletions and edits are pushed only now, after planning has removed from these
            // collections every entry that a remote change settled, so such items are not pushed
            // as well.
            SyncLocallyDeletedFiles(locallyDeletedFolders, locallyDeletedFiles, syncStat);
            SyncLocallyModifiedFiles(locallyModifiedFiles, filePathToChecksumMap, syncStat);

            // Runs after every local change this run made itself and before the passes that go
            // through the Folders and Files lists.
            _localDirectoryState.GetAllLocalFilesAndFolders(folderId);

            // Folders are created before files so a new local file can find its newly created
            // parent in folderPathToData.
            SyncLocallyCreatedFolders(folderId, folderPathToData, foldersToSyncSet, syncStat);
            SyncLocallyCreatedFiles(filePathToData, folderPathToData, foldersToSyncSet, syncStat);

            // Reached only when nothing threw; the stored stamp becomes the start of the next
            // delta listing.
            _localDb.InsertSyncRunTime(newLastSyncTime, null);
            syncStat.StopStopwatch("total");
        }

        /// <summary>
        /// Reconciles the sync roots stored in the database with those the service lists for
        /// folderId. A listed root at a new path is a move when its instance id is known (row
        /// updated, folder moved on disk) and an insert otherwise, and both set needsFreshSync; a
        /// known path with an unknown instance id only updates the row; a known root missing on
        /// disk has its rows cleared and sets needsFreshSync. Stored roots no longer listed lose
        /// their rows and their local folders.
        /// </summary>
        private void ProcessSyncFolders(string folderId, HashSet<string> foldersToSyncSet, Dictionary<string, string> instancesToFolders, ref bool needsFreshSync, SyncStatistics syncStat)
        {
            var folderPathSet = new HashSet<string>();
            var instanceToPath = new Dictionary<string, string>();
            // Both collections built here compare paths with case, unlike the path maps in
            // ProcessMain.
            foreach (var nameValueCollection in _localDb.GetSyncFolders())
            {
                folderPathSet.Add(nameValueCollection["folder"]);
                instanceToPath[nameValueCollection["instanceId"]] = nameValueCollection["folder"];
            }

            var syncFoldersMoveList = new List<Tuple<string, string>>();
            // Starts as every stored root; each root the service still lists is removed, and what
            // remains is deleted below.
            var deleteSyncFolders = new HashSet<string>(folderPathSet);
            foreach (var syncFolder in _projectShareService.GetSyncFolders(folderId))
            {
                foldersToSyncSet.Add(syncFolder.FullPath);
                // Add throws when the service lists one instance id twice, which ends the run
                // through the catch in Process.
                instancesToFolders.Add(syncFolder.InstanceId, syncFolder.FullPath);
                if (!folderPathSet.Contains(syncFolder.FullPath))
                {
                    if (instanceToPath.ContainsKey(syncFolder.InstanceId))
                    {
                        var oldFolderName = instanceToPath[syncFolder.InstanceId];
                        _localDb.UpdateSyncFolder(syncFolder.InstanceId, syncFolder.FullPath);
                        // The disk move waits until all roots are read, so every row change for
                        // the roots is made before any folder moves.
                        syncFoldersMoveList.Add(new Tuple<string, string>(oldFolderName, syncFolder.FullPath));
                    }
                    else
                    {
                        _localDb.InsertSyncFolder(syncFolder.InstanceId, syncFolder.FullPath);
                    }

                    needsFreshSync = true;
                }
                else if (!instanceToPath.ContainsKey(syncFolder.InstanceId))
                {
                    // Same path under a new instance id: only the row is updated, without a full
                    // listing.
                    _localDb.UpdateSyncFolder(syncFolder.InstanceId, syncFolder.FullPath);
                }
                else if (!_localDirectoryState.FolderExists(syncFolder.FullPath))
                {
                    //Outside(TM) change of sync folder location - fully reset state on the nested sync
                    _localDb.CleanupByPath(syncFolder.FullPath);
                    needsFreshSync = true;
                }

                deleteSyncFolders.Remove(syncFolder.FullPath);
            }

            foreach (var moveEntry in syncFoldersMoveList)
            {
                _localDirectoryState.MoveFolder(moveEntry.Item1, moveEntry.Item2);
            }
            syncStat.AddStat("RootFoldersMoved", syncFoldersMoveList.Count);

            // Rows under the path go first, then the local folder, and last the root's own row.
            foreach (var deleteEntry in deleteSyncFolders)
            {
                _localDb.CleanupByPath(deleteEntry);
                _localDirectoryState.DeleteFolder(deleteEntry, true);
                _localDb.DeleteSyncFolder(deleteEntry);
            }
            syncStat.AddStat("RootFoldersDeleted", deleteSyncFolders.Count);
        }

        /// <summary>
        /// Loads every folder row into the path and instance id maps and records as locally deleted
        /// each row whose folder is gone from disk; such entries are pushed to the service later
        /// unless the remote listing settles them first.
        /// </summary>
        private void ProcessLocalFolders(Dictionary<string, FolderData> folderPathToData, Dictionary<string, string> folderInstanceIdToPathMap, SortedDictionary<string, string> locallyDeletedFolders)
        {
            foreach (var nameValueCollection in _localDb.GetFolders())
            {
                var path = nameValueCollection["path"];
                folderPathToData[path] = new FolderData { ModifiedTimestamp = nameValueCollection["timestamp"], InstanceId = nameValueCollection["instanceId"] };
                folderInstanceIdToPathMap[nameValueCollection["instanceId"]] = path;
                if (!_localDirectoryState.FolderExists(path))
                {
                    locallyDeletedFolders.Add(path, nameValueCollection["instanceId"]);
                }
            }
        }

        /// <summary>
        /// Loads every file row and compares it with the disk, sorting each file into one of four
        /// outcomes: a pending download is queued again, a changed file is marked modified, a
        /// touched but identical file has its row refreshed, and a missing file is marked deleted.
        /// Write time is compared first and the MD5 is taken only when it differs, so untouched
        /// files are never hashed.
        /// </summary>
        private void ProcessLocalFiles(Dictionary<string, FileData> filePathToData, Dictionary<string, string> fileInstanceIdToPathMap, Dictionary<string, string> filePathToChecksumMap, SortedDictionary<string, string> locallyDeletedFiles, Dictionary<string, string> locallyModifiedFiles, Dictionary<string, SyncFile> filesToDownload)
        {
            foreach (var nameValueCollection in _localDb.GetFiles())
            {
                var path = nameValueCollection["path"];
                filePathToData[path] = new FileData { ModifiedTimestamp = nameValueCollection["timestamp"], InstanceId = nameValueCollection["instanceId"] };
                fileInstanceIdToPathMap[nameValueCollection["instanceId"]] = path;
                filePathToChecksumMap[path] = nameValueCollection["checksum"];
                // A row flagged needsDownload is queued again when the file is missing or its
                // write time still equals the stored one; with a different write time it falls to
                // the next branch and is treated as a local edit instead.
                if (nameValueCollection["needsDownload"] == "1" && (!_localDirectoryState.FileExists(path) || _localDirectoryState.GetLastWriteTime(path) == long.Parse(nameValueCollection["lastWriteTime"])))
                {
                    //need to download last recorded version again (a previous download was aborted / path correction)
                    filesToDownload.Add(nameValueCollection["path"], new SyncFile { FileName = Path.GetFileName(nameValueCollection["path"]), InstanceId = nameValueCollection["instanceId"], ModifiedTimeStamp = nameValueCollection["timestamp"], Path = Path.GetDirectoryName(nameValueCollection["path"]), Checksum = nameValueCollection["checksum"] });
                }
                else if (_localDirectoryState.FileExists(path) && _localDirectoryState.GetLastWriteTime(path) != long.Parse(nameValueCollection["lastWriteTime"]))
                {
                    var checksum = _localDirectoryState.GetFileMD5(path);
                    if (checksum != nameValueCollection["checksum"])
                    {
                        // The fresh checksum replaces the stored one in the map, and the upload
                        // later sends and stores it.
                        filePathToChecksumMap[path] = checksum;
                        locallyModifiedFiles.Add(path, nameValueCollection["instanceId"]);
                    }
                    else
                    {
                        //Touched, but not changed. Update db.
                        _localDb.UpdateFile(path, nameValueCollection["timestamp"], nameValueCollection["instanceId"], nameValueCollection["acccessUrl"], _localDirectoryState.GetLastWriteTime(path), checksum, nameValueCollection["needsDownload"] == "1", nameValueCollection["deltaAccessUrl"], nameValueCollection["locked"] == "1");
                    }
                }
                else if (!_localDirectoryState.FileExists(path))
                {
                    // Reached only for a file missing from disk whose row is not flagged
                    // needsDownload; a flagged missing file is queued again instead.
                    locallyDeletedFiles.Add(path, nameValueCollection["instanceId"]);
                }
            }
        }

        /// <summary>
        /// Turns each remote folder record into row updates and pending folder creates or deletes.
        /// Records outside every sync root, not newer than the stored row, or whose full local path
        /// is too long are skipped, the first kind also queuing a known local copy for deletion. A
        /// live record is created on disk if missing and stored; a deleted record removes the local
        /// folder only when the stored row has the same instance id, so another folder now at that
        /// path is left alone.
        /// </summary>
        private void ProcessFolders(List<SyncFolder> foldersList, Dictionary<string, FolderData> folderPathToData, HashSet<string> foldersToSyncSet, HashSet<string> takenPaths, Dictionary<string, string> folderInstanceIdToPathMap, HashSet<string> duplicatePaths, SortedDictionary<string, string> locallyDeletedFolders, List<string> foldersToCreate, List<string> foldersToDelete, SyncStatistics syncStat)
        {
            syncStat.StartStopwatch("ProcessingFolders");
            foreach (var syncFolder in foldersList)
            {
                // A null FolderName leaves the path as Path alone.
                var currFolderPath = Path.Combine(syncFolder.Path, syncFolder.FolderName == null ? "" : syncFolder.FolderName);
                if (!FolderMustBeSynced(currFolderPath, foldersToSyncSet))
                {
                    //Orphaned folder - remove and skip
                    if (folderInstanceIdToPathMap.ContainsKey(syncFolder.InstanceId))
                    {
                        //Weird cascading effects of this process, this check makes sure that we remove the path if it was not removed as a cascade from a parent path
                        var systemPath = folderInstanceIdToPathMap[syncFolder.InstanceId];
                        foldersToDelete.Add(systemPath);
                    }
                    continue;
                }

                //Duplication issue only matters if the files are not supposed to be deleted, there will be multiple instance IDs
                if (!syncFolder.Deleted)
                {
                    if (duplicatePaths.Contains(currFolderPath))
                    {
                        _logAction($"Duplicate folder detected: {currFolderPath}");
                    }
                    else
                    {
                        duplicatePaths.Add(currFolderPath);
                    }
                }

                // The ordinal string comparison orders stamps by time when both share one
                // fixed-width format such as the round-trip form; an equal stamp also counts as no
                // change.
                if (folderPathToData.ContainsKey(currFolderPath) && string.Compare(syncFolder.ModifiedTimeStamp, folderPathToData[currFolderPath].ModifiedTimestamp, StringComparison.Ordinal) <= 0)
                {
                    //timestamp in system is not older, no change needed
                    continue;
                }

                // A known instance id at a different path, ignoring case, means the folder moved:
                // the old path is queued for deletion and dropped from the map, so the new path is
                // inserted below as a new row.
                if (folderInstanceIdToPathMap.ContainsKey(syncFolder.InstanceId) && folderInstanceIdToPathMap[syncFolder.InstanceId].ToLower() != currFolderPath.ToLower())
                {
                    //folder has been moved, need to delete original folder, create new in the new path and write it into the db
                    var systemPath = folderInstanceIdToPathMap[syncFolder.InstanceId];
                    foldersToDelete.Add(systemPath);
                    if (folderPathToData.ContainsKey(systemPath)) folderPathToData.Remove(systemPath);
                }

                // Local length check
                var fullpath = _localDirectoryState.GetPathInSystem(currFolderPath);
                // A full path of 248 characters or more is skipped and counted as a failure; the
                // record stays unstored, so a later listing that includes it tries again.
                if (fullpath.Length >= 248)
                {
                    _logAction($"Path too long for Windows File System: {currFolderPath}");
                    syncStat.AddStat("Failure", 1);
                    continue;
                }

                if (!syncFolder.Deleted)
                {
                    takenPaths.Add(currFolderPath);
                    if (!_localDirectoryState.FolderExists(currFolderPath))
                    {
                        foldersToCreate.Add(currFolderPath);
                    }
                    if (folderPathToData.ContainsKey(currFolderPath))
                    {
                        // A folder still present on the service is no longer pushed as a local
                        // deletion; the create above restores it on disk.
                        if (locallyDeletedFolders.ContainsKey(currFolderPath))
                        {
                            locallyDeletedFolders.Remove(currFolderPath);
                        }
                        folderPathToData[currFolderPath] = new FolderData { ModifiedTimestamp = syncFolder.ModifiedTimeStamp, InstanceId = syncFolder.InstanceId };
                        _localDb.UpdateFolder(currFolderPath, syncFolder.InstanceId, syncFolder.ModifiedTimeStamp);
                    }
                    else
                    {
                        _localDb.InsertFolder(currFolderPath, syncFolder.InstanceId, syncFolder.ModifiedTimeStamp);
                        folderPathToData[currFolderPath] = new FolderData { ModifiedTimestamp = syncFolder.ModifiedTimeStamp, InstanceId = syncFolder.InstanceId };
                    }
                }
                else if (folderPathToData.ContainsKey(currFolderPath) && folderPathToData[currFolderPath].InstanceId == syncFolder.InstanceId)
                {
                    // Deleted on both sides: only the local removal remains, so no delete is sent
                    // to the service.
                    if (locallyDeletedFolders.ContainsKey(currFolderPath))
                    {
                        locallyDeletedFolders.Remove(currFolderPath);
                    }
                    foldersToDelete.Add(currFolderPath);
                    folderPathToData.Remove(currFolderPath);
                }
            }
            syncStat.StopStopwatch("ProcessingFolders");
        }

        /// <summary>
        /// Turns each remote file record into row updates and pending downloads, moves, deletes and
        /// lock changes, and raises newLastSyncTime to the newest remote stamp. A first pass
        /// collects the paths of all live files so conflict copies avoid every one, not only those
        /// already handled. In the second pass a record can cancel a local change it overrides by
        /// removing it from locallyDeletedFiles or locallyModifiedFiles, so that change is not
        /// pushed afterwards.
        /// </summary>
        private void ProcessFiles(List<SyncFile> filesList, Dictionary<string, FileData> filePathToData, ref string newLastSyncTime, HashSet<string> foldersToSyncSet, HashSet<string> takenPaths, Dictionary<string, string> fileInstanceIdToPathMap, HashSet<string> duplicatePaths, Dictionary<string, string> filePathToChecksumMap, SortedDictionary<string, string> locallyDeletedFiles, Dictionary<string, string> locallyModifiedFiles, Dictionary<string, SyncFile> filesToDownload, List<Tuple<string, string>> filesToMove, List<string> filesToDelete, List<string> filesToLock, List<string> filesToUnlock, SyncStatistics syncStat)
        {

            syncStat.StartStopwatch("ProcessingFiles");
            foreach (var folderFile in filesList)
            {
                var currFilePath = Path.Combine(folderFile.Path, folderFile.FileName);
                if (!FolderMustBeSynced(currFilePath, foldersToSyncSet))
                {
                    //Orphaned folder - remove and skip
                    continue;
                }

                if (!folderFile.Deleted)
                {
                    takenPaths.Add(currFilePath);
                }
            }

            foreach (var folderFile in filesList)
            {
                var currFilePath = Path.Combine(folderFile.Path, folderFile.FileName);
                if (!FolderMustBeSynced(currFilePath, foldersToSyncSet))
                {
                    //Orphaned folder - remove and skip
                    if (fileInstanceIdToPathMap.ContainsKey(folderFile.InstanceId))
                    {
                        //Weird cascading effects of this process, this check makes sure that we remove the path if it was not removed as a cascade from a parent path
                        var systemPath = fileInstanceIdToPathMap[folderFile.InstanceId];
                        filesToDelete.Add(systemPath);
                    }
                    continue;
                }

                //Duplication issue only matters if the files are not supposed to be deleted, there will be multiple instance IDs
                if (!folderFile.Deleted)
                {
                    if (duplicatePaths.Contains(currFilePath))
                    {
                        _logAction($"Duplicate file detected: {currFilePath}");
                    }
                    else
                    {
                        duplicatePaths.Add(currFilePath);
                    }
                }

                // Prep for next sync - server-relative
                if (string.Compare(folderFile.ModifiedTimeStamp, newLastSyncTime, StringComparison.Ordinal) > 0)
                {
                    // Keeping the largest stamp makes the next delta start on the service's own
                    // clock; records skipped as unchanged below still count, since this check runs
                    // first.
                    newLastSyncTime = folderFile.ModifiedTimeStamp;
                }

                // Stored stamp equal or newer: nothing to do for this record.
                if (filePathToData.ContainsKey(currFilePath) && string.Compare(folderFile.ModifiedTimeStamp, filePathToData[currFilePath].ModifiedTimestamp, StringComparison.Ordinal) <= 0)
                {
                    //timestamp in system is not older, no change needed
                    continue;
                }

                var newFileDownload = true;
                // A known instance id at another path means the file was moved or renamed on the
                // service; this path comparison keeps case.
                if (fileInstanceIdToPathMap.ContainsKey(folderFile.InstanceId) && fileInstanceIdToPathMap[folderFile.InstanceId] != currFilePath)
                {
                    //file has been moved & renamed
                    var systemPath = fileInstanceIdToPathMap[folderFile.InstanceId];

                    //File that was deleted both locally & remotely - remove and treat as new file
                    if (!locallyDeletedFiles.ContainsKey(systemPath))
                    {
                        //Protect against outside name change when transitioning the file sync from locally changed to server change.
                        if (folderFile.Checksum != "" && filePathToChecksumMap[systemPath] == folderFile.Checksum)
                        {
                            //Still unmodified - move paths.
                            if (locallyModifiedFiles.ContainsKey(systemPath))
                            {
                                locallyModifiedFiles.Remove(systemPath);
                            }
                            // Second check for system length limit because of name length - could still fail because of this check
                            if (_localDirectoryState.GetPathInSystem(currFilePath).Length < 260)
                            {
                                // Matching checksums mean the local file already holds the remote
                                // content, so it is moved rather than downloaded; if the new full
                                // path would reach 260 characters the old file is deleted instead
                                // and the length check below skips the record.
                                filesToMove.Add(new Tuple<string, string>(systemPath, currFilePath));
                                filePathToChecksumMap[currFilePath] = folderFile.Checksum;
                                newFileDownload = false;
                            }
                            else
                            {
                                filesToDelete.Add(systemPath);
                            }
                        }
                        else
                        {
                            // Content differs: an edited local copy keeps its file on disk and
                            // only loses its row and edit flag, while an unedited one is deleted;
                            // either way the new path is downloaded below.
                            if (locallyModifiedFiles.ContainsKey(systemPath))
                            {
                                locallyModifiedFiles.Remove(systemPath);
                                _localDb.DeleteFile(systemPath);
                            }
                            else
                            {
                                filesToDelete.Add(systemPath);
                            }
                        }

                        if (filePathToData.ContainsKey(systemPath)) filePathToData.Remove(systemPath);
                    }
                    else
                    {
                        // Moved on the service and deleted locally: the old row is forgotten, no
                        // delete is pushed, and the new path is handled as a new file.
                        _localDb.DeleteFile(systemPath);
                        locallyDeletedFiles.Remove(systemPath);
                        filePathToData.Remove(systemPath);
                    }
                }

                // Local length check
                var fullpath = _localDirectoryState.GetPathInSystem(currFilePath);
                // Full paths of 260 characters or more are skipped as failures; a skipped record
                // is retried on a later listing.
                if (fullpath.Length >= 260)
                {
                    _logAction($"File path too long for Windows File System: {currFilePath}");
                    syncStat.AddStat("Failure", 1);
                    continue;
                }

                if (!folderFile.Deleted)
                {
                    //File unknown but present locally, or modified locally and on the server
                    if (!filePathToData.ContainsKey(currFilePath) && _localDirectoryState.FileExists(currFilePath) || locallyModifiedFiles.ContainsKey(currFilePath) && string.Compare(folderFile.ModifiedTimeStamp, filePathToData[currFilePath].ModifiedTimestamp, StringComparison.Ordinal) > 0)
                    {
                        // Conflict case: the file is on disk at a path with no row, or was edited
                        // locally and also changed remotely. The cached checksum is used when
                        // present, otherwise the disk file is hashed.
                        var systemChecksum = filePathToChecksumMap.ContainsKey(currFilePath) ? filePathToChecksumMap[currFilePath] : _localDirectoryState.GetFileMD5(currFilePath);
                        if (systemChecksum != folderFile.Checksum)
                        {
                            //File changed online & locally - create clone to preserve both
                            var cloneName = CreateCloneName(folderFile, takenPaths);

                            // The local version is cloned to a free name such as "report (2).txt"
                            // so it survives the download to the original path.
                            _localDirectoryState.CloneFile(currFilePath, cloneName);
                        }
                        else
                        {
                            //File changed on the server, but equals the local checksum. Update db timestamp.
                            newFileDownload = false;
                        }
                        // Either way the local edit is settled here and is not uploaded.
                        if (locallyModifiedFiles.ContainsKey(currFilePath))
                        {
                            locallyModifiedFiles.Remove(currFilePath);
                        }
                    }

                    if (filePathToData.ContainsKey(currFilePath))
                    {
                        if (locallyDeletedFiles.ContainsKey(currFilePath))
                        {
                            //File exists on the server (we know it does because of filePathData above), file was also locally deleted, need to re-download
                            locallyDeletedFiles.Remove(currFilePath);
                            filesToDownload[currFilePath] = folderFile; // Bypasses the checksum check
                        }
                        else if (folderFile.Checksum == "" || filePathToChecksumMap[currFilePath] != folderFile.Checksum)
                        {
                            //Updated file - verify checksum and download/update
                            filesToDownload[currFilePath] = folderFile;
                        }
                        else
                        {
                            //This is purely a metadata update
                            newFileDownload = false;
                        }

                        // A path queued for deletion, for example because another record moved
                        // away from it, is kept since it is live on the service.
                        if (filesToDelete.Contains(currFilePath)) filesToDelete.Remove(currFilePath);

                        // needsDownload stays true until a download succeeds, so an interrupted
                        // run has the file queued again from the database next time.
                        _localDb.UpdateFile(currFilePath, folderFile.ModifiedTimeStamp, folderFile.InstanceId, folderFile.AccessUrl, _localDirectoryState.GetLastWriteTime(currFilePath), folderFile.Checksum, newFileDownload, folderFile.DeltaAccessUrl, folderFile.Locked);
                    }
                    else
                    {
                        //Unknown file
                        _localDb.InsertFile(currFilePath, folderFile.ModifiedTimeStamp, folderFile.InstanceId, folderFile.AccessUrl, _localDirectoryState.GetLastWriteTime(currFilePath), folderFile.Checksum, newFileDownload, folderFile.DeltaAccessUrl, folderFile.Locked);
                        // An unknown path whose local content already matches gets its row without
                        // a download.
                        if (newFileDownload)
                        {
                            filesToDownload[currFilePath] = folderFile;
                        }
                    }
                    // Updating the maps lets later records in the same listing see this one.
                    filePathToData[currFilePath] = new FileData { ModifiedTimestamp = folderFile.ModifiedTimeStamp, InstanceId = folderFile.InstanceId };
                    fileInstanceIdToPathMap[folderFile.InstanceId] = currFilePath;
                    // An empty remote checksum leaves the known checksum in place.
                    if (folderFile.Checksum != "") filePathToChecksumMap[currFilePath] = folderFile.Checksum;

                    if (folderFile.LockedToMe) filesToLock.Add(currFilePath);
                    else filesToUnlock.Add(currFilePath);
                }
                else if (filePathToData.ContainsKey(currFilePath) && filePathToData[currFilePath].InstanceId == folderFile.InstanceId)
                {
                    // Deleted on both sides: only the row goes.
                    if (locallyDeletedFiles.ContainsKey(currFilePath))
                    {
                        filePathToData.Remove(currFilePath);
                        locallyDeletedFiles.Remove(currFilePath);
                        _localDb.DeleteFile(currFilePath);
                    }
                    else
                    {
                        filesToDelete.Add(currFilePath);
                    }
                    // A remote deletion wins over a pending local edit or download of the same
                    // file.
                    if (locallyModifiedFiles.ContainsKey(currFilePath))
                    {
                        locallyModifiedFiles.Remove(currFilePath);
                    }
                    if (filesToDownload.ContainsKey(currFilePath))
                    {
                        filesToDownload.Remove(currFilePath);
                    }
                }
            }
            syncStat.StopStopwatch("ProcessingFiles");
        }

        /// <summary>
        /// Downloads each queued file to its full local path. Entries queued from the database
        /// carry no AccessUrl, so the file is first looked up by instance id and skipped when the
        /// lookup returns null. A failed transfer is logged and counted and the row keeps
        /// needsDownload, so the next run queues it again; a successful one stores the new write
        /// time with needsDownload cleared, which keeps the next scan from taking the fresh file as
        /// a local edit.
        /// </summary>
        private void DownloadFiles(Dictionary<string, SyncFile> filesToDownload, SyncStatistics syncStat)
        {
            foreach (var downloadEntry in filesToDownload)
            {
                var file = downloadEntry.Value;
                var currFilePath = Path.Combine(file.Path, file.FileName);
                _logAction($"Downloading {currFilePath}");

                if (file.AccessUrl == null)
                {
                    var synFile = _projectShareService.GetFile(file.InstanceId);
                    if (synFile == null)
                    {
                        continue;
                    }
                    file.AccessUrl = synFile.AccessUrl;
                    file.DeltaAccessUrl = synFile.DeltaAccessUrl;
                }
                var systemPath = _localDirectoryState.GetPathInSystem(currFilePath);

                // Actual failing point
                var canDownload = true;
                try
                {
                    IStatistics downloadStats = _dft.DownloadFile(file.AccessUrl, file.DeltaAccessUrl, systemPath);
                    _logAction($"Download succeeded for {systemPath}. Stats: {downloadStats}");
                }
                catch (Exception e)
                {
                    _logAction($"Download failed for {systemPath} with error: {e}");
                    canDownload = false;
                    syncStat.IncStat("FilesDownloadFailures");
                }

                if (!canDownload)
                {
                    continue;
                }

                var posixLocalTimestamp = _localDirectoryState.GetLastWriteTime(currFilePath);
                _localDb.UpdateFile(currFilePath, file.ModifiedTimeStamp, file.InstanceId, file.AccessUrl, posixLocalTimestamp, file.Checksum, false, file.DeltaAccessUrl, file.Locked);
                syncStat.IncStat("FilesDownloaded");
            }
        }

        /// <summary>
        /// Pushes local folder deletions to the service. When the direct parent is also locally
        /// deleted no request is sent and the row is dropped at once; otherwise the row is dropped
        /// only when the service reports success, so a refused delete is tried again next run.
        /// </summary>
        private void SyncLocallyDeletedFolders(SortedDictionary<string, string> locallyDeletedFolders, Dictionary<string, FolderData> folderPathToData, SyncStatistics syncStat)
        {
            foreach (var pair in locallyDeletedFolders)
            {
                if (IsParentDeleted(pair.Key, locallyDeletedFolders) || _projectShareService.DeleteFolder(pair.Value))
                {
                    _localDb.DeleteFolder(pair.Key);
                    if (folderPathToData.ContainsKey(pair.Key)) folderPathToData.Remove(pair.Key);
                    syncStat.IncStat("LocallyDeletedFolders");
                }
            }
        }

        /// <summary>
        /// Same rule for files: a file whose direct parent folder is locally deleted is dropped
        /// without a request, others only after the service confirms.
        /// </summary>
        private void SyncLocallyDeletedFiles(SortedDictionary<string, string> locallyDeletedFolders, SortedDictionary<string, string> locallyDeletedFiles, SyncStatistics syncStat)
        {
            foreach (var pair in locallyDeletedFiles)
            {
                if (IsParentDeleted(pair.Key, locallyDeletedFolders) || _projectShareService.DeleteFile(pair.Value))
                {
                    _localDb.DeleteFile(pair.Key);
                    syncStat.IncStat("LocallyDeletedFiles");
                }
            }
        }

        /// <summary>
        /// Uploads each locally edited file to the instance it belongs to. A file above
        /// SingleFileSizeLimit, a null lookup or a failed upload skips the file with its row
        /// unchanged, so the edit is found again next run. After the upload the checksum and size
        /// are sent as metadata, and only when that call succeeds does the row get the service's
        /// new timestamp, the write time and the checksum.
        /// </summary>
        private void SyncLocallyModifiedFiles(Dictionary<string, string> locallyModifiedFiles, Dictionary<string, string> filePathToChecksumMap, SyncStatistics syncStat)
        {
            foreach (var pair in locallyModifiedFiles)
            {
                var systemPath = _localDirectoryState.GetPathInSystem(pair.Key);
                if (_localDirectoryState.GetFileSize(pair.Key) > _limits.SingleFileSizeLimit)
                {
                    _logAction($"Modified file {systemPath} is larger than {_limits.SingleFileSizeLimit} bytes and will not be uploaded.");
                    syncStat.AddStat("Failure", 1);
                    continue;
                }
                var file = _projectShareService.GetFile(pair.Value);
                if (file == null)
                {
                    continue;
                }

                // Failure case
                try
                {
                    IStatistics dftStats = _dft.UploadFile(file.AccessUrl, file.DeltaAccessUrl, systemPath);
                    _logAction($"Modified file upload succeeded for {pair.Key}. Stats: {dftStats}");
                }
                catch (Exception e)
                {
                    _logAction($"Upload failed for {systemPath} with error: {e}");
                    syncStat.IncStat("ModifiedFilesUploadFailures");
                    continue;
                }

                // This code doesn't get hit if an exception happens
                var posixLocalTimestamp = _localDirectoryState.GetLastWriteTime(pair.Key);
                // The checksum comes from the scan in ProcessLocalFiles, taken before the upload.
                file.Checksum = filePathToChecksumMap[pair.Key];
                file.Size = _localDirectoryState.GetFileSize(pair.Key);
                if (!_projectShareService.UpdateFileMetadata(file, out string newTimestamp))
                {
                    continue;
                }
                _localDb.UpdateFile(pair.Key, newTimestamp, pair.Value, file.AccessUrl, posixLocalTimestamp, filePathToChecksumMap[pair.Key], false, file.DeltaAccessUrl, file.Locked);
                syncStat.IncStat("ModifiedFilesUploads");
            }
        }

        /// <summary>
        /// Creates on the service each local folder that has no row and lies inside a sync root.
        /// The loop stops at the first such folder once the known folder count reaches
        /// FoldersPerProjectLimit; with a limit of 500 and 500 known folders nothing is created. A
        /// parent must be the project root or have an instance id in folderPathToData, which
        /// includes folders created earlier in this loop.
        /// </summary>
        private void SyncLocallyCreatedFolders(string folderId, Dictionary<string, FolderData> folderPathToData, HashSet<string> foldersToSyncSet, SyncStatistics syncStat)
        {
            foreach (var folder in _localDirectoryState.Folders)
            {
                if (folderPathToData.Keys.Contains(folder))
                {
                    //Folder already exists on service, no need to re-upload
                    continue;
                }

                if (!FolderMustBeSynced(folder, foldersToSyncSet))
                {
                    continue;
                }
                if (folderPathToData.Count >= _limits.FoldersPerProjectLimit)
                {
                    _logAction($"{_limits.FoldersPerProjectLimit} folders per project limit reached. New folders will not be synchronized");
                    syncStat.AddStat("Failure", 1);
                    break;
                }

                var syncFolder = new SyncFolder { FolderName = Path.GetFileName(folder), Path = Path.GetDirectoryName(folder) };
                // A parent path equal to folderId uses folderId itself as the parent instance id;
                // a parent without a row skips the folder.
                string parentInstanceId = syncFolder.Path == folderId ? folderId : folderPathToData.ContainsKey(syncFolder.Path) ? folderPathToData[syncFolder.Path].InstanceId : null;
                if (parentInstanceId == null)
                {
                    //Parent does not exist in the service
                    continue;
                }
                if (!_projectShareService.CreateFolder(syncFolder, parentInstanceId, out string newInstanceId))
                {
                    continue;
                }
                // The new row and map entry let child folders and new files inside it be created
                // in the same run.
                _localDb.InsertFolder(folder, newInstanceId, syncFolder.ModifiedTimeStamp);
                folderPathToData[folder] = new FolderData { ModifiedTimestamp = syncFolder.ModifiedTimeStamp, InstanceId = newInstanceId };
                syncStat.IncStat("LocallyFoldersCreated");
            }
        }

        /// <summary>
        /// Uploads each local file without a row that lies inside a sync root and in a folder known
        /// to the service. The first loop totals the sizes of files that already have rows, and
        /// each candidate is added to that total; a file is skipped when it alone exceeds
        /// SingleFileSizeLimit or the total would exceed ProjectFileSizeLimit, as known files of 90
        /// plus a new one of 20 give 110 against a limit of 100. A row is inserted only after the
        /// record is created, the content transferred and the upload confirmed.
        /// </summary>
        private void SyncLocallyCreatedFiles(Dictionary<string, FileData> filePathToData, Dictionary<string, FolderData> folderPathToData, HashSet<string> foldersToSyncSet, SyncStatistics syncStat)
        {
            long bytes = 0;
            foreach (var file in _localDirectoryState.Files)
            {
                if (filePathToData.ContainsKey(file))
                    bytes += _localDirectoryState.GetFileSize(file);
            }


            foreach (var file in _localDirectoryState.Files)
            {
                try
                {
                    if (filePathToData.ContainsKey(file))
                    {
                        //File already exists on service, no need to re-upload
                        continue;
                    }

                    if (!FolderMustBeSynced(file, foldersToSyncSet))
                    {
                        continue;
                    }

                    var folder = Path.GetDirectoryName(file);
                    if (folder == null || !folderPathToData.ContainsKey(folder))
                    {
                        //The subscribers own folders should be orphaned at other places
                        continue;
                    }

                    var systemPath = _localDirectoryState.GetPathInSystem(file);
                    var size = _localDirectoryState.GetFileSize(file);
                    if (size > _limits.SingleFileSizeLimit)
                    {
                        _logAction($"File {systemPath} is larger than {_limits.SingleFileSizeLimit} bytes and will not be uploaded.");
                        syncStat.AddStat("Failure", 1);
                        continue;
                    }

                    bytes += size;
                    if (bytes > _limits.ProjectFileSizeLimit)
                    {
                        _logAction($"Adding file {systemPath} would make project exceed {_limits.ProjectFileSizeLimit} bytes limit therefore file will not be uploaded.");
                        syncStat.AddStat("Failure", 1);
                        continue;
                    }

                    var syncFile = new SyncFile
                    {
                        Path = folder,
                        FolderId = folderPathToData[folder].InstanceId,
                        FileName = Path.GetFileName(file),
                        Size = _localDirectoryState.GetFileSize(file),
                        Checksum = _localDirectoryState.GetFileMD5(file)
                    };
                    // Creating the record first yields the instance id and the access urls the
                    // transfer needs.
                    if (!_projectShareService.CreateFile(syncFile, out string newInstanceId, out string newAccessUrl, out string newDeltaAccessUrl))
                    {
                        continue;
                    }

                    IStatistics dftStats;
                    try
                    {
                        dftStats = _dft.UploadFile(newAccessUrl, newDeltaAccessUrl, systemPath);
                        _logAction($"New file upload succeeded for {file}. Stats: {dftStats}");
                    }
                    catch (Exception e)
                    {
                        // A failed transfer deletes the record just created, so the service keeps
                        // no entry without content.
                        _projectShareService.DeleteFile(newInstanceId);
                        _logAction($"Upload failed for {systemPath} with error: {e}");
                        syncStat.IncStat("NewFilesUploadFailures");
                        continue;
                    }

                    // The returned timestamp is stored as the row's service stamp, so a later
                    // listing of the same version is not newer and is skipped.
                    if (!_projectShareService.UpdateFileUploadStatus(newInstanceId, out string timeStamp))
                    {
                        continue;
                    }
                    var writeTime = _localDirectoryState.GetLastWriteTime(file);
                    _localDb.InsertFile(file, timeStamp, newInstanceId, newAccessUrl, writeTime, syncFile.Checksum, false, newDeltaAccessUrl, false);
                    syncStat.IncStat("NewFilesUploaded");
                }
                catch (IOException e)
                {
                    // An I/O error on one file is logged and the loop moves on; other exceptions
                    // end the run through Process.
                    _logAction("Failure to add \"" + file + "\" to system. Error: " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Builds a free conflict name beside the file by inserting " (n)" before the extension,
        /// starting at 2: "A\report.txt" gives "A\report (2).txt", then "(3)" and so on until the
        /// name is neither on disk nor in takenPaths. A name without extension such as "Makefile"
        /// gives "Makefile (2)".
        /// </summary>
        public string CreateCloneName(SyncFile fileObj, HashSet<string> takenPaths)
        {
            var fileExtension = Path.GetExtension(fileObj.FileName);
            var fileNamePadded = fileObj.FileName.Substring(0, fileObj.FileName.Length - (fileExtension?.Length ?? 0)); // Gets file name without extension
            var pathPadded = Path.Combine(fileObj.Path, fileNamePadded);
            var n = 2;
            string fileClonePath;
            do
            {
                fileClonePath = $"{pathPadded} ({n}){fileExtension}";
                n++;
            } while (_localDirectoryState.FileExists(fileClonePath) || takenPaths.Contains(fileClonePath));
            return fileClonePath;
        }

        /// <summary>
        /// Returns true when the path or any ancestor, cut at each backslash, is a sync root. For
        /// "P\A\B\f.txt" with root "P\A" the checks are the full path, "P\A\B", then "P\A", which
        /// matches; the lookup keeps case.
        /// </summary>
        public bool FolderMustBeSynced(string path, HashSet<string> foldersToSyncSet)
        {
            if (foldersToSyncSet.Contains(path)) return true;

            // Iterate upwards
            string currPath = path;
            while ((currPath = getParentFolder(currPath)) != "")
            {
                if (foldersToSyncSet.Contains(currPath)) return true;
            }
            return false;
        }

        /// <summary>
        /// Cuts the path at its last backslash; a path with none yields the empty string, which
        /// ends the climb in FolderMustBeSynced.
        /// </summary>
        private string getParentFolder(string path)
        {
            int lastIndex = path.LastIndexOf("\\");
            if (lastIndex == -1)
            {
                return "";
            }
            else return path.Substring(0, lastIndex);
        }

        /// <summary>
        /// Checks whether the parent folder of a path is among the locally deleted folders.
        /// </summary>
        public bool IsParentDeleted(string path, SortedDictionary<string, string> locallyDeletedFolders)
        {
            // Only the direct parent is checked, not further ancestors.
            string parentPath = Path.GetDirectoryName(path);
            return locallyDeletedFolders.ContainsKey(parentPath);
        }

        /// <summary>
        /// A row's service timestamp and instance id as kept in folderPathToData; newer remote
        /// records are compared against this timestamp.
        /// </summary>
        private class FolderData
        {
            public string ModifiedTimestamp { get; set; }
            public string InstanceId { get; set; }
        }

        /// <summary>
        /// Same pair for files, kept in filePathToData.
        /// </summary>
        private class FileData
        {
            public string ModifiedTimestamp { get; set; }
            public string InstanceId { get; set; }
        }

        /// <summary>
        /// The service's and the local database's paths are relative paths joined with '\\' on every system, as
        /// Windows' Path joins and splits them; the system's own Path (with '/' elsewhere) would split them differently.
        /// </summary>
        private static class Path
        {
            /// <summary>
            /// Joins with one backslash after trimming trailing backslashes from the folder:
            /// ("P\A\", "f") gives "P\A\f"; an empty or null side returns the other side unchanged.
            /// </summary>
            public static string Combine(string folder, string name)
            {
                return string.IsNullOrEmpty(folder) ? name : string.IsNullOrEmpty(name) ? folder : folder.TrimEnd('\\') + "\\" + name;
            }

            /// <summary>
            /// Everything before the last backslash, or the empty string when there is none.
            /// </summary>
            public static string GetDirectoryName(string path)
            {
                int last = path.LastIndexOf('\\');
                return last < 0 ? "" : path.Substring(0, last);
            }

            /// <summary>
            /// Everything after the last backslash, or the whole string when there is none.
            /// </summary>
            public static string GetFileName(string path)
            {
                return path.Substring(path.LastIndexOf('\\') + 1);
            }

            public static string GetExtension(string path)
            {
                // Only the file name reaches the system method, so dots in folder names never
                // count as an extension.
                return System.IO.Path.GetExtension(GetFileName(path));
            }
        }
    }
}
