/*
 * A XAML markup extension and one-way converter that hides a ribbon control when its bound
 * MstnRelayCommand reports it cannot be displayed.
 */
using Bentley.MstnPlatformNET.WPF;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;


namespace Bentley.RibbonView
{
    public class CommandToVisibilityConverter : MarkupExtension, IValueConverter
    {
        private static CommandToVisibilityConverter _converter;

        /// <summary>
        /// Every XAML use shares one static instance, which is created on first use.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _converter ?? (_converter = new CommandToVisibilityConverter());
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an MstnRelayCommand, including null, leaves the control
            // visible.
            Visibility visibility = Visibility.Visible;

            MstnRelayCommand command = value as MstnRelayCommand;
            if (command != null)
            {
                visibility = command.CanDisplay ? Visibility.Visible : Visibility.Collapsed;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
