using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    /// <summary>
    /// This interface declares all of the methods that
    /// are required to make the delta engine work.
    /// </summary>
    public interface IDeltaEngine
    {
        /// <summary>
        /// Calculate which blocks are new and which are already there (on the blob storage).
        /// This is used to calculate which blocks we need to upload
        /// </summary>
        List<BlockData> GetBlockDataListForUpload(List<BlockData> remoteBlockDataList, String localPath, IStatistics stat);

        /// <summary>
        /// Extract a list of BlockData objects (signature) from a local file
        /// </summary>
        List<BlockData> GetBlockDataListForLocalFile(string localPath, bool withChecksum = false);

        /// <summary>
        /// Compare an (existing) local file with a remote block data list and return the list of 
        /// existing block data objects
        /// </summary>
        List<BlockData> GetBlockDataListForDownload(List<BlockData> blockDataList, string localFilePath, IStatistics stat);

        /// <summary>
        /// Builds the file from local blocks plus downloaded new blocks.
        /// </summary>
        void DownloadFile(string blobAccessUrl, List<BlockData> blockDataList, string localFilePath, IStatistics stat);
    }
}
