using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// An IMultiValueConverter which converts multiple Visibility objects to a single Visibility object.
    /// </summary>
    public sealed class VisibleIfAnyOthersAreConverter : IMultiValueConverter
        {
        #region IMultiValueConverter

        /// <inheritdoc/>
        public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture)
            {
            // NOTE: Any value that is not a Visibility object
            //       counts as not visible.
            foreach (object o in values)
                {
                // The result is Visible as soon as any input is Visible. Hidden and Collapsed both
                // count as not visible, and an empty array gives Collapsed.
                if (o is Visibility && Visibility.Visible == (Visibility)o)
                    return Visibility.Visible;
                }
            return Visibility.Collapsed;
            }


        /// <inheritdoc/>
        public object[] ConvertBack (object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
            return null;
            }
        #endregion
        }
    }
