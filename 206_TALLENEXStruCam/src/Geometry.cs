/*
 * Converts a closed ring of bevelled points into Line and Arc pieces appended to a CompositeCurve,
 * and supplies the 2D angle, side and circle helpers it uses. ConvertBevelledPointsToLinesAndArcs
 * merges near-coincident points in place, then labels each point with an ArcVertexType, either
 * from ArcMid and ArcEnd hints or by fitting circles to sliding windows of four points. If the
 * labels describe one closed arc, CreateBevelledCircle emits two half arcs. Otherwise, on the
 * unhinted path, MarkArcStartAndEndPoints, CheckSegmentsBeforeCurve and CheckSegmentsAfterCurve
 * refine the labels in that order, and on both paths IdentifySegments condenses them into coded
 * markers that BuildFinalListOfPoints turns into pieces. The point list, the label list and the
 * adjustmentNeeded flags are parallel lists shared by index, and the walks over them treat index 0
 * as following the last point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TALLENEX.StruCam
{
	/// <summary>
	/// All members are static and keep no state between calls; data moves only through the lists
	/// and the contour passed in.
	/// </summary>
	public static class Geometry
    {
       
        /// <summary>
        /// Result of SideOfLine. LEFT and RIGHT are judged in a y-up frame while walking from the
        /// line's start to its end; ONLINE also covers lines with near-coincident ends and points
        /// within 0.00001 of the line.
        /// </summary>
        public enum Side { ONLINE, LEFT, RIGHT };

        /// <summary>
        /// Per-point label held in a list parallel to the point list. None is a line vertex, OnArc
        /// lies inside an arc, and StartOfArc and EndOfArc bracket a run of OnArc points.
        /// IdentifySegments writes Invalid over the start and interior of an arc it keeps, so those
        /// points are not picked up again.
        /// </summary>
        public enum ArcVertexType { None, OnArc, StartOfArc, EndOfArc, Invalid, NotSet };

        

        #region Constants
        /// <summary>
        /// Bounds in radians. ANGLE45 is the largest turn allowed in the four-point arc test, and
        /// ANGLE90 is the threshold below which BuildFinalListOfPoints splits an arc in two.
        /// </summary>
        const double ANGLE45 = Math.PI / 4.0;
        const double ANGLE90 = Math.PI / 2.0;
        const double ANGLE180 = Math.PI;
        /// <summary>
        /// Smallest turn, in radians, that still counts as bending in the four-point test; a turn
        /// below it is treated as straight.
        /// </summary>
        const double MINIMUMANGLE = 0.01;
        const double MAXIMUMRADIUS = 150.0;

        const double KTOLER = 0.1;
        /// <summary>
        /// TOLD5 decides collinearity and on-line tests. TOLD2 is the gap below which neighbouring
        /// points merge, and also the angle tolerance used when arcs are extended.
        /// </summary>
        const double TOLD5 = 0.00001;
        const double TOLD2 = 0.01;
        #endregion

        /// <summary>
        /// Returns, in radians within [0, π], the interior angle at firstPoint between the
        /// directions to secondPoint and thirdPoint, using the law of cosines on the triangle's
        /// three side lengths. Example: first (0,0), second (1,0), third (0,1) give sides 1, 1 and
        /// √2, so cos = (1 + 1 − 2) / 2 = 0 and the angle is π/2.
        /// </summary>
        static public double AngleBetweenPoints(Pair firstPoint, Pair secondPoint, Pair thirdPoint)
        {
            double angle;
            
            Pair lineFromFirstPointToSecondPoint = new Pair(secondPoint - firstPoint);
            Pair lineFromFirstPointToThirdPoint = new Pair(thirdPoint - firstPoint);
            Pair lineFromSecondPointToThirdPoint = new Pair(thirdPoint - secondPoint);
					
			double firstPointLength = lineFromFirstPointToSecondPoint.Length;
            double secondPointLength = lineFromFirstPointToThirdPoint.Length;
            double thirdPointLength = lineFromSecondPointToThirdPoint.Length;

            // If either side meeting at firstPoint is shorter than 0.0001 the angle has no
            // direction to measure, so 0 is returned instead of dividing by nearly zero.
            if (Math.Abs(firstPointLength) < 0.0001 || Math.Abs(secondPointLength) < 0.0001)
                angle = 0.0;

            else
            {
                double cosAngle = (firstPointLength * firstPointLength + secondPointLength * secondPointLength - 
                    thirdPointLength * thirdPointLength) / (2.0 * firstPointLength * secondPointLength);
                // Rounding can push the cosine just past ±1, where Math.Acos would give NaN, so
                // the two ends are clamped to 0 and π.
                if (cosAngle >= 1.0)
                    angle = 0.0;
                else if (cosAngle <= -1.0)
                    angle = Math.PI;
                else
                    angle = Math.Acos(cosAngle);
            }
            return angle;     
        }


        /// <summary>
        /// Appends pieces for the closed outline in points to contour.CurveList. The points list is
        /// compacted in place, so the caller's list loses the merged points. Lines and arcs built
        /// from marker pairs take FirstBevel and SecondBevel from their starting point; a full
        /// circle takes point 0's bevels for both halves.
        /// </summary>
        static public void ConvertBevelledPointsToLinesAndArcs(List<BevelPoint> points, CompositeCurve contour)
        {

            // Set when any point carries an ArcEnd hint. It chooses between hint-driven labelling
            // and the geometric circle search further down.
            bool hintHasComplexEdgeType = false;

            if (points.Count < 4)
            {

                for (int thisPoint = 0; thisPoint < points.Count; thisPoint++)
                {
                    int nextPoint = (thisPoint + 1) % points.Count;

                    Line newLine = new Line(points[thisPoint].Pos, points[nextPoint].Pos, points[thisPoint].FirstBevel, points[thisPoint].SecondBevel);
                    contour.CurveList.Add(newLine);
                }

                
                return;
            }
        

            //
            //  Remove close points
            //

            // do we have any complex edge types
            foreach(BevelPoint bp in points)
            {
                if(bp.HintEdgeType == ProfilePoint.EdgeType.ArcEnd)
                {
                    hintHasComplexEdgeType = true;
                }
            }
            

            // Compaction in place: numberOfPoints is the write index and never passes i, so kept
            // points slide left. Each point is still compared with its own successor, except that
            // the last point is compared with whatever now sits at index 0.
            int originalNumberOfPoints = points.Count;
            int numberOfPoints = 0;
            for(int i = 0; i < points.Count; ++i)
            {
                int nextPoint;
                if (i == (points.Count - 1))
                {
                    nextPoint = 0;
                }
                else
                {
                    nextPoint = i + 1;
                }
                bool hintOk = false;

                // check if this is a complex point added in, or it's neighbor
                if(hintHasComplexEdgeType)
                {
                    // With hints present, a point is kept regardless of distance if it or its
                    // predecessor is hinted ArcMid or ArcEnd, so closely spaced arc samples
                    // survive the merge.
                    ProfilePoint.EdgeType neighborThis = points[i == 0 ? (points.Count - 1) : (i - 1)].HintEdgeType;
                    ProfilePoint.EdgeType p = points[i].HintEdgeType;
                    hintOk = neighborThis == ProfilePoint.EdgeType.ArcMid ||
                            neighborThis == ProfilePoint.EdgeType.ArcEnd ||
                            p == ProfilePoint.EdgeType.ArcMid ||
                            p == ProfilePoint.EdgeType.ArcEnd;
                }


                // Otherwise a point is dropped when its successor lies within TOLD2 (0.01). For
                // example, with points at x = 0, 0.005 and 1, the point at 0 is dropped because
                // its successor is only 0.005 away.
                if (((points[nextPoint].Pos - points[i].Pos).Length > TOLD2) || hintOk)
                {
                    points[numberOfPoints] = points[i];
                    numberOfPoints++;
                }
            }
            int pointsRemoved = originalNumberOfPoints - numberOfPoints;
            // Trims the tail left over after compaction. The label and flag lists below are sized
            // from this shortened count.
            points.RemoveRange(numberOfPoints, pointsRemoved);




            //
            //  Find points on Arc
            //

            List<ArcVertexType> arcVertexType = new List<ArcVertexType>(points.Count);
            // Parallel to points: true marks a point that CheckSegmentsBeforeCurve or
            // CheckSegmentsAfterCurve pulled into an arc. BuildFinalListOfPoints reads it to
            // decide which neighbouring line to intersect with the arc's circle.
            List<bool> adjustmentNeeded = new List<bool>();

            for (int i = 0; i < points.Count; ++i)
            {
                arcVertexType.Add(ArcVertexType.None);
            }
            for (int i = 0; i < points.Count; ++i)
            {
                adjustmentNeeded.Add(false);
            }

            // if we have complex edge types, then add them in
            if (hintHasComplexEdgeType)
            {
                // Example: hints [Line, ArcEnd, ArcMid, ArcMid, ArcEnd, Line] give labels [None,
                // StartOfArc, OnArc, OnArc, OnArc, EndOfArc]. Point 1 opens the arc, and point 4,
                // which follows an ArcMid, becomes OnArc and hands EndOfArc to point 5.
                for (int i = 0; i < arcVertexType.Count; ++i)
                {
                    // get neighbors
                    int prev = i == 0 ? points.Count - 1 : (i - 1);
                    int next = (i + 1) % points.Count;

                    // get the points edge type
                    ProfilePoint.EdgeType hintPrev = points[prev].HintEdgeType;
                    ProfilePoint.EdgeType hint = points[i].HintEdgeType;
                    ProfilePoint.EdgeType hintNext = points[next].HintEdgeType;


                    // An ArcEnd point becomes StartOfArc when its predecessor is neither ArcMid
                    // nor ArcEnd, or is ArcEnd followed by ArcMid. Otherwise it becomes OnArc and
                    // its successor EndOfArc. A label written ahead into next can be overwritten
                    // when the loop reaches that point.
                    if (hint == ProfilePoint.EdgeType.ArcEnd)
                    {
                        if (hintPrev == ProfilePoint.EdgeType.ArcMid)
                        {
                            arcVertexType[i] = ArcVertexType.OnArc;
                            arcVertexType[next] = ArcVertexType.EndOfArc;
                        }
                        else if (hintPrev == ProfilePoint.EdgeType.ArcEnd)
                        {
                            if (hintNext == ProfilePoint.EdgeType.ArcMid)
                            {
                                arcVertexType[i] = ArcVertexType.StartOfArc;
                            }
                            else
                            {
                                arcVertexType[i] = ArcVertexType.OnArc;
                                arcVertexType[next] = ArcVertexType.EndOfArc;
                            }
                        }
                        else
                        {
                            arcVertexType[i] = ArcVertexType.StartOfArc;
                        }
                    }
                    else if (hint == ProfilePoint.EdgeType.ArcMid)
                    {
                        // ArcMid only fills a point that is still unlabelled, so an EndOfArc
                        // written ahead by the preceding ArcEnd is kept.
                        if (arcVertexType[i] == ArcVertexType.None)
                        {
                            arcVertexType[i] = ArcVertexType.OnArc;
                        }
                    }
                }

                // Now we need to check if this is a circle
                bool isWeTheCircle = true;
                int countStart = 0;
                int countEnd = 0;

                // The outline counts as one closed arc when every label is OnArc, StartOfArc or
                // EndOfArc and there is exactly one start or exactly one end. It is then built as
                // a full circle and nothing else is emitted.
                foreach (ArcVertexType v in arcVertexType)
                {
                    if(v == ArcVertexType.StartOfArc)
                    {
                        countStart++;
                    }
                    if(v == ArcVertexType.EndOfArc)
                    {
                        countEnd++;
                    }
                    if ((v != ArcVertexType.OnArc) && (v != ArcVertexType.StartOfArc) && (v != ArcVertexType.EndOfArc))
                    {
                        isWeTheCircle = false;
                    }
                }

                if(isWeTheCircle && ((countStart == 1) || (countEnd == 1)))
                {
                    Geometry.CreateBevelledCircle(points, contour);
                    return;
                }
            }
            else
            {
                //
                //  Have a look for RCD 2D data containing points that form a circle, but are not marked as such
                //

                int pts = points.Count;
                // Slides a window of four consecutive points i, thisPoint, p1 and p2 around the
                // outline, with indices wrapping past the end; for example, with 6 points, i = 4
                // gives 5, 0 and 1. The middle pair is marked OnArc when both bends are gentle and
                // both triples fit the same circle.
                for (int i = 0; i < points.Count; ++i)
                {
                    int thisPoint, p1, p2, prev;
                    if (i == 0)
                    {
                        prev = pts - 1;
                    }
                    else
                    {
                        prev = i - 1;
                    }
                    if (i == (pts - 1))
                    {
                        thisPoint = 0;
                        p1 = 1 % pts;
                        p2 = 2 % pts;
                    }
                    else
                        if (i == (pts - 2))
                        {
                            thisPoint = pts - 1;
                            p1 = 0;
                            p2 = 1 % pts;
                        }
                        else
                            if (i == (pts - 3))
                            {
                                thisPoint = pts - 2;
                                p1 = pts - 1;
                                p2 = 0;
                            }
                            else
                            {
                                thisPoint = i + 1;
                                p1 = i + 2;
                                p2 = i + 3;
                            }

                    // The 4 points may not form an arc if they are straight
                    if (points[thisPoint].HintEdgeType != ProfilePoint.EdgeType.Line && points[p1].HintEdgeType != ProfilePoint.EdgeType.Line)
                    {
                        if (arcVertexType[i] != ArcVertexType.OnArc || arcVertexType[prev] != ArcVertexType.OnArc || arcVertexType[thisPoint] != ArcVertexType.NotSet)
                        {
                            // Find the angles between the 3 points
                            double angle1 = AngleBetweenPoints(points[thisPoint].Pos, points[i].Pos, points[p1].Pos);
                            double angle2 = AngleBetweenPoints(points[p1].Pos, points[thisPoint].Pos, points[p2].Pos);


                            // Make sure the angles are not limits
                            angle1 = ANGLE180 - angle1;
                            angle2 = ANGLE180 - angle2;


                            if (angle1 >= MINIMUMANGLE && angle1 <= ANGLE45 && angle2 >= MINIMUMANGLE && angle2 <= ANGLE45)
                            {
                                // Don't want long straight lines together with short lines
                                double lineLength = (points[i].Pos - points[thisPoint].Pos).Length;
                                double lineLength2 = (points[thisPoint].Pos - points[p1].Pos).Length;

                                // A window is skipped when either of the first two segments
                                // exceeds 1.0 and one is more than twice the other. Lengths 3 and
                                // 1 are skipped; 0.9 and 0.3 pass because neither exceeds 1.0.
                                if (!((lineLength > 1.0 || lineLength2 > 1.0) && (lineLength > 2.0 * lineLength2 || lineLength2 > 2.0 * lineLength)))
                                {
                                    double xcentre, ycentre, xcentre2, ycentre2, radius, radius2;
                                    // Both triples must be non-collinear, and their circles must
                                    // agree to within 1.0 in each centre coordinate and in radius.
                                    if (CreateCircleFromThreePoints(points[i].Pos, points[thisPoint].Pos, points[p1].Pos, out xcentre, out ycentre, out radius))
                                    {
                                        if (CreateCircleFromThreePoints(points[thisPoint].Pos, points[p1].Pos, points[p2].Pos, out xcentre2, out ycentre2, out radius2))
                                        {
                                            if ((angle1 <= ANGLE45 && angle2 <= ANGLE45) || (radius <= MAXIMUMRADIUS && radius2 <= MAXIMUMRADIUS))
                                            {
                                                if (Math.Abs(xcentre - xcentre2) < 1.0 &&
                                                    Math.Abs(ycentre - ycentre2) < 1.0 &&
                                                    Math.Abs(radius - radius2) < 1.0)
                                                {
                                                    // Only thisPoint and p1 are marked. i and p2 become
                                                    // arc points only through other windows or through
                                                    // the start and end marking that follows.
                                                    arcVertexType[thisPoint] = ArcVertexType.OnArc;
                                                    arcVertexType[p1] = ArcVertexType.OnArc;
                                                }

                                            }

                                        }

                                    }
                                }
                            }

                        }
                    }
                }
    
                // Check to see if all the points are on arcs,
                // if they are draw a circle with them.
                bool isCircle = true;
                foreach (ArcVertexType v in arcVertexType)
                {
                    if (v != ArcVertexType.OnArc)
                        isCircle = false;
                }

                if (isCircle)
                {
                    Geometry.CreateBevelledCircle(points, contour);
                    return;
                }

                // Order matters: start and end labels must exist before the two checks run,
                // because they look for StartOfArc and EndOfArc to extend arcs outward.
                MarkArcStartAndEndPoints(points, arcVertexType);

                CheckSegmentsBeforeCurve(points, arcVertexType, adjustmentNeeded);
                CheckSegmentsAfterCurve(points, arcVertexType, adjustmentNeeded);

            }
            // OK, now we can figure out the segments
            IdentifySegments(points, arcVertexType, contour, adjustmentNeeded);

        }

        /// <summary>
        /// Walks the labels cyclically from index 0 until it returns to the first index that held
        /// StartOfArc or None. It reduces them to segmentsMarkers, point indices in outline order,
        /// with a code per marker in curveMarker: 1 for a line vertex, 2 and 3 for the start and
        /// end of a kept arc, and 0 for the closing point of a demoted run that wrapped. Example:
        /// labels [N, S, O, O, O, E, N] give markers 0:1, 1:2, 5:3, 6:1.
        /// </summary>
        static void IdentifySegments(List<BevelPoint> points, List<ArcVertexType> vertexType,
                                            CompositeCurve contour, List<bool> adjustmentNeeded)
        {

            int pointCount = points.Count;
            int pointsOnCurve = 0;
            int firstPointOnCurveIndex = -1;
            int lastPointOnCurveIndex = -1;
            int firstPointInList = -1;
            List<int> segmentsMarkers = new List<int>();
            List<int> curveMarker = new List<int>();
            int firstPointInSegment;

            for (firstPointInSegment = 0; firstPointInSegment != firstPointInList; )
            {
                // A StartOfArc opens an arc only while none is open. A StartOfArc met while an arc
                // is open falls to the else branch and closes that arc instead.
                if ((int)vertexType[firstPointInSegment] == (int)ArcVertexType.StartOfArc && firstPointOnCurveIndex == -1)
                {
                    firstPointOnCurveIndex = firstPointInSegment;
                    pointsOnCurve = 1;      // The one above

                    if (firstPointInList == -1)
                    {
                        firstPointInList = firstPointInSegment;
                    }
                }
                else if ((int)vertexType[firstPointInSegment] == (int)ArcVertexType.OnArc && firstPointOnCurveIndex != -1)
                {
                    ++pointsOnCurve;
                }
                else
                {
                    if ((int)vertexType[firstPointInSegment] == (int)ArcVertexType.StartOfArc || (int)vertexType[firstPointInSegment] == (int)ArcVertexType.EndOfArc)
                    {
                        if (firstPointOnCurveIndex != -1)
                        {
                            lastPointOnCurveIndex = firstPointInSegment;
                        }
                    }
                    // A None point becomes a line vertex even while an arc is open, and it does
                    // not close the arc.
                    if ((int)vertexType[firstPointInSegment] == (int)ArcVertexType.None)
                    {
                        segmentsMarkers.Add(firstPointInSegment);
                        curveMarker.Add(1);

                        if (firstPointInList == -1)
                        {
                            firstPointInList = firstPointInSegment;
                        }
                    }
                }

                if (firstPointOnCurveIndex != -1 && lastPointOnCurveIndex != -1)
                {
                    // OK we have a segment, what type should it be?
                    int point = 0;

                    // Runs with fewer than four counted points are demoted. With [N, S, O, O, E,
                    // N], the arc 1..4 counts only 3 points, so points 1 to 3 become None line
                    // markers and point 4 is set to None. Because the index is not advanced, point
                    // 4 is visited again and added as a line marker, giving six lines in all.
                    if (pointsOnCurve < 4)
                    {
                        // Change the vertex points to line

                        // This could all go around again when we reach the end
                        int again = 0;
                        point = firstPointOnCurveIndex;
                        while (point != lastPointOnCurveIndex)
                        {
                            vertexType[point] = ArcVertexType.None;
                            segmentsMarkers.Add(point);
                            curveMarker.Add(1);

                            // The walk wraps from the last index to 0. again records that, so the
                            // closing point is appended after the wrap with code 0.
                            if (point == (points.Count - 1))
                            {
                                point = 0;
                                again = 1;
                            }
                            else
                            {
                                ++point;
                            }
                        }

                        // A closing StartOfArc keeps its label, so that when the same index is
                        // visited again it opens the next arc.
                        if (vertexType[point] != ArcVertexType.StartOfArc)
                        {
                            vertexType[point] = ArcVertexType.None;
                        }

                        firstPointOnCurveIndex = -1;
                        lastPointOnCurveIndex = -1;

                        // Add the end of the above line if needed
                        if (again == 1)
                        {
                            segmentsMarkers.Add(point);
                            curveMarker.Add(0);
                        }
                    }
                    else
                    {
                        // Change the vertex points to invalid 
                        int invalidPoint = firstPointOnCurveIndex;
                        // The arc's start and interior become Invalid so they are not counted
                        // again; the closing point keeps its label.
                        while (invalidPoint != lastPointOnCurveIndex)
                        {
                            vertexType[invalidPoint] = ArcVertexType.Invalid;
                            if (invalidPoint == (points.Count - 1))
                            {
                                invalidPoint = 0;
                            }
                            else
                            {
                                ++invalidPoint;
                            }
                        }

                        segmentsMarkers.Add(firstPointOnCurveIndex);
                        curveMarker.Add(2);          // start of curve marker

                        segmentsMarkers.Add(lastPointOnCurveIndex);
                        curveMarker.Add(3);          // end of curve marker

                        firstPointOnCurveIndex = -1;
                        lastPointOnCurveIndex = -1;
         
                        // The closing index is visited again only when it is a StartOfArc, which
                        // must open the next arc. At the last index it is left in place, and the
                        // next pass wraps it.
                        if (firstPointInSegment != (points.Count - 1) &&
                            (int)vertexType[firstPointInSegment] != (int)ArcVertexType.StartOfArc)
                        {
                            ++firstPointInSegment;
                        }
                    }
                }
                else
                {
                    // At the last index the walk wraps to 0; the loop ends once the index comes
                    // back to firstPointInList.
                    if (firstPointInSegment == (points.Count - 1))
                    {
                        if (firstPointOnCurveIndex != 0)
                        {
                            firstPointInSegment = 0;
                        }
                    }
                    else
                    {
                        ++firstPointInSegment;
                    }
                }
            }
            BuildFinalListOfPoints(points, pointsOnCurve, segmentsMarkers, contour, curveMarker, adjustmentNeeded);
        }


        static void BuildFinalListOfPoints(List<BevelPoint> points, int numberOfSegments, List<int> segmentsMarkers,
                                            CompositeCurve contour, List<int> curveMarker, List<bool> adjustmentNeeded)
        {


            int original = points.Count;
            for (int i = 0; i < segmentsMarkers.Count; ++i)
            {

                if (i == 0)
                {
                    original = segmentsMarkers.Count;
                }

                int nextPoint;
                if (i == (segmentsMarkers.Count - 1))
                {
                    nextPoint = 0;
                }
                else
                {
                    nextPoint = i + 1;
                }

                // The last marker pairs with the first, closing the outline. Consecutive markers
                // on the same point index produce no piece.
                if (segmentsMarkers[i] != segmentsMarkers[nextPoint])
                {
                    if (curveMarker[i] == 1 || curveMarker[nextPoint] == 1)
                    {
                        int firstPoint = segmentsMarkers[i];
                        int nextSegmentMarker = segmentsMarkers[nextPoint];
                        Line newLine = new Line(points[firstPoint].Pos, points[nextSegmentMarker].Pos, points[firstPoint].FirstBevel, points[firstPoint].SecondBevel);

                        contour.CurveList.Add(newLine);

                    }
                    else
                        if (curveMarker[i] == 2)
                        {
                            if (curveMarker[nextPoint] == 3)
                            {
                                int numberOfPointsOnCurve;
                                // Counts points along the arc, allowing for wrap. Start 6 and end
                                // 2 in 8 points give 8 + 2 − 6 = 4; start 1 and end 5 give 4.
                                if (Math.Abs(segmentsMarkers[i]) > Math.Abs(segmentsMarkers[nextPoint]))
                                {
                                    numberOfPointsOnCurve = (points.Count + segmentsMarkers[nextPoint] - segmentsMarkers[i]);
                                }
                                else
                                {
                                    numberOfPointsOnCurve = (segmentsMarkers[nextPoint] - segmentsMarkers[i]);
                                }

                                if (numberOfPointsOnCurve > 0)
                                {
                                    int firstCurvePoint = segmentsMarkers[i];
                                    int nextSegmentMarker = segmentsMarkers[nextPoint];

                                    // The middle sample is the start plus half the count, wrapped.
                                    // Start 6 and count 4 in 8 points give 8, which wraps to 0.
                                    int middlePoint = firstCurvePoint + numberOfPointsOnCurve / 2;
                                    if (middlePoint > (points.Count - 1))
                                    {
                                        middlePoint = middlePoint - points.Count;
                                    }
                                    double xcentre, ycentre, radius;
                                    // The arc's circle passes through its first, middle and last
                                    // samples. If they are collinear, this pair produces no arc.
                                    if (CreateCircleFromThreePoints(points[firstCurvePoint].Pos, points[middlePoint].Pos, points[nextSegmentMarker].Pos, out xcentre, out ycentre, out radius))
                                    {
                                        Pair centre = new Pair(xcentre, ycentre);


                                        // Create the arc
                                        Geometry.Side lside = Geometry.SideOfLine(points[firstCurvePoint].Pos, points[nextSegmentMarker].Pos, points[middlePoint].Pos);
                                        bool isCounterClockwise = false;
                                        if (lside == Geometry.Side.RIGHT)
                                        {
                                            isCounterClockwise = true;
                                        }

                                        // Check the angle if to much then split the arc into 2
                                        if (Geometry.AngleBetweenPoints(points[middlePoint].Pos, points[firstCurvePoint].Pos, points[nextSegmentMarker].Pos) < Geometry.ANGLE90)
                                        {
                                            double xcentre2 = 2.0 * xcentre - points[firstCurvePoint].Pos.X;
                                            double ycentre2 = 2.0 * ycentre - points[firstCurvePoint].Pos.Y;
                                            Pair t = new Pair(xcentre2, ycentre2);

                                            // Splitting is skipped if t falls within TOLD2 of
                                            // either end, which would leave a near-zero arc.
                                            if (new Pair(t - points[firstCurvePoint].Pos).Length > Geometry.TOLD2 && new Pair(points[nextSegmentMarker].Pos - t).Length > Geometry.TOLD2)
                                            {

                                                Arc firstArc = new Arc(points[firstCurvePoint].Pos, t, radius, isCounterClockwise, points[firstCurvePoint].FirstBevel, points[firstCurvePoint].SecondBevel);
                                                // Every arc built here gets its Centre assigned
                                                // explicitly, besides the radius passed to the
                                                // constructor.
                                                firstArc.Centre = centre;
                                                contour.CurveList.Add(firstArc);

                                                Arc secondArc = new Arc(t, points[nextSegmentMarker].Pos, radius, isCounterClockwise, points[firstCurvePoint].FirstBevel, points[firstCurvePoint].SecondBevel);
                                                secondArc.Centre = centre;
                                                contour.CurveList.Add(secondArc);

                                            }
                                            else
                                            {
                                                Arc arc = new Arc(points[firstCurvePoint].Pos, points[nextSegmentMarker].Pos, radius, isCounterClockwise, points[firstCurvePoint].FirstBevel, points[firstCurvePoint].SecondBevel);
                                                arc.Centre = centre;
                                                contour.CurveList.Add(arc);
                                            }
                                        }
                                        else
                                        {
                                            Arc arc = new Arc(points[firstCurvePoint].Pos, points[nextSegmentMarker].Pos, radius, isCounterClockwise, points[firstCurvePoint].FirstBevel, points[firstCurvePoint].SecondBevel);
                                            arc.Centre = centre;
                                            contour.CurveList.Add(arc);
                                        }

                                        // Intersect the neighbouring lines with the arc
                                        List<Pair> intersections = new List<Pair>();
                                        // When adjustmentNeeded is set for an arc end, the line
                                        // from that end to its outside neighbour (the predecessor
                                        // at the start, the successor at the end) is intersected
                                        // with the arc's circle, and the points are gathered in
                                        // the local intersections list.
                                        int adjustmentPointedAt = Math.Abs(segmentsMarkers[i]);

                                        // do start point
                                        if (adjustmentNeeded[adjustmentPointedAt])
                                        {
                                            int lowerPoint;
                                            if (adjustmentPointedAt == 0)
                                            {
                                                lowerPoint = points.Count - 1;
                                            }
                                            else
                                            {
                                                lowerPoint = adjustmentPointedAt - 1;
                                            }

                                            Geometry.LineCircleIntersection(points[adjustmentPointedAt].Pos, points[lowerPoint].Pos, xcentre, ycentre, radius, intersections);
                                        }

                                        // do end point
                                        adjustmentPointedAt = Math.Abs(segmentsMarkers[nextPoint]);
                                        if (adjustmentNeeded[adjustmentPointedAt])
                                        {
                                            int lowerPoint;
                                            if (adjustmentPointedAt == (points.Count - 1))
                                            {
                                                lowerPoint = 0;
                                            }
                                            else
                                            {
                                                lowerPoint = adjustmentPointedAt + 1;
                                            }
                                            intersections.Clear();
                                            Geometry.LineCircleIntersection(points[adjustmentPointedAt].Pos, points[lowerPoint].Pos, xcentre, ycentre, radius, intersections);
                                        }
                                    }
                                }
                            }
                        }
                        else
                            if (curveMarker[i] == 3)
                            {
                                // After an arc end, the span up to the next marker becomes a
                                // straight line carrying the end point's bevels.
                                int firstCurvePoint = segmentsMarkers[i];
                                int nextSegmentMarker = segmentsMarkers[nextPoint];

                                Line newLine = new Line(points[firstCurvePoint].Pos, points[nextSegmentMarker].Pos, points[firstCurvePoint].FirstBevel, points[firstCurvePoint].SecondBevel);
                                contour.CurveList.Add(newLine);
                            }
                }

            }

        }    

        /// <summary>
        /// Intersects the infinite line through startPoint and endPoint with the circle, appending
        /// zero, one or two points to intersections. Coordinates are shifted so the centre is at
        /// the origin; b is the cross product of the shifted end points and r²·a − b² is the
        /// discriminant. Example: the line x = 1 from (1,−2) to (1,2), centre (0,0), radius √2 give
        /// a = 16, b = 4, discriminant 16 and root 4, hence (1,1) and then (1,−1).
        /// </summary>
        static private void LineCircleIntersection(Pair startPoint, Pair endPoint, double xcentre, double ycentre, double radius, List<Pair> intersections)
        {
            Pair c = new Pair( xcentre, ycentre );

            Pair f = startPoint - c;
            Pair d = endPoint - c;
            Pair g = d - f;

            double dx = g.X; double dy = g.Y;
            double a = dx * dx + dy * dy;
            const double TOL = 0.00001;


            // A line whose squared length is under 0.00001 has no usable direction, so nothing is
            // added.
            if (a < TOL)
            {
                //  It is a small line on the arc! No intersection!!
                return;
            }

        
            double b = f.X * d.Y - d.X * f.Y;
            double b2 = radius * radius * a - b * b;

            // A discriminant within 0.01 of zero is treated as a tangent; the single point added
            // is the foot of the perpendicular from the centre to the line.
            if (Math.Abs(b2) < 0.01)
            {
                Pair intersect = new Pair();
                double x1 = b * dy / a;
                double y1 = -b * dx / a;
                intersect.X = x1;
                intersect.Y = y1;
                intersect += c;

                intersections.Add(intersect);
            }

            else if (b2 >= 0.0)
            {
                // Reached for a discriminant of 0.01 or more. A more negative discriminant adds
                // nothing, because the line misses the circle.
                int sign = Math.Sign(dy);
                double root = Math.Sqrt(b2);

                double x = (b * dy + sign * dx * root) / a;
                double y = (-b * dx + Math.Abs(dy) * root) / a;
                Pair t = new Pair(x, y);
                t += c;
                intersections.Add(t);

                x = (b * dy - sign * dx * root) / a;
                y = (-b * dx - Math.Abs(dy) * root) / a;
                Pair t2 = new Pair(x, y);
                t2 += c;
                intersections.Add(t2);

            }
        }

        /// <summary>
        /// Brackets each run of OnArc labels: the point before a run becomes StartOfArc and the
        /// point after it becomes EndOfArc, so arc ends fall on points the window test left
        /// unmarked. prevpt starts from the last label, so a run crossing the end of the list is
        /// seen as continuing at index 0. Example: [N, N, O, O, N, N] becomes [N, S, O, O, E, N].
        /// </summary>
        static private void MarkArcStartAndEndPoints(List<BevelPoint> points, List<ArcVertexType> arcVertexType)
        {
            int npts = arcVertexType.Count;
            ArcVertexType prevpt = arcVertexType[arcVertexType.Count - 1];

            for (int i = 0; i < arcVertexType.Count; ++i)
            {
                if (arcVertexType[i] == ArcVertexType.None && prevpt == ArcVertexType.OnArc)
                {
                    arcVertexType[i] = ArcVertexType.EndOfArc;
                    // prevpt changes only at these transitions, so it tracks whether the walk is
                    // inside a run rather than holding the raw previous label.
                    prevpt = ArcVertexType.None;
                }
                else
                    if (arcVertexType[i] == ArcVertexType.OnArc && prevpt == ArcVertexType.None)
                {
                    if (i == 0)
                    {
                        arcVertexType[npts - 1] = ArcVertexType.StartOfArc;
                    }
                    else
                    {
                        arcVertexType[i - 1] = ArcVertexType.StartOfArc;
                    }
                    prevpt = ArcVertexType.OnArc;
                }
            }
            // A run still open at the last index is closed on that last point when index 0 is None
            // or StartOfArc.
            if (arcVertexType[npts - 1] == ArcVertexType.OnArc)
            {
                if (arcVertexType[0] == ArcVertexType.None || arcVertexType[0] == ArcVertexType.StartOfArc)
                {
                    arcVertexType[npts - 1] = ArcVertexType.EndOfArc;
                }
            }

        }


        /// <summary>
        /// Classifies testPoint against the directed line from startOfLine to endOfLine. Perp is
        /// the cross product of the line direction with the vector from testPoint back to the
        /// start, so a positive value puts the point on the right in a y-up frame. For example,
        /// start (0,0), end (1,0) and test (0,−1) give Perp = 1 and RIGHT. Ends closer than TOLD2
        /// give ONLINE.
        /// </summary>
        static public Side SideOfLine(Pair startOfLine, Pair endOfLine, Pair testPoint)
        {
            Side s = Side.ONLINE;

            if (Math.Abs((startOfLine - endOfLine).Length) < TOLD2)
            {
                s = Side.ONLINE;
            }
            else
            {
                Pair lineFromStart = new Pair(endOfLine - startOfLine);
                double LineLength = lineFromStart.Length;
                if (LineLength > TOLD5) // If the line has zero length, the side is given as ONLINE
                {
                    Pair lineToPoint = new Pair(startOfLine - testPoint);
                    double Perp = lineFromStart.X * lineToPoint.Y - lineFromStart.Y * lineToPoint.X;
                    // |Perp| / LineLength is the perpendicular distance from testPoint to the
                    // line; at 0.00001 or less the point is reported as ONLINE.
                    if (Math.Abs(Perp) / LineLength > TOLD5) // If the point is closer than 1/50,000 times the length of the line, an approximation is used where the side is given as ONLINE
                    {
                        if (Math.Abs(Perp) < TOLD5)
                        {
                            s = Side.ONLINE;
                        }
                        else
                        {
                            if (Perp > 0.0)
                            {
                                s = Side.RIGHT;
                            }
                            else
                            {
                                s = Side.LEFT;
                            }
                        }
                    }
                    else
                    {
                        s = Side.ONLINE;
                    }
                }
            }
            return s;
        }


        /// <summary>
        /// Tries to extend each arc backward by one point, since evenly spaced samples on a circle
        /// have equal interior angles. At a StartOfArc i with a None predecessor prev, an OnArc
        /// successor thisPoint and a non-None p1 after that, prev joins the arc when the angle at
        /// thisPoint matches the angle at i within TOLD2 radians and prev→i is shorter than
        /// i→thisPoint plus 1.0.
        /// </summary>
        static void CheckSegmentsBeforeCurve(List<BevelPoint> points, List<ArcVertexType> vertexType, List<bool> adjustmentNeeded)
        {
            for (int i = 0, pts = points.Count; i < points.Count; ++i)
            {
                if (vertexType[i] == ArcVertexType.StartOfArc)
                {
                    // From the starting point lets have a look for possible arcs before the arc
                    int thisPoint, p1;
                    // Indices wrap: for i = pts − 1, thisPoint is 0 and p1 is 1.
                    if (i == (pts - 1))
                    {
                        thisPoint = 0;
                        p1 = 1;
                    }
                    else
                        if (i == (pts - 2))
                        {
                            thisPoint = pts - 1;
                            p1 = 0;
                        }
                        else
                        {
                            thisPoint = i + 1;
                            p1 = i + 2;
                        }

                    int prev;
                    if (i == 0)
                    {
                        prev = pts - 1;
                    }
                    else
                    {
                        prev = i - 1;
                    }

                    if (vertexType[prev] == ArcVertexType.None && vertexType[thisPoint] == ArcVertexType.OnArc && vertexType[p1] != ArcVertexType.None)
                    {
                        double angle = Geometry.AngleBetweenPoints(points[thisPoint].Pos, points[i].Pos, points[p1].Pos);
                        double angle2 = Geometry.AngleBetweenPoints(points[i].Pos, points[prev].Pos, points[thisPoint].Pos);
                        if (Math.Abs(angle - angle2) < TOLD2)
                        {
                            double lineLength = (points[i].Pos - points[thisPoint].Pos).Length;
                            double arcLength = (points[i].Pos - points[prev].Pos).Length;

                            if (arcLength < (lineLength + 1.0))
                            {
                                // The loop runs forward, so a new start at a lower index is not
                                // examined again, except when i = 0 moves the start to pts − 1.
                                vertexType[i] = ArcVertexType.OnArc;
                                vertexType[prev] = ArcVertexType.StartOfArc;
                                adjustmentNeeded[prev] = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CheckSegmentsBeforeCurve for arc ends. At an EndOfArc i with a None successor,
        /// an OnArc predecessor p1 and a non-None p2 before that, nextPoint joins the arc when the
        /// angle at p1 matches the angle at i within TOLD2 and i→nextPoint is shorter than i→p1
        /// plus 1.0.
        /// </summary>
        static void CheckSegmentsAfterCurve(List<BevelPoint> points, List<ArcVertexType> vertexType, List<bool> adjustmentNeeded)
        {
            for (int pts = points.Count, i = 0; i <= (pts - 1); ++i)
            {
                if (vertexType[i] == ArcVertexType.EndOfArc)
                {

                    int p1, p2;
                    // Indices wrap backward: i = 0 gives p1 = pts − 1 and p2 = pts − 2; i = 1
                    // gives 0 and pts − 1.
                    if (i == 0)
                    {
                        p1 = pts - 1;
                        p2 = pts - 2;
                    }
                    else
                        if (i == 1)
                        {
                            p1 = 0;
                            p2 = pts - 1;
                        }
                        else
                        {
                            p1 = i - 1;
                            p2 = i - 2;
                        }

                    int nextPoint;
                    if (i == pts - 1)
                    {
                        nextPoint = 0;
                    }
                    else
                    {
                        nextPoint = i + 1;
                    }

                    if (vertexType[nextPoint] == ArcVertexType.None && vertexType[p1] == ArcVertexType.OnArc && vertexType[p2] != ArcVertexType.None)
                    {
                        double angle = Geometry.AngleBetweenPoints(points[p1].Pos, points[i].Pos, points[p2].Pos);
                        double angle2 = Geometry.AngleBetweenPoints(points[i].Pos, points[nextPoint].Pos, points[p1].Pos);

                        if (Math.Abs(angle - angle2) < TOLD2)
                        {
                            double arcLength = (points[i].Pos - points[p1].Pos).Length;
                            double lineLength = (points[i].Pos - points[nextPoint].Pos).Length;

                            if (lineLength < (arcLength + 1.0))
                            {
                                // The new EndOfArc at nextPoint is the next index the loop visits,
                                // so an end can keep moving forward over several evenly spaced
                                // points in one pass.
                                vertexType[i] = ArcVertexType.OnArc;
                                vertexType[nextPoint] = ArcVertexType.EndOfArc;
                                adjustmentNeeded[nextPoint] = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds a full circle as two half arcs: one from point 0 to the point diametrically
        /// opposite it, and one back. The centre comes from points 0, n/2 and n-1. Example: with
        /// n = 8, mid is 4. Three points or fewer add nothing.
        /// </summary>
        static void CreateBevelledCircle(List<BevelPoint> points, CompositeCurve contour)
        {
            int n = points.Count;
            if (n > 3)
            {
                int mid = n / 2;
                double xcentre;
                double ycentre;
                double radius;
                if (CreateCircleFromThreePoints(points[0].Pos, points[mid].Pos, points[n - 1].Pos, out xcentre, out ycentre, out radius))
                {
                    // Create the arc
                    Geometry.Side lside = Geometry.SideOfLine(points[0].Pos, points[n - 1].Pos, points[mid].Pos);
                    bool isCounterClockwise = false;
                    if (lside == Geometry.Side.RIGHT)
                    {
                        isCounterClockwise = true;
                    }

                    // start + 2·(centre − start) reflects point 0 through the centre; start (3,4)
                    // and centre (0,0) give (−3,−4).
                    Pair centre = new Pair(xcentre - points[0].Pos.X, ycentre - points[0].Pos.Y);
                    centre = points[0].Pos + 2.0 * centre;

                    Arc circle1 = new Arc(points[0].Pos, centre, radius, isCounterClockwise,
                        points[0].FirstBevel, points[0].SecondBevel);
                    Arc circle2 = new Arc(centre, points[0].Pos, radius, isCounterClockwise,
                        points[0].FirstBevel, points[0].SecondBevel);
                    
                    contour.CurveList.Add(circle1);
                    contour.CurveList.Add(circle2);
                }
            }
        }


        /// <summary>
        /// Finds the circle through three points by solving for the centre relative to firstPair.
        /// dd is the cross product of the two chords from firstPair; |dd| under TOLD5 means the
        /// points are collinear or coincident, so false is returned with every output 0. Example:
        /// (0,0), (2,0) and (0,2) give dd = 4, c = d = 4, centre (1,1) and radius √2.
        /// </summary>
        static public bool CreateCircleFromThreePoints(Pair firstPair, Pair secondPair, Pair thirdPair, out double xcentre, out double ycentre, out double radius)
        {
            xcentre = 0.0;
            ycentre = 0.0;
            radius = 0.0;

            // The cartesian end points of the line from 1st to 2nd points
            double lineY1 = secondPair.Y - firstPair.Y;
            double lineX1 = secondPair.X - firstPair.X;

            // The cartesian end points of the line from 1st to 3rd points
            double lineY2 = thirdPair.Y - firstPair.Y;
            double lineX2 = thirdPair.X - firstPair.X;

            double dd = lineX1 * lineY2 - lineX2 * lineY1;
            if (Math.Abs(dd) < TOLD5)
            {
                return false;
            }

            double dd2 = 0.5 / dd;

            double c = lineX1 * lineX1 + lineY1 * lineY1;
            double d = lineX2 * lineX2 + lineY2 * lineY2;

            xcentre = dd2 * (c * lineY2 - d * lineY1);
            ycentre = dd2 * (d * lineX1 - c * lineX2);
            // The radius is taken while the centre is still relative to firstPair, so it equals
            // the distance from firstPair.
            radius = Math.Sqrt(xcentre * xcentre + ycentre * ycentre);
            xcentre = xcentre + firstPair.X;
            ycentre = ycentre + firstPair.Y;

            return true;
        }


        /// <summary>
        /// Wraps the numeric overload: the MayBe holds the centre on success and is empty when the
        /// radius is too short for the chord.
        /// </summary>
        static public MayBe<Pair> FindCentreFromRadiusAndTwoPoints(PolyLineTriple p1, PolyLineTriple p2, double radius)
        {
            double xcentre = 0.0, ycentre = 0.0;

            if (FindCentreFromRadiusAndTwoPoints(p1.X, p1.Y, p2.X, p2.Y, radius, out xcentre, out ycentre))
            {
                return new MayBe<Pair>(new Pair(xcentre, ycentre));
            }
            else
            {
                return new MayBe<Pair>();
            }
        }


        /// <summary>
        /// This method finds the centre point of an arc given its radius and 2 end points
        ///  x1,y1, x2, y2, radius
        /// </summary>
        public static bool FindCentreFromRadiusAndTwoPoints(double x1, double y1, double x2, double y2, double radius,
            out double xcentre, out double ycentre)
        {
            const double GEOMTOLER = 0.05;
            bool isOk = true;
            xcentre = 0.0;
            ycentre = 0.0;

            // The sign of radius picks the side of the chord the centre lies on; its magnitude is
            // the radius.
            int anticlockwise = radius < 0.0 ? -1 : 1;
            double dx = (x2 - x1);
            double dy = (y2 - y1);
            double A = (dx * dx + dy * dy);


            // A diameter exactly equal to the chord skips this branch and reaches the next one
            // with an offset of 0, which also yields the midpoint.
            if (2.0 * Math.Abs(radius) - Math.Sqrt(A) < 0.0 && (2.0 * Math.Abs(radius) - Math.Sqrt(A)) > -GEOMTOLER)
            {
                // The radius is practically equal to the distance between the 2 points
                // Use the centre of the two points as the centre - allow 0.05mm tolerance.
                xcentre = (0.5 * dx + x1);
                ycentre = (0.5 * dy + y1);
            }
            else if (2.0 * Math.Abs(radius) - Math.Sqrt(A) >= 0.0)
            {
                // B scales the chord vector so that |(dx, dy)|·B = √(r² − (chord/2)²), the
                // distance from the chord midpoint to the centre, and the centre is the midpoint
                // moved along (−dy, dx). Example: (0,0) to (2,0) with radius √2 gives A = 4, B =
                // 0.5 and centre (1,1); radius −√2 gives (1,−1).
                double B = (2.0 * (2.0 * (radius * radius) * A) - A * A);
                B = 0.5 * Math.Sqrt(B) / A;
                double x = (0.5 * dx + x1);
                double y = (0.5 * dy + y1);

                xcentre = x - (anticlockwise) * dy * B;
                ycentre = y + (anticlockwise) * dx * B;
            }
            else
            {
                // This is some error where the radius is too small.
                isOk = false;
            }



            return isOk;
        }

        /// <summary>
        /// Returns, in degrees within [0, 360), the counter-clockwise angle in a y-up frame from
        /// the direction origin→point2 round to origin→point1, which is the clockwise sweep from
        /// point1 to point2. Unlike AngleBetweenPoints, it works in degrees and can exceed 180.
        /// Example: origin (0,0), point1 (0,1) and point2 (1,0) give 90; swapping the two points
        /// gives −90, lifted to 270.
        /// </summary>
        public static double AngleBetweenPointsClockwise(Pair origin, Pair point1, Pair point2)
        {
            // Get vectors pointing from the desired origin towards the points.
            Pair vector1 = point1 - origin;
            Pair vector2 = point2 - origin;

            // Determine the angle using atan2.
            double angle = Math.Atan2(vector1.Y, vector1.X) - Math.Atan2(vector2.Y, vector2.X);

            // Change range from (-PI, +PI) to (0, 2 * PI) to get rid of negative angles.
            if (angle < 0)
                angle += (2.0 * Math.PI);

            // Convert RAD to DEG.
            angle = angle * 180.0 / Math.PI;

            // We are done.
            return angle;
        }
    }
}
