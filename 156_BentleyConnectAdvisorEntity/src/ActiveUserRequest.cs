/*
 * Data contract for a request about an active user, carrying product id, language, generation and
 * release label strings plus free-form string metadata, each under a lowercase wire name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class ActiveUserRequest
    {
        [DataMember(Name = "productid")]
        public string ProductId { get; set; }

        [DataMember(Name = "language")]
        public string Language { get; set; }

        [DataMember(Name = "generation")]
        public string Generation { get; set; }

        [DataMember(Name = "releaselabel")]
        public string Releaselabel { get; set; }

        /// <summary>
        /// Uses the default dictionary comparer, so metadata keys that differ only in case stay
        /// separate entries.
        /// </summary>
        [DataMember(Name = "metadata")]
        public Dictionary<string, string> Metadata { get; set; }
    }
}
