namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System.Collections.Generic;

    /// <summary>
    /// Zero for success and negative for failure, as in the other response statuses.
    /// </summary>
    public enum MachineListResponseStatus
    {
        Success = 0,
        Failure = -1
    }

    /// <summary>
    /// MachineListCount is sent separately from MachineList, so the two are not tied together by
    /// the type itself.
    /// </summary>
    public interface IMachineListResponse
    {
        /// <summary>
        /// Response status. Success if 0 failure otherwise
        /// </summary>
        MachineListResponseStatus Status { get; set; }

        /// <summary>
        /// The Machine List
        /// </summary>
        List<MachineListEntry> MachineList { get; set; }

        /// <summary>
        /// Machine List Count
        /// </summary>
        int MachineListCount { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }
    }
}
