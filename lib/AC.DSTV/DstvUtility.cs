using System.Collections.Generic;
using TALLENEX.StruCam;

namespace AC.DSTV
{
    /// <summary>
    /// DSTV codes: profile shapes, contour notches, face letters and the cam section names they
    /// stand for.
    /// </summary>
    public static class DstvUtility
    {
        /// <summary>
        /// The shape of a DSTV piece, from the profile code of its ST block (I1 is an I section
        /// the machine holds the other way up; no profile code gives it).
        /// </summary>
        public enum Shape
        {
            Unknown,
            Plate,
            I1,
            UB,
            U,
            UA,
            RHS,
            CHS,
            T,
            Special
        }

        /// <summary>
        /// A contour corner given as a notch: RF a tangential one (letter t), BV one with a
        /// radius (letter w), Empty a plain corner.
        /// </summary>
        public enum NotchType
        {
            Empty,
            RF,
            BV
        }

        private static readonly Dictionary<string, Shape> CodeShapes = new Dictionary<string, Shape>
        {
            { "B", Shape.Plate }, { "I", Shape.UB }, { "U", Shape.U }, { "L", Shape.UA },
            { "M", Shape.RHS }, { "RO", Shape.CHS }, { "T", Shape.T }, { "SO", Shape.Special }
        };

        // Cam section shape -> DSTV profile code; the first name of a code is the one a DSTV
        // piece gets back.
        private static readonly string[,] CamShapeCodes =
        {
            { "PLT", "B" }, { "FLT", "B" }, { "FLAT", "B" }, { "UB", "I" }, { "UC", "I" }, { "ASB", "I" },
            { "PFC", "U" }, { "RSC", "U" }, { "RSA", "L" }, { "RHS", "M" }, { "SHS", "M" }, { "CHS", "RO" },
            { "TEE", "T" }
        };

        /// <summary>
        /// The DSTV profile code of a cam section shape; unknown shapes give "SO" (special) and
        /// false.
        /// </summary>
        public static bool ConvertToDSTVShapeCode(string camShape, ref string dstvCode)
        {
            for (int i = 0; i < CamShapeCodes.GetLength(0); i++)
            {
                if (string.Equals(CamShapeCodes[i, 0], camShape, System.StringComparison.OrdinalIgnoreCase))
                {
                    dstvCode = CamShapeCodes[i, 1];
                    return true;
                }
            }

            dstvCode = "SO";
            return false;
        }

        /// <summary>
        /// The cam section shape of a DSTV profile code; an unknown code is kept as it is.
        /// </summary>
        public static string ConvertFromDSTVShapeCode(string dstvCode)
        {
            for (int i = 0; i < CamShapeCodes.GetLength(0); i++)
            {
                if (CamShapeCodes[i, 1] == dstvCode)
                {
                    return CamShapeCodes[i, 0];
                }
            }

            return dstvCode;
        }

        public static Shape ShapeFromCode(string dstvCode)
        {
            Shape shape;
            return CodeShapes.TryGetValue(dstvCode, out shape) ? shape : Shape.Unknown;
        }

        /// <summary>
        /// The face of a DSTV face letter (v front, h rear, o top, u bottom), as the faces'
        /// descriptions give it.
        /// </summary>
        public static Face FaceFromLetter(string letter)
        {
            foreach (Face face in new[] { Face.Bottom, Face.Top, Face.Left, Face.Right })
            {
                string description;
                EnumUtility.GetEnumDescription(face, out description);
                if (description == letter)
                {
                    return face;
                }
            }

            throw new System.FormatException("'" + letter + "' is not a DSTV face letter (v, o, u or h)");
        }

        /// <summary>
        /// The dimension reference of a DSTV reference letter: o toe, s spine, u heel.
        /// </summary>
        public static DimensionReference ReferenceFromLetter(string letter)
        {
            switch (letter)
            {
                case "o":
                    return DimensionReference.Toe;
                case "s":
                    return DimensionReference.Spine;
                case "u":
                    return DimensionReference.Heel;
                default:
                    return DimensionReference.None;
            }
        }

        // DSTV face -> cam face, as the DSTV NC format names them: v front (web), h rear (web's
        // rear), o top flange, u bottom flange.
        private static readonly Face[,] DstvPieceFaces =
        {
            { Face.Bottom, Face.Web }, { Face.Top, Face.RearWeb }, { Face.Left, Face.TopFlange }, { Face.Right, Face.BottomFlange }
        };

        /// <summary>
        /// The cam face of a DSTV face; any other face is kept.
        /// </summary>
        public static Face PieceFace(Face dstvFace)
        {
            return MapFace(dstvFace, 0);
        }

        /// <summary>
        /// The DSTV face of a cam face; any other face is kept.
        /// </summary>
        public static Face DstvFace(Face pieceFace)
        {
            return MapFace(pieceFace, 1);
        }

        private static Face MapFace(Face face, int from)
        {
            for (int i = 0; i < DstvPieceFaces.GetLength(0); i++)
            {
                if (DstvPieceFaces[i, from] == face)
                {
                    return DstvPieceFaces[i, 1 - from];
                }
            }

            return face;
        }
    }
}
