/*
 * Carries a checkout request with two extra serialized fields. The constructor copies five fields
 * from a RequestData, and AccessKey and MachineSID are left for the caller to set.
 */
using System.Runtime.Serialization;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;

namespace Bentley.Entitlement.Gateway.Client.Entitites
{
    internal class InflatedRequestData : CheckoutRequestData
    {
        internal InflatedRequestData(RequestData data)
        {
            // Only these five members come from the source; AccessKey and MachineSID stay null
            // until assigned.
            AppliesTo = data.AppliesTo;
            ClientDateTime = data.ClientDateTime;
            Locale = data.Locale;
            MachineName = data.MachineName;
            RequestedSecurables = data.RequestedSecurables;
        }

        [DataMember]
        public string AccessKey { get; set; }

        [DataMember]
        public string MachineSID { get; set; }
    }
}
