/*
 * Reads one piece of a DSTV NC file into a header and lists of holes, contours, marking lines and
 * signatures. Parse walks the lines once and tracks the current block from each two-capital-letter
 * header line. Body lines go straight to a per-block parser, while ST lines are only collected and
 * turned into the header after the walk. Within one block, AK/IK and KO lines extend a single
 * contour that the next block header ends. Every value goes through TryNumber, which splits a
 * number from its lowercase letter suffix, and malformed input throws FormatException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace AC.DSTV
{
    /// <summary>
    /// A piece of a DSTV NC file: the ST header, BO holes, AK/IK contours, KO marking lines and
    /// SI texts. Blocks the reader does not use (PU, KA, ...) are skipped; EN ends the piece.
    /// </summary>
    public class DstvData
    {
        /// <summary>
        /// Parse needs at least this many ST lines, one field each; ParseHeader reads fields 0 to
        /// 19 and ignores any later lines.
        /// </summary>
        private const int HeaderLineCount = 20;
        /// <summary>
        /// A signed decimal with digits on at least one side of the point, then any lowercase
        /// letters: "125.5o" gives 125.5 and "o", "-.5" gives -0.5, while "1e3" or an uppercase
        /// suffix does not match.
        /// </summary>
        private static readonly Regex NumberToken = new Regex(@"^([+-]?(?:\d+\.?\d*|\.\d+))([a-z]*)$");
        /// <summary>
        /// Five whitespace-separated words, then the rest of the line as the signature text, which
        /// may hold spaces or be empty.
        /// </summary>
        private static readonly Regex StampLine = new Regex(@"^\s*(\S+)\s+(\S+)\s+(\S+)\s+(\S+)\s+(\S+)\s*(.*)$");

        /// <summary>
        /// Every list starts empty, so a file without a given block still leaves an empty list
        /// rather than null.
        /// </summary>
        public DstvData()
        {
            Header = new DstvHeader();
            Holes = new List<DstvHole>();
            ExternalContours = new List<DstvContour>();
            InternalContours = new List<DstvContour>();
            MarkContours = new List<DstvScribeContour>();
            StampLists = new List<DstvStamp>();
        }

        public DstvHeader Header { get; set; }
        public List<DstvHole> Holes { get; private set; }
        public List<DstvContour> ExternalContours { get; private set; }
        public List<DstvContour> InternalContours { get; private set; }
        public List<DstvScribeContour> MarkContours { get; private set; }
        public List<DstvStamp> StampLists { get; private set; }

        /// <summary>
        /// Reads a DSTV file; a file that is not DSTV or whose header is malformed throws a
        /// FormatException naming the fault.
        /// </summary>
        public static DstvData Load(string fileName)
        {
            return Parse(File.ReadAllLines(fileName));
        }

        private static DstvData Parse(string[] lines)
        {
            var data = new DstvData();
            var headerLines = new List<string>();
            // Null until the first block header, then the trimmed name of the current block.
            string block = null;
            // The contour and marking line that the current block is adding to; each block header
            // clears them.
            DstvContour contour = null;
            DstvScribeContour scribe = null;

            foreach (string line in lines)
            {
                // Comment lines are dropped before anything else, so one inside the ST block is
                // not counted as a header field.
                if (line.TrimStart().StartsWith("**"))
                {
                    continue;
                }

                // Any line of exactly two capital letters opens a new block, also inside ST,
                // because this test runs before header lines are collected.
                if (IsBlockHeader(line))
                {
                    // Only ST may open the file; a first block with any other name throws.
                    if (block == null && line.Trim() != "ST")
                    {
                        throw new FormatException("Not a DSTV file: it does not start with an ST block.");
                    }

                    block = line.Trim();
                    // Clearing these makes a repeated AK, IK or KO header start a new contour
                    // instead of extending the previous one.
                    contour = null;
                    scribe = null;
                    // Nothing after EN is read, and the loop ends with block set, so the no-ST
                    // check below does not fire.
                    if (block == "EN")
                    {
                        break;
                    }

                    continue;
                }

                if (block == null)
                {
                    // Blank lines before ST are allowed; any other text there means the file is
                    // not DSTV.
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }

                    throw new FormatException("Not a DSTV file: it does not start with an ST block.");
                }

                // Header fields are counted by line, so a blank header line is an empty field.
                if (block == "ST")
                {
                    headerLines.Add(line.Trim());
                    continue;
                }

                if (line.Trim().Length == 0)
                {
                    continue;
                }

                // Blocks without a case here, such as PU or KA, fall through and their lines are
                // dropped.
                switch (block)
                {
                    case "BO":
                        data.Holes.Add(ParseHole(line));
                        break;
                    case "AK":
                    case "IK":
                        // The first line of an AK or IK block creates the contour and files it
                        // under the outer or inner contours; later lines of the same block add
                        // points to it.
                        if (contour == null)
                        {
                            contour = new DstvContour { TypeOfContour = block == "AK" ? DstvContour.ContourType.External : DstvContour.ContourType.Hole };
                            (block == "AK" ? data.ExternalContours : data.InternalContours).Add(contour);
                        }

                        AddContourPoint(contour, line);
                        break;
                    case "KO":
                        if (scribe == null)
                        {
                            scribe = new DstvScribeContour();
                            data.MarkContours.Add(scribe);
                        }

                        AddScribePoint(scribe, line);
                        break;
                    case "SI":
                        data.StampLists.Add(ParseStamp(line));
                        break;
                }
            }

            // Reached for input that is empty or holds only blank and comment lines.
            if (block == null)
            {
                throw new FormatException("Not a DSTV file: it has no ST block.");
            }

            // The header is parsed only after the whole body, so a bad hole or contour line is
            // reported before a bad header.
            ParseHeader(data.Header, headerLines);
            return data;
        }

        private static bool IsBlockHeader(string line)
        {
            // Only trailing blanks are trimmed: " ST" with a leading space is not a block header,
            // while "ST  " is.
            string text = line.TrimEnd();
            return text.Length == 2 && char.IsUpper(text[0]) && char.IsUpper(text[1]);
        }

        private static void ParseHeader(DstvHeader header, List<string> fields)
        {
            if (fields.Count < HeaderLineCount)
            {
                throw new FormatException(string.Format("DSTV header (ST) has {0} of its {1} lines.", fields.Count, HeaderLineCount));
            }

            header.OrderIdentification = fields[0];
            header.DrawingIdentification = fields[1];
            header.PhaseIdentification = fields[2];
            header.PieceIdentification = fields[3];
            header.SteelQuality = fields[4];
            int quantity;
            // Quantity must be a plain integer in the invariant culture: "2.0" or "2x" throws.
            if (!int.TryParse(fields[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out quantity))
            {
                throw new FormatException(string.Format("DSTV header line 6 (quantity): '{0}' is not a whole number.", fields[5]));
            }

            header.Quantity = quantity;
            header.ProfileName = fields[6];
            header.ProfileCode = fields[7];
            // The profile code is kept as text and also mapped to a shape.
            header.Shape = DstvUtility.ShapeFromCode(fields[7]);
            header.Length = HeaderNumber(fields, 8, "length");
            header.ProfileHeight = HeaderNumber(fields, 9, "profile height");
            header.FlangeWidth = HeaderNumber(fields, 10, "flange width");
            header.FlangeThickness = HeaderNumber(fields, 11, "flange thickness");
            header.WebThickness = HeaderNumber(fields, 12, "web thickness");
            header.RootRadius = HeaderNumber(fields, 13, "radius");
            header.WeightPerMetre = HeaderNumber(fields, 14, "weight per metre");
            header.PaintingSurfacePerMetre = HeaderNumber(fields, 15, "painting surface per metre");
            header.WebStartMitre = HeaderNumber(fields, 16, "web start cut");
            header.WebEndMitre = HeaderNumber(fields, 17, "web end cut");
            header.FlangeStartMitre = HeaderNumber(fields, 18, "flange start cut");
            header.FlangeEndMitre = HeaderNumber(fields, 19, "flange end cut");
        }

        private static double HeaderNumber(List<string> fields, int index, string name)
        {
            string suffix;
            double value;
            // A number with a suffix, such as "125.5o", is accepted in body lines but rejected in
            // the header.
            if (!TryNumber(fields[index], out value, out suffix) || suffix.Length > 0)
            {
                // index + 1 is the 1-based line within the ST block, counting blank header lines.
                throw new FormatException(string.Format("DSTV header line {0} ({1}): '{2}' is not a number.", index + 1, name, fields[index]));
            }

            return value;
        }

        private static bool TryNumber(string token, out double value, out string suffix)
        {
            value = 0;
            suffix = string.Empty;
            Match m = NumberToken.Match(token);
            if (!m.Success)
            {
                return false;
            }

            // The invariant culture reads '.' as the decimal point whatever the machine's culture.
            value = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            suffix = m.Groups[2].Value;
            return true;
        }

        private static double Number(string[] tokens, int index, string line, out string suffix)
        {
            double value;
            suffix = string.Empty;
            // A missing trailing value reads as 0 with no suffix, so optional values such as
            // depth, radius and weld preparations need not be written.
            if (index >= tokens.Length)
            {
                return 0;
            }

            if (!TryNumber(tokens[index], out value, out suffix))
            {
                throw new FormatException(string.Format("DSTV line '{0}': '{1}' is not a number.", line.Trim(), tokens[index]));
            }

            return value;
        }

        private static string[] Tokens(string line, int minimum)
        {
            // A null separator array splits at any whitespace, and empty entries are dropped, so a
            // run of blanks or tabs counts as one separator.
            string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length < minimum)
            {
                throw new FormatException(string.Format("DSTV line '{0}' has {1} of its {2} values.", line.Trim(), tokens.Length, minimum));
            }

            return tokens;
        }

        // BO: face, x and its reference letter, y, diameter and its kind letter, depth, and for a
        // slot its length, height and angle.
        private static DstvHole ParseHole(string line)
        {
            // Face, x, y and diameter are required; depth and the slot values default to 0.
            string[] t = Tokens(line, 4);
            string xRef, unused, kind;
            var hole = new DstvHole { Face = DstvUtility.FaceFromLetter(t[0]) };
            hole.X = Number(t, 1, line, out xRef);
            hole.DimensionReference = DstvUtility.ReferenceFromLetter(xRef);
            hole.Y = Number(t, 2, line, out unused);
            // The diameter's letter suffix picks the hole kind: for "22l" the hole is a slot, and
            // words 5 to 7 give its length, height and angle.
            hole.Diameter = Number(t, 3, line, out kind);
            hole.Depth = Number(t, 4, line, out unused);
            switch (kind)
            {
                case "l":
                    hole.TypeOfHole = DstvHole.HoleType.Slot;
                    hole.SlotLength = Number(t, 5, line, out unused);
                    hole.SlotHeight = Number(t, 6, line, out unused);
                    hole.SlotAngle = Number(t, 7, line, out unused);
                    break;
                case "s":
                    hole.TypeOfHole = DstvHole.HoleType.Countersunk;
                    break;
                case "g":
                    hole.TypeOfHole = DstvHole.HoleType.Thread;
                    break;
                case "m":
                    hole.TypeOfHole = DstvHole.HoleType.PunchMark;
                    break;
            }

            return hole;
        }

        // AK/IK: face, x with its reference or notch letter, y, radius, then the weld preparations.
        private static void AddContourPoint(DstvContour contour, string line)
        {
            // Face, x and y are required; radius and weld preparations default to 0.
            string[] t = Tokens(line, 3);
            string xLetter, unused;
            var point = new DstvContourPoint();
            // Set from every line, so the contour keeps the face of its last line.
            contour.Face = DstvUtility.FaceFromLetter(t[0]);
            point.X = Number(t, 1, line, out xLetter);
            // The x suffix is used twice: "t" and "w" mark notches, and the same letter is also
            // passed on as the dimension reference.
            point.Notch = xLetter == "t" ? DstvUtility.NotchType.RF : xLetter == "w" ? DstvUtility.NotchType.BV : DstvUtility.NotchType.Empty;
            point.DimensionReference = DstvUtility.ReferenceFromLetter(xLetter);
            point.Y = Number(t, 2, line, out unused);
            point.Radius = Number(t, 3, line, out unused);
            point.WeldPrepAngle1 = Number(t, 4, line, out unused);
            point.WeldPrepHeight1 = Number(t, 5, line, out unused);
            point.WeldPrepAngle2 = Number(t, 6, line, out unused);
            point.WeldPrepHeight2 = Number(t, 7, line, out unused);
            contour.ContourPoints.Add(point);
        }

        // KO: face, x, y, radius.
        private static void AddScribePoint(DstvScribeContour scribe, string line)
        {
            string[] t = Tokens(line, 3);
            string unused;
            // As for contours, the marking line takes the face of its last point line.
            scribe.Face = DstvUtility.FaceFromLetter(t[0]);
            scribe.MarkPoint.Add(new DstvScribePoint { X = Number(t, 1, line, out unused), Y = Number(t, 2, line, out unused), Radius = Number(t, 3, line, out unused) });
        }

        // SI: face, x with its reference letter, y, angle, letter height, then the text.
        private static DstvStamp ParseStamp(string line)
        {
            // A regex rather than Tokens, so the text after the fifth word keeps its inner spaces.
            Match m = StampLine.Match(line);
            if (!m.Success)
            {
                throw new FormatException(string.Format("DSTV line '{0}' is not a signature (SI) line.", line.Trim()));
            }

            string[] t = { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value, m.Groups[5].Value };
            string xRef, unused;
            var stamp = new DstvStamp { Face = DstvUtility.FaceFromLetter(t[0]) };
            stamp.X = Number(t, 1, line, out xRef);
            stamp.DimensionReference = DstvUtility.ReferenceFromLetter(xRef);
            stamp.Y = Number(t, 2, line, out unused);
            stamp.Angle = Number(t, 3, line, out unused);
            stamp.Height = Number(t, 4, line, out unused);
            // Trimmed, and empty when the line has nothing after the letter height.
            stamp.Text = m.Groups[6].Value.Trim();
            return stamp;
        }
    }
}
