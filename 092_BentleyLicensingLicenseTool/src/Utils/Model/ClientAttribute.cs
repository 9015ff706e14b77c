using System;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class ClientAttribute
    {
        [Display(AutoGenerateField = false)]
        public Guid UsageId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ClientAttributes_Key")]
        public string Key { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ClientAttributes_Value")]
        public string Value { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ClientAttributes_Metadata")]
        public string Metadata { get; set; }
    }
}
