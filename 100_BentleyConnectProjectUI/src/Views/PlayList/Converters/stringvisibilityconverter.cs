/*
 * Turns a string, such as a web link, into Hidden when it is null or empty and into Visible
 * otherwise. Hidden still keeps the element's space in the layout.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.Connect.Project.UI.Views.PlayList.Converters
{
    /// <summary>
    /// Convert a string to visibility: hidden when the string is empty.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class StringVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string throws InvalidCastException here.
            string url = (string)value;
            return (string.IsNullOrEmpty(url)) ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
