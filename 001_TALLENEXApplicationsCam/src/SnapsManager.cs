using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The manager holds per-profile snap state between queries, such as recent reference points
    /// and the last profile. Use one instance per PieceView.
    /// </summary>
    public class SnapsManager
    {
        // Number of reference points to keep track off for projection snaps
        private const int MaxReferencePoints = 5;

        // The PieceView we are snapping to, and it's current profile being viewed
        private PieceView mPieceView;
        private ProfileView mProfileView;
        private ProfileView mPreviousProfileView;

        // The position we are snapping from (if applicable).  Can be null if this is
        // the first snap of a wizard for example
        private Vector2? mOriginalPosition;

        // The position we are snapping too
        private Vector2 mPosition;

        // Snap reference lines
        private Vector2? mHorizontalReference;
        private Vector2? mVerticalReference;
        private Vector2? mPerpendicularReference;

        // The snap type
        private SnapType mSnapType;

        // We keep a fixed list of reference snap lines, and only check the most recent
        // will want to cull any references that we shifted perpendicular to when a vertex
        // was selected.  However, if we shift perpendicular to a reference vertex, we
        // preserve that point so that we can snap perpendicular to it again.
        private List<Vector2> mReferencePoints = new List<Vector2>();

        // The snaps which are currently enabled at any one time
        private SnapFlags mEnabledSnaps = SnapFlags.All;

        // A flag to ignore line segements that we are currently modifying
        private bool mIgnoreSelected;

        public SnapsManager(PieceView pieceView)
        {
            mPieceView = pieceView;
        }

        public SnapFlags EnabledSnaps
        {
            get => mEnabledSnaps;
            set => mEnabledSnaps = value;
        }

        private Vector2 GetClosestPoint(Vector2 position, List<Vector2> snapPoints)
        {
            // Callers always pass a non-empty list. First would throw on an empty one. Ties keep
            // list order, because OrderBy is stable.
            return snapPoints.OrderBy(x => (x - position).LengthSquared()).First();
        }

        public void AddReferencePoint(Vector2 position)
        {
            if (!mReferencePoints.Contains(position))
            {
                // This keeps at most MaxReferencePoints entries, oldest first. A point that is
                // already in the list is skipped entirely, so snapping to it again does not move
                // it to the newest slot.
                while (mReferencePoints.Count >= MaxReferencePoints)
                {
                    mReferencePoints.RemoveAt(0);
                }

                mReferencePoints.Add(position);
            }
        }

        private void RemoveInvalidReferencePoints()
        {
            // To be valid, a reference point must be the position of a vertex on the 
            // current profile, so do a single iteration over all vertices in the profile
            // (both geometry and edge hole) to retrieve all possible reference points
            // Then use set intersection to get the subset of possible reference points
            // which are actually in the current list of reference points.
            HashSet<Vector2> validReferencePoints = new HashSet<Vector2>(GetVertices());

            // We could also reference the position of the midpoint of any linear edge,
            // so complete the set of vertices with midpoints of linear edges
            foreach (var other in GetEdges())
            {
                // This must be computed exactly as in SnapToMidpoint. The set intersection below
                // compares Vector2 values for exact equality, and a midpoint computed any other
                // way could differ in the last bit and be culled.
                Vector2 midpoint = 0.5 * (other.First + other.Second);
                validReferencePoints.Add(midpoint);
            }

            // We could also reference the position of the midpoint of an arc edge, so
            // complete the set of vertices with midpoints of arc edges
            foreach (var edge in mProfileView.SolidGeometry.Edges)
            {
                if (edge is ArcEdge2D arcEdge)
                {
                    Vector2 midpoint = arcEdge.GetPositionAlongEdge(0.5);
                    validReferencePoints.Add(midpoint);
                }
            }

            // Only points still present on the current profile survive. A reference whose vertex
            // was moved or deleted drops out here, because its old position no longer matches any
            // candidate.
            validReferencePoints.IntersectWith(mReferencePoints);
            mReferencePoints = validReferencePoints.ToList();
        }

        /// <summary> Snap the query to a snap position, if applicable</summary>
        /// <returns>True if the query resulted in a snap</returns>
        public bool DoSnapQuery(SnapQuery snapQuery, bool ignoreSelected)
        {
            // Every result field is reset on each query, so references from the previous mouse
            // move never carry over when this query does not snap.
            mIgnoreSelected = ignoreSelected;
            mVerticalReference = null;
            mHorizontalReference = null;
            mPerpendicularReference = null;
            mSnapType = SnapType.None;
            snapQuery.SnapPosition = null;
            snapQuery.HorizontalReference = null;
            snapQuery.VerticalReference = null;
            snapQuery.PerpendicularReference = null;

            // As snaps need to be re-calculated each time, work out the position in the profile
            // the current mouse position is in.  We snap either to a query which has an original 
            // position or to one which has no original position, but not both so it doesn't matter
            // which we use to determine the profile view (especially as in most practical cases we 
            // will likely be hovering around the original snap position)
            if (snapQuery.OriginalPosition.HasValue)
            {
                // What is the profile view closest to the Original Position.  This works best as
                // the left and right faces are mirrored, and the mouse may be closest due to mirroring
                // and might be in the bottom of the second piece if we use mouse position
                mProfileView = mPieceView.GetClosestFace(snapQuery.OriginalPosition.Value.Y);

                // Convert the positions to local position on the profile view
                mOriginalPosition = snapQuery.OriginalPosition - mProfileView.ProfileOffset;
                // Both positions are made local to the face chosen from the original position, so
                // they share one frame even when the mouse is over another face.
                mPosition = snapQuery.MousePosition - mProfileView.ProfileOffset;
            }
            else
            {
                // Use the mouse positions since there is no original positon
                mPieceView.ConvertGlobalPointToProfilePoint(snapQuery.MousePosition, out mPosition, out mProfileView);
                // A query with no original position leaves perpendicular snaps and the origin
                // reference out of consideration.
                mOriginalPosition = null;
            }

            // Clear the list of reference points if we move to a different profile
            if (mProfileView != mPreviousProfileView)
            {
                // Reference points are in the local coordinates of one profile, so they are
                // meaningless on another profile.
                mReferencePoints.Clear();
                mPreviousProfileView = mProfileView;
            }

            // The order is the snap priority. Evaluation short-circuits, so the first point snap
            // that succeeds wins: vertex, then edge intersection, then end, then midpoint, then
            // hole. Only these point snaps record the snapped position as a reference point for
            // later reference-line snapping.
            if (SnapToVertex() || SnapToEdgeIntersection() || SnapToEnd() || SnapToMidpoint() || SnapToHole())
            {
                AddReferencePoint(mPosition);
            }
            else
            {
                // Stale references are pruned only on the fallback path, because only
                // SnapToReferenceLines reads them. Perpendicular and edge snaps come before
                // reference lines, so a nearby edge overrides a projection line.
                RemoveInvalidReferencePoints();
                if (!SnapToEdgePerpendicular() && !SnapToEdge())
                {
                    SnapToReferenceLines();
                }
            }

            // Save the snap result back to the query
            snapQuery.SnapType = mSnapType;
            // SnapPosition stays null unless a snap occurred. The reference markers convert
            // independently, because a reference-line snap may set one or both of them.
            if (mSnapType != SnapType.None)
            {
                snapQuery.SnapPosition = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mPosition);
            }

            if (mHorizontalReference.HasValue)
            {
                snapQuery.HorizontalReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mHorizontalReference.Value);
            }

            if (mVerticalReference.HasValue)
            {
                snapQuery.VerticalReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mVerticalReference.Value);
            }

            if (mPerpendicularReference.HasValue)
            {
                snapQuery.PerpendicularReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mPerpendicularReference.Value);
            }

            // This returns false with every result field null when no snap applies.
            return mSnapType != SnapType.None;
        }


        /// <summary> Snap along axes </summary>
        ///
        /// <remarks> Now Deprecated in favour of the more generic reference point snapping</remarks>
        [Obsolete("This case is covered by the snap to reference point making SnapAlongAxes redundant")]
        private bool SnapAlongAxes()
        {
            // The check requires both the flag and an original position to project from.
            if ((mEnabledSnaps & SnapFlags.AlongAxes) == 0 || !mOriginalPosition.HasValue)
            {
                return false;
            }

            double snapTolerance = mPieceView.ScaledSnapTolerance;
            bool result = false;

            // X and Y align separately, so both axes may snap.
            if (Math.Abs(mOriginalPosition.Value.X - mPosition.X) <= snapTolerance)
            {
                mPosition.X = mOriginalPosition.Value.X;
                result = true;
            }

            if (Math.Abs(mOriginalPosition.Value.Y - mPosition.Y) <= snapTolerance)
            {
                mPosition.Y = mOriginalPosition.Value.Y;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Snap to vertex
        /// </summary>
        private bool SnapToVertex()
        {
            if ((mEnabledSnaps & SnapFlags.Vertex) == 0)
            {
                return false;
            }

            // The lazy enumeration is materialised once, so the yields are walked only a single
            // time.
            List<Vector2> vertices = GetVertices().ToList();
            List<Vector2> snapPoints = new List<Vector2>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double snapToleranceSq = snapTolerance * snapTolerance;

            foreach (var vertex in vertices)
            {
                // The point snaps use a strict < against the tolerance, while the edge snaps use
                // <=.
                if ((vertex - mPosition).LengthSquared() < snapToleranceSq)
                {
                    snapPoints.Add(vertex);
                }
            }

            if (snapPoints.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, snapPoints);
                mSnapType = SnapType.Vertex;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get all the vertices of interest for snapping to
        /// </summary>
        /// <remarks> Potentially we could not ignore selected, and if the vertex is being
        /// modified then it just won't snap to it, whereas ignoring it makes it easier to
        /// snap to just the non-modified line segments.</remarks>
        private IEnumerable<Vector2> GetVertices()
        {
            // Geometry vertices
            foreach (Vertex2D vertex in mProfileView.SolidGeometry.Vertices)
            {
                yield return vertex.Position;
            }

            // Hole positions (from any face) that will be visible on this face
            foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == mProfileView.FaceType))
            {
                // Selected items are skipped only while mIgnoreSelected is set, so geometry being
                // edited does not snap to itself.
                if (!mIgnoreSelected || !hole.Selected)
                {
                    yield return hole.Position;

                    // Slots contribute both ends as snap points.
                    if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                    {
                        yield return hole.SlotEndPosition;
                    }
                }
            }

            // Hole positions that are on the other face, and can be seen through the hole
            if (mProfileView.HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mProfileView.FaceType);
                // Pop marks are left out of the see-through set.
                foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == oppositeFace && x.HoleType != HoleType.PopMark))
                {
                    if (!mIgnoreSelected || !hole.Selected)
                    {
                        Vector2 point = hole.Position;
                        // Holes on the shared opposite face are mirrored in Y to appear where they
                        // show through on this face. For example, with a ProfileSize.Y of 100, a
                        // hole at Y = 30 appears at Y = 70.
                        point.Y = mProfileView.ProfileSize.Y - point.Y;
                        yield return point;

                        if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                        {
                            point = hole.SlotEndPosition;
                            point.Y = mProfileView.ProfileSize.Y - point.Y;
                            yield return point;
                        }
                    }
                }
            }

            // Scribe positions on the visible face 
            foreach (var scribe in mProfileView.ParentPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (!mIgnoreSelected || !scribe.Selected)
                {
                    foreach (var part in scribe.Parts)
                    {
                        foreach (ContourEdge edge in ((Contour)part.Contour).Edges)
                        {
                            yield return edge.Start;
                        }

                        // Edge starts cover every vertex except the final end, so it is added once
                        // here. An empty contour yields nothing.
                        if (((Contour)part.Contour).Edges.Count > 0)
                        {
                            yield return ((Contour)part.Contour).Edges.Last().End;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get all the edges of interest for snapping to 
        /// </summary>
        private IEnumerable<Pair<Vector2, Vector2>> GetEdges()
        {
            // Geometry edges made from line segments only
            foreach (Face2D face in mProfileView.SolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        // Arc edges are excluded from this linear list. Each arc snap handles them
                        // separately.
                        if (edge.GetType() != typeof(ArcEdge2D))
                        {
                            yield return new Pair<Vector2, Vector2>(edge.StartVertex.Position, edge.EndVertex.Position);
                        }
                    }
                }
            }

            // Internal plates
            foreach (InternalPlateDef internalFace in mProfileView.InternalPlates)
            {
                // Each internal plate contributes two full-width horizontal lines, one at each
                // stored Y position.
                yield return new Pair<Vector2, Vector2>(new Vector2(0, internalFace.Positions.First), new Vector2(mProfileView.ProfileSize.X, internalFace.Positions.First));
                yield return new Pair<Vector2, Vector2>(new Vector2(0, internalFace.Positions.Second), new Vector2(mProfileView.ProfileSize.X, internalFace.Positions.Second));
            }

            // Scribe lines on the visible face
            foreach (var scribe in mPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (!mIgnoreSelected || !scribe.Selected)
                {
                    foreach (var part in scribe.Parts)
                    {
                        for (int i = 0; i < ((Contour)part.Contour).Edges.Count; i++)
                        {
                            Vector2 start = ((Contour)part.Contour).Edges[i].Start;
                            Vector2 end = ((Contour)part.Contour).Edges[i].End;
                            yield return new Pair<Vector2, Vector2>(start, end);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Snap to the midpoint of an edge
        /// </summary>
        private bool SnapToMidpoint()
        {
            if ((mEnabledSnaps & SnapFlags.MidPoint) == 0)
            {
                return false;
            }

            List<Vector2> snapPoints = new List<Vector2>();
            // This converts 5 screen units into profile units. For example, a ViewScale of 2 gives
            // 2.5.
            double markerDrawSize = 5.0 / mPieceView.ViewScale;
            double distance = 0.0;

            foreach (var edge in GetEdges())
            {
                if (Functions.PointLineIntersection2D(mPosition, edge.First, edge.Second, ref distance, markerDrawSize))
                {
                    Vector2 vector = 0.5 * (edge.First + edge.Second);
                    snapPoints.Add(vector);
                }
            }

            // Arc edges
            foreach (var edge in mProfileView.SolidGeometry.Edges)
            {
                if (edge is ArcEdge2D arcEdge)
                {
                    if (arcEdge.PointOnEdge(mPosition, markerDrawSize))
                    {
                        Vector2 arcMid = arcEdge.GetPositionAlongEdge(0.5);
                        snapPoints.Add(arcMid);
                    }
                }
            }

            if (snapPoints.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, snapPoints);
                mSnapType = SnapType.MidPoint;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Snap to the end of an edge
        /// </summary>
        private bool SnapToEnd()
        {
            if ((mEnabledSnaps & SnapFlags.End) == 0)
            {
                return false;
            }

            List<Vector2> vertices = new List<Vector2>();

            // Geometry vertices
            foreach (Face2D face in mProfileView.SolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        // Every edge contributes both ends, including arcs. Shared vertices appear
                        // twice, which is harmless because the closest point is chosen.
                        vertices.Add(edge.StartVertex.Position);
                        vertices.Add(edge.EndVertex.Position);
                    }
                }
            }

            // Scribe positions
            foreach (var scribe in mPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (!mIgnoreSelected || !scribe.Selected)
                {
                    foreach (var part in scribe.Parts)
                    {
                        for (int i = 0; i < ((Contour)part.Contour).Edges.Count; i++)
                        {
                            vertices.Add(((Contour)part.Contour).Edges[i].Start);
                            vertices.Add(((Contour)part.Contour).Edges[i].End);
                        }
                    }
                }
            }

            // Choose the closest vertex to the mouse position
            List<Vector2> snapPoints = new List<Vector2>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double snapToleranceSq = snapTolerance * snapTolerance;

            foreach (var vertex in vertices)
            {
                if ((vertex - mPosition).LengthSquared() < snapToleranceSq)
                {
                    snapPoints.Add(vertex);
                }
            }

            if (snapPoints.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, snapPoints);
                mSnapType = SnapType.End;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Snap to a hole position
        /// </summary>
        private bool SnapToHole()
        {
            if ((mEnabledSnaps & SnapFlags.Hole) == 0)
            {
                return false;
            }

            List<Vector2> vertices = new List<Vector2>();

            // Hole positions on this face
            foreach (var hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (!mIgnoreSelected || !hole.Selected)
                {
                    vertices.Add(hole.Position);

                    if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                    {
                        vertices.Add(hole.SlotEndPosition);
                    }
                }
            }

            if (mProfileView.HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mProfileView.FaceType);
                foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == oppositeFace && x.HoleType != HoleType.PopMark))
                {
                    if (!mIgnoreSelected || !hole.Selected)
                    {
                        Vector2 point = hole.Position;
                        point.Y = mProfileView.ProfileSize.Y - point.Y;
                        vertices.Add(point);

                        if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                        {
                            point = hole.SlotEndPosition;
                            point.Y = mProfileView.ProfileSize.Y - point.Y;
                            vertices.Add(point);
                        }
                    }
                }
            }

            // Choose the closest vertex to the mouse position
            List<Vector2> snapPoints = new List<Vector2>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double snapToleranceSq = snapTolerance * snapTolerance;

            foreach (var vertex in vertices)
            {
                if ((vertex - mPosition).LengthSquared() < snapToleranceSq)
                {
                    snapPoints.Add(vertex);
                }
            }

            if (snapPoints.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, snapPoints);
                mSnapType = SnapType.Hole;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Project snap lines along the reference points
        /// </summary>
        private bool SnapToReferenceLines()
        {
            if ((mEnabledSnaps & SnapFlags.Reference) == 0)
            {
                return false;
            }

            double tolerance = mPieceView.ScaledSnapTolerance;
            List<Pair<double, Vector2>> lastVerticalResult = new List<Pair<double, Vector2>>();
            List<Pair<double, Vector2>> lastHorizontalResult = new List<Pair<double, Vector2>>();
            List<Vector2> referencePoints = new List<Vector2>(mReferencePoints);

            // The original position is also used as a reference point position
            if (mOriginalPosition.HasValue)
            {
                // The original position is only added to this local copy and is never stored, so
                // it is always offered while the query has one.
                referencePoints.Add(mOriginalPosition.Value);
            }

            foreach (var reference in referencePoints)
            {
                // Snap to horizontal and/or vertical projections
                Vector2 difference = reference - mPosition;
                difference.X = Math.Abs(difference.X);
                difference.Y = Math.Abs(difference.Y);

                if (difference.X < tolerance)
                {
                    // Lets store the distance we would need to move in an X direction, along with the reference vector
                    lastVerticalResult.Add(new Pair<double, Vector2>(difference.X, reference));
                }

                if (difference.Y < tolerance)
                {
                    // Lets store the distance we would need to move in an Y direction along with the reference vector
                    lastHorizontalResult.Add(new Pair<double, Vector2>(difference.Y, reference));
                }
            }

            // Set Vertical Line
            bool result = false;
            if (lastVerticalResult.Count > 0)
            {
                // Each axis takes its nearest reference independently. X and Y can therefore lock
                // to two different points, which places the cursor at the crossing of a vertical
                // and a horizontal projection line. For example, with a reference at (10,20), the
                // cursor at (10.3,50) and a tolerance of 1, X becomes 10 and Y stays 50.
                Pair<double, Vector2> reference = lastVerticalResult.OrderBy(x => x.First).First();
                mVerticalReference = reference.Second;
                mPosition.X = reference.Second.X;
                result = true;
            }

            if (lastHorizontalResult.Count > 0)
            {
                Pair<double, Vector2> reference = lastHorizontalResult.OrderBy(x => x.First).First();
                mHorizontalReference = reference.Second;
                mPosition.Y = reference.Second.Y;
                result = true;
            }

            if (result)
            {
                mSnapType = SnapType.Reference;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Snap to edge intersection
        /// </summary>
        private bool SnapToEdgeIntersection()
        {
            if ((mEnabledSnaps & SnapFlags.EdgeIntersection) == 0)
            {
                return false;
            }

            List<Vector2> edgeIntersections = new List<Vector2>();

            // Check each edge against all others linear edges for intersection
            var edges = GetEdges();

            for (int i = 0; i < edges.Count(); i++)
            {
                for (int j = i + 1; j < edges.Count(); j++)
                {
                    Vector2 s_current = edges.ElementAt(i).First;
                    Vector2 e_current = edges.ElementAt(i).Second;
                    Vector2 s_other = edges.ElementAt(j).First;
                    Vector2 e_other = edges.ElementAt(j).Second;
                    Vector2 delta = e_current - s_current;

                    // Use a tolerance here that is not exactly zero, in order that we get some
                    // near miss snaps
                    if (Functions.LineLineIntersectionFractions2D(s_current, e_current, s_other, e_other, out double fraction1, out _, 1E-6))
                    {
                        // Only the first edge's fraction is range-checked. A crossing with the
                        // extension of the second edge therefore still counts, as long as it lies
                        // on the first edge.
                        if (fraction1 >= 0.0 && fraction1 <= 1.0)
                        {
                            Vector2 point = s_current + delta * fraction1;
                            edgeIntersections.Add(point);
                        }
                    }
                }
            }

            // Arc Edges - use start and end vertices on the arc edges
            foreach (var edge in mProfileView.SolidGeometry.Edges)
            {
                // Arcs are not intersected with lines. Their end vertices stand in as intersection
                // candidates instead.
                if (edge.GetType() == typeof(ArcEdge2D))
                {
                    edgeIntersections.Add(edge.StartVertex.Position);
                    edgeIntersections.Add(edge.EndVertex.Position);
                }
            }

            // Remove duplicates as we would have added twice per edge
            edgeIntersections = edgeIntersections.Distinct().ToList();

            // Find the closest vertex
            List<Vector2> snapPoints = new List<Vector2>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double snapToleranceSq = snapTolerance * snapTolerance;

            foreach (var vertex in edgeIntersections)
            {
                if ((vertex - mPosition).LengthSquared() < snapToleranceSq)
                {
                    snapPoints.Add(vertex);
                }
            }

            if (snapPoints.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, snapPoints);
                mSnapType = SnapType.EdgeIntersection;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Snap to an edge
        /// </summary>
        private bool SnapToEdge()
        {
            if ((mEnabledSnaps & SnapFlags.Edge) == 0)
            {
                return false;
            }

            List<Vector2> edgeIntersections = new List<Vector2>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double snapToleranceSq = snapTolerance * snapTolerance;

            // Check linear edge distances
            foreach (var edge in GetEdges())
            {
                // Use standard vector projection to find the nearest snap along the edge
                Vector2 start = edge.First;
                Vector2 delta = edge.Second - start;
                // The operator % acts as the dot product here, which gives a standard projection.
                // For example, with edge (0,0)-(10,0) and the mouse at (4,3), the scalar is 40/100
                // = 0.4, the point is (4,0), and the distance is 3.
                double scalar = (mPosition - start) % delta;
                scalar /= delta.LengthSquared();
                // Clamping pins projections that fall past an end onto that endpoint. The mouse
                // beyond the end of an edge therefore still snaps to the edge within tolerance.
                scalar = MathHelper.Clamp(scalar, 0.0, 1.0);
                Vector2 point = start + delta * scalar;

                Vector2 distance = mPosition - point;
                if (distance.LengthSquared() <= snapToleranceSq)
                {
                    edgeIntersections.Add(point);
                }
            }

            // Arc Edges - find the closest point on the arc edge to the mouse position
            foreach (var edge in mProfileView.SolidGeometry.Edges)
            {
                if (edge is ArcEdge2D arcEdge)
                {
                    // Check distance from centre
                    Vector2 difference = mPosition - arcEdge.Centre;
                    difference.Normalize();
                    Vector2 point = arcEdge.Centre + arcEdge.Radius * difference;
                    Vector2 radialOffset = mPosition - point;

                    // The projected point lies on the full circle. The tight 0.001 check keeps
                    // only points that fall inside the arc's sweep.
                    if (radialOffset.LengthSquared() <= snapToleranceSq && arcEdge.PointOnEdge(point, 0.001))
                    {
                        edgeIntersections.Add(point);
                    }
                }
            }

            // Choose the closest point to the mouse
            if (edgeIntersections.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, edgeIntersections);
                mSnapType = SnapType.Edge;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Snap perpendicular to an edge
        /// </summary>
        private bool SnapToEdgePerpendicular()
        {
            if ((mEnabledSnaps & SnapFlags.EdgePerpendicular) == 0)
            {
                return false;
            }

            // A perpendicular needs a point to be perpendicular from.
            if (!mOriginalPosition.HasValue)
            {
                return false;
            }

            List<SnapPointReference> result = new List<SnapPointReference>();
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double distance = 0.0;

            // Check linear edge distances
            foreach (var edge in GetEdges())
            {
                // Start, end, and mid point of the edge to test
                Vector2 start = edge.First;
                Vector2 end = edge.Second;

                if (Functions.PointLineIntersection2D(mPosition, start, end, ref distance, 5.0 / mPieceView.ViewScale))
                {
                    Vector2 delta = end - start;
                    // The perpendicular foot is taken from the original position, not the mouse.
                    // The mouse only chooses which edge, within 5 screen units. For example, with
                    // edge (0,0)-(10,0) and an original position of (3,7), distance is 30/100 =
                    // 0.3 and the snap is (3,0).
                    distance = (mOriginalPosition.Value - start) % delta;
                    distance /= delta.LengthSquared();

                    // A foot that falls beyond either end of the segment is rejected, not clamped,
                    // so perpendiculars only land on the edge itself.
                    if (distance >= 0.0 && distance <= 1.0)
                    {
                        // Use standard vector projection to find the nearest snap along the edge
                        Vector2 point = start + delta * distance;

                        result.Add(new SnapPointReference { SnapPoint = point, ReferencePoint = mOriginalPosition.Value, ReferenceType = ReferenceType.Perpendicular });
                    }
                }
            }

            // Find the closest point
            if (result.Count > 0)
            {
                // ReSharper disable PossibleInvalidOperationException
                SnapPointReference snapResult = result.OrderBy(x => (x.SnapPoint - mPosition).LengthSquared()).First();

                mPosition = snapResult.SnapPoint;
                mPerpendicularReference = snapResult.ReferencePoint;
                mSnapType = SnapType.EdgePerpendicular;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Flags combine bitwise, so several snaps can be toggled at once.
        /// </summary>
        public void SetSnapsState(SnapFlags snapFlags, bool enabled)
        {
            if (enabled)
            {
                EnableSnaps(snapFlags);
            }
            else
            {
                DisableSnaps(snapFlags);
            }
        }

        /// <summary>
        /// Update snap states
        /// </summary>
        public void EnableSnaps(SnapFlags snapFlags)
        {
            mEnabledSnaps |= snapFlags;
        }

        /// <summary>
        /// Disable a snap state
        /// </summary>
        public void DisableSnaps(SnapFlags snapFlags)
        {
            // Clearing only the given bits leaves every other snap as it was.
            mEnabledSnaps &= ~snapFlags;
        }

        public bool IsSnapEnabled(SnapFlags snapFlag)
        {
            // For a combined mask, this is true if any one of its flags is enabled.
            return (mEnabledSnaps & snapFlag) != 0;
        }

        private double GetSnapDistanceSquared(SnapPointReference x)
        {
            return (x.SnapPoint - mPosition).LengthSquared();
        }
    }
}
