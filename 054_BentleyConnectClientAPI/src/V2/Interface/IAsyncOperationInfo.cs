using Bentley.Connect.Client.API.V2;
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2.Interface
{
    /// <summary>
    /// Dual interface describing one asynchronous operation, identified by Id.
    /// </summary>
    [ComVisible(true), Guid("CD601A2D-8593-46E5-9159-B7B177931046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAsyncOperationInfo
    {
        [DispId(1)]
        Guid Id { get; }

        [DispId(2)]
        AsyncOperationType Type { get; }

        [DispId(3)]
        AsyncOperationStatus Status { get; }

        /// <summary>
        /// Any additional information associated with the operation.
        /// The string should be null if this async operation doesn't require any additional information.
        /// </summary>
        [DispId(4)]
        String OperationData { get; }

        /// <summary>
        /// Error code associated with the operation.
        /// Only valid if status == Error
        /// </summary>
        [DispId(5)]
        int ErrorCode { get; }

        /// <summary>
        /// Additional error information (context) associated with the operation.
        /// General thinking is that this is only available for human consumption if the status is "Error"
        /// </summary>
        [DispId(6)]
        String ErrorData { get; }
    }
}
