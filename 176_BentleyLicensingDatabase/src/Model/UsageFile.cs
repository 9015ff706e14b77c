/*
 * Maps a tracked usage file keyed by file name, with its product id, the UTC time of its oldest
 * usage and an int MissingFile flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class UsageFile
    {
        [Key]
        [Required]
        public string Filename { get; set; }

        public int ProductId { get; set; }

        [DateTimeUtc]
        public DateTime OldestUsage { get; set; }

        public int MissingFile { get; set; }

        /// <summary>
        /// Defaults: empty name, product -1, MinValue time and MissingFile 0.
        /// </summary>
        internal UsageFile()
        {
            Filename = "";
            ProductId = -1;
            OldestUsage = DateTime.MinValue;
            MissingFile = 0;
        }
    }
}
