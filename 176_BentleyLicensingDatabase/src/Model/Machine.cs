/*
 * Maps a machine row keyed by its SID, with an optional unbounded name.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class Machine
    {
        [Key]
        [Required]
        public string MachineSID { get; set; }

        [MaxLength]
        public string MachineName { get; set; }
    }
}
