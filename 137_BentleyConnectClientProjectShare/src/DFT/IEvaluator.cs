/*
 * Picks a block size from a file length and judges whether a block list is acceptable.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IEvaluator
    {
        int GetBlockSize(long fileLength);
        bool IsUploadGood(List<BlockData> blockDataList, IStatistics stat);
    }
}
