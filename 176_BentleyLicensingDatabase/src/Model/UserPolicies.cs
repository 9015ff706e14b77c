/*
 * Links a user's product and feature string to a policy; the key is ImsId, ProductId,
 * FeatureString, ProjectId and UseNamedAccessKey, and PolicyId itself is not part of it, so each
 * key combination points to one policy.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class UserPolicies
    {
        [Column(Order = 0)]
        [Key]
        public byte[] ImsId { get; set; }

        [Required]
        [Column(Order = 1)]
        [Key]
        public int ProductId { get; set; }

        private string _featureString;
        /// <summary>
        /// Lowercased on set, so stored keys always hold a lowercase feature string.
        /// </summary>
        [MaxLength]
        [Column(Order = 2)]
        [Key]
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        [Column(Order = 3)]
        public byte[] PolicyId { get; set; }

        [Column(Order = 4)]
        [Key]
        public string ProjectId { get; set; }

        [Column(Order = 5)]
        [Key]
        public string UseNamedAccessKey { get; set; }
    }
}
