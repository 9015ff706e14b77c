/*
 * Chooses between a delta transfer and a plain whole-file transfer for one file, and returns the
 * timing and size statistics gathered along the way. Both directions clear a read-only flag on the
 * local file before the transfer and restore it at the end. The delta path is taken only when it
 * is enabled, the block data list blob exists, and the list's last-modified time is not earlier
 * than the blob's, so the list still describes the blob. It then downloads that list, lets the
 * delta engine match local content against it, and moves only the differing blocks.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class DFT : IDFT
    {
        private IDeltaEngine _deltaEngine;
        private IBlobService _blobService;
        private IFileService _fileService;
        private IEvaluator _evaluator;

        /// <summary>
        /// When false, uploads and downloads use the plain whole-file path and no block data list
        /// is written.
        /// </summary>
        public bool Enabled { get; set; }

        public DFT(bool enabled, IDeltaEngine deltaEngine, IBlobService blobService, IFileService fileService, IEvaluator evaluator)
        {
            Enabled = enabled;
            _deltaEngine = deltaEngine;
            _blobService = blobService;
            _fileService = fileService;
            _evaluator = evaluator;
        }

        public IStatistics UploadFile(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath)
        {
            Statistics stat = new Statistics();
            stat.StartStopwatch("total");
            
            bool isFileReadOnly = false;
            // The read-only flag is cleared before the transfer and restored at the end only if it
            // was set at this point.
            if (_fileService.FileExists(localFilePath) && _fileService.IsFileReadOnly(localFilePath))
            {
                _fileService.UnSetReadOnly(localFilePath);
                isFileReadOnly = true;
            }

            string localMd5 = _fileService.GetMd5(localFilePath);
            // A null last-modified time on either side makes the lifted <= comparison false, so
            // the upload falls back to a fresh block upload. The same happens when the blob
            // changed after the list was written and the list is stale.
            if (Enabled 
                && _blobService.BlobExists(blobAccessUrl) && _blobService.BlobExists(blockDataListAccessUrl)
                && _blobService.GetLastModified(blobAccessUrl) <= _blobService.GetLastModified(blockDataListAccessUrl))
            {
                string blobMd5 = _blobService.GetMd5(blobAccessUrl);
                // Equal MD5s mean the remote content already matches, so nothing is uploaded.
                if (localMd5 != blobMd5)
                {
                    List<BlockData> existingBlockDataList = _blobService.DownloadBlockDataList(blockDataListAccessUrl, stat);
                    List<BlockData> blockDataList = _deltaEngine.GetBlockDataListForUpload(existingBlockDataList, localFilePath, stat);
                    // When the evaluator rejects the computed list, the file is re-split into
                    // fixed blocks and uploaded whole; this still rewrites the block data list.
                    if (_evaluator.IsUploadGood(blockDataList, stat))
                    {
                        _blobService.UploadChanges(blobAccessUrl, blockDataListAccessUrl, localFilePath, localMd5, blockDataList, stat);
                    }
                    else
                    {
                        UploadFileAnew(blobAccessUrl, blockDataListAccessUrl, localFilePath, localMd5, stat);
                    }
                }
            }
            else if (Enabled)
            {
                // With no usable list, the file is uploaded in fixed blocks so that a block data
                // list exists for later delta transfers.
                UploadFileAnew(blobAccessUrl, blockDataListAccessUrl, localFilePath, localMd5, stat);
            }
            else
            {
                // fall back to simple file upload
                _blobService.UploadFile(blobAccessUrl, localFilePath, stat);
            }
            if (isFileReadOnly)
            {
                _fileService.SetReadOnly(localFilePath);
            }
            stat.StopStopwatch("total");
            return stat;
        }

        /// <summary>
        /// The blocks carry no checksums; UploadBlocks computes them as it stages each block.
        /// </summary>
        private void UploadFileAnew(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath, string localMd5, IStatistics stat)
        {
            var blockDataList = _deltaEngine.GetBlockDataListForLocalFile(localFilePath);
            _blobService.UploadChanges(blobAccessUrl, blockDataListAccessUrl, localFilePath, localMd5, blockDataList, stat);
        }

        public IStatistics DownloadFile(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath)
        {
            Statistics stat = new Statistics();
            stat.StartStopwatch("total");

            // Both checks run before the read-only flag is touched, so a rejected call leaves the
            // file's flag unchanged.
            if (!_fileService.FolderExistsForFile(localFilePath))
                throw new System.ArgumentException("Download canceled because directory doesn't exist for file: " + localFilePath);
            if (string.IsNullOrEmpty(blobAccessUrl))
                throw new System.ArgumentException("Empty blob access URL for: " + localFilePath);

            bool isFileReadOnly = false;
            if (_fileService.FileExists(localFilePath) && _fileService.IsFileReadOnly(localFilePath))
            {
                _fileService.UnSetReadOnly(localFilePath);
                isFileReadOnly = true;
            }

            // The delta path also needs an existing local file to reuse blocks from.
            if (Enabled 
                && _fileService.FileExists(localFilePath) 
                && !string.IsNullOrEmpty(blockDataListAccessUrl) && _blobService.BlobExists(blockDataListAccessUrl)
                && _blobService.GetLastModified(blobAccessUrl) <= _blobService.GetLastModified(blockDataListAccessUrl))
            {
                List<BlockData> existingBlockDataList = _blobService.DownloadBlockDataList(blockDataListAccessUrl, stat);
                // The engine pairs each remote block with matching local content, and DownloadFile
                // then fetches only the blocks that have no local match.
                List<BlockData> blockDataList = _deltaEngine.GetBlockDataListForDownload(existingBlockDataList, localFilePath, stat);
                _deltaEngine.DownloadFile(blobAccessUrl, blockDataList, localFilePath, stat);
            }
            else
            {
                // fall back to simple file download
                _blobService.DownloadFile(blobAccessUrl, localFilePath, stat);
            }
            if (isFileReadOnly)
            {
                _fileService.SetReadOnly(localFilePath);
            }
            stat.StopStopwatch("total");
            return stat;
        }
    }
}
