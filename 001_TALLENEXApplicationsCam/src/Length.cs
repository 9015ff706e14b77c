using System;
using System.Globalization;
using System.Text.RegularExpressions;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// A length held in millimetres, shown and read in the units of an IUnitsProvider: millimetres,
    /// or feet, inches and a fraction rounded to the provider's imperial precision.
    /// </summary>
    [Serializable]
    public struct Length : IComparable<Length>
    {
        private const double MillimetresPerInch = 25.4;

        private static readonly Regex Imperial = new Regex(@"^\s*(?:(?<feet>[-+]?\d+(?:\.\d+)?)\s*'\s*-?\s*)?(?:(?<inches>\d+(?:\.\d+)?)(?:\s+(?<num>\d+)\s*/\s*(?<den>\d+))?|(?<num>\d+)\s*/\s*(?<den>\d+))?\s*""?\s*$");

        private readonly double mMillimeters;

        public Length(double millimeters)
        {
            mMillimeters = millimeters;
        }

        public double Millimeters
        {
            get { return mMillimeters; }
        }

        public double Inches
        {
            get { return mMillimeters / MillimetresPerInch; }
        }

        public static implicit operator double(Length length)
        {
            return length.mMillimeters;
        }

        public static implicit operator float(Length length)
        {
            return (float)length.mMillimeters;
        }

        public static implicit operator Length(double millimeters)
        {
            return new Length(millimeters);
        }

        public int CompareTo(Length other)
        {
            return mMillimeters.CompareTo(other.mMillimeters);
        }

        /// <summary>The millimetres, to two decimals at most, in the current culture.</summary>
        public override string ToString()
        {
            return mMillimeters.ToString("0.##", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// In the provider's units: millimetres as ToString gives them, or imperial as feet and
        /// inches (1'-2 1/2") or inches only, rounded to 1/ImperialPrecision of an inch. A null
        /// provider gives millimetres.
        /// </summary>
        public string ToString(IUnitsProvider unitsProvider)
        {
            if (unitsProvider == null || unitsProvider.Units == UnitsOfMeasurement.Metric)
            {
                return ToString();
            }

            int precision = unitsProvider.ImperialPrecision > 0 ? unitsProvider.ImperialPrecision : 16;
            long parts = (long)Math.Round(Math.Abs(Inches) * precision);
            string sign = mMillimeters < 0 && parts > 0 ? "-" : string.Empty;
            long wholeInches = parts / precision;
            long numerator = parts % precision;
            long denominator = precision;
            while (numerator > 0 && numerator % 2 == 0 && denominator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }

            string fraction = numerator > 0 ? " " + numerator + "/" + denominator : string.Empty;
            if (unitsProvider.InchesDisplayStyle == InchDisplayStyle.InchesOnly || wholeInches < 12)
            {
                return sign + wholeInches + fraction + "\"";
            }

            return sign + (wholeInches / 12) + "'-" + (wholeInches % 12) + fraction + "\"";
        }

        /// <summary>
        /// Reads a length in the provider's units: a number of millimetres, or imperial text such as
        /// 1'-2 1/2", 14.5" or 3/4". A null provider reads millimetres. False (and zero) when the
        /// text is not a length.
        /// </summary>
        public static bool TryParse(string text, IUnitsProvider unitsProvider, out Length length)
        {
            length = new Length(0);
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            double millimeters;
            if (unitsProvider == null || unitsProvider.Units == UnitsOfMeasurement.Metric)
            {
                if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out millimeters))
                {
                    return false;
                }

                length = new Length(millimeters);
                return true;
            }

            Match match = Imperial.Match(text);
            if (!match.Success)
            {
                return false;
            }

            double feet = match.Groups["feet"].Success ? double.Parse(match.Groups["feet"].Value, CultureInfo.InvariantCulture) : 0;
            double inches = match.Groups["inches"].Success ? double.Parse(match.Groups["inches"].Value, CultureInfo.InvariantCulture) : 0;
            if (match.Groups["num"].Success)
            {
                double denominator = double.Parse(match.Groups["den"].Value, CultureInfo.InvariantCulture);
                if (denominator == 0)
                {
                    return false;
                }

                inches += double.Parse(match.Groups["num"].Value, CultureInfo.InvariantCulture) / denominator;
            }

            double totalInches = Math.Abs(feet) * 12 + inches;
            length = new Length((feet < 0 ? -totalInches : totalInches) * MillimetresPerInch);
            return true;
        }
    }
}
