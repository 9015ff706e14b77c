/*
 * One-way WPF converter that halves a bound double, so 300 becomes 150; converting back throws
 * NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace Ixtador.Setup.BA.View
{
    public class CenterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)value / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
