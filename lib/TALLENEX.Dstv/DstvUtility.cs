using System;

namespace TALLENEX.DSTV
{
    /// <summary>
    /// DSTV shape letters and saw power codes, and the DSTV profile code of a cam section shape.
    /// </summary>
    public static class DstvUtility
    {
        /// <summary>
        /// DSTV profile shapes; the letter aliases are the ST block profile codes.
        /// </summary>
        public enum Shape
        {
            HFroll,
            UFroll,
            Lshape,
            Pshape,
            Rshape,
            Box,
            UshapeInverted,
            Plate,
            V = UFroll,
            E = HFroll,
            T = UshapeInverted,
            L = Lshape,
            O = Box
        }

        /// <summary>
        /// How a split line is cut: not at all, sawn normally, by plasma or by punching.
        /// </summary>
        public enum SLPowerCode
        {
            None,
            NormalCut,
            Plasma,
            Punching
        }

        // Cam section shape -> DSTV profile code.
        private static readonly string[,] ShapeCodes =
        {
            { "PLT", "B" }, { "FLT", "B" }, { "FLAT", "B" }, { "UB", "I" }, { "UC", "I" }, { "ASB", "I" }, { "RSJ", "I" },
            { "PFC", "U" }, { "RSC", "U" }, { "RSA", "L" }, { "RHS", "M" }, { "SHS", "M" }, { "CHS", "RO" },
            { "RB", "RU" }, { "TEE", "T" }
        };

        /// <summary>
        /// The DSTV profile code of a cam section shape (case ignored); an unknown shape gives
        /// "SO" (special) and false.
        /// </summary>
        public static bool ConvertToDSTVShapeCode(string camShape, out string dstvCode)
        {
            for (int i = 0; i < ShapeCodes.GetLength(0); i++)
            {
                if (string.Equals(ShapeCodes[i, 0], camShape, StringComparison.OrdinalIgnoreCase))
                {
                    dstvCode = ShapeCodes[i, 1];
                    return true;
                }
            }
            dstvCode = "SO";
            return false;
        }
    }

    /// <summary>
    /// Settings of DSTV hole output.
    /// </summary>
    public static class DstvHoleSettings
    {
        /// <summary>
        /// The point a square hole's position gives: its centre, its left edge or its top right
        /// corner.
        /// </summary>
        public enum SquareHoleOrigin
        {
            Centre,
            Left,
            TopRight
        }
    }

    /// <summary>
    /// DSTV hole conventions shared by readers and writers.
    /// </summary>
    public static class DstvHole
    {
        /// <summary>
        /// Where square hole positions are measured from; square holes are centred by default.
        /// </summary>
        public static DstvHoleSettings.SquareHoleOrigin SquareOrigin { get; set; } = DstvHoleSettings.SquareHoleOrigin.Centre;
    }
}
