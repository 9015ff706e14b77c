using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Bentley.Licensing.ActivationWizard.Properties;

namespace Bentley.Licensing.ActivationWizard.ViewModels
    {
    public class VersionNumberValidationRule : ValidationRule
        {
        public string ValidationMessage
            {
            get { return Properties.Resources.Version_ValidationError; }
            }

        public override ValidationResult Validate( Object value, CultureInfo cultureInfo )
            {
            var str = value as string;
            // Null, a non-string or an empty value fails.
            if (!string.IsNullOrEmpty(str) && RegexPattern.IsMatch(str))
                {
                return ValidationResult.ValidResult;
                }
            else
                {
                return new ValidationResult(false, ValidationMessage);
                }
            }

        /// <summary>
        /// Requires exactly four dot-separated groups of digits with no signs or spaces, e.g.
        /// "10.0.19041.1"; "10.0" and "1.2.3.4.5" fail.
        /// </summary>
        public Regex RegexPattern { get; } = new Regex(@"^[0-9]+\.[0-9]+\.[0-9]+\.[0-9]+$");
        }
    }
