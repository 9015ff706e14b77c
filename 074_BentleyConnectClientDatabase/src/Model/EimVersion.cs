/*
 * Maps a row keyed on schema name, major and minor numbers together, with Column(Order) fixing the
 * composite key order as SchemaName, Major, Minor.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class EimVersion
    {
        [Required]
        [Key]
        [StringLength(256)]
        [Column(Order = 0)]
        public string SchemaName { get; set; }

        [Key]
        [Column(Order = 1)]
        public int Major { get; set; }

        [Key]
        [Column(Order = 2)]
        public int Minor { get; set; }
    }
}
