/*
 * Maps one usage record keyed by the UsageId byte array, tying a product id, feature string and
 * version to the user, machine, IMS id, session and process that ran it, with required UTC start
 * and end times.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Licensing.Database.Model
{
    internal class Usage
    {
        [Required]
        [Key]
        public byte[] UsageId { get; set; }

        [Required]
        public int ProductId { get; set; }

        private string _featureString;
        [MaxLength]
        public string FeatureString
        {
            get => this._featureString;
            // Stores the value lowercased; the constructor sets it empty, so a new row starts with
            // an empty string rather than null.
            set => _featureString = value?.ToLowerInvariant();
        }

        [MaxLength]
        public string ProductVersion { get; set; }

        [MaxLength]
        public string UserSID { get; set; }

        [MaxLength]
        public string MachineSID { get; set; }

        [Required]
        public byte[] ImsId { get; set; }

        [Required, DateTimeUtc]
        public DateTime StartTime { get; set; }

        [Required, DateTimeUtc]
        public DateTime EndTime { get; set; }

        public int ProcessId { get; set; }

        [Required]
        public byte[] SessionId { get; set; }

        public int LogVersion { get; set; }

        public byte[] ProjectId { get; set; }

        public string EntitlementProjectId { get; set; }

        public string UseNamedAccessKey { get; set; }

        public string UsageType { get; set; }

        public int ProductType { get; set; }

        /// <summary>
        /// ReportPathType holds the 0, 1 or 2 report path choice documented on RecordUsage, and
        /// ProductType the 0 for Windows or 1 for other client devices.
        /// </summary>
        public int ReportPathType { get; set; }

        public int MarkedForDeletion { get; set; }

        internal Usage()
        {
            FeatureString = string.Empty;
        }
    }
}
