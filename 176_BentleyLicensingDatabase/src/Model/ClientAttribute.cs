/*
 * Maps one attribute of a usage, keyed by UsageId plus Key; Key is limited to 50 characters, Value
 * is required and unbounded, and Metadata is optional.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class ClientAttribute
    {
        [Key]
        [Column(Order = 0)]
        public byte[] UsageId { get; set; }

        [Column(Order = 1)]
        [Key, Required, StringLength(50)]
        public string Key { get; set; }

        [Required]
        [MaxLength]
        public string Value { get; set; }

        [MaxLength]
        public string Metadata { get; set; }
    }
}
