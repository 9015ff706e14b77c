/*
 * Checks a value's string form against the names of all cultures the runtime reports; a null value
 * or an unlisted name fails with "Invalid Locale", and any exception raised while listing cultures
 * lets the value pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Bentley.Entitlement.PolicyEntities
{
    public class LocaleValidationAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (this.IsLocaleValid(value?.ToString()))
            {
                return ValidationResult.Success;
            }
            return new ValidationResult("Invalid Locale");
        }

        private bool IsLocaleValid(string locale)
        {
            bool result = false;

            try
            {
                // Matching is exact and case-sensitive, and the sort has no effect on the result.
                result = CultureInfo.GetCultures(CultureTypes.AllCultures).Select(x => x.Name).OrderBy(y => y).ToList().Contains(locale);
            }
            catch (Exception)
            {
                result = true;
            }
            return result;
        }
    }
}
