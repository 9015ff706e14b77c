/*
 * Solves single postfix tokens of a shape's rule expression and pushes one result onto the
 * caller's evaluation stack per call. SolveParametersEqualNeg1 handles default key-in rules. It
 * takes the key-in from between the parentheses of PostFix and the leg name from between the
 * brackets of Operand, and writes that key-in onto the matching leg of objShape.Components.
 * SolveParametersEqual0 flags legs as critical or required, or reads leg lengths for the branches
 * commented as actual and nominal cover. On a rule failure, both methods store a ShapeException on
 * objShape and then throw RuleViolatedException. The pushed values mix ints, strings and chars, so
 * the caller must accept each type.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Linq;

using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Framework;
using welvaLix.Framework.Localization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static welvaLix.PC.Framework.Utilities;

namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		#region Supporting Functions

		/// <summary>
		/// Only two pfString values do anything: one pushes 0, and the other runs the default
		/// key-in logic. Any other value pushes nothing and leaves the stack unchanged.
		/// </summary>
		private void SolveParametersEqualNeg1(ref Stack m_Stack, welvaLixShapeValidation.Expression clsExp, string pfString, string sErrMsg, string sUML, welvaLixShapeValidation.BarMarkInformation uBMI, int BldgCodeKey, int LapTableKey)
		{
			string m_LocalMsg = "";
			if (vTStr(pfString) == Microsoft.VisualBasic.Strings.Chr(194).ToString()) {
				m_Stack.Push(0);
			} else if (vTStr(pfString) == Microsoft.VisualBasic.Strings.Chr(236).ToString()) {
				// Example: for PostFix "D(+)", InStr finds '(' at 2 and ')' at 4, so Mid(PostFix,
				// 3, 4-2-1) yields "+".
				var DefaultKeyIn = Microsoft.VisualBasic.Strings.Mid(clsExp.PostFix, Microsoft.VisualBasic.Strings.InStr(clsExp.PostFix, "(", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(clsExp.PostFix, ")", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(clsExp.PostFix, "(", CompareMethod.Binary) - 1);
				// The same bracket arithmetic on Operand gives the leg name: for "L[A]", '[' is at
				// 2 and ']' at 4, so the result is "A".
				var LegNameForDefaultKeyIn = Microsoft.VisualBasic.Strings.Mid(clsExp.Operand, Microsoft.VisualBasic.Strings.InStr(clsExp.Operand, "[", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(clsExp.Operand, "]", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(clsExp.Operand, "[", CompareMethod.Binary) - 1);
				var DefaultKeyInLegName = "";
				var hookLength = 0;
				var otherLength = 0;
				// The raw key-in is stored on the leg before branching. Later branches may
				// overwrite it, and it stays in place if an exception is thrown below.
				this.objShape.Components[objShape.Components.IndexOf(LegNameForDefaultKeyIn)].KeyIn = DefaultKeyIn;
				// The pattern "[+=]" matches exactly one character that is '+' or '=', so "+" and
				// "=" match but "+5" does not.
				if (LikeOperator.LikeString(DefaultKeyIn, "[+=]", CompareMethod.Binary)) {
					m_Stack.Push(this.objShape.Components[this.objShape.Components.IndexOf(LegNameForDefaultKeyIn)].Length);
				} else {
					//Check to see if it is a leg with default or fixed
					//See if the value is from a SAMPLES_TABLE leg
					//If NOT then check regular KeyIn for SAMPLES_TABLE type leg
					if (Microsoft.VisualBasic.Strings.Left(DefaultKeyIn, 1) == Microsoft.VisualBasic.Strings.Chr(170).ToString()) {
						//SAMPLES_TABLE leg
						var isValid = ValidateLegNameAndType(Microsoft.VisualBasic.Strings.Mid(DefaultKeyIn, 2, Microsoft.VisualBasic.Strings.Len(DefaultKeyIn) + 1), "", Microsoft.VisualBasic.Strings.Mid(clsExp.Operand, 2, Microsoft.VisualBasic.Strings.Len(clsExp.Operand) - 1), "");

						if (isValid == true) {
							// After validation, the leg name is taken from the brackets inside
							// DefaultKeyIn itself, naming the leg whose values are borrowed.
							DefaultKeyInLegName = Microsoft.VisualBasic.Strings.Mid(DefaultKeyIn, Microsoft.VisualBasic.Strings.InStr(DefaultKeyIn, "[", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(DefaultKeyIn, "]", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(DefaultKeyIn, "[", CompareMethod.Binary) - 1);
							var sShapeHooks = this.objShape.Components;

							// If the referenced leg has a key-in, both its key-in and its length
							// are copied onto this leg, and its length is pushed.
							if (sShapeHooks[sShapeHooks.IndexOf(DefaultKeyInLegName)].KeyIn != "") {
								// KeyIn value for Table leg name is not blank
								sShapeHooks[sShapeHooks.IndexOf(LegNameForDefaultKeyIn)].KeyIn = sShapeHooks[sShapeHooks.IndexOf(DefaultKeyInLegName)].KeyIn;
								sShapeHooks[sShapeHooks.IndexOf(LegNameForDefaultKeyIn)].Length = sShapeHooks[sShapeHooks.IndexOf(DefaultKeyInLegName)].Length;
								m_Stack.Push(sShapeHooks[sShapeHooks.IndexOf(DefaultKeyInLegName)].Length);
							} else {
								// KeyIn value for Table leg name is blank
                                m_RunProcRulesDueToDfltKeyIn = true;
								// With the flag set, this leg's own current Length is pushed
								// instead of a borrowed one.
								m_Stack.Push(this.objShape.Components[this.objShape.Components.IndexOf(LegNameForDefaultKeyIn)].Length);
							}
						} else {
							// A Chr(255) marker is pushed before throwing, so the caller's stack
							// still holds it when the exception is caught.
							m_Stack.Push(Microsoft.VisualBasic.Strings.Chr(255));
						
							if (m_Local != null) {
								// The localized text is used when m_Local exists; otherwise an
								// English fallback is used.
								m_LocalMsg = m_Local.GetLocalMessage(3965, "", "", "", "", "", "");
							} else {
								m_LocalMsg = "Default key in rule invalid leg name and type in solving.";
							}
							
							RuleViolatedException vaidErr = new RuleViolatedException(m_LocalMsg);
							this.objShape.m_ShapeException = new ShapeException(vaidErr.Message);
							throw vaidErr;
						}
					} else {
						string curKeyIn = "";
						try {
							// The length is computed from the key-in, the bar size and grade keys,
							// and the code and lap table keys. Results come back through the ref
							// arguments hookLength and curKeyIn.
							Convert.GetLgth(ref DefaultKeyIn, ref curKeyIn, sUML, ref hookLength, ref otherLength, 5, BldgCodeKey, uBMI.BarSzKey, uBMI.GrdKey, LapTableKey);
						} catch (Exception) {
							if (m_Local != null) {
								m_LocalMsg = m_Local.GetLocalMessage(3966, "", "", "", "", "", "");
							} else {
								m_LocalMsg = "Default key in rule violated.";
							}
							RuleViolatedException vaidErr = new RuleViolatedException(m_LocalMsg);
							objShape.m_ShapeException = new ShapeException(vaidErr.Message);
							throw vaidErr;
						}
						var sShape = this.objShape.Components;
						// A blank curKeyIn keeps the raw default key-in on the leg; otherwise the
						// value returned by GetLgth replaces it.
						if (curKeyIn == "") {
							sShape[sShape.IndexOf(LegNameForDefaultKeyIn)].KeyIn = DefaultKeyIn;
						} else {
							sShape[sShape.IndexOf(LegNameForDefaultKeyIn)].KeyIn = curKeyIn;
						}
						// The pushed value is the hookLength filled in by GetLgth.
						m_Stack.Push(hookLength);
					}
				}
			}
		}
		
		/// <summary>
		/// Four operators are handled directly. Any other operator pushes "1" only when it equals
		/// pfString and otherwise throws. Answer and op1 are returned by ref for the caller.
		/// </summary>
		private void SolveParametersEqual0(ref Stack m_Stack, string sOperator, string pfString, welvaLixShapeValidation.Expression clsExp, welvaLixShapeValidation.BarMarkInformation uBMI, ref string op1, ref string Answer, string sErrMsg)
		{
			string m_LocalMsg = "";
			int iShapeCompIndex;
			int hookLength;
			string tmpstring;
			int strLength;
			int intStartBracket;
			if (sOperator == Microsoft.VisualBasic.Strings.Chr(198).ToString() || sOperator == Microsoft.VisualBasic.Strings.Chr(173).ToString()) {
				iShapeCompIndex = -1;
				hookLength = 0;
				// The leg index is found from the name between the brackets of Operand and is used
				// without checking for -1.
				iShapeCompIndex = objShape.Components.IndexOf(Microsoft.VisualBasic.Strings.Mid(vTStr(clsExp.Operand), Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1));
				if (sOperator == Microsoft.VisualBasic.Strings.Chr(198).ToString()) {
					objShape.Components[iShapeCompIndex].IsCritical = true;
				} else if (sOperator == Microsoft.VisualBasic.Strings.Chr(173).ToString()) {
					objShape.Components[iShapeCompIndex].IsRequired = true;
					// A required leg also gets a rule added under the same bracketed leg name.
					AddReqRule(ref objShape, Microsoft.VisualBasic.Strings.Mid(vTStr(clsExp.Operand), Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1));
				}

				// A zero or negative length fails only in final validation; otherwise "0" is
				// pushed in place of the length, so one value reaches the stack.
				if ((objShape.Components[iShapeCompIndex].Length <= 0)) {
					if (m_FinalValidation) {
						m_LocalMsg = "";
						string errorLegList = "";
						if (m_Local != null) {
							m_LocalMsg = m_Local.GetLocalMessage(957, objShape.Components[iShapeCompIndex].LegName, "", "", "", "", "");
						} else {
							m_LocalMsg = objShape.Components[iShapeCompIndex].LegName + " is required.";
						}
						RuleViolatedException vaidErr;
						// A message already stored on objShape takes precedence, so its text and
						// leg list replace the required-leg message.
						if ((this.objShape.m_ShapeException != null) && this.objShape.m_ShapeException.ExcepMsg != "") {
							m_LocalMsg = objShape.m_ShapeException.ExcepMsg;
							errorLegList = objShape.m_ShapeException.LegList;
						}

						vaidErr = new RuleViolatedException(m_LocalMsg);

						objShape.m_ShapeException = new ShapeException(vaidErr.Message, errorLegList);
						throw vaidErr;
					}
					// Answer mirrors the pushed value so the caller sees the same result through
					// the ref parameter.
					Answer = "0";
					m_Stack.Push("0");
				} else {
					hookLength = objShape.Components[iShapeCompIndex].Length;
					Answer = vTStr(hookLength);
					m_Stack.Push(Answer);
				}
			} else if (sOperator == Microsoft.VisualBasic.Strings.Chr(196).ToString()) {
				//* is Actual Cover
				op1 = clsExp.Operand;
				intStartBracket = Microsoft.VisualBasic.Strings.InStr(op1, "[", CompareMethod.Binary);
				strLength = Microsoft.VisualBasic.Strings.InStr(op1, "]", CompareMethod.Binary) - intStartBracket - 1;
				// InStr is 1-based and Substring is 0-based, so starting at the bracket position
				// skips the '['. Example: for "C[A1]", '[' is at 2 and ']' at 5, the length is 2,
				// and Substring(2, 2) gives "A1".
				var strTmp = op1.Substring(intStartBracket, strLength);
				if (LikeOperator.LikeString(this.objShape.Components[this.objShape.Components.IndexOf(strTmp)].KeyIn, "[+=]", CompareMethod.Binary)) {
					// A leg keyed "+" or "=" gets its length from GetHookLgth using "+" and -1
					// rather than from its stored Length.
					Answer = vTStr(GetHookLgth(ref objShape, objShape.Components.IndexOf(Microsoft.VisualBasic.Strings.Mid(vTStr(clsExp.Operand), Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Microsoft.VisualBasic.Strings.InStr(vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1)), "+", uBMI, -1));
				} else {
					Answer = vTStr(this.objShape.Components[objShape.Components.IndexOf(strTmp)].Length);
				}
				m_Stack.Push(Answer);
			} else if (sOperator == Microsoft.VisualBasic.Strings.Chr(216).ToString()) {
				//* is Nominal Cover
				op1 = clsExp.Operand;
				intStartBracket = Microsoft.VisualBasic.Strings.InStr(op1, "[", CompareMethod.Binary);
				strLength = Microsoft.VisualBasic.Strings.InStr(op1, "]", CompareMethod.Binary) - intStartBracket - 1;
				tmpstring = op1.Substring(intStartBracket, strLength);
				// The nominal branch always pushes the stored Length as a string, with no check on
				// the key-in.
				Answer = vTStr(this.objShape.Components[objShape.Components.IndexOf(tmpstring)].Length);
				m_Stack.Push(Answer);
			} else {
				if (vTStr(pfString) == sOperator) {
					m_Stack.Push("1");
				} else {
					// The Chr(255) marker is pushed before the exception, matching the failure
					// path of the default key-in rule.
					m_Stack.Push(Microsoft.VisualBasic.Strings.Chr(255));
					
					if (m_Local != null) {
						m_LocalMsg = ("Unexpected error when trying to solve expression where parameters equal zero.");
					} else {
						m_LocalMsg = "Unexpected error when trying to solve expression where parameters equal zero.";
					}
					
					RuleViolatedException vaidErr = new RuleViolatedException(m_LocalMsg);
					this.objShape.m_ShapeException = new ShapeException(vaidErr.Message);
					throw vaidErr;
				}
			}
		}
		#endregion //SupportingFunctions
	}
}
