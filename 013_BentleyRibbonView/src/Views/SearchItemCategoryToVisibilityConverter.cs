/*
 * A one-way converter from RibbonSearchCategory to Visibility. ItemCommands gives Hidden, which
 * keeps the element's layout space, and every other category gives Visible. Null input throws
 * ArgumentNullException, a non-category value fails the cast, and converting back is not
 * supported.
 */
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.RibbonView.Views
{
    public class SearchItemCategoryToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
                throw new ArgumentNullException("value");

            var category = (RibbonSearchCategory)value;

            if (category == RibbonSearchCategory.ItemCommands)
                return Visibility.Hidden;
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
