/*
 * Static file and status helpers for preference sync. They list files recursively without temp
 * files, build subfolders, and keep a temp mirror under LocalApplicationData\Bentley.
 * RefreshTempFolder copies root to temp and CopyTempFolderToPref copies temp back, each emptying
 * the destination first through CopyFolder and ClearFolder. CopyBlobToRootFolder copies one file
 * from temp to root after a containment check. Other helpers zip and unzip folders, map numeric
 * status codes to and from ProductStatus, upload a file to an Azure blob container, and attach or
 * detach a Win32 console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using BlobTransfer;
using System.IO.Compression;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// Common set of Utility that would require an intimiate knowledge of the internals
    /// of the PrefSyncAPI
    /// </summary>
    public static class Utilities
    {
        //Temp folder and extensions to exclude from upload/download
        private const string TEMPFILEEXT1 = "tmp";
        /// <summary>
        /// Extensions are matched with Contains, so ".sem" and ".semx" are both skipped.
        /// </summary>
        private const string TEMPFILEEXT2 = "sem";
        private const string ROOTTEMPFOLDER = "ConnectSyncTemp";

        /// <summary>
        /// Adds a folder's own files before recursing into subfolders. If one folder fails, the
        /// error is logged at that level, files already added stay in the list, and the parent goes
        /// on with its remaining subfolders.
        /// </summary>
        public static void GetAllFiles(string startFolder, ref List<FileInfo> fileList)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(startFolder);
                var dirList = dir.GetDirectories();
                var iFilesArray = dir.GetFiles();
                foreach (var file in iFilesArray)
                {
                    //Ignore Sem and Tmp files
                    if (file.Extension.ToLower().Contains(TEMPFILEEXT1) ||
                        file.Extension.ToLower().Contains(TEMPFILEEXT2))
                        continue;
                    fileList.Add(file);    // add all the files in top folder
                }
                // now recursive call for child dirs
                foreach (var folder in dirList)
                {
                    GetAllFiles(folder.FullName, ref fileList);
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error(e.Message);
            }
        }

        /// <summary>
        /// Creates each folder named before a backslash in relFilePath, but not the final segment,
        /// which is treated as the file name. With root C:\R and "a\b\f.txt" it creates C:\R\a and
        /// then C:\R\a\b. A path with only forward slashes creates nothing.
        /// </summary>
        public static void CreateSubFolders(string rootFolder, string relFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(rootFolder) || string.IsNullOrEmpty(relFilePath))
                    return;

                int index = 0;
                while (true)
                {
                    // The remaining path is cut after each separator, so the next search finds the
                    // next folder level.
                    index = relFilePath.IndexOf("\\");
                    if (index == -1)
                    {
                        break;
                    }

                    rootFolder += "\\" + relFilePath.Remove(index);
                    if (!Directory.Exists(rootFolder))
                        Directory.CreateDirectory(rootFolder);

                    relFilePath = relFilePath.Remove(0, index + 1);
                }
            }

            catch (Exception e)
            {
                LoggerManager.GetLogger().Error(e.Message);
            }
        }

        public static string GetTempPath()
        {
            // Creates the folder on first use, so callers always receive an existing directory.
            string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley");
            string tempFolderPath = Path.Combine(appdata, ROOTTEMPFOLDER);
            if (!Directory.Exists(tempFolderPath))
                Directory.CreateDirectory(tempFolderPath);
            return tempFolderPath;
        }

        /// <summary>
        /// Splits at the last backslash: "a\b\f.txt" gives { "a\b\", "f.txt" }. A bare name gives {
        /// "\", name }.
        /// </summary>
        public static string[] GetRelativePathAndFilename(string relPath)
        {
            int index = relPath.LastIndexOf('\\');
            if (index == -1)
                return new string[] { "\\", relPath };
            else
                return new string[] { relPath.Substring(0, index + 1), relPath.Substring(index + 1) };
        }

        //The temp folder is just a copy of rootfolder from download 
        //files with Etag same need not be downloaded
        public static void CopyTempFolderToPref(string rootFolder, string tempFolder)
        {
            // Copies the temp mirror over the pref root; the root's contents are wiped first.
            CopyFolder(tempFolder, rootFolder);
        }

        //Temp folder to be cleaned and repopulated only if files during push - for diff computation
        public static void RefreshTempFolder(string rootFolder, string tempFolder)
        {
            // Copies the pref root over the temp mirror; the mirror's contents are wiped first.
            CopyFolder(rootFolder, tempFolder);
        }

        public static void ClearFolder(string destFolder)
        {
            // A missing folder is created. An existing one is emptied but kept. Exceptions are not
            // caught here.
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            else
            {
                DirectoryInfo dir = new DirectoryInfo(destFolder);
                // remove all files
                foreach (FileInfo file in dir.GetFiles())
                {
                    file.Delete();
                }
                // remove subfolders
                foreach (DirectoryInfo di in dir.GetDirectories())
                {
                    di.Delete(true);
                }
            }
        }

        /// <summary>
        /// Emptying the destination first removes files that no longer exist in the source. Any
        /// failure returns false and may leave the destination partly filled, or empty if the
        /// source is missing.
        /// </summary>
        public static bool CopyFolder(string srcFolder, string destFolder)
        {
            try
            {
                ClearFolder(destFolder);
                // Get the subdirectories for the specified directory.
                string[] folders = Directory.GetDirectories(srcFolder, "*", SearchOption.AllDirectories);

                foreach (string folder in folders)
                    Directory.CreateDirectory(folder.Replace(srcFolder, destFolder));

                // Copy all the files.
                string[] files = Directory.GetFiles(srcFolder, "*.*", SearchOption.AllDirectories);
                foreach (string file in files)
                    File.Copy(file, file.Replace(srcFolder, destFolder), true);
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("Utilities.CopyFolder: {0}", e.Message);
                return false;
            }
            return true;
        }

        //Copies a single blob (source and destination is given, only the file) to destanation directory
        //As the tempFolder is just a exact copy of rootFolder other than files with same etag
        //We need to maintain the folder structure too while copying
        public static bool CopyBlobToRootFolder(string rootFolder, string tempFolder, string relPath)
        {
            // Forward slashes become backslashes and leading ones are trimmed, so "/a/b.cfg"
            // becomes "a\b.cfg". Otherwise Path.Combine would treat it as rooted.
            string srcFile = Path.Combine(tempFolder, relPath.Replace('/', '\\').TrimStart('\\'));
            string destFile = Path.Combine(rootFolder, relPath.Replace('/', '\\').TrimStart('\\'));
            // A relative path such as "..\x" resolves outside its base folder and is refused
            // before any folder is created or any file copied.
            if (!IsWithinFolder(tempFolder, srcFile) || !IsWithinFolder(rootFolder, destFile))
            {
                LoggerManager.GetLogger().Error("Utilities.CopyBlobToRootFolder: relative path {0} resolves outside its folder", relPath);
                return false;
            }
            // Creates the file's parent folders under the root, since File.Copy does not create
            // them.
            CreateSubFolders(rootFolder, relPath.Replace('/', '\\').TrimStart('\\'));

            bool bCopyOK = false;
            try
            {
                // Overwrites any existing file. On failure the method returns false instead of
                // throwing.
                File.Copy(srcFile, destFile, true);
                bCopyOK = true;
            }
            catch (Exception)
            {
                LoggerManager.GetLogger().Debug("Copy failed");
            }

            return bCopyOK;
        }

        /// <summary>
        /// Path.GetFullPath resolves ".." segments. The trailing separator stops C:\Root2\f from
        /// passing for base C:\Root. The comparison ignores case.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static bool DotNetZipFiles(string srcFolder, string destZipFile)
        {
            try
            {
                // CreateFromDirectory throws if the zip already exists, so any old file is removed
                // first.
                if (File.Exists(destZipFile))
                    File.Delete(destZipFile);    // delete the existing zip
                System.IO.Compression.ZipFile.CreateFromDirectory(srcFolder, destZipFile);
                return true;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("DotNetZipFiles threw an exception --  {0}", e.ToString());
                return false;
            }
        }

        public static bool DotNetUnzipFiles(string srcZipFile, string destFolder)
        {
            try
            {
                // Fails, returning false, if an entry's target file already exists in destFolder.
                ZipFile.ExtractToDirectory(srcZipFile, destFolder);
                return true;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("DotNetUnzipFiles threw an exception --  {0}", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Maps -101, -102 and -103 to their states, 0 to 99 to INPROGRESS, 100 to UPTODATE and 150
        /// to REFRESHNEEDED. Anything else gives SYNCERROR: 42 is INPROGRESS, 120 is SYNCERROR.
        /// </summary>
        public static ProductStatus InterpretStatusInfo(long status)
        {
            ProductStatus eStatus = ProductStatus.SYNCERROR;

            if (status == (long)-101)
                eStatus = ProductStatus.DISABLED;
            else if (status == (long)-102)
                eStatus = ProductStatus.OUTOFSYNC;
            else if (status == (long)-103)
                eStatus = ProductStatus.NONEAVAILABLE;
            else if (status >= (long)0 && status < 100)
                eStatus = ProductStatus.INPROGRESS;
            else if (status == (long)100)
                eStatus = ProductStatus.UPTODATE;
            else if (status == (long)150)
                eStatus = ProductStatus.REFRESHNEEDED;
            return eStatus;
        }

        /// <summary>
        /// The reverse of the mapping above. INPROGRESS becomes 0, and SYNCERROR falls through to
        /// -1, which the forward mapping reads back as SYNCERROR.
        /// </summary>
        public static int InterpretStatusInfo(ProductStatus status)
        {
            int eStatus = -1;
            if (status == ProductStatus.DISABLED)
                eStatus = -101;
            else if (status == ProductStatus.OUTOFSYNC)
                eStatus = -102;
            else if (status == ProductStatus.NONEAVAILABLE)
                eStatus = -103;
            else if (status == ProductStatus.INPROGRESS)
                eStatus = 0;
            else if (status == ProductStatus.UPTODATE)
                eStatus = 100;
            else if (status == ProductStatus.REFRESHNEEDED)
                eStatus = 150;
            return eStatus;
        }

        public static bool Upload(string storageConnectionString, string src, string dst)
        {
            // Retrieve storage account from connection string.
            try
            {
                // A malformed connection string throws here and ends with false.
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(storageConnectionString);
                // Create the blob client.
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                // Retrieve a reference to a blob container called "preffilescontainer"
                CloudBlobContainer blobContainer = blobClient.GetContainerReference("preffilescontainer");

                // use the filename for the Blob Name
                CloudBlockBlob blockBlob = blobContainer.GetBlockBlobReference(dst);

                // Create or overwrite the blob with contents from a local file.
                blockBlob.UploadFromFile(src);

                return true;
            }
            catch (Exception e)  // capture all exceptions - it could be a format expection/ timeout/ ... 
            {
                // Every failure gives false, and the exception is not logged.
                return false;
            }
        }

        /// <summary>
        /// Attaches or detaches a Win32 console for the process. SuppressUnmanagedCodeSecurity
        /// skips the security stack walk on these native calls.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static class ConsoleManager
        {
            private const string Kernel32_DllName = "kernel32.dll";

            [DllImport(Kernel32_DllName)]
            private static extern bool AllocConsole();

            [DllImport(Kernel32_DllName)]
            private static extern bool FreeConsole();

            [DllImport(Kernel32_DllName)]
            private static extern IntPtr GetConsoleWindow();

            [DllImport(Kernel32_DllName)]
            private static extern int GetConsoleOutputCP();

            public static bool HasConsole
            {
                // GetConsoleWindow returns a zero handle when no console is attached.
                get { return GetConsoleWindow() != IntPtr.Zero; }
            }

            public static void Show()
            {
                if (!HasConsole)
                {
                    AllocConsole();
                    // After AllocConsole, Console's cached writers still point at the old handles.
                    // Resetting them rebinds Console output to the new console.
                    InvalidateOutAndError();
                }
            }

            public static void Hide()
            {
                if (HasConsole)
                {
                    // Output goes to TextWriter.Null before the console is freed, so later writes
                    // are discarded instead of targeting a detached console.
                    SetOutAndErrorNull();
                    FreeConsole();
                }
            }

            public static void Toggle()
            {
                // Hides an attached console and shows one otherwise, based on HasConsole at the
                // time of the call.
                if (HasConsole)
                {
                    Hide();
                }
                else
                {
                    Show();
                }
            }

            public static void InvalidateOutAndError()
            {
                Type type = typeof(System.Console);

                // Reads private Console members through reflection; the code depends on these
                // internal names being present.
                System.Reflection.FieldInfo _out = type.GetField("_out", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                System.Reflection.FieldInfo _error = type.GetField("_error", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                System.Reflection.MethodInfo _InitializeStdOutError = type.GetMethod("InitializeStdOutError", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

                _out.SetValue(null, null);
                _error.SetValue(null, null);

                // With the cached writers cleared to null, this call builds new stdout and stderr
                // writers.
                _InitializeStdOutError.Invoke(null, new object[] { true });
            }

            public static void SetOutAndErrorNull()
            {
                Console.SetOut(TextWriter.Null);
                Console.SetError(TextWriter.Null);
            }
        }
    }

    //Enum the SyncCondition
    public enum SyncConditionType { INVALID, NEW, SAME, UNPRESENT };

    //Enum for Product Statuses
    public enum ProductStatus { UPTODATE, OUTOFSYNC, INPROGRESS, DISABLED, SYNCERROR, REFRESHNEEDED, NONEAVAILABLE };
}
