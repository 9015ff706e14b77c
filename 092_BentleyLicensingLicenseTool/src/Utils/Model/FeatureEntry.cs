/*
 * Row model for one feature usage event, with times and execution length as nullable values and
 * resource-keyed labels for the visible columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class FeatureEntry
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_UsageId")]
        public Guid UsageId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_InstanceId")]
        public long InstanceId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_FeatureId")]
        public Guid FeatureId { get; set; }

        /// <summary>
        /// Start, end and usage times are all nullable, so any of them may be absent.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_StartTime")]
        public DateTime? StartTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_EndTime")]
        public DateTime? EndTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_UsageTime")]
        public DateTime? UsageTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureEntry_ReportedExecutionTime")]
        public long? ReportedExecutionTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), AutoGenerateField = false, Name = "FeatureEntry_FeatureUserData")]
        public IEnumerable<FeatureUserData> FeatureUserData { get; set; }
    }
}
