/*
 * Turns a pair of a LicenseType and its raw type string into localized display text for WPF
 * binding, and maps display text back to a LicenseType. Convert picks one resource string for each
 * enum value it names and, for any other value, shows the raw string carried in the pair.
 * ConvertBack compares the text with resource strings in sequence and returns the enum value
 * itself rather than a pair. Empty text gives null and any unmatched text gives Unknown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Bentley.Licensing.ActivationWizard.Properties;
using Bentley.Licensing.Client.API.V1;

#nullable enable

namespace Bentley.Licensing.ActivationWizard.Converters
{
    internal class NullableLicenseTypeConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null pair means there is no license type at all and is shown as the None text.
            if (value == null)
            {
                return Resources.LicenseType_None;
            }
            else
            {
                // The bound value must be a Tuple<LicenseType, string?>, or this cast throws.
                // Item2 is only shown when Item1 has no resource text of its own.
                var typeTuple = (Tuple<LicenseType, string?>)value;
                value = typeTuple.Item1;
                string? typeValue = typeTuple.Item2;

                LicenseType licenseType = (LicenseType)value;
                // Each branch returns the resource text for one named type. Unknown and any value
                // not named here fall through to the raw Item2 string, which may itself be null.
                if (licenseType == LicenseType.Error)
                {
                    return Resources.LicenseType_Error;
                }
                else if (licenseType == LicenseType.Commercial)
                {
                    return Resources.LicenseType_Commercial;
                }
                else if (licenseType == LicenseType.Academic)
                {
                    return Resources.LicenseType_Academic;
                }
                else if (licenseType == LicenseType.HomeUse)
                {
                    return Resources.LicenseType_HomeUse;
                }
                else if (licenseType == LicenseType.NonCommercial)
                {
                    return Resources.LicenseType_NonCommercial;
                }
                else if (licenseType == LicenseType.Trial)
                {
                    return Resources.LicenseType_Trial;
                }
                else if (licenseType == LicenseType.Evaluation)
                {
                    return Resources.LicenseType_Evaluation;
                }
                else if (licenseType == LicenseType.EvalAndComm)
                {
                    return Resources.LicenseType_CommWithEval;
                }
                else if (licenseType == LicenseType.Practitioner)
                {
                    return Resources.LicenseType_Practitioner;
                }
                else if (licenseType == LicenseType.Student)
                {
                    return Resources.LicenseType_Student;
                }
                else if (licenseType == LicenseType.NonProduction)
                {
                    return Resources.LicenseType_NonProduction;
                }
                else
                {
                    // unknown types
                    return typeValue;
                }
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Only empty text gives null. The None text that Convert shows for a null pair has no
            // branch below and so comes back as Unknown.
            if (value.ToString() == string.Empty)
            {
                return null;
            }
            else
            {
                string type = value.ToString();
                // Comparisons are exact and case-sensitive against the current resource strings,
                // and the first match wins. If two resources had the same text, the earlier branch
                // would be taken.
                if (type == Resources.LicenseType_Error)
                {
                    return LicenseType.Error;
                }
                else if (type == Resources.LicenseType_Unknown)
                {
                    // Any text not matched in this chain also yields Unknown. For example, a raw
                    // type string that Convert showed for an unnamed type does not map back to its
                    // original value.
                    return LicenseType.Unknown;
                }
                else if (type == Resources.LicenseType_Commercial)
                {
                    return LicenseType.Commercial;
                }
                else if (type == Resources.LicenseType_Academic)
                {
                    return LicenseType.Academic;
                }
                else if (type == Resources.LicenseType_HomeUse)
                {
                    return LicenseType.HomeUse;
                }
                else if (type == Resources.LicenseType_NonCommercial)
                {
                    return LicenseType.NonCommercial;
                }
                else if (type == Resources.LicenseType_Trial)
                {
                    return LicenseType.Trial;
                }
                else if (type == Resources.LicenseType_CommWithEval)
                {
                    return LicenseType.EvalAndComm;
                }
                else if (type == Resources.LicenseType_Practitioner)
                {
                    return LicenseType.Practitioner;
                }
                else if (type == Resources.LicenseType_Student)
                {
                    return LicenseType.Student;
                }
                else if (type == Resources.LicenseType_NonProduction)
                {
                    return LicenseType.NonProduction;
                }
                else
                {
                    // unknown types
                    return LicenseType.Unknown;
                }
            }
        }
    }
}
