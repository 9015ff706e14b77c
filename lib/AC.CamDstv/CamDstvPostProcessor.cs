using System.Collections.Generic;
using AC.DSTV;
using TALLENEX.StruCam;

namespace AC.CamDstv
{
    /// <summary>
    /// Turns cam piece data into DSTV data.
    /// </summary>
    public class CamDstvPostProcessor
    {
        /// <summary>
        /// The piece's end cuts as the DSTV header holds them (a DSTV cut is the cam mitre's
        /// negative, seen from the world's lead end).
        /// </summary>
        public static void MapMitresToDstv(Piece piece, DstvHeader header)
        {
            header.WebStartMitre = piece.GetWorldDstvLeadMitreWeb();
            header.WebEndMitre = piece.GetWorldDstvTrialMitreWeb();
            header.FlangeStartMitre = piece.GetWorldDstvLeadMitreFlange();
            header.FlangeEndMitre = piece.GetWorldDstvTrialMitreFlange();
        }

        /// <summary>
        /// Fills the DSTV contour with the profile's lines and arcs: a point at each curve start
        /// carrying the radius of an arc to the next point (positive anticlockwise), and the last
        /// curve's end. No corner is written as a notch, whatever the notch settings.
        /// </summary>
        public void ProcessContourCompositeCurve(ParDstv parameters, Profile profile, DimensionReference dimensionReference, Face face, DstvContour dstvContour)
        {
            dstvContour.Face = DstvUtility.DstvFace(face);
            dstvContour.TypeOfContour = profile.ProfileTypeSetting == Profile.ProfileType.Internal ? DstvContour.ContourType.Hole : DstvContour.ContourType.External;

            IList<Curve> curves = profile.ProfileToCompositeCurve().CurveList;
            foreach (Curve curve in curves)
            {
                var arc = curve as Arc;
                dstvContour.ContourPoints.Add(new DstvContourPoint
                {
                    X = curve.GetStartPoint.X, Y = curve.GetStartPoint.Y, Radius = arc != null ? arc.SignedRadius(true) : 0.0,
                    DimensionReference = dimensionReference
                });
            }

            if (curves.Count > 0)
            {
                Pair end = curves[curves.Count - 1].GetEndPoint;
                dstvContour.ContourPoints.Add(new DstvContourPoint { X = end.X, Y = end.Y, DimensionReference = dimensionReference });
            }
        }
    }
}
