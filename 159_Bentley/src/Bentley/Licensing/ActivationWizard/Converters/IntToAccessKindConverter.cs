/*
 * Translates an AccessKind value into its localized display text for WPF binding, and maps that
 * text back to the integer value of the matching AccessKind. Both directions check the same four
 * named cases in the same order. Anything unmatched is treated as Denied: in Convert, any value
 * not listed; in ConvertBack, any text not listed. Null and empty text map to each other.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ActivationWizard.Properties;

#nullable enable

namespace Bentley.Licensing.ActivationWizard.Converters
{
    internal class IntToAccessKindConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null source shows as empty text, which ConvertBack in turn maps back to null.
            if (value == null)
            {
                return string.Empty;
            }
            else
            {
                // This cast throws if the bound value cannot be unboxed as an AccessKind.
                AccessKind accessKind = (AccessKind)value;
                if (accessKind == AccessKind.Allowed)
                {
                    return Resources.AccessKind_Allowed;
                }
                else if(accessKind == AccessKind.Maybe)
                {
                    return Resources.AccessKind_Maybe;
                }
                else if (accessKind == AccessKind.AvailableForTrial)
                {
                    return Resources.AccessKind_AvailableForTrial;
                }
                else if (accessKind == AccessKind.TrialExpired)
                {
                    return Resources.AccessKind_TrialExpired;
                }
                else
                {
                    // Denied and every enum value not named above share the Denied text.
                    return Resources.AccessKind_Denied;
                }
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Empty text maps back to null, mirroring the null case of Convert.
            if(value.ToString() == string.Empty)
            {
                return null;
            }

            string value2 = value.ToString();
            // Matching is an exact, case-sensitive comparison with the current resource strings,
            // so text with extra spaces or from another culture falls through to Denied.
            if (value2 == Resources.AccessKind_Allowed)
            {
                return (int)AccessKind.Allowed;
            }
            else if (value2 == Resources.AccessKind_Maybe)
            {
                return (int)AccessKind.Maybe;
            }
            else if (value2 == Resources.AccessKind_AvailableForTrial)
            {
                return (int)AccessKind.AvailableForTrial;
            }
            else if (value2 == Resources.AccessKind_TrialExpired)
            {
                return (int)AccessKind.TrialExpired;
            }
            else
            {
                return (int)AccessKind.Denied;
            }
        }
    }
}
