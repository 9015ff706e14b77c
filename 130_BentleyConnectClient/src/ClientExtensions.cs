// Small helpers the client's files call as extensions or by name, written from those callers: the file-size
// text ("fs" format), the first day of a date's week, a list as an observable collection, and a visual's
// device-pixel scale.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
{
    static readonly string[] s_units = { "bytes", "KB", "MB", "GB", "TB" };

    public object GetFormat(Type formatType)
    {
        return formatType == typeof(ICustomFormatter) ? this : null;
    }

    /// <summary>"fs" gives the size in the largest unit that keeps it at or above 1, with two decimals (1536 gives "1.50 KB").</summary>
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
        if (format != "fs" || !(arg is long || arg is int))
            return arg is IFormattable f ? f.ToString(format, null) : Convert.ToString(arg);
        double size = Convert.ToDouble(arg);
        int unit = 0;
        while (size >= 1024 && unit < s_units.Length - 1)
        {
            size /= 1024;
            unit++;
        }
        return unit == 0 ? string.Format("{0} {1}", size, s_units[0]) : string.Format("{0:0.00} {1}", size, s_units[unit]);
    }
}

namespace Bentley.Connect.Client
{
    public static class ClientExtensions
    {
        /// <summary>The start (midnight) of the week that holds the date, weeks beginning on startOfWeek.</summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.Date.AddDays(-diff);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        /// <summary>The scale from device-independent units to device pixels (1 at 96 dpi).</summary>
        public static void TransformToPixels(this Visual visual, out double pixelXScale, out double pixelYScale)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            Matrix toDevice = source?.CompositionTarget != null ? source.CompositionTarget.TransformToDevice : Matrix.Identity;
            pixelXScale = toDevice.M11;
            pixelYScale = toDevice.M22;
        }
    }
}
