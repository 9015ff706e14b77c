/*
 * Implements IFileService directly over System.IO: MD5 hashing, sizes, streams, memory-mapped
 * files and read-only attribute helpers. Downloads go through a hidden temp file.
 * CreateTempFileForDownload makes an empty hidden file beside the target. The caller then either
 * swaps it in with ReplaceFileWithTempFile or discards it with CleanUpTempFile.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class FileService : IFileService
    {
        public string GetMd5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                var hash = md5.ComputeHash(stream);
                // The 16-byte MD5 digest becomes a 24-character Base64 string.
                return Convert.ToBase64String(hash);
            }
        }

        public bool FileExists(string path) => File.Exists(path);

        public long GetFileSize(string path) => new FileInfo(path).Length;

        public Stream OpenStream(string path, FileMode mode) => new FileStream(path, mode);

        /// <summary>
        /// FileMode.Open maps an existing file only, so a missing path throws instead of creating
        /// one.
        /// </summary>
        public MemoryMappedFile GetMemoryMappedFile(string path) => MemoryMappedFile.CreateFromFile(path, FileMode.Open);

        public string CreateTempFileForDownload(string localFileName)
        {
            var dir = Path.GetDirectoryName(localFileName);
            // The temp file goes in the target's own folder, so the later move is a rename within
            // that folder.
            var result = Path.Combine(dir, Path.GetRandomFileName());

            // File.Create returns an open stream; disposing it releases the handle so later writes
            // and the move are not blocked.
            File.Create(result).Dispose();
            File.SetAttributes(result, File.GetAttributes(result) | FileAttributes.Hidden);

            return result;
        }

        public void ReplaceFileWithTempFile(string localFileName, string tempFileName)
        {
            // File.Move throws when the destination exists, so the old file is deleted first.
            if (File.Exists(localFileName))
                File.Delete(localFileName);

            File.Move(tempFileName, localFileName);
            // Clears the Hidden bit the file carried over from its temp stage.
            File.SetAttributes(localFileName, File.GetAttributes(localFileName) & ~FileAttributes.Hidden);
        }

        public void CleanUpTempFile(string tempFileName)
        {
            if (File.Exists(tempFileName))
                File.Delete(tempFileName);
        }

        public bool FolderExistsForFile(string fileName) => Directory.Exists(Path.GetDirectoryName(fileName));

        public void SetReadOnly(string fileName)
        {
            // OR sets only the ReadOnly bit; UnSetReadOnly masks it off with AND-NOT, leaving
            // other attributes unchanged.
            File.SetAttributes(fileName, File.GetAttributes(fileName) | FileAttributes.ReadOnly);
        }

        public void UnSetReadOnly(string fileName)
        {
            File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.ReadOnly);
        }

        public bool IsFileReadOnly(string fileName)
        {
            return (File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0;
        }

    }
}
