/*
 * Pairs a policy string with the X509 certificate used to sign it, as one data contract.
 */
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class PolicyWithCert
    {
        [DataMember]
        public string Policy { get; set; }

        [DataMember]
        public X509Certificate2 PolicySigningCertificate { get; set; }
    }
}
