/*
 * Turns a shape-rule formula into a compact encoded form. The text is uppercased, each known
 * keyword, function or property name is swapped for a single character with a fixed code, and then
 * the minus signs inside the first ILEN argument list are swapped for another character. The
 * string is changed in place through a ref parameter. Each replacement pass works on the output of
 * the one before, so the order of the passes decides which name wins when one name contains
 * another. Any failure during encoding becomes a localized RuleViolatedException, with the
 * underlying message recorded on the current shape object.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using welvaLix.Framework.Localization;
using welvaLix.PC.Common;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// On return the caller's variable holds the encoded text; if anything fails, the method
        /// throws RuleViolatedException and does not return normally.
        /// </summary>
        private void EncodeString(ref string @tmpStr)
        {
            try
            {
                // Uppercasing first lets every later pass use a binary, case-sensitive comparison
                // against uppercased patterns and still match names however they were typed, so
                // "sqrt", "Sqrt" and "SQRT" all become "SQRT". It also means the whole output is
                // uppercase, including text that is not a keyword.
                @tmpStr = Strings.UCase(@tmpStr);
                // Each Replace call starts at position 1 with a count of -1, so every occurrence
                // is replaced, not just the first. Strings.Chr maps codes above 127 through the
                // system ANSI code page, so the exact characters produced depend on that setting,
                // and any code that looks for them has to build them with the same Chr calls.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Dim"), System.Convert.ToString(Strings.Chr(170)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Req"), System.Convert.ToString(Strings.Chr(173)), 1, -1, CompareMethod.Binary);
                // The two sweep-angle names are replaced before the plain MAX and MIN passes
                // further down. If MAX ran first, "MAXSWEEPANG" would become the MAX code followed
                // by "SWEEPANG" and would never match here.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("MaxSweepAng"), System.Convert.ToString(Strings.Chr(240)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("MinSweepAng"), System.Convert.ToString(Strings.Chr(241)), 1, -1, CompareMethod.Binary);
                // For the same reason, HOR180HK and VER180HK run before HOR and VER, and MINANGLE,
                // MAXANGLE and DFLTANGLE run before both the MIN/MAX passes and the ANGLE pass.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Hor180Hk"), System.Convert.ToString(Strings.Chr(237)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Ver180Hk"), System.Convert.ToString(Strings.Chr(238)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Hor"), System.Convert.ToString(Strings.Chr(174)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Ver"), System.Convert.ToString(Strings.Chr(175)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("MinAngle"), System.Convert.ToString(Strings.Chr(176)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("MaxAngle"), System.Convert.ToString(Strings.Chr(177)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("DfltAngle"), System.Convert.ToString(Strings.Chr(178)), 1, -1, CompareMethod.Binary);
                // By this point every longer name that starts with MIN or MAX has already been
                // encoded, so only the bare names and any other remaining text containing these
                // letters are left to match.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Min"), System.Convert.ToString(Strings.Chr(171)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Max"), System.Convert.ToString(Strings.Chr(172)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Rad"), System.Convert.ToString(Strings.Chr(179)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("ChrdLen"), System.Convert.ToString(Strings.Chr(180)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("ChrdHgt"), System.Convert.ToString(Strings.Chr(181)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("StartAng"), System.Convert.ToString(Strings.Chr(182)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("EndAng"), System.Convert.ToString(Strings.Chr(183)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Init"), System.Convert.ToString(Strings.Chr(184)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("iLen"), System.Convert.ToString(Strings.Chr(185)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Sqrt"), System.Convert.ToString(Strings.Chr(186)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Angle"), System.Convert.ToString(Strings.Chr(187)), 1, -1, CompareMethod.Binary);
                // The inverse trig names must be replaced before SIN, COS and TAN, otherwise
                // "ASIN" would turn into "A" followed by the SIN code.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("aSin"), System.Convert.ToString(Strings.Chr(191)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("aCos"), System.Convert.ToString(Strings.Chr(192)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("aTan"), System.Convert.ToString(Strings.Chr(193)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Sin"), System.Convert.ToString(Strings.Chr(188)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Cos"), System.Convert.ToString(Strings.Chr(189)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Tan"), System.Convert.ToString(Strings.Chr(190)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Message"), System.Convert.ToString(Strings.Chr(194)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("RunOut"), System.Convert.ToString(Strings.Chr(195)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("StdHook"), System.Convert.ToString(Strings.Chr(196)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("mLen"), System.Convert.ToString(Strings.Chr(197)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Crit"), System.Convert.ToString(Strings.Chr(198)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("HkLen90"), System.Convert.ToString(Strings.Chr(199)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("HkLen135"), System.Convert.ToString(Strings.Chr(200)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("HkLen180"), System.Convert.ToString(Strings.Chr(201)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("BarDia"), System.Convert.ToString(Strings.Chr(202)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("UDia"), System.Convert.ToString(Strings.Chr(204)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("UHgtShrt"), System.Convert.ToString(Strings.Chr(205)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("UHgtLng"), System.Convert.ToString(Strings.Chr(206)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("T3Dia"), System.Convert.ToString(Strings.Chr(207)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("T3Lap"), System.Convert.ToString(Strings.Chr(208)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Gallop"), System.Convert.ToString(Strings.Chr(209)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("HasEndLeg"), System.Convert.ToString(Strings.Chr(210)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("InDirPrevPrev"), System.Convert.ToString(Strings.Chr(211)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("InOppDirPrevPrev"), System.Convert.ToString(Strings.Chr(212)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("InDirOf"), System.Convert.ToString(Strings.Chr(213)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("InOppDirOf"), System.Convert.ToString(Strings.Chr(214)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Parallel"), System.Convert.ToString(Strings.Chr(215)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Numeric"), System.Convert.ToString(Strings.Chr(216)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Hk180PinRef"), System.Convert.ToString(Strings.Chr(217)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Hk180LenRef"), System.Convert.ToString(Strings.Chr(218)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Hk135Ref"), System.Convert.ToString(Strings.Chr(219)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("SpirHgt"), System.Convert.ToString(Strings.Chr(220)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("SpirPtch"), System.Convert.ToString(Strings.Chr(221)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("NumTrns"), System.Convert.ToString(Strings.Chr(222)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("NumXTrns"), System.Convert.ToString(Strings.Chr(223)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("NumLXTrns"), System.Convert.ToString(Strings.Chr(224)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("NumRXTrns"), System.Convert.ToString(Strings.Chr(225)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Spacers"), System.Convert.ToString(Strings.Chr(226)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("SpirDia"), System.Convert.ToString(Strings.Chr(227)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("SpirHor"), System.Convert.ToString(Strings.Chr(228)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("SpirVer"), System.Convert.ToString(Strings.Chr(229)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("EndPrep"), System.Convert.ToString(Strings.Chr(230)), 1, -1, CompareMethod.Binary);
                // THEN, ELSE and ENDIF are encoded before IF. If IF ran first, it would consume
                // the "IF" inside "ENDIF" and leave "END" followed by the IF code.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Then"), System.Convert.ToString(Strings.Chr(232)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Else"), System.Convert.ToString(Strings.Chr(233)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("EndIf"), System.Convert.ToString(Strings.Chr(234)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("If"), System.Convert.ToString(Strings.Chr(231)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("PinDia"), System.Convert.ToString(Strings.Chr(235)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("DfltKeyIn"), System.Convert.ToString(Strings.Chr(236)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("DfltSweepAng"), System.Convert.ToString(Strings.Chr(239)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("IGNORE_DOUBLE_PLUS"), System.Convert.ToString(Strings.Chr(242)), 1, -1, CompareMethod.Binary);
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("ShowOnTag"), System.Convert.ToString(Strings.Chr(243)), 1, -1, CompareMethod.Binary);
                // PI is the last pass because the letters "PI" occur inside PINDIA and
                // HK180PINREF. Those names are encoded earlier, so by now they no longer contain
                // these letters.
                @tmpStr = Strings.Replace(@tmpStr, Strings.UCase("Pi"), System.Convert.ToString(Strings.Chr(203)), 1, -1, CompareMethod.Binary);

                // InStr is 1-based and returns 0 when nothing is found. The character searched for
                // is the one the ILEN pass produced, so only the first ILEN occurrence is scanned
                // below.
                int Position = Strings.InStr(@tmpStr, System.Convert.ToString(Strings.Chr(185)), CompareMethod.Binary);

                if (Position > 0)
                {
                    // Mid is also 1-based, so Position + 1 is the character just after the ILEN
                    // code. Position is advanced in step with each read, so it always indexes the
                    // character held in StrChr.
                    string StrChr = Strings.Mid(@tmpStr, Position + 1, 1);
                    Position = Position + 1;
                    // The scan stops at the first closing parenthesis or at the Chr(255)
                    // character, whichever comes first. Example: "iLen(a-b)" uppercases to
                    // "ILEN(A-B)" and becomes code 185 followed by "(A-B)". The scan reads "(" and
                    // "A", then "-" at position 4, which is overwritten, then "B", and stops on
                    // ")" at position 6. The result is code 185, "(A", the Chr(254) character,
                    // "B)".
                    while (StrChr != ")" & StrChr != System.Convert.ToString(Strings.Chr(255)))
                    {
                        // Only minus signs are changed. Every other character between the ILEN
                        // code and the stop character is left exactly as the passes above produced
                        // it.
                        if (StrChr == "-")
                        {
                            // MidStmtStr overwrites exactly one character at Position in place, so
                            // the string length and the positions of later characters stay the
                            // same and the scan can carry on with the same index.
                            StringType.MidStmtStr(ref @tmpStr, Position, 1, System.Convert.ToString(Strings.Chr(254)));
                        }
                        StrChr = Strings.Mid(@tmpStr, Position + 1, 1);
                        Position = Position + 1;
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception thrown by the replacement passes or by the scan lands here.
                Exception argMyError1 = ex;

                RuleViolatedException argMyCollection1;
                string tmpStrLocal = string.Empty;
                // The message text comes from the localization object (message 3959) when one is
                // set, and falls back to a fixed English text otherwise.
                if (m_Local != null)
                {
                    tmpStrLocal = m_Local.GetLocalMessage(3959, "", "", "", "", "", "");
                }
                else
                {
                    tmpStrLocal = "Error encoding expression.";
                }
                argMyCollection1 = new RuleViolatedException(tmpStrLocal);
                // The original exception's message is kept only on the shape's m_ShapeException.
                // The RuleViolatedException thrown next carries only the localized text and does
                // not wrap the original exception.
                objShape.m_ShapeException = new ShapeException(argMyError1.Message);
                // Callers therefore see a RuleViolatedException for every kind of encoding failure
                // and must read objShape.m_ShapeException to learn the underlying cause.
                throw argMyCollection1;
            }
        }
    }
}
