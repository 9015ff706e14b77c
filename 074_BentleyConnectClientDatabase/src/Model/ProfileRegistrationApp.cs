/*
 * Keeps one row per user, product, version and project, which are the four key columns, along with
 * an optional preference id, last-sync text, local folder path and an integer status.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class ProfileRegistrationApp
    {
        [Required]
        [Key]
        [StringLength(200)]
        [Column(Order = 0)]
        public string UserID { get; set; }

        [StringLength(200)]
        public string PrefID { get; set; }

        [Required]
        [Key]
        [StringLength(200)]
        [Column(Order = 1)]
        public string ProductID { get; set; }

        [Required]
        [Key]
        [StringLength(200)]
        [Column(Order = 2)]
        public string ProductVersion { get; set; }

        [StringLength(200)]
        public string LastSynchronized { get; set; }

        /// <summary>
        /// Status is a non-nullable int, so it is zero when never set.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// ProjectID is declared last but takes key position 3 from Column(Order), so the key order
        /// follows the attributes and not the declaration order.
        /// </summary>
        [Required]
        [Key]
        [StringLength(200)]
        [Column(Order = 3)]
        public string ProjectID { get; set; }

        [StringLength(300)]
        public string LocalFolderPath { get; set; }
    }
}
