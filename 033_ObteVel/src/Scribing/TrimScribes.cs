using System.Collections.Generic;
using System.Linq;
using AC.DSTV;

namespace ObteVel.Scribing
{
    /// <summary>
    /// This class basically wraps up the process of trimming scribes at the edges of the profile.
    /// </summary>
    public class TrimScribes
    {
        public TrimScribes()
        {
        }

        /// <summary>
        /// Trim the dstv scribes. , this just acts as a wrapper if all a client needs
        /// to do is provide the dstvData, everything else is paded into that
        /// </summary>
        public List<DstvScribeContour> TrimScribeContours(DstvData dstvData, DstvHeader header, double TOOLWIDTH, double ENDTOLERANCE)
        {
            // The contours are copied so that trimming never touches the list held by dstvData.
            List<DstvScribeContour> originalScribeContours = dstvData.MarkContours.ToList();

            // X is trimmed first and Y second, so the Y pass only works on pieces already clipped
            // to the length.
            List<DstvScribeContour> whileTrimmedXaxis = TrimBoundaries(
                TrimDstvScribeContour.CoordinateAxis.XAxis, header, originalScribeContours, TOOLWIDTH, ENDTOLERANCE);

            List<DstvScribeContour> entirelyTrimmed = TrimBoundaries(
                TrimDstvScribeContour.CoordinateAxis.YAxis, header, whileTrimmedXaxis, TOOLWIDTH, ENDTOLERANCE);

            return entirelyTrimmed;
        }

        /// <summary>
        /// Trim to the upper and lower boundaries
        /// This is used to make sure the ends are clear of scribe lines, that may
        /// have gone off the end.
        /// </summary>
        private List<DstvScribeContour> TrimBoundaries(
            TrimDstvScribeContour.CoordinateAxis coordinateAxis, DstvHeader header,
            List<DstvScribeContour> originalScribeContours, double toolDiameter, double edgeTolerance)
        {
            // The lower bound is trimmed before the upper, and each pass may split one contour
            // into several.
            List<DstvScribeContour> trimmedFromLower = TrimLowerBoundary(coordinateAxis, header, originalScribeContours, toolDiameter, edgeTolerance);

            List<DstvScribeContour> trimmedFromUpper = TrimUpperBoundary(coordinateAxis, header, trimmedFromLower, toolDiameter, edgeTolerance);

            return trimmedFromUpper;
        }

        /// <summary>
        /// This trims a set of scribes from the upper boundary, depending on the axis that is passed in.
        /// That is the X or Y axis.
        /// </summary>
        private static List<DstvScribeContour> TrimUpperBoundary(TrimDstvScribeContour.CoordinateAxis coordinateAxis, DstvHeader header, List<DstvScribeContour> originalScribeContours, double toolDiameter, double edgeTolerance)
        {
            List<DstvScribeContour> trimmedScribe = new List<DstvScribeContour>();

            foreach (var scribeContour in originalScribeContours)
            {
                // The coordinate system comes from the header shape, so every contour in one call
                // gets the same kind of limits.
                var coordSystem = CoordinateSystem.FactoryShapeChoice.GetShapeObject(header);

                // Grab the limit for the upper axis
                double limit;
                // Along X the upper limit depends on the piece length; along Y it depends on the
                // face extent.
                if (TrimDstvScribeContour.CoordinateAxis.XAxis == coordinateAxis)
                {
                    limit = coordSystem.ScribeRightLimit(scribeContour.Face, header.Length, toolDiameter, edgeTolerance);
                }
                else
                {
                    limit = coordSystem.ScribeTopLimit(scribeContour.Face, toolDiameter, edgeTolerance);
                }

                // Set and Trim
                var trimScribeParams = new TrimDstvScribeContour.TrimScribeParams(
                    limit, coordinateAxis, TrimDstvScribeContour.Direction.LestThan);
                // One input contour may give back zero, one or several pieces, and they are all
                // collected.
                var trimScribeContours = TrimDstvScribeContour.TrimScribe(trimScribeParams, scribeContour, header.Shape);
                trimmedScribe.AddRange(trimScribeContours);
            }
            return trimmedScribe;
        }

        /// <summary>
        /// This trims a set of scribes from the lower boundary, depending on the axis that is passed in.
        /// That is the X or Y axis.
        /// </summary>
        private static List<DstvScribeContour> TrimLowerBoundary(TrimDstvScribeContour.CoordinateAxis coordinateAxis, DstvHeader header, List<DstvScribeContour> originalScribeContours, double toolDiameter, double edgeTolerance)
        {
            List<DstvScribeContour> trimmedScribe = new List<DstvScribeContour>();

            foreach (var scribeContour in originalScribeContours)
            {
                // The lower limits come from the edge tolerance; the tool diameter is passed on to
                // the coordinate system.
                var coordSystem = CoordinateSystem.FactoryShapeChoice.GetShapeObject(header);
                double lowerLimit;

                if (TrimDstvScribeContour.CoordinateAxis.XAxis == coordinateAxis)
                {
                    // X-Axis handling
                    lowerLimit = coordSystem.ScribeLeftLimit(scribeContour.Face, toolDiameter, edgeTolerance);
                }
                else
                {
                    // Y-Axis handling.
                    lowerLimit = coordSystem.ScribeBottomLimit(scribeContour.Face, toolDiameter, edgeTolerance);
                }

                // Perform Trimming operation
                var trimScribeParams = new TrimDstvScribeContour.TrimScribeParams(
                    lowerLimit, coordinateAxis, TrimDstvScribeContour.Direction.GreaterThan);
                List<DstvScribeContour> trimmedScribeContour =
                    TrimDstvScribeContour.TrimScribe(trimScribeParams, scribeContour, header.Shape);

                trimmedScribe.AddRange(trimmedScribeContour);
            }

            return trimmedScribe;
        }
    }
}
