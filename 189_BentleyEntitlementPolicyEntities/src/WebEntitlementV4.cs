/*
 * Version 4 form of a web entitlement. The converting constructor copies the policy dates, user
 * data and metadata from a WebEntitlement, and converts each entitlement using the principal id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class WebEntitlementV4
    {
        public WebEntitlementV4()
        {
        }

        public WebEntitlementV4(WebEntitlement webEntitlement, Guid? principalId)
        {
            PolicyCreatedOn = webEntitlement.PolicyCreatedOn;
            PolicyExpiresOn = webEntitlement.PolicyExpiresOn;
            UserData = webEntitlement.UserData;
            MetaData = webEntitlement.MetaData;

            // Entitlements stays null, not an empty list, when the source list is null or empty.
            if (webEntitlement.Entitlements?.Any() == true)
            {
                Entitlements = new List<EntitlementV4>();

                // Each source entitlement becomes one EntitlementV4, in the same order.
                foreach (var entitlement in webEntitlement.Entitlements)
                    Entitlements.Add(new EntitlementV4(entitlement, principalId));
            }
        }

        [DataMember]
        public DateTime PolicyCreatedOn { get; set; }

        [DataMember]
        public DateTime PolicyExpiresOn { get; set; }

        [DataMember]
        public UserData UserData { get; set; }

        [DataMember]
        public IDictionary<string, string> MetaData { get; set; }

        [DataMember]
        public List<EntitlementV4> Entitlements { get; set; }
    }
}
