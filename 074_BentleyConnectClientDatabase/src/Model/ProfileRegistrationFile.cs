/*
 * Holds one row per PrefID, its only key, with a file id, an ETag and a relative file path. All
 * four are required and limited to 200 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class ProfileRegistrationFile
    {
        [Required]
        [Key]
        [StringLength(200)]
        public string PrefID { get; set; }

        [Required]
        [StringLength(200)]
        public string FileID { get; set; }

        [Required]
        [StringLength(200)]
        public string ETag { get; set; }

        [Required]
        [StringLength(200)]
        public string RelFilePath { get; set; }
    }
}
