/*
 * Solves a spiral bar shape's missing dimensions from the ones entered, using the formulas in the
 * comment below. SetWhatCanBeCalced has to run first, because it sets each tracker's CanItBeCalced
 * from which legs are known. CalculateSpiralMissingValue then fills only the trackers that both
 * need a value and can be calculated. Trackers map a dimension name to a component leg through
 * Index, and every lookup goes through SpiralGetIndexFromDimName. A filled leg gets KeyIn "+", so
 * SpiralDimKnown does not count it as known on a later pass.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        // Spiral dimensions are solved from one another:
        //   HEIGHT = PITCH * (NUMTRNS + 1) + NUMXTRNS * bar diameter
        //   TOTALLENGTH = NUMTRNS * sqrt(turn^2 + PITCH^2) + NUMXTRNS * turn,
        // where one turn is PI * DIAMETER, or 2 * (HORIZONTAL + VERTICAL) for a rectangular spiral.

        /// <summary>The leg index of the spiral dimension of that name, or -1 when it has none.</summary>
        private int SpiralGetIndexFromDimName(string DimName, ref Tracker[] Dims, int iMaxDims)
        {
            // Linear scan of the trackers; if two trackers share a name, the first one wins.
            for (int i = 0; i <= Dims.Length - 1; i++)
            {
                if (Dims[i].Dimension == DimName)
                    return Dims[i].Index;
            }
            return -1;
        }

        /// <summary>A dimension is known when it has a length that was not left to the system ("+" or "=").</summary>
        private bool SpiralDimKnown(Shape oShape, Tracker[] Dims, string DimName, int iMaxDims)
        {
            int i = SpiralGetIndexFromDimName(DimName, ref Dims, iMaxDims);
            if (i < 0)
                return false;
            var comp = oShape.Components[i];
            // The pattern matches only a KeyIn that is exactly one "+" or "=" character. A zero or
            // negative length, or a leg filled by the system, therefore counts as unknown.
            return comp.Length > 0 && !LikeOperator.LikeString(comp.KeyIn, "[+=]", CompareMethod.Binary);
        }

        /// <summary>Marks each spiral dimension that the others known so far are enough to work out.</summary>
        private void SetWhatCanBeCalced(ref Shape CalcShape, ref Tracker[] Dims, int iMaxDims, string SpiralType)
        {
            bool h = SpiralDimKnown(CalcShape, Dims, "HEIGHT", iMaxDims);
            bool p = SpiralDimKnown(CalcShape, Dims, "PITCH", iMaxDims);
            bool n = SpiralDimKnown(CalcShape, Dims, "NUMTRNS", iMaxDims);
            // A rectangular spiral's turn needs both of its sides known; any other spiral type
            // needs DIAMETER.
            bool turn = SpiralType == ShapeModes.RectangularSpiral
                ? SpiralDimKnown(CalcShape, Dims, "HORIZONTAL", iMaxDims) & SpiralDimKnown(CalcShape, Dims, "VERTICAL", iMaxDims)
                : SpiralDimKnown(CalcShape, Dims, "DIAMETER", iMaxDims);
            for (int i = 0; i <= Dims.Length - 1; i++)
            {
                switch (Dims[i].Dimension)
                {
                    // HEIGHT, PITCH and NUMTRNS can each be solved from the other two, so with
                    // only one of the three known, none of them is marked.
                    case "HEIGHT": Dims[i].CanItBeCalced = p & n; break;
                    case "PITCH": Dims[i].CanItBeCalced = h & n; break;
                    case "NUMTRNS": Dims[i].CanItBeCalced = h & p; break;
                    case "TOTALLENGTH": Dims[i].CanItBeCalced = turn & p & n; break;
                    default: Dims[i].CanItBeCalced = false; break;
                }
            }
        }

        /// <summary>Works out each dimension that needs a value and can be calculated, marking it calculated ("+").</summary>
        private void CalculateSpiralMissingValue(ref Shape CalcShape, ref Tracker[] Dims, int iMaxDims, BarMarkInformation uBMI, string sUML)
        {
            var comps = CalcShape.Components;
            double dActDia = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
            int iH = SpiralGetIndexFromDimName("HEIGHT", ref Dims, iMaxDims);
            int iP = SpiralGetIndexFromDimName("PITCH", ref Dims, iMaxDims);
            int iN = SpiralGetIndexFromDimName("NUMTRNS", ref Dims, iMaxDims);
            int iX = SpiralGetIndexFromDimName("NUMXTRNS", ref Dims, iMaxDims);
            // Without a NUMXTRNS leg there are no extra turns, so the bar-diameter term drops out
            // of every formula.
            double xTurns = iX >= 0 ? comps[iX].Length : 0;
            for (int i = 0; i <= Dims.Length - 1; i++)
            {
                if (!(Dims[i].NeedsToBeCalced & Dims[i].CanItBeCalced))
                    continue;
                // This is the height left for the pitched turns. For example, HEIGHT 1000 with 2
                // extra turns and bar diameter 10 gives 980. With NUMTRNS 6, PITCH is 980 / 7 =
                // 140, and NUMTRNS worked back from PITCH 140 is 980 / 140 - 1 = 6.
                double height = comps[iH].Length - xTurns * dActDia;
                double value;
                switch (Dims[i].Dimension)
                {
                    case "HEIGHT": value = comps[iP].Length * (comps[iN].Length + 1d) + xTurns * dActDia; break;
                    case "PITCH": value = height / (comps[iN].Length + 1d); break;
                    case "NUMTRNS": value = height / comps[iP].Length - 1d; break;
                    case "TOTALLENGTH": value = SpiralTotalLength(comps, Dims, iMaxDims, xTurns); break;
                    default: continue;
                }
                // Lengths are read straight from the components, so a value filled earlier in this
                // loop feeds the trackers that come later in Dims order.
                comps[Dims[i].Index].Length = Utilities.vInt(Convert.SymArith(value, 1d));
                // "+" marks the leg as filled by the system, which SpiralDimKnown treats as not
                // known.
                comps[Dims[i].Index].KeyIn = "+";
                comps[Dims[i].Index].Calculated = true;
                Dims[i].JustCalcedInMissingFunction = true;
                Dims[i].hasChanged = true;
                Dims[i].NeedsToBeCalced = false;
            }
        }

        /// <summary>
        /// Bar length of a spiral. The turn is round when a DIAMETER leg exists and rectangular
        /// otherwise, whatever the spiral type. For example, DIAMETER 300, PITCH 140, NUMTRNS 6 and
        /// 2 extra turns give a turn of about 942.48 and each pitched turn about 952.82, so the
        /// total is about 6 * 952.82 + 2 * 942.48 = 7601.9.
        /// </summary>
        private double SpiralTotalLength(Collections.ComponentCollection comps, Tracker[] Dims, int iMaxDims, double xTurns)
        {
            int iDia = SpiralGetIndexFromDimName("DIAMETER", ref Dims, iMaxDims);
            double turn = iDia >= 0
                ? Math.PI * comps[iDia].Length
                : 2d * (comps[SpiralGetIndexFromDimName("HORIZONTAL", ref Dims, iMaxDims)].Length + comps[SpiralGetIndexFromDimName("VERTICAL", ref Dims, iMaxDims)].Length);
            double pitch = comps[SpiralGetIndexFromDimName("PITCH", ref Dims, iMaxDims)].Length;
            double turns = comps[SpiralGetIndexFromDimName("NUMTRNS", ref Dims, iMaxDims)].Length;
            return turns * Math.Sqrt(turn * turn + pitch * pitch) + xTurns * turn;
        }
    }
}
