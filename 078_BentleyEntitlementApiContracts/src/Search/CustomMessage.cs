using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Data contract object containing the parameters for custom message.
    /// </summary>
    /// <seealso cref="Bentley.Entitlement.ApiContracts.Search.CustomMessage"/>
    [DataContract]
    public class CustomMessage
    {
        /// <summary>
        /// Gets or sets the message override custom message.
        /// </summary>
        /// <value>The message override custom message.</value>
        [DataMember]
        [StringLength(2000, ErrorMessage = "Custom Message length should be less then 2000 characters")]
        public string OverrideCustomMessage { get; set; }

        /// <summary>
        /// Gets or sets the message override custom message locale.
        /// </summary>
        /// <value>The message override custom message locale.</value>
        [DataMember]
        public string OverrideCustomMessageLocale { get; set; }
    }
}
