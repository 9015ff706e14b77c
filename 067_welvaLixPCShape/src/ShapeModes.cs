using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape
{
    /// <summary>
    /// Support legacy shape modes
    /// </summary>
    public class ShapeModes
    {
        /// <summary>
        /// An explicit public constructor keeps instances creatable, although every member is
        /// static.
        /// </summary>
        public ShapeModes()
        {
            // Dummy, just to prevent automatic creation of a default constructor to be created
        }
        /// <summary>
        /// Each code is a fixed two-character string that other code compares by exact value.
        /// Changing one breaks stored shapes that already use the old code.
        /// </summary>
        public static string Straight
        {
            get { return "B"; }
        }
        public static string Slope
        {
            get { return "SB"; }
        }
        public static string Radius
        {
            get { return "RB"; }
        }
        public static string UBar
        {
            get { return "UB"; }
        }
        public static string T3
        {
            get { return "T3"; }
        }
        public static string Hook90
        {
            get { return "H9"; }
        }
        public static string Hook135
        {
            get { return "H3"; }
        }
        public static string Hook180
        {
            get { return "H8"; }
        }
        public static string GraphicOnly
        {
            get { return "GO"; }
        }
        /// <summary>
        /// Spiral and RectangularSpiral are the two codes IsSpiralType accepts.
        /// </summary>
        public static string Spiral
        {
            get { return "SP"; }
        }
        public static string RectangularSpiral
        {
            get { return "RS"; }
        }
        public static string EndPrep
        {
            get { return "EP"; }
        }
        /// <summary>
        /// Witness, DiagWitness, RadiusWitness, ArcedWitness, WitnessNoLeg and FreeFormText make up
        /// the IsWitnessType set.
        /// </summary>
        public static string Witness
        {
            get { return "WS"; }
        }
        public static string Witness2P
        {
            get { return "W2"; }
        }
        public static string DiagWitness
        {
            get { return "WD"; }
        }
        public static string RadiusWitness
        {
            get { return "WR"; }
        }
        public static string ArcedWitness
        {
            get { return "WA"; }
        }
        public static string WitnessNoLeg
        {
            get { return "WN"; }
        }
        public static string LegName
        {
            get { return "LN"; }
        }
        public static string MovLegName
        {
            get { return "ML"; }
        }
        public static string StretchWit
        {
            get { return "SW"; }
        }
        public static string FreeFormSlope
        {
            get { return "FS"; }
        }
        public static string FreeFormIn
        {
            get { return "FI"; }
        }
        public static string FreeFormOut
        {
            get { return "FO"; }
        }
        public static string FreeFormText
        {
            get { return "FT"; }
        }
        public static bool IsWitnessType(string type)
        {
            // Matches only WS, WD, WR, WA, FT and WN. W2 and SW are not counted as witness types
            // here. The match is binary, so it is case-sensitive. CompareString treats null as an
            // empty string, so a null type returns false rather than throwing. The single |
            // operators evaluate every comparison.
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
        /// <summary>
        /// Case-sensitive match against H9, H8 and H3. A null or empty type returns false.
        /// </summary>
        public static bool IsHookType(string type)
        {
            if (Operators.CompareString(type, ShapeModes.Hook90, false) == 0
                | Operators.CompareString(type, ShapeModes.Hook180, false) == 0
                | Operators.CompareString(type, ShapeModes.Hook135, false) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only for SP or RS, matched case-sensitively. A null type returns false.
        /// </summary>
        public static bool IsSpiralType(string type)
        {
            if (Operators.CompareString(type, ShapeModes.Spiral, false) == 0
                | Operators.CompareString(type, ShapeModes.RectangularSpiral, false) == 0)
            {
                return true;
            }
            return false;
        }
    }
}
