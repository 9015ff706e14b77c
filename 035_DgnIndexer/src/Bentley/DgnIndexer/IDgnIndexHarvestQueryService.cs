/*
 * Declares a WCF service contract with four operations: two return config and status objects, and
 * two send string arrays for rescanning or removing.
 */
using System.ServiceModel;

namespace Bentley.DgnIndexer
{
    [ServiceContract]
    public interface IDgnIndexHarvestQueryService
    {
        [OperationContract]
        DgnIndexerConfig GetConfig();

        [OperationContract]
        DgnIndexerStatus GetStatus();

        [OperationContract]
        void Rescan(string[] dirList);

        [OperationContract]
        void RemoveExtensions(string[] extList);
    }
}
