/*
 * Maps relative sync paths, which start with a project id and use backslashes, to real locations
 * under BasePath, and performs file and folder operations there. Each public operation resolves
 * its path through GetPathInSystem, which applies ProjectNameWrapper and throws SyncException when
 * the result falls outside BasePath. GetAllLocalFilesAndFolders rebuilds Files and Folders by
 * walking the project's folder; it skips blocked extensions and logs directories it cannot list.
 * Scanned entries are unwrapped back into the same relative form, so they can be passed straight
 * back to the other methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public class LocalDirectoryState : ILocalDirectoryState
    {
        /// <summary>
        /// Called for skipped files, unreadable directories and non-empty folders; it is invoked
        /// without a null check, so the constructor must receive one.
        /// </summary>
        private Action<string> _logAction;
        /// <summary>
        /// Relative paths in backslash form with the project id first, as returned by the last
        /// scan.
        /// </summary>
        public List<string> Files { get; set; }
        public List<string> Folders { get; set; }
        /// <summary>
        /// Root that every resolved path must stay inside; the scan assumes it has no trailing
        /// separator, since it cuts BasePath.Length + 1 characters.
        /// </summary>
        public string BasePath { get; set; }
        /// <summary>
        /// Empty means relative paths are used on disk unchanged; otherwise ProjectNameWrapper
        /// replaces or prefixes the project id with it.
        /// </summary>
        public string ProjectName { get; set; }
        public bool WithProjectId { get; set; }
        /// <summary>
        /// Matched against FileInfo.Extension, which keeps the dot, in any case, so ".EXE" or
        /// ".Ps1" is ignored as well.
        /// </summary>
        private static HashSet<string> _invalistExtensionsSet = new HashSet<string>(new[] { ".exe", ".pif", ".application", ".gadget", ".msi", ".msp", ".com", ".scr", ".hta", ".cpl", ".msc", ".jar", ".py", ".bat", ".cmd", ".vb", ".vbe", ".js", ".ws", ".wsf", ".wsc", ".wsh", ".scf", ".lnk", ".inf", ".reg", ".docm", ".dotm", ".xlsm", ".xlam", ".pptm", ".potm", ".ppsm", ".sldm", ".pl", ".php", ".rb", ".lua", ".AppleScript", ".sh", ".bash", ".ksh", ".csh", ".ps1" }, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Starts with an empty ProjectName and WithProjectId true, so a path "p1\a.txt" resolves
        /// to BasePath\p1\a.txt until the caller changes them.
        /// </summary>
        public LocalDirectoryState(string basePath, Action<string> logAction)
        {
            BasePath = basePath;
            ProjectName = "";
            WithProjectId = true;
            Files = new List<string>();
            Folders = new List<string>();
            _logAction = logAction;
        }

        public void GetAllLocalFilesAndFolders(string projectId)
        {
            // New lists rather than Clear, so a list taken from an earlier scan keeps its old
            // contents.
            Files = new List<string>();
            Folders = new List<string>();
            // The walk starts at the project's own folder; with ProjectName "Site", WithProjectId
            // true and projectId "p1" that is BasePath\Site p1.
            RecursiveGetAllLocalFilesAndFolders(new DirectoryInfo(GetPathInSystem(projectId)), projectId);
        }

        public string WrapWithProjectName(string path)
        {
            return ProjectNameWrapper.Wrap(ProjectName, WithProjectId, path);
        }

        public string UnWrapFromProjectName(string projectId, string path)
        {
            return ProjectNameWrapper.UnWrap(ProjectName, projectId, WithProjectId, path);
        }

        /// <summary>
        /// Depth-first: lists a directory's files, then adds each subfolder to Folders before
        /// descending into it.
        /// </summary>
        private void RecursiveGetAllLocalFilesAndFolders(DirectoryInfo dir, string projectId)
        {
            try
            {
                // Each path is made relative by cutting BasePath and one separator, then
                // unwrapped: with BasePath "C:\Sync" and ProjectName "Site", "C:\Sync\Site
                // p1\a\b.txt" gives "Site p1\a\b.txt" and then "p1\a\b.txt".
                foreach (FileInfo fi in dir.GetFiles("*"))
                {
                    // Extension is only the last part, so "x.tar.gz" checks ".gz", and a name with
                    // no dot checks "", which is never blocked.
                    if (!_invalistExtensionsSet.Contains(fi.Extension))
                        Files.Add(UnWrapFromProjectName(projectId, fi.FullName.Substring(BasePath.Length + 1).Replace(Path.DirectorySeparatorChar, '\\')));
                    else
                        _logAction.Invoke("File " + fi.FullName + " ignored because of security.");
                }
            }
            catch (Exception ex)
            {
                // A directory whose files cannot be listed is skipped together with all its
                // subfolders.
                _logAction.Invoke("Directory " + dir.FullName + "  \n could not be accessed!!!! " + ex.Message + " " + ex.ToString());
                return;
            }

            // GetDirectories sits outside the try, so an exception thrown here reaches the caller.
            foreach (DirectoryInfo dp in dir.GetDirectories())
            {
                Folders.Add(UnWrapFromProjectName(projectId,dp.FullName.Substring(BasePath.Length + 1).Replace(Path.DirectorySeparatorChar, '\\')));
                RecursiveGetAllLocalFilesAndFolders(dp, projectId);
            }
        }

        /// <summary>
        /// Both sides go through GetFullPath and have trailing separators trimmed before an
        /// ordinal, case-insensitive comparison. Adding the separator after root keeps "C:\Sync2"
        /// from passing as inside "C:\Sync", and ".." steps such as "p1\..\..\x" are resolved first
        /// and rejected. The combined path is returned as built, not in normalized form.
        /// </summary>
        public string GetPathInSystem(string path)
        {
           
                var combined = Path.Combine(BasePath, WrapWithProjectName(path));
                var root = Path.GetFullPath(string.IsNullOrEmpty(BasePath) ? "." : BasePath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                var target = Path.GetFullPath(combined)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (!string.Equals(target, root, StringComparison.OrdinalIgnoreCase) &&
                    !target.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    throw new SyncException("Path is outside of the base folder: " + path);
                return combined;
          
        }

        public long GetLastWriteTime(string path)
        {
            return File.GetLastWriteTime(GetPathInSystem(path)).Ticks;
        }

        public void CreateFolder(string path)
        {
            Directory.CreateDirectory(GetPathInSystem(path));
        }

        public bool FileExists(string path)
        {
            return File.Exists(GetPathInSystem(path));
        }

        public long GetFileSize(string path)
        {
            return new FileInfo(GetPathInSystem(path)).Length;
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest as Base64, 24 characters long.
        /// </summary>
        public string GetFileMD5(string path)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(GetPathInSystem(path)))
                {
                    var hash = md5.ComputeHash(stream);
                    return Convert.ToBase64String(hash);
                }
            }
        }

        public void CloneFile(string fileToCloneFrom, string fileToCloneTo)
        {
            // File.Copy is called without overwrite, so an existing target throws, and the target
            // folder must already exist.
            File.Copy(GetPathInSystem(fileToCloneFrom), GetPathInSystem(fileToCloneTo));
        }

        /// <summary>
        /// Any existing target is deleted first and its parent folder is created, because File.Move
        /// throws if the target exists or its folder is missing. A target that is the source in
        /// other letter case is not deleted: on a case-insensitive file system it is the source.
        /// </summary>
        public void MoveFile(string sourceFile, string destinationFile)
        {
            var newFile = GetPathInSystem(destinationFile);
            if (File.Exists(newFile) && !string.Equals(Path.GetFullPath(newFile), Path.GetFullPath(GetPathInSystem(sourceFile)), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(newFile);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(newFile));
            File.Move(GetPathInSystem(sourceFile), GetPathInSystem(destinationFile));
        }

        public void DeleteFile(string path)
        {
            // A missing file is not an error.
            var fullPath = GetPathInSystem(path);
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }

        public void HideFile(string path)
        {
            var fullPath = GetPathInSystem(path);
            // OR-ing the flag into the current attributes keeps every other attribute as it was.
            File.SetAttributes(fullPath, File.GetAttributes(fullPath) | FileAttributes.Hidden);
        }

        public void UnhideFile(string path)
        {
            var fullPath = GetPathInSystem(path);
            File.SetAttributes(fullPath, File.GetAttributes(fullPath) & ~FileAttributes.Hidden);
        }

        public bool IsFileHidden(string path)
        {
            var fullPath = GetPathInSystem(path);
            return ((File.GetAttributes(fullPath) & FileAttributes.Hidden) != 0);
        }

        public void SetReadOnly(string path)
        {
            var fullPath = GetPathInSystem(path);
            File.SetAttributes(fullPath, File.GetAttributes(fullPath) | FileAttributes.ReadOnly);
        }

        public void UnSetReadOnly(string path)
        {
            var fullPath = GetPathInSystem(path);
            File.SetAttributes(fullPath, File.GetAttributes(fullPath) & ~FileAttributes.ReadOnly);
        }

        public bool IsFileReadOnly(string path)
        {
            var fullPath = GetPathInSystem(path);
            return ((File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != 0);
        }

        public void MoveFolder(string srcPath, string dstPath)
        {
            var srcFullPath = GetPathInSystem(srcPath);
            var dstFullPath = GetPathInSystem(dstPath);
            // Directory.Move throws if the destination already exists.
            Directory.Move(srcFullPath, dstFullPath);
        }

        public void DeleteFolder(string path, bool recursive)
        {
            var fullPath = GetPathInSystem(path);
            // A missing folder returns quietly; only an IOException is caught and logged, so other
            // failures such as denied access propagate.
            if (!Directory.Exists(fullPath)) return;
            try
            {
                Directory.Delete(fullPath, recursive);
            }
            catch (IOException)
            {
                this._logAction.Invoke("Directory not empty: " + path);
            }
        }

        public bool FolderExists(string path)
        {
            return Directory.Exists(GetPathInSystem(path));
        }
    }
    public class ProjectNameWrapper
    {
        /// <summary>
        /// With withProjectId false, the first segment (the project id) is replaced: "p1\a\b.txt"
        /// with "Site" gives "Site\a\b.txt", "p1" alone gives "Site", and a path starting with "\"
        /// throws. With it true, the name and a space are prefixed: "Site p1\a\b.txt".
        /// </summary>
        public static string Wrap(string projectName, bool withProjectId, string path)
        {
            if (projectName == "")
            {
                return path;
            }
            else
            {
                if (withProjectId)
                {
                    return projectName + " " + path;
                }
                else
                {
                    var pos = path.IndexOf("\\", StringComparison.Ordinal);
                    if (pos == -1) return projectName;
                    if (pos == 0) throw new SyncException("ProjectId missing in path");
                    return projectName + path.Substring(pos);
                }
            }
        }

        /// <summary>
        /// Cuts the wrapped prefix without checking it is there, so a shorter path throws. With
        /// withProjectId false, "Site\a\b.txt" loses 4 characters and gets "p1" in front, giving
        /// "p1\a\b.txt". With it true, "Site p1\a" loses 5 and gives "p1\a".
        /// </summary>
        public static string UnWrap(string projectName, string projectId, bool withProjectId, string path)
        {
            var projNameLength = projectName != "" ? projectName.Length + (withProjectId ? 1 : 0) : 0;
            var unwrapped = path.Substring(projNameLength);
            if (withProjectId) return unwrapped;
            else return projectId + unwrapped;

        }
    }
}
