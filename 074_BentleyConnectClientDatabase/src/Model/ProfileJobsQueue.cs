/*
 * Describes a job row for a user, product and version, with a required action, an optional project
 * id and a file path string of up to 2000 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class ProfileJobsQueue
    {
        [Required]
        [Key]
        [StringLength(200)]
        [Column(Order = 0)]
        public string UserID { get; set; }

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

        /// <summary>
        /// SyncJobAction is required but is not part of the key, so it cannot tell two rows apart.
        /// </summary>
        [Required]
        [StringLength(200)]
        public string SyncJobAction { get; set; }

        /// <summary>
        /// JobTimeStamp is the fourth key column. The same user, product and version can therefore
        /// hold many rows that differ only in time, but two with an equal timestamp collide.
        /// </summary>
        [Required]
        [Key]
        [Column(Order = 3)]
        public DateTime JobTimeStamp { get; set; }

        [StringLength(200)]
        public string ProjectID { get; set; }

        [StringLength(2000)]
        public string FilePaths { get; set; }
    }
}
