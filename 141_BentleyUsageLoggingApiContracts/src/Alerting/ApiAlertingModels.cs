namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// DataContract members are serialized by name, so renaming a member changes the wire format.
    /// </summary>
    [DataContract]
    public enum NotificationTrigger
    {
        [EnumMember]
        Never = 0,

        [EnumMember]
        OwnedLimit = 1,

        /// <summary>
        /// Compared with OwnedLimit, this value triggers one unit before the owned limit is
        /// reached.
        /// </summary>
        [EnumMember]
        OwnedLimitMinus1 = 2,

        [EnumMember]
        NewPeak = 3
    }

    [DataContract]
    public enum NotificationThreshold
    {
        [EnumMember]
        Never = 0,

        [EnumMember]
        Always = 1,

        [EnumMember]
        NewPeak = 2
    }

    [DataContract]
    public enum NotificationFrequency
    {
        /// <summary>
        /// Undefined is zero, so an unset frequency falls back to it.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        [EnumMember]
        Instantly = 1,

        [EnumMember]
        Daily = 2,

        [EnumMember]
        Weekly = 3,

        [EnumMember]
        Monthly = 4
    }

    /// <summary>
    /// No explicit value for a missing source; an unset SourceType reads as Checkout.
    /// </summary>
    public enum SourceType
    {
        Checkout = 0,

        Realtime = 1
    }

    /// <summary>
    /// Practitioner version of the machine list response; it reuses MachineListResponseStatus.
    /// </summary>
    public interface IPractitionerMachineListResponse
    {
        /// <summary>
        /// Response status. Success if 0 failure otherwise
        /// </summary>
        MachineListResponseStatus Status { get; set; }

        /// <summary>
        /// The Machine List
        /// </summary>
        List<PractitionerLicenseMachineListEntry> MachineList { get; set; }

        /// <summary>
        /// Machine List Count
        /// </summary>
        int MachineListCount { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }
    }


    /// <summary>
    /// Starts at 1, so zero is not a valid action.
    /// </summary>
    public enum OverageAcknowledgeRequestAction
    {
        Canceled = 1,
        Accepted = 2,
        Blocked = 3,
        OfflineBlocked = 4
    }

    /// <summary>
    /// Sent when acknowledging an overage alert; AlertMode and CurrentCount echo what the client
    /// was shown.
    /// </summary>
    public interface IAcknowledgeAlertRequest
    {
        /// <summary>
        /// A UUID that represents this users login/session key.
        /// </summary>
        string PrincipalId { get; set; }

        /// <summary>
        /// The file Id of the policy file given out to the user. This should be the same value as PrincipalId assuming we're only using PIDM1
        /// </summary>
        Guid PolicyFileId { get; set; }

        /// <summary>
        /// A UUID that represents the Ims_UserId the user used to login to get their policy file.
        /// </summary>
        Guid ImsUserId { get; set; }

        /// <summary>
        /// The Ultimate Client Id that this user belongs to.
        /// </summary>
        long UltimateId { get; set; }

        /// <summary>
        /// The country that this user is from (based on the Ultimate Country Iso status).
        /// </summary>
        string CountryIso { get; set; }

        /// <summary>
        /// The Host Name from the usage client.
        /// </summary>
        string HostName { get; set; }

        /// <summary>
        /// The product being used.
        /// </summary>
        int ProductId { get; set; }

        /// <summary>
        /// SPUR likeness
        /// </summary>
        int MasterId { get; set; }

        /// <summary>
        /// The feature string variant of the product.
        /// </summary>
        string FeatureString { get; set; }

        /// <summary>
        /// The Alert mode returned to the user.
        /// </summary>
        AvailableUsageResponseAlertMode AlertMode { get; set; }

        /// <summary>
        /// The current number of CheckedOut plus InUse.
        /// </summary>
        int CurrentCount { get; set; }

        /// <summary>
        /// Language selection by user
        /// </summary>
        string Language { get; set; }
    }
}
