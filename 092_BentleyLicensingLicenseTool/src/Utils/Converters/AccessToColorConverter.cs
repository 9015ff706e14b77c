using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseTool.Utils.Converters
{
    /// <summary>
    /// A row's background from its access: denied and expired rows get the warning brush, others keep the row's own.
    /// </summary>
    public class AccessToColorConverter : IValueConverter
    {
        private readonly Brush m_normal;
        private readonly Brush m_warning;

        public AccessToColorConverter(Brush normal, Brush warning)
        {
            m_normal = normal;
            m_warning = warning ?? Brushes.LightSalmon;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccessKind access && (access == AccessKind.Denied || access == AccessKind.TrialExpired) ? m_warning : m_normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
