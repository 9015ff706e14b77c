using System;

namespace Bentley.Licensing.LicenseTool.Utils
{
    internal static class DateExtensions
    {
        /// <summary>The same day at 23:59:59 (a reservation runs to the end of its last day); the kind is kept.</summary>
        public static DateTime AdjustToEndOfDay(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, date.Kind);
        }
    }
}
