using System;
using System.Globalization;
using System.Windows.Controls;

namespace Bentley.Licensing.ActivationWizard.ViewModels
    {
    public class ReservationDateValidationRule : ValidationRule
        {
        /// <summary>
        /// Durations are in days counted from now; with MaxDuration at 0 there is no upper bound.
        /// </summary>
        public uint MinDuration { get; set; } = 2u;
        public uint MaxDuration { get; set; } = 1826u;

        public override ValidationResult Validate( object value, CultureInfo cultureInfo )
            {
            if (value == null)
                {
                return new ValidationResult(false, "Empty date value");
                }

            // Any non-null value that is not a DateTime throws here instead of failing validation.
            DateTime date = (DateTime)value;
            // Set time to end of day since users are more comfortable specifying the date only
            date = DateFormatter.AdjustToEndOfDay(date);

            // Validate lower bound of duration
            var minDate = DateFormatter.AdjustToEndOfDay(DateTime.Now.AddDays(MinDuration));
            // Both sides are compared at end of day, so on 1 March with MinDuration 2, any time on
            // 3 March passes and 2 March fails.
            if (date < minDate)
                {
                return new ValidationResult(false, $"Date specified is before minimum of {minDate}");
                }

            // if the MaxDuration is zero, treat as unlimited
            if (MaxDuration > 0u)
                {
                // Validate upper bound of duration
                var maxDate = DateFormatter.AdjustToEndOfDay(DateTime.Now.AddDays(MaxDuration));
                // With the default 1826 days the latest valid date lands about five years ahead,
                // inclusive of that whole day.
                if (date > maxDate)
                    {
                    return new ValidationResult(false, $"Date specified is after maximum of {maxDate}");
                    }
                }

            return ValidationResult.ValidResult;
            }
        }
    }
