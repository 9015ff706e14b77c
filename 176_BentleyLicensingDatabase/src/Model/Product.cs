/*
 * Maps a product row keyed by Id, FeatureString, Version and ImsId in that order, carrying the
 * last license status and UTC time markers for usage recording, usage sending, pre-activation and
 * the offline grace period.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class Product
    {
        [Required]
        [Column(Order = 0)]
        [Key]
        public int Id { get; set; }

        private string _featureString;
        /// <summary>
        /// Lowercased on set; since it is part of the key, case differences never split one product
        /// into two rows.
        /// </summary>
        [MaxLength]
        [Column(Order = 1)]
        [Key]
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        [Column(Order = 2)]
        [Key]
        public string Version { get; set; }

        [Required]
        [Column(Order = 3)]
        [Key]
        public byte[] ImsId { get; set; }

        public long VersionId { get; set; }

        public int LastLicenseStatus { get; set; }

        [DateTimeUtc]
        public DateTime? LastUsageRecordingTime { get; set; }

        [DateTimeUtc]
        public DateTime? LastUsageSentTime { get; set; }

        [DateTimeUtc]
        public DateTime? PreActivationPeriodStartTime { get; set; }

        [DateTimeUtc]
        public DateTime? OfflineGracePeriodStartTime { get; set; }

        /// <summary>
        /// Defaults: status -1, empty feature string, and MinValue for three of the four times;
        /// PreActivationPeriodStartTime alone stays null.
        /// </summary>
        internal Product()
        {
            LastLicenseStatus = -1;
            FeatureString = string.Empty;
            LastUsageRecordingTime = DateTime.MinValue;
            LastUsageSentTime = DateTime.MinValue;
            OfflineGracePeriodStartTime = DateTime.MinValue;
        }
    }
}
