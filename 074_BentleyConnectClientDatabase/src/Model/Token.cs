/*
 * Holds one stored security token per relying party, with annotations that mark the key, required
 * fields and length limits for validation and schema mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class Token
    {
        /// <summary>
        /// Being the key, at most one token is kept per relying party.
        /// </summary>
        [Required]
        [Key]
        [StringLength(2083)]
        public string RelyingParty { get; set; }

        [Required]
        [MaxLength]
        public string SecurityToken { get; set; }

        [Required]
        [StringLength(200)]
        public string UserID { get; set; }

        [Required]
        public DateTime ValidTo { get; set; }
    }
}
