using System;
using System.Collections.Concurrent;

namespace Bentley.Connect.Client.CloudLib
{
    /// <summary>
    /// The state of an operation that runs on after the call that started it (a file upload): its kind, status,
    /// and what it made (OperationData) or the error it ended with.
    /// </summary>
    public class AsyncOperationInfo
    {
        public Guid Id { get; set; }
        public AsyncOperationType Type { get; set; }
        public AsyncOperationStatus Status { get; set; }
        public string OperationData { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorData { get; set; }
    }

    /// <summary>
    /// The process's running and ended asynchronous operations, by the id their start handed out.
    /// </summary>
    public static class AsyncOperationTracker
    {
        private static readonly ConcurrentDictionary<Guid, AsyncOperationInfo> s_operations = new ConcurrentDictionary<Guid, AsyncOperationInfo>();

        internal static void Start(Guid id, AsyncOperationType type)
        {
            s_operations[id] = new AsyncOperationInfo { Id = id, Type = type, Status = AsyncOperationStatus.InProgress };
        }

        internal static void Complete(Guid id, string operationData)
        {
            AsyncOperationInfo info;
            if (s_operations.TryGetValue(id, out info))
            {
                info.OperationData = operationData;
                info.Status = AsyncOperationStatus.Complete;
            }
        }

        internal static void Fail(Guid id, string errorData)
        {
            AsyncOperationInfo info;
            if (s_operations.TryGetValue(id, out info))
            {
                info.ErrorData = errorData;
                info.Status = AsyncOperationStatus.Error;
            }
        }

        /// <summary>The operation's state, or null for an id that no operation was started with.</summary>
        public static AsyncOperationInfo GetOperationInfo(Guid id)
        {
            AsyncOperationInfo info;
            return s_operations.TryGetValue(id, out info) ? info : null;
        }
    }
}
