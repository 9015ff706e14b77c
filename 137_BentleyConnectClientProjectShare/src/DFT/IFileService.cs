/*
 * Abstracts the file-system work the transfer code needs so it can be swapped out. It covers
 * hashing, sizes, streams and memory mapping. It also handles temp files for downloads and
 * read-only attributes.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IFileService
    {
        string GetMd5(string path);
        bool FileExists(string path);
        long GetFileSize(string path);
        Stream OpenStream(string path, FileMode mode);
        MemoryMappedFile GetMemoryMappedFile(string path);

        /// <summary>
        /// Returns the temp path; pair each call with ReplaceFileWithTempFile or CleanUpTempFile.
        /// </summary>
        string CreateTempFileForDownload(string localFileName);
        void ReplaceFileWithTempFile(string localFileName, string tempFileName);
        void CleanUpTempFile(string tempFileName);

        bool FolderExistsForFile(string fileName);
        void SetReadOnly(string fileName);
        void UnSetReadOnly(string fileName);
        bool IsFileReadOnly(string fileName);
    }
}
