/*
 * Evaluates one binary step of a shape-validation expression. It pops two operand strings from the
 * shared stack, works out a result for the operator and pushes that result back, so the caller
 * must have pushed both operands first. An operand that starts with the Chr(170) marker names a
 * leg: it is checked with ValidateLegNameAndType and read through DecodeOperand, and any other
 * operand must read as a number. Arithmetic operators go through PerformArithCalc, comparisons
 * through PerformCompareCalc, and the angle operators measure the angle between two components
 * with ShapeGraphics.GetAngleBetweenLegs. A failure pushes the Chr(255) marker as the result and
 * then passes the details to SelectErrorToThrow.
 */
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Framework;
using welvaLix.PC.Common;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using SysMath = System.Math;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using welvaLix.PC.MiscFunctions;
using welvaLix.PC.Common.Dimension;

namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		/// <summary>
		/// Solves one operator against the top two stack items and pushes the answer string back
		/// onto m_Stack. op1 receives the top item and op2 the item under it, and both are handed
		/// back to the caller through ref, as Answer is. For the arithmetic and comparison
		/// operators the helper receives op2's value first and op1's value second. clsExp.Operand
		/// supplies the name of the component the expression belongs to, and sUML is passed on only
		/// when an error is raised.
		/// </summary>
		private void SolveParametersEqual2(ref Stack m_Stack, string sOperator, Expression clsExp, ref string op1, ref string op2, ref string Answer, string sErrMsg, string sUML)
		{
			// Holds op1's value once it is accepted; in the "»" case it holds op1's decoded value,
			// which must be above zero for an angle to be measured.
			double answer = 0d;
			// Holds op2's value in every case that reads one, whether it came from DecodeOperand
			// or from a plain number.
			double dLen = 0d;
			// Starts true and turns false only when a ValidateLegNameAndType call rejects a leg,
			// so the error selection at the end can tell a failed leg check from other failures.
			bool bRtn = true;
			string strReturn = null;
			// Both pops sit outside the try block, so a stack with fewer than two items throws
			// InvalidOperationException out of the method and nothing is pushed.
			op1 = Conversions.ToString(m_Stack.Pop());
			// The second pop is the item under the top, so op2 is the operand pushed earlier than
			// op1.
			op2 = Conversions.ToString(m_Stack.Pop());
			ShapeGraphics objDrw = null;
			double dblAngle = 0d;
			ShapeGraphics objDrw2 = null;
			double dblAngle2 = 0d;
			ShapeGraphics objDrw3 = null;
			double dblAngle5 = 0d;
			ShapeGraphics objDrw5 = null;
			string strPlane = null;
			string strPlane1 = null;
			string strPlane2 = null;
			Shape objShape2 = null;
			string strPlane3 = null;
			System.Exception ex = default(System.Exception);
            try
            {
                // Answer starts as the failure marker. Any path that assigns nothing still pushes
                // the marker and raises an error, such as an operator that no case matches or an
                // angle case whose operands fail their checks.
                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                // Each case reads op1, then op2, and ends with break as soon as either is
                // rejected, leaving Answer at the failure marker.
                switch (sOperator)
                {
                    case "+":
                        // A leading Chr(170) marks op1 as a leg reference; only the text after
                        // that first character is validated and decoded.
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            // Strings.Mid(op1, 2, Len - 1) drops just the first character, so a
                            // five-character op1 yields characters 2 to 5. The owning component's
                            // name is cut from clsExp.Operand the same way, and the fourth
                            // argument is empty here.
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                // DecodeOperand turns the validated leg reference into the number
                                // used by the arithmetic below.
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                // A leg that fails its check ends the case here, with bRtn already
                                // false for the error selection.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0)
                        {
                            // Reached when op1 reads as a non-zero number, or as zero while
                            // starting with "0". Because & binds tighter than |, "7" passes on the
                            // first test and "0" on the second, while text that reads as zero
                            // without a leading "0" falls to the failure branch.
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            // An op1 that is neither a leg nor an accepted number ends the case
                            // with the failure marker and bRtn still true.
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        // op2 goes through the same leg-or-number checks; the result is computed
                        // only after both operands have been accepted.
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                // op2's decoded value goes into dLen, while answer still holds
                                // op1's value from above.
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // PerformArithCalc gets op2's value first and op1's value second,
                                // both turned back into text with vTStr, and its result is
                                // converted to the answer string.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "+"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0))
                        {
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            // The same calculation for a numeric op2: with op2 "2" and op1 "3" the
                            // helper is called with the texts "2", "3" and "+".
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "+"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    case "-":
                        // "-" uses the same operand checks and the same argument order as "+", so
                        // op2's value is the one the helper treats as the first operand.
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0)
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // With a leg as op2, the difference is pushed exactly as
                                // PerformArithCalc returns it, sign included.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "-"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0)
                        {
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            // Only when op2 is a plain number is the difference wrapped in
                            // Math.Abs: if the helper returns -4 the pushed answer is 4, whereas
                            // the leg branch above would push -4.
                            Answer = welvaLix.PC.Framework.Utilities.vTStr((SysMath.Abs(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "-"))));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    case "*":
                        // "*" repeats the two-operand pattern, ending with PerformArithCalc on
                        // op2's value and op1's value.
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0)
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // Multiplies the decoded op2 leg value with op1's value through
                                // the helper.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "*"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vInt(op2) == 0) | welvaLix.PC.Framework.Utilities.vInt(op2) == 0 & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0)
                        {
                            // The acceptance test above checks a numeric op2 with vInt, while the
                            // value itself is read here with vDbl.
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "*"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    case "/":
                        // "/" repeats the pattern. The divisor is passed to PerformArithCalc as
                        // read, without a check of its own here.
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0)
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // op2's decoded value is the first argument, so it is the dividend
                                // the helper receives and op1's value is the divisor.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "/"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d & Operators.CompareString(Strings.Left(op2, 2), "0", false) == 0))
                        {
                            // The test above compares the first two characters of op2 with "0", so
                            // a value of zero passes only when op2 is exactly "0". For "0.0" those
                            // characters are "0." and the case fails.
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "/"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    case "^":
                        // "^" repeats the pattern, with op2's value as the first argument to
                        // PerformArithCalc and op1's value as the second.
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0)
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "^"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d) | welvaLix.PC.Framework.Utilities.vDbl(op2) == 0d & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0)
                        {
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformArithCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "^"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    // The two angle-limit operators share one body. op2 must be a leg, and op1 is
                    // either a leg or a number. The angle between op2's component and the
                    // expression's own component is tested against a limit, and the expression
                    // component's Length is pushed when the test passes.
                    case "°":
                    case "±":
                        // If op2 lacks the marker or fails its check, nothing is assigned and
                        // Answer keeps the failure marker set at the start.
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            // Unlike the arithmetic cases, the owning component name is passed as
                            // the fourth argument as well as the third.
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1));
                            if (bRtn)
                            {
                                if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                                {
                                    // op1 as a leg is checked with an empty fourth argument, as in
                                    // the arithmetic cases.
                                    bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                    if (bRtn)
                                    {
                                        objDrw = new ShapeGraphics();
                                        strReturn = "XY";
                                        // Strings.Mid(text, 3, InStr(text, "]") - 3) takes the
                                        // name between the opening bracket after the marker and
                                        // the closing bracket. For a text made of the marker, "[",
                                        // "AB" and "]", the "]" is at position 5 and the call
                                        // returns "AB". IndexOf then finds that component, and its
                                        // plane is read from objShape itself.
                                        strPlane1 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Plane(objDrw);
                                        strPlane2 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Plane(objDrw);
                                        // Equal planes are used as they are. Otherwise the first
                                        // letter shared by both plane strings, checked in the
                                        // order X, Y, Z, selects the plane without that letter, so
                                        // "XY" with "XZ" shares X and gives "YZ". With no shared
                                        // letter, the starting value "XY" remains.
                                        if (Operators.CompareString(strPlane1, strPlane2, false) == 0)
                                        {
                                            strReturn = strPlane1;
                                        }
                                        else if (Strings.InStr(strPlane1, "X", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "X", CompareMethod.Binary) > 0)
                                        {
                                            strReturn = "YZ";
                                        }
                                        else if (Strings.InStr(strPlane1, "Y", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "Y", CompareMethod.Binary) > 0)
                                        {
                                            strReturn = "XZ";
                                        }
                                        else if (Strings.InStr(strPlane1, "Z", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "Z", CompareMethod.Binary) > 0)
                                        {
                                            strReturn = "XY";
                                        }
                                        // objShape2 is filled from the real shape and scaled only
                                        // during final validation.
                                        objShape2 = new Shape();
                                        // The angle and the lengths below are read from this copy,
                                        // while the planes above were read from objShape.
                                        objShape2.Copy(this.objShape);
                                        if (this.m_FinalValidation)
                                        {
                                            objShape2.ScaleShape();
                                        }
                                        // GetAngleBetweenLegs receives op2's component first, then
                                        // the expression's own component, then the copy's
                                        // component list and the chosen plane.
                                        dblAngle = objDrw.GetAngleBetweenLegs(objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], objShape2.Components, strReturn);
                                        // Angles over 180 are reduced by 180, so 270 becomes 90
                                        // and 200 becomes 20; an angle of exactly 180 is kept.
                                        if (dblAngle > 180d)
                                        {
                                            dblAngle = dblAngle - 180d;
                                        }
                                        // When sOperator equals Chr(176), the angle must be at
                                        // least the Length of op2's component. The expression
                                        // component's Length then becomes the answer; it is taken
                                        // from the copy, so it is scaled whenever
                                        // m_FinalValidation is set.
                                        if (Operators.CompareString(sOperator, Conversions.ToString(Strings.Chr(176)), false) == 0 & dblAngle >= objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Length)
                                        {
                                            Answer = objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Length.ToString();
                                        }
                                        else if (Operators.CompareString(sOperator, Conversions.ToString(Strings.Chr(177)), false) == 0 & dblAngle <= objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Length)
                                        {
                                            // For Chr(177) the angle must be at most that Length:
                                            // with a limit of 90, an angle of 45 passes here but
                                            // would fail the branch above.
                                            Answer = objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Length.ToString();
                                        }
                                        else
                                        {
                                            // An angle on the wrong side of the limit gives the
                                            // failure marker, so SelectErrorToThrow runs after the
                                            // push.
                                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                        }
                                    }
                                }
                                else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(op1, "0", false) == 0))
                                {
                                    // With a numeric op1, the same plane choice and angle
                                    // measurement are done, but the limit is op1's own value. The
                                    // zero test above compares the whole op1 with "0" rather than
                                    // its first character.
                                    objDrw3 = new ShapeGraphics();
                                    strReturn = "XY";
                                    strPlane1 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Plane(objDrw3);
                                    strPlane2 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Plane(objDrw3);
                                    if (Operators.CompareString(strPlane1, strPlane2, false) == 0)
                                    {
                                        strReturn = strPlane1;
                                    }
                                    else if (Strings.InStr(strPlane1, "X", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "X", CompareMethod.Binary) > 0)
                                    {
                                        strReturn = "YZ";
                                    }
                                    else if (Strings.InStr(strPlane1, "Y", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "Y", CompareMethod.Binary) > 0)
                                    {
                                        strReturn = "XZ";
                                    }
                                    else if (Strings.InStr(strPlane1, "Z", CompareMethod.Binary) > 0 & Strings.InStr(strPlane2, "Z", CompareMethod.Binary) > 0)
                                    {
                                        strReturn = "XY";
                                    }
                                    objShape2 = new Shape();
                                    // As in the leg branch, the copy is scaled only during final
                                    // validation, so the limit is compared with an angle measured
                                    // on the scaled or unscaled copy accordingly.
                                    objShape2.Copy(this.objShape);
                                    if (this.m_FinalValidation)
                                    {
                                        objShape2.ScaleShape();
                                    }
                                    // The argument order matches the leg branch: op2's component,
                                    // then the expression's own component.
                                    dblAngle = objDrw3.GetAngleBetweenLegs(objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], objShape2.Components, strReturn);
                                    if (dblAngle > 180d)
                                    {
                                        dblAngle = dblAngle - 180d;
                                    }
                                    // With op1 "90", an angle of 120 passes the Chr(176) test and
                                    // fails the Chr(177) test, while an angle of exactly 90 passes
                                    // both.
                                    if (Operators.CompareString(sOperator, Conversions.ToString(Strings.Chr(176)), false) == 0 & dblAngle >= welvaLix.PC.Framework.Utilities.vDbl(op1))
                                    {
                                        Answer = objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Length.ToString();
                                    }
                                    else if (Operators.CompareString(sOperator, Conversions.ToString(Strings.Chr(177)), false) == 0 & dblAngle <= welvaLix.PC.Framework.Utilities.vDbl(op1))
                                    {
                                        Answer = objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))].Length.ToString();
                                    }
                                    else
                                    {
                                        // Outside the limit, the failure marker is left for the
                                        // error selection after the push.
                                        Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                    }
                                }
                            }
                        }
                        break;
                    // "¶" pushes "1" or "0" instead of a length. The plane comes from
                    // SolveWhichPlane, and the angle is measured on objShape itself, without the
                    // copy and scaling used by the limit operators.
                    case "¶":
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1));
                            if (bRtn)
                            {
                                if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                                {
                                    bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                    if (bRtn)
                                    {
                                        objDrw2 = new ShapeGraphics();
                                        // SolveWhichPlane receives the expression's operand and
                                        // op2, and its result takes the place of the inline plane
                                        // choice used by the limit operators.
                                        strPlane = SolveWhichPlane(clsExp.Operand, op2);
                                        dblAngle2 = objDrw2.GetAngleBetweenLegs(this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], this.objShape.Components, strPlane);
                                        // The test is exact double equality with the Length of
                                        // op2's component, so 90.0000001 against 90 gives "0".
                                        if (dblAngle2 == this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Length)
                                        {
                                            Answer = "1";
                                        }
                                        else
                                        {
                                            Answer = "0";
                                        }
                                    }
                                }
                                else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(op1, "0", false) == 0))
                                {
                                    objDrw = new ShapeGraphics();
                                    strPlane = SolveWhichPlane(clsExp.Operand, op2);
                                    dblAngle = objDrw.GetAngleBetweenLegs(this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], this.objShape.Components, strPlane);
                                    // op1's number is compared exactly with the measured angle:
                                    // "90" gives "1" only for an angle of exactly 90.
                                    if (dblAngle == welvaLix.PC.Framework.Utilities.vDbl(op1))
                                    {
                                        Answer = "1";
                                    }
                                    else
                                    {
                                        Answer = "0";
                                    }
                                }
                            }
                        }
                        break;
                    // "·" has the same body as "¶": the same checks, the plane from
                    // SolveWhichPlane, measurement on objShape, and "1" or "0" as the answer.
                    case "·":
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1));
                            if (bRtn)
                            {
                                if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                                {
                                    bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                    if (bRtn)
                                    {
                                        objDrw2 = new ShapeGraphics();
                                        strPlane = SolveWhichPlane(clsExp.Operand, op2);
                                        dblAngle2 = objDrw2.GetAngleBetweenLegs(this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], this.objShape.Components, strPlane);
                                        // Exact comparison with op2's component Length, as in the
                                        // "¶" case.
                                        if (dblAngle2 == this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Length)
                                        {
                                            Answer = "1";
                                        }
                                        else
                                        {
                                            Answer = "0";
                                        }
                                    }
                                }
                                else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(op1, "0", false) == 0))
                                {
                                    objDrw = new ShapeGraphics();
                                    strPlane = SolveWhichPlane(clsExp.Operand, op2);
                                    dblAngle = objDrw.GetAngleBetweenLegs(this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], this.objShape.Components[this.objShape.Components.IndexOf(Strings.Mid(clsExp.Operand, 3, Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - 3))], this.objShape.Components, strPlane);
                                    // Exact comparison with op1's number, so any rounding in the
                                    // angle gives "0".
                                    if (dblAngle == welvaLix.PC.Framework.Utilities.vDbl(op1))
                                    {
                                        Answer = "1";
                                    }
                                    else
                                    {
                                        Answer = "0";
                                    }
                                }
                            }
                        }
                        break;
                    // "»" pushes the angle itself. Both operands must carry the leg marker, and
                    // unlike the other cases neither is passed through ValidateLegNameAndType, so
                    // bRtn stays true on every failure in this case.
                    case "»":
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            // The decoded value is used only for the check below that it is above
                            // zero.
                            answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        // When op2 is not a leg, the failure marker is set and the case ends,
                        // as it does for op1.
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        objDrw5 = new ShapeGraphics();
                        // Here the plane comes from the two operands themselves rather than from
                        // the expression's operand.
                        strPlane3 = SolveWhichPlane(op1, op2);
                        objShape2 = new Shape();
                        // Unlike "°" and "±", the scale here always happens, regardless of
                        // m_FinalValidation.
                        objShape2.Copy(objShape);
                        objShape2.ScaleShape();
                        // If either decoded value is zero or below, no angle is measured and "0"
                        // is pushed. That is not the failure marker, so no error follows.
                        if (answer > 0d & dLen > 0d)
                        {
                            // The components are found from the names inside op1 and op2, with
                            // op1's component passed first.
                            dblAngle5 = objDrw5.GetAngleBetweenLegs(objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op1, 3, Strings.InStr(op1, "]", CompareMethod.Binary) - 3))], objShape2.Components[objShape2.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))], objShape2.Components, strPlane3);
                            // Angles over 180 are folded as the absolute value of angle minus 360,
                            // so 300 becomes 60 and 190 becomes 170; inputs up to 360 end within 0
                            // to 180.
                            if (dblAngle5 > 180d)
                            {
                                dblAngle5 = SysMath.Abs(dblAngle5 - 360d);
                            }
                            // double.ToString() formats with the current culture, so the decimal
                            // separator in the pushed text follows that culture.
                            Answer = dblAngle5.ToString();
                        }
                        else
                        {
                            Answer = "0";
                        }
                        break;
                    // "<" repeats the arithmetic pattern but ends in PerformCompareCalc, again
                    // with op2's value first and op1's value second.
                    case "<":
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            // op1 as a leg is validated against the owning component name taken
                            // from clsExp.Operand, as in the arithmetic cases.
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(op1, "0", false) == 0))
                        {
                            // The zero test above compares the whole op1 with "0", so "0" passes
                            // and "00" does not.
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // The comparison result is converted to text with vTStr and pushed
                                // as the answer.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "<"));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vInt(op2) == 0) | welvaLix.PC.Framework.Utilities.vInt(op2) == 0 & Operators.CompareString(op2, "0", false) == 0)
                        {
                            // The acceptance test above uses vInt and compares the whole op2 with
                            // "0", while the value is read here with vDbl.
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "<"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    // "=" repeats the comparison pattern, passing "=" to PerformCompareCalc.
                    case "=":
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0))
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // op2's decoded value is the first argument and op1's value the
                                // second.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "="));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vInt(op2) == 0) | welvaLix.PC.Framework.Utilities.vInt(op2) == 0 & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0)
                        {
                            // For a numeric op2 the test uses vInt and the first character, and
                            // the value is read with vDbl.
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), "="));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                    // ">" repeats the comparison pattern, passing ">" to PerformCompareCalc.
                    case ">":
                        if (Operators.CompareString(Strings.Left(op1, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                answer = DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1));
                            }
                            else
                            {
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                                break;
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d) | (welvaLix.PC.Framework.Utilities.vDbl(op1) == 0d & Operators.CompareString(Strings.Left(op1, 1), "0", false) == 0))
                        {
                            answer = welvaLix.PC.Framework.Utilities.vDbl(op1);
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        if (Operators.CompareString(Strings.Left(op2, 1), Conversions.ToString(Strings.Chr(170)), false) == 0)
                        {
                            bRtn = ValidateLegNameAndType(Strings.Mid(op2, 2, Strings.Len(op2) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                            if (bRtn)
                            {
                                dLen = DecodeOperand(Strings.Mid(op2, 2, Strings.Len(op2) - 1));
                                // The same argument order as the other comparisons, op2's value
                                // first.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), ">"));
                            }
                            else
                            {
                                // No break follows this assignment, but the case reaches its
                                // closing break next, so the outcome matches the other cases.
                                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            }
                        }
                        else if (!(welvaLix.PC.Framework.Utilities.vInt(op2) == 0) | welvaLix.PC.Framework.Utilities.vInt(op2) == 0 & Operators.CompareString(Strings.Left(op2, 1), "0", false) == 0)
                        {
                            dLen = welvaLix.PC.Framework.Utilities.vDbl(op2);
                            // A numeric op2 is compared through the helper in the same order.
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(PerformCompareCalc(welvaLix.PC.Framework.Utilities.vTStr(dLen), welvaLix.PC.Framework.Utilities.vTStr(answer), ">"));
                        }
                        else
                        {
                            Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                            break;
                        }
                        break;
                }
            }
            catch (System.Exception rt)
            {
                // Any exception thrown while solving, by a helper or by a component lookup, ends
                // as the failure marker instead of leaving the method. SetProjectError and
                // ClearProjectError set and then clear the Visual Basic Err state around that.
                ProjectData.SetProjectError(rt);
                ex = rt;
                Answer = welvaLix.PC.Framework.Utilities.vTStr(Conversions.ToString(Strings.Chr(255)));
                ProjectData.ClearProjectError();
            }
            // The answer is pushed on every path that reaches here, failure included, so a
            // completed call leaves the stack one item shorter: two popped, one pushed.
            m_Stack.Push(Answer);
            // Only after the push does a failure answer lead to SelectErrorToThrow, so the marker
            // is on the stack before any error handling runs.
            if (Operators.CompareString(Answer, Conversions.ToString(Strings.Chr(255)), false) == 0)
            {
                // Strings.Mid(Operand, 3, Len - 3) drops the first two characters and the last
                // one: for a five-character operand made of the marker, "[", "AB" and "]", it
                // yields "AB". The operator, bRtn, op1, sUML and op2 are passed along with it.
                SelectErrorToThrow(sOperator, bRtn, "Solve", Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3), op1, sUML, op2);
            }
        }
	}
}
