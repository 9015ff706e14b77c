/*
 * Checks the length helpers: inch and millimetre conversion, feet-inch text with quarter inches,
 * and formatting that depends on the unit. It also covers the GetLgth parser's results and return
 * codes, plus small trig, rounding and text utilities.
 */
using welvaLix.PC.Framework;
using Xunit;
using Convert = welvaLix.PC.Convert;

namespace welvaLix.Tests
{
    public class ConvertTests
    {
        [Fact]
        public void ConvertLgth_converts_inches_and_millimetres_and_gives_zero_for_other_codes()
        {
            // 10 in × 25.4 = 254 mm, and the unit codes match in either case.
            Assert.Equal(254d, Convert.ConvertLgth(10, "i", "m"));
            // Dividing 254 by 25.4 may leave a tiny remainder, so the check allows a precision of
            // 9 places.
            Assert.Equal(10d, Convert.ConvertLgth(254, "M", "I"), 9);
            Assert.Equal(7d, Convert.ConvertLgth(7, "M", "M"));
            Assert.Equal(0d, Convert.ConvertLgth(7, "M", "X"));
        }

        [Fact]
        public void MmToFtInches_formats_feet_inches_and_quarters()
        {
            Assert.Equal("10-00", Convert.mmToFtInches(3048, true));
            // 3137 mm is 123.5 in, or 10 ft 3½ in; false writes the half as the quarter digit 2.
            Assert.Equal("10-03½", Convert.mmToFtInches(3137, true));
            Assert.Equal("10-032", Convert.mmToFtInches(3137, false));
            // Rounding to inches takes ¾ up and ½ down.
            Assert.Equal("10-04", Convert.mmToFtInches(3143, true, Convert.RoundToNearest.Inches));
            Assert.Equal("10-03", Convert.mmToFtInches(3137, true, Convert.RoundToNearest.Inches));
            Assert.Equal(string.Empty, Convert.mmToFtInches(0, true));
        }

        [Fact]
        public void MmToUML_picks_the_format_from_the_unit()
        {
            Assert.Equal("10-03¼", Convert.mmToUML(3131, "I", true));
            // The sign is dropped: -3131 formats like 3131, which is about 123.27 in, or 10-03¼.
            Assert.Equal("10-03¼", Convert.mmToUML(-3131, "I", true));
            Assert.Equal("1234", Convert.mmToUML(1234, "M", true));
            // Unit C shows the millimetres in tenths, formatted in the current culture.
            Assert.Equal((123.4).ToString(), Convert.mmToUML(1234, "C", true));
            Assert.Equal(string.Empty, Convert.mmToUML(0, "M", true));
        }

        /// <summary>
        /// Resets every ref value so each call starts clean, and returns the parser's code as an
        /// int.
        /// </summary>
        private static int Parse(string keyIn, string unit, out string outLgth, out int mm, out int qtrs)
        {
            outLgth = null;
            mm = 0;
            qtrs = 0;
            return Convert.GetLgth(ref keyIn, ref outLgth, unit, ref mm, ref qtrs);
        }

        [Fact]
        public void GetLgth_reads_the_imperial_forms()
        {
            Assert.Equal((int)Convert.eGetLgthReturn.Valid, Parse("10-032", "I", out string s, out int mm, out int q));
            // 123.5 in gives 3137 mm, and 123.5 × 4 = 494 quarters.
            Assert.Equal(("10-032", 3137, 494), (s, mm, q));
            Parse("10-03½", "I", out s, out mm, out q);
            Assert.Equal(("10-032", 494), (s, q));
            // A bare number after a dash is read as inches: 30 in is 2-06, 762 mm and 120
            // quarters.
            Parse("-30", "I", out s, out mm, out q);
            Assert.Equal(("2-06", 762, 120), (s, mm, q));
            Parse("12\"", "I", out s, out mm, out q);
            Assert.Equal(("1-00", 48), (s, q));
            // Both forms mean 10 ft 6 in, and 126 × 4 = 504 quarters.
            Parse("10..6", "I", out s, out mm, out q);
            Assert.Equal(("10-06", 504), (s, q));
            Parse("10.5", "I", out s, out mm, out q);
            Assert.Equal(("10-06", 504), (s, q));
            // A leading N keeps the text but makes the millimetres and quarters negative.
            Parse("N10-00", "I", out s, out mm, out q);
            Assert.Equal(("N10-00", -3048, -480), (s, mm, q));
        }

        [Fact]
        public void GetLgth_reads_metric_entries()
        {
            // Here 3.5 becomes 3500 mm, so it is read as metres; 3500 / 25.4 × 4 is about 551
            // quarters.
            Assert.Equal((int)Convert.eGetLgthReturn.Valid, Parse("3.5", "M", out string s, out int mm, out int q));
            Assert.Equal(("3500", 3500, 551), (s, mm, q));
            Parse("1200", "M", out s, out mm, out q);
            Assert.Equal(("1200", 1200), (s, mm));
            Assert.Equal((int)Convert.eGetLgthReturn.Invalid, Parse("3:5", "M", out s, out mm, out q));
        }

        [Fact]
        public void GetLgth_reports_special_and_bad_entries()
        {
            // For angle and rise-run entries, the mm slot holds a value that is not a length.
            Assert.Equal((int)Convert.eGetLgthReturn.AngleEntered, Parse("<45", "I", out string s, out int mm, out int q));
            Assert.Equal(45, mm);
            Assert.Equal((int)Convert.eGetLgthReturn.RiseRunEntered, Parse("3/12", "I", out s, out mm, out q));
            Assert.Equal(25, mm);
            Assert.Equal((int)Convert.eGetLgthReturn.CalcLgthEntered, Parse("=A", "I", out s, out mm, out q));
            Assert.Equal((int)Convert.eGetLgthReturn.LgthIsNull, Parse("  ", "I", out s, out mm, out q));
            // 13 inches and a quarter digit of 5 are both out of range.
            Assert.Equal((int)Convert.eGetLgthReturn.Invalid, Parse("10-13", "I", out s, out mm, out q));
            Assert.Equal((int)Convert.eGetLgthReturn.Invalid, Parse("10-035", "I", out s, out mm, out q));
            Assert.Equal((int)Convert.eGetLgthReturn.TooLong, Parse("100000", "I", out s, out mm, out q));
        }

        [Fact]
        public void Trig_helpers_work_in_degrees_and_round_off_remainders()
        {
            // The exact 0 and 0.5 show that the helpers round away the floating-point remainder of
            // the radian values.
            Assert.Equal(0d, Convert.Cos(Convert.DegreesToRadians(90)));
            Assert.Equal(0.5d, Convert.Sin(Convert.DegreesToRadians(30)));
            // Halves round away from zero, so 2.5 gives 3 and -2.5 gives -3.
            Assert.Equal(3d, Convert.SymArith(2.5));
            Assert.Equal(-3d, Convert.SymArith(-2.5));
            // The second argument, 100, keeps two decimals.
            Assert.Equal(1.23d, Convert.SymArith(1.234567, 100));
        }

        [Fact]
        public void Utilities_quote_text_and_read_bad_numbers_as_defaults()
        {
            // The text is trimmed, the inner quote is doubled and the result is wrapped in single
            // quotes.
            Assert.Equal("'O''Neil'", Utilities.EQDQ(" O'Neil "));
            // Unreadable input gives 0, and -1 for a key; DBNull gives an empty string.
            Assert.Equal(0, Utilities.vInt("abc"));
            Assert.Equal(-1, Utilities.vIntKey("abc"));
            Assert.Equal(string.Empty, Utilities.vTStr(System.DBNull.Value));
        }
    }
}
