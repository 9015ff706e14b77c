/*
 * Name and value pair attached to a feature usage; InstanceId is stored but hidden, and only Name
 * and Value get resource labels.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Licensing.LicenseTool.Utils.Converters;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class FeatureUserData
    {
        [Display(AutoGenerateField = false)]
        public long InstanceId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureUserData_Name")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "FeatureUserData_Value")]
        public string Value { get; set; }
    }
}
