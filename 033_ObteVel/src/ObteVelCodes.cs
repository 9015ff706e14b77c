using System;
using AC.DSTV;
using ObteVel.Enums;

namespace ObteVel
{
    /// <summary>
    /// The machine's codes for a DSTV piece's section and faces.
    /// </summary>
    public static class ObteVel
    {
        /// <summary>
        /// The section code written under CP: I for I sections, U channels, L angles, Q box
        /// sections, P plates; any other shape is Undefined.
        /// </summary>
        public static FaceCodes GetSectionCode(DstvUtility.Shape shape)
        {
            switch (shape)
            {
                case DstvUtility.Shape.I1:
                case DstvUtility.Shape.UB:
                    return FaceCodes.I;
                case DstvUtility.Shape.U:
                    return FaceCodes.U;
                case DstvUtility.Shape.UA:
                    return FaceCodes.L;
                case DstvUtility.Shape.RHS:
                    return FaceCodes.Q;
                case DstvUtility.Shape.Plate:
                    return FaceCodes.P;
                default:
                    return FaceCodes.Undefined;
            }
        }

        /// <summary>
        /// The machine face of a DSTV face: the web face drilled from (Bottom for plates and I1,
        /// whose Top holes move to Bottom; Top for the others) is C, the other web face D, and the
        /// flanges Left A and Right B.
        /// </summary>
        public static FeniceFace GetFeniceFaceCode(DstvUtility.Shape shape, TALLENEX.StruCam.Face face)
        {
            bool drilledFromBottom = shape == DstvUtility.Shape.Plate || shape == DstvUtility.Shape.I1;
            switch (face)
            {
                case TALLENEX.StruCam.Face.Top:
                    return drilledFromBottom ? FeniceFace.D : FeniceFace.C;
                case TALLENEX.StruCam.Face.Bottom:
                    return drilledFromBottom ? FeniceFace.C : FeniceFace.D;
                case TALLENEX.StruCam.Face.Left:
                    return FeniceFace.A;
                case TALLENEX.StruCam.Face.Right:
                    return FeniceFace.B;
                default:
                    throw new ArgumentOutOfRangeException("face", face, null);
            }
        }
    }
}
