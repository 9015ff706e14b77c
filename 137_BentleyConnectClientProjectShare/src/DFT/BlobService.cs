/*
 * Performs the Azure block blob operations that the delta transfer needs: existence, MD5 and
 * timestamp queries, whole-file upload and download, ranged block reads, and reading and writing
 * the block data list. The block data list is a separate blob that records each block's size,
 * rolling checksum and MD5. A delta upload runs through UploadChanges, which stages the changed
 * blocks, commits the block list, stamps the MD5 and then rewrites the block data list, in that
 * order. Every method builds a fresh CloudBlockBlob from the access URL through the injected
 * helper, so no blob state is kept between calls.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class BlobService : IBlobService
    {
        private IFileService _fileService;
        private IBlockBlobHelper _blockBlobHelper;

        /// <summary>
        /// Passed only to the whole-file DownloadFile and UploadFile transfers; the constructor
        /// sets it to 1.
        /// </summary>
        public int ParallelOperationThreadCount { get; set; }

        public BlobService(IFileService fileService, IBlockBlobHelper blockBlobHelper)
        {
            _fileService = fileService;
            _blockBlobHelper = blockBlobHelper;
            ParallelOperationThreadCount = 1;
        }

        public bool BlobExists(string accessUrl)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            return blockBlob.Exists();
        }

        public string GetMd5(string accessUrl)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            // A blob object built from a URL has no properties loaded, so FetchAttributes must run
            // before ContentMD5 can be read.
            blockBlob.FetchAttributes();
            return blockBlob.Properties.ContentMD5;
        }

        public DateTimeOffset? GetLastModified(string accessUrl)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            // DFT compares this timestamp with the block data list's timestamp to decide whether
            // the list still describes the blob.
            blockBlob.FetchAttributes();
            return blockBlob.Properties.LastModified;
        }

        public void SetMd5(string accessUrl, string md5)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            // Loads the current properties first, so that SetProperties, which sends the whole
            // property set, keeps the blob's other properties alongside the new MD5.
            blockBlob.FetchAttributes();
            blockBlob.Properties.ContentMD5 = md5;
            blockBlob.SetProperties();
        }

        /// <summary>
        /// Reads the format that UploadBlockDataList writes: an Int32 count, then one 28-byte entry
        /// per block made of an Int32 size, two UInt32 rolling checksum halves and a 16-byte MD5.
        /// Offsets are not stored, so they are rebuilt by summing sizes, and every entry comes back
        /// typed New.
        /// </summary>
        public List<BlockData> DownloadBlockDataList(string accessUrl, IStatistics stat)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            stat.StartStopwatch("downBDL");
            using (var memoryStream = new MemoryStream())
            {
                blockBlob.DownloadToStream(memoryStream);
                stat.AddStat("DeltaDownloadedSize", memoryStream.Length);
                memoryStream.Seek(0, SeekOrigin.Begin);
                List<BlockData> blockDataList = new List<BlockData>();
                BinaryReader br = new BinaryReader(memoryStream);
                int blockDataListCount = br.ReadInt32();
                const int blockDataEntryLength = sizeof(int) + 2 * sizeof(uint) + 16;
                // Rejects a negative count, or one needing more entries than the remaining bytes
                // hold. For example, a 60-byte blob leaves 56 bytes after the count, which allows
                // at most 2 entries of 28 bytes.
                if (blockDataListCount < 0 || blockDataListCount > (memoryStream.Length - memoryStream.Position) / blockDataEntryLength)
                {
                    throw new InvalidDataException("Invalid block data list count: " + blockDataListCount);
                }
                long offset = 0;
                for (int i = 0; i < blockDataListCount; i++)
                {
                    BlockData blockData = new BlockData();
                    blockData.Type = BlockDataType.New;
                    blockData.Size = br.ReadInt32();
                    // A zero or negative size would give overlapping or backward offsets, so the
                    // whole list is rejected.
                    if (blockData.Size <= 0)
                    {
                        throw new InvalidDataException("Invalid block size in block data list: " + blockData.Size);
                    }
                    // Sizes of 100 and 200 give offsets 0 and 100. DownloadBlock later uses these
                    // offsets as positions in the remote blob.
                    blockData.Offset = offset;
                    blockData.RollingChecksum = new RollingChecksum() { AChecksum = br.ReadUInt32(), BChecksum = br.ReadUInt32() };
                    blockData.Md5Signature = br.ReadBytes(16);
                    blockDataList.Add(blockData);
                    offset += blockData.Size;
                }
                stat.StopStopwatch("downBDL");
                return blockDataList;
            }
        }

        /// <summary>
        /// Stages each New block with PutBlock, using the base64 MD5 of its content as the block
        /// id. Existing blocks are skipped because SetBlockList refers to them by the id they
        /// already have on the blob. Nothing is committed here.
        /// </summary>
        public void UploadBlocks(string accessUrl, List<BlockData> blockDataList, string localFilePath, IStatistics stat)
        {
            stat.StartStopwatch("upBlocks");
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            HashSet<string> existingBlockHashes = new HashSet<string>();
            long totalUploadedBytes = 0;
            using (Stream stream = _fileService.OpenStream(localFilePath, FileMode.Open))
            {
                // One buffer is reused for every block and is sized from the first block's size;
                // an empty list gets an empty buffer and nothing is read.
                byte[] buffer = blockDataList.Count > 0 ? new byte[blockDataList[0].Size * 2] : new byte[0];
                foreach (BlockData item in blockDataList)
                {
                    if (item.Type == BlockDataType.New)
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            stream.Seek(item.Offset, SeekOrigin.Begin);
                            stream.Read(buffer, 0, item.Size);
                            memoryStream.Write(buffer, 0, item.Size);
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            // Blocks produced by the splitting or delta code have no signature
                            // yet. Both checksums are filled in here so that UploadBlockDataList
                            // can write them afterwards.
                            if (item.Md5Signature == null)
                            {
                                item.RollingChecksum = Utils.CalculateRollingChecksum(buffer, item.Size);
                                item.Md5Signature = System.Security.Cryptography.MD5.Create().ComputeHash(buffer, 0, item.Size);
                            }
                            string blockHash = Convert.ToBase64String(item.Md5Signature);
                            // Blocks with identical content share an id, so each distinct content
                            // is staged once per call and counted once in UploadedBytes.
                            if (!existingBlockHashes.Contains(blockHash))
                            {
                                blockBlob.PutBlock(blockHash, memoryStream, null);
                                existingBlockHashes.Add(blockHash);
                                totalUploadedBytes += item.Size;
                            }
                        }
                    }
                }
            }
            stat.AddStat("UploadedBytes", totalUploadedBytes);
            stat.StopStopwatch("upBlocks");
        }

        /// <summary>
        /// Commits the blob as the ordered list of block ids. UploadBlocks must run first, so that
        /// every New block is staged and has its Md5Signature set.
        /// </summary>
        public void SetBlockList(string accessUrl, List<BlockData> blockDataList)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            List<string> blockDataBlocks = new List<string>();
            foreach (BlockData item in blockDataList)
            {
                blockDataBlocks.Add(Convert.ToBase64String(item.Md5Signature));
            }
            blockBlob.PutBlockList(blockDataBlocks);
        }

        /// <summary>
        /// Serialises the list in the layout DownloadBlockDataList expects and replaces the list
        /// blob with it.
        /// </summary>
        public void UploadBlockDataList(string accessUrl, List<BlockData> blockDataList, IStatistics stat)
        {
            stat.StartStopwatch("upBDL");
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            using (var memoryStream = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(memoryStream);
                int count = blockDataList.Count;
                bw.Write(count);
                foreach (BlockData item in blockDataList)
                {
                    bw.Write(item.Size);
                    bw.Write(item.RollingChecksum.AChecksum);
                    bw.Write(item.RollingChecksum.BChecksum);
                    foreach (byte md5Byte in item.Md5Signature)
                    {
                        bw.Write(md5Byte);
                    }
                }
                memoryStream.Seek(0, SeekOrigin.Begin);
                blockBlob.UploadFromStream(memoryStream);
                stat.AddStat("DeltaUploadedSize", memoryStream.Length);
            }
            stat.StopStopwatch("upBDL");
        }

        /// <summary>
        /// Order matters here. Blocks are staged before the block list commits them, and the MD5 is
        /// set after the commit. The block data list is uploaded last, so its last-modified time is
        /// not earlier than the blob's, which DFT checks before trusting the list.
        /// </summary>
        public void UploadChanges(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath, string localMd5, List<BlockData> blockDataList, IStatistics stat)
        {
            UploadBlocks(blobAccessUrl, blockDataList, localFilePath, stat);
            SetBlockList(blobAccessUrl, blockDataList);
            SetMd5(blobAccessUrl, localMd5);
            UploadBlockDataList(blockDataListAccessUrl, blockDataList, stat);
        }

        public void DownloadFile(string accessUrl, string localFilePath, IStatistics stat)
        {
            // Downloads into a temporary file and swaps it in only after the whole blob has
            // arrived. On any failure the temporary file is removed and the exception is rethrown.
            string tempFilePath = _fileService.CreateTempFileForDownload(localFilePath);
            try
            {
                CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
                using (Stream stream = _fileService.OpenStream(tempFilePath, FileMode.OpenOrCreate))
                {
                    blockBlob.DownloadToStream(stream, null, new BlobRequestOptions() { ParallelOperationThreadCount = ParallelOperationThreadCount }, null);
                    stat.AddStat("FileSize", blockBlob.Properties.Length);
                    stat.AddStat("DownloadedBytes", blockBlob.Properties.Length);
                }
                _fileService.ReplaceFileWithTempFile(localFilePath, tempFilePath);
            }
            catch (Exception)
            {
                _fileService.CleanUpTempFile(tempFilePath);
                throw;
            }
        }

        public void UploadFile(string accessUrl, string localFilePath, IStatistics stat)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            using (Stream stream = _fileService.OpenStream(localFilePath, FileMode.Open))
            {
                blockBlob.UploadFromStream(stream, null, new BlobRequestOptions() { ParallelOperationThreadCount = ParallelOperationThreadCount }, null);
                stat.AddStat("FileSize", blockBlob.Properties.Length);
                stat.AddStat("UploadedBytes", blockBlob.Properties.Length);
            }
        }

        /// <summary>
        /// Reads Size bytes starting at Offset in the remote blob. Offset must therefore be a blob
        /// position, as DownloadBlockDataList sets for New blocks.
        /// </summary>
        public byte[] DownloadBlock(string accessUrl, BlockData blockData)
        {
            CloudBlockBlob blockBlob = _blockBlobHelper.GetCloudBlockBlob(accessUrl);
            byte[] buffer = new byte[blockData.Size];
            blockBlob.DownloadRangeToByteArray(buffer, 0, blockData.Offset, blockData.Size);
            return buffer;
        }
    }
}
