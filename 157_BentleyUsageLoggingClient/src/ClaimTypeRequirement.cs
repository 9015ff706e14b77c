using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Describes a Required or Optional Claim that is being requested as part of claim issuance.
    /// </summary>
    [DataContract(Name = "ClaimType", Namespace = "http://schemas.microsoft.com/ws/2005/05/identity")]
    public class ClaimTypeRequirement
    {
        /// <summary>
        /// Gets or sets the claim URI being requested.
        /// </summary>
        [DataMember(Name = "Uri")]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets a value indicating wheter the claim type is optional.
        /// </summary>
        [DataMember(Name = "Optional")]
        public bool IsOptional { get; set; }
    }
}
