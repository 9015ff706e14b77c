/*
 * Parses and formats construction lengths, which are held as whole quarter inches and whole
 * millimetres at 6.35 mm to the quarter inch. GetLgth turns a typed entry into a status code.
 * Through its ref parameters it also returns a normalised text, a millimetre length and a
 * quarter-inch length. mmToFtInches and mmToUML turn millimetres back into feet-inches text such
 * as 3-03¼. Most rounding goes through SymArith, which rounds half away from zero, and the maths
 * wrappers pass their results through it at eleven decimals. GetLgth leans on the Utilities
 * helpers, whose vInt and vDbl read non-numeric text as zero.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;

namespace welvaLix.PC
{
    public class Convert
    {
        public const double kPi = Math.PI;

        /// <summary>
        /// Status codes that GetLgth returns as an int. Only Valid is above zero. AngleEntered and
        /// RiseRunEntered mean iMMLgth holds the angle digits or a slope rather than a length, and
        /// CalcLgthEntered sets no outputs.
        /// </summary>
        public enum eGetLgthReturn : int
        {
            Valid = 1,
            Invalid = 0,
            TooLong = -1,
            LgthIsNull = -2,
            CalcLgthEntered = -3,
            AngleEntered = -4,
            RiseRunEntered = -5
        }

        /// <summary>
        /// Only Inches rounds differently; every other value formats to the quarter inch.
        /// </summary>
        public enum RoundToNearest : int
        {
            Inches = 0,
            QuarterInches = 1,
            Half = 2,
            kDecimals = 3
        }

        public static double ConvertLgth(double inLgth, string inLgthStd, string outLgthStd)
        {
            inLgthStd = inLgthStd.ToUpper();
            outLgthStd = outLgthStd.ToUpper();
            double ConvertLgthRet = default;
            switch ((inLgthStd + outLgthStd ?? ""))
            {
                case "II":
                case "MM":
                    {
                        ConvertLgthRet = inLgth;
                        break;
                    }

                case "IM":
                    {
                        ConvertLgthRet = inLgth * 25.4d;
                        break;
                    }

                case "MI":
                    {
                        ConvertLgthRet = inLgth / 25.4d;
                        break;
                    }
            }

            return ConvertLgthRet;
        }

        /// <summary>
        /// Each maths wrapper rounds its result to eleven decimals via SymArith, so values that
        /// differ from a round number only by floating-point noise snap to it. Angles are in
        /// radians, as for Math.
        /// </summary>
        public static double Sqrt(double Number) => SymArith(Math.Sqrt(Number), 100000000000.0d);

        public static double DegreesToRadians(double Degrees) => Degrees * kPi / 180d;

        public static double RadiansToDegrees(double Radians) => Radians * 180d / kPi;

        /// <summary>
        /// Math.Cos(kPi / 2) is about 6.1e-17; that times 1e11 plus 0.5 truncates to 0, so this
        /// returns exactly 0.
        /// </summary>
        public static double Cos(double Number) => SymArith(Math.Cos(Number), 100000000000.0d);

        public static double Sin(double Number) => SymArith(Math.Sin(Number), 100000000000.0d);

        public static double aTan(double Number) => SymArith(Math.Atan(Number), 100000000000.0d);

        public static double aCos(double Number) => SymArith(Math.Acos(Number), 100000000000.0d);

        public static double aSin(double Number) => SymArith(Math.Asin(Number), 100000000000.0d);

        public static double Tan(double Number) => SymArith(Math.Tan(Number), 100000000000.0d);

        public static string mmToFtInches(int Value, bool QtrsAsFractions, RoundToNearest RoundFactor = RoundToNearest.QuarterInches)
        {
            if (Value <= 0)
                return string.Empty;

            int tFeet, tInch, tInchFraction;
            // Converts to quarter inches of 6.35 mm, rounded half away from zero: 1000 mm gives
            // 157.48, so 157 quarters.
            Value = (int)Math.Round(SymArith(Value / 6.35d, 1d));
            if (RoundFactor == RoundToNearest.Inches)
                Value = 4 * System.Convert.ToInt32(decimal.Truncate(new decimal((Value + 1) / 4.0d)));

            // Splits quarters into feet (48 each), leftover quarters (0 to 3) and inches. For 157
            // that is 3 feet, 1 quarter and (157 − 144 − 1) / 4 = 3 inches, so the result is 3-03¼
            // with fractions or 3-031 without.
            tFeet = System.Convert.ToInt32(decimal.Truncate(new decimal(Value / 48.0d)));
            tInchFraction = Value % 4;
            tInch = (int)Math.Round((Value - 48 * tFeet - tInchFraction) / 4.0d);

            if (RoundFactor == RoundToNearest.Inches)
                return tFeet.ToString() + "-" + tInch.ToString("00");

            if (tInchFraction > 0)
            {
                if (QtrsAsFractions)
                {
                    switch (tInchFraction) // convert 1s, 2s and 3s to fractions
                    {
                        case 1:
                            {
                                return tFeet.ToString() + "-" + tInch.ToString("00") + "¼";
                            }

                        case 2:
                            {
                                return tFeet.ToString() + "-" + tInch.ToString("00") + "½";
                            }

                        case 3:
                            {
                                return tFeet.ToString() + "-" + tInch.ToString("00") + "¾";
                            }

                        default:
                            {
                                return tFeet.ToString() + "-" + tInch.ToString("00");
                            }
                    }
                }
                else
                {
                    // Without fraction signs the quarter count is appended as a digit, the same
                    // place GetLgth reads it back: the third character after the dash.
                    return tFeet.ToString() + "-" + tInch.ToString("00") + tInchFraction.ToString();
                }
            }
            else
            {
                return tFeet.ToString() + "-" + tInch.ToString("00");
            }
        }

        /// <summary>
        /// Rounds X to the nearest 1/Factor, with halves moving away from zero rather than to even.
        /// Factor 1 rounds to a whole number and 10 rounds to one decimal.
        /// </summary>
        public static double SymArith(double X, double Factor = 1d)
        {
            // Examples: 2.5 gives Truncate(3.0) = 3, −2.5 gives Truncate(−3.0) = −3, and 0 stays 0
            // because Math.Sign(0) adds nothing.
            double SymArithRet = Math.Truncate(X * Factor + 0.5d * Math.Sign(X)) / Factor;
            return SymArithRet;
        }

        /// <summary>
        /// Returns true when the text is a single &lt; or &gt; followed or preceded only by digits,
        /// such as &lt;45 or 45&gt;. The Like pattern is built to the text's length, with # (one
        /// digit) for every character except the mark.
        /// </summary>
        private static bool LessOrGreaterAngle(string sKeyLgth)
        {
            string tPattern = "";
            if (sKeyLgth.Length > 0)
            {
                if (LikeOperator.LikeString(Conversions.ToString(sKeyLgth[0]), "[<>]", CompareMethod.Binary))
                {
                    tPattern = "[<>]";
                    for (int i = 1, loopTo = sKeyLgth.Length - 1; i <= loopTo; i++)
                        tPattern += "#";
                }
                else if (LikeOperator.LikeString(Conversions.ToString(sKeyLgth[sKeyLgth.Length - 1]), "[<>]", CompareMethod.Binary))
                {
                    for (int i = 0, loopTo1 = sKeyLgth.Length - 2; i <= loopTo1; i++)
                        tPattern += "#";
                    tPattern += "[<>]";
                }
            }

            // When neither end is a mark the pattern stays empty, so a non-empty text fails to
            // match. <4>5 also fails, because the built pattern wants digits after the first mark.
            if (LikeOperator.LikeString(sKeyLgth, tPattern, CompareMethod.Binary))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Parses a typed length and reports the outcome as an eGetLgthReturn code; sImpOrMet M
        /// selects metric rules and anything else selects imperial. On success sOutLgth gets the
        /// normalised text, iQtrInchLgth the quarter inches and iMMLgth the millimetres. sInLgth
        /// comes back trimmed, upper-cased and with fraction signs replaced. The branches are tried
        /// in this order: feet separator, inch mark, angle, slash, calculation, then plain numbers.
        /// </summary>
        public static int GetLgth(ref string sInLgth, ref string sOutLgth, string sImpOrMet, ref int iMMLgth, ref int iQtrInchLgth, int iMaxFtChars = 5, int BldgCodeKey = -1, int BarSzKey = -1, int GrdKey = -1, int LapTableKey = -1)
        {
            string sDelims;
            char[] cDelims;
            // Upper bound for the feet in the inch-mark and feet-only forms: 10 to the power
            // iMaxFtChars, which is 100000 by default.
            long _maxLgth = (long)Math.Round(Math.Pow(10d, iMaxFtChars));
            bool InputInMM = false; // set when the inches were entered with a decimal point
            bool bSlashFr = false;  // set when the fraction was entered as 1/4, 1/2 or 3/4
            bool bFrCntr = false;   // for radial starts from center detection
            double dInch = 0;
            sInLgth = sInLgth.ToUpper();
            sImpOrMet = sImpOrMet.ToUpper();
            string tFt = string.Empty;
            string tIn;
            string tInFr = string.Empty;
            string tTmp;
            long tRemainder;
            int tCharCnt, strPos, pFr;
            eGetLgthReturn lError = eGetLgthReturn.Invalid;
            try
            {
                sInLgth = sInLgth.Trim();
                // Fraction signs become their quarter counts, so 5-06¾ is read the same as 5-063.
                sInLgth = sInLgth.Replace("¼", "1");
                sInLgth = sInLgth.Replace("½", "2");
                sInLgth = sInLgth.Replace("¾", "3");
                // Blank input returns LgthIsNull before any output is set.
                if ((sInLgth ?? "") == (string.Empty ?? ""))
                    return (int)eGetLgthReturn.LgthIsNull;
                if (sInLgth.StartsWith("N"))
                {
                    bFrCntr = true;
                    // Every N in the text is removed, not only the leading one. The prefix and
                    // sign are restored at the end.
                    sInLgth = sInLgth.Replace("N", string.Empty);
                }

                int tolIndx;
                sDelims = "-:;+";
                cDelims = sDelims.ToCharArray();
                // One-based position of the first of - : ; +, or 0 when none is present, matching
                // the one-based Mid and InStr calls below.
                tolIndx = sInLgth.IndexOfAny(cDelims) + 1;
                // Feet-separator form, such as 5-063. A lone separator character falls through to
                // the later branches.
                if (tolIndx > 0 & sInLgth.Length > 1)
                {
                    // Metric entries are accepted here only with a dash.
                    if (sImpOrMet == "M" & Strings.InStr(sInLgth, "-") <= 0)
                        return (int)eGetLgthReturn.Invalid;

                    // The separator's position may not exceed iMaxFtChars, so by default the feet
                    // have at most four digits: 1234-06 passes, while 12345-06 is TooLong.
                    if (tolIndx > iMaxFtChars)
                        return (int)eGetLgthReturn.TooLong;

                    tFt = Strings.Mid(sInLgth, 1, tolIndx - 1);
                    if ((tFt ?? "") == (string.Empty ?? ""))
                        tFt = "0";
                    if (!Information.IsNumeric(tFt))
                        return (int)eGetLgthReturn.Invalid;

                    if (Strings.InStr(Strings.Mid(sInLgth, tolIndx + 1), ".") > 0)
                    {
                        InputInMM = true;
                        // Inches end at the decimal point. For 5-6.5 the separator is at 2 and the
                        // point at 4, so tIn takes one character, 6.
                        tIn = Strings.Mid(sInLgth, tolIndx + 1, Math.Abs((tolIndx + 1) - Strings.InStr(sInLgth, ".")));
                    }
                    else if (Strings.InStr(Strings.Mid(sInLgth, tolIndx + 1), "/") > 0)
                    {
                        bSlashFr = true;
                        // Inches are the characters between the separator and the numerator digit
                        // just before the slash, so 5-61/4 gives tIn 6.
                        tIn = Strings.Mid(sInLgth, tolIndx + 1, Strings.InStr(sInLgth, "/") - tolIndx - 2);
                        // The tail starting at that numerator must read exactly 1/4, 1/2 or 3/4
                        // and is stored as a quarter count; any other fraction is Invalid.
                        if (Strings.Mid(sInLgth, Strings.InStr(sInLgth, "/") - 1) == "1/4")
                        {
                            tInFr = Utilities.vTStr(1);
                        }
                        else if (Strings.Mid(sInLgth, Strings.InStr(sInLgth, "/") - 1) == "1/2")
                        {
                            tInFr = Utilities.vTStr(2);
                        }
                        else if (Strings.Mid(sInLgth, Strings.InStr(sInLgth, "/") - 1) == "3/4")
                        {
                            tInFr = Utilities.vTStr(3);
                        }
                        else
                        {
                            return (int)eGetLgthReturn.Invalid;
                        }
                    }
                    else
                    {
                        tIn = Strings.Mid(sInLgth, tolIndx + 1);
                        // A third character is the quarter digit, read again further down, so only
                        // the first two are inches. An empty inch part counts as 0.
                        if (Strings.Len(tIn) == 3)
                            tIn = Strings.Left(tIn, 2);
                        else if (Strings.Len(tIn) == 0)
                            tIn = "0";
                    }

                    if (!Information.IsNumeric(tIn))
                        return (int)eGetLgthReturn.Invalid;
                    // With nothing before the separator, inches over 11 are folded into feet, so
                    // -30 becomes 2 feet 6 inches.
                    if (tolIndx == 1)
                    {
                        tFt = "0";
                        if (Utilities.vInt(tIn) > 11)
                        {
                            tFt = Conversions.ToString(System.Math.DivRem((long)Utilities.vInt(tIn), 12L, out tRemainder));
                            tIn = Conversions.ToString(Utilities.vInt(tIn) % 12);
                        }
                    }

                    if (Utilities.vInt(tIn) > 11)
                        return (int)eGetLgthReturn.Invalid;
                    if (Utilities.vInt(tIn) == 0)
                        tIn = "00";
                    else if (Utilities.vInt(tIn) < 10 & (Strings.Left(tIn, 1) ?? "") != "0")
                        tIn = "0" + tIn;

                    if (InputInMM)
                    {
                        pFr = 0;
                        strPos = 0;
                        dInch = 0;
                        // The decimal part of the inches becomes quarters: for 5-6.5 the tail .5
                        // times 4 gives 2.
                        tInFr = Utilities.vTStr(Utilities.vInt(Conversions.ToDouble(Strings.Mid(sInLgth, Strings.InStr(sInLgth, "."))) * 4.0d)); // decimal
                    }
                    else
                    {
                        int hasFraction;
                        // A quarter digit counts only at the third character after the separator,
                        // so inches need two digits for it to be seen. 5-063 is 5 ft 6¾ in, while
                        // 5-63 has already failed as Invalid because 63 exceeds 11.
                        if (Strings.Mid(sInLgth, tolIndx).Length > 3 && Utilities.vInt(Strings.Mid(sInLgth, tolIndx + 3)) > 0)
                        {
                            hasFraction = 1;
                        }
                        else
                        {
                            hasFraction = 0;
                        }

                        if ((hasFraction & (!bSlashFr ? 1 : 0)) != 0)
                            tInFr = Strings.Mid(sInLgth, tolIndx + 3);
                    }

                    if ((tInFr ?? "") == (string.Empty ?? ""))
                        tInFr = "0";
                    if (Utilities.vInt(tInFr) > 3)
                        return (int)eGetLgthReturn.Invalid;

                    // Worked example for 5-063: 5 × 48 + 6 × 4 + 3 = 267 quarters, and 267 × 6.35
                    // = 1695.45 rounds to 1695 mm.
                    iQtrInchLgth = (Utilities.vInt(tFt) * 48) + (Utilities.vInt(tIn) * 4) + Utilities.vInt(tInFr);
                    iMMLgth = (int)Math.Round(SymArith(iQtrInchLgth * 6.35d, 1d));
                    // Metric output is the millimetre figure. Imperial output is the normalised
                    // feet-inches text, 5-063 in the example.
                    if (sImpOrMet == "M")
                    {
                        sOutLgth = Conversions.ToString(iMMLgth);
                    }
                    else
                    {
                        sOutLgth = tFt + "-" + tIn;
                        if (Utilities.vInt(tInFr) > 0)
                            sOutLgth = sOutLgth + tInFr;
                    }

                    lError = eGetLgthReturn.Valid;
                }
                else if (Strings.InStr(sInLgth, "\"") > 0)  // inches only
                {
                    // Inch-mark form, which metric entries cannot use. The number before the
                    // double quote is total inches, and a digit after it is a quarter count.
                    if (sImpOrMet == "M")
                        return (int)eGetLgthReturn.Invalid;
                    tolIndx = Strings.InStr(sInLgth, "\"");
                    tIn = Strings.Mid(sInLgth, 1, tolIndx - 1);
                    if (!Information.IsNumeric(tIn))
                        return (int)eGetLgthReturn.Invalid;
                    if (Strings.Mid(sInLgth, tolIndx).Length > 1 & Utilities.vInt(Strings.Mid(sInLgth, tolIndx + 1)) > 0)
                        tInFr = Strings.Mid(sInLgth, tolIndx + 1); // pick up fraction after inch mark
                    if (Utilities.vInt(tInFr) > 3)
                        return (int)eGetLgthReturn.Invalid;
                    // For 30"2: 30 × 4 + 2 = 122 quarters, and 774.7 mm rounds to 775. The text
                    // becomes 2-062.
                    iQtrInchLgth = (Utilities.vInt(tIn) * 4) + Utilities.vInt(tInFr);
                    iMMLgth = (int)Math.Round(SymArith(iQtrInchLgth * 6.35d, 1d));
                    tFt = Utilities.vTStr(Conversion.Fix(Utilities.vDbl(tIn) / 12.0d));
                    if (Conversions.ToLong(tFt) >= _maxLgth)
                        return (int)eGetLgthReturn.TooLong;
                    tIn = Utilities.vTStr(Utilities.vInt(tIn) % 12);
                    if (Utilities.vInt(tIn) < 10)
                        tIn = "0" + tIn;
                    sOutLgth = tFt + "-" + tIn;
                    if (Utilities.vInt(tInFr) > 0)
                        sOutLgth = sOutLgth + tInFr;
                    lError = eGetLgthReturn.Valid;
                }
                else if (LessOrGreaterAngle(sInLgth) || Strings.InStr(sInLgth, "*") != 0)
                {
                    // Angle form, such as <45 or 2*30. The digits after the first <, * or > are
                    // stored in iMMLgth (<45 gives 45), with no quarter-inch length.
                    sDelims = "<*>";
                    cDelims = sDelims.ToCharArray();
                    tolIndx = sInLgth.IndexOfAny(cDelims) + 1;
                    if (sImpOrMet == "M")
                        return (int)eGetLgthReturn.Invalid;
                    tTmp = Strings.Mid(sInLgth, tolIndx + 1);
                    if (!Information.IsNumeric(tTmp))
                        return (int)eGetLgthReturn.Invalid;
                    iMMLgth = Utilities.vInt(tTmp);
                    iQtrInchLgth = 0;
                    lError = eGetLgthReturn.AngleEntered;
                }
                else if (Strings.InStr(sInLgth, "/") > 0)
                {
                    if (sImpOrMet == "M")
                        return (int)eGetLgthReturn.Invalid;
                    tolIndx = Strings.InStr(sInLgth, "/");
                    if (!Information.IsNumeric(Strings.Mid(sInLgth, 1, tolIndx - 1)))
                        return (int)eGetLgthReturn.Invalid;
                    if (!Information.IsNumeric(Strings.Mid(sInLgth, tolIndx + 1)))
                        return (int)eGetLgthReturn.Invalid;
                    // Rise over run is stored as a hundredfold ratio in iMMLgth, so 3/12 gives
                    // 0.25 × 100 = 25. A bare 1/4 therefore lands here as a slope of 25, not as a
                    // quarter inch.
                    iMMLgth = (int)Math.Round(SymArith((Utilities.vDbl(Strings.Mid(sInLgth, 1, tolIndx - 1)) / Utilities.vDbl(Strings.Mid(sInLgth, tolIndx + 1))) * 100d, 1d));
                    iQtrInchLgth = 0;
                    lError = eGetLgthReturn.RiseRunEntered;
                }
                else if (!(Strings.InStr(sInLgth, "+") == 0) | !(Strings.InStr(sInLgth, "=") == 0))
                {
                    // Reached by text with = that no earlier branch took, or by a lone +, because
                    // any longer text holding + was taken as a separator above. No outputs are
                    // set.
                    lError = eGetLgthReturn.CalcLgthEntered;
                }
                else
                {
                    // proceed for valid entries
                    if (sImpOrMet == "M")
                    {
                        // Metric numbers with a point are metres, so 1.5 gives 1500 mm. Without a
                        // point they are millimetres.
                        if (Strings.InStr(sInLgth, ".") > 0)
                            iMMLgth = Utilities.vInt(Conversions.ToDouble(sInLgth) * 1000.0d);
                        else
                            iMMLgth = Utilities.vInt(sInLgth);
                        // Quarter inches are derived from the millimetres: 1500 / 6.35 = 236.2, so
                        // 236.
                        iQtrInchLgth = (int)Math.Round(SymArith(iMMLgth / 6.35d, 1d));
                        sOutLgth = Conversions.ToString(iMMLgth);
                    }
                    else if (Strings.InStr(sInLgth, ".") > 0)
                    {
                        // Imperial dotted forms. The text from the first point onward is scanned
                        // for further points to tell ft..in and ft..in.decimal apart from decimal
                        // feet.
                        tolIndx = Strings.InStr(sInLgth, ".");
                        if (tolIndx > iMaxFtChars)
                            return (int)eGetLgthReturn.TooLong;
                        tFt = Strings.Mid(sInLgth, 1, tolIndx - 1);
                        tIn = Strings.Mid(sInLgth, tolIndx);
                        tCharCnt = 0;
                        strPos = 0;
                        pFr = 0;
                        // The count includes the first point, because tIn starts with it. strPos
                        // is the second point and pFr the third.
                        for (int i = 1, loopTo2 = tIn.Length; i <= loopTo2; i++)
                        {
                            if (Strings.Mid(tIn, i, 1) == ".")
                            {
                                tCharCnt = tCharCnt + 1;
                                if (tCharCnt == 2)
                                    strPos = i; // second dot char pos
                                if (tCharCnt == 3)
                                    pFr = i; // third dot char pos
                            }
                        }

                        // Two points mean feet..inches, as in 5..6. A third point adds a decimal
                        // inch part that is turned into quarters.
                        if (tCharCnt == 2 | tCharCnt == 3)
                        {
                            if (tCharCnt == 3)
                            {
                                // For 5..6.75 the tail from the third point is .75, and times 4
                                // that gives 3 quarters. tIn is the text between the second and
                                // third points, 6.
                                tInFr = Conversions.ToString((int)Math.Round(4.0d * Conversions.ToDouble(Strings.Mid(tIn, pFr))));
                                tIn = Strings.Mid(tIn, strPos + 1, pFr - strPos - 1);
                            }
                            else
                            {
                                tIn = Strings.Mid(tIn, strPos + 1);
                            }

                            // Inches over 11 are folded into feet, with empty feet read as 0, so
                            // ..30 becomes 2 feet 6 inches.
                            if (Conversions.ToInteger(tIn) > 11)
                            {
                                if ((tFt ?? "") == (string.Empty ?? ""))
                                    tFt = "0";
                                tFt = Conversions.ToString((int)Math.Truncate(Conversions.ToDouble(tIn) / 12.0d) + Conversions.ToInteger(tFt));
                                tIn = Conversions.ToString(Conversions.ToInteger(tIn) % 12);
                            }
                        }
                        else
                        {
                            // Otherwise the text is read as decimal feet, and the fraction of a
                            // foot becomes whole inches by Math.Round's to-even rule. So 5.5 gives
                            // 5-06 and 5.25 gives 5-03.
                            if (tolIndx == 1)
                                tFt = "0";
                            dInch = Conversions.ToDouble(tIn) * 12.0d;
                            tIn = Conversions.ToString((int)Math.Round(dInch));
                            tInFr = Conversions.ToString(SymArith(((int)Math.Round(dInch) - Utilities.vInt(tIn)) * 4.0d, 1d)); // decimal
                        }

                        // Four quarters carry into the next inch, and twelve inches into the next
                        // foot. 5..11.9 gives Round(3.6) = 4 quarters, so the result is 6 feet 0
                        // inches.
                        if (Utilities.vInt(tInFr) == 4)
                        {
                            tInFr = "0";
                            tIn = Conversions.ToString(Utilities.vInt(tIn) + 1);
                            if (Utilities.vInt(tIn) == 12)
                            {
                                tIn = "0";
                                tFt = Conversions.ToString(Utilities.vInt(tFt) + 1);
                            }
                        }

                        iQtrInchLgth = (Utilities.vInt(tFt) * 48) + (Utilities.vInt(tIn) * 4) + Utilities.vInt(tInFr);
                        iMMLgth = (int)Math.Round(SymArith(iQtrInchLgth * 6.35d, 1d));
                        sOutLgth = tFt + "-";
                        if (Utilities.vInt(tIn) < 10)
                            tIn = "0" + tIn;
                        sOutLgth = sOutLgth + tIn;
                        if (Utilities.vInt(tInFr) > 0)
                            sOutLgth = sOutLgth + tInFr;
                    }
                    else // input is feet only
                    {
                        // Feet-only entry. vInt reads it as a whole number, which is checked
                        // against _maxLgth.
                        if (Utilities.vInt(sInLgth) >= _maxLgth)
                            return (int)eGetLgthReturn.TooLong;
                        // 12 feet is 12 × 48 = 576 quarters and 3657.6 mm, which rounds to 3658.
                        // The text becomes 12-00.
                        iQtrInchLgth = Utilities.vInt(sInLgth) * 48;
                        iMMLgth = (int)Math.Round(SymArith(iQtrInchLgth * 6.35d, 1d));
                        sOutLgth = (sInLgth + "-00");
                    }

                    lError = eGetLgthReturn.Valid;
                }

                // For an N entry the prefix goes back on the text and both lengths turn negative,
                // so the sign marks such entries.
                if (bFrCntr)
                {
                    sOutLgth = "N" + sOutLgth;
                    iQtrInchLgth = 0 - iQtrInchLgth;
                    iMMLgth = 0 - iMMLgth;
                }
            }
            catch (Exception)
            {
                lError = eGetLgthReturn.TooLong;
            }

            return (int)lError;
        }

        public static string mmToUML(int Value, string UML, bool QtrsAsFractions, RoundToNearest RoundFactor = RoundToNearest.QuarterInches)
        {
            bool Negative = false;
            double Number = 0;
            if (Value == 0)
                return string.Empty;
            // GetLgth negates lengths for N entries; the text here is built from the magnitude.
            if (Value < 0)
            {
                Negative = true;
                Value = 0 - Value;
            }

            int tFeet, tInch, tInchFraction;
            switch (UML ?? "")
            {
                case "I":
                    {
                        // Applies the same quarter-inch rounding, whole-inch rounding and
                        // feet-inches split as mmToFtInches to the magnitude.
                        Value = (int)Math.Round(SymArith(Value / 6.35d, 1d));
                        if (RoundFactor == RoundToNearest.Inches)
                            Value = 4 * System.Convert.ToInt32(decimal.Truncate(new decimal((Value + 1) / 4.0d)));
                        tFeet = System.Convert.ToInt32(decimal.Truncate(new decimal(Value / 48.0d)));
                        tInchFraction = Value % 4;
                        tInch = (int)Math.Round((Value - 48 * tFeet - tInchFraction) / 4.0d);
                        if (RoundFactor == RoundToNearest.Inches)
                        {
                            return tFeet.ToString() + "-" + tInch.ToString("00");
                        }
                        else
                        {
                            if (tInchFraction > 0)
                            {
                                if (QtrsAsFractions)
                                {
                                    switch (tInchFraction) // convert 1s, 2s and 3s to fractions
                                    {
                                        case 1:
                                            {
                                                return tFeet.ToString() + "-" + tInch.ToString("00") + "¼";
                                            }

                                        case 2:
                                            {
                                                return tFeet.ToString() + "-" + tInch.ToString("00") + "½";
                                            }

                                        case 3:
                                            {
                                                return tFeet.ToString() + "-" + tInch.ToString("00") + "¾";
                                            }

                                        default:
                                            {
                                                return tFeet.ToString() + "-" + tInch.ToString("00");
                                            }
                                    }
                                }
                                else
                                {
                                    return tFeet.ToString() + "-" + tInch.ToString("00") + tInchFraction.ToString();
                                }
                            }
                            else
                            {
                                return tFeet.ToString() + "-" + tInch.ToString("00");
                            }
                        }
                    }

                case "C":
                    {
                        // Centimetres to one decimal, with halves moving away from zero: 1695 mm
                        // gives 169.5. ToString uses the current culture's decimal separator.
                        Number = SymArith(Value / 10.0d, 10d);
                        return Number.ToString();
                    }

                default:
                    {
                        return Value.ToString();
                    }
            }
        }
    }
}
