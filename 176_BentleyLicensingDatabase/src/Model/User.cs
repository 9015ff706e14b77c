/*
 * Maps a machine user keyed by UserSID, with optional IMS id bytes, an unbounded user name and a
 * security token string.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class User
    {
        [Key]
        [Required]
        public string UserSID { get; set; }

        public byte[] ImsId { get; set; }

        [MaxLength]
        public string UserName { get; set; }

        public string SecurityToken { get; set; }
    }
}
