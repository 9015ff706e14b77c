using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AC.DSTV;
using TALLENEX.StruCam;

namespace TALLENEX.CamDstv
{
    /// <summary>
    /// Settings of a cam to DSTV conversion: the notch standard to write corners in and the
    /// corner angles (degrees) between which a corner counts as a notch.
    /// </summary>
    public class ParDstv
    {
        /// <summary>
        /// Original writes the piece's contours as they are; Mulitplate writes each plate of a
        /// section on its own face; v1990, v1998 and Cs6 follow those DSTV standards.
        /// </summary>
        public enum NotchVersion
        {
            Original,
            Mulitplate,
            v1990,
            v1998,
            Cs6
        }

        public NotchVersion DstvNotchVersion { get; set; } = NotchVersion.Cs6;
        public double MinimumAngleForNotches { get; set; } = 0;
        public double MaximumAngleForNotches { get; set; } = 180;
    }

    /// <summary>
    /// Writes a cam piece as a DSTV NC file: the ST header, then BO holes, AK and IK contours, KO
    /// marking lines and SI texts, and EN.
    /// </summary>
    public class CamDstvPostProcessor
    {
        public CamDstvPostProcessor()
        {
            DstvParameters = new ParDstv();
            HeaderComments = new List<string>();
        }

        public ParDstv DstvParameters { get; private set; }

        /// <summary>
        /// Lines written as "**" comments after the ST line.
        /// </summary>
        public List<string> HeaderComments { get; private set; }

        /// <summary>
        /// True when run as a CAD post processor rather than from the viewer.
        /// </summary>
        public bool IsRunningAsPostProcessor { get; set; }

        public void Set1990StandardDefaults()
        {
            DstvParameters.DstvNotchVersion = ParDstv.NotchVersion.v1990;
            DstvParameters.MinimumAngleForNotches = 90;
            DstvParameters.MaximumAngleForNotches = 90;
        }

        public void Set1998StandardDefaults()
        {
            DstvParameters.DstvNotchVersion = ParDstv.NotchVersion.v1998;
            DstvParameters.MinimumAngleForNotches = 0;
            DstvParameters.MaximumAngleForNotches = 180;
        }

        /// <summary>
        /// The face a tee's cam face is written on: a DSTV tee lies on its flange, so the web
        /// sides are the front and rear flange faces and the top flange is the web.
        /// </summary>
        public static Face CamFaceToDstvTeeFace(Face face)
        {
            switch (face)
            {
                case Face.Web: return Face.FrontFlange;
                case Face.RearWeb: return Face.RearFlange;
                case Face.TopFlange: return Face.Web;
                default: return face;
            }
        }

        /// <summary>
        /// Writes the piece to the file.
        /// </summary>
        public void ProcessPiece(Piece piece, string fileName, ParDstv parameters)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            Func<double, string> n = v => v.ToString("0.00", c);
            List<string> lines = new List<string> { "ST" };
            lines.AddRange(HeaderComments.Select(h => "** " + h));

            string code;
            TALLENEX.DSTV.DstvUtility.ConvertToDSTVShapeCode(piece.Section.Shape, out code);
            Section s = piece.Section;
            double Mitre(IList<double> mitres, int i) => mitres != null && mitres.Count > i ? -mitres[i] : 0;
            lines.AddRange(new[]
            {
                Field(piece.OrderIdentification ?? piece.Contract), Field(piece.DrawingIdentification), Field(piece.PhaseIdentification ?? piece.Mark),
                Field(piece.PieceIdentification ?? piece.Mark), Field(piece.Grade), piece.Quantity.ToString(c), Field(s.StockSize), code,
                n(piece.Length), n(s.Depth), n(s.Width), n(s.FlangeThickness), n(s.WebThickness), n(s.RootRadius), n(piece.Weight), n(piece.Area),
                n(Mitre(piece.WebMitres, 0)), n(Mitre(piece.WebMitres, 1)), n(Mitre(piece.FlangeMitres, 0)), n(Mitre(piece.FlangeMitres, 1))
            }.Select(x => "  " + x));

            if (piece.HoleList.Any(h => !h.IsVirtual && h.ToolType != ToolType.Stamp))
            {
                lines.Add("BO");
                foreach (Hole hole in piece.HoleList.Where(h => !h.IsVirtual && h.ToolType != ToolType.Stamp))
                    lines.Add(HoleLine(hole, n));
            }

            AC.CamDstv.CamDstvPostProcessor contours = new AC.CamDstv.CamDstvPostProcessor();
            AC.CamDstv.ParDstv contourParameters = new AC.CamDstv.ParDstv { MinimumAngleForNotches = parameters.MinimumAngleForNotches, MaximumAngleForNotches = parameters.MaximumAngleForNotches };
            foreach (Profile profile in piece.Profiles.Where(p => p.ProfileTypeSetting == Profile.ProfileType.External || p.ProfileTypeSetting == Profile.ProfileType.Internal))
            {
                if (profile.ProfilePoints.Count < 2)
                    continue;
                DstvContour contour = new DstvContour();
                contours.ProcessContourCompositeCurve(contourParameters, profile, DimensionReference.None, profile.Face, contour);
                lines.Add(contour.TypeOfContour == DstvContour.ContourType.External ? "AK" : "IK");
                foreach (DstvContourPoint p in contour.ContourPoints)
                    lines.Add(string.Format("  {0} {1,10}{2} {3,10} {4,10}", Letter(contour.Face), n(p.X), ReferenceLetter(p.DimensionReference), n(p.Y), n(p.Radius)));
            }

            foreach (Fitting fitting in piece.Fittings)
            {
                foreach (ScribeContour scribe in fitting.Contours)
                {
                    List<DstvScribePoint> points = scribe.ToListOfDstvScribePoints();
                    if (points.Count < 2)
                        continue;
                    lines.Add("KO");
                    foreach (DstvScribePoint p in points)
                        lines.Add(string.Format("  {0} {1,10} {2,10} {3,10}", Letter(PieceFaceToDstv(fitting.Face)), n(p.X), n(p.Y), n(p.Radius)));
                }
                if (!string.IsNullOrEmpty(fitting.MarkName))
                {
                    lines.Add("SI");
                    lines.Add(string.Format("  {0} {1,10}{2} {3,10} {4,10} {5,10} {6}", Letter(PieceFaceToDstv(fitting.Face)), n(fitting.X),
                        ReferenceLetter(fitting.DstvDimensionalReference ?? DimensionReference.None), n(fitting.Y), n(fitting.Angle), n(fitting.Height > 0 ? fitting.Height : 10), fitting.MarkName));
                }
            }

            lines.Add("EN");
            File.WriteAllLines(fileName, lines);
        }

        private static string HoleLine(Hole hole, Func<double, string> n)
        {
            string kind = hole.ToolType == ToolType.PopMark ? "m" : hole.ToolType == ToolType.Countersunk ? "s" : hole.IsSlot ? "l" : "";
            string line = string.Format("  {0} {1,10}{2} {3,10} {4,10}{5} {6,10}", Letter(PieceFaceToDstv(hole.Face)), n(hole.X),
                ReferenceLetter(hole.DimReference ?? DimensionReference.None), n(hole.Y), n(hole.Diameter), kind, n(hole.Depth ?? 0));
            if (hole.IsSlot)
                line += string.Format(" {0,10} {1,10} {2,10}", n(hole.SlotLength), n(hole.SlotHeight), n(hole.SlotAngle));
            return line;
        }

        /// <summary>
        /// The DSTV face of a piece face.
        /// </summary>
        private static Face PieceFaceToDstv(Face face)
        {
            return DstvUtility.DstvFace(face);
        }

        private static string Field(string value)
        {
            return string.IsNullOrEmpty(value) ? "-" : value;
        }

        /// <summary>
        /// The DSTV face letter (v, o, u, h); any face without one is written on the front, v.
        /// </summary>
        private static string Letter(Face dstvFace)
        {
            string letter;
            return EnumUtility.GetEnumDescription(dstvFace, out letter) && letter.Length == 1 ? letter : "v";
        }

        private static string ReferenceLetter(DimensionReference? reference)
        {
            switch (reference)
            {
                case DimensionReference.Toe: return "o";
                case DimensionReference.Spine: return "s";
                case DimensionReference.Heel: return "u";
                default: return "";
            }
        }
    }
}
