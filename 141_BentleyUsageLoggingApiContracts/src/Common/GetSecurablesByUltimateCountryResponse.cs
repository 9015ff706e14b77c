/*
 * Models a search reply over securables: a total count, facet breakdowns, the matching records, a
 * request id, an optional message and a success flag. Unlike the other replies it does not derive
 * from ApiResponseBase, and its request id is a string, not a Guid. The constructors start every
 * list empty, so a freshly built object can be filled and serialized without null checks.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    [DataContract]
    public class GetSecurablesByUltimateCountryResponse
    {
        /// <summary>
        /// Both lists start empty so callers can add facets and records at once.
        /// </summary>
        public GetSecurablesByUltimateCountryResponse()
        {
            facets = new List<Facet>();
            result = new List<Securable>();
        }

        /// <summary>
        /// cnt, facets, reqId and success must appear in incoming JSON or Json.NET throws; result
        /// and msg must appear but may hold null.
        /// </summary>
        [JsonProperty("cnt", Required = Required.Always)]
        [DataMember(Name = "cnt")]
        public int cnt { get; set; }

        [JsonProperty("facets", Required = Required.Always)]
        [DataMember(Name = "facets")]
        public List<Facet> facets { get; set; }

        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public List<Securable> result { get; set; }

        [JsonProperty("reqId", Required = Required.Always)]
        [DataMember(Name = "reqId")]
        public string reqId { get; set; }


        /// <summary>
        /// Typed as object, so any JSON value is accepted here and left loosely typed.
        /// </summary>
        [JsonProperty("msg", Required = Required.AllowNull)]
        [DataMember(Name = "msg")]
        public object msg { get; set; }

        [JsonProperty("success", Required = Required.Always)]
        [DataMember(Name = "success")]
        public bool success { get; set; }

        /// <summary>
        /// One facet: a field name, a count and a list of value/count buckets, which the
        /// constructor starts empty.
        /// </summary>
        public class Facet
        {
            public Facet()
            {
                result = new List<Result>();
            }

            public string fctField { get; set; }
            public int cnt { get; set; }
            public List<Result> result { get; set; }
        }

        /// <summary>
        /// A single bucket that pairs a value with a count.
        /// </summary>
        public class Result
        {
            public string val { get; set; }
            public int cnt { get; set; }
        }

        /// <summary>
        /// One securable record; members without attributes keep their own names on the wire, and
        /// several flags (active, isVisa, deleted and others) are strings while onHold and
        /// isBentley are ints.
        /// </summary>
        public class Securable
        {
            public string key { get; set; }
            public string ultSAPId { get; set; }
            public string ultCnt { get; set; }
            public string cntIso { get; set; }
            public string pcplId { get; set; }
            public string secId { get; set; }
            public int prodId { get; set; }
            public string prodName { get; set; }
            public string fstr { get; set; }
            public int acsKind { get; set; }

            /// <summary>
            /// Nullable with AllowNull: the qnty key must be present, but null is accepted.
            /// </summary>
            [JsonProperty("qnty", Required = Required.AllowNull)]
            [DataMember(Name = "qnty")]
            public int? qnty { get; set; }
            public int acsKindOvrd { get; set; }
            public string ovrdnBy { get; set; }

            /// <summary>
            /// DateTimeOffset keeps the offset sent in the timestamp; the key must be present but
            /// may be null.
            /// </summary>
            [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
            [DataMember(Name = "ovrdnDate")]
            public DateTimeOffset? ovrdnDate { get; set; }
            public string prdType { get; set; }
            public string relType { get; set; }
            public string dispName { get; set; }
            public string licMode { get; set; }
            public int onHold { get; set; }
            public string holdEndDate { get; set; }
            public string subEndDate { get; set; }
            public int isBentley { get; set; }
            public string ultName { get; set; }
            public string ultId { get; set; }
            public string active { get; set; }
            public string isPassport { get; set; }
            public string isPwPassport { get; set; }
            public string isVisa { get; set; }
            public string isLive { get; set; }
            public string deleted { get; set; }
            public DateTime? updateDateTime { get; set; }

            [JsonProperty("quantityOwned", Required = Required.AllowNull)]
            [DataMember(Name = "quantityOwned")]
            public int? quantityOwned { get; set; }

            /// <summary>
            /// Kept as a string, so no date parsing happens here.
            /// </summary>
            public string CheckoutMaxDate { get; set; }
        }
    }
}
