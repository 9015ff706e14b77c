/*
 * Maps a schema version row whose key is SchemaName, Major and Minor together, so each version of
 * a named schema is its own row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class EimVersion
    {
        [Key]
        [Column(Order = 0)]
        [Required]
        [StringLength(256)]
        public string SchemaName { get; set; }

        [Key]
        [Column(Order = 1)]
        public int Major { get; set; }

        [Key]
        [Column(Order = 2)]
        public int Minor { get; set; }
    }
}
