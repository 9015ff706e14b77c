using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    /// <summary>
    /// Tracks the users progress through the First Experience Getting Started Series by Series and Step
    /// </summary>
    public class GettingStartedProgress
    {
        /// <summary>
        /// The ApplicationProductIndex for the product.
        /// </summary>
        [Required]
        [Column(Order = 0)]
        [Key]
        public int ProductId { get; set; }

        /// <summary>
        /// Getting Started is organized into Series. 
        /// </summary>
        [Required]
        [Column(Order = 1)]
        [Key]
        public int Series { get; set; }

        /// <summary>
        /// Getting Started is organized into Steps within a Series. Step zero is the initial state.
        /// </summary>
        [Required]
        [Column(Order = 2)]
        [Key]
        public int Step { get; set; }
    }
}
