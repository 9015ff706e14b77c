/*
 * Finds where the edges of a cope face cross the horizontal band between an internal plate's two Y
 * positions, and turns those crossings into bevel records for another internal face's edges.
 * GatherIntersections must run first. It stores the cope side and clips each straight edge to the
 * band through GetEdgeIntersectionsToInternalPlate. It then counts the crossings, widens the
 * shared IntersectMin/IntersectMax box and, when the Bevels flag is set, passes each clipped edge
 * to GatherBevelsForInternalPlateIntersection. That method reuses the same clipping against the
 * other face's band to pick which edges get bevels, and SetBevel merges the results into the
 * Bevels list, which Clone deep-copies.
 */
namespace TALLENEX.Applications.Cam
{
    using System.Collections.Generic;
    using Geometry;
    using Shared.Geometry;

    public class InternalPlateIntersection
    {
        /// <summary>
        /// Flags choosing what GatherIntersections collects; only the Bevels bit is tested in this
        /// file, and Solid sets both bits.
        /// </summary>
        public enum TypeMask
        {
            Origins = 0x01,
            Bevels = 0x02,
            Solid = Origins | Bevels,
        };

        private const double RadToDeg = 180.0 / System.Math.PI;
        private const double DegToRad = System.Math.PI / 180.0;

        /// <summary>
        /// Read by GetInternalFaceEdgesThatIntersectThisFace to pick which cope edges to test;
        /// GatherIntersections sets it before any bevel work starts.
        /// </summary>
        private CopeSide mCopeSide = CopeSide.Unknown;
        /// <summary>
        /// Adds one for each band bound crossed, summed over every call to GatherIntersections;
        /// nothing here resets it.
        /// </summary>
        private int mNumFaceIntersectionsFound = 0;
        /// <summary>
        /// Start as an inverted box (min at MaxValue, max at MinValue) so the first clipped edge
        /// sets both corners; if no edge qualifies they keep these values.
        /// </summary>
        private Vector2 mIntersectMin = new Vector2(double.MaxValue, double.MaxValue);
        private Vector2 mIntersectMax = new Vector2(double.MinValue, double.MinValue);
        /// <summary>
        /// SetBevel keeps at most one entry per edge index and angle sign in this list.
        /// </summary>
        private List<BevelToApply> mBevels = new List<BevelToApply>();
        private InternalPlateDef mInternalPlateDef;

        public InternalPlateIntersection(InternalPlateDef internalPlateDef)
        {
            mInternalPlateDef = internalPlateDef;
        }

        public InternalPlateDef InternalPlateDef
        {
            get { return mInternalPlateDef; }
        }

        /// <summary>
        /// Thickness of the band, e.g. positions 2 and 12 give 10; used to mirror bevel depths and
        /// to filter out zero-angle bevels.
        /// </summary>
        public double PlateDepth
        {
            get { return mInternalPlateDef.Positions.Second - mInternalPlateDef.Positions.First; }
        }

        public PieceView PieceView
        {
            get { return mInternalPlateDef.PieceView; }
        }

        public FaceType FaceType
        {
            get { return mInternalPlateDef.ProfileView.FaceType; }
        }

        public CopeSide CopeSide
        {
            get { return mCopeSide; }
            set { mCopeSide = value; }
        }

        public int NumFaceIntersectionsFound
        {
            get { return mNumFaceIntersectionsFound; }
            set { mNumFaceIntersectionsFound = value; }
        }

        public Vector2 IntersectMin
        {
            get { return mIntersectMin; }
            set { mIntersectMin = value; }
        }

        public Vector2 IntersectMax
        {
            get { return mIntersectMax; }
            set { mIntersectMax = value; }
        }

        public List<BevelToApply> Bevels
        {
            get { return mBevels; }
            set { mBevels = value; }
        }

        /// <summary>
        /// The copy shares the same InternalPlateDef but gets new BevelToApply objects, so editing
        /// the copy's bevels leaves this instance's list untouched.
        /// </summary>
        public InternalPlateIntersection Clone()
        {
            InternalPlateIntersection intersection = new InternalPlateIntersection(mInternalPlateDef);

            intersection.CopeSide = mCopeSide;
            intersection.NumFaceIntersectionsFound = NumFaceIntersectionsFound;
            intersection.IntersectMin = IntersectMin;
            intersection.IntersectMax = IntersectMax;

            List<BevelToApply> bevelsClone = new List<BevelToApply>();
            foreach (var bevel in mBevels)
            {
                bevelsClone.Add(bevel.Clone());
            }
            intersection.Bevels = bevelsClone;

            return intersection;
        }

        /// <summary>
        /// Clips each face edge to the band, then counts, bounds and optionally bevels the clipped
        /// pieces; results add to existing state rather than replacing it.
        /// </summary>
        public void GatherIntersections(CopeSide copeSide, List<Edge2D> faceEdges, TypeMask intersectionTypes)
        {
            mCopeSide = copeSide;
            var internalPlateYPositions = mInternalPlateDef.Positions; // for readability.
            // X holds Positions.First and Y holds Positions.Second; they are passed as the yTop
            // and yBot arguments of the clipping method.
            var intersectBounds = new Vector2(internalPlateYPositions.First, internalPlateYPositions.Second);
            var intersectionDatas = new List<EdgeToInternalPlateIntersectData>();
            var relevantEdges = new List<Edge2D>();
            // First pass keeps only edges that reach the band, with relevantEdges matching
            // intersectionDatas index for index.
            for (int i = 0; i < faceEdges.Count; i++)
            {
                var edge = faceEdges[i];
                if (!GetEdgeIntersectionsToInternalPlate(edge, intersectBounds.X, intersectBounds.Y,
                    out var intersectionData)) continue;
                intersectionDatas.Add(intersectionData);
                relevantEdges.Add(edge);
            }
            for (int i = 0; i < intersectionDatas.Count; i++)
            {
                var intersectData = intersectionDatas[i];
                var edge = relevantEdges[i];
                // Skips clips with no vertical extent, such as a single point where an edge only
                // touches the band, so they add no count, bounds or bevel.
                if (intersectData.mClippedEdgeBot.Y - intersectData.mClippedEdgeTop.Y != 0)
                {
                    if (intersectData.mIntersectsTop)
                    {
                        ++mNumFaceIntersectionsFound;
                    }
                    if (intersectData.mIntersectsBot)
                    {
                        ++mNumFaceIntersectionsFound;
                    }
                    // Box of this one clipped piece, e.g. clip (3,2)-(1,5) gives min (1,2) and max
                    // (3,5).
                    Vector2 intersectMin = new Vector2(System.Math.Min(intersectData.mClippedEdgeTop.X, intersectData.mClippedEdgeBot.X),
                        System.Math.Min(intersectData.mClippedEdgeTop.Y, intersectData.mClippedEdgeBot.Y));
                    Vector2 intersectMax = new Vector2(System.Math.Max(intersectData.mClippedEdgeTop.X, intersectData.mClippedEdgeBot.X),
                        System.Math.Max(intersectData.mClippedEdgeTop.Y, intersectData.mClippedEdgeBot.Y));
                    this.IntersectMin = new Vector2(System.Math.Min(this.IntersectMin.X, intersectMin.X), System.Math.Min(this.IntersectMin.Y, intersectMin.Y));
                    this.IntersectMax = new Vector2(System.Math.Max(this.IntersectMax.X, intersectMax.X), System.Math.Max(this.IntersectMax.Y, intersectMax.Y));

                    if (intersectionTypes.HasFlag(TypeMask.Bevels))
                    {
                        GatherBevelsForInternalPlateIntersection(edge, intersectMin, intersectMax, intersectData);
                    }
                }
            }
        }

        /// <summary>
        /// Builds bevels for the other face's edges that cross this band, using the horizontal and
        /// vertical offsets of the clipped face edge; edges lying 90 degrees or more from the Y
        /// axis are skipped.
        /// </summary>
        private void GatherBevelsForInternalPlateIntersection(Edge2D edge, Vector2 edgeIntersectMin, Vector2 edgeIntersectMax, EdgeToInternalPlateIntersectData edgeIntersectionData)
        {
            Vector2 directionVector = edge.DirectionVector;
            var plateDepth = PlateDepth;
            var copeSide = mCopeSide;
            var internalPlateYPositions = mInternalPlateDef.Positions; // for readability.
            var cutYBot = internalPlateYPositions.First;
            var cutYTop = internalPlateYPositions.Second;
            // The result is treated as degrees: it is compared with 90 here and converted with
            // DegToRad below.
            double edgeAngle = directionVector.AngleWithVector(Vector2.YAxis);

            if (System.Math.Abs(edgeAngle) >= 90.0)
            {
                return;
            }

            double dChamferAngle = edgeAngle;

            if (edgeIntersectionData.mIntersectsTop || edgeIntersectionData.mIntersectsBot)
            {
                if (edgeIntersectionData.mIntersectsTop)
                {
                    // Vertical distance from Positions.First to the clip's largest Y, paired with
                    // the clip's horizontal run distX.
                    double distFromCut = System.Math.Abs(edgeIntersectMax.Y - cutYBot);
                    double distX = edgeIntersectionData.mClippedEdgeBot.X - edgeIntersectionData.mClippedEdgeTop.X;
                    dChamferAngle = System.Math.Atan2(distX, distFromCut) * RadToDeg;
                    // even though we're cutting a top plate, we need to get the chamfer info for the bottom plates that intersect this web in this area
                    // so that we don't chamfer this top plate on an edge that's just a finger joint
                    GetInternalFaceEdgesThatIntersectThisFace(mInternalPlateDef.FaceTypes.First, out var bottomEdges, out var bottomEdgeIndices);
                    for (int i = 0; i < bottomEdges.Count; ++i)
                    {
                        var bottomEdgeDirection = bottomEdges[i].DirectionVector;
                        var bottomEdgeAngleToYAxis_Rad = bottomEdgeDirection.AngleWithVector(Vector2.YAxis) * DegToRad;
                        // Tilt in degrees with distX scaled by the cosine of the other edge's
                        // angle to Y; e.g. distX 3, distFromCut 4 and an edge parallel to Y give
                        // atan2(3, 4) = 36.87.
                        var angle = System.Math.Atan2(distX * System.Math.Cos(bottomEdgeAngleToYAxis_Rad), distFromCut) * RadToDeg;
                        // Intersection is with finger joint of bottom plate.
                        var bev = new BevelToApply(System.Math.Abs(angle), plateDepth - distFromCut, bottomEdgeIndices[i]);
                        // The bevel uses the unsigned angle at depth plateDepth minus distFromCut,
                        // and is mirrored when the side is Left with a positive edge angle or
                        // another side with a negative one; with plate depth 10, 36.87 at depth 6
                        // becomes -36.87 at depth 4.
                        if (copeSide == CopeSide.Left && edgeAngle > 0 || copeSide != CopeSide.Left && edgeAngle < 0)
                        {
                            bev.FlipSides(plateDepth);
                        }
                        SetBevel(bev);
                    }
                    // Once the top bound is handled the bottom branch is not run, even when the
                    // edge crosses both bounds.
                    return;
                }
                else if (edgeIntersectionData.mIntersectsBot)
                {
                    // Vertical distance from the clip's smallest Y to Positions.Second.
                    double distFromCut = System.Math.Abs(cutYTop - edgeIntersectMin.Y);
                    double distX = edgeIntersectionData.mClippedEdgeBot.X - edgeIntersectionData.mClippedEdgeTop.X;
                    dChamferAngle = System.Math.Atan2(distX, distFromCut) * RadToDeg;
                    // we need to get the chamfer info for the bottom plates that intersect this web in this area
                    // so that we don't chamfer this bottom plate on an edge that's just a finger joint
                    GetInternalFaceEdgesThatIntersectThisFace(mInternalPlateDef.FaceTypes.First, out var bottomEdges, out var bottomEdgeIndices);
                    for (int i = 0; i < bottomEdges.Count; ++i)
                    {
                        var bottomEdgeDirection = bottomEdges[i].DirectionVector;
                        var bottomEdgeAngleToYAxis_Rad = bottomEdgeDirection.AngleWithVector(Vector2.YAxis) * DegToRad;
                        var angle = System.Math.Atan2(distX * System.Math.Cos(bottomEdgeAngleToYAxis_Rad), distFromCut) * RadToDeg;
                        // Intersection is with finger joint of bottom plate.
                        var bev = (copeSide == CopeSide.Left ? new BevelToApply(-angle, distFromCut, bottomEdgeIndices[i]) : new BevelToApply(angle, distFromCut, bottomEdgeIndices[i]));
                        // Here the depth is distFromCut itself, and the angle is negated for the
                        // Left side and kept as computed for any other side.
                        SetBevel(bev);
                    }
                }
            }
        }

        /// <summary>
        /// Merges a bevel into mBevels: a later bevel on the same edge with the same angle sign
        /// overwrites the earlier one's angle and depth, while an opposite sign adds a second
        /// entry; zero counts as non-negative.
        /// </summary>
        private void SetBevel(BevelToApply bevel)
        {
            // handle bevels that have incompatible angles
            bool bevelAdded = false;
            // A zero-angle bevel is kept only at depth 0 or the full plate depth; e.g. with plate
            // depth 10, angle 0 at depth 4 is dropped.
            if (bevel.AngleDegrees == 0 && (bevel.Depth != 0 && bevel.Depth != PlateDepth))
            {
                return;
            }

            for (int i = 0; i < mBevels.Count; ++i)
            {
                bool sameEdgeIndex = mBevels[i].EdgeIndex == bevel.EdgeIndex;
                // E.g. an existing 30 degree bevel on edge 2 is replaced by a new 20 degree one on
                // edge 2, but a -20 degree one is added alongside it.
                bool sameAngleDirection = (mBevels[i].AngleDegrees >= 0 && bevel.AngleDegrees >= 0) ||
                                            (mBevels[i].AngleDegrees < 0 && bevel.AngleDegrees < 0);
                if (sameEdgeIndex && sameAngleDirection)
                {
                    mBevels[i].AngleDegrees = bevel.AngleDegrees;
                    mBevels[i].Depth = bevel.Depth;
                    bevelAdded = true;
                    break;
                }
            }

            if (!bevelAdded)
            {
                mBevels.Add(bevel);
            }
        }

        /// <summary>
        /// Returns the given internal face's cope edges, for the current cope side, that cross the
        /// band its profile view reports for this face type, with their positions in that edge
        /// list. Both lists are always created and stay empty when the positions or the edge list
        /// are unavailable.
        /// </summary>
        private void GetInternalFaceEdgesThatIntersectThisFace(InternalFaceType faceOfInternalEdge, out List<Edge2D> internalEdges, out List<int> indicesOfInternalEdges)
        {
            internalEdges = new List<Edge2D>();
            indicesOfInternalEdges = new List<int>();
            var internalPieceView = PieceView.GetProfileView(ProfileView.InternalFaceTypeToFaceType(faceOfInternalEdge));
            if (internalPieceView.GetInternalPlateYPositions(FaceType, out var underYBot, out var underYTop))
            {
                var intFaceType = internalPieceView.FaceType;
                List<Edge2D> internalPieceEdges = PieceView.Cope.EdgesForFace(intFaceType, mCopeSide); // for readability
                if (internalPieceEdges != null)
                {
                    for (int i = 0; i < internalPieceEdges.Count; ++i)
                    {
                        var edge = internalPieceEdges[i];
                        if (GetEdgeIntersectionsToInternalPlate(edge, underYBot, underYTop, out var intersectionData))
                        {
                            // The index is the edge's position in the EdgesForFace list and later
                            // becomes the bevel's EdgeIndex.
                            indicesOfInternalEdges.Add(i);
                            internalEdges.Add(edge);
                        }
                    }
                    return;
                }
            }
        }

        // intersects the edge with a compressed, horizontal version of the internal plate
        private bool GetEdgeIntersectionsToInternalPlate(Edge2D edge, double yTop, double yBot, out EdgeToInternalPlateIntersectData edgeIntersectionData)
        {
            Vector2 minIntersect = Vector2.Zero;
            Vector2 maxIntersect = Vector2.Zero;

            // Clips a straight edge to the band between yTop and yBot, whose between-tests assume
            // yTop is the smaller Y; on a false return the data keeps its zeroed defaults, as for
            // every arc edge.
            edgeIntersectionData = new EdgeToInternalPlateIntersectData();

            if (edge is ArcEdge2D)
            {
                return false;
            }

            double edgeFraction;
            double topEdgeFractAlong;
            double botEdgeFractAlong;
            var edgeVector = edge.EndVertex.Position - edge.StartVertex.Position;

            // check for special cases of tiny plates at ends of edges, where intersections might be missed.
            var startYpos = edge.StartVertex.Position.Y;
            var endYpos = edge.EndVertex.Position.Y;
            bool startYIsBetween = startYpos > yTop && startYpos < yBot;
            bool endYIsBetween = endYpos > yTop && endYpos < yBot;

            // Intersects the edge with infinite horizontal lines at each bound; the fraction along
            // the edge must then fall in [0, 1], so hits beyond the vertices are discarded.
            edgeIntersectionData.mIntersectsTop = Functions.LineLineIntersectionFractions2D(
                new Vector2(0, yTop), new Vector2(1, yTop),
                edge.StartVertex.Position, edge.EndVertex.Position,
                out edgeFraction, out topEdgeFractAlong, 0.0);
            edgeIntersectionData.mIntersectsBot = Functions.LineLineIntersectionFractions2D(
                new Vector2(0, yBot), new Vector2(1, yBot),
                edge.StartVertex.Position, edge.EndVertex.Position,
                out edgeFraction, out botEdgeFractAlong, 0.0);
            edgeIntersectionData.mIntersectsTop = edgeIntersectionData.mIntersectsTop &&
                (topEdgeFractAlong >= 0.0 && topEdgeFractAlong <= 1.0);
            edgeIntersectionData.mIntersectsBot = edgeIntersectionData.mIntersectsBot &&
                (botEdgeFractAlong >= 0.0 && botEdgeFractAlong <= 1.0);

            // A lone hit exactly at a vertex is dropped unless some vertex lies strictly inside
            // the band, so an edge that only touches a bound from outside does not count.
            if (edgeIntersectionData.mIntersectsTop && !edgeIntersectionData.mIntersectsBot)
            {
                if (topEdgeFractAlong == 0.0 || topEdgeFractAlong == 1.0)
                {
                    if (!startYIsBetween && !endYIsBetween)
                    {
                        edgeIntersectionData.mIntersectsTop = false;
                    }
                }
            }
            if (edgeIntersectionData.mIntersectsBot && !edgeIntersectionData.mIntersectsTop)
            {
                if (botEdgeFractAlong == 0.0 || botEdgeFractAlong == 1.0)
                {
                    if (!startYIsBetween && !endYIsBetween)
                    {
                        edgeIntersectionData.mIntersectsBot = false;
                    }
                }
            }

            // Both bounds crossed: the clip runs between the two crossing points, e.g. band 2 to 5
            // and edge (0,0)-(0,10) give fractions 0.2 and 0.5 and a clip (0,2)-(0,5).
            if (edgeIntersectionData.mIntersectsTop && edgeIntersectionData.mIntersectsBot)
            {
                minIntersect = new Vector2(edge.StartVertex.Position.X + topEdgeFractAlong * edgeVector.X, yTop);
                maxIntersect = new Vector2(edge.StartVertex.Position.X + botEdgeFractAlong * edgeVector.X, yBot);
                edgeIntersectionData.mIntersects = true;
            }
            else if (edgeIntersectionData.mIntersectsTop)
            {
                // Only the top bound crossed: the clip ends at the first vertex, start before end,
                // with Y above yTop, or collapses to a point that GatherIntersections later skips.
                minIntersect = new Vector2(edge.StartVertex.Position.X + topEdgeFractAlong * edgeVector.X, yTop);
                if (edge.StartVertex.Position.Y > yTop)
                {
                    maxIntersect = edge.StartVertex.Position;
                }
                else if (edge.EndVertex.Position.Y > yTop)
                {
                    maxIntersect = edge.EndVertex.Position;
                }
                else
                {
                    maxIntersect = minIntersect;
                }
                edgeIntersectionData.mIntersects = true;
            }
            else if (edgeIntersectionData.mIntersectsBot)
            {
                // Mirror of the top case, e.g. band 2 to 5 and edge (1,3)-(1,10) hit yBot at
                // fraction 0.25, giving (1,5) and the start vertex (1,3).
                minIntersect = new Vector2(edge.StartVertex.Position.X + botEdgeFractAlong * edgeVector.X, yBot);
                if (edge.StartVertex.Position.Y < yBot)
                {
                    maxIntersect = edge.StartVertex.Position;
                }
                else if (edge.EndVertex.Position.Y < yBot)
                {
                    maxIntersect = edge.EndVertex.Position;
                }
                else
                {
                    maxIntersect = minIntersect;
                }
                edgeIntersectionData.mIntersects = true;
            }
            else if (startYIsBetween && endYIsBetween)
            {
                // No bound crossed but both vertices inside the band: the whole edge is the clip.
                minIntersect = edge.StartVertex.Position;
                maxIntersect = edge.EndVertex.Position;
                edgeIntersectionData.mIntersects = true;
            }

            // keep track of which intersect point is at the top of the internal plate in cope space ([0, 1] Y span)
            if (minIntersect.Y > maxIntersect.Y)
            {
                // Both branches leave mClippedEdgeTop with the smaller Y; the (1,5) and (1,3) pair
                // above becomes top (1,3) and bottom (1,5).
                edgeIntersectionData.mClippedEdgeTop = maxIntersect;
                edgeIntersectionData.mClippedEdgeBot = minIntersect;
            }
            else
            {
                edgeIntersectionData.mClippedEdgeTop = minIntersect;
                edgeIntersectionData.mClippedEdgeBot = maxIntersect;
            }

            return edgeIntersectionData.mIntersects;
        }
    };

    /// <summary>
    /// Result of clipping one edge to a band: which bounds it crosses and the clipped end points,
    /// with mClippedEdgeTop holding the smaller Y once filled in.
    /// </summary>
    public class EdgeToInternalPlateIntersectData
    {
        public bool mIntersects;
        public bool mIntersectsTop;
        public Vector2 mClippedEdgeTop;
        public bool mIntersectsBot;
        public Vector2 mClippedEdgeBot;

        public EdgeToInternalPlateIntersectData()
        {
            mIntersects = false;
            mIntersectsTop = false;
            mClippedEdgeTop = Vector2.Zero;
            mIntersectsBot = false;
            mClippedEdgeBot = Vector2.Zero;
        }
    };

    /// <summary>
    /// One bevel for a cope edge, found by its index in that face's edge list and -1 until set; the
    /// angle's sign selects the side and the depth is measured within the plate.
    /// </summary>
    public class BevelToApply
    {
        private double mAngleDegrees = 0;
        private double mDepth = 0;
        private int mEdgeIndex = -1;

        public BevelToApply()
        {
        }

        public BevelToApply(double angleDegrees, double depth, int edgeIndex)
        {
            mAngleDegrees = angleDegrees;
            mDepth = depth;
            mEdgeIndex = edgeIndex;
        }

        public double AngleDegrees
        {
            get { return mAngleDegrees; }
            set { mAngleDegrees = value; }
        }

        public double Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        public int EdgeIndex
        {
            get { return mEdgeIndex; }
            set { mEdgeIndex = value; }
        }

        public BevelToApply Clone()
        {
            return new BevelToApply(mAngleDegrees, mDepth, mEdgeIndex);
        }

        /// <summary>
        /// Mirrors the bevel to the other plate side by negating the angle and measuring depth from
        /// the opposite face, e.g. depth 6 in a 10 plate becomes 4; zero-angle bevels are left
        /// unchanged.
        /// </summary>
        public void FlipSides(double plateDepth)
        {
            if (mAngleDegrees != 0)
            {
                mAngleDegrees = -mAngleDegrees;
                mDepth = plateDepth - mDepth;
            }
        }
    };
}
