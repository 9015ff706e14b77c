/*
 * Maps one stored policy keyed by the PolicyId byte array, holding policy file and token
 * certificate bytes, a UTC expiration, and optional project and named access key strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class Policy
    {
        [Key]
        [Required]
        public byte[] PolicyId { get; set; }

        [DateTimeUtc]
        public DateTime ExpirationDate { get; set; }

        [DateTimeUtc]
        public DateTime? LastUpdateTime { get; set; }

        public byte[] PolicyFile { get; set; }

        public byte[] TokenCertificate { get; set; }

        public string ProjectId { get; set; }

        public string UseNamedAccessKey { get; set; }

        /// <summary>
        /// LastUpdateTime starts at MinValue rather than null.
        /// </summary>
        internal Policy()
        {
            LastUpdateTime = DateTime.MinValue;
        }
    }
}
