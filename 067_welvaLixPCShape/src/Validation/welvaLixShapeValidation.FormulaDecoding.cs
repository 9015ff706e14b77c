/*
 * Expands compact formula text and helps decide operator precedence while such text is parsed.
 * DecodeString takes a string in which single high-range characters stand for whole words and
 * rewrites it in place through a chain of global, case-sensitive replacements, so the result holds
 * spelled-out names, keywords and functions. DetermineHigherPrecedence uses GetSymbolWeight to
 * weigh an incoming symbol and the symbol on top of an operator stack, then compares the two
 * weights. The caller owns the stack, and this code only inspects it and never changes it.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Works on the caller's variable through ref, so the decoded text replaces the original
        /// and nothing is returned. Each call uses Strings.Replace with start 1, count -1 (every
        /// occurrence) and binary comparison, so only the exact character is matched. Characters
        /// not in this table pass through unchanged, so decoded text passed in again comes back the
        /// same.
        /// </summary>
        private void DecodeString(ref string tmpStr)
        {
            // Strings.Chr is given codes from 128 upward, where the character it returns depends
            // on the current ANSI code page, so the encoded text must have been built under the
            // same mapping to decode correctly.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(170)), "Dim", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(173)), "Req", 1, -1, CompareMethod.Binary);
            // The codes are not handled in numeric order here (176 to 178 come before 171 and
            // 172). Every replacement text is plain ASCII, so no step creates a character that a
            // later step would expand, and the order of these calls does not change the result.
            // For example, code 176 becomes MinAngle and stays MinAngle, and the later Min
            // replacement only touches code 171.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(176)), "MinAngle", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(177)), "MaxAngle", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(178)), "DfltAngle", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(171)), "Min", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(172)), "Max", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(179)), "Rad", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(180)), "ChrdLen", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(181)), "ChrdHgt", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(182)), "StartAng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(183)), "EndAng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(184)), "Init", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(185)), "iLen", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(186)), "Sqrt", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(187)), "Angle", 1, -1, CompareMethod.Binary);
            // Codes 191 to 193 map to the arc functions and 188 to 190 to the plain ones. Each is
            // a distinct character, so the aSin already written is not touched when code 188 is
            // later turned into Sin.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(191)), "aSin", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(192)), "aCos", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(193)), "aTan", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(188)), "Sin", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(189)), "Cos", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(190)), "Tan", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(194)), "Message", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(195)), "RunOut", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(196)), "StdHook", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(197)), "mLen", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(198)), "Crit", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(199)), "HkLen90", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(200)), "HkLen135", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(201)), "HkLen180", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(202)), "BarDia", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(203)), "Pi", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(204)), "UDia", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(205)), "UHgtShrt", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(206)), "UHgtLng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(207)), "T3Dia", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(208)), "T3Lap", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(209)), "Gallop", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(210)), "HasEndLeg", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(211)), "InDirPrevPrev", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(212)), "InOppDirPrevPrev", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(213)), "InDirOf", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(214)), "InOppDirOf", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(215)), "Parallel", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(216)), "Numeric", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(217)), "Hk180PinRef", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(218)), "Hk180LenRef", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(219)), "Hk135Ref", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(220)), "SpirHgt", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(221)), "SpirPtch", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(222)), "NumTrns", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(223)), "NumXTrns", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(224)), "NumLXTrns", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(225)), "NumRXTrns", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(226)), "Spacers", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(227)), "SpirDia", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(228)), "SpirHor", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(229)), "SpirVer", 1, -1, CompareMethod.Binary);
            // Codes 174 and 175 sit out of sequence near the end yet still expand to their own
            // words. Any input that already spells Hor or Ver as text is left alone, because only
            // the single code character is matched.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(174)), "Hor", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(175)), "Ver", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(230)), "EndPrep", 1, -1, CompareMethod.Binary);
            // Codes 231 to 234 expand to conditional keywords. Only the word itself is inserted,
            // with no surrounding spaces, so any spacing around If, Then, Else and EndIf must
            // already be in the encoded text.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(231)), "If", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(232)), "Then", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(233)), "Else", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(234)), "EndIf", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(235)), "PinDia", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(236)), "DfltKeyIn", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(237)), "Hor180Hk", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(238)), "Ver180Hk", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(239)), "DfltSweepAng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(240)), "MaxSweepAng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(241)), "MinSweepAng", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(242)), "IGNORE_DOUBLE_PLUS", 1, -1, CompareMethod.Binary);
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(243)), "ShowOnTag", 1, -1, CompareMethod.Binary);
            // Code 254 is the one entry that yields an operator symbol rather than a word, and
            // each occurrence becomes a plain minus sign. Codes 244 to 253 have no entry and stay
            // in the text unchanged.
            tmpStr = Strings.Replace(tmpStr, Conversions.ToString(Strings.Chr(254)), "-", 1, -1, CompareMethod.Binary);
        }

        /// <summary>
        /// Returns true only when tmpStr weighs strictly more than the symbol on top of m_Stack,
        /// and equal weights give false. For example, weights 3 against 2 give true, while 2
        /// against 2 give false. The stack is only peeked, so its contents stay as they were.
        /// </summary>
        private bool DetermineHigherPrecedence(string tmpStr, Stack m_Stack)
        {
            bool isHigher = false;
            long symbolWeight = GetSymbolWeight(tmpStr);
            // Peek on an empty System.Collections.Stack throws InvalidOperationException, so the
            // caller must make sure at least one symbol is on the stack. The top element is turned
            // into a string with Conversions.ToString so that it is weighed the same way as
            // tmpStr.
            long stackWeight = GetSymbolWeight(Conversions.ToString(m_Stack.Peek()));
            isHigher = (symbolWeight > stackWeight);
            return isHigher;
        }
    }
}
