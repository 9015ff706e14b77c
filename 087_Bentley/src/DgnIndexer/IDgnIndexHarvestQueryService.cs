using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.DgnIndexer
{
    /// <summary>
    /// The interface to the DGN indexing service.
    /// </summary>
    [ServiceContract]
    public interface IDgnIndexHarvestQueryService
    {
        /// <summary>
        /// Get the config of this service.
        /// </summary>
        [OperationContract]
        DgnIndexerConfig GetConfig();

        /// <summary>
        /// Get the status of this service.
        /// </summary>
        [OperationContract]
        DgnIndexerStatus GetStatus();

        /// <summary>
        /// TFS#23429: rescan directories for files to process.
        /// </summary>
        /// <param name="dirList">List of directories to rescan.</param>
        [OperationContract]
        void Rescan (string [] dirList);

        /// <summary>
        /// TFS#31176: remove extensions from index.
        /// </summary>
        /// <param name="extList">List of extensions to remove.</param>
        [OperationContract]
        void RemoveExtensions (string[] extList);
    }
}
