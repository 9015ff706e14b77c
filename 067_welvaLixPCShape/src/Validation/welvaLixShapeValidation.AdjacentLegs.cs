/*
 * Answers questions about the rules and connected components of the shape held in objShape.
 * SlopingHookAdjHook scans the rule equations for a 90, 135 or 180 degree hook equation on the
 * named leg. It then calls FindAdjLeg at both ends of that leg to find a touching component, and
 * checks whether either neighbour has the matching hook element type. SlopeMatchingLeg only
 * reports whether any rule equation equals a given string.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Common;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		/// <summary>
		/// The comparison is exact and case-sensitive (ignoreCase is false), and the method returns
		/// false when the shape has no rules.
		/// </summary>
		private bool SlopeMatchingLeg(string sRule)
		{
			int i;
			int loopTo = objShape.Rules.Count() - 1;
			for (i = 0; i <= loopTo; i++)
			{
				if (string.Compare(objShape.Rules[i].Equation, sRule, false) == 0)
				{
					return true;
				}
			}
			return false;
		}
		protected internal bool SlopingHookAdjHook(string sLegName, ref string sHookType, [Optional, DefaultParameterValue(-1)] ref int iHookIndex)
		{
			int iTmpLeg, iTmpLegIdx;
			bool bRetVal = false;
			iTmpLeg = 0;
			int loopTo = objShape.Rules.Count() - 1;
			for (iTmpLeg = 0; iTmpLeg <= loopTo; iTmpLeg++)
			{
				// Both sides are upper-cased, so matching ignores case: for leg "A", the equation
				// "hor90hk(dim[a])" matches. The first matching rule sets the type and ends the
				// loop.
				if (string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Hor90Hk(Dim[" + sLegName + "])"), false) == 0 || string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Ver90Hk(Dim[" + sLegName + "])"), false) == 0)
				{
					sHookType = "90";
					break;
				}
				else if (string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Hor135Hk(Dim[" + sLegName + "])"), false) == 0 || string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Ver135Hk(Dim[" + sLegName + "])"), false) == 0)
				{
					sHookType = "135";
					break;
				}
				else if (string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Hor180Hk(Dim[" + sLegName + "])"), false) == 0 || string.Compare(Strings.UCase(Utilities.vTStr(objShape.Rules[iTmpLeg].Equation)), Strings.UCase("Ver180Hk(Dim[" + sLegName + "])"), false) == 0)
				{
					sHookType = "180";
					break;
				}
			}
			// If no hook rule matched, sHookType keeps whatever value the caller passed in, and
			// that value still drives the checks below.
			iTmpLegIdx = objShape.Components.IndexOf(sLegName);
			int iAdjLeg1 = FindAdjLeg(objShape.Components[iTmpLegIdx].Coords.GetStart(), iTmpLegIdx);
			int iAdjLeg2 = FindAdjLeg(objShape.Components[iTmpLegIdx].Coords.GetEnd(), iTmpLegIdx);
			// A missing neighbour falls back to the leg itself, so the checks below never index
			// with -1.
			if (iAdjLeg1 < 0)
			{
				iAdjLeg1 = iTmpLegIdx;
			}
			if (iAdjLeg2 < 0)
			{
				iAdjLeg2 = iTmpLegIdx;
			}
			// The neighbour at the start point is preferred. iHookIndex is written only on a
			// match; otherwise it keeps its incoming value.
			if (string.Compare(sHookType, "90", false) == 0)
			{
				bRetVal = true;
				if (string.Compare(objShape.Components[iAdjLeg1].ElemType, ShapeModes.Hook90, false) == 0)
				{
					iHookIndex = iAdjLeg1;
				}
				else if (string.Compare(objShape.Components[iAdjLeg2].ElemType, ShapeModes.Hook90, false) == 0)
				{
					iHookIndex = iAdjLeg2;
				}
				else
				{
					bRetVal = false;
				}
			}
			else if (string.Compare(sHookType, "135", false) == 0)
			{
				bRetVal = true;
				if (string.Compare(objShape.Components[iAdjLeg1].ElemType, ShapeModes.Hook135, false) == 0)
				{
					iHookIndex = iAdjLeg1;
				}
				else if (string.Compare(objShape.Components[iAdjLeg2].ElemType, ShapeModes.Hook135, false) == 0)
				{
					iHookIndex = iAdjLeg2;
				}
				else
				{
					bRetVal = false;
				}
			}
			else if (string.Compare(sHookType, "180", false) == 0)
			{
				bRetVal = true;
				if (string.Compare(objShape.Components[iAdjLeg1].ElemType, ShapeModes.Hook180, false) == 0)
				{
					iHookIndex = iAdjLeg1;
				}
				else if (string.Compare(objShape.Components[iAdjLeg2].ElemType, ShapeModes.Hook180, false) == 0)
				{
					iHookIndex = iAdjLeg2;
				}
				else
				{
					bRetVal = false;
				}
			}
			// True only when a hook type is known and a neighbour with that exact element type was
			// found.
			return bRetVal;
		}
		/// <summary>
		/// Returns the first component index, other than LegIndexNotToCheck, whose start or end
		/// point equals MatchPoint in X, Y and Z. It returns -1 when no component matches.
		/// </summary>
		private int FindAdjLeg(Point MatchPoint, int LegIndexNotToCheck)
		{
			int iTmpLeg;
			int loopTo = objShape.Components.Count() - 1;
			for (iTmpLeg = 0; iTmpLeg <= loopTo; iTmpLeg++)
			{
				Collections.CoordinateCollection objCoords = objShape.Components[iTmpLeg].Coords;
				// The pattern "[W]?" is compared case-sensitively and skips two-character element
				// types that begin with W.
				if (((MatchPoint.X == objCoords.GetStart().X & MatchPoint.Y == objCoords.GetStart().Y & MatchPoint.Z == objCoords.GetStart().Z) || (MatchPoint.X == objCoords.GetEnd().X & MatchPoint.Y == objCoords.GetEnd().Y & MatchPoint.Z == objCoords.GetEnd().Z)) && iTmpLeg != LegIndexNotToCheck && !LikeOperator.LikeString(objShape.Components[iTmpLeg].ElemType, "[W]?", CompareMethod.Binary))
				{
					return iTmpLeg;
				}
			}
			return -1;
		}
	}

}
