/*
 * Fills in three related shape component lengths from whichever of them the user entered, and
 * flags components whose length still has to be worked out. The derivations tie the three together
 * so that the first length times 1000 equals the sum of the other two. When nothing usable is
 * entered, the values start at 3, 1500 and 1500. A component counts as entered only when its KeyIn
 * is neither empty nor the single character + or =, and the DspOnScrn flags decide which of the
 * three the user could have typed. SpiralSetNeedsToBeCalcd marks trackers for unset components,
 * and SpiralSomethingCanBeCalcd reports whether any of the first iMaxDims trackers is marked.
 */
using welvaLix.PC.Common;
using BuildingCode = welvaLix.PC.Common.BuildingCode;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Validation {
    public partial class welvaLixShapeValidation {
        #region  PRIVATE PROCEDURES 
        /// <summary>
        /// kIndex names the whole value, and k1Index and k2index name its two parts, all as indices
        /// into kShape.Components. All three must be valid indices. The method rewrites their
        /// Length and KeyIn in place and returns nothing.
        /// </summary>
        private void SpiralCalculateExtraTurns(ref Shape kShape, int kIndex, int k1Index, int k2index) {
            // The code stays empty unless a building code row is read, and it is only compared
            // with NORLANIA below.
            string szShnCode = string.Empty;
            BuildingCode.EnvBldgCode kBldgCode;
            BuildingCode.DAL.BldgCodeDB.tasEnvBldgCodeDataTable dtSoftOptDef;
            //GET CODE TO DETERMINE IF CAN CALCULATE DIM WHEN LEN N2 EQ 0
            if ((kShape.ConnectionString != string.Empty)) {
                kBldgCode = new BuildingCode.EnvBldgCode(kShape.ConnectionString);
                dtSoftOptDef = new BuildingCode.DAL.BldgCodeDB.tasEnvBldgCodeDataTable();
                // Only row 0 of the returned table is read, so an empty table would throw here.
                // Without a connection string the code stays empty and the NORLANIA rule below never
                // applies.
                dtSoftOptDef = kBldgCode.GetBarSzData(kShape.BldgCodeKey);
                szShnCode = dtSoftOptDef[0].BldgCodeID;
            }
            Collections.ComponentCollection comps = kShape.Components;
            //I CAN'T THINK OF A WAY TO CALC AN EXTRA TURN IF LTH N3 IS NOT ENTERED ALREADY OR ON THE SCREEN
            if (szShnCode == "NORLANIA" & comps[kIndex].Length < 1) {
                comps[kIndex].Length = 0;
                comps[k1Index].Length = 0;
                comps[k2index].Length = 0;
            } else {
                // Each branch handles one combination of the three DspOnScrn flags. When none of
                // the three is displayed, no branch runs and only the closing + marking applies.
                if (comps[kIndex].DspOnScrn & !comps[k1Index].DspOnScrn & !comps[k2index].DspOnScrn) {
                    // LikeString with the pattern [+=] matches exactly one character that is + or
                    // =. So "+", "=" or an empty KeyIn count as not entered, while "++" or "5"
                    // count as entered.
                    if (LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") {
                        // The seed values agree with the rule: 1500 + 1500 = 3000 = 3 × 1000.
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else {
                        // With only the whole entered, it is split evenly between the parts. A
                        // whole of 4 gives 4 / 2d × 1000d = 2000.0 for SymArith, and both parts
                        // get the same result.
                        comps[k1Index].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[kIndex].Length / 2d * 1000d, 1d));
                        comps[k2index].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[kIndex].Length / 2d * 1000d, 1d));
                    }
                    //MAKE SURE I JUST ONE IS ENTERED - IF THERES ALREADY CALCULATED
                } else if (!comps[kIndex].DspOnScrn & comps[k1Index].DspOnScrn & !comps[k2index].DspOnScrn) {
                    if (LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else {
                        //THEN ENTERED ONE GETS  ALL
                        comps[k2index].Length = 0;
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k1Index].Length / 1000d, 1d));
                    }
                } else if (!comps[kIndex].DspOnScrn & !comps[k1Index].DspOnScrn & comps[k2index].DspOnScrn) {
                    if (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else {
                        // This mirrors the k1 case: k2 supplies the whole and k1 is zeroed.
                        comps[k1Index].Length = 0;
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k2index].Length / 1000d, 1d));
                    }
                } else if (comps[kIndex].DspOnScrn & comps[k1Index].DspOnScrn & !comps[k2index].DspOnScrn) {
                    // The whole and k1 are both displayed, and each of the four branches below
                    // covers one of the entered and unset combinations of the two.
                    if ((LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & (LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else if ((LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & !(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "")) {
                        // If k1 is entered but the whole is not, the result matches the single k1
                        // case: k2 is zeroed and the whole comes from k1.
                        comps[k2index].Length = 0;
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k1Index].Length / 1000d, 1d));
                    } else if (!(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & (LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else if (!(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & !(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "")) {
                        // When both are entered, k2 takes the remainder: a whole of 3 and a k1 of
                        // 1000 give 3000 − 1000 = 2000. The checked block throws OverflowException
                        // if the product or the difference leaves the integer range.
                        comps[k2index].Length = checked(comps[kIndex].Length * 1000 - comps[k1Index].Length);
                    }
                } else if (comps[kIndex].DspOnScrn & !comps[k1Index].DspOnScrn & comps[k2index].DspOnScrn) {
                    if ((LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else if ((LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[k1Index].Length = 0;
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k2index].Length / 1000d, 1d));
                    } else if (!(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else if (!(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        // k1 takes the remainder: a whole of 3 and a k2 of 500 give 3000 − 500 =
                        // 2500.
                        comps[k1Index].Length = checked(comps[kIndex].Length * 1000 - comps[k2index].Length);
                    }
                } else if (!comps[kIndex].DspOnScrn & comps[k1Index].DspOnScrn & comps[k2index].DspOnScrn) {
                    if ((LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    } else if ((LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k2index].Length / 1000d, 1d));
                        comps[k1Index].Length = 0;
                    } else if (!(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k1Index].Length / 1000d, 1d));
                        comps[k2index].Length = 0;
                    } else if (!(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        // With both parts entered, the whole is their sum over 1000: 1200 + 1800 =
                        // 3000, which passes 3.0 to SymArith. The checked sum throws on overflow.
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(checked(comps[k1Index].Length + comps[k2index].Length) / 1000d, 1d));
                    }
                } else if (comps[kIndex].DspOnScrn & comps[k1Index].DspOnScrn & comps[k2index].DspOnScrn) {
                    if (!(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & (LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(checked(comps[k1Index].Length + comps[k2index].Length) / 1000d, 1d));
                    } else if (!(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & !(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        comps[k2index].Length = checked(comps[kIndex].Length * 1000 - comps[k1Index].Length);
                    } else if ((LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & !(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        comps[k1Index].Length = checked(comps[kIndex].Length * 1000 - comps[k2index].Length);
                    } else if (!(LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & (LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        // A KeyIn of exactly + or = makes k2 copy k1 before the sum is taken. A k1
                        // of 1500 gives a k2 of 1500 and 3000 / 1000d = 3.0 for the whole. An
                        // empty KeyIn zeroes k2 and the whole comes from k1 alone.
                        if (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary)) {
                            comps[k2index].Length = comps[k1Index].Length;
                            comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(checked(comps[k1Index].Length + comps[k2index].Length) / 1000d, 1d));
                        } else if (comps[k2index].KeyIn == "") {
                            comps[k2index].Length = 0;
                            comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k1Index].Length / 1000d, 1d));
                        }
                    } else if ((LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & !(LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & (LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        // This mirrors the case above with the parts swapped: k1 copies k2 when
                        // its KeyIn is + or =, and is zeroed when its KeyIn is empty.
                        if (LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary)) {
                            comps[k1Index].Length = comps[k2index].Length;
                            comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(checked(comps[k1Index].Length + comps[k2index].Length) / 1000d, 1d));
                        } else if (comps[k1Index].KeyIn == "") {
                            comps[k1Index].Length = 0;
                            comps[kIndex].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[k2index].Length / 1000d, 1d));
                        }
                    } else if ((LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "") & !(LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "")) {
                        // When only the whole is entered, the two parts are again halves of it
                        // scaled by 1000.
                        comps[k1Index].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[kIndex].Length / 2d * 1000d, 1d));
                        comps[k2index].Length = welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(comps[kIndex].Length / 2d * 1000d, 1d));
                    }
                    // This test stands apart from the chain above and runs after it. Since no
                    // chain branch matches the all-unset case, resetting to the seed values here
                    // undoes no earlier write.
                    if ((LikeOperator.LikeString(comps[kIndex].KeyIn, "[+=]", CompareMethod.Binary) | comps[kIndex].KeyIn == "") & (LikeOperator.LikeString(comps[k1Index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k1Index].KeyIn == "") & (LikeOperator.LikeString(comps[k2index].KeyIn, "[+=]", CompareMethod.Binary) | comps[k2index].KeyIn == "")) {
                        comps[kIndex].Length = 3;
                        comps[k1Index].Length = 1500;
                        comps[k2index].Length = 1500;
                    }
                }
            }
            // An empty KeyIn with a nonzero length becomes +, so later tests, including
            // SpiralSetNeedsToBeCalcd, treat the value as computed rather than entered. Zeroed
            // lengths keep an empty KeyIn.
            if (comps[k1Index].KeyIn == "" & comps[k1Index].Length != 0) {
                comps[k1Index].KeyIn = "+";
            }
            // The same marking is applied to the second part.
            if (comps[k2index].KeyIn == "" & comps[k2index].Length != 0) {
                comps[k2index].KeyIn = "+";
            }
            // The same marking is applied to the whole, so any length filled in above is marked
            // the same way.
            if (comps[kIndex].KeyIn == "" & comps[kIndex].Length != 0) {
                comps[kIndex].KeyIn = "+";
            }
            comps = null;
        }
        /// <summary>
        /// Scans trackers 0 through iMaxDims − 1 and returns true at the first one whose
        /// NeedsToBeCalced is set. It returns false when none is set, including when iMaxDims is
        /// zero or negative.
        /// </summary>
        private bool SpiralSomethingCanBeCalcd(ref Tracker[] CalcDims, int iMaxDims) {
            int i = 0;
            bool SpiralSomethingCanBeCalcdRet = default;
            for (i = 0; i <= iMaxDims - 1; i++) {
                if (CalcDims[i].NeedsToBeCalced) {
                    SpiralSomethingCanBeCalcdRet = true;
                    return SpiralSomethingCanBeCalcdRet;
                }
            }
            return SpiralSomethingCanBeCalcdRet;
        }
        /// <summary>
        /// Visits indices 0 through iMaxDims inclusive, one more than SpiralSomethingCanBeCalcd
        /// checks, so Components and NeedDims need at least iMaxDims + 1 entries. Flags are only
        /// ever set to true here and never cleared, so a flag that is already true stays true.
        /// </summary>
        private void SpiralSetNeedsToBeCalcd(ref Shape NeedShapeComps, ref Tracker[] NeedDims, int iMaxDims) {
            int i = 0;
            for (i = 0; i <= iMaxDims; i++) {
                // A length of zero or less, or a KeyIn of exactly + or =, marks the tracker. An
                // empty KeyIn with a positive length is not marked, and the | operator evaluates
                // both tests every time.
                if (NeedShapeComps.Components[i].Length <= 0 | LikeOperator.LikeString(NeedShapeComps.Components[i].KeyIn, "[+=]", CompareMethod.Binary)) {
                    NeedDims[i].NeedsToBeCalced = true;
                }
            }
        }
        #endregion
    }
}
