/*
 * Carries two boolean entitlement flags for an access key, each a data member serialized under its
 * property name.
 */
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [DataContract]
    public class AccessKeyEntitlements
    {
        [DataMember]
        public bool OwnsServerClient { get; set; }

        [DataMember]
        public bool OwnsMachineAgnostic { get; set; }
    }
}
