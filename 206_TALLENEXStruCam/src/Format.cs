/*
 * Turns integers and doubles into fixed-width, culture-invariant strings, and rounds doubles to
 * decimal places or to fractions of a unit. The methods are static and share no state, so they can
 * be called in any order. DblToString passes its largest place counts to RoundInchToPrecision, and
 * RoundInchToPrecision2 builds on GetWholePart and GetRoundedDouble. Every string path formats
 * with the invariant culture, so the decimal separator does not follow the machine's locale.
 */
namespace TALLENEX.StruCam
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Defines the <see cref="Format" />
    /// </summary>
    public static class Format
    {
        #region Methods

        /// <summary>
        /// The IntToString
        /// </summary>
        /// <param name="number">The number<see cref="int"/></param>
        /// <param name="widthOfString">The widthOfString<see cref="int"/></param>
        /// <param name="paddingValue">The paddingValue<see cref="char"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string IntToString(int number, int widthOfString, char paddingValue)
        {
            // Invariant culture keeps the minus sign and the digits independent of locale.
            string returnValue = number.ToString(CultureInfo.InvariantCulture);
            int paddingSize = widthOfString - returnValue.Length;

            // Padding is only ever added on the left. A string already as wide as widthOfString,
            // or wider, is returned whole and never cut. Example: 42 at width 5 with '0' gives
            // "00042", while -5 at width 4 with '0' gives "00-5", because the padding goes before
            // the sign.
            if (paddingSize > 0)
            {
                return new string(paddingValue, paddingSize) + returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// The GetWholePart
        /// </summary>
        /// <param name="number">The number<see cref="double"/></param>
        /// <returns>The <see cref="double"/></returns>
        public static double GetWholePart(double number)
        {
            // Drops the fractional part toward zero: 2.7 gives 2 and -2.7 gives -2, where Floor
            // alone would give -3.
            if (number < 0.0)
            {
                return Math.Ceiling(number);
            }
            else
            {
                return Math.Floor(number);
            }
        }

        /// <summary>
        /// The GetRoundedDouble
        /// </summary>
        /// <param name="number">The number<see cref="double"/></param>
        /// <returns>The <see cref="double"/></returns>
        public static double GetRoundedDouble(double number)
        {
            // Rounds halves away from zero by shifting half a unit outward and then cutting back
            // toward zero: 2.5 becomes 3.0 then 3, -2.5 becomes -3.0 then -3, and -2.4 becomes
            // -2.9 then -2.
            if (number < 0.0)
            {
                number = number - 0.5;
                return Math.Ceiling(number);
            }
            else
            {
                number = number + 0.5;
                return Math.Floor(number);
            }
        }

        /// <summary>
        /// The DblToString
        /// </summary>
        /// <param name="number">The number<see cref="double"/></param>
        /// <param name="widthOfString">The widthOfString<see cref="int"/></param>
        /// <param name="paddingValue">The paddingValue<see cref="char"/></param>
        /// <param name="numberOfDecimalPlaces">The numberOfDecimalPlaces<see cref="int"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string DblToString(double number, int widthOfString, char paddingValue, int numberOfDecimalPlaces)
        {
            // A negative place count is treated as its absolute value.
            numberOfDecimalPlaces = Math.Abs(numberOfDecimalPlaces);

            string returnValue;

            //// converting the value will cause rounding problems so output away from in MM
            if (numberOfDecimalPlaces == 0)
            {
                returnValue = number.ToString("f0", CultureInfo.InvariantCulture);
            }
            else if (numberOfDecimalPlaces > 9)
            {
                // Counts above nine are passed to RoundInchToPrecision as the precision. The
                // snapped value is then printed with the count divided by four using integer
                // division, so 16 gives F4 and 32 gives F8.
                double mmValueToInches = RoundInchToPrecision(number, numberOfDecimalPlaces);

                int numberOfDecimalPlaces32 = numberOfDecimalPlaces / 4;

                string FormatString = "{0:F" + numberOfDecimalPlaces32.ToString(CultureInfo.InvariantCulture) + "}";
                returnValue = string.Format(CultureInfo.InvariantCulture, FormatString, mmValueToInches);
            }
            else
            {
                string FormatString = "{0:F" + numberOfDecimalPlaces.ToString(CultureInfo.InvariantCulture) + "}";
                returnValue = string.Format(CultureInfo.InvariantCulture, FormatString, number);
            }

            // Padding works as in IntToString. Example: 3.14159 with two places, width 8 and a
            // space gives four spaces and then "3.14".
            int paddingSize = widthOfString - returnValue.Length;

            if (paddingSize > 0)
            {
                return new string(paddingValue, paddingSize) + returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// The Dbl16thsToString
        /// </summary>
        /// <param name="number">The number<see cref="double"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string Dbl16thsToString(double number)
        {
            int numberOfDecimalPlaces = 0;

            double intDigit = Math.Truncate(number);
            // The fraction is scaled by SIXTEEN and cast to int, which truncates toward zero, so a
            // value lying between two labels takes the lower one.
            int fractionDigit = (int)(StruCamConstants.SIXTEEN * (number - intDigit));

            // Label 8 gets one place; labels 4 and 12 get two; labels 2, 6, 10 and 14 get three;
            // labels 0 and 16 get none. Any other label, odd ones included, falls through to four
            // places. The format then rounds the original number, not the truncated fraction.
            switch (fractionDigit)
            {
                case 0:
                case 16:
                    numberOfDecimalPlaces = 0;
                    break;
                case 8:
                    numberOfDecimalPlaces = 1;
                    break;
                case 4:
                case 12:
                    numberOfDecimalPlaces = 2;
                    break;
                case 2:
                case 6:
                case 10:
                case 14:
                    numberOfDecimalPlaces = 3;
                    break;
                default:
                    numberOfDecimalPlaces = 4;
                    break;
            }

            string FormatString = "{0:F" + numberOfDecimalPlaces.ToString(CultureInfo.InvariantCulture) + "}";
            string returnValue = string.Format(CultureInfo.InvariantCulture, FormatString, number);

            return returnValue;
        }

        /// <summary>
        /// The RoundInchToPrecision
        /// </summary>
        /// <param name="inchValue">The inchValue<see cref="double"/></param>
        /// <param name="imperialPrecision">The imperialPrecision<see cref="int"/></param>
        /// <returns>The <see cref="double"/></returns>
        public static double RoundInchToPrecision(double inchValue, int imperialPrecision)
        {
            // Divides by MMPERINCH, scales by the precision, and rounds to a whole count with
            // halves going away from zero. It then undoes both scalings, so the result is
            // MMPERINCH times a multiple of 1/imperialPrecision. A precision of zero ends in 0/0
            // and returns NaN.
            double mmValueToImperial = inchValue / StruCamConstants.MMPERINCH * imperialPrecision;
            mmValueToImperial = Math.Round(mmValueToImperial, MidpointRounding.AwayFromZero);
            return StruCamConstants.MMPERINCH * mmValueToImperial / imperialPrecision;
        }

        /// <summary>
        /// The RoundInchToPrecision2
        /// </summary>
        /// <param name="inchValue">The inchValue<see cref="double"/></param>
        /// <param name="imperialPrecision">The imperialPrecision<see cref="int"/></param>
        /// <returns>The <see cref="double"/></returns>
        public static double RoundInchToPrecision2(double inchValue, int imperialPrecision)
        {
            double dImperialPrecision = Convert.ToDouble(imperialPrecision);
            double doubleValue;

            // Only the fractional part is rounded, so the whole part keeps its full precision.
            // Example: 2.4 at precision 16 gives a fraction of 0.4, which is 6.4 sixteenths,
            // rounded to 6, giving 2.375. Likewise -2.4 gives -2 plus -0.375, which is -2.375. A
            // precision of zero returns NaN.
            double intValue = GetWholePart(inchValue);
            doubleValue = inchValue - intValue;
            doubleValue = doubleValue * dImperialPrecision;
            doubleValue = GetRoundedDouble(doubleValue);
            doubleValue = doubleValue / dImperialPrecision;
            return intValue + doubleValue;
        }

        /// <summary>
        /// The RoundToDP
        /// </summary>
        /// <param name="value">The value<see cref="double"/></param>
        /// <param name="numberOfDecimalPlaces">The numberOfDecimalPlaces<see cref="int"/></param>
        /// <returns>The <see cref="double"/></returns>
        public static double RoundToDP(double value, int numberOfDecimalPlaces)
        {
            // Scales by a power of ten so the places to keep sit left of the point, rounds halves
            // away from zero, then scales back. Example: -1.25 with one place gives -12.5, then
            // -13, then -1.3. A negative count rounds to tens or hundreds: 1234 with -2 gives
            // about 1200.
            double power = Math.Pow(10.0, Convert.ToDouble(numberOfDecimalPlaces));

            value = value * power;

            if (value >= 0)
            {
                value = Math.Floor(value + 0.5);
            }
            else
            {
                // Rounding the magnitude and then restoring the sign makes negative halves move
                // away from zero, just as positive ones do.
                value = -Math.Floor(Math.Abs(value) + 0.5);
            }

            value = value / power;
            return value;
        }

        #endregion
    }
}
