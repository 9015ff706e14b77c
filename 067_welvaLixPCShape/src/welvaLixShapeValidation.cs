/*
 * Recalculates spiral and rectangular-spiral bar marks and provides helpers for plane direction,
 * hook reference lengths and bracketed operand values, all reading the shared objShape.
 * ProcessSpiralBarRule scans the shape's rules to find which component holds each spiral
 * dimension, seeds the total-length component from uBMI.TotalLength, then runs
 * ProcessSpiralBarRuleCalculations. That method builds a Tracker array keyed by component index,
 * computes extra turns, repeats a solve pass until nothing changes, and then validates limits and
 * dimensions. Its return value (0 or 2) and m_FinalValidation decide whether the caller tries
 * again.
 */
using Microsoft.VisualBasic;
using System;
using System.Linq;
using System.Windows.Forms;
using Utilities = welvaLix.PC.Framework.Utilities;

namespace welvaLix.PC.Shape
{
	namespace Validation
	{
		public partial class welvaLixShapeValidation
		{

			#region "Spiral Bar Rules"

			/// <summary>
			/// Operands look like "[xAB]": Mid from position 3 up to the first "]" gives "AB", the
			/// component name. The result names the plane holding the two far ends of two legs that
			/// share an endpoint. For example, far ends (0,5,2) and (0,7,9) share X, so the result
			/// is "YZ".
			/// </summary>
			private string SolveWhichPlane(string op1, string op2)
			{
				Graphics.Point NOp1;
				Graphics.Point NOp2;
				Graphics.Point Op1;
				Graphics.Point Op2;
				string SameDirection;
				// N-prefixed points are component end points; the others are start points.
				NOp1 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op1, 3, Strings.InStr(op1, "]", CompareMethod.Binary) - 3))].Coords.GetEnd();
				//9/3/13, TFS# 12561 
				NOp2 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Coords.GetEnd();
				Op1 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op1, 3, Strings.InStr(op1, "]", CompareMethod.Binary) - 3))].Coords.GetStart();
				Op2 = objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]", CompareMethod.Binary) - 3))].Coords.GetStart();
				Graphics.Point StartPoint = new Graphics.Point();
				Graphics.Point EndPoint = new Graphics.Point();

				// Each branch finds which pair of endpoints coincide and keeps the other two. If
				// none coincide, both points stay freshly constructed.
				if (Op1.X == Op2.X && Op1.Y == Op2.Y && Op1.Z == Op2.Z)
				{
					StartPoint = NOp1;
					EndPoint = NOp2;
				}
				else if (Op1.X == NOp2.X && Op1.Y == NOp2.Y && Op1.Z == NOp2.Z)
				{
					StartPoint = NOp1;
					EndPoint = Op2;
				}
				else if (NOp1.X == Op2.X && NOp1.Y == Op2.Y && NOp1.Z == Op2.Z)
				{
					StartPoint = Op1;
					EndPoint = NOp2;
				}
				else if (NOp1.X == NOp2.X && NOp1.Y == NOp2.Y && NOp1.Z == NOp2.Z)
				{
					StartPoint = Op1;
					EndPoint = Op2;
				}
				// The X test comes first, so a point pair equal in both X and Y gives "YZ". "XY"
				// is the fallback when no coordinate matches.
				SameDirection = "XY";
				if (StartPoint.X == EndPoint.X)
				{
					SameDirection = "YZ";
				}
				else if (StartPoint.Y == EndPoint.Y)
				{
					SameDirection = "XZ";
				}
				else if (StartPoint.Z == EndPoint.Z)
				{
					SameDirection = "XY";
				}
				return SameDirection;
			}
			/// <summary>
			/// Returns a hook reference length as a string. A "+" or "=" key reads the bar-size
			/// hook table; any other key is converted by Convert.GetLgth. Any exception yields "0".
			/// </summary>
			private string SolveHookRef(ref Shape oShape, ref BarMarkInformation uBMI, string iOperand, string iOperand2, string sWhichWitness, string sUML, int iLapTblKey, bool bSeismic = false)
			{
				int iBarSzKey;
				int iCtgKey;
				int lHookTypeKey;
				string hookLocKey;
				string sReturn = "0";
				int currIndex;
				int CompIndex;

				currIndex = oShape.Components.IndexOf(Strings.Mid(iOperand, 3, Strings.InStr(iOperand, "]", CompareMethod.Binary) - 3));
				CompIndex = oShape.Components.IndexOf(Strings.Mid(iOperand2, 3, Strings.InStr(iOperand2, "]", CompareMethod.Binary) - 3));
				// The hook location key comes from the second operand's component, and the hook
				// type comes from the first operand's index.
				hookLocKey = oShape.Components[CompIndex].KeyIn;
				iBarSzKey = uBMI.BarSzKey;
				iCtgKey = uBMI.CtgKey;
				lHookTypeKey = GetHookTypeKey(currIndex, hookLocKey);

				try {
					// VB Like with "[+=]" matches a key that is exactly one character, either "+"
					// or "=".
					if (Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(hookLocKey, "[+=]", CompareMethod.Binary))
					{
						//This handles Creating New and Editing an Existing Code
						int cmpbarSzKey;
						//Use the following rule for reference hooks
						welvaLix.PC.Common.BarSize.BarSize BarSizeRow = BarSizeData.IndexOfBarSizeKey(iBarSzKey);
						// With soft hooks, a bar size whose standard unit is not "S" is swapped
						// for its "S" equivalent before the hook lengths are read.
						if (uBMI.SoftHooks && BarSizeRow.StdUnitID != "S")
						{
							cmpbarSzKey = BarSizeRow.EqvData.Find("S", BarSizeRow.MatTypeID).EqvBarSzKey;
							BarSizeRow = BarSizeData.IndexOfBarSizeKey(cmpbarSzKey);
						}
						welvaLix.PC.Common.BarSize.HookLength typeRow = BarSizeRow.HookLgthData.Find(iCtgKey, lHookTypeKey);

						switch (sWhichWitness) {
							// Every branch returns HookHRefLgt. The "H" case returns from inside
							// the try rather than breaking.
							case "H":
								if (objShape.ShpTypeID == "S" | objShape.ShpTypeID == "T") {
									sReturn = Utilities.vTStr(typeRow.HookHRefLgt);
									return sReturn;
								} else if (objShape.ShpTypeID == "GS" | objShape.ShpTypeID == "GT") {
									sReturn = Utilities.vTStr(typeRow.HookHRefLgt);
									return sReturn;
								} else if (objShape.HvyOrLgt == "L") {
									sReturn = Utilities.vTStr(typeRow.HookHRefLgt);
									return sReturn;
								} else {
									sReturn = Utilities.vTStr(typeRow.HookHRefLgt);
									return sReturn;
								}
							// Only the final else, for a shape type other than S/T/GS/GT whose
							// HvyOrLgt is not "L", uses the heavy J length. The shape-type checks
							// read objShape, not the oShape parameter. Any witness other than "H"
							// or "J" leaves sReturn at "0".
							case "J":
								if (objShape.ShpTypeID == "S" | objShape.ShpTypeID == "T") {
									sReturn = Utilities.vTStr(typeRow.HookJRefLgt);
								} else if (objShape.ShpTypeID == "GS" | objShape.ShpTypeID == "GT") {
									sReturn = Utilities.vTStr(typeRow.HookJRefLgt);
								} else if (objShape.HvyOrLgt == "L") {
									sReturn = Utilities.vTStr(typeRow.HookJRefLgt);
								} else {
									sReturn = Utilities.vTStr(typeRow.HookJRefHvy);
								}
								break;
						}
					} else {
						//Otherwise it came from RecalcForm Change
						sReturn = hookLocKey;
						int baseLength = 0;
						int iNum = 0;
						// GetLgth works through ref arguments, and only baseLength is used for the
						// result.
						Convert.GetLgth(ref hookLocKey, ref sReturn, sUML, ref baseLength, ref iNum, 5, objShape.BldgCodeKey, uBMI.BarSzKey, uBMI.GrdKey, iLapTblKey);
						sReturn = Utilities.vTStr(baseLength);
					}
				} catch (System.Exception) {
					// Any failure in the lookup or conversion gives "0" instead of propagating.
					return "0";
				}
				return sReturn;
			}

			/// <summary>
			/// Returns the length of the component named by a bracketed operand, or 0 when the
			/// operand is empty, not bracketed, or matches no component.
			/// </summary>
			private double DecodeOperand(string sName)
			{
				bool bFoundName;
				int I;
				double DecodeOperand = 0;

				if (Utilities.vTStr(sName) == "") {
					return DecodeOperand;
				} else if (Strings.Left(sName, 1) != "[" | Strings.Right(Utilities.vTStr(sName), 1) != "]") {
					return DecodeOperand;
				}

				bFoundName = false;

				var shapeObj = objShape;
				for (I = 0; I <= shapeObj.Components.Count() - 1; I++) {
					//looks like we have a fixed dimension;  Find it in a component and revert to the value
					if (Strings.UCase(sName) == "[" + shapeObj.Components[I].LegName + "]") {
						bFoundName = true;
						break;
					}
				}

				if (bFoundName) {
					// A metric length is divided by 1000, for example 2500 becomes 2.5. Other
					// lengths are returned as stored.
					if (shapeObj.Components[I].DimType == welvaLix.PC.Common.Dimension.DimensionType.Metric) {
						//convert it back to metric and return
						return (objShape.Components[I].Length / 1000d);
					} else {
						//don't need to convert
						return (objShape.Components[I].Length);
					}
				}

				return DecodeOperand;
			}

			//This function implements the necessary rules to complete recalcuation of a spiral
			//bar mark
			private bool ProcessSpiralBarRule(int iIndex, int iSzKey, string sUML, string sCurLeg, BarMarkInformation uBMI, int BldgCode, int LapTableKey)
			{
				bool bHasSpacers = false;
				int I;
				int SpirDiaI = 0;
				int SpirHorI = 0;
				int SpirVerI = 0;
				int SpirHgtI = 0;
				int SpirPtchI = 0;
				int iNumTrnsI = 0;
				int iNumXTrnsI = 0;
				int iNumLXTrnsI = 0;
				int iNumRXTrnsI = 0;
				int iSpacersI = 0;
				int S_Pos;
				int E_Pos;
				int Str_Len;
				int iRuleIndex = 0;
				string TheEquation;
				int iWorked;

				var spiralShape = objShape;
				// Each rule is matched by the first keyword found in its upper-cased equation,
				// with SPIRHGT tested first. A dimension with no matching rule keeps index 0.
				for (I = 0; I <= spiralShape.Rules.Count() - 1; I++) {
					TheEquation = Strings.UCase(spiralShape.Rules[I].Equation);
					iWorked = spiralShape.Components.IndexOf(spiralShape.Rules[I].LegName);
					if (Strings.InStr(Strings.UCase(TheEquation), "SPIRHGT") > 0) {
						SpirHgtI = iWorked;
						// Only the height rule's position is remembered. The total-length
						// component is taken from that rule's equation below.
						iRuleIndex = I;
					} else if (Strings.InStr(TheEquation, "SPIRHOR") > 0) {
						SpirHorI = iWorked;
					} else if (Strings.InStr(TheEquation, "SPIRVER") > 0) {
						SpirVerI = iWorked;
					} else if (Strings.InStr(TheEquation, "SPIRDIA") > 0) {
						SpirDiaI = iWorked;
					} else if (Strings.InStr(TheEquation, "SPIRPTCH") > 0) {
						SpirPtchI = iWorked;
					} else if (Strings.InStr(TheEquation, "NUMTRNS") > 0) {
						iNumTrnsI = iWorked;
						// Turn-count components are set to English, and left and right extra-turn
						// components to Metric, before any calculation reads them.
						spiralShape.Components[iNumTrnsI].DimType = welvaLix.PC.Common.Dimension.DimensionType.English;
					} else if (Strings.InStr(TheEquation, "NUMXTRNS") > 0) {
						iNumXTrnsI = iWorked;
						spiralShape.Components[iNumXTrnsI].DimType = welvaLix.PC.Common.Dimension.DimensionType.English;
					} else if (Strings.InStr(TheEquation, "NUMLXTRNS") > 0) {
						iNumLXTrnsI = iWorked;
						spiralShape.Components[iNumLXTrnsI].DimType = welvaLix.PC.Common.Dimension.DimensionType.Metric;
					} else if (Strings.InStr(TheEquation, "NUMRXTRNS") > 0) {
						iNumRXTrnsI = iWorked;
						spiralShape.Components[iNumRXTrnsI].DimType = welvaLix.PC.Common.Dimension.DimensionType.Metric;
					} else if (Strings.InStr(TheEquation, "SPACERS") > 0) {
						bHasSpacers = true;
						iSpacersI = iWorked;
					}
				}

				// The raw equation is used here. InStr is 1-based, so S_Pos used as a 0-based
				// Substring start lands just past "[". For "[ABC]+..." S_Pos is 1, "]" is at 5,
				// Str_Len is 3, and the name is "ABC".
				TheEquation = spiralShape.Rules[iRuleIndex].Equation;
				S_Pos = Strings.InStr(TheEquation, "[", CompareMethod.Binary);
				Str_Len = Strings.InStr(TheEquation, "]", CompareMethod.Binary) - S_Pos - 1;
				E_Pos = spiralShape.Components.IndexOf(TheEquation.Substring(S_Pos, Str_Len));
				// Seeding the total length lets the solver derive the other dimensions from it.
				spiralShape.Components[E_Pos].Length = uBMI.TotalLength;
				int lWorked = 0;
				lWorked = ProcessSpiralBarRuleCalculations(ref objShape, bHasSpacers, SpirDiaI, SpirHorI, SpirVerI, SpirHgtI, SpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iSpacersI, E_Pos, uBMI, sUML);

				// The non-short-circuit & evaluates every operand, including the component
				// lookups. The calculation is repeated while it returns 2 under final validation
				// and pitch, turns and horizontal are all positive.
				while (lWorked == 2 & m_FinalValidation & objShape.Components[SpirPtchI].Length > 0 & objShape.Components[iNumTrnsI].Length > 0 & objShape.Components[SpirHorI].Length > 0) {
					lWorked = ProcessSpiralBarRuleCalculations(ref objShape, bHasSpacers, SpirDiaI, SpirHorI, SpirVerI, SpirHgtI, SpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iSpacersI, E_Pos, uBMI, sUML);
				}

				// The result is true whenever no exception escapes.
				return true;
			}

			//it returns   0 if it worked
			//             2 if it failed and wants to be retried again
			protected internal int ProcessSpiralBarRuleCalculations(ref Shape SpirCalcShape, bool bHasSpacers, int iSpirDiaI, int iSpirHorI, int iSpirVerI, int iSpirHgtI, int iSpirPtchI, int iNumTrnsI, int iNumXTrnsI, int iNumLXTrnsI, int iNumRXTrnsI, int iSpacersI, int iTotalLenI, BarMarkInformation uBMI, string sUML, bool FromReCalcScreen = false)
			{
				bool[] lpBool = { false };
				int J;
				int I;
				string sReturn = "";
				int iCount;
				int NumOfDims;
				bool sameState;
				RuleViolatedException iex;
				RuleViolatedException iex0;
				RuleViolatedException iex1;
				RuleViolatedException iex2;
				RuleViolatedException iex3;
				RuleViolatedException iex4;
				RuleViolatedException iex5;
				RuleViolatedException iex6;
				RuleViolatedException iex7;
				RuleViolatedException iex8;
				RuleViolatedException iex9;
				Tracker[] SpiralTracker;
				string SpiralTypeChecker;

				// The shape mode comes from the total-length component's ElemType. Anything other
				// than RectangularSpiral is handled as a round spiral.
				if (SpirCalcShape.Components[iTotalLenI].ElemType == welvaLix.PC.Shape.ShapeModes.RectangularSpiral) {
					SpiralTypeChecker = welvaLix.PC.Shape.ShapeModes.RectangularSpiral;
				} else {
					SpiralTypeChecker = welvaLix.PC.Shape.ShapeModes.Spiral;
				}
				// A round spiral without spacers gives 8, and a rectangular one with spacers gives
				// 10. The array gets one extra slot.
				NumOfDims = SpiralSolveForNumberOfDimensions(bHasSpacers, SpiralTypeChecker);
				SpiralTracker = new Tracker[NumOfDims + 1];

				//Loads the Tracker Array with the correct data
				if (SpiralTypeChecker == welvaLix.PC.Shape.ShapeModes.RectangularSpiral) {
					if (bHasSpacers) {
						// Unused dimensions are passed as -1, so only diameter or
						// horizontal/vertical are set up, and spacers only when present.
						SpiralSetUpParallelStructure(ref SpirCalcShape, ref SpiralTracker, iSpirHgtI, iSpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iTotalLenI, -1, iSpirHorI, iSpirVerI, iSpacersI);
					} else {
						SpiralSetUpParallelStructure(ref SpirCalcShape, ref SpiralTracker, iSpirHgtI, iSpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iTotalLenI, -1, iSpirHorI, iSpirVerI, -1);
					}
				} else {
					if (bHasSpacers) {
						SpiralSetUpParallelStructure(ref SpirCalcShape, ref SpiralTracker, iSpirHgtI, iSpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iTotalLenI, iSpirDiaI, -1, -1, iSpacersI);
					} else {
						SpiralSetUpParallelStructure(ref SpirCalcShape, ref SpiralTracker, iSpirHgtI, iSpirPtchI, iNumTrnsI, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI, iTotalLenI, iSpirDiaI, -1, -1, -1);
					}
				}

				// Resets the per-pass flags for entries 0 through NumOfDims-1 before the solve
				// loop fills them in.
				for (I = 0; I <= NumOfDims - 1; I++) {
					SpiralTracker[I].NeedsToBeCalced = false;
					SpiralTracker[I].CanItBeCalced = false;
					SpiralTracker[I].JustCalcedInMissingFunction = false;
					SpiralTracker[I].needsChanged = false;
					SpiralTracker[I].hasChanged = false;
				}

				for (I = 0; I <= NumOfDims - 1; I++) {
					// A negative Index is matched against each passed-in index in turn. The first
					// dimension sharing that value picks the message, which is stored on
					// objShape.m_ShapeException before the throw.
					if (SpiralTracker[I].Index < 0) {
						switch (SpiralTracker[I].Index) {
							case var idx when idx == iSpirHgtI:
								// Without a localizer the English text is used; otherwise the
								// message is looked up by its id.
								if (this.m_Local == null) {
									sReturn = "Spiral height index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3970, "", "", "", "", "", "");
								}
								iex = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex.Message);
								throw (iex);

							case var idx when idx == iSpirPtchI:
								if (this.m_Local == null) {
									sReturn = "Spiral pitch index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3971, "", "", "", "", "", "");
								}
								iex0 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex0.Message);
								throw (iex0);

							case var idx when idx == iNumTrnsI:
								if (this.m_Local == null) {
									sReturn = "Spiral number of turns index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3972, "", "", "", "", "", "");
								}
								iex1 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex1.Message);
								throw (iex1);

							case var idx when idx == iNumXTrnsI:
								if (this.m_Local == null) {
									sReturn = "Spiral number of extra turns index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3973, "", "", "", "", "", "");
								}
								iex2 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex2.Message);
								throw (iex2);

							case var idx when idx == iNumLXTrnsI:
								if (this.m_Local == null) {
									sReturn = "Spiral number of left extra turns index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3974, "", "", "", "", "", "");
								}
								iex3 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex3.Message);
								throw (iex3);

							case var idx when idx == iNumRXTrnsI:
								if (this.m_Local == null) {
									sReturn = "Spiral number of right extra turns index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3975, "", "", "", "", "", "");
								}
								iex4 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex4.Message);
								throw (iex4);

							case var idx when idx == iTotalLenI:
								if (this.m_Local == null) {
									sReturn = "Spiral total length index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3976, "", "", "", "", "", "");
								}
								iex5 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex5.Message);
								throw (iex5);

							case var idx when idx == iSpirDiaI:
								if (this.m_Local == null) {
									sReturn = "Spiral diameter index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3977, "", "", "", "", "", "");
								}
								iex6 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex6.Message);
								throw (iex6);

							case var idx when idx == iSpirHorI:
								if (this.m_Local == null) {
									sReturn = "Spiral horizontal index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3978, "", "", "", "", "", "");
								}
								iex7 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex7.Message);
								throw (iex7);

							case var idx when idx == iSpirVerI:
								if (this.m_Local == null) {
									sReturn = "Spiral vertical index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3979, "", "", "", "", "", "");
								}
								iex8 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex8.Message);
								throw (iex8);

							case var idx when idx == iSpacersI:
								if (this.m_Local == null) {
									sReturn = "Spiral spacers index has a negative value.";
								} else {
									sReturn = this.m_Local.GetLocalMessage(3980, "", "", "", "", "", "");
								}
								iex9 = new RuleViolatedException(sReturn);
								objShape.m_ShapeException = new ShapeException(iex9.Message);
								throw (iex9);
						}
					}
				}

				//Calculate the extra turns once all the necessary information has been loaded into the Tracker Array
				SpiralCalculateExtraTurns(ref SpirCalcShape, iNumXTrnsI, iNumLXTrnsI, iNumRXTrnsI);

				//Start by cycling through the loop
				//This allows us to determine if the shape is incorrectly built
				iCount = 0;
				sameState = false;
                // Each pass first snapshots every component's Calculated flag so the end of the
                // pass can detect lack of progress.
                do {
                    var currentShape = objShape;
                    for (J = 0; J <= currentShape.Components.Count() - 1; J++) {
                        // CopyArray grows lpBool one slot at a time and keeps the earlier values,
                        // so after the loop it has one entry per component.
                        lpBool = (bool[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray((Array)lpBool, new bool[(int)(J + 1)]);
                        lpBool[J] = currentShape.Components[J].Calculated;
                    }
                    //Set's up the SpiralTracker array to determine what needs to be calculated and what can be calculated
                    SetWhatCanBeCalced(ref SpirCalcShape, ref SpiralTracker, NumOfDims, SpiralTypeChecker);
                    //Setups the tracking data by determining if something needs to be calculated and then determining whether we can actually calculate
                    //something than needs to be calculated
                    SpiralSetNeedsToBeCalcd(ref SpirCalcShape, ref SpiralTracker, NumOfDims);
                    //Calculates missing values with the Tracking information from the previous two functions
                    CalculateSpiralMissingValue(ref SpirCalcShape, ref SpiralTracker, NumOfDims, uBMI, sUML);
                    iCount++;

                    // The loop stops when the pass changed no Calculated flag or the tracker shows
                    // nothing left that can be calculated.
                    if (CheckIfSameStateFromPreviousIterationToHere(lpBool, ref sameState)) {
                        break;
                    } else if (!SpiralSomethingCanBeCalcd(ref SpiralTracker, NumOfDims)) {
                        break;
                    }
                } while (!(iCount >= 100 | m_FinalValidation));

                //Validates that necessary values have been met, like lengths, dimensions, etc.
                int NewRetValue = 0;
                // Limits are validated before dimensions, so a limit violation skips the dimension
                // checks.
                try {
                    ValidateSpiralLimits(ref SpirCalcShape, SpiralTracker, ref NumOfDims, sUML, uBMI, SpiralTypeChecker, m_FinalValidation);
                    ValidateSpiralDimensions(ref SpirCalcShape, SpiralTracker, ref NumOfDims, sUML, uBMI, SpiralTypeChecker, m_FinalValidation);
                } catch (RuleViolatedException) {
                    // Outside final validation the shape exception is cleared and 2 asks the
                    // caller to retry. Under final validation 0 is returned and
                    // objShape.m_ShapeException is left as it was. Other exception types
                    // propagate.
                    if (!m_FinalValidation) {
                        objShape.m_ShapeException = null;
                        return 2;
                    } else {
                        return NewRetValue;
                    }
                }
                return 0;
            }
			//This function solves for the number of dimensions of a Spiral or Rectangular Spiral bar mark
			private int SpiralSolveForNumberOfDimensions(bool bHasSpacers, string SpiralType)
			{
				//There are 7 values that all have in common for Spirals and Rectangular Spirals
				int NumOfVals = 7;
				//Rectangular Spirals need 9
				if (SpiralType == ShapeModes.RectangularSpiral)
				{
					// A rectangular spiral tracks horizontal and vertical in place of diameter, so
					// it adds two dimensions instead of one.
					NumOfVals = NumOfVals + 2;
				}
				//Spirals just need 8
				else
				{
					NumOfVals = NumOfVals + 1;
				}
				//If it has the optional spacers dimension, add one more for it
				if (bHasSpacers)
				{
					NumOfVals = NumOfVals + 1;
				}
				return NumOfVals;
			}
			//This function sets up the spiral tracker, one entry per leg index
			private void SpiralSetUpParallelStructure(ref Shape ShapeObj, ref Tracker[] SpiralTracker, int iHgtIndex, int iPtchIndex, int iNumOfTurnsIndex, int iNumOfXTurnsIndex, int iNumOfLXTurnsIndex, int iNumOfRXTurnsIndex, int iTotalLenIndex, int iDiaIndex = -1,
			int iHorIndex = -1, int iVerIndex = -1, int iSpacersIndex = -1)
			{
				// Each dimension's tracker entry sits at its component index, not in call order,
				// and is then labelled. Two dimensions given the same index share one slot, and
				// the later label stays.
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iHgtIndex);
				SpiralTracker[iHgtIndex].Dimension = "HEIGHT";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iPtchIndex);
				SpiralTracker[iPtchIndex].Dimension = "PITCH";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iNumOfTurnsIndex);
				SpiralTracker[iNumOfTurnsIndex].Dimension = "NUMTRNS";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iNumOfXTurnsIndex);
				SpiralTracker[iNumOfXTurnsIndex].Dimension = "NUMXTRNS";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iNumOfLXTurnsIndex);
				SpiralTracker[iNumOfLXTurnsIndex].Dimension = "NUMLXTRNS";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iNumOfRXTurnsIndex);
				SpiralTracker[iNumOfRXTurnsIndex].Dimension = "NUMRXTRNS";
				SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iTotalLenIndex);
				SpiralTracker[iTotalLenIndex].Dimension = "TOTALLENGTH";
				//If there's no horiz, then it must be a spiral with diameter
				if (iHorIndex == -1 & iVerIndex == -1)
				{
					SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iDiaIndex);
					SpiralTracker[iDiaIndex].Dimension = "DIAMETER";
					//We're setting up for a rectangular spiral since it ISN'T a Spiral
				}
				else if (iDiaIndex == -1)
				{
					SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iHorIndex);
					SpiralTracker[iHorIndex].Dimension = "HORIZONTAL";
					SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iVerIndex);
					SpiralTracker[iVerIndex].Dimension = "VERTICAL";
				}
				if (iSpacersIndex != -1)
				{
					SpiralSetUpLeg(ref ShapeObj, ref SpiralTracker, iSpacersIndex);
					SpiralTracker[iSpacersIndex].Dimension = "SPACERS";
				}
			}
			//This function mereley loads the necessary information into the spiral tracker
			private void SpiralSetUpLeg(ref Shape oShape, ref Tracker[] tTracker, int iLegI)
			{


				// The slot number equals the leg's component index, so the tracker array must be
				// at least that long.
				int I = iLegI;

				tTracker[I].Index = iLegI;
				tTracker[I].LegName = oShape.Components[iLegI].LegName;
				// Whether the leg is shown on screen is copied from DspOnScrn, alongside its index
				// and name.
				tTracker[I].DisplayedOnScreen = oShape.Components[iLegI].DspOnScrn;

			}
			#endregion
		}
	}
}
