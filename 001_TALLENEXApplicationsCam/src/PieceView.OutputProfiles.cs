/*
 * Converts the piece view's scribes and profile outlines into fittings and profiles on an output
 * StruCam Piece, and computes the shortened-section layout used to display a long piece compactly.
 * Scribe parts become text or contour Fittings, gathered into FittingGroups when the scribe
 * carries weld or layout marking data. Each profile view's face loops become Profiles: either one
 * per loop, or, with seams, a single outline per face with each hole spliced in through a narrow
 * tongue located by GetNearestSegments. On faces measured from the opposite edge, Y is mirrored
 * against the profile view's height. CalculateShortenedSections collects the X extents of all
 * features, then pads, merges and closes the gaps between them until the desired length is met,
 * storing the result in mDrawSections.
 */
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.StruCad;
using TALLENEX.StruCam;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        /// <summary>
        /// Each part of each scribe can yield up to two Fittings: one for a named text mark and one
        /// for a non-empty contour. Both go into outputPiece.Fittings and into the scribe's
        /// FittingGroup. The group itself is output only when it was replaced by a weld or layout
        /// marking group.
        /// </summary>
        private void PrepareScribesForOutput(Piece outputPiece)
        {
            foreach (var scribe in mScribes)
            {
                // The profile view for the scribe's face supplies ProfileSize.Y, which is used
                // when mirroring Y.
                var profile = GetProfileView(scribe.Face);
                // WebFront and BotFlange scribes are mirrored vertically. For example, with a
                // profile height of 200, text at Y 30 is output at Y 170.
                bool bFromBottomRight = (scribe.Face == FaceType.WebFront || scribe.Face == FaceType.BotFlange);
                // The default Unspecified group still collects fittings, but it is dropped at the
                // end unless a marking case below replaces it.
                var fittingGroup = new FittingGroup(FittingGroup.GroupType.Unspecified, null);
                switch (scribe.TypeOfGroup)
                {
                    case Scribe.GroupType.WeldMarking:
                        {
                            // If GroupData is not of the expected type, the as cast gives null and
                            // the group stays Unspecified, so the fittings are output ungrouped.
                            var data = scribe.GroupData as ScribeWWeldMarkingData;
                            if (data != null)
                            {
                                fittingGroup = new FittingGroup(FittingGroup.GroupType.WeldMarking,
                                    new FittingGroupWeldMarkingData(data.WeldGuid, data.PrimaryGuid,
                                        data.SecondaryGuid));
                            }
                            break;
                        }
                    case Scribe.GroupType.LayoutMarking:
                        {
                            var data = scribe.GroupData as ScribeLayoutMarkingData;
                            if (data != null)
                            {
                                fittingGroup = new FittingGroup(FittingGroup.GroupType.LayoutMarking,
                                    new FittingGroupLayoutMarkingData(data.PrimaryGuid,
                                        data.SecondaryGuid));
                            }
                            break;
                        }
                }

                foreach (var part in scribe.Parts)
                {
                    // Parts with null text or an empty name produce no text fitting. The contour
                    // check below is independent, so one part can produce both kinds of fitting.
                    if (part.Text != null && (part.Text.Name != string.Empty))
                    {
                        var fitting = new Fitting();
                        fitting.Face = ConvertFaceType(scribe.Face);
                        fitting.TypeOfProfileMark =
                            (scribe.TypeOfProfileMark == Scribe.ProfileMarkType.Internal)
                                ? Fitting.ProfileMarkType.Internal
                                : Fitting.ProfileMarkType.External;
                        fitting.MarkName = part.Text != null ? part.Text.Name : string.Empty;
                        fitting.X = part.Text.Position.X;
                        if (bFromBottomRight)
                        {
                            // Mirrored Y is the view height minus the text's Y, using the same
                            // rule as the contour branch.
                            fitting.Y = (profile.ProfileSize.Y - part.Text.Position.Y);
                        }
                        else
                        {
                            fitting.Y = part.Text.Position.Y;
                        }
                        fitting.Height = part.Text.Height;
                        fitting.Angle = part.Text.Angle;
                        outputPiece.Fittings.Add(fitting);
                        fittingGroup.AddFitting(fitting);
                    }

                    // A contour with no edges produces no fitting.
                    if (part.Contour.Edges.Count > 0)
                    {
                        var fitting = new Fitting();
                        fitting.Face = ConvertFaceType(scribe.Face);
                        fitting.TypeOfProfileMark =
                            (scribe.TypeOfProfileMark == Scribe.ProfileMarkType.Internal)
                                ? Fitting.ProfileMarkType.Internal
                                : Fitting.ProfileMarkType.External;
                        // Edges are cloned into a new ScribeContour, so the flip below does not
                        // alter the scribe's own contour.
                        var scribeContour = new ScribeContour(outputPiece, part.Contour.Face, part.Contour.DstvDimensionalReference);
                        foreach (var contourEdge in part.Contour.Edges)
                        {
                            scribeContour.AddEdge(contourEdge.Clone());
                        }
                        if (bFromBottomRight)
                        {
                            // Applies the contour's own in-face flip, so the contour matches the Y
                            // mirroring given to text marks on the same faces.
                            scribeContour.FlipInFaceYAxis(flipDirection: false);
                        }
                        fitting.AddContour(scribeContour);
                        outputPiece.Fittings.Add(fitting);
                        fittingGroup.AddFitting(fitting);
                    }
                }
                // Only weld or layout marking scribes with valid data register a group. Their
                // fittings are in outputPiece.Fittings either way.
                if(fittingGroup.TypeOfGroup != FittingGroup.GroupType.Unspecified)
                {
                    outputPiece.FittingGroups.Add(fittingGroup);
                }
            }
        }

        /// <summary>
        /// Emits cut Profiles for each profile view. Dummy views produce none, except that for
        /// plates only the WebRear view produces cuts, whatever its dummy flag. bCreateSeam selects
        /// one merged profile per face instead of one profile per loop.
        /// </summary>
        private void PrepareProfilesForOutput(Piece outputPiece, bool bCreateSeam)
        {
            foreach (var view in mProfileViews)
            {
                var createCut = !view.DummyProfile;
                var faceType = view.FaceType;

                // For plates this assignment replaces the dummy rule entirely.
                if (mOriginalPiece.IsAPlate())
                {
                    createCut = (faceType == FaceType.WebRear);
                }

                if (createCut)
                {
                    var flipVertically = false;

                    // The flip rule depends on section kind: angles flip WebFront and TopFlange,
                    // other non-plate sections flip WebFront and BotFlange (the same faces as
                    // scribes), and plates depend on the display mode.
                    if (mOriginalPiece.IsAAngle())
                    {
                        flipVertically = (faceType == FaceType.WebFront || faceType == FaceType.TopFlange);
                    }
                    else if (mOriginalPiece.IsAPlate())
                    {
                        // For a plate, WebRear is flipped when the view is in Plan mode.
                        flipVertically = (faceType == FaceType.WebRear && (mMode == DisplayMode.Plan)) ||
                                         ((faceType == FaceType.WebFront) && (mMode == DisplayMode.Dstv));
                    }
                    else
                    {
                        flipVertically = (faceType == FaceType.WebFront || faceType == FaceType.BotFlange);
                    }

                    if (bCreateSeam)
                    {
                        for (int i = 0; i < view.SolidGeometry.Faces.Count; i++)
                        {
                            // Seam mode gives one profile per face, with the inner loops merged
                            // into the outer outline.
                            Profile profile = LoopsToProfilesWithSeam(outputPiece, view, i, flipVertically);
                            outputPiece.Profiles.Add(profile);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < view.SolidGeometry.Faces.Count; i++)
                        {
                            Face2D cFace = view.SolidGeometry.Faces[i];
                            for (int iLoop = 0; iLoop < cFace.Loops.Count; iLoop++)
                            {
                                Loop2D loop = cFace.Loops[iLoop];
                                // Each loop's own ProfileType decides whether it is output as
                                // External or Internal.
                                bool bExternal = (loop.ProfileType == TALLENEX.StruCam.Profile.ProfileType.External);
                                Profile cProfile = Loop2DToCamProfile(outputPiece, view, flipVertically, loop, bExternal);
                                outputPiece.Profiles.Add(cProfile);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a StruCam Profile from one loop in reversed winding. Each edge contributes its
        /// start point, or for arcs a set of sampled points. Bevels are kept only when they are
        /// significant. Y is mirrored when flipVertically is set.
        /// </summary>
        private Profile Loop2DToCamProfile(Piece outputPiece, ProfileView profileView, bool flipVertically,
            Loop2D loop, bool bExternal)
        {
            var output = new TALLENEX.StruCam.Profile(outputPiece);
            output.Face = ConvertFaceType(profileView.FaceType);
            if (bExternal)
            {
                output.ProfileTypeSetting = TALLENEX.StruCam.Profile.ProfileType.External;
            }
            else
            {
                output.ProfileTypeSetting = TALLENEX.StruCam.Profile.ProfileType.Internal;
            }

            // Cloning leaves the loop untouched. Flipping each edge and then reversing the list
            // traces the same closed outline backwards: A→B, B→C becomes C→B, B→A.
            List<Edge2D> flippedEdges = new List<Edge2D>();
            foreach (var edge in loop.Edges)
            {
                var flippedEdge = edge.Clone();
                flippedEdge.FlipDirection();
                flippedEdges.Add(flippedEdge);
            }
            flippedEdges.Reverse();

            foreach (var edge in flippedEdges)
            {
                // Only the start vertex is emitted. An edge's end appears as the next edge's
                // start, and the closing point is implied.
                Vector2 currentPoint = edge.StartVertex.Position;
                var tempEdgeType = edge.GetType();

                var bevelA = new Pair(edge.BevelA.AngleDegrees, edge.BevelA.Depth);
                var bevelB = new Pair(edge.BevelB.AngleDegrees, edge.BevelB.Depth);

                // A positive-angle bevel depth is compared against this thickness: the web
                // thickness for web faces, otherwise the flange thickness.
                var sectionThickness = (profileView.FaceType == FaceType.WebFront ||
                                        profileView.FaceType == FaceType.WebRear)
                    ? OriginalPiece.Section.WebThickness
                    : OriginalPiece.Section.FlangeThickness;

                // A bevel is kept when its angle is non-zero and either the angle is negative with
                // a positive depth, or the angle is positive with a depth other than the section
                // thickness. For example, angle 30 with depth 10 against a web of 10 is dropped,
                // while depth 6 is kept.
                var bevelAMatch = (edge.BevelA.AngleDegrees < 0) ? (edge.BevelA.Depth > 0) : (edge.BevelA.Depth != sectionThickness);
                bevelAMatch &= edge.BevelA.AngleDegrees != 0;
                var bevelBMatch = (edge.BevelB.AngleDegrees < 0) ? (edge.BevelB.Depth > 0) : (edge.BevelB.Depth != sectionThickness);
                bevelBMatch &= edge.BevelB.AngleDegrees != 0;

                if (!bevelAMatch)
                {
                    // A rejected bevel is zeroed in both angle and depth, so the point carries no
                    // bevel on that side.
                    bevelA.X = bevelA.Y = 0;
                }

                if (!bevelBMatch)
                {
                    bevelB.X = bevelB.Y = 0;
                }

                if (tempEdgeType == typeof(ArcEdge2D))
                {
                    var arcEdge = (ArcEdge2D) edge;

                    // Arcs are sampled at roughly one segment per 18 degrees, with at least five.
                    // A 90° arc gives 5 segments and a 180° arc gives 10.
                    double increment = 18;

                    int numSegments = System.Convert.ToInt32(arcEdge.AngleDegrees / increment);
                    numSegments = System.Math.Max(numSegments, 5);

                    // Proportions run i/n for i from 0 to n-1. Proportion 1 is not emitted,
                    // because it is the next edge's start point.
                    for (int i = 0; i < numSegments; i++)
                    {
                        double proportion = ((double) i) / (((double) numSegments));
                        Vector2 position = edge.GetPositionAlongEdge(proportion);

                        var profilePoint = new ProfilePoint(outputPiece, output.Face, new Pair(position.X, position.Y),
                            bevelA, bevelB);
                        if (flipVertically)
                        {
                            // A flipped point is mirrored against the view height and also takes
                            // the view's cut dimensional reference. Unflipped points keep what the
                            // ProfilePoint constructor set.
                            profilePoint.Y = profileView.ProfileSize.Y - profilePoint.Y;
                            profilePoint.DstvDimensionalReference = ConvertDimensionalReference(profileView.CutsDimensionalReference);
                        }

                        // The first and last sampled points are tagged StartEnd, and the points
                        // between them Mid.
                        if (i == 0 || i == numSegments - 1)
                        {
                            profilePoint.SourceEdgeType = ProfilePoint.EdgeType.StartEnd;
                        }
                        else
                        {
                            profilePoint.SourceEdgeType = ProfilePoint.EdgeType.Mid;
                        }

                        output.ProfilePoints.Add(profilePoint);
                    }
                }
                else
                {
                    var profilePoint = new ProfilePoint(outputPiece, output.Face,
                        new Pair(currentPoint.X, currentPoint.Y), bevelA, bevelB);
                    if (flipVertically)
                    {
                        profilePoint.Y = profileView.ProfileSize.Y - profilePoint.Y;
                        profilePoint.DstvDimensionalReference = ConvertDimensionalReference(profileView.CutsDimensionalReference);
                    }
                    // Every non-arc edge is emitted as a single Line point.
                    profilePoint.SourceEdgeType = ProfilePoint.EdgeType.Line;
                    output.ProfilePoints.Add(profilePoint);
                }
            }
            return output;
        }

        /// <summary>
        /// Produces one profile for a face. Loop 0 becomes the outline and the other loops become
        /// internal profiles. Each hole is then spliced into the outline as a tongue: an outer
        /// entry point, a hole entry point, every hole point, a hole exit point and an outer exit
        /// point. Holes with no seam position are added to outputPiece as separate profiles.
        /// </summary>
        private Profile LoopsToProfilesWithSeam(Piece outputPiece, ProfileView profileView, int faceIndex, bool flipVertically)
        {
            var output = new TALLENEX.StruCam.Profile(outputPiece);
            output.Face = ConvertFaceType(profileView.FaceType);
            List<Profile> innerCamProfiles = new List<Profile>();

            var face = profileView.SolidGeometry.Faces[faceIndex];
            for (int iLoop = 0; iLoop < face.Loops.Count; iLoop++)
            {
                Loop2D loop = face.Loops[iLoop];
                bool bExternal = true;
                // A face with a single loop returns its outline directly, with no seam work.
                if (iLoop == 0)
                {
                    output = Loop2DToCamProfile(outputPiece, profileView, flipVertically, loop, bExternal);
                    if (face.Loops.Count == 1)
                    {
                        return output;
                    }
                }
                else
                {
                    var profile = new Profile(outputPiece);
                    // Inner loops are converted as Internal, so a hole that cannot be seamed is
                    // still valid as a standalone profile.
                    profile = Loop2DToCamProfile(outputPiece, profileView, flipVertically, loop, false);
                    innerCamProfiles.Add(profile);
                }
            }

            //Assume face.Loops[0] is the outer face
            List<Vector2> externalPoints = new List<Vector2>();
            foreach (var point in output.ProfilePoints)
            {
                Vector2 myPoint = new Vector2(point.X, point.Y);
                externalPoints.Add(myPoint);
            }

            foreach (var internalProfile in innerCamProfiles)
            {
                double paramValue;
                int nearestOuterSegment;
                int nearestInnerSegment;
                // externalPoints is refreshed from output.ProfilePoints before each search, so the
                // indices match the outline with any earlier tongues already inserted.
                externalPoints = output.ProfilePoints.Select(p => new Vector2(p.X, p.Y)).ToList();
                // Returns the outer segment index, the hole segment start index, and the parameter
                // along the outer segment where the hole segment's midpoint projects most closely.
                GetNearestSegments(externalPoints, internalProfile, out paramValue, out nearestOuterSegment,
                    out nearestInnerSegment);
                if (nearestOuterSegment < 0)
                {
                    // No seam position was found, so the hole is output as its own profile.
                    outputPiece.Profiles.Add(internalProfile);
                    continue;
                }

                var seamMidPoint = new Pair(0, 0);
                Pair externalStart, externalEnd;
                // The last index stands for the closing segment, which wraps to point 0.
                if (nearestOuterSegment == output.ProfilePoints.Count - 1)
                {
                    externalStart = output.ProfilePoints[nearestOuterSegment].Point;
                    externalEnd = output.ProfilePoints[0].Point;
                }
                else
                {
                    externalStart = output.ProfilePoints[nearestOuterSegment].Point;
                    externalEnd = output.ProfilePoints[nearestOuterSegment + 1].Point;
                }

                seamMidPoint.X = externalStart.X + paramValue * (externalEnd.X - externalStart.X);
                seamMidPoint.Y = externalStart.Y + paramValue * (externalEnd.Y - externalStart.Y);

                double externalLength = (externalStart - externalEnd).Length;

                // 0.1 divided by the segment length turns an absolute offset of 0.1 into parameter
                // units. On a 50-long segment with paramValue 0.4, the two outer points fall at
                // parameters 0.398 and 0.402, that is 19.9 and 20.1 from the start.
                double seamHalfGap = 0.1/externalLength;
                double seam1Val = externalStart.X + ((paramValue - seamHalfGap))*(externalEnd.X - externalStart.X);
                double seam2Val = externalStart.Y + ((paramValue - seamHalfGap))*(externalEnd.Y - externalStart.Y);
                Pair seam1 = new Pair(seam1Val, seam2Val);
                List<Pair> tongueList = new List<Pair>();
                // tongueList is built in insertion order, starting with the outer entry point.
                tongueList.Add(seam1);

                double seam3Val = externalStart.X + ((paramValue + seamHalfGap))*(externalEnd.X - externalStart.X);
                seam2Val = externalStart.Y + ((paramValue + seamHalfGap))*(externalEnd.Y - externalStart.Y);
                Pair seam3 = new Pair(seam3Val, seam2Val);

                var internalStart = new Pair();
                var internalEnd = new Pair();
                GetSegmentEndPoints(internalProfile, nearestInnerSegment, out internalStart, out internalEnd);

                // The same conversion is applied to the hole segment, placing the hole entry and
                // exit points 0.1 either side of its midpoint.
                externalLength = (internalStart - internalEnd).Length;
                seamHalfGap = 0.1/externalLength;

                double internalOffset = 0.5 + seamHalfGap;
                // Entry uses the point past the midpoint, toward the segment end, so the walk
                // below can continue from the next hole point.
                Pair internal1 = GetPointAtParameter(internalStart, internalEnd, internalOffset);
                tongueList.Add(internal1);

                var iInternalProfile = nearestInnerSegment + 1;
                Pair point;
                // Walks the hole from nearestInnerSegment+1, wrapping to 0, until it is back at
                // that index, so every hole point is emitted once. For 4 points and segment 1, the
                // order is 2, 3, 0, 1.
                do
                {
                    if (iInternalProfile == internalProfile.ProfilePoints.Count)
                    {
                        iInternalProfile = 0;
                    }
                    point = internalProfile.ProfilePoints[iInternalProfile].Point;
                    tongueList.Add(point);
                    iInternalProfile++;
                } while (iInternalProfile != nearestInnerSegment + 1);

                // Exit uses the point before the midpoint, which closes the hole loop next to the
                // entry point.
                internalOffset = 0.5 - seamHalfGap;
                internal1 = GetPointAtParameter(internalStart, internalEnd, internalOffset);
                tongueList.Add(internal1);

                tongueList.Add(seam3);

                // Each point is inserted after the previous one by advancing the index, so the
                // tongue lies in order between the outer segment's start and end points. These
                // points are created without bevel data.
                foreach (Pair pair in tongueList)
                {
                    var profilePoint = new ProfilePoint(outputPiece, output.Face, pair);
                    output.ProfilePoints.Insert(nearestOuterSegment + 1, profilePoint);
                    nearestOuterSegment++;
                }
            }
            return output;
        }

        /// <summary>
        /// For each hole segment, including the closing one, takes its midpoint and tests it
        /// against every outer segment, also including the closing one, with
        /// Functions.PointLineIntersection2D. The nearest candidate whose projection lies more than
        /// 0.5 from both outer endpoints wins. All outputs stay -1 when none qualifies. Both point
        /// lists must be non-empty, because index 0 is read directly.
        /// </summary>
        private static void GetNearestSegments(List<Vector2> externalPoints, Profile cProfile,
            out double paramValue, out int nearestOuterSegmentIndex, out int nearestInternalIndex)
        {
            paramValue = -1;
            double seamX0 = cProfile.ProfilePoints[0].X;
            double seamY0 = cProfile.ProfilePoints[0].Y;
            nearestOuterSegmentIndex = -1;
            nearestInternalIndex = -1;
            double nearestDistance = Double.MaxValue;
            Vector2 outerPoint0 = new Vector2(0, 0);
            Vector2 outerPoint1 = new Vector2(0, 0);

            // The loop runs to Count so that the last pass covers the closing segment from the
            // last point back to point 0.
            for (int iSeamPoint = 1; iSeamPoint <= cProfile.ProfilePoints.Count; iSeamPoint++)
            {
                double seamX1;
                double seamY1;
                if (iSeamPoint == cProfile.ProfilePoints.Count)
                {
                    seamX1 = cProfile.ProfilePoints[0].X;
                    seamY1 = cProfile.ProfilePoints[0].Y;
                }
                else
                {
                    seamX1 = cProfile.ProfilePoints[iSeamPoint].X;
                    seamY1 = cProfile.ProfilePoints[iSeamPoint].Y;
                }
                double midPointX = 0.5*(seamX0 + seamX1);
                double midPointY = 0.5*(seamY0 + seamY1);

                var seamMidPoint = new Vector2(midPointX, midPointY);
                // Each pass restarts the outer walk at point 0, so outer segment iOuterPoint runs
                // from that point to the next, and the last one wraps to point 0.
                outerPoint0 = externalPoints[0]; //last point
                for (int iOuterPoint = 0; iOuterPoint < externalPoints.Count; iOuterPoint++)
                {
                    if (iOuterPoint == externalPoints.Count - 1)
                    {
                        outerPoint1 = externalPoints[0]; //first point
                    }
                    else
                    {
                        outerPoint1 = externalPoints[iOuterPoint + 1];
                    }

                    double lineLength = 20000;
                    double tVal = 0;
                    if (Functions.PointLineIntersection2D(seamMidPoint, outerPoint0, outerPoint1, ref tVal, lineLength))
                    {
                        // tVal from the intersection test places the projected point along the
                        // outer segment.
                        Vector2 pointOnShape = outerPoint0 + tVal*(outerPoint1 - outerPoint0);
                        var distToShapePoint = pointOnShape.DistanceToPoint(seamMidPoint);
                        if (distToShapePoint < nearestDistance)
                        {
                            // The 0.5 clearance keeps the seam away from outer vertices, leaving
                            // room for the ±0.1 tongue points.
                            if ((pointOnShape - outerPoint0).Length > 0.5)
                            {
                                if ((pointOnShape - outerPoint1).Length > 0.5)
                                {
                                    nearestDistance = distToShapePoint;
                                    nearestOuterSegmentIndex = iOuterPoint;
                                    // The recorded hole index is the start of the hole segment
                                    // whose midpoint was tested.
                                    nearestInternalIndex = iSeamPoint - 1;
                                    paramValue = tVal;
                                }
                            }
                        }
                    }
                    outerPoint0 = outerPoint1;
                }
                seamX0 = seamX1;
                seamY0 = seamY1;
            }
        }

        /// <summary>
        /// Linear interpolation: parameter 0 gives startPoint, 1 gives endPoint, and values outside
        /// that range extrapolate.
        /// </summary>
        private Pair GetPointAtParameter(Pair startPoint, Pair endPoint, double parameterValue)
        {
            var x = startPoint.X + parameterValue*(endPoint.X - startPoint.X);
            var y = startPoint.Y + parameterValue*(endPoint.Y - startPoint.Y);
            return new Pair(x, y);
        }

        private static void GetSegmentEndPoints(Profile profile, int segment, out Pair startPoint, out Pair endPoint)
        {
            // The last segment index closes the loop, so its end point wraps to point 0.
            if (segment == profile.ProfilePoints.Count - 1)
            {
                startPoint = profile.ProfilePoints[segment].Point;
                endPoint = profile.ProfilePoints[0].Point;
            }
            else
            {
                startPoint = profile.ProfilePoints[segment].Point;
                endPoint = profile.ProfilePoints[segment + 1].Point;
            }
        }

        public int GetNumClashingHoles()
        {
            return mHoles.Count(x => x.IsClashing());
        }

        /// <summary>
        /// Stores the new length through CalculateShortenedSections before recomputing the layout.
        /// </summary>
        public void UpdateDesiredSectionLength(float desiredLength)
        {
            CalculateShortenedSections(desiredLength);
            CalculateLayout();
        }

        public void RefreshLayout()
        {
            // Recomputes with the last length stored in mDesiredDisplayLength.
            CalculateShortenedSections(mDesiredDisplayLength);
            CalculateLayout();
        }

        public static FaceType ConvertFaceType(Face code)
        {
            return StruCamFaceToFaceType[code];
        }

        /// <summary>
        /// Reverse lookup by linear scan. The first matching key wins, and Face.Unspecified is
        /// returned when no value matches.
        /// </summary>
        public static Face ConvertFaceType(FaceType code)
        {
            foreach (var pair in StruCamFaceToFaceType)
            {
                if (pair.Value == code) return pair.Key;
            }
            return Face.Unspecified;
        }

        private HoleType ConvertHoleType(ToolType holeType)
        {
            return HoleTypeMap[holeType];
        }

        /// <summary>
        /// Null or unlisted references map to Default. The overload below maps Default back to
        /// null, so the two overloads round-trip.
        /// </summary>
        internal static DimensionalReference ConvertDimensionalReference(DimensionReference? reference)
        {
            if (reference != null)
            {
                var value = reference.Value;
                switch (value)
                {
                    case DimensionReference.FromBottom:
                        return DimensionalReference.Bottom;
                    case DimensionReference.FromTop:
                        return DimensionalReference.Top;
                    case DimensionReference.ZeroOffSet:
                        return DimensionalReference.Centre;
                }
            }
            return DimensionalReference.Default;
        }

        internal static DimensionReference? ConvertDimensionalReference(DimensionalReference reference)
        {
            switch (reference)
            {
                case DimensionalReference.Bottom:
                    return DimensionReference.FromBottom;
                case DimensionalReference.Top:
                    return DimensionReference.FromTop;
                case DimensionalReference.Centre:
                    return DimensionReference.ZeroOffSet;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reverse scan of HoleTypeMap. The first match wins, otherwise Unspecified is returned.
        /// </summary>
        private ToolType ConvertHoleType(HoleType holeType)
        {
            foreach (var pair in HoleTypeMap)
            {
                if (pair.Value == holeType) return pair.Key;
            }
            return ToolType.Unspecified;
        }

        private ShapeType GetShapeTypeFromCode(string code)
        {
            // Matching is case-insensitive through ToLower. Three codes map to FlatSection and any
            // other code maps to Unknown. A null code throws a NullReferenceException.
            switch (code.ToLower())
            {
                case "ub":
                    return ShapeType.UniversalBeam;
                case "uc":
                    return ShapeType.UniversalColumn;
                case "rsj":
                    return ShapeType.RolledSteelJoists;
                case "asb":
                    return ShapeType.AsymmetricBeamSection;
                case "rsc":
                    return ShapeType.RolledSteelChannels;
                case "pfc":
                    return ShapeType.ParallelFlangeChannels;
                case "rsa":
                    return ShapeType.RightSquareAngle;
                case "chs":
                    return ShapeType.CircularHollowSection;
                case "rod":
                    return ShapeType.CircularSection;
                case "shs":
                    return ShapeType.SquareHollowSection;
                case "rhs":
                    return ShapeType.RectangularHollowSection;
                case "tee":
                    return ShapeType.TeeSection;
                case "flat":
                case "plt":
                case "flt":
                    return ShapeType.FlatSection;
                default:
                    return ShapeType.Unknown;
            }
        }

        /// <summary>
        /// Builds mDrawSections, the X intervals of the piece that are drawn, with each interval's
        /// offset. Feature extents are padded by DistanceBetweenSections, merged, and then the
        /// smallest gaps are closed until the drawn length reaches desiredLength.
        /// </summary>
        public void CalculateShortenedSections(float desiredLength)
        {
            mDesiredDisplayLength = desiredLength;

            // When shortening is disabled, a single section covers the whole WebFront profile
            // length, with a default offset of 0.
            if (mDisableShortenedSections)
            {
                mDrawSections.Clear();
                DrawSection section = default(DrawSection);
                section.Start = 0;
                section.End = (float) GetProfileView(FaceType.WebFront).ProfileSize.X;
                mDrawSections.Add(section);
                return;
            }

            List<Pair<float, float>> simpleFeatures = new List<Pair<float, float>>();

            // Each bend contributes the X range of its bend axis.
            foreach (var bend in mBends)
            {
                var min = Math.Min((float) bend.BendAxisStart.X, (float) bend.BendAxisEnd.X);
                var max = Math.Max((float) bend.BendAxisStart.X, (float) bend.BendAxisEnd.X);
                simpleFeatures.Add(new Pair<float, float>(min, max));
            }

            foreach (ProfileView view in mProfileViews)
            {
                // Solid edges contribute only when they change Y by more than 0.001, so horizontal
                // edges along the piece add no feature.
                simpleFeatures.AddRange(GetFeatures(view.SolidGeometry));
            }

            foreach (var scribe in mScribes)
            {
                // The tessellated points of all of the scribe's parts are concatenated into one
                // array, and consecutive pairs in it, including the wrap back to the start, each
                // give an X range, horizontal ones included.
                PointF[] contourCombinedPointList = scribe.Parts.SelectMany(x => ((Contour) x.Contour).GetTessellatedPoints()).Select(y => new PointF((float) y.X, (float) y.Y)).ToArray();
                simpleFeatures.AddRange(GetFeaturesIncHorizontal(contourCombinedPointList));
                // Text names starting with "$" are excluded. Other text adds a zero-width feature
                // at its X.
                if (scribe.Text != null && !string.IsNullOrEmpty(scribe.Text.Name) && !scribe.Text.Name.StartsWith("$"))
                {
                    simpleFeatures.Add(new Pair<float, float>((float)scribe.Text.Position.X, (float)scribe.Text.Position.X));
                }
            }

            foreach (var split in mSplits)
            {
                List<Vector2> points = new List<Vector2>();
                foreach (var point in split.Points)
                {
                    points.Add(point.Position);
                }
                PointF[] pntsF = points.Select(x => new PointF((float) x.X, (float)x.Y)).ToArray();
                simpleFeatures.AddRange(GetFeaturesIncHorizontal(pntsF));
            }

            foreach (var hole in mHoles)
            {
                RectangleF bounds = hole.GetBoundingRectangle();
                // Each hole contributes the left and right edges of its bounding rectangle.
                simpleFeatures.Add(new Pair<float, float>(bounds.Left, bounds.Right));
            }

            foreach (Measurement measurement in mMeasurements)
            {
                // Both measurement endpoints become zero-width features.
                simpleFeatures.Add(new Pair<float, float>((float) measurement.StartPosition.X, (float) measurement.StartPosition.X));
                simpleFeatures.Add(new Pair<float, float>((float) measurement.EndPosition.X, (float) measurement.EndPosition.X));
            }

            //simpleFeatures now contains all of the regions of the profile that are important
            //convert these into sections - each section is [f1, f2] where f1 < f2
            //then sort f1 ascending
            for (var i = 0; i < simpleFeatures.Count; i++)
            {
                var feature = simpleFeatures[i];
                // Clamps to [0, mPieceLength] and then pads each side by DistanceBetweenSections.
                // With a length of 1000 and padding 50, a feature at [-10, 120] becomes [0, 120]
                // and then [-50, 170].
                feature.First = (float) Math.Max(0, Math.Min(feature.First, mPieceLength));
                feature.Second = (float) Math.Max(0, Math.Min(feature.Second, mPieceLength));
                feature.First -= DistanceBetweenSections;
                feature.Second += DistanceBetweenSections;
                simpleFeatures[i] = feature;
            }
            simpleFeatures.Sort((x, y) => x.First.CompareTo(y.First));

            //add a section at the start inc. the position [-50,0]
            if (simpleFeatures.Count > 0)
            {
                simpleFeatures.Insert(0, new Pair<float, float>(-DistanceBetweenSections, simpleFeatures[0].First));
                simpleFeatures.Add(new Pair<float, float>(simpleFeatures[simpleFeatures.Count - 1].Second,
                    (float) mPieceLength + DistanceBetweenSections));
            }

            //now iterate over all sections and combine sections that intersect
            for (int i = 0; i < simpleFeatures.Count - 1; i++)
            {
                var feature1 = simpleFeatures[i];
                var feature2 = simpleFeatures[i + 1];

                // Merges when the gap is no more than DistanceBetweenSections. Decrementing i
                // rechecks the merged interval against its new neighbour. With padding 50,
                // [-50,170] and [200,400] merge to [-50,400].
                if (feature1.Second >= feature2.First - DistanceBetweenSections)
                {
                    feature1.Second = Math.Max(feature1.Second, feature2.Second);
                    simpleFeatures[i] = feature1;
                    simpleFeatures.RemoveAt(i + 1);
                    i--;
                }
            }

            //calculate length of all sections
            var totalLength = simpleFeatures.Sum(x => x.Second - x.First);
            totalLength -= DistanceBetweenSections*2; //subtract empty space we added as [-50, 0] and [totalLength, totalLength + 50]

            // Greedily closes the smallest remaining gap while doing so keeps totalLength within
            // desiredLength. Otherwise the remaining length is spread over the gaps and the loop
            // ends.
            while (totalLength < desiredLength)
            {
                //find the two sections with the smallest distance between them, and combine them into one section

                float smallestDistance = 0;
                int smallestDistanceIndex = -1;
                for (int i = 0; i < simpleFeatures.Count - 1; i++)
                {
                    var featureA = simpleFeatures[i];
                    var featureB = simpleFeatures[i + 1];

                    var gap = new Pair<float, float>(featureA.Second, featureB.First);
                    var gapLength = gap.Second - gap.First;
                    // The first gap always becomes the initial candidate, through the -1 check.
                    if (gapLength < smallestDistance || smallestDistanceIndex == -1)
                    {
                        smallestDistance = gapLength;
                        smallestDistanceIndex = i;
                    }
                }

                // A single remaining section has no gap to close.
                if (smallestDistanceIndex == -1)
                {
                    break;
                }

                if (totalLength + smallestDistance <= desiredLength)
                {
                    var feature = simpleFeatures[smallestDistanceIndex];
                    feature.Second = simpleFeatures[smallestDistanceIndex + 1].Second;
                    simpleFeatures[smallestDistanceIndex] = feature;
                    simpleFeatures.RemoveAt(smallestDistanceIndex + 1);
                    totalLength += smallestDistance;
                }
                else
                {
                    //add a little margin inbetween each section to make the total length match desiredLength

                    var numGaps = simpleFeatures.Count - 1;
                    // Each gap grows on both sides, so the total grows by exactly desiredLength
                    // minus totalLength. A shortfall of 30 across 3 gaps gives 5 per side.
                    var gapLength = (desiredLength - totalLength) / (2*numGaps);

                    for (int i = 0; i < simpleFeatures.Count; i++)
                    {
                        var section = simpleFeatures[i];
                        if (i > 0)
                        {
                            section.First -= gapLength;
                        }
                        if (i < simpleFeatures.Count - 1)
                        {
                            section.Second += gapLength;
                        }
                        simpleFeatures[i] = section;
                    }

                    break;
                }
            }

            //Create the mDrawSections structure
            //Each section also holds its offset along the total length
            mDrawSections.Clear();
            // Offset accumulates the gap lengths skipped before each section, reduced by
            // DistanceBetweenSections per gap when section lines are shown. For sections [-50,400]
            // and [900,1500], the second offset is 500, or 450 with lines.
            float sectionOffset = 0;
            float lastEnd = 0;
            foreach (var sect in simpleFeatures)
            {
                DrawSection newSection;
                newSection.Start = sect.First;
                newSection.End = sect.Second;

                // While lastEnd is still 0 the section is treated as the first, and its offset
                // stays 0.
                if (lastEnd != 0)
                {
                    sectionOffset += newSection.Start - lastEnd;

                    if (mDisplaySectionLines)
                    {
                        sectionOffset -= DistanceBetweenSections*1.0f;
                    }
                }

                newSection.Offset = sectionOffset;

                mDrawSections.Add(newSection);

                lastEnd = newSection.End;
            }
        }

        /// <summary>
        /// Treats points as a closed polyline, wrapping from the last point to the first, and
        /// yields the X range of each segment whose Y change exceeds 0.001.
        /// </summary>
        private IEnumerable<Pair<float, float>> GetFeatures(PointF[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                int point1 = i;
                int point2 = (i + 1)%points.Length;

                PointF start = points[point1];
                PointF end = points[point2];

                if (Math.Abs(start.Y - end.Y) > 0.001)
                {
                    yield return new Pair<float, float>(Math.Min(start.X, end.X), Math.Max(start.X, end.X));
                }
            }
        }

        /// <summary>
        /// Used to extract lines for only contours. Will include any straight lines horizontally
        /// in addition to the full line data.
        /// </summary>
        private IEnumerable<Pair<float, float>> GetFeaturesIncHorizontal(PointF[] points)
        {
            // Every segment, including the closing one, yields its X range. An empty array yields
            // nothing.
            for (int i = 0; i < points.Length; i++)
            {
                int point1 = i;
                int point2 = (i + 1) % points.Length;

                PointF start = points[point1];
                PointF end = points[point2];

                yield return new Pair<float, float>(Math.Min(start.X, end.X), Math.Max(start.X, end.X));
            }
        }

        /// <summary>
        /// Uses only each edge's start and end vertices, so an arc contributes the X range of its
        /// chord. As with the point overload, near-horizontal edges are skipped.
        /// </summary>
        private IEnumerable<Pair<float, float>> GetFeatures(Solid2D solid)
        {
            foreach (Face2D face in solid.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        Vector2 start = edge.StartVertex.Position;
                        Vector2 end = edge.EndVertex.Position;

                        if (Math.Abs(start.Y - end.Y) > 0.001)
                        {
                            yield return new Pair<float, float>((float) Math.Min(start.X, end.X), (float) Math.Max(start.X, end.X));
                        }
                    }
                }
            }
        }

        private Vector2 GetShapeProfileSize()
        {
            var shapeProfile = mOriginalPiece.ShapeProfileData;
            // Minimum and maximum start at zero, so the box always includes the origin. Vertices
            // (10,5) and (60,40) give a size of (60,40), and missing shape data gives zero.
            var minimum = Vector2.Zero;
            var maximum = Vector2.Zero;
            if (shapeProfile != null)
            {
                foreach (var vertex in shapeProfile.Vertices)
                {
                    minimum.X = Math.Min(vertex.X, minimum.X);
                    minimum.Y = Math.Min(vertex.Y, minimum.Y);
                    maximum.X = Math.Max(vertex.X, maximum.X);
                    maximum.Y = Math.Max(vertex.Y, maximum.Y);
                }
            }
            return maximum - minimum;
        }
    }
}
