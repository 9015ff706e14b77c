/*
 * Stores one token row per client id, which is the only key, together with the token text, its
 * type, the user id and an expiry time. Every column is required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class OidcToken
    {
        [Required]
        [Key]
        [StringLength(2083)]
        public string ClientId { get; set; }

        /// <summary>
        /// [MaxLength] with no argument sets no fixed length cap on the column.
        /// </summary>
        [Required]
        [MaxLength]
        public string SecurityToken { get; set; }

        [Required]
        [MaxLength]
        public string TokenType { get; set; }

        [Required]
        [StringLength(200)]
        public string UserID { get; set; }

        [Required]
        public DateTime ValidTo { get; set; }
    }
}
