/*
 * Builds a cam piece from one piece of DSTV data. The data comes either from the constructor or
 * from Read, which loads a file; one of them must run before Process. Process copies the ST header
 * into the piece and its section, then turns holes into Hole objects, outer and inner contours
 * into profiles, marking lines into scribed fittings and signed texts into text fittings. Every
 * face goes through DstvUtility.PieceFace, so a DSTV top face becomes the web, for example.
 */
using System.Collections.Generic;
using AC.DSTV;
using TALLENEX.StruCam;

namespace AC.DstvReader
{
    /// <summary>
    /// Reads a DSTV file and makes a cam piece of it.
    /// </summary>
    public class Reader
    {
        public Reader()
        {
        }

        public Reader(DstvData dstvData)
        {
            DstvPiece = dstvData;
        }

        /// <summary>
        /// The DSTV data read, or given.
        /// </summary>
        public DstvData DstvPiece { get; private set; }

        public void Read(string fileName)
        {
            // Replaces any data given to the constructor.
            DstvPiece = DstvData.Load(fileName);
        }

        /// <summary>
        /// The cam piece of the DSTV data: identification, section, mitres (a DSTV cut is the
        /// cam mitre's negative), holes, contours as profiles, KO lines as scribed fittings and
        /// SI texts as text fittings.
        /// </summary>
        public Piece Process()
        {
            DstvHeader h = DstvPiece.Header;
            var piece = new Piece();
            // The order identification fills both the contract and the order identification, and
            // the phase identification fills both the mark and the phase.
            piece.Contract = h.OrderIdentification;
            piece.OrderIdentification = h.OrderIdentification;
            piece.DrawingIdentification = h.DrawingIdentification;
            piece.Mark = h.PhaseIdentification;
            piece.PhaseIdentification = h.PhaseIdentification;
            piece.PieceIdentification = h.PieceIdentification;
            piece.Grade = h.SteelQuality;
            piece.Quantity = h.Quantity;
            piece.Length = h.Length;
            piece.Weight = h.WeightPerMetre;
            piece.Area = h.PaintingSurfacePerMetre;

            // Known profile codes map back to the first cam shape listed for them, so "I" gives
            // "UB"; an unknown code is kept as the shape name.
            piece.Section = new Section(DstvUtility.ConvertFromDSTVShapeCode(h.ProfileCode));
            piece.Section.StockSize = h.ProfileName;
            // Process fills the parameters in this order: height, flange width, flange thickness,
            // web thickness, root radius.
            piece.Section.Parameters = new List<double> { h.ProfileHeight, h.FlangeWidth, h.FlangeThickness, h.WebThickness, h.RootRadius };
            // The signs flip between the two conventions, so a DSTV web start mitre of 5 gives -5.
            piece.WebMitres = new List<double> { -h.WebStartMitre, -h.WebEndMitre };
            piece.FlangeMitres = new List<double> { -h.FlangeStartMitre, -h.FlangeEndMitre };

            foreach (DstvHole dstvHole in DstvPiece.Holes)
            {
                piece.HoleList.Add(MakeHole(piece, dstvHole));
            }

            foreach (DstvContour contour in DstvPiece.ExternalContours)
            {
                // External contours go in before internal ones, so the profile list keeps that
                // order.
                piece.Profiles.Add(MakeProfile(piece, contour, Profile.ProfileType.External));
            }

            foreach (DstvContour contour in DstvPiece.InternalContours)
            {
                piece.Profiles.Add(MakeProfile(piece, contour, Profile.ProfileType.Internal));
            }

            // True when the DSTV data has at least one external contour.
            piece.HasExternalContours = DstvPiece.ExternalContours.Count > 0;

            foreach (DstvScribeContour scribe in DstvPiece.MarkContours)
            {
                // Each marking point gives only its X and Y to the profile.
                var profile = new Profile(piece) { Face = DstvUtility.PieceFace(scribe.Face), ProfileTypeSetting = Profile.ProfileType.Scribe };
                foreach (DstvScribePoint p in scribe.MarkPoint)
                {
                    profile.ProfilePoints.Add(new ProfilePoint(piece, profile.Face, new Pair(p.X, p.Y)));
                }

                // Each marking line becomes a fitting of its own, holding one scribe contour.
                var fitting = new Fitting { Face = profile.Face };
                fitting.Contours.Add(new ScribeContour(profile));
                piece.Fittings.Add(fitting);
            }

            foreach (DstvStamp stamp in DstvPiece.StampLists)
            {
                // Each text becomes a fitting whose MarkName holds the text.
                piece.Fittings.Add(new Fitting
                {
                    Face = DstvUtility.PieceFace(stamp.Face), MarkName = stamp.Text, X = stamp.X, Y = stamp.Y, Angle = stamp.Angle,
                    Height = stamp.Height, DstvDimensionalReference = stamp.DimensionReference
                });
            }

            return piece;
        }

        private static Hole MakeHole(Piece piece, DstvHole dstvHole)
        {
            var hole = new Hole(piece)
            {
                Face = DstvUtility.PieceFace(dstvHole.Face), X = dstvHole.X, Y = dstvHole.Y, Diameter = dstvHole.Diameter,
                DimReference = dstvHole.DimensionReference, ToolType = ToolType.Regular
            };
            // A depth of zero or less leaves the hole's own depth unchanged.
            if (dstvHole.Depth > 0)
            {
                hole.Depth = dstvHole.Depth;
            }

            // Only slots and countersinks change the hole; thread and plain holes stay regular.
            switch (dstvHole.TypeOfHole)
            {
                case DstvHole.HoleType.Slot:
                    hole.IsSlot = true;
                    hole.SlotLength = dstvHole.SlotLength;
                    hole.SlotHeight = dstvHole.SlotHeight;
                    hole.SlotAngle = dstvHole.SlotAngle;
                    break;
                case DstvHole.HoleType.Countersunk:
                    hole.ToolType = ToolType.Countersunk;
                    break;
            }

            // This check runs after the switch, so it overrides it: a countersink with diameter
            // 0.0005, below 0.001, still becomes a pop mark.
            if (dstvHole.IsAPopMark())
            {
                hole.ToolType = ToolType.PopMark;
            }

            return hole;
        }

        private static Profile MakeProfile(Piece piece, DstvContour contour, Profile.ProfileType type)
        {
            var profile = new Profile(piece) { Face = DstvUtility.PieceFace(contour.Face), ProfileTypeSetting = type };
            foreach (DstvContourPoint p in contour.ContourPoints)
            {
                var point = new ProfilePoint(piece, profile.Face, new Pair(p.X, p.Y)) { DstvDimensionalReference = p.DimensionReference };
                // Both bevels are set when either angle is nonzero: angle 30 and 0 give FirstBevel
                // (30, height 1) and SecondBevel (0, height 2).
                if (p.WeldPrepAngle1 != 0 || p.WeldPrepAngle2 != 0)
                {
                    point.FirstBevel = new Pair(p.WeldPrepAngle1, p.WeldPrepHeight1);
                    point.SecondBevel = new Pair(p.WeldPrepAngle2, p.WeldPrepHeight2);
                }

                profile.ProfilePoints.Add(point);
            }

            return profile;
        }
    }
}
