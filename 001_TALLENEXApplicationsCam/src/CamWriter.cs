/*
 * Turns a Piece into the lines of a CAM text file and writes them all at once at the end, so
 * nothing reaches disk until every section has been built. Write adds the sections in a fixed
 * order: header, optional user attributes, one contour block per non-empty profile, the hole
 * table, the shape profile, then one block per scribe fitting. Every section formats through
 * shared helpers: Number for invariant values with at most three decimals, Word for single-token
 * text and FaceCode for face letters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Writes a piece as a CAM file, laid out as TALLENEX.StruCam.IO.CamFileStruCad reads it: the
    /// header on fixed lines (labels on the lines between, as blank lines are not counted), user
    /// attributes, a *Contour block per profile, the holes under X-ABS with their references in
    /// their own column, the shape profile and a [ScribeFitting] block per fitting.
    /// </summary>
    public class CamWriter
    {
        /// <summary>
        /// Every number and count is formatted with this culture, so decimal points stay "."
        /// whatever the machine's locale.
        /// </summary>
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private readonly Piece mPiece;

        public CamWriter(Piece piece)
        {
            mPiece = piece;
        }

        /// <summary>
        /// Writes the file; the version is ten times the one in the header (30 is "3.0").
        /// </summary>
        public void Write(string fileName, int version)
        {
            List<string> lines = new List<string>();
            Piece piece = mPiece;

            // The reader turns angles end for end after reading, so they are written turned.
            if (piece.Section.Shape == "RSA")
            {
                // Both turns are applied before any line is built, so the header mitres and the
                // hole rows below carry them.
                piece.SwapWebMitres();
                piece.HolesReverse();
            }

            // A version of 30 becomes "3.0" through the 0.0 format of version / 10.0. Type is ME
            // for a member and FI otherwise, and each text goes through Word so a space inside a
            // value cannot split the header.
            lines.Add(string.Format(Invariant, "CAM Contract = {0} Mark = {1} Revision = {2} Date = {3} Version = {4:0.0} Type = {5}",
                Word(piece.Contract), Word(piece.Mark), Word(piece.Revision), Word(piece.RevisionDate), version / 10.0, piece.Member ? "ME" : "FI"));
            lines.Add("Written by the CAM viewer");
            lines.Add("Piece");
            // Each header value sits on the line after its label; the feed is written as 2 when
            // the piece feeds from the left, else 1.
            Field(lines, "Feed", piece.FeedLeft ? "2" : "1");
            Field(lines, "Quantity", piece.Quantity.ToString(Invariant));
            Field(lines, "Size", Word(piece.Section.StockSize));
            Field(lines, "Grade", Word(piece.Grade));
            Field(lines, "Shape", Word(piece.Section.Shape));
            // Section parameters share one line separated by spaces, and an empty list is written
            // as 0 so the value line is never empty.
            Field(lines, "Section", piece.Section.Parameters.Count > 0 ? string.Join(" ", piece.Section.Parameters.Select(Number)) : "0");
            Field(lines, "Weight/Area", Number(piece.Weight) + " " + Number(piece.Area));
            Field(lines, "Length", Number(piece.Length));
            // Mitre gives 0 for a missing list or index, so a piece with one mitre or none still
            // fills every mitre field.
            Field(lines, "WebMitreStart", Number(Mitre(piece.WebMitres, 0)));
            Field(lines, "WebMitreEnd", Number(Mitre(piece.WebMitres, 1)));
            Field(lines, "FlangeMitres", Number(Mitre(piece.FlangeMitres, 0)) + " " + Number(Mitre(piece.FlangeMitres, 1)));

            // The User block appears only when there are attributes: the label, the count, then
            // one attribute per line.
            if (piece.UserAttributes.Count > 0)
            {
                lines.Add("User");
                lines.Add(piece.UserAttributes.Count.ToString(Invariant));
                lines.AddRange(piece.UserAttributes.Select(Word));
            }

            // Profiles with no points get no block, so a *Contour with a count of zero is never
            // written.
            foreach (Profile profile in piece.Profiles.Where(p => p.ProfilePoints.Count > 0))
            {
                WriteContour(lines, profile.Face, profile.ProfilePoints.Select(p => Corner(p)).ToList());
            }

            WriteHoles(lines, piece, version);
            WriteShapeProfile(lines, piece.ShapeProfileData);

            foreach (Fitting fitting in piece.Fittings)
            {
                lines.Add("[ScribeFitting]");
                // An empty mark name is written as $ so the line is never blank.
                lines.Add(string.IsNullOrEmpty(fitting.MarkName) ? "$" : Word(fitting.MarkName));
                lines.Add("Fittings");
                // The fitting count is always 1 because each block carries a single placement
                // line.
                lines.Add("1");
                lines.Add(string.Join(" ", Number(fitting.X), Number(fitting.Y), Number(fitting.Angle), FaceCode(fitting.Face)));
                lines.Add("Contours");
                // Contours with no edges are dropped before the count is written, so the count
                // matches the blocks that follow and Edges[0] below always exists.
                List<ScribeContour> contours = fitting.Contours.Where(c => c.Edges.Count > 0).ToList();
                lines.Add(contours.Count.ToString(Invariant));
                foreach (ScribeContour contour in contours)
                {
                    lines.Add("R");
                    // The corners are the first edge's start followed by every edge's end, so n
                    // edges give n + 1 corners.
                    List<string> corners = new List<string> { Number(contour.Edges[0].Start.X) + " " + Number(contour.Edges[0].Start.Y) };
                    corners.AddRange(contour.Edges.Select(e => Number(e.End.X) + " " + Number(e.End.Y)));
                    WriteContour(lines, fitting.Face, corners);
                }
            }

            // All lines are built first and written in one call, replacing any existing file.
            File.WriteAllLines(fileName, lines);
        }

        private static void Field(List<string> lines, string label, string value)
        {
            lines.Add(label);
            // An empty value becomes "-" so the value line is never blank.
            lines.Add(string.IsNullOrEmpty(value) ? "-" : value);
        }

        private static void WriteContour(List<string> lines, Face face, List<string> corners)
        {
            lines.Add("*Contour");
            lines.Add(corners.Count.ToString(Invariant));
            lines.Add("Face");
            lines.Add(FaceCode(face));
            lines.AddRange(corners);
        }

        private static string Corner(ProfilePoint point)
        {
            // A corner is x y, then the first bevel's x y when there is bevel data, then the
            // second bevel's when set: two, four or six numbers.
            string corner = Number(point.X) + " " + Number(point.Y);
            if (point.HasBevelData)
            {
                corner += " " + Number(point.FirstBevel.X) + " " + Number(point.FirstBevel.Y);
                if (point.SecondBevel != null)
                    corner += " " + Number(point.SecondBevel.X) + " " + Number(point.SecondBevel.Y);
            }
            return corner;
        }

        /// <summary>
        /// One row per hole: x, face, y, reference letter, diameter, tool, code (tool letter and
        /// direction sign) and, for slots, the slot id shared with a row at the slot's other end.
        /// Web Y from the top edge is written from the other edge, as the reader measures it.
        /// </summary>
        private static void WriteHoles(List<string> lines, Piece piece, int version)
        {
            List<string> rows = new List<string>();
            int slotId = 0;
            // Virtual holes and stamp tools are left out of the table.
            foreach (Hole hole in piece.HoleList.Where(h => !h.IsVirtual && h.ToolType != ToolType.Stamp))
            {
                string slot = string.Empty;
                if (hole.IsSlot && hole.SlotLength > 0)
                {
                    slot = " S" + (++slotId).ToString(Invariant);
                    // The slot angle is in degrees; a slot at (100, 50) of length 40 at 90 degrees
                    // gets a far-end row at (100, 90), since the tiny cosine term rounds away.
                    double angle = hole.SlotAngle * Math.PI / 180;
                    rows.Add(HoleRow(piece, hole, hole.X + hole.SlotLength * Math.Cos(angle), hole.Y + hole.SlotLength * Math.Sin(angle)) + slot);
                }
                // For a slot, inserting one place before the end puts the hole's own row ahead of
                // its far-end row. For a plain hole, slot is empty and the row is simply appended.
                rows.Insert(rows.Count - (slot.Length > 0 ? 1 : 0), HoleRow(piece, hole, hole.X, hole.Y) + slot);
            }
            lines.Add("Holes");
            // The count includes both rows of every slot.
            lines.Add(rows.Count.ToString(Invariant));
            lines.Add("X-ABS Face Y Ref Dia Tool Code");
            lines.AddRange(rows);
        }

        private static string HoleRow(Piece piece, Hole hole, double x, double y)
        {
            bool web = hole.Face == Face.Web || hole.Face == Face.RearWeb;
            // Web Y is written as depth minus y except on angles, so y 30 on a 200 deep section is
            // written as 170.
            double value = web && !piece.IsAAngle() ? piece.Section.Depth - y : y;
            string tool = hole.ToolType == ToolType.PopMark ? "m" : "h";
            // Square gives S, countersunk C, pop mark M and any other tool R, followed by - for a
            // negative direction and + otherwise.
            string code = (hole.ToolType == ToolType.Square ? "S" : hole.ToolType == ToolType.Countersunk ? "C" : hole.ToolType == ToolType.PopMark ? "M" : "R")
                + (hole.HoleDirection == ProfileDirection.Negative ? "-" : "+");
            // The reference column is always written as t.
            return string.Join(" ", Number(x), FaceCode(hole.Face), Number(value), "t", Number(hole.Diameter), tool, code);
        }

        private static void WriteShapeProfile(List<string> lines, ShapeProfile shape)
        {
            // No block is written for a missing shape profile or one with no vertices.
            if (shape == null || shape.NumberOfVertices == 0)
                return;
            lines.Add("[ShapeProfile]");
            lines.Add("Thickness");
            lines.Add(Number(shape.Thickness));
            lines.Add(shape.NumberOfVertices.ToString(Invariant));
            foreach (ShapeProfileVertex v in shape.Vertices)
            {
                lines.Add(string.Join(" ", Number(v.X), Number(v.Y), Number(v.Radius), Word(v.ContourFaceCode), Word(v.HoleFaceCode), Number(v.ContourYOriginX), Number(v.ContourYOriginY),
                    Number(v.ContourYDirectionX), Number(v.ContourYDirectionY), Number(v.HoleYOriginX), Number(v.HoleYOriginY), v.HoleYDirection.ToString(Invariant),
                    v.CentreOrigin.ToString(Invariant), Number(v.PlateThickness), Number(v.MinYBoundary), Number(v.MaxYBoundary), Number(v.SideBoundary)));
            }
            // After the vertices come the profile direction and then 1 or 0 for whether holes are
            // reversed.
            lines.Add(shape.Direction.ToString(Invariant));
            lines.Add(shape.HolesReversed ? "1" : "0");
        }

        private static double Mitre(IList<double> mitres, int index)
        {
            return mitres != null && mitres.Count > index ? mitres[index] : 0;
        }

        /// <summary>T top flange, B bottom flange, F web, R rear web; other faces are written as web.</summary>
        private static string FaceCode(Face face)
        {
            string code = TALLENEX.StruCam.Utility.Utility.GetViewFace(face);
            return string.IsNullOrEmpty(code) ? "F" : code;
        }

        private static string Number(double value)
        {
            // Up to three decimals with trailing zeros dropped: 12.50 gives 12.5, 3.14159 gives
            // 3.142 and 7.0 gives 7.
            return value.ToString("0.###", Invariant);
        }

        /// <summary>A value as one word: spaces become underscores, nothing becomes "-".</summary>
        private static string Word(string value)
        {
            // Surrounding whitespace is trimmed first, then inner spaces and tabs become
            // underscores, so " Grade S355 " is written as Grade_S355.
            return string.IsNullOrWhiteSpace(value) ? "-" : value.Trim().Replace(' ', '_').Replace('\t', '_');
        }
    }
}
