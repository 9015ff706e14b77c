/*
 * A one-way converter that returns true only when the bound ItemCollection holds exactly one entry
 * and that entry is a NoResults marker. Null input throws, and so does any value that is not an
 * ItemCollection. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.RibbonView.Views
{
    public class NotFoundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
                throw new ArgumentNullException("value");

            if (!(value is ItemCollection))
                throw new ArgumentException("Value must be an ItemCollection", "value");

            var items = (ItemCollection)value;
            return (null != items && 1 == items.Count && items[0] is NoResults);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
