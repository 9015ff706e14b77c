/*
 * Selectable product entry; only ProductName has a display label, and unlike the other models
 * FeatureString is stored as given, not lower-cased.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Licensing.LicenseTool.Utils.Converters;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class StructuralProduct
    {
        public int Id { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_Name")]
        public string ProductName { get; set; }

        public bool Selected { get; set; }

        public string Version { get; set; }

        public string FeatureString { get; set; }
    }
}
