/*
 * Short string codes for the legacy shape modes, plus three static checks. Each check sorts a code
 * into the witness, hook or spiral group by exact, case-sensitive comparison.
 */
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape
{
    /// <summary>
    /// Support legacy shape modes
    /// </summary>
    public class ShapeModes
    {
        /// <summary>
        /// Every other member is const or static, so an instance holds no state.
        /// </summary>
        public ShapeModes()
        {
            // Dummy, just to prevent automatic creation of a default constructor to be created
        }
        public const string Straight = "B";
        public const string Slope = "SB";
        public const string Radius = "RB";
        public const string UBar = "UB";
        public const string T3 = "T3";
        public const string Hook90 = "H9";
        public const string Hook135 = "H3";
        public const string Hook180 = "H8";
        public const string GraphicOnly = "GO";
        public const string Spiral = "SP";
        public const string RectangularSpiral = "RS";
        public const string EndPrep = "EP";
        public const string Witness = "WS";
        public const string Witness2P = "W2";
        public const string DiagWitness = "WD";
        public const string RadiusWitness = "WR";
        public const string ArcedWitness = "WA";
        public const string WitnessNoLeg = "WN";
        public const string LegName = "LN";
        public const string MovLegName = "ML";
        public const string StretchWit = "SW";
        public const string FreeFormSlope = "FS";
        public const string FreeFormIn = "FI";
        public const string FreeFormOut = "FO";
        public const string FreeFormText = "FT";
        public static bool IsWitnessType(string type)
        {
            // The witness group is six codes: WS, WD, WR, WA, FT and WN. W2, LN, ML and SW are not
            // in it, so "W2" returns false. Lower-case "ws" also returns false because the
            // comparison is binary. The single | evaluates every comparison.
            if (
                Operators.CompareString(type, ShapeModes.Witness, false) == 0
                | Operators.CompareString(type, ShapeModes.DiagWitness, false) == 0
                | Operators.CompareString(type, ShapeModes.RadiusWitness, false) == 0
                | Operators.CompareString(type, ShapeModes.ArcedWitness, false) == 0
                | Operators.CompareString(type, ShapeModes.FreeFormText, false) == 0
                | Operators.CompareString(type, ShapeModes.WitnessNoLeg, false) == 0
                )
            {
                return true;
            }
            return false;
        }
        public static bool IsHookType(string type)
        {
            // Only the three hook codes H9, H8 and H3 match. Any other string, including an empty
            // one, returns false.
            if (Operators.CompareString(type, ShapeModes.Hook90, false) == 0
                | Operators.CompareString(type, ShapeModes.Hook180, false) == 0
                | Operators.CompareString(type, ShapeModes.Hook135, false) == 0)
            {
                return true;
            }
            return false;
        }
        public static bool IsSpiralType(string type)
        {
            // Matches SP and RS only, case-sensitively.
            if (Operators.CompareString(type, ShapeModes.Spiral, false) == 0
                | Operators.CompareString(type, ShapeModes.RectangularSpiral, false) == 0)
            {
                return true;
            }
            return false;
        }
    }
}
