/*
 * Maps one named setting: a required string key with an unbounded value.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class Setting
    {
        [Required]
        [Key]
        public string Key { get; set; }

        [MaxLength]
        public string Value { get; set; }
    }
}
