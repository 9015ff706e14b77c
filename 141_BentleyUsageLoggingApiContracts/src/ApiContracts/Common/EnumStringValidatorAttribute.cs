/*
 * Checks that a string value is one of an enum's allowed strings: each member contributes its
 * Display name if it has one, otherwise its own name. The constructor builds that set and IsValid
 * tests membership.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace ApiContracts.Common
{
    internal class EnumStringValidatorAttribute : ValidationAttribute
    {
        private readonly IEnumerable<string> _allowedStrings;

        public EnumStringValidatorAttribute(Type enumType)
        {
            IEnumerable<string> stringsEnum = Enum.GetNames(enumType);
            // A member with [Display(Name = "a")] allows only "a", not its own name.
            _allowedStrings = stringsEnum.Select(
                name =>
                    (enumType.GetMember(name).FirstOrDefault()
                        ?.GetCustomAttribute<DisplayAttribute>()
                        ?.GetName()) ?? name);
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The match is case-sensitive. A null value matches nothing and fails, and a
            // non-string value makes the cast throw.
            if (_allowedStrings.Contains((string)value))
                return ValidationResult.Success;

            return new ValidationResult($"Invalid value: '{value}' is not a valid UsageType");
        }
    }
}
