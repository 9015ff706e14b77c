/*
 * Declares the operations a client offers for running indexers and for reading index and indexer
 * statistics.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    public interface IIndexManagementClient
    {
        Task<HttpResponseMessage> RunIndexer(string indexerName);

        Task<IndexStatistics> GetIndexStatistics(string indexName);

        /// <summary>
        /// When a caller omits maxExecutionHistories, it defaults to 10.
        /// </summary>
        Task<IndexerExecutionInfoResult> GetIndexerStatistics(string indexerName, int maxExecutionHistories = 10);

        HttpResponseMessage IndexManagementServicePing();
    }
}
