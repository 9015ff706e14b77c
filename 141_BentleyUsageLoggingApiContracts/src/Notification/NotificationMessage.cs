using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Notification
{
    /// <summary>
    /// A Data Contract for posting a notification request
    /// </summary>
    [DataContract]
    public class NotificationMessage : IEquatable<NotificationMessage>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationMessage(NotificationMessageType type, DateTime eventTimeUtc, long ultimateId)
        {
            // There is no parameterless constructor, so Json.NET builds instances through this one
            // and then applies the remaining JSON members; members absent from the JSON keep the
            // defaults set here. DataContractSerializer bypasses constructors, leaving every
            // member at its type default.
            Type = type;
            EventTimeZ = eventTimeUtc;
            UltimateId = ultimateId;
            ProductId = 0;
            FeatureString = null;
            NotificationData = null;
            NotificationActionLink = "";
            NotificationSubjectLine = "Notification from Bentley Systems, Inc.";
            // Starts empty rather than null: recipList is DisallowNull, so a null list fails both
            // reading and writing.
            RecipientList = new List<Guid>();
        }
            
        #endregion
        
        #region Properties    

        /// <summary>
        /// The notification message type
        /// </summary>
        [DataMember(Name = "type")]
        [JsonProperty("type", Required = Required.Default)]
        public NotificationMessageType Type { get; set; }

         /// <summary>
        /// The event date time (in UTC) - used to record the time of the event in UTC
        /// </summary>
        [DataMember(Name = "evTimeZ")]
        [JsonProperty("evTimeZ", Required = Required.Default)]
        public DateTime EventTimeZ { get; set; }

        /// <summary>
        /// Unique CONNECT ultimate group identifier
        /// </summary>
        [DataMember(Name = "ultID")]
        [JsonProperty("ultID", Required = Required.Default)]
        public long UltimateId { get; set; }

        /// <summary>
        /// The product identifier
        /// </summary>
        [DataMember(Name = "prdid")]
        [JsonProperty("prdid", Required = Required.Default)]
        public int ProductId { get; set; }

        /// <summary>
        /// The feature string
        /// </summary>
        [DataMember(Name = "fstr")]
        [JsonProperty("fstr", Required = Required.Default)]
        public string FeatureString { get; set; }

        /// <summary>
        /// The notification message subject line. 
        /// </summary>
        [DataMember(Name = "subjectLine")]
        [JsonProperty("subjectLine", Required = Required.Default)]
        public string NotificationSubjectLine { get; set; }
        
        /// <summary>
        /// The notification action link. 
        /// </summary>
        [DataMember(Name = "notificationActionLink")]
        [JsonProperty("notificationActionLink", Required = Required.Default)]
        public string NotificationActionLink { get; set; }

        /// <summary>
        /// The notification recipient list. 
        /// </summary>
        [DataMember(Name = "recipList")]
        [JsonProperty("recipList", Required = Required.DisallowNull)]
        public List<Guid> RecipientList { get; set; }

        /// <summary>
        /// The notification message request. 
        /// </summary>
        [DataMember(Name = "messageData")]
        [JsonProperty("messageData", Required = Required.Default)]
        public NotificationTemplate NotificationData { get; set; }

        #endregion

        #region IEquatable<NotificationMessage> Members

        /// <summary>
        /// A null argument gives false, since the nullable UltimateId comparison fails and the rest
        /// short-circuits.
        /// </summary>
        public bool Equals(NotificationMessage other)
        {
            // The template is compared by its six text fields, not by reference; a null template
            // equals one whose six fields are all null. DateTime equality compares ticks only, so
            // equal ticks with a different Kind still match.
            return (UltimateId == other?.UltimateId && ProductId == other.ProductId && FeatureString == other.FeatureString && Type == other.Type && 
                    EventTimeZ == other.EventTimeZ && NotificationSubjectLine == other.NotificationSubjectLine && 
                    NotificationData?.HeaderText == other.NotificationData?.HeaderText &&
                    NotificationData?.EmailBody == other.NotificationData?.EmailBody &&
                    NotificationData?.ActionLink == other.NotificationData?.ActionLink &&
                    NotificationData?.ButtonText == other.NotificationData?.ButtonText &&
                    NotificationData?.FooterText == other.NotificationData?.FooterText &&
                    NotificationData?.IconUrl == other.NotificationData?.IconUrl &&
                    (RecipientList == other.RecipientList || (RecipientList != null && other.RecipientList != null && RecipientList.SequenceEqual(other.RecipientList))));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so an instance of a derived type never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((NotificationMessage) obj);
        }

        public override int GetHashCode()
        {
            // Combines only members that Equals also compares, so equal messages hash alike.
            // Because all members are settable, changing one after insertion into a hash set or
            // dictionary loses the entry. The multiply-xor steps wrap on overflow in the default
            // unchecked context; for example UltimateId 1 yields 1 * 397 = 397 before Type is
            // mixed in.
            return (((((((UltimateId.GetHashCode() * 397) ^ Type.GetHashCode()) * 397) ^ ProductId) * 397) ^ (FeatureString?.GetHashCode() ?? 0)) * 397) ^ (NotificationSubjectLine?.GetHashCode() ?? 0);
        }
        
        #endregion
    }

    /// <summary>
    /// A Data Contract for capturing NotificationTemplate in a Notification Message
    /// </summary>
    [DataContract]
    public class NotificationTemplate
    {
        /// <summary>
        /// Title of the Notification Message
        /// </summary>
        [DataMember(Name = "HeaderText", EmitDefaultValue = false)]
        [JsonProperty("HeaderText", Required = Required.Default)]
        public string HeaderText { get; set; }

        /// <summary>
        /// Email body of the Notification Message
        /// </summary>
        [DataMember(Name = "EmailBody", EmitDefaultValue = false)]
        [JsonProperty("EmailBody", Required = Required.Default)]
        public string EmailBody { get; set; }

        /// <summary>
        /// Button text of the Notification Message
        /// </summary>
        [DataMember(Name = "ButtonText", EmitDefaultValue = false)]
        [JsonProperty("ButtonText", Required = Required.Default)]
        public string ButtonText { get; set; }

        /// <summary>
        /// Link URL of the Notification Message
        /// </summary>
        [DataMember(Name = "ActionLink", EmitDefaultValue = false)]
        [JsonProperty("ActionLink", Required = Required.Default)]
        public string ActionLink { get; set; }

        /// <summary>
        /// Icon URL of the Notification Message
        /// </summary>
        [DataMember(Name = "IconUrl", EmitDefaultValue = false)]
        [JsonProperty("IconUrl", Required = Required.Default)]
        public string IconUrl { get; set; }

        /// <summary>
        /// Footer Text of the Notification Message
        /// </summary>
        [DataMember(Name = "FooterText", EmitDefaultValue = false)]
        [JsonProperty("FooterText", Required = Required.Default)]
        public string FooterText { get; set; }
    }
}
