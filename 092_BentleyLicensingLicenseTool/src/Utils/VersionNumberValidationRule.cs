using System;
using System.Globalization;
using System.Windows.Controls;

namespace Bentley.Licensing.LicenseTool.Utils
{
    /// <summary>A product version to reserve: two to four dot-separated numbers, as System.Version reads them.</summary>
    public class VersionNumberValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return Version.TryParse(value as string, out _) ? ValidationResult.ValidResult : new ValidationResult(false, Properties.Resources.InvalidVersionNumber);
        }
    }
}
