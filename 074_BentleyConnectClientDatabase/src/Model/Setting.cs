/*
 * Stores a key/value pair: a required key of up to 50 characters and an optional value with no
 * fixed length cap.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class Setting
    {
        [Required]
        [Key]
        [StringLength(50)]
        public string Key { get; set; }

        [MaxLength]
        public string Value { get; set; }
    }
}
