/*
 * Lenient conversions from loosely typed values, built on VB's Information and Conversions
 * helpers. Null or DBNull becomes empty text, and non-numeric input becomes 0 (or −1 for keys)
 * instead of throwing.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Framework
{
    public class Utilities
    {
        public static string vTStr(object Value)
        {
            if (Value is null || Value == DBNull.Value)
            {
                return string.Empty;
            }
            else
            {
                return Strings.Trim(Value.ToString());
            }
        }

        public static int vInt(object Value)
        {
            if (Information.IsNumeric(Value))
            {
                // Conversions.ToInteger rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
                return Conversions.ToInteger(Value);
            }
            else
            {
                return 0;
            }
        }

        public static int vIntKey(object Value)
        {
            if (Information.IsNumeric(Value))
            {
                return Conversions.ToInteger(Value);
            }
            else
            {
                return -1;
            }
        }

        public static double vDbl(object Value)
        {
            if (Information.IsNumeric(Value))
            {
                return Conversions.ToDouble(Value);
            }
            else
            {
                return (double)0L;
            }
        }

        public static string EQDQ(string sInStr)
        {
            // Wraps the trimmed text in single quotes and doubles each embedded quote, so it's
            // becomes 'it''s'.
            return Conversions.ToString("'" + Strings.Replace(vTStr(sInStr), "'", "''") + "'");
        }
    }
}
