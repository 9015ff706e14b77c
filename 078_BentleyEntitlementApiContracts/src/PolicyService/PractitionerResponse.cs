/*
 * The protobuf-serializable page of practitioners: a count plus the items.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    [ProtoContract]
    public class PractitionerResponse
    {
        /// <summary>
        /// Tags 1 and 2 fix the wire fields for Count and Items.
        /// </summary>
        [ProtoMember(1)] public int Count { get; set; }
        [ProtoMember(2)] public List<PractitionerModel> Items { get; set; }
    }
}
