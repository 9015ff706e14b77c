using System;
using System.Globalization;
using System.Windows.Data;

#nullable enable

namespace Bentley.Licensing.ActivationWizard.Converters
{
    /// <summary>
    /// Convert the boolean value into inverse boolean value.
    /// </summary>
    internal class InvBooleanConverter : IValueConverter
    {
        #region Interface implementation

        /// <summary>
        /// Convert Boolean to inverse Boolean
        /// </summary>
        /// <param name="value">Boolean value.</param>
        /// <returns>Return inverted Boolean value.</returns>
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null or non-boolean value throws on the cast and is caught, so Convert yields true
            // for it.
            try
            {
                bool boolValue = (bool)value!;

                return !boolValue;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Convert Inverted Boolean to Boolean.
        /// </summary>
        /// <param name="value">Boolean value.</param>
        /// <returns>Return inverted Boolean value.</returns>
        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null or non-boolean value yields false here, the opposite fallback to Convert, so
            // a failed value does not round-trip.
            try
            {
                bool boolValue = (bool)value!;

                return !boolValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
