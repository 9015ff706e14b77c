/*
 * Evaluates one unary step of a shape-validation expression held on a stack. SolveParametersEqual1
 * pops the operand, picks a branch by the character code of the operator and pushes one result
 * string back. The branches read leg lengths, KeyIn flags and arc angles from the components of
 * objShape, pass values through the Convert trigonometry helpers, call GetLgth on lap and radius
 * text, or resolve hook references through SolveHookRef. A result equal to Chr(255) is the failure
 * marker: it is still pushed, and it also makes the method call SelectErrorToThrow. The caller
 * must push the operand, and for Chr(231) the entries beneath it, before the call.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Acts as one reducer over the evaluation stack: the top entry is consumed as op1 and
        /// replaced by Answer. clsExp.Operand names the leg the operator applies to. Some branches
        /// read the name between the first "[" and "]". Others read it from the third character on,
        /// which expects one character and "[" before it, as in "x[A1]". uBMI, sUML and iLapTblKey
        /// are only passed through to SolveHookRef and SelectErrorToThrow.
        /// </summary>
        private void SolveParametersEqual1(
            ref Stack m_Stack,
            string sOperator,
            Expression clsExp,
            BarMarkInformation uBMI,
            ref string op1,
            ref string Answer,
            string sErrMsg,
            string sUML,
            int iLapTblKey)
        {
            // These start at zero because they are ref outputs of Convert.GetLgth. Only iLap
            // (operator Chr(185)) and ir (operator Chr(197)) are read back into Answer.
            int iLap = default, iLapLen = default, ir = default, irl = default;
            // Starts true, so operators that never validate a leg report true to
            // SelectErrorToThrow. It becomes false only when ValidateLegNameAndType rejects the
            // leg, which lets the error path tell a bad leg reference from a bad value.
            bool blnLegSpecified = true;
            // The pop is outside the try, so an empty stack throws InvalidOperationException to
            // the caller instead of producing the marker. op1 is a ref parameter, so the caller
            // also sees the popped value and any decoding that later branches write into it.
            op1 = Conversions.ToString(m_Stack.Pop());
            string sOperand, sOrgOperand;
            int p4, p3;
            string sLapText;
            int iCnt;
            string sRadText, sLegOperand;
            int iNameLen1,
                iBracket1,
                iNameLen2,
                iBracket2,
                iNameLen3,
                iBracket3;
            string sCompName,
                sLegName1;
            double dAngle;
            int iLen;
            string sArcLeg;
            Shape objShape_Tmp;
            string sLegName3,
                sLegName2;
            System.Exception ex;
            try
            {
                // Answer starts as the Chr(255) marker. An operator code that no branch matches,
                // or a branch that sets nothing (empty op1, rejected leg, plain op1 where a leg
                // reference is required), therefore ends as a failure and reaches
                // SelectErrorToThrow.
                Answer = Conversions.ToString(Strings.Chr(255));
                // Every comparison below passes false for text comparison, so it is ordinal and
                // case-sensitive, and each operator must equal its character code exactly.
                string sOp = sOperator;
                if (Operators.CompareString(
                        sOp,
                        Conversions.ToString(Strings.Chr(171)),
                        false) == 0 || Operators.CompareString(
                        sOp,
                        Conversions.ToString(Strings.Chr(172)),
                        false) == 0)
                {
                    sOperand = clsExp.Operand;
                    // InStr is 1-based and Substring is 0-based, so p3 is already the index just
                    // after "[". For "x[A1]": p3 = 2, InStr of "]" = 5, p4 = 5 - 2 - 1 = 2, and
                    // Substring(2, 2) gives "A1". A missing "]" makes p4 negative, Substring
                    // throws, and the catch turns that into the marker.
                    p3 = Strings.InStr(sOperand, "[", CompareMethod.Binary);
                    p4 = checked(Strings.InStr(
                        sOperand,
                        "]",
                        CompareMethod.Binary) - p3 - 1);
                    sOrgOperand = sOperand.Substring(p3, p4);
                    // A leading Chr(170) in op1 marks a leg reference rather than a plain number.
                    // The same test recurs in most branches below, and each strips that first
                    // character before passing op1 on.
                    if (Operators.CompareString(
                            Strings.Left(op1, 1),
                            Conversions.ToString(Strings.Chr(170)),
                            false) == 0)
                    {
                        // ValidateLegNameAndType receives both op1 and clsExp.Operand without
                        // their first character. A false result leaves Answer as the marker and
                        // blnLegSpecified false for the error call at the end.
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            // The limit for CheckMinMax is the decoded reference. op1 is
                            // overwritten with the DecodeOperand result, and vInt then turns it
                            // into the integer limit. Because op1 is ref, the caller and
                            // SelectErrorToThrow see the decoded text.
                            op1 = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)this.DecodeOperand(
                                    Strings.Mid(
                                        op1,
                                        2,
                                        checked(Strings.Len(
                                            op1) - 1))));
                            // The value checked is the leg's stored Length, looked up by the
                            // bracketed name cut out above.
                            int legCnt = this.objShape.Components[this.objShape
                                .Components.IndexOf(sOrgOperand)].Length;
                            // When CheckMinMax accepts the length, the length itself becomes the
                            // result. On rejection, a positive length yields the marker, while a
                            // length of zero or less is returned unchanged. On this path only a
                            // positive length can fail the check.
                            if (this.CheckMinMax(
                                sOperator,
                                legCnt,
                                welvaLix.PC.Framework.Utilities.vInt((object)op1)))
                                Answer = welvaLix.PC.Framework.Utilities.vTStr((object)legCnt);
                            else if ((double)legCnt > 0.0)
                            {
                                m_Stack.Push((object)Strings.Chr(255));
                                Answer = Conversions.ToString(Strings.Chr(255));
                            }
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr((object)legCnt);
                        }
                    }
                    else
                    {
                        // For a plain-number limit, op1 goes to vInt without decoding. Unlike the
                        // reference path, a rejected check gives the marker whatever the length
                        // is, including zero.
                        int iLegLen = this.objShape.Components[this.objShape.Components.IndexOf(sOrgOperand)]
                            .Length;
                        if (this.CheckMinMax(
                            sOperator,
                            iLegLen,
                            welvaLix.PC.Framework.Utilities.vInt((object)op1)))
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((object)iLegLen);
                        else
                        {
                            m_Stack.Push((object)Strings.Chr(255));
                            Answer = Conversions.ToString(Strings.Chr(255));
                        }
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(184)),
                    false) == 0)
                {
                    // Operator Chr(184) returns either the supplied value or the leg's stored
                    // Length, depending on the leg's KeyIn. A reference is validated first,
                    // exactly as for the min/max operators.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(op1, 2, checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            // The Like pattern "[+,=]" matches a single character that is '+', ','
                            // or '='. Only a one-character KeyIn of that kind takes the decoded
                            // op1. Any other KeyIn, including an empty or longer one, returns the
                            // stored Length. The name is cut with Mid from position 3 up to before
                            // "]": "x[A1]" gives Mid(3, 5 - 3) = "A1".
                            if (LikeOperator.LikeString(
                                    this.objShape.Components[this.objShape.Components
                                        .IndexOf(Strings.Mid(
                                            clsExp.Operand,
                                            3,
                                            checked(Strings.InStr(
                                                clsExp.Operand,
                                                "]",
                                                CompareMethod.Binary) - 3)))].KeyIn,
                                    "[+,=]",
                                    CompareMethod.Binary))
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)this.DecodeOperand(
                                        Strings.Mid(
                                            op1,
                                            2,
                                            checked(Strings.Len(op1) - 1))));
                            else
                                Answer = this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        clsExp.Operand,
                                        3,
                                        checked(Strings.InStr(
                                            clsExp.Operand,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length.ToString();
                        }
                    }
                    else
                    {
                        // Makes the same KeyIn choice for a plain op1, which is passed through
                        // vTStr as it is, without decoding.
                        string sKeyIn = this.objShape.Components[this.objShape.Components.IndexOf(
                            Strings.Mid(
                                clsExp.Operand,
                                3,
                                checked(Strings.InStr(
                                    clsExp.Operand,
                                    "]",
                                    CompareMethod.Binary) - 3)))].KeyIn;
                        Answer = LikeOperator.LikeString(sKeyIn, "[+,=]", CompareMethod.Binary)
                            ? welvaLix.PC.Framework.Utilities.vTStr((object)op1)
                            : this.objShape.Components[this.objShape.Components.IndexOf(
                                Strings.Mid(
                                    clsExp.Operand,
                                    3,
                                    checked(Strings.InStr(
                                        clsExp.Operand,
                                        "]",
                                        CompareMethod.Binary) - 3)))].Length.ToString();
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(185)),
                    false) == 0)
                {
                    // An empty op1 skips the block and leaves the marker. Otherwise op1 is decoded
                    // in place and handed to Convert.GetLgth with mode "I", the value 5 and the
                    // shape's BldgCodeKey. The integer GetLgth writes into iLap becomes the
                    // Answer.
                    sLapText = "";
                    if (Operators.CompareString(op1, "", false) != 0)
                    {
                        this.DecodeString(ref op1);
                        iCnt = Convert.GetLgth(
                            ref op1,
                            ref sLapText,
                            "I",
                            ref iLap,
                            ref iLapLen,
                            5,
                            this.objShape.BldgCodeKey,
                            -1,
                            -1,
                            -1);
                        Answer = welvaLix.PC.Framework.Utilities.vTStr((object)iLap);
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(186)),
                    false) == 0)
                {
                    // For a leg reference, PerformArithCalc gets the leg's stored Length as text
                    // together with "SQRT". Here the name is read from op1 (Mid from position 3 up
                    // to before "]"), while the validation call above works from clsExp.Operand.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)this.PerformArithCalc(
                                    Conversions.ToString(
                                        this.objShape.Components[this.objShape.Components
                                            .IndexOf(Strings.Mid(
                                                op1,
                                                3,
                                                checked(Strings.InStr(
                                                    op1,
                                                    "]",
                                                    CompareMethod.Binary) - 3)))].Length),
                                    "SQRT"));
                    }
                    else
                    {
                        // Because & binds tighter than |, the test reads: dValue != 0, or (dValue
                        // == 0 and op1 == "0"). A zero is therefore accepted only when op1 is
                        // exactly "0". Any other op1 for which vDbl returns 0 leaves the marker.
                        double dValue = welvaLix.PC.Framework.Utilities.vDbl((object)op1);
                        if (dValue != 0.0 | dValue == 0.0 & Operators.CompareString(op1, "0", false) == 0)
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)this.PerformArithCalc(op1, "SQRT"));
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(188)),
                    false) == 0)
                {
                    // The leg's Length, or op1 for a plain value, is treated as an angle in
                    // degrees. It passes through DegreesToRadians before Convert.Sin. Operator
                    // Chr(189) below repeats this step for step with Convert.Cos.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            // The leg name comes from op1 here, cut with Mid from position 3 up to
                            // before "]". Its stored Length is read as the angle in degrees.
                            double dDegrees = welvaLix.PC.Framework.Utilities.vDbl(
                                (object)this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        op1,
                                        3,
                                        checked(Strings.InStr(
                                            op1,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length);
                            double dRadians = Convert.DegreesToRadians(dDegrees);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)Convert.Sin(dRadians));
                        }
                    }
                    else
                    {
                        double dRadians = Convert.DegreesToRadians(
                            welvaLix.PC.Framework.Utilities.vDbl((object)op1));
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.Sin(dRadians));
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(189)),
                    false) == 0)
                {
                    // Mirrors the Chr(188) branch, including the op1-based leg lookup, with
                    // Convert.Cos in place of Convert.Sin.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            double dDegrees = welvaLix.PC.Framework.Utilities.vDbl(
                                (object)this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        op1,
                                        3,
                                        checked(Strings.InStr(
                                            op1,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length);
                            double dRadians = Convert.DegreesToRadians(dDegrees);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)Convert.Cos(dRadians));
                        }
                    }
                    else
                    {
                        double dRadians = Convert.DegreesToRadians(
                            welvaLix.PC.Framework.Utilities.vDbl((object)op1));
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.Cos(dRadians));
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(190)),
                    false) == 0)
                {
                    // Tangent in degrees, with a guard that runs before the conversion to radians,
                    // both for a leg reference and for a plain value.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            double dDegrees = welvaLix.PC.Framework.Utilities.vDbl(
                                (object)this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        op1,
                                        3,
                                        checked(Strings.InStr(
                                            op1,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length);
                            // The guard rejects odd multiples of 90. For 90: 90 % 90 == 0 and 90 %
                            // 180 == 90, so the result is the marker. 270 and -90 (-90 % 180 ==
                            // -90) are rejected the same way. 0 and 180 have both remainders zero
                            // and go on to Convert.Tan. Values that are only close, such as
                            // 89.9999, pass the guard.
                            if (dDegrees % 90.0 == 0.0 & dDegrees % 180.0 != 0.0)
                                Answer = Conversions.ToString(Strings.Chr(255));
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)Convert.Tan(Convert.DegreesToRadians(dDegrees)));
                        }
                    }
                    else
                    {
                        double dDegrees = welvaLix.PC.Framework.Utilities.vDbl((object)op1);
                        // Applies the same odd-multiple-of-90 guard to a plain op1 read through
                        // vDbl.
                        if (dDegrees % 90.0 == 0.0 & dDegrees % 180.0 != 0.0)
                            Answer = Conversions.ToString(Strings.Chr(255));
                        else
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((object)Convert.Tan(Convert.DegreesToRadians(dDegrees)));
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(191)),
                    false) == 0)
                {
                    // Arcsine accepts a leg reference, whose stored Length is the input, or a
                    // plain op1. The result is converted from radians to degrees further down.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            double dValue = welvaLix.PC.Framework.Utilities.vDbl(
                                (object)this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        op1,
                                        3,
                                        checked(Strings.InStr(
                                            op1,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length);
                            // Inputs outside -1 to 1 give the marker before Convert.aSin is
                            // called. The bounds themselves, -1 and 1, are accepted.
                            if (dValue < -1.0 | dValue > 1.0)
                                Answer = Conversions.ToString(Strings.Chr(255));
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr((object)Convert.aSin(dValue));
                        }
                    }
                    else
                    {
                        double dValue = welvaLix.PC.Framework.Utilities.vDbl((object)op1);
                        // Applies the same -1 to 1 domain check to a plain op1.
                        if (dValue < -1.0 | dValue > 1.0)
                            Answer = Conversions.ToString(Strings.Chr(255));
                        else
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((object)Convert.aSin(dValue));
                    }
                    // The radian result is converted to degrees on every path that produced a
                    // value. A Chr(255) Answer is kept, so a failed arcsine reaches
                    // SelectErrorToThrow.
                    if (Operators.CompareString(Answer, Conversions.ToString(Strings.Chr(255)), false) != 0)
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.RadiansToDegrees(
                                welvaLix.PC.Framework.Utilities.vDbl((object)Answer)));
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(192)),
                    false) == 0)
                {
                    // Arccosine follows the arcsine branch line for line: the same domain check,
                    // Convert.aCos in place of Convert.aSin, and the degrees conversion after it.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                        {
                            double dValue = welvaLix.PC.Framework.Utilities.vDbl(
                                (object)this.objShape.Components[this.objShape.Components
                                    .IndexOf(Strings.Mid(
                                        op1,
                                        3,
                                        checked(Strings.InStr(
                                            op1,
                                            "]",
                                            CompareMethod.Binary) - 3)))].Length);
                            // Rejects leg values below -1 or above 1 with the marker. The bounds
                            // themselves are accepted.
                            if (dValue < -1.0 | dValue > 1.0)
                                Answer = Conversions.ToString(Strings.Chr(255));
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr((object)Convert.aCos(dValue));
                        }
                    }
                    else
                    {
                        double dValue = welvaLix.PC.Framework.Utilities.vDbl((object)op1);
                        if (dValue < -1.0 | dValue > 1.0)
                            Answer = Conversions.ToString(Strings.Chr(255));
                        else
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((object)Convert.aCos(dValue));
                    }
                    // This is the same degrees conversion as for arcsine, and a Chr(255) Answer
                    // is kept in the same way.
                    if (Operators.CompareString(Answer, Conversions.ToString(Strings.Chr(255)), false) != 0)
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.RadiansToDegrees(
                                welvaLix.PC.Framework.Utilities.vDbl((object)Answer)));
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(193)),
                    false) == 0)
                {
                    // Arctangent takes the leg's Length or op1 straight to Convert.aTan with no
                    // range test. A rejected leg leaves the marker, which the degrees conversion
                    // below leaves alone.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            "",
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            ""));
                        if (blnLegSpecified)
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                (object)Convert.aTan(welvaLix.PC.Framework.Utilities.vDbl(
                                    (object)this.objShape.Components[this.objShape.Components
                                        .IndexOf(Strings.Mid(
                                            op1,
                                            3,
                                            checked(Strings.InStr(
                                                op1,
                                                "]",
                                                CompareMethod.Binary) - 3)))].Length)));
                    }
                    else
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.aTan(welvaLix.PC.Framework.Utilities.vDbl((object)op1)));
                    // Arctangent has no domain limit. The marker left by a leg that failed
                    // validation is kept.
                    if (Operators.CompareString(Answer, Conversions.ToString(Strings.Chr(255)), false) != 0)
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)Convert.RadiansToDegrees(
                                welvaLix.PC.Framework.Utilities.vDbl((object)Answer)));
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(197)),
                    false) == 0)
                {
                    // Works like operator Chr(185) but calls GetLgth in mode "M" and returns the
                    // value written into ir. An empty op1 again leaves the marker.
                    sRadText = "";
                    if (Operators.CompareString(op1, "", false) != 0)
                    {
                        this.DecodeString(ref op1);
                        iLapLen = Convert.GetLgth(
                            ref op1,
                            ref sRadText,
                            "M",
                            ref ir,
                            ref irl,
                            5,
                            this.objShape.BldgCodeKey,
                            -1,
                            -1,
                            -1);
                        Answer = welvaLix.PC.Framework.Utilities.vTStr((object)ir);
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(217)),
                    false) == 0)
                {
                    // Only leg references are handled, so a plain op1 leaves the marker.
                    // ValidateLegNameAndType gets its arguments in the opposite order to the
                    // branches above: clsExp.Operand first with type "WD", then a second try with
                    // "WS". blnLegSpecified ends true if either check passes.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            "WD",
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            ""));
                        if (!blnLegSpecified)
                            blnLegSpecified = checked(this.ValidateLegNameAndType(
                                Strings.Mid(
                                    clsExp.Operand,
                                    2,
                                    checked(Strings.Len(clsExp.Operand) - 1)),
                                "WS",
                                Strings.Mid(
                                    op1,
                                    2,
                                    checked(Strings.Len(op1) - 1)),
                                ""));
                        if (blnLegSpecified)
                        {
                            // Cuts the bracketed name from the operand the same way as the min/max
                            // branch: "x[A1]" gives "A1".
                            sLegOperand = clsExp.Operand;
                            iBracket1 = Strings.InStr(sLegOperand, "[", CompareMethod.Binary);
                            iNameLen1 = checked(Strings.InStr(sLegOperand, "]", CompareMethod.Binary) - iBracket1 - 1);
                            sLegName1 = sLegOperand.Substring(iBracket1, iNameLen1);
                            // The pattern "[+=]" matches a single '+' or '='. Unlike "[+,=]"
                            // above, a comma does not match. Such a leg resolves through
                            // SolveHookRef in mode "J", which takes objShape and uBMI by ref and
                            // so may replace them. The result is passed through vDbl and back
                            // through vTStr. Any other leg returns its stored Length.
                            if (LikeOperator.LikeString(
                                this.objShape
                                    .Components[this.objShape
                                        .Components
                                        .IndexOf(sLegName1)].KeyIn,
                                "[+=]",
                                CompareMethod.Binary))
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)welvaLix.PC.Framework.Utilities.vDbl(
                                        (object)this.SolveHookRef(
                                            ref this.objShape,
                                            ref uBMI,
                                            op1,
                                            clsExp.Operand,
                                            "J",
                                            sUML,
                                            iLapTblKey,
                                            false)));
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)this.objShape.Components[this.objShape.Components
                                        .IndexOf(sLegName1)].Length);
                            m_Stack.Push((object)Answer);
                        }
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(218)),
                    false) == 0)
                {
                    // Same as operator Chr(217), except that SolveHookRef runs in mode "H" and its
                    // text is used as returned, without the vDbl round trip.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            "WD",
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            ""));
                        if (!blnLegSpecified)
                            blnLegSpecified = checked(this.ValidateLegNameAndType(
                                Strings.Mid(
                                    clsExp.Operand,
                                    2,
                                    checked(Strings.Len(clsExp.Operand) - 1)),
                                "WS",
                                Strings.Mid(
                                    op1,
                                    2,
                                    checked(Strings.Len(op1) - 1)),
                                ""));
                        if (blnLegSpecified)
                        {
                            sLegOperand = clsExp.Operand;
                            iBracket2 = Strings.InStr(sLegOperand, "[", CompareMethod.Binary);
                            iNameLen2 = checked(Strings.InStr(sLegOperand, "]", CompareMethod.Binary) - iBracket2 - 1);
                            sLegName2 = sLegOperand.Substring(iBracket2, iNameLen2);
                            if (LikeOperator.LikeString(
                                this.objShape
                                    .Components[this.objShape
                                        .Components
                                        .IndexOf(sLegName2)].KeyIn,
                                "[+=]",
                                CompareMethod.Binary))
                                Answer = this.SolveHookRef(
                                    ref this.objShape,
                                    ref uBMI,
                                    op1,
                                    clsExp.Operand,
                                    "H",
                                    sUML,
                                    iLapTblKey,
                                    false);
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)this.objShape
                                        .Components[this.objShape
                                            .Components.IndexOf(sLegName2)].Length);
                            m_Stack.Push((object)Answer);
                        }
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(219)),
                    false) == 0)
                {
                    // Same code as operator Chr(218), including mode "H". Only the operator code
                    // differs.
                    if (Operators.CompareString(
                        Strings.Left(op1, 1),
                        Conversions.ToString(Strings.Chr(170)),
                        false) == 0)
                    {
                        blnLegSpecified = checked(this.ValidateLegNameAndType(
                            Strings.Mid(
                                clsExp.Operand,
                                2,
                                checked(Strings.Len(clsExp.Operand) - 1)),
                            "WD",
                            Strings.Mid(
                                op1,
                                2,
                                checked(Strings.Len(op1) - 1)),
                            ""));
                        if (!blnLegSpecified)
                            blnLegSpecified = checked(this.ValidateLegNameAndType(
                                Strings.Mid(
                                    clsExp.Operand,
                                    2,
                                    checked(Strings.Len(clsExp.Operand) - 1)),
                                "WS",
                                Strings.Mid(
                                    op1,
                                    2,
                                    checked(Strings.Len(op1) - 1)),
                                ""));
                        if (blnLegSpecified)
                        {
                            sLegOperand = clsExp.Operand;
                            iBracket3 = Strings.InStr(sLegOperand, "[", CompareMethod.Binary);
                            iNameLen3 = checked(Strings.InStr(sLegOperand, "]", CompareMethod.Binary) - iBracket3 - 1);
                            sLegName3 = sLegOperand.Substring(iBracket3, iNameLen3);
                            if (LikeOperator.LikeString(
                                this.objShape
                                    .Components[this.objShape
                                        .Components
                                        .IndexOf(sLegName3)].KeyIn,
                                "[+=]",
                                CompareMethod.Binary))
                                Answer = this.SolveHookRef(
                                    ref this.objShape,
                                    ref uBMI,
                                    op1,
                                    clsExp.Operand,
                                    "H",
                                    sUML,
                                    iLapTblKey,
                                    false);
                            else
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                    (object)this.objShape.Components[this.objShape.Components
                                        .IndexOf(sLegName3)].Length);
                            m_Stack.Push((object)Answer);
                        }
                    }
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(231)),
                    false) == 0)
                {
                    // Chooses between entries that sit under op1 on the stack. op1 is upper-cased
                    // first, so "true", "True" and "TRUE" all match. For a match, one entry is
                    // discarded and the next becomes Answer. With "7", "8", Chr(233), "12" below
                    // op1 (top first), a true op1 gives "8".
                    if (Operators.CompareString(op1.ToUpper(), "TRUE", false) == 0)
                    {
                        m_Stack.Pop();
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(RuntimeHelpers.GetObjectValue(m_Stack.Pop()));
                    }
                    else
                    {
                        // For any other op1, two entries are discarded, and the third must equal
                        // Chr(233) for the fourth to become Answer. Otherwise the result is "0".
                        // With the stack from the example above, the result is "12".
                        m_Stack.Pop();
                        m_Stack.Pop();
                        string sMarker = welvaLix.PC.Framework.Utilities.vTStr(
                            RuntimeHelpers.GetObjectValue(m_Stack.Pop()));
                        if (Operators.CompareString(
                            sMarker,
                            Conversions.ToString(Strings.Chr(233)),
                            false) == 0)
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(
                                RuntimeHelpers.GetObjectValue(m_Stack.Pop()));
                        else
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((object)0);
                    }
                    // Clear empties the stack, so after the final push it holds only Answer. If
                    // the stack is too short, Pop throws InvalidOperationException inside the try.
                    // The catch then sets the marker, Clear is skipped, and the marker is pushed
                    // onto what remains.
                    m_Stack.Clear();
                }
                else if (Operators.CompareString(
                             sOp,
                             Conversions.ToString(Strings.Chr(240)),
                             false) == 0 || Operators.CompareString(
                             sOp,
                             Conversions.ToString(Strings.Chr(241)),
                             false) == 0)
                {
                    // The length and arc angle come from a copy of the live shape, scaled during
                    // final validation, so the live shape is never rescaled.
                    objShape_Tmp = new Shape();
                    // Copy must run before ScaleShape, which is applied only to the copy and only
                    // when m_FinalValidation is set. Otherwise Length and DwgArcAngle are read
                    // unscaled.
                    objShape_Tmp.Copy(this.objShape);
                    if (this.m_FinalValidation)
                    {
                        objShape_Tmp.ScaleShape();
                    }
                    // Takes the name from position 3 and drops the final character: "x[A1]" has
                    // length 5, so Mid(3, 2) gives "A1".
                    sArcLeg = Strings.Mid(
                        clsExp.Operand,
                        3,
                        checked(Strings.Len(clsExp.Operand) - 3));
                    iLen = objShape_Tmp.Components[objShape_Tmp.Components.IndexOf(sArcLeg)]
                        .Length;
                    dAngle = objShape_Tmp.Components[objShape_Tmp.Components.IndexOf(sArcLeg)]
                        .DwgArcAngle;
                    // Operator Chr(240) fails when the arc angle is above op1, and Chr(241) fails
                    // when it is below. An equal angle passes both. For example, DwgArcAngle 120
                    // with op1 "90" gives the marker for Chr(240) and returns the copy's integer
                    // Length for Chr(241).
                    if (Operators.CompareString(
                        sOperator,
                        Conversions.ToString(Strings.Chr(240)),
                        false) == 0)
                    {
                        if (dAngle > welvaLix.PC.Framework.Utilities.vDbl((object)op1))
                            Answer = Conversions.ToString(Strings.Chr(255));
                        else
                            Answer = Conversions.ToString(iLen);
                    }
                    else if (dAngle < welvaLix.PC.Framework.Utilities.vDbl((object)op1))
                        Answer = Conversions.ToString(Strings.Chr(255));
                    else
                        Answer = Conversions.ToString(iLen);
                }
                else if (Operators.CompareString(
                    sOp,
                    Conversions.ToString(Strings.Chr(243)),
                    false) == 0)
                {
                    // An op1 of exactly "0" or "1" turns DspElem, DspElemDim and DspElemDimFront
                    // off or on together for the named leg. These writes go to the live objShape,
                    // not to a copy. The result is the leg's Length as text.
                    if (Operators.CompareString(op1, "0", false) == 0)
                    {
                        sCompName = Strings.Mid(
                            clsExp.Operand,
                            3,
                            checked(Strings.Len(clsExp.Operand) - 3));
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)].DspElem = false;
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)]
                            .DspElemDim = false;
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)]
                            .DspElemDimFront = false;
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)this.objShape.Components[this.objShape.Components
                                .IndexOf(sCompName)].Length.ToString());
                    }
                    else if (Operators.CompareString(op1, "1", false) == 0)
                    {
                        sCompName = Strings.Mid(
                            clsExp.Operand,
                            3,
                            checked(Strings.Len(clsExp.Operand) - 3));
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)].DspElem = true;
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)]
                            .DspElemDim = true;
                        this.objShape.Components[this.objShape.Components.IndexOf(sCompName)]
                            .DspElemDimFront = true;
                        Answer = welvaLix.PC.Framework.Utilities.vTStr(
                            (object)this.objShape.Components[this.objShape.Components
                                .IndexOf(sCompName)].Length.ToString());
                    }
                    else
                        Answer = Conversions.ToString(Strings.Chr(255));
                }
            }
            catch (System.Exception exCaught)
            {
                // Any exception inside the branches becomes the marker, for example an overflow in
                // the checked arithmetic, a failing Substring or a failing Pop. SetProjectError
                // and ClearProjectError set and then reset the Visual Basic Err state around this.
                ProjectData.SetProjectError(exCaught);
                ex = exCaught;
                Answer = Conversions.ToString(Strings.Chr(255));
                ProjectData.ClearProjectError();
            }
            // The result always replaces op1 on the stack, even when it is the marker, so later
            // steps see a failure as a value as well as through the error call.
            m_Stack.Push((object)Answer);
            // The error call receives the operator, whether the leg passed validation, the context
            // "Solve", the leg name cut from the operand as in the arc branch, and op1 as last
            // changed. It runs after the push, so the marker is already on the stack whatever
            // SelectErrorToThrow does.
            if (Operators.CompareString(
                Answer,
                Conversions.ToString(Strings.Chr(255)),
                false) == 0)
                this.SelectErrorToThrow(
                    sOperator,
                    blnLegSpecified,
                    "Solve",
                    Strings.Mid(
                        clsExp.Operand,
                        3,
                        checked(Strings.Len(clsExp.Operand) - 3)),
                    op1,
                    sUML,
                    "");
        }
    }
}
