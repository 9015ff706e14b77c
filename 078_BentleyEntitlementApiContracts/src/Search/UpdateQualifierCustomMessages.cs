using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Represents API contract to update custom message
    /// </summary>
    [DataContract]
    public class UpdateQualifierCustomMessages
    {
        /// <summary>
        /// Gets or Sets Principal Id
        /// </summary>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Get or Set Update Custom Message(s)
        /// </summary>
        [DataMember]
        public List<UpdateCustomMessage> UpdateCustomMessages { get; set; }
    }

    /// <summary>
    /// Represents contract to update custom message
    /// </summary>
    public class UpdateCustomMessage
    {
        /// <summary>
        /// Gets or Sets Message Override Id
        /// </summary>
        [DataMember]
        public Guid MessageOverrideId { get; set; }

        /// <summary>
        /// Gets or Sets New/Updated Custom Message
        /// </summary>
        [DataMember]
        [StringLength(2000, ErrorMessage = "Custom Message length should be less then 2000 characters")]
        public string OverrideCustomMessage { get; set; }

        /// <summary>
        /// Gets or Sets Locale/Language for the message
        /// </summary>
        [DataMember]
        public string OverrideCustomMessageLocale { get; set; }
    }

    /// <summary>
    /// Request data for update qualifier override using ultimate data
    /// </summary>
    [DataContract]
    public class UpdateQualifierUltimateCustomMessages : UpdateQualifierCustomMessages
    {
        /// <summary>
        /// Ultimate Id 
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Ultimate country Id to take precedence over SAPID
        /// </summary>
        [DataMember]
        public Guid? UltimateReferenceId { get; set; }
    }

    /// <summary>
    /// V4 POCO for updating qualifier overrides
    /// </summary>
    [DataContract]
    public class UpdateQualifierCustomMessagesV4 : UpdateQualifierCustomMessages
    {
        /// <summary>
        /// Sap Ultimate Id
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

    }
}
