/*
 * Converts a number into one side of a margin for WPF bindings: zero gives 0 on every side, and
 * any other value gives 9 at the bottom and 0 elsewhere. The Which property, set where the
 * converter is declared, selects which side is returned.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Bentley.Connect.Advisor.UI.Views.Help
{
    [ValueConversion(typeof(double), typeof(double))]
    public class SpaceConverter : DependencyObject, IValueConverter
    {
        public enum SpaceWhich
        {
            Top,
            Right,
            Bottom,
            Left
        }

        public SpaceWhich Which { get; set; }
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value converts to 0 and so gives no spacing; for example, 3 with Which set to
            // Bottom returns 9.
            Thickness thickness = System.Convert.ToDouble(value) == 0 ? new Thickness(0) : new Thickness(0, 0, 0, 9);

            switch (Which)
            {
                case SpaceWhich.Top:
                    return thickness.Top;

                case SpaceWhich.Right:
                    return thickness.Right;

                case SpaceWhich.Bottom:
                    return thickness.Bottom;

                case SpaceWhich.Left:
                    return thickness.Left;
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so the converter only works in one-way bindings.
            throw new NotSupportedException();
        }
    }
}
