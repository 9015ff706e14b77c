/*
 * Declares blob operations keyed by an access URL. They cover existence checks, MD5 and
 * last-modified metadata, reading and writing block lists, uploading selected blocks or only the
 * changes, whole-file transfer and fetching single blocks. Most transfer calls take an IStatistics
 * to record what they did.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IBlobService
    {
        int ParallelOperationThreadCount { get; set; }

        bool BlobExists(string accessUrl);
        string GetMd5(string accessUrl);
        System.Nullable<System.DateTimeOffset> GetLastModified(string accessUrl);
        void SetMd5(string accessUrl, string md5);

        List<BlockData> DownloadBlockDataList(string accessUrl, IStatistics stat);
        void UploadBlocks(string accessUrl, List<BlockData> blockDataList, string localFilePath, IStatistics stat);
        void SetBlockList(string accessUrl, List<BlockData> blockDataList);
        void UploadBlockDataList(string accessUrl, List<BlockData> blockDataList, IStatistics stat);
        /// <summary>
        /// Takes separate URLs for the blob and for its stored block list, plus the local file's
        /// MD5.
        /// </summary>
        void UploadChanges(string blobAccessUrl, string blockListAccessUrl, string localFilePath, string localMd5, List<BlockData> blockDataList, IStatistics stat);

        void DownloadFile(string accessUrl, string localFilePath, IStatistics stat);
        void UploadFile(string accessUrl, string localFilePath, IStatistics stat);

        byte[] DownloadBlock(string accessUrl, BlockData blockId);
    }
}
