namespace Bentley.UsageLogging.ApiContracts.Notification
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Types of notification messages that can be sent.
    /// </summary>
    [DataContract]
    public enum NotificationMessageType
    {
        /// <summary>
        /// Overage alert threshold was reached.
        /// </summary>
        [EnumMember] OverageAlert = 0,

        /// <summary>
        /// ULAS data export completed for class query request.
        /// </summary>
        [EnumMember] DataExportComplete = 1,
    }
}
