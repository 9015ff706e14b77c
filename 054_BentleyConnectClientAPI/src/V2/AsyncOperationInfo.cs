using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V2.Interface;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// Async Operation information that is cache locally per user
    /// </summary>
    [ComVisible( true )]
    [Guid( "EB97DD49-196E-4229-B889-4B11EF9B3539" )]
    [ClassInterface( ClassInterfaceType.None )]
    [ProgId( "API.V2.AsyncOperationInfo" )]
    public class AsyncOperationInfo : IAsyncOperationInfo
    {
        /// <summary>
        /// Operation Id
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Async Operation Type
        /// </summary>
        public AsyncOperationType Type { get; set; }
        /// <summary>
        /// Async Operation Status
        /// </summary>
        public AsyncOperationStatus Status { get; set; }
        /// <summary>
        /// Operation Data. This data is specific to the AsyncOperationType.
        /// </summary>
        public string OperationData { get; set; }
        /// <summary>
        /// Any errors related to the operation. This data is specific to the AsyncOperationType.
        /// </summary>
        public int ErrorCode { get; set; }
        /// <summary>
        /// Any error data or csv string of data related to the operation. This data is specific to the AsyncOperationType.
        /// </summary>
        public string ErrorData { get; set; }
    }
}
