/*
 * A requested securable extended with its evaluation end date, securable id and product name.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EvaluationSecurable : RequestedSecurable
    {
        [DataMember]
        public DateTime EvaluationEndDate { get; set; }

        [DataMember]
        public string SecurableId { get; set; }

        [DataMember]
        public string ProductName { get; set; }
    }
}
