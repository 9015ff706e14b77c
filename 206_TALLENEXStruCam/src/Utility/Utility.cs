using System;
using TALLENEX.Dstv;

namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// Face codes, view letters and world transforms of a piece.
    /// View letters: T top, B bottom, F front, R rear. In its own frame a piece shows its top
    /// flange from the top, its bottom flange from the bottom, its web from the front and its
    /// rear web from the rear; the piece's current top and front view faces say which of those
    /// now face up and to the front.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The side a face is seen from in the piece's own frame; an undefined face gives "".
        /// </summary>
        public static string GetViewFace(Face face)
        {
            switch (face)
            {
                case Face.TopFlange: return "T";
                case Face.BottomFlange: return "B";
                case Face.Web: return "F";
                case Face.RearWeb: return "R";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Where the side viewFace of the piece's own frame is now seen from, given the sides now
        /// on top and at the front: the top one gives T, the front one F, their opposites B and
        /// R. Any other letter gives "".
        /// </summary>
        public static string FaceToView(string viewFace, string currentTopViewFace, string currentFrontViewFace)
        {
            if (viewFace == currentTopViewFace)
            {
                return "T";
            }

            if (viewFace == currentFrontViewFace)
            {
                return "F";
            }

            if (viewFace == View.OppositeVerticalFace(currentTopViewFace))
            {
                return "B";
            }

            if (viewFace == View.OppositeVerticalFace(currentFrontViewFace))
            {
                return "R";
            }

            return string.Empty;
        }

        /// <summary>
        /// Hole face letters, in either case: T top flange, B bottom flange, F web, R rear web.
        /// Any other code is Undefined.
        /// </summary>
        public static Face GetFaceFromHoleCode(string faceCode)
        {
            return FaceFromLetter(faceCode);
        }

        /// <summary>
        /// Contour face letters, the same as for holes.
        /// </summary>
        public static Face GetFaceFromProfileCode(string faceCode)
        {
            return FaceFromLetter(faceCode);
        }

        /// <summary>
        /// X runs from the other end (Length - x) when the piece's A end and the world X
        /// direction disagree.
        /// </summary>
        public static double TransformToWorldX(double x, Piece piece)
        {
            return IsWorldXReversed(piece) ? piece.Length - x : x;
        }

        /// <summary>
        /// Y runs from the other edge of the face (face height - y) when the world Y axis of the
        /// view the face is now seen from is reversed: WorldYAxisTopFace for the top and bottom
        /// views, WorldYAxisFrontFace for the front and rear views.
        /// </summary>
        public static double TransformToWorldY(double y, Piece piece, Face face)
        {
            return IsWorldYReversed(piece, face) ? piece.FaceHeight(GetViewFace(face)) - y : y;
        }

        /// <summary>
        /// An angle in degrees from the X axis, mirrored as the world transforms mirror X
        /// (180 - angle) and Y (-angle).
        /// </summary>
        public static double TransToWorldAngle(double angle, Face face, Piece piece)
        {
            if (IsWorldXReversed(piece))
            {
                angle = 180.0 - angle;
            }

            if (IsWorldYReversed(piece, face))
            {
                angle = -angle;
            }

            return angle;
        }

        /// <summary>
        /// Drops the point (px, py) perpendicular onto the line from (x1, y1) to (x2, y2). The foot
        /// goes into intersect[0] and intersect[1], and kappa is its place along the line (0 at
        /// the first end, 1 at the second). True when the foot lies on the segment, allowing
        /// tolerance past either end; false for a line shorter than the tolerance.
        /// </summary>
        public static bool PointToLine2D(double px, double py, double x1, double y1, double x2, double y2, double tolerance, double[] intersect, ref double kappa)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length < tolerance)
            {
                return false;
            }

            kappa = ((px - x1) * dx + (py - y1) * dy) / (length * length);
            intersect[0] = x1 + kappa * dx;
            intersect[1] = y1 + kappa * dy;

            double endAllowance = tolerance / length;
            return kappa >= -endAllowance && kappa <= 1.0 + endAllowance;
        }

        private static bool IsWorldXReversed(Piece piece)
        {
            return piece.CurrentLeftEndA ^ piece.WorldXAxisLeft;
        }

        private static bool IsWorldYReversed(Piece piece, Face face)
        {
            string view = FaceToView(GetViewFace(face), piece.CurrentTopViewFace, piece.CurrentFrontViewFace);
            bool topOrBottom = view == "T" || view == "B";
            return topOrBottom ? !piece.WorldYAxisTopFace : !piece.WorldYAxisFrontFace;
        }

        private static Face FaceFromLetter(string faceCode)
        {
            switch ((faceCode ?? string.Empty).ToUpperInvariant())
            {
                case "T": return Face.TopFlange;
                case "B": return Face.BottomFlange;
                case "F": return Face.Web;
                case "R": return Face.RearWeb;
                default: return Face.Undefined;
            }
        }
    }
}
