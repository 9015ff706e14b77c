using System.Globalization;
using System.Xml;

namespace System
{
    /// <summary>
    /// Simple string extensions methods
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <returns>An integer</returns>
        public static int ToInt(this string str, int Default = 0)
        {
            int IntVal = Default;
            // Returns Default for null, empty, non-numeric or out-of-range text such as
            // "3000000000". Parsing uses the current culture.
            return int.TryParse(str, out IntVal) ? IntVal : Default;
        }

        /// <summary>
        /// Converts a string to a decimal
        /// </summary>
        public static decimal ToDecimal(this string str, decimal Default = 0, NumberStyles style = NumberStyles.Number, IFormatProvider format = null)
        {
            // The invariant culture treats ',' as a group separator, so "1,234.5" gives 1234.5 and
            // "1,5" gives 15. NumberStyles.Number allows no exponent, so "1e3" returns Default.
            if (format == null) format = CultureInfo.InvariantCulture;
            decimal DecVal = Default;
            return decimal.TryParse(str, style, format, out DecVal) ? DecVal : Default;
        }

        /// <summary>
        /// Converts a string to a double
        /// </summary>
        public static double ToDouble(this string str, double Default = 0, NumberStyles style = NumberStyles.Number, IFormatProvider format = null)
        {
            if (format == null) format = CultureInfo.InvariantCulture;
            double DoubleVal = Default;
            return double.TryParse(str, style, format, out DoubleVal) ? DoubleVal : Default;
        }

        /// <summary>
        /// Converts a string to a datetime
        /// </summary>
        public static DateTime ToDateTime(this string str, DateTime? Default = default(DateTime?), DateTimeStyles style = DateTimeStyles.None, IFormatProvider format = null)
        {
            DateTime DateVal;

            if (Default.HasValue)
            {
                DateVal = Default.Value;
            }
            else
            {
                // Without Default, a failed parse returns the current local time.
                DateVal = DateTime.Now;
            }
            if (format == null) format = CultureInfo.InvariantCulture;
            DateTime parsed;
            if (DateTime.TryParse(str, format, style, out parsed))
                DateVal = parsed;
            return DateVal;
        }

        /// <summary>
        /// Converts a double to a formatted string
        /// </summary>
        public static string ToString(this double dbl, int digits, MidpointRounding rounding = MidpointRounding.ToEven)
        {
            // digits must be 0 to 15 or Math.Round throws. ToEven rounds 2.5 to 2 with 0 digits.
            // Output uses the current culture, unlike the invariant parsing above.
            return Math.Round(dbl, digits, rounding).ToString();
        }

        /// <summary>
        /// Returns a formatted string
        /// </summary>
        public static string Frmt(this string str, params object[] args)
        {
            return string.Format(str, args);
        }

        /// <summary>
        /// Returns an inner text of a node if the node exists
        /// </summary>
        public static string SelectSingleNodeInnerText(this string str, XmlNode node)
        {
            return node == null ? string.Empty : node.InnerText;
        }

        /// <summary>
        /// Returns Default if the value to expand is null
        /// </summary>
        public static string IfNullOrEmpty(this string Val, string Default)
        {
            // Whitespace-only text such as " " is returned unchanged.
            return string.IsNullOrEmpty(Val) ? Default : Val;
        }

        /// <summary>
        /// Is the string null or empty
        /// </summary>
        public static bool IsNE(this string S)
        {
            // Extension methods can be called on a null reference, so null returns true without
            // throwing.
            return string.IsNullOrEmpty(S);
        }

        /// <summary>
        /// Is the string null or empty
        /// </summary>
        public static bool IsNullOrEmpty(this string S)
        {
            return string.IsNullOrEmpty(S);
        }

        /// <summary>
        ///  Is the string NOT null or empty
        /// </summary>
        public static bool IsNotNE(this string S)
        {
            return !string.IsNullOrEmpty(S);
        }
    }
}
