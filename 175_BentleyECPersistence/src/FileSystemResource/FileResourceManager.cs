using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Bentley.EC.Persistence;
using NORLANIA.EC.Persistence;
using Bentley.ECSystem;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using System.Xml;
using System.Globalization;
using Bentley.EC.Persistence.Operations;
using Bentley.Exceptions;
using Bentley.ECSystem.Operations;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// Manages file backed ECInstances.
    /// </summary>
    public class FileResourceManager : CachedResourceManager
        {
        /// <summary>
        /// Upper bound on the numeric suffix of a backup name; once the newest suffix reaches it,
        /// numbering restarts from 1.
        /// </summary>
        private const int MAXTOTALBACKUPS = 999;
        /// <summary>
        /// Default number of backups kept per file when the MaxBackups configuration node is
        /// missing or cannot be parsed.
        /// </summary>
        private const int MAXFILEBACKUPS = 3;

        /// <summary>
        /// Determines whether the specified file is managed by this resource manager.
        /// </summary>
        /// <param name="fullFilePath">Full path to the file.</param>
        /// <returns>
        /// 	<c>true</c> if the specified file is managed; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Browsing to a ManifestXmlDocument stored file system location does not return any 
        /// files because the ManifestXmlDocument is a system file. It may be possible to get
        /// a file name list to browse via the file system, but this feature of the resource
        /// manager will indentify whether the returned files can be converted into managed
        /// ECInstances (as FileBackedDescriptor instances)
        /// </remarks>
        public static bool IsManagedFile (string fullFilePath)
            {
            if (fullFilePath == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("fullFilePath"));

            // Assume the ManifestXMLDocument to be in the same directory as the full file path.
            string manifestFile = System.IO.Path.Combine (System.IO.Path.GetDirectoryName (fullFilePath), ManifestXmlDocument.MANIFEST);
            if (!System.IO.File.Exists (manifestFile))
                return false;

            // The manifest lists files by name only, so the lookup uses the file name without its
            // directory.
            ManifestXmlDocument manifestXmlDocument = new ManifestXmlDocument (manifestFile, false);
            if (manifestXmlDocument.RecordExists (System.IO.Path.GetFileName (fullFilePath)))
                {
                return true;
                }

            return false;
            }
		public static bool TryGetKeyFromFileResource(string fullFilePath, out Bentley.ECSystem.ECTypedKey key)
			{
            if (fullFilePath == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("fullFilePath"));

			// A file with no manifest record yields a null key and false rather than an exception.
			Bentley.EC.Persistence.FileSystemResource.FileMetaData fileMetaData = Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.GetFileMetaData(fullFilePath);
			if (fileMetaData != null)
				{
				key = fileMetaData.Key;
				return true;
				}
			key = null;
			return false;
			}
        /// <summary>
        /// Standard file backup file name format locally detectable by file system operations.
        /// </summary>
        /// <param name="file">The file name to test</param>
        /// <returns>True if the argument is formated as a file name indicating it is a backup of some other file</returns>
        public static bool IsBackupFileNamingConvention (string file)
            {
            if (string.IsNullOrEmpty (file))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("file"));

            // A backup name starts with "~" and has "~" in its extension, for example
            // "~report.dgn~2".
            if (System.IO.Path.GetFileName (file).StartsWith ("~", System.StringComparison.Ordinal)
                && System.IO.Path.GetExtension(file).Contains("~"))
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// Convert a backup file name to a standard file name.
        /// </summary>
        /// <param name="backupFile">The backup file location to convert from.</param>
        /// <returns>The full file name with path as if it were a standard file name</returns>
        public static string ConvertBackupFileNameToStandardFileName (string backupFile)
            {
            if (string.IsNullOrEmpty (backupFile))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("backupFile"));

            // parse the backup file name so that a textual comparison can be performed.
            string folder = System.IO.Path.GetDirectoryName (backupFile);
            string fileNameWoExt = System.IO.Path.GetFileNameWithoutExtension (backupFile);

            // Strips the leading "~" added by Backup, so "~report" becomes "report".
            if (fileNameWoExt.StartsWith ("~", StringComparison.OrdinalIgnoreCase))
                {
                fileNameWoExt = fileNameWoExt.Substring (1);
                }

            string extension = System.IO.Path.GetExtension (backupFile);
            // Cuts the extension at its last "~", so ".dgn~2" becomes ".dgn"; an extension with no
            // "~" is kept whole.
            int lastCharPosition = extension.LastIndexOf ('~');
            if (lastCharPosition > -1)
                {
                extension = extension.Substring (0, lastCharPosition);
                }

            return System.IO.Path.Combine (folder, fileNameWoExt) + extension;
            }

        /// <summary>
        /// Returns all backup files for a particular filePath.
        /// </summary>
        /// <param name="filePath">The file whose backups are to be returned.</param>
        /// <remarks>
        /// This method uses the filePath to find all backup files located in the same directory.
        /// Do not use this method with absolute local paths that must be restricted to the local cache.
        /// The method simply obeys rules so that the output can then be plausably combined with
        /// the working directory of the resource manager to obtain the
        /// backup files for a managed file.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">filePath</exception>
        /// <exception cref="System.ArgumentException">
        /// The filePath is not an absolute path or does not contain a directory and file name.
        /// </exception>
        public static IList<string> GetExistingBackupsOfFile (string filePath)
            {
            if (string.IsNullOrEmpty (filePath))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("filePath"));

            if (!System.IO.Path.IsPathRooted (filePath))
                throw ThrowingPolicy.Apply (new System.ArgumentException (filePath + " is not an absolute path."));

            // The intent of this method is to look in the temporary backup store so that a directory
            // is expected: Not a Uri, not a Share (//) and most of the rooted definition.
            string directoryPart = System.IO.Path.GetDirectoryName (filePath);
            if (string.IsNullOrEmpty (directoryPart))
                throw ThrowingPolicy.Apply (new System.ArgumentException (filePath + " does not contain a directory name."));

			string fileNamePart = System.IO.Path.GetFileName (filePath);
            if (string.IsNullOrEmpty (fileNamePart))
                throw ThrowingPolicy.Apply (new System.ArgumentException (filePath + " does not contain a file name."));

            if (!System.IO.Directory.Exists (directoryPart))
                return new List<string> ();

            // Matches names of the form "~name.ext~N", the same shape Backup writes.
            string extensionPart = System.IO.Path.GetExtension (fileNamePart);
            return System.IO.Directory.GetFiles (directoryPart, "~" + System.IO.Path.GetFileNameWithoutExtension (fileNamePart) + (string.IsNullOrEmpty (extensionPart) ? "." : extensionPart) + "~*");
            }

        /// <summary>
        /// Returns all backup files of the managed files in the directory.
        /// </summary>
        /// <param name="directoryPath">The directory.</param>
        /// <remarks>
        /// This method uses the directoryPath to find all backup files located in the directory.
        /// Do not use this method with absolute local paths that must be restricted to the local cache.
        /// The method simply obeys rules so that the output can then be plausably combined with
        /// the working directory of the resource manager to obtain the
        /// backup files for a managed file.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">directoryPath</exception>
        /// <exception cref="System.ArgumentException">
        /// The directoryPath is not an absolute path.
        /// </exception>
        public static IList<string> GetExistingBackupsOfAllFiles (string directoryPath)
            {
            if (string.IsNullOrEmpty (directoryPath))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("directoryPath"));

            if (!System.IO.Path.IsPathRooted (directoryPath))
                throw ThrowingPolicy.Apply (new System.ArgumentException (directoryPath + " is not an absolute path."));

            if (!System.IO.Directory.Exists (directoryPath))
                return new List<string> ();

            // Matches every backup in the directory, whatever file it belongs to.
            return System.IO.Directory.GetFiles (directoryPath, "~*~*");
            }

        /// <summary>
        /// Removes all backups associated with the provided managed file.
        /// </summary>
        /// <param name="filePath">The absolute file system location.</param>
        public static void PurgeBackupsOfFile (string filePath)
            {
			IList<string> files = GetExistingBackupsOfFile(filePath);
            foreach (var file in files)
                {
                System.IO.File.Delete (file);
                }
            }

        /// <summary>
        /// Removes all backups associated with the provided directory of files.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        public static void PurgeBackupsOfAllFiles(string directoryPath)
            {
			IList<string> files = GetExistingBackupsOfAllFiles (directoryPath);
            foreach (var file in files)
                {
                System.IO.File.Delete (file);
                }
            }

        /// <summary>
        /// Purges the specified file from disk. It removes the file meta data entry from the manifest xml file and
        /// entirely removes the file from the local disk cache.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <exception cref="System.ArgumentNullException">The path is null</exception>
        public static void Purge (string filePath)
            {
            if (string.IsNullOrEmpty (filePath))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("filePath"));

            // Remove the ManifestXmlDocument meta data
            if (!System.IO.Directory.Exists (System.IO.Path.GetDirectoryName (filePath)))
                return;

            // The manifest record is removed before the file so that a missing file still clears
            // its record.
            ManifestXmlDocument.RemoveFileMetaData (filePath);

            // Delete the file permanently.
            if (!System.IO.File.Exists (filePath))
                return;

            // Clears the read-only flag first, because File.Delete fails on a read-only file.
            System.IO.File.SetAttributes (filePath, System.IO.FileAttributes.Normal);
            System.IO.File.Delete (filePath);
            }

        /// <summary>
        /// Backs up the file to the same directory as the original file but with a file name that can be expected not to conflict with native user applications.
        /// This function only backs up the file if the local file has been modified since the file was last written/updated from a server retrieval.
        /// </summary>
        /// <param name="fullFilePath">A file path to a local file that may or may not exists managed by this resource manager.</param>
        /// <remarks>
        /// If the file does not exist then no file is backed up but no error is reported.
        /// If the file has not been modified since the last time it was retrieved from the repository then no file is backed up no error is reported.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">filePath</exception>
        public static void BackupLocalChanges (string fullFilePath)
            {
            if (string.IsNullOrEmpty (fullFilePath))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("fullFilePath"));

            if (!System.IO.File.Exists (fullFilePath))
                return;

            if (HasLocalFileChanged (fullFilePath))
                Backup (fullFilePath);
            }
			
        /// <summary>
        /// Backs up the file to the same directory as the original file but with a file name that can be expected not to conflict with native user applications.
        /// </summary>
        /// <param name="fullFilePath">A file path to a local file system file system.</param>
        /// <returns>Returns the file path to the backup file created</returns>
        /// <exception cref="System.ArgumentNullException">filePath</exception>
        /// <exception cref="System.ArgumentException">file is not an absolute path</exception>
        /// <exception cref="System.IO.FileNotFoundException">file does not exist and therefore cannot be backed up</exception>
        public static string Backup (string fullFilePath)
            {
            if (string.IsNullOrEmpty (fullFilePath))
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("fullFilePath"));

            if (!System.IO.Path.IsPathRooted (fullFilePath))
                throw ThrowingPolicy.Apply (new System.ArgumentException (fullFilePath + " is not an absolute path."));

            if (!System.IO.File.Exists (fullFilePath))
                throw ThrowingPolicy.Apply (new System.IO.FileNotFoundException (fullFilePath + " does not exist to backup."));

            var fileNameWOExtension = System.IO.Path.GetFileNameWithoutExtension (fullFilePath);
            var extension = System.IO.Path.GetExtension (fullFilePath);
            // A file with no extension is given "." so the backup still has a "~" inside its
            // extension; "data" backs up as "~data.~1".
            if (string.IsNullOrEmpty (extension))
                {
                extension = ".";
                }

            var folder = System.IO.Path.GetDirectoryName (fullFilePath);

            int maxBackups = MAXFILEBACKUPS;
            XmlNode node = Bentley.ECSystem.Configuration.ConfigurationRoot.SelectNode ("./MaxBackups");
            try
                {
                if (node != null)
                    maxBackups = Convert.ToInt16 (node.InnerText, CultureInfo.InvariantCulture);
                }
            catch (Exception)
                {
                maxBackups = MAXFILEBACKUPS;
                }

            // Delete the oldest backup if the number of backups already exceeds the maximum number
            // to avoid space constraint issue
            int intBackup = 0;
            IList<string> arrBackupFiles = GetExistingBackupsOfFile (fullFilePath);
            if (arrBackupFiles.Count > 0)
                {
                int count = arrBackupFiles.Count;
                List<string> listFiles = new List<string> (arrBackupFiles);
                // After sorting, the last entry carries the highest suffix and the first entry is
                // the oldest backup.
                listFiles.Sort (new FileNameComparer());
                string strLastFile = listFiles[listFiles.Count - 1];
                // Reads the number after the final "~"; for "~a.txt~3" this is 3, and the next
                // backup becomes "~a.txt~4".
                intBackup = Convert.ToInt16 (strLastFile.Substring (strLastFile.LastIndexOf ("~", System.StringComparison.Ordinal) + 1), CultureInfo.InvariantCulture);
                // At most one old backup is removed per call, so if the limit is lowered, an
                // existing surplus shrinks only gradually.
                if ( count >= maxBackups )
                    {
                    string fileToDelete = listFiles[0];
                    if ( System.IO.File.Exists( fileToDelete ) )
                        {
                        System.IO.File.SetAttributes( fileToDelete, System.IO.FileAttributes.Normal );
                        System.IO.File.Delete( fileToDelete );
                        }
                    listFiles.RemoveAt(0);
                    }
                }

            // Once the suffix reaches 999, numbering restarts at 1; the loop below steps past any
            // numbers still in use.
            if ( intBackup >= MAXTOTALBACKUPS )
				intBackup = 0;

            string destinationFileFullName;
            // Increments the suffix until the name is free, so an existing backup is never
            // overwritten.
            do
                {
                string destinationFileName = "~" + fileNameWOExtension + extension + "~" + Convert.ToString( intBackup + 1, CultureInfo.InvariantCulture );
                destinationFileFullName = System.IO.Path.Combine( folder, destinationFileName );
                intBackup++;
                }while( System.IO.File.Exists( destinationFileFullName ) );

            System.IO.File.Copy( fullFilePath, destinationFileFullName, true );
            return destinationFileFullName;
            }

        /// <summary>
        /// A file counts as changed only when both its write time and its hash differ from the
        /// manifest record; the timestamp alone is not trusted.
        /// </summary>
        internal static bool HasLocalFileChanged (FileMetaData record, string fullFilePath)
            {
            // This is local time, compared directly with the stored synchronization time.
            System.DateTime lastModifiedTime = System.IO.File.GetLastWriteTime(fullFilePath);
            bool bLocalUpdated = false;

            if (Logger.Instance.isSeverityEnabled(Logging.SEVERITY.LOG_INFO))
                {
                Logger.Instance.info("Checking " + fullFilePath + " for local update\n  Local File Time " + lastModifiedTime.ToString() + "\n  Last synchronized File Time " + record.LastUpdateTimeAtSynchronization.ToString());
                }

            // If the file modified time hasn't been equal to the one recorded before then
            // either the file is really updated or the last modified time is changed accidentally
            // for whatever reasons. Let's turn to more concrete testing - check the hash of the file.
            if ( !lastModifiedTime.Equals( record.LastUpdateTimeAtSynchronization ) )
                {
                string currentHash = FileHashGenerator.GetHash( fullFilePath, record.HashName );

                if ( record.Checksum != currentHash )
                    bLocalUpdated = true;
                else
                    {
                    // Override the last modified time to make sure they're always the same (when hash value is still the same)
                    System.IO.FileAttributes fileAttributes = System.IO.File.GetAttributes (fullFilePath);
                    // Write times cannot be set on a read-only file, so the flag is cleared for
                    // the duration of the change.
                    if ( ( fileAttributes & System.IO.FileAttributes.ReadOnly ) == System.IO.FileAttributes.ReadOnly )
                        {
                        System.IO.File.SetAttributes (fullFilePath, System.IO.FileAttributes.Normal);
                        }

                    try
                        {
                        System.IO.File.SetLastWriteTime (fullFilePath, record.LastUpdateTimeAtSynchronization);
                        }
                    catch (Exception ex)
                        {
                        Logger.Instance.error(ex.ToString());
                        }
                    finally
                        {
                        // Restore the file attrs
                        System.IO.File.SetAttributes (fullFilePath, fileAttributes);
                        }
                    }
                }
            return bLocalUpdated;
            }

        #region File system operations

        /// <summary>
        /// Determines whether the file located in the destinationFolder has been modified since the last time
        /// the file was updated (or first retrieved) from the repository.
        /// </summary>
        /// <param name="fullFilePath">The full file path.</param>
        /// <returns>
        /// True if the current file is dirty relative to the last time it was retrieved from the repository.
        /// </returns>
        public static bool HasLocalFileChanged (string fullFilePath)
            {
            if (fullFilePath == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("fullFilePath"));

            if (!System.IO.Path.IsPathRooted (fullFilePath))
                throw ThrowingPolicy.Apply (new System.ArgumentException (fullFilePath + " is not an absolute path."));

            if (!System.IO.File.Exists (fullFilePath))
                throw ThrowingPolicy.Apply (new System.IO.FileNotFoundException ("The file " + fullFilePath + " does not exist."));

            FileMetaData record = ManifestXmlDocument.GetFileMetaData (fullFilePath);
            // A file with no manifest record is treated as locally changed.
            if (record == null)
                return true;

            return HasLocalFileChanged (record, fullFilePath);
            }

        #endregion

        #region IResourceManager Members

        /// <summary>
        /// Constructor for the specified connection.
        /// </summary>
        /// <param name="connection">The session.</param>
        public FileResourceManager (RepositoryConnection connection)
            : base(connection)
            {
            }

        private static FileBackedDescriptor GetDescriptor (IECInstance instance)
            {
            if (instance == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("instance"));

            FileBackedDescriptor fileBackedDescriptor;
            if (!Bentley.Collections.NamedValueAccessor
                    <FileBackedDescriptor,
                    FileBackedDescriptor>.TryGetFrom (instance, out fileBackedDescriptor))
                {
                throw ThrowingPolicy.Apply (new FileBackedDescriptorMissingException ("The file resource manager can only act on instances with FileBackedDescriptors"));
                }

            return fileBackedDescriptor;
            }

        /// <summary>
        /// Gets the file location on the file system where the instance is located.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>The absolute file path of the file.</returns>
        public string GetFileLocation (IECInstance instance)
            {
            FileBackedDescriptor fileBackedDescriptor = GetDescriptor (instance);
            // RelativePath is resolved against this manager's WorkingDirectory.
            return System.IO.Path.Combine(WorkingDirectory, fileBackedDescriptor.RelativePath);
            }

        /// <summary>
        /// Determines whether the instance has a copy in the local disk cache.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>True if the instance has a copy in the local disk cache.</returns>
        public bool ExistsInLocalResourceCache (IECInstance instance)
            {
            string localPath = GetFileLocation (instance);
            return System.IO.File.Exists (localPath);
            }

        /// <summary>
        /// Gets the file system backup file paths of the file represented by the instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>The backup file paths.</returns>
        public IList<string> GetExistingBackups (IECInstance instance)
            {
            string fileLocation = GetFileLocation (instance);
            return GetExistingBackupsOfFile (fileLocation);
            }

        /// <summary>
        /// Purges the file system backup files of the file represented by the instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public void PurgeBackups (IECInstance instance)
            {
            string fileLocation = GetFileLocation (instance);
            PurgeBackupsOfFile (fileLocation);
            }

        /// <summary>
        /// Purges the local disk cached copy of the file referenced by the provided instance. This will also
        /// remove the file meta data from the manifest. No other action is taken on
        /// modified properties of the instance or any changes upon the remote repository copy.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public void Purge (IECInstance instance)
            {
            string fileLocation = GetFileLocation (instance);
            Purge (fileLocation);
            }

        /// <summary>
        /// Backups the local changes to the local cached copy of the file in the file system.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public void BackupLocalChanges (IECInstance instance)
            {
            string fileLocation = GetFileLocation (instance);
            BackupLocalChanges (fileLocation);
            }

        /// <summary>
        /// Backups all local changes to the local cached copy of the file.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>The full file name of the backup file</returns>
        public string Backup (IECInstance instance)
            {
            string fileLocation = GetFileLocation (instance);
            return Backup (fileLocation);
            }

        /// <summary>
        /// Backups all local changes to the local cached copy of the file if it exists.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="backupPath">The full file name of the backup path, null if file was not backed up</param>
        /// <returns>True if the file was backed up, false if the file does not exist.</returns>
        public bool TryBackup(IECInstance instance, out string backupPath)
            {
            string fileLocation = GetFileLocation(instance);
            if (!System.IO.File.Exists(fileLocation))
                {
                backupPath = null;
                return false;
                }
            backupPath = Backup(fileLocation);
            return true;
            }
        /// <summary>
        /// New 1.4 API: See other overload
        /// </summary>
        public void SetAsSynchronizedWithRepository (IECInstance instance, string pluginID, string relativePath,
            System.DateTime lastUpdateTimeAsSetInRepository)
            {
            SetAsSynchronizedWithRepository (instance, pluginID, relativePath, lastUpdateTimeAsSetInRepository, true);
            }

        /// <summary>
        /// Indicates the instance is in a ECRepository/File System predictable state.
        /// </summary>
        /// <param name="instance">The instance contributing to both synchronized and modified states.</param>
        /// <param name="pluginID">This is the plugin IF against which the instance was synchronized</param>
        /// <param name="relativePath">The relative path representing the file backing the instance.</param>
        /// <param name="lastUpdateTimeAsSetInRepository">The updated time reported by the ECRepository for the file.</param>
        /// <param name="cachedFileResourceRetrieved">If true the current cached file resource will be converted into a managed file. If false, the assumption is that no cached copy of the file currently exists.</param>
        /// <remarks>
        /// Updates the FileMetaData ManifestXmlDocument keyed by the workingDirectory() so that
        /// the modified time can be changed to the updated time.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">instance, pluginID or relativePath is null.</exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// The file located by the relative path in the working directory does not exist.
        /// </exception>
        public void SetAsSynchronizedWithRepository(
            IECInstance instance,
            string pluginID,
            string relativePath,
            System.DateTime lastUpdateTimeAsSetInRepository,
            bool cachedFileResourceRetrieved
            )
            {
            if (instance == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("instance"));

            if (pluginID == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("pluginID"));

            if (relativePath == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("relativePath"));

            // Validate the file is already in the cache.
            string fullFilePath = System.IO.Path.Combine(WorkingDirectory, relativePath);

            if (!System.IO.File.Exists(fullFilePath))
                throw ThrowingPolicy.Apply(new System.IO.FileNotFoundException("The path " + fullFilePath + " does not exist and therefore can not be in a synchronized state with the ECRepository"));

            // An existing record is updated in place, so any fields not set below keep their
            // earlier values.
            FileMetaData fileMetaData = ManifestXmlDocument.GetFileMetaData(fullFilePath);
            if (fileMetaData == null)
                {
                fileMetaData = new FileMetaData();
                }

            // Finish setting the file meta data
            fileMetaData.Key = Utility.CreateECObjectsKey(instance);
            fileMetaData.PluginID = pluginID;
            fileMetaData.FileName = System.IO.Path.GetFileName(fullFilePath);

            // Now the last update time can be based on the synchronization update time.
            fileMetaData.LastUpdateTimeAtSynchronization = lastUpdateTimeAsSetInRepository;
            // The hash is taken only when the cached file holds the retrieved content; otherwise
            // the checksum stays as it was.
            if (cachedFileResourceRetrieved)
                {
                fileMetaData.HashName = "SHA1";
                fileMetaData.Checksum = FileHashGenerator.GetHash(fullFilePath, fileMetaData.HashName);
                }

            // Records are keyed by directory, one manifest per folder.
            ManifestXmlDocument.SetFileMetaData(System.IO.Path.GetDirectoryName(fullFilePath), fileMetaData);

            // Finish setting the file backed descriptor
            FileBackedDescriptor fileBackedDescriptor;
            if (!Bentley.Collections.NamedValueAccessor
                    <FileBackedDescriptor,
                     FileBackedDescriptor>.TryGetFrom(instance, out fileBackedDescriptor))
                {
                fileBackedDescriptor = new FileBackedDescriptor();
                Bentley.Collections.NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn(instance, fileBackedDescriptor);
                }

            fileBackedDescriptor.RelativePath = relativePath;
            fileBackedDescriptor.LastUpdateTime = lastUpdateTimeAsSetInRepository;
            fileBackedDescriptor.PluginID = pluginID;

            // The file's write time is set to the repository time so that HasLocalFileChanged sees
            // it as unchanged; failures are only logged.
            if (cachedFileResourceRetrieved)
                {
                try
                    {
                    // Also ensure the file's last update time is set as the repository indicates. NOTE: if the file is marked as read-only, then the system will not let you set the file's LastWriteTime. So remove the FileAttribute, if necessary. 
                    System.IO.FileAttributes existingFileAttributes = System.IO.File.GetAttributes (fullFilePath);
                    if ( ( existingFileAttributes & System.IO.FileAttributes.ReadOnly ) == System.IO.FileAttributes.ReadOnly )
                        {
                        System.IO.File.SetAttributes (fullFilePath, System.IO.FileAttributes.Normal);
                        }
                    System.IO.File.SetLastWriteTime(fullFilePath, lastUpdateTimeAsSetInRepository);
                    if ( ( existingFileAttributes & System.IO.FileAttributes.ReadOnly ) == System.IO.FileAttributes.ReadOnly )
                        {
                        System.IO.File.SetAttributes (fullFilePath, existingFileAttributes);
                        }
                    }
                catch (Exception ex)
                    {
                    Logger.Instance.error(ex.ToString());
                    }
                }
            }

        /// <summary>
        /// Determines whether [has local file changed].
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns><c>true</c> if [has local file changed]; otherwise, <c>false</c>.</returns>
        public bool HasLocalFileChanged (IECInstance instance)
            {
            FileBackedDescriptor fileBackedDescriptor = GetDescriptor (instance);
            return HasLocalFileChanged (System.IO.Path.Combine(WorkingDirectory, fileBackedDescriptor.RelativePath));
            }

        /// <summary>
        /// Determines whether [has server file changed].
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns><c>true</c> if [has server file changed]; otherwise, <c>false</c>.</returns>
        public bool HasRepositoryFileChanged(IECInstance instance)
            {
            FileBackedDescriptor fileBackedDescriptor = GetDescriptor (instance);
            string fullFilePath = System.IO.Path.Combine(WorkingDirectory, fileBackedDescriptor.RelativePath);

            if (!System.IO.File.Exists(fullFilePath))
                throw ThrowingPolicy.Apply(new System.IO.FileNotFoundException("The file " + fullFilePath + " does not exist."));

            FileMetaData record = ManifestXmlDocument.GetFileMetaData(fullFilePath);
            // A file with no manifest record is reported as changed on the repository.
            if (record == null)
                return true;

            return HasRepositoryFileChanged(record, fileBackedDescriptor);
            }

        internal bool HasRepositoryFileChanged(FileMetaData record, FileBackedDescriptor descriptor)
            {
            if (record == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("record"));

            if (descriptor == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("descriptor"));

            string fullFilePath = System.IO.Path.Combine(WorkingDirectory, descriptor.RelativePath);
            if (!System.IO.File.Exists(fullFilePath))
                throw ThrowingPolicy.Apply( new System.IO.FileNotFoundException("The file " + fullFilePath + " does not exist."));

            bool bUpdated = false;

            if (Logger.Instance.isSeverityEnabled(Logging.SEVERITY.LOG_INFO))
                {
                Logger.Instance.info("Checking " + fullFilePath +
                                     " for server update\n  Server File Time " + descriptor.LastUpdateTime.ToString() +
                                     "\n  Last Fetched File Time " + record.LastUpdateTimeAtSynchronization.ToString());
                }

            // Both times are converted to UTC before comparing, so a difference in DateTimeKind
            // alone does not count as a repository change.
            System.DateTime lastFetchTime = record.LastUpdateTimeAtSynchronization;
            System.DateTime utcLastFetchTime = lastFetchTime.ToUniversalTime();
            System.DateTime utcServerUpdateTime = descriptor.LastUpdateTime.ToUniversalTime();

            // Any difference counts as a change, including a repository time older than the
            // recorded one.
            if (!System.DateTime.Equals(utcServerUpdateTime, utcLastFetchTime))
                bUpdated = true;

            return bUpdated;
            }
        /// <summary>
        /// Performs a comparison of the local cached FileBackedDescriptor with the repository state.
        /// </summary>
        /// <param name="instance">The instance to test</param>
        /// <returns>
        /// True The by relative path backed file in the local cache found for the instance is up to date with the remote repository.
        /// False The state of the ECInstance is different from the remote repository or no cached FileBackedDescriptor exists.
        /// </returns>
        public bool IsLocalFileSameAsRepository(IECInstance instance)
            {
            if (instance == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("instance"));

            FileBackedDescriptor fileBackedDescriptor = GetDescriptor (instance);
            string fullFilePath = System.IO.Path.Combine(WorkingDirectory, fileBackedDescriptor.RelativePath);
            if (!System.IO.File.Exists(fullFilePath))
                return false;

            FileMetaData record = ManifestXmlDocument.GetFileMetaData(fullFilePath);
            if (record == null)
                return false;

            // The local check may reset the file's write time as a side effect.
            if (!HasLocalFileChanged(record, fullFilePath) && !HasRepositoryFileChanged(record, fileBackedDescriptor))
                return true;

            return false;
            }

        #endregion

        #region CachedResourceManager Members

        /// <summary>
        /// Determines whether the cached resource supports hash calculation.
        /// </summary>
        public override bool IsHashable ()
            {
            return true;
            }

        /// <summary>
        /// Gets the hash of the cached content using SHA1.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public override string GetHash (IECInstance instance)
            {
            if (instance == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("instance"));

            return FileHashGenerator.GetHash (GetFileLocation (instance), "SHA1");
            }

        #endregion
        }
    }
