using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    /// <summary>
    /// A record of the products where the user has accepted a trial.
    /// </summary>
    public class StartedTrials
    {
        /// <summary>
        /// The ApplicationProductIndex for the product.
        /// </summary>
        [Required]
        [Column(Order = 0)]
        [Key]
        public int TrialProductId { get; set; }

        /// <summary>
        /// The user readable name for the product, for example "ORD_RM"
        /// </summary>
        [Required]
        [Column(Order = 1)]
        [Key]
        [StringLength(512)]
        public string ProductName { get; set; }

        /// <summary>
        /// The specific date and time when the trial expires
        /// </summary>
        [Required]
        public DateTime Expires { get; set; }
    }
}
