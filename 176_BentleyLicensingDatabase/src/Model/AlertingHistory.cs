/*
 * Describes one alerting history row through data annotations: Id is the key, and ImsId,
 * MachineName, ProductId and DateRecorded are required, while the other descriptive fields are
 * optional free-form strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.Database.Model
{
    internal class AlertingHistory
    {
        [Key]
        public int Id { get; set; }

        [Required]
        public byte[] ImsId { get; set; }

        [Required]
        public string MachineName { get; set; }

        [Required]
        public int ProductId { get; set; }

        private string _featureString;
        /// <summary>
        /// The setter lowercases with the invariant culture, so every stored feature string is
        /// lowercase regardless of input; null stays null.
        /// </summary>
        [MaxLength]
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        public string Version { get; set; }
        public string Qualifier { get; set; }
        public string AlertMode { get; set; }
        public string UsageCount { get; set; }
        public string DialogSelection { get; set; }
        public string OverageStatus { get; set; }
        public string LicenseStatus { get; set; }
        public string Notes { get; set; }

        [Required, DateTimeUtc]
        public DateTime DateRecorded { get; set; }
    }
}
