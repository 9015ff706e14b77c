/*
 * Checks a spiral bar shape's dimensions against the diameter of the selected bar size. The inputs
 * are the turn count, extra turns, height and pitch, plus either a diameter or horizontal and
 * vertical sides, depending on the spiral type. Each dimension's length is found by name through
 * SpiralGetIndexFromDimName into ShapeLimits.Components. The checks run in a fixed order and the
 * first failure ends the method: with m_FinalValidation false it returns false, otherwise it
 * stores a ShapeException naming the offending leg or legs on objShape and throws a
 * RuleViolatedException carrying the same message.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Framework;
using static welvaLix.PC.Framework.Utilities;

namespace welvaLix.PC.Shape.Validation
{
    /// <summary>
///    welvaLixShape Validation Class
/// </summary>
/// <remarks>
/// Properties and methods related to validation of a shape are located here.
/// </remarks>
public partial class welvaLixShapeValidation
{


    /// <summary>
/// Check Final Rule ValidationUse.
/// </summary>
/// <remarks>
/// Set this to False to allow user interaction with shape dims. True will keep the shape strict with checks and balances.
/// </remarks>


// Checks Spiral Dims against Bar Diameters.



private bool ValidateSpiralLimits(ref Shape ShapeLimits, Tracker[] DimsLimits, ref int iMaxDims, string sUML, BarMarkInformation uBMI, string sSpiralType, bool bFinalValidation)
{
    // The actual diameter of the bar size keyed by uBMI is the unit that every limit below is
    // measured against.
    var dBarDiaInMUserSelection = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
    string sFormatBarDiameter;
    string sDimWarning = "";

    // Dimensions are located by name, so ShapeLimits must hold components for these names;
    // HORIZONTAL and VERTICAL, or DIAMETER, are read only for the spiral type that uses them.
    var iNumXtrns = ShapeLimits.Components[SpiralGetIndexFromDimName("NUMXTRNS", ref DimsLimits, iMaxDims)].Length;
    Int32 iHeight = ShapeLimits.Components[SpiralGetIndexFromDimName("HEIGHT", ref DimsLimits, iMaxDims)].Length;
    Int32 iNumTrns = ShapeLimits.Components[SpiralGetIndexFromDimName("NUMTRNS", ref DimsLimits, iMaxDims)].Length;
    Int32 iPitch = ShapeLimits.Components[SpiralGetIndexFromDimName("PITCH", ref DimsLimits, iMaxDims)].Length;
    // Dimensions not read for the current spiral type stay 0, and the type test in their checks
    // keeps them from being validated.
    Int32 iDiameter = 0;
    Int32 iHoriz = 0;
    Int32 iVert = 0;

    // CompareString with false does a binary comparison and returns 0 only on an exact match, so
    // the type string must equal ShapeModes.RectangularSpiral character for character.
    if (Operators.CompareString(sSpiralType, ShapeModes.RectangularSpiral, false) == 0)
    {
        iHoriz = ShapeLimits.Components[SpiralGetIndexFromDimName("HORIZONTAL", ref DimsLimits, iMaxDims)].Length;
        iVert = ShapeLimits.Components[SpiralGetIndexFromDimName("VERTICAL", ref DimsLimits, iMaxDims)].Length;
    }
    else
    {
        iDiameter = ShapeLimits.Components[SpiralGetIndexFromDimName("DIAMETER", ref DimsLimits, iMaxDims)].Length;
    }

    // check all dims > 0
    if (iNumTrns <= 0)
    {
        // Turns of 0 or less fail regardless of bFinalValidation. The message comes from m_Local
        // when it is set, with an English fallback otherwise, and every check below follows the
        // same pattern.
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3876, ShapeLimits.Components[SpiralGetIndexFromDimName("NUMTRNS", ref DimsLimits, iMaxDims)].LegName);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("NUMTRNS", ref DimsLimits, iMaxDims)].LegName + " must be greater than 0.";
        // In non-final validation the warning is built but dropped, and the caller sees only
        // false. The field m_FinalValidation decides this, while the bFinalValidation parameter
        // only decides whether zero dimensions are checked below.
        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("NUMTRNS", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // check height and num xtrns
    if (iNumTrns > (iHeight - dBarDiaInMUserSelection * iNumXtrns) / dBarDiaInMUserSelection & iNumTrns > 0 & iHeight > 0)
    {
        // Reached when the turns exceed the room left in the height after the extra turns,
        // measured in bar diameters, and both turns and height are positive; the non-short-circuit
        // & evaluates every operand. For example, a bar diameter of 10, a height of 200 and 2
        // extra turns leave (200 - 20) / 10 = 18, so 19 turns fail and 18 pass. The absolute value
        // of that room is passed into the message as the limit.
        var r = Math.Abs(iHeight - dBarDiaInMUserSelection * iNumXtrns) / dBarDiaInMUserSelection;
        sFormatBarDiameter = r.ToString();
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3981, ShapeLimits.Components[SpiralGetIndexFromDimName("NUMXTRNS", ref DimsLimits, iMaxDims)].LegName, ConvertLengthToDisplayString(vInt(Convert.SymArith(vDbl(sFormatBarDiameter), 1d)), sUML, DimensionType.Quantity), ShapeLimits.Components[SpiralGetIndexFromDimName("HEIGHT", ref DimsLimits, iMaxDims)].LegName);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("NUMXTRNS", ref DimsLimits, iMaxDims)].LegName + " can not exceede " + ConvertLengthToDisplayString(vInt(Convert.SymArith(vDbl(sFormatBarDiameter), 1d)), sUML, DimensionType.Quantity) + " due to Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("HEIGHT", ref DimsLimits, iMaxDims)].LegName + " being related to the bar diameter.";

        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("NUMXTRNS", ref DimsLimits, iMaxDims)].LegName + ", " + ShapeLimits.Components[SpiralGetIndexFromDimName("HEIGHT", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // check pitch
    if ((iPitch > 0 | bFinalValidation) & iPitch <= dBarDiaInMUserSelection)
    {
        // Pitch must exceed the bar diameter: with a bar diameter of 12, a pitch of 12 fails and
        // 13 passes. A pitch of 0 is checked only when bFinalValidation is true.
        sFormatBarDiameter = ConvertLengthToDisplayString(dBarDiaInMUserSelection, sUML);
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3982, ShapeLimits.Components[SpiralGetIndexFromDimName("PITCH", ref DimsLimits, iMaxDims)].LegName, sFormatBarDiameter);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("PITCH", ref DimsLimits, iMaxDims)].LegName + " must be a minimum of the bar diameter " + sFormatBarDiameter + ".";
        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("PITCH", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // check diameter
    if ((iDiameter > 0 | bFinalValidation) & iDiameter <= 2d * dBarDiaInMUserSelection & Operators.CompareString(sSpiralType, ShapeModes.Spiral, false) == 0)
    {
        // Only for ShapeModes.Spiral, the diameter must be more than twice the bar diameter: with
        // a bar diameter of 10, a diameter of 20 fails and 21 passes. As with the pitch, a zero
        // diameter is checked only when bFinalValidation is true, and other non-rectangular types
        // skip this check.
        sFormatBarDiameter = ConvertLengthToDisplayString(2d * dBarDiaInMUserSelection, sUML);
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3952, ShapeLimits.Components[SpiralGetIndexFromDimName("DIAMETER", ref DimsLimits, iMaxDims)].LegName, sFormatBarDiameter);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("DIAMETER", ref DimsLimits, iMaxDims)].LegName + " must be greater than the 2 * bar diameter which equals " + sFormatBarDiameter + ".";
        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("DIAMETER", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // check horizontal
    if ((iHoriz > 0 | bFinalValidation) & iHoriz <= 2d * dBarDiaInMUserSelection & Operators.CompareString(sSpiralType, ShapeModes.RectangularSpiral, false) == 0)
    {
        // Rectangular spirals apply the same more-than-twice-the-bar-diameter limit to the
        // horizontal side, reusing the diameter check's message number 3952.
        sFormatBarDiameter = ConvertLengthToDisplayString(2d * dBarDiaInMUserSelection, sUML);
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3952, ShapeLimits.Components[SpiralGetIndexFromDimName("HORIZONTAL", ref DimsLimits, iMaxDims)].LegName, sFormatBarDiameter);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("HORIZONTAL", ref DimsLimits, iMaxDims)].LegName + " must be greater than the 2 * bar diameter which equals " + sFormatBarDiameter + ".";
        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("HORIZONTAL", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // check vertical
    if ((iVert > 0 | bFinalValidation) & iVert <= 2d * dBarDiaInMUserSelection & Operators.CompareString(sSpiralType, ShapeModes.RectangularSpiral, false) == 0)
    {
        // The vertical side gets that limit last, so it is reported only after every earlier check
        // has passed.
        sFormatBarDiameter = ConvertLengthToDisplayString(2d * dBarDiaInMUserSelection, sUML);
        if (m_Local != null) sDimWarning = m_Local.GetLocalMessage(3952, ShapeLimits.Components[SpiralGetIndexFromDimName("VERTICAL", ref DimsLimits, iMaxDims)].LegName, sFormatBarDiameter);
        else sDimWarning = "Leg " + ShapeLimits.Components[SpiralGetIndexFromDimName("VERTICAL", ref DimsLimits, iMaxDims)].LegName + " must be greater than the 2 * bar diameter which equals " + sFormatBarDiameter + ".";
        if (!m_FinalValidation) return false;
        RuleViolatedException ex = new RuleViolatedException(sDimWarning);
        objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLimits.Components[SpiralGetIndexFromDimName("VERTICAL", ref DimsLimits, iMaxDims)].LegName);
        throw ex;
    }

    // Reached only when none of the applicable checks failed, so true means every dimension is
    // within its bar-diameter limit.
    return true;
}
}
}
