/*
 * Detailed error reply that adds the request URI, HTTP method, details and headers to the basic
 * exception response.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    public class VerboseExceptionResponse : ExceptionResponse
    {
        /// <summary>
        /// Order values 10 to 13 place these four after the inherited fields, which have no
        /// explicit order; all four are required when reading.
        /// </summary>
        [JsonProperty("reqURI", Required = Required.Always, Order = 10)]
        [DataMember(Name = "reqURI")]
        public Uri RequestUri { get; set; }

        [JsonProperty("reqMethod", Required = Required.Always, Order = 11)]
        [DataMember(Name = "reqMethod")]
        public string RequestMethod { get; set; }

        [JsonProperty("details", Required = Required.Always, Order = 12)]
        [DataMember(Name = "details")]
        public string Details { get; set; }

        /// <summary>
        /// A list of pairs, not a dictionary: each header name carries all of its values, and
        /// repeated names can appear.
        /// </summary>
        [JsonProperty("headers", Required = Required.Always, Order = 13)]
        [DataMember(Name = "headers")]
        public List<KeyValuePair<string, IEnumerable<string>>> Headers { get; set; }
    }
}
