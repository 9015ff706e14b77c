/*
 * Works out which blocks of a file differ from a remote copy by using a cheap rolling checksum,
 * confirmed by MD5. GetExistingBlocksAndNotCoveredRanges slides a window over the local file to
 * find content matching any block in a remote block data list. It returns the matches as Existing
 * blocks at local offsets, plus the uncovered byte ranges between them. GetBlockDataListForUpload
 * cuts those ranges into New blocks around the matches. GetBlockDataListForDownload keeps the
 * remote block order and marks blocks without a local match New, and DownloadFile then assembles
 * them into a temporary file. GetBlockDataListForLocalFile gives the plain fixed-size split used
 * when no delta is possible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Security.Cryptography;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class DeltaEngine : IDeltaEngine
    {
        private IFileService _fileService;
        private IBlobService _blobService;
        private IEvaluator _evaluator;

        public DeltaEngine(IFileService fileService, IBlobService blobService, IEvaluator evaluator)
        {
            _fileService = fileService;
            _blobService = blobService;
            _evaluator = evaluator;
        }

        /// <summary>
        /// Returns, through existingBlocks, the matches keyed by local offset, typed Existing and
        /// carrying the remote checksums. Returns, through rangesToCheck, the uncovered [start,
        /// end) ranges in ascending order. The return value is the smallest remote block size, or
        /// the evaluator's block size when the remote list is empty.
        /// </summary>
        private int GetExistingBlocksAndNotCoveredRanges(List<BlockData> remoteBlockDataList, string localFilePath,
            out SortedList<long, BlockData> existingBlocks, out List<Tuple<long, long>> rangesToCheck,
            IStatistics stat)
        {
            // Build a wider dictionary based only on size
            SortedDictionary<int, Dictionary<RollingChecksum, Dictionary<string, BlockData>>> sizeToRollingChecksum = new SortedDictionary<int, Dictionary<RollingChecksum, Dictionary<string, BlockData>>>();
            // Remote blocks are indexed by size, then rolling checksum, then base64 MD5. Among
            // blocks with identical content only the first is kept, which is enough because only
            // content is matched.
            foreach (BlockData blockData in remoteBlockDataList)
            {
                if (!sizeToRollingChecksum.ContainsKey(blockData.Size))
                {
                    sizeToRollingChecksum.Add(blockData.Size, new Dictionary<RollingChecksum, Dictionary<string, BlockData>>());
                }
                Dictionary<RollingChecksum, Dictionary<string, BlockData>> rollingChecksumToMd5 = sizeToRollingChecksum[blockData.Size];
                if (!rollingChecksumToMd5.ContainsKey(blockData.RollingChecksum))
                {
                    rollingChecksumToMd5.Add(blockData.RollingChecksum, new Dictionary<string, BlockData>());
                }
                Dictionary<string, BlockData> md5ToBlockData = rollingChecksumToMd5[blockData.RollingChecksum];
                string md5Base64 = Convert.ToBase64String(blockData.Md5Signature);
                if (!md5ToBlockData.ContainsKey(md5Base64))
                {
                    md5ToBlockData.Add(md5Base64, blockData);
                }
            }
            long localFileSize = _fileService.GetFileSize(localFilePath);
            stat.AddStat("FileSize", localFileSize);
            rangesToCheck = new List<Tuple<long, long>>();
            // The whole file starts as one uncovered range. An empty file keeps the range (0, 0)
            // and gets no matches.
            rangesToCheck.Add(new Tuple<long, long>(0, localFileSize));
            existingBlocks = new SortedList<long, BlockData>();
            if (localFileSize > 0)
            {
                using (MemoryMappedFile memoryMappedFile = _fileService.GetMemoryMappedFile(localFilePath))
                {
                    using (MemoryMappedViewAccessor memoryMappedViewAccessor = memoryMappedFile.CreateViewAccessor())
                    {
                        // Sizes are visited in ascending order, and each size searches only the
                        // ranges left uncovered by smaller sizes. As a result matches never
                        // overlap, and no local offset is added twice to existingBlocks.
                        foreach (var pair1 in sizeToRollingChecksum)
                        {
                            var size = pair1.Key;
                            var rollingChecksumToMd5 = pair1.Value;
                            // A block larger than the whole file cannot occur in it.
                            if (size > localFileSize)
                            {
                                continue;
                            }
                            byte[] buffer = new byte[size];
                            List<Tuple<long, long>> foundRanges = new List<Tuple<long, long>>();
                            foreach (Tuple<long, long> range in rangesToCheck)
                            {
                                long initialStart = range.Item1;
                                long start = initialStart;
                                // A full checksum is computed at the start of a range and right
                                // after a match; otherwise the window moves one byte and the
                                // checksum is rolled.
                                bool checkByCalculation = true;
                                RollingChecksum rollingChecksum = new RollingChecksum();
                                // Windows must fit entirely inside the range. A range shorter than
                                // size skips the loop and stays uncovered as a whole.
                                while (start + size <= range.Item2)
                                {
                                    if (checkByCalculation)
                                    {
                                        memoryMappedViewAccessor.ReadArray(start, buffer, 0, size);
                                        rollingChecksum = Utils.CalculateRollingChecksum(buffer, size);
                                    }
                                    else
                                    {
                                        // Rolling drops the byte that left the window at start - 1
                                        // and adds the new last byte at start + size - 1.
                                        byte removedFistByte = memoryMappedViewAccessor.ReadByte(start - 1);
                                        byte addedLastByte = memoryMappedViewAccessor.ReadByte(start + size - 1);
                                        rollingChecksum = Utils.RollRollingChecksum(size, removedFistByte, addedLastByte, rollingChecksum);
                                    }
                                    if (rollingChecksumToMd5.ContainsKey(rollingChecksum))
                                    {
                                        Dictionary<string, BlockData> md5ToBlockData = rollingChecksumToMd5[rollingChecksum];
                                        // After rolling, buffer still holds the last fully read
                                        // window, so the current bytes are read again before
                                        // hashing. At initialStart the full checksum has just read
                                        // them.
                                        if (start != initialStart)
                                        {
                                            memoryMappedViewAccessor.ReadArray(start, buffer, 0, size);
                                        }
                                        string md5Base64 = Convert.ToBase64String(MD5.Create().ComputeHash(buffer, 0, size));
                                        // A rolling checksum hit is only a candidate; the MD5 must
                                        // also match before the window counts as an existing
                                        // block.
                                        if (md5ToBlockData.ContainsKey(md5Base64))
                                        {
                                            BlockData remoteBlockData = md5ToBlockData[md5Base64];
                                            // The bytes skipped since the last match or the range
                                            // start become an uncovered range. For example, in a
                                            // 10-byte range with a 4-byte match at 3, this adds
                                            // (0, 3), the match covers 3 to 7, and the tail (7,
                                            // 10) is added after the loop.
                                            if (start != initialStart)
                                            {
                                                foundRanges.Add(new Tuple<long, long>(initialStart, start));
                                            }
                                            BlockData localBlockData = new BlockData()
                                            {
                                                Size = remoteBlockData.Size,
                                                RollingChecksum = remoteBlockData.RollingChecksum,
                                                Md5Signature = remoteBlockData.Md5Signature,
                                                Type = BlockDataType.Existing,
                                                Offset = start
                                            };
                                            existingBlocks.Add(start, localBlockData);
                                            // The scan jumps past the match so later windows
                                            // cannot overlap it, and the gap start and the full
                                            // checksum restart from there.
                                            start += size;
                                            initialStart = start;
                                            checkByCalculation = true;
                                        }
                                        else
                                        {
                                            // On an MD5 mismatch the window advances one byte and
                                            // keeps rolling.
                                            start += 1;
                                            checkByCalculation = false;
                                        }
                                    }
                                    else
                                    {
                                        start += 1;
                                        checkByCalculation = false;
                                    }
                                }
                                // Whatever remains after the last match becomes the final
                                // uncovered piece of this range.
                                if (initialStart < range.Item2)
                                {
                                    foundRanges.Add(new Tuple<long, long>(initialStart, range.Item2));
                                }

                            }
                            // The next, larger size searches only these leftover ranges.
                            rangesToCheck = foundRanges;
                        }
                    }
                }
            }
            return sizeToRollingChecksum.Count == 0 ? _evaluator.GetBlockSize(localFileSize) : sizeToRollingChecksum.First().Key;
        }

        /// <summary>
        /// Builds the upload list in file order: matches are kept as Existing where possible, and
        /// uncovered ranges are cut into New blocks of the returned size. New blocks get no
        /// checksums; UploadBlocks computes them. Matches and ranges come from the same ascending
        /// scan, so they interleave by offset.
        /// </summary>
        public List<BlockData> GetBlockDataListForUpload(List<BlockData> remoteBlockDataList, string localPath,
            IStatistics stat)
        {
            stat.StartStopwatch("calcUpBDL");
            // Get existing blocks, and check not covered ranges
            SortedList<long, BlockData> existingBlocks;
            List<Tuple<long, long>> rangesToCheck;
            int size = GetExistingBlocksAndNotCoveredRanges(remoteBlockDataList, localPath, out existingBlocks, out rangesToCheck, stat);

            // Add existing blocks to list, and split not covered range on block sizes
            List<BlockData> finalBlockDataList = new List<BlockData>();
            int rangeToCheckIndex = 0;
            foreach (var pair in existingBlocks)
            {
                BlockData existingBlock = pair.Value;
                // The next uncovered range starts before this match, so it is the gap directly in
                // front of it and ends at pair.Key.
                if (rangeToCheckIndex < rangesToCheck.Count && rangesToCheck[rangeToCheckIndex].Item1 < pair.Key)
                {
                    Tuple<long, long> range = rangesToCheck[rangeToCheckIndex];
                    long length = range.Item2 - range.Item1;
                    int start = 0;
                    // Full-size blocks are cut while at least two sizes remain. This leaves
                    // between one and two sizes, unless the gap itself was shorter than one size.
                    while (length - start >= size * 2)
                    {
                        BlockData blockData = new BlockData()
                        {
                            Type = BlockDataType.New,
                            Offset = range.Item1 + start,
                            Size = size
                        };
                        finalBlockDataList.Add(blockData);
                        start += size;
                    }
                    int extraSize = (int)(length - start);
                    // Only a gap shorter than size reaches this branch. It is merged with the
                    // following match into New content, so that match is re-uploaded instead of
                    // kept. With size 4, a 2-byte gap before a 4-byte match gives one New block of
                    // 6 at the gap's start.
                    if (extraSize < size)
                    {
                        if (existingBlock.Size + extraSize < size * 2)
                        {
                            BlockData blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = range.Item1 + start,
                                Size = existingBlock.Size + extraSize
                            };
                            finalBlockDataList.Add(blockData);
                        }
                        else
                        {
                            // The merged length reaches two sizes, so it is split into one full
                            // block and the rest.
                            BlockData blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = range.Item1 + start,
                                Size = size
                            };
                            finalBlockDataList.Add(blockData);

                            blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = range.Item1 + start + size,
                                Size = existingBlock.Size + extraSize - size
                            };
                            finalBlockDataList.Add(blockData);
                        }
                    }
                    else
                    {
                        // A leftover of one to two sizes becomes a single New block, and the match
                        // is kept as Existing. With size 4, a 10-byte gap gives New blocks of 4
                        // and 6, then the match.
                        BlockData blockData = new BlockData()
                        {
                            Type = BlockDataType.New,
                            Offset = range.Item1 + start,
                            Size = extraSize
                        };
                        finalBlockDataList.Add(blockData);
                        finalBlockDataList.Add(existingBlock);
                    }
                    rangeToCheckIndex += 1;
                }
                else
                {
                    finalBlockDataList.Add(existingBlock);
                }
            }

            // Split not covered ranges at the end of the file on block sizes
            if (rangeToCheckIndex < rangesToCheck.Count)
            {
                // The trailing range is cut the same way, but its short leftover merges backwards.
                // The previous block is held in last so that it can absorb the remainder.
                BlockData last = null;
                if (finalBlockDataList.Count > 0)
                {
                    last = finalBlockDataList.Last();
                    finalBlockDataList.RemoveAt(finalBlockDataList.Count - 1);
                }
                Tuple<long, long> range = rangesToCheck[rangeToCheckIndex];
                long length = range.Item2 - range.Item1;
                int start = 0;
                // Each full block pushes the held one into the list and becomes the new candidate
                // for merging.
                while (length - start >= size)
                {
                    if (last != null)
                    {
                        finalBlockDataList.Add(last);
                    }
                    last = new BlockData()
                    {
                        Type = BlockDataType.New,
                        Offset = range.Item1 + start,
                        Size = size
                    };
                    start += size;
                }
                int extraSize = (int)(length - start);
                // With size 4, a 4-byte match at 0 followed by a 9-byte tail gives the match, New
                // (4, 4), and New (8, 5), because the last full block absorbs the final byte.
                if (extraSize > 0)
                {
                    if (last != null)
                    {
                        // Below two sizes the merged block is kept whole; otherwise it is split
                        // into a full block and the remainder. A held Existing block merged here
                        // becomes New and is re-uploaded.
                        if (last.Size + extraSize < size * 2)
                        {
                            BlockData blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = last.Offset,
                                Size = last.Size + extraSize
                            };
                            finalBlockDataList.Add(blockData);
                        }
                        else
                        {
                            BlockData blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = last.Offset,
                                Size = size
                            };
                            finalBlockDataList.Add(blockData);

                            blockData = new BlockData()
                            {
                                Type = BlockDataType.New,
                                Offset = last.Offset + size,
                                Size = last.Size + extraSize - size
                            };
                            finalBlockDataList.Add(blockData);
                        }
                    }
                    else
                    {
                        // The tail has nothing before it only when there were no matches and the
                        // file is shorter than one block size. In that case the range starts at 0
                        // and the whole file becomes one block.
                        BlockData blockData = new BlockData()
                        {
                            Type = BlockDataType.New,
                            Offset = 0,
                            Size = extraSize
                        };
                        finalBlockDataList.Add(blockData);
                    }
                }
                else if (last != null)
                {
                    // With no remainder, the held block is put back.
                    finalBlockDataList.Add(last);
                }
            }
            stat.StopStopwatch("calcUpBDL");
            return finalBlockDataList;
        }

        /// <summary>
        /// Splits the file into blocks of the evaluator's size, adding the file's remainder to the
        /// last block. For 10 bytes with size 4, sizeExtra is 4 + 10 % 4 = 6, giving blocks (0, 4)
        /// and (4, 6). An empty file gives an empty list.
        /// </summary>
        public List<BlockData> GetBlockDataListForLocalFile(string localFilePath, bool withChecksums = false)
        {
            List<BlockData> blockDataList = new List<BlockData>();
            long fileSize = _fileService.GetFileSize(localFilePath);
            if (fileSize == 0)
                return blockDataList;
            int size = _evaluator.GetBlockSize(fileSize);
            // A file smaller than one block becomes a single block of its own length.
            if (fileSize < size)
                size = (int)fileSize;
            int sizeExtra = size + (int)(fileSize % size);
            long fileSizeLeft = fileSize;
            long offset = 0;
            // A block takes sizeExtra only when exactly sizeExtra bytes remain, which makes it the
            // last block. When size divides the file evenly, sizeExtra equals size.
            int currentSize = sizeExtra == fileSizeLeft ? sizeExtra : size;
            while (fileSizeLeft > 0)
            {
                BlockData blockData = new BlockData()
                {
                    Type = BlockDataType.New,
                    Offset = offset,
                    Size = currentSize
                };
                blockDataList.Add(blockData);
                offset += currentSize;
                fileSizeLeft -= currentSize;
                currentSize = sizeExtra == fileSizeLeft ? sizeExtra : size;
            }
            if (withChecksums)
            {
                using (Stream stream = _fileService.OpenStream(localFilePath, FileMode.Open))
                {
                    // sizeExtra is the largest block size, so one buffer fits every block. Blocks
                    // are read in sequence because they are contiguous from offset 0.
                    byte[] buffer = new byte[sizeExtra];
                    foreach (BlockData blockData in blockDataList)
                    {
                        int read = stream.Read(buffer, 0, blockData.Size);
                        blockData.RollingChecksum = Utils.CalculateRollingChecksum(buffer, read);
                        blockData.Md5Signature = MD5.Create().ComputeHash(buffer, 0, read);
                    }
                }
            }
            return blockDataList;
        }

        /// <summary>
        /// Turns the remote list into a download plan in remote order. A remote block whose content
        /// exists locally is replaced by the local Existing block, whose Offset is a local
        /// position. Any other remote block is marked New and keeps its Offset in the blob.
        /// DownloadFile relies on this split meaning of Offset.
        /// </summary>
        public List<BlockData> GetBlockDataListForDownload(List<BlockData> blockDataList, string localPath,
            IStatistics stat)
        {
            stat.StartStopwatch("calcDownBDL");
            SortedList<long, BlockData> existingBlocks;
            List<Tuple<long, long>> rangesToCheck;
            // Only the matches are used; the uncovered ranges and the returned size are ignored
            // here.
            GetExistingBlocksAndNotCoveredRanges(blockDataList, localPath, out existingBlocks, out rangesToCheck, stat);

            List<BlockData> newBlockDataList = new List<BlockData>();
            // Only the first local copy of each content is kept, and every remote block with that
            // content reuses it.
            Dictionary<string, BlockData> md5Blocks = new Dictionary<string, BlockData>();
            foreach (BlockData blockData in existingBlocks.Values)
            {
                string md5Base64 = Convert.ToBase64String(blockData.Md5Signature);
                if (!md5Blocks.ContainsKey(md5Base64))
                {
                    md5Blocks.Add(md5Base64, blockData);
                }
            }

            foreach (BlockData blockData in blockDataList)
            {
                if (md5Blocks.ContainsKey(Convert.ToBase64String(blockData.Md5Signature)))
                {
                    newBlockDataList.Add(md5Blocks[Convert.ToBase64String(blockData.Md5Signature)]);
                }
                else
                {
                    blockData.Type = BlockDataType.New;
                    newBlockDataList.Add(blockData);
                }
            }
            stat.StopStopwatch("calcDownBDL");
            return newBlockDataList;
        }

        /// <summary>
        /// Writes the new file into a temporary file by walking the plan in order. New blocks are
        /// fetched by range from the blob, and Existing blocks are copied from the local file at
        /// their offset. The local file is replaced only after every block has been written; on
        /// failure the temporary file is removed and the exception is rethrown.
        /// </summary>
        public void DownloadFile(string blobAccessUrl, List<BlockData> blockDataList, string localFilePath, IStatistics stat)
        {
            stat.StartStopwatch("downBlocks");
            string tempFilePath = _fileService.CreateTempFileForDownload(localFilePath);
            long totalDownloaded = 0;
            try
            {
                using (var stream = _fileService.OpenStream(localFilePath, FileMode.Open))
                {
                    using (Stream stream1 = _fileService.OpenStream(tempFilePath, FileMode.OpenOrCreate))
                    {
                        foreach (BlockData blockData in blockDataList)
                        {
                            if (blockData.Type == BlockDataType.New)
                            {
                                byte[] bytes = _blobService.DownloadBlock(blobAccessUrl, blockData);
                                stream1.Write(bytes, 0, blockData.Size);
                                totalDownloaded += blockData.Size;
                            }
                            else
                            {
                                byte[] bytes = new byte[blockData.Size];
                                stream.Seek(blockData.Offset, SeekOrigin.Begin);
                                stream.Read(bytes, 0, blockData.Size);
                                stream1.Write(bytes, 0, blockData.Size);
                            }
                        }
                    }
                }
                // Both streams are closed by the using blocks before the swap, since the local
                // file is both read from and replaced.
                _fileService.ReplaceFileWithTempFile(localFilePath, tempFilePath);
            }
            catch (Exception)
            {
                _fileService.CleanUpTempFile(tempFilePath);
                throw;
            }
            // Statistics are recorded only when the download has succeeded.
            stat.AddStat("DownloadedBytes", totalDownloaded);
            stat.StopStopwatch("downBlocks");
        }
    }
}
