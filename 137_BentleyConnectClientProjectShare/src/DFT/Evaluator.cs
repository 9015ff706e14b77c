using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class Evaluator : IEvaluator
    {
        public const int MAX_BLOCK_COUNT            = 50000;  // azure supports up to 50,000 blocks
        public const int MAX_BLOCK_COUNT_FOR_NEW_FILE = 25000;
        public const int MIN_BLOCK_SIZE             = 102400; // 100 KiB

        /// <summary>
        /// Algorithm for calculating block sizes
        /// 
        /// If file length is less than MAX_BLOCK_COUNT_FOR_NEW_FILE * MIN_BLOCK_SIZE we will use MIN_BLOCK_SIZE (at most the file length)
        /// Otherwise we will split file into MAX_BLOCK_COUNT_FOR_NEW_FILE blocks
        /// </summary>
        /// <param name="fileLength">file length in bytes</param>
        /// <returns>block size in bytes</returns>
        public int GetBlockSize(long fileLength)
        {
            // Worked example: a 1,000,000-byte file gives max(40, 102400) = 102400; a
            // 5,000,000,000-byte file gives 200,000-byte blocks; a 50,000-byte file gives 50,000,
            // one block. A zero-length file gives 0.
            return (int)System.Math.Min(System.Math.Max( fileLength / MAX_BLOCK_COUNT_FOR_NEW_FILE, MIN_BLOCK_SIZE), fileLength);
        }

        /// <summary>
        /// If we don't like a file delta, we discard it and sent the whole file with old DFT algorithm
        /// </summary>
        public bool IsUploadGood(List<BlockData> blockDataList, IStatistics stat)
        {
            stat.AddStat("BDLcount", blockDataList.Count);

            // More blocks than the blob block limit can never be committed, so the delta is
            // rejected outright.
            if (blockDataList.Count > MAX_BLOCK_COUNT)
                return false;

            // Counts blocks per distinct size; sorted order does not affect the result below.
            SortedDictionary<int, int> blocksBySize = new SortedDictionary<int, int>();
            foreach(var bd in blockDataList)
            {
                if(!blocksBySize.ContainsKey(bd.Size))
                {
                    blocksBySize[bd.Size] = 0;
                }
                blocksBySize[bd.Size]++;
            }

            var LargeCount = 0;
            var SmallSum = 0;

            foreach(var entry in blocksBySize)
            {
                // A size shared by more than 100 blocks counts as a regular block size; rarer
                // sizes count as irregular blocks.
                if(entry.Value > 100)
                {
                    ++LargeCount;
                } else
                {
                    SmallSum += entry.Value;
                }
            }

            stat.AddStat("LargeCount", LargeCount);
            stat.AddStat("SmallSum", SmallSum);

            // The delta is accepted only with at most one regular block size and at most 100
            // irregular blocks in total; otherwise the whole file is sent.
            if(LargeCount > 1 || SmallSum > 100)
            {
                return false;
            }

            return true;
        }
    }
}
