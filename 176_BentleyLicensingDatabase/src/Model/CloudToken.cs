/*
 * Maps a CloudToken table row for Dapper.Contrib, with Id as key and the expiration held in UTC.
 */
using System;
using Dapper.Contrib.Extensions;

namespace Bentley.Licensing.Database.Model
{
    [Table(nameof(CloudToken))]
    public class CloudToken
    {
        private DateTime _expiration;
        [Key] public int Id { get; set; }
        public string Token { get; set; }
        public byte[] Certificate { get; set; }
        public string Hash { get; set; }
        public string ProductIDs { get; set; }

        public DateTime Expiration
        {
            get => _expiration;
            // Local or Unspecified values are shifted from local time to UTC, while a Utc value is
            // kept as it is.
            set => _expiration = value.ToUniversalTime();
        }
    }
}
