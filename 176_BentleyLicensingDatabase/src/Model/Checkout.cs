/*
 * Maps one stored checkout, keyed by ImsId, ProductId, FeatureString, Version and CheckoutFile in
 * that column order, so one product can hold several rows that differ only by version or by
 * checkout file bytes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class Checkout
    {
        [Required]
        [Column(Order = 0)]
        [Key]
        public byte[] ImsId { get; set; }

        [Required]
        [Column(Order = 1)]
        [Key]
        public int ProductId { get; set; }

        private string _featureString;
        /// <summary>
        /// Lowercased on set, so feature strings that differ only in case fall on the same key.
        /// </summary>
        [MaxLength]
        [Column(Order = 2)]
        [Key]
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        [Required]
        [Column(Order = 3)]
        [Key]
        public string Version { get; set; }

        [Required]
        [MaxLength]
        [Column(Order = 4)]
        [Key]
        public byte[] CheckoutFile { get; set; }

        [DateTimeUtc]
        public DateTime ExpirationDate { get; set; }

        [DateTimeUtc]
        public DateTime? LastUpdateTime { get; set; }

        public byte[] TokenCertificate { get; set; }

        public bool CappedPractitioner { get; set; }

        public byte[] PractitionerId { get; set; }

        /// <summary>
        /// LastUpdateTime starts at DateTime.MinValue, not null, so a row built here holds a date
        /// until one is set.
        /// </summary>
        internal Checkout()
        {
            LastUpdateTime = DateTime.MinValue;
        }
    }
}
