/*
 * A requested securable paired with the message explaining why it failed validation.
 */
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class InvalidRequestedSecurable : RequestedSecurable
    {
        public InvalidRequestedSecurable()
        {
        }

        /// <summary>
        /// Copies ProductId, FeatureString and Version only, so ActiveCheckoutCount stays null.
        /// </summary>
        public InvalidRequestedSecurable(
            RequestedSecurable requestedSecurable, string validationErrorMessage)
        {
            ProductId = requestedSecurable.ProductId;
            FeatureString = requestedSecurable.FeatureString;
            Version = requestedSecurable.Version;

            Message = validationErrorMessage;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
