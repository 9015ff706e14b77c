/*
 * Row model for one recorded product usage, with resource-keyed labels for its visible columns and
 * a collection of ClientAttribute items.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class UsageEntry
    {
        private string _featureString;

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_UsageId")]
        public Guid UsageId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_ProductId")]
        public int ProductId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_FeatureString")]
        public string FeatureString
        {
            get { return _featureString; }
            // Lower-cased with the invariant culture on assignment; null stays null.
            set { _featureString = value?.ToLowerInvariant(); }
        }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_ProductVersion")]
        public string ProductVersion { get; set; }

        /// <summary>
        /// Unlike FeatureEntry, start and end times here are non-nullable, so an unset value is
        /// DateTime.MinValue.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_StartTime")]
        public DateTime StartTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_EndTime")]
        public DateTime EndTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_ProjectId")]
        public Guid ProjectId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), AutoGenerateField = false, Name = "UsageEntry_ProductType")]
        public int ProductType { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_MachineName")]
        public string MachineName { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_ImsId")]
        public Guid ImsId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_Username")]
        public string Username { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_LoggingType")]
        public string LoggingType { get; set; }

        /// <summary>
        /// Hidden collection of key and value attributes; each ClientAttribute carries its own
        /// UsageId.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), AutoGenerateField = false, Name = "UsageEntry_ClientAttributes")]
        public IEnumerable<ClientAttribute> ClientAttributes { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), AutoGenerateField = false, Name = "UsageEntry_MarkedForDeletion")]
        public bool MarkedForDeletion { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "UsageEntry_UsageType")]
        public string UsageType { get; set; }
    }
}
