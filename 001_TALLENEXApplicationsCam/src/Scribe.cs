/*
 * Models a marking operation on one face of a piece as a Scribe that owns a list of ScribePart
 * objects. Each part holds a contour of edges and may hold a ScribeText label. Typed group data
 * (ScribeData subclasses) carries weld or layout identifiers, which property grids show in the
 * order set by PropertyOrder. Parts and texts keep back-references to their owners, so Face and
 * global-position lookups walk from text to part to scribe to PieceView, and cloning rebuilds
 * those links from the top down. Parts can be moved, chopped or extended along one axis, or split
 * into dash pieces that replace the scribe's parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// An entire drafting operation to be peformed on a piece
    /// </summary>
    public class Scribe
    {
        /// <summary>
        /// Kind of group a Scribe represents. The weld and layout data classes report WeldMarking
        /// and LayoutMarking through their own GroupType properties.
        /// </summary>
        public enum GroupType
        {
            Unknown,
            Default,
            WeldMarking,
            LayoutMarking
        }

        /// <summary>
        /// How a marking group is physically applied. Every new Scribe starts as Punch until
        /// TypeOfProfileMark is set.
        /// </summary>
        public enum ProfileMarkType
        {
            Punch,
            Powder,
            None, Cut, Internal // the cam fitting's mark types (TALLENEX.StruCam.Fitting.ProfileMarkType)
        }

        /// <summary>
        /// Face is mirrored into each part's contour through the Face setter, so assign it through
        /// the property rather than this field once parts exist.
        /// </summary>
        GroupType mGroupType;
        FaceType mFace;
        PieceView mParentPiece;

        /// <summary>
        /// Owned parts. Each part's ParentScribe must point back at this Scribe, which is why Clone
        /// rebuilds the list instead of sharing it.
        /// </summary>
        List<ScribePart> mParts = new List<ScribePart>();
        ScribeData mGroupData;

        ProfileMarkType mProfileMarkType;

        /// <summary>
        /// Stores the arguments unchanged. The piece and face must be set before any ScribePart is
        /// built, because the ScribePart constructor reads ParentPiece.OriginalPiece and Face from
        /// this instance.
        /// </summary>
        public Scribe(GroupType groupType, PieceView piece, FaceType faceType, ScribeData data)
        {
            mProfileMarkType = ProfileMarkType.Punch;

            mGroupType = groupType;
            mParentPiece = piece;
            mFace = faceType;
            mGroupData = data;
        }

        /// <summary>
        /// A groups fundamental type
        /// </summary>
        public GroupType TypeOfGroup
        {
            get { return mGroupType; }
        }

        /// <summary>
        /// A Marking group's marking method...
        /// </summary>
        public ProfileMarkType TypeOfProfileMark
        {
            get { return mProfileMarkType; }
            set { mProfileMarkType = value; }
        }

        public ScribeData GroupData
        {
            get { return mGroupData; }
            set { mGroupData = value; }
        }

        /// <summary>
        /// True if at least one part is selected, so an empty part list reads as false. Setting the
        /// value pushes the same flag to every part.
        /// </summary>
        public bool Selected
        {
            get
            {
                return mParts.Any(x => x.Selected);
            }
            set
            {
                mParts.ForEach(x => { x.Selected = value; });
            }
        }

        /// <summary>
        /// The profile view this belongs to
        /// </summary>
        public FaceType Face
        {
            get { return mFace; }
            // Besides storing the face, this re-targets every existing part's contour to the
            // matching StruCam face taken from PieceView.FaceTypeToStruCamFace, keeping the
            // contours consistent with the scribe.
            set
            {
                mFace = value;

                foreach (ScribePart part in mParts)
                {
                    part.Contour.Face = PieceView.FaceTypeToStruCamFace[value];
                }
            }
        }

        public ScribeText Text
        {
            // Returns the first part whose text exists and has a non-empty Name, scanning in list
            // order. A part whose text has an empty Name counts as having no text.
            get
            {
                if (mParts.Count > 0)
                {
                    foreach (ScribePart part in mParts)
                    {
                        if (part.Text != null && part.Text.Name != string.Empty)
                            return part.Text;
                    }
                }
                return null;
            }
            // Replaces the text on every part that already carries named text, so several labelled
            // parts all end up sharing the same instance. Assigning null strips the label from
            // those parts.
            set
            {
                bool found = false;

                foreach (ScribePart part in mParts)
                {
                    if (part.Text != null && part.Text.Name != string.Empty)
                    {
                        part.Text = value;
                        found = true;
                    }
                }

                // When no part had named text, a new part is created only for a non-null value
                // with a non-empty Name. That part gets a fresh contour with no edges, so its
                // Position falls back to the text's position.
                if (!found && value != null && value.Name != string.Empty)
                {
                    var part = new ScribePart(this);
                    part.Text = value;

                    mParts.Add(part);
                }
            }
        }

        public List<ScribePart> Parts
        {
            get { return mParts; }
            set { mParts = value; }
        }

        public PieceView ParentPiece
        {
            get { return mParentPiece; }
        }

        /// <summary>
        /// MemberwiseClone copies the group type, face, mark type and the PieceView reference, so
        /// the clone shares the same parent piece. Group data and parts are deep-copied so that
        /// edits to the clone do not reach the source.
        /// </summary>
        public Scribe Clone()
        {
            var clone = (Scribe)MemberwiseClone();
            clone.GroupData = mGroupData == null ? null : mGroupData.Clone();
            clone.Parts = new List<ScribePart>();

            foreach (ScribePart part in mParts)
            {
                // Each part is cloned with the new Scribe as its parent, so ParentScribe and Face
                // on the copy resolve to the clone.
                clone.Parts.Add(part.Clone(clone));
            }

            return clone;
        }

        /// <summary>
        /// Replaces every part with its dash pieces. A numDashes of zero or less leaves the parts
        /// untouched. Text on the original parts is not carried over, because the dash parts are
        /// built with contours only.
        /// </summary>
        public void CreateDashesInContour(int numDashes, double minLength = 0, bool straightEdgesOnly = true)
        {
            if (numDashes > 0)
            {
                var newParts = new List<ScribePart>();
                foreach (ScribePart part in mParts)
                {
                    var dashedParts = part.CreatePartsForDashedContour(numDashes, minLength, straightEdgesOnly);
                    newParts.AddRange(dashedParts);
                }
                // The dashed parts are gathered first and swapped in afterwards, so the list being
                // iterated is never modified mid-loop.
                mParts.Clear();
                mParts.AddRange(newParts);
            }
        }
    }


    /// <summary>
    /// Base for the typed payload attached to a Scribe. Scribe.Clone relies on each subclass
    /// returning an independent copy.
    /// </summary>
    public abstract class ScribeData
    {
        public abstract ScribeData Clone();
    }

    [TypeConverter(typeof(PropertySorter))]
    public class ScribeWWeldMarkingData : ScribeData
    {
        /// <summary>
        /// The three identifiers are set only by the constructor and exposed read-only, so the
        /// object cannot change after it is built.
        /// </summary>
        System.Guid mWeldGuid = System.Guid.Empty;
        System.Guid mPrimaryGuid = System.Guid.Empty;
        System.Guid mSecondaryGuid = System.Guid.Empty;

        public ScribeWWeldMarkingData(System.Guid weldGuid, System.Guid primaryGuid, System.Guid secondaryGuid)
        {
            mWeldGuid = weldGuid;
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// Always reports WeldMarking, whatever Scribe it is attached to. PropertyOrder values fix
        /// the row order under the PropertySorter type converter.
        /// </summary>
        [PropertyOrder(0)]
        public Scribe.GroupType GroupType { get { return Scribe.GroupType.WeldMarking; } }

        [PropertyOrder(1)]
        public System.Guid WeldGuid { get { return mWeldGuid; } }

        [PropertyOrder(2)]
        public System.Guid PrimaryGuid { get { return mPrimaryGuid; } }

        [PropertyOrder(3)]
        public System.Guid SecondaryGuid { get { return mSecondaryGuid; } }

        /// <summary>
        /// Builds a new instance from the same three identifiers, which is enough because the
        /// object holds nothing else.
        /// </summary>
        public override ScribeData Clone()
        {
            return new ScribeWWeldMarkingData(WeldGuid, PrimaryGuid, SecondaryGuid);
        }
    }

    [TypeConverter(typeof(PropertySorter))]
    public class ScribeLayoutMarkingData : ScribeData
    {
        System.Guid mPrimaryGuid = System.Guid.Empty;
        System.Guid mSecondaryGuid = System.Guid.Empty;

        public ScribeLayoutMarkingData(System.Guid primaryGuid, System.Guid secondaryGuid)
        {
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// Fixed at LayoutMarking; the two identifiers follow it in property order.
        /// </summary>
        [PropertyOrder(0)]
        public Scribe.GroupType GroupType { get { return Scribe.GroupType.LayoutMarking; } }

        [PropertyOrder(1)]
        public System.Guid PrimaryGuid { get { return mPrimaryGuid; } }

        [PropertyOrder(2)]
        public System.Guid SecondaryGuid { get { return mSecondaryGuid; } }

        public override ScribeData Clone()
        {
            return new ScribeLayoutMarkingData(PrimaryGuid, SecondaryGuid);
        }
    }

    /// <summary>
    /// One drawable piece of a Scribe: a contour plus optional text, selectable and movable on its
    /// own.
    /// </summary>
    public class ScribePart : ISelectable
    {
        private ScribeContour mContour;
        private bool mSelected;
        private ScribeText mText;
        private Scribe mParentScribe;

        public bool IsMovable
        {
            get { return true; }
        }

        private ScribePart()
        {
        }

        /// <summary>
        /// Builds an empty contour on the parent piece's original piece for the parent's current
        /// face, with DimensionReference.CaMaster. The parent's Face and ParentPiece must already
        /// be set.
        /// </summary>
        public ScribePart(Scribe parent)
        {
            mParentScribe = parent;

            StruCam.Face sf = PieceView.FaceTypeToStruCamFace[mParentScribe.Face];
            mContour = new ScribeContour(parent.ParentPiece.OriginalPiece, sf, DimensionReference.CaMaster);
        }

        public ScribeContour Contour
        {
            get { return mContour; }
            set { mContour = value; }
        }

        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        public ScribeText Text
        {
            get { return mText; }
            set { mText = value; }
        }

        /// <summary>
        /// Always read from the parent Scribe, so a part has no face of its own and follows any
        /// change to Scribe.Face.
        /// </summary>
        public FaceType Face
        {
            get { return mParentScribe.Face; }
        }

        public Scribe ParentScribe
        {
            get { return mParentScribe; }
        }

        public Vector2 Position
        {
            // The anchor point is chosen in priority order: the position of named text, else the
            // start of the first edge, else Vector2.Zero for a part with neither.
            get
            {
                if (mText != null && mText.Name != string.Empty)
                    return mText.Position;
                else if (mContour.Edges.Count > 0)
                    return mContour.Edges[0].Start;
                else
                    return Vector2.Zero;
            }
            // Moves the whole contour by the offset from its first edge's start to the new value,
            // including arc centres, so shapes keep their form. For example, a first edge starting
            // at (10,0) set to (15,5) shifts every point by (5,5). Named text is placed at the
            // value itself rather than shifted by that offset.
            set
            {
                if (mContour.Edges.Count > 0)
                {
                    Vector2 translate = value - mContour.Edges[0].Start;

                    for (int edgeIdx = 0; edgeIdx < mContour.Edges.Count; edgeIdx++)
                    {
                        mContour.Edges[edgeIdx].Start += translate;
                        mContour.Edges[edgeIdx].End += translate;

                        if (mContour.Edges[edgeIdx].IsArc)
                        {
                            (mContour.Edges[edgeIdx] as ContourArcEdge).Centre += translate;
                        }
                    }
                }

                if (mText != null && mText.Name != string.Empty)
                {
                    mText.Position = value;
                }
            }
        }

        /// <summary>
        /// Shallow copy, then the parent link is re-pointed and the contour and text are cloned.
        /// This way the copy's text refers to the copy's part rather than to this one.
        /// </summary>
        internal ScribePart Clone(Scribe newParent)
        {
            ScribePart clone = (ScribePart)MemberwiseClone();
            clone.mParentScribe = newParent;
            clone.mContour = (ScribeContour)mContour.Clone();

            if (mText != null)
                clone.Text = mText.Clone(clone);

            return clone;
        }

        /// <summary>
        /// Maps Position on this part's face into the piece's global coordinates through the parent
        /// piece.
        /// </summary>
        public Vector2 GetGlobalPosition()
        {
            return mParentScribe.ParentPiece.ConvertProfilePointToGlobalPoint(Face, Position);
        }

        /// <summary>
        /// Chopextend's the edges of this contour based on the specified origins and shift distances
        /// </summary>
        /// <param name="leftOrigin"></param>
        /// <param name="leftDistance"></param>
        /// <param name="shiftLeftFeatures"></param>
        /// <param name="rightOrigin"></param>
        /// <param name="rightDistance"></param>
        /// <param name="shiftRightFeatures"></param>
        /// <param name="direction"></param>
        public void ChopExtend(double leftOrigin, double leftDistance, bool shiftLeftFeatures, double rightOrigin, double rightDistance, bool shiftRightFeatures, ChopExtendDirection direction)
        {
            // The horizontal branch works on X coordinates and the vertical branch repeats the
            // same logic on Y. Any change to one branch needs matching in the other.
            if (direction == ChopExtendDirection.HorizontalAxis)
            {
                for (int edgeIdx = 0; edgeIdx < mContour.Edges.Count; edgeIdx++)
                {
                    ContourEdge edge = mContour.Edges[edgeIdx];
                    Vector2 startPos = edge.Start;
                    Vector2 endPos = edge.End;

                    if (edge is ContourArcEdge)
                    {
                        ContourArcEdge arc = (ContourArcEdge)edge;
                        Vector2 centrePos = arc.Centre;

                        double newValueStart;
                        double newValueEnd;
                        double startPosX = startPos.X;
                        double endPosX = endPos.X;

                        bool startWasChopped;
                        bool endWasChopped;
                        // Both endpoints go through ChopExtendTool with the same origins,
                        // distances and shift flags. The bool output reports whether that endpoint
                        // fell in a chopped region.
                        ChopExtendTool.ChopExtendPosition(startPos.X, out newValueStart, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        ChopExtendTool.ChopExtendPosition(endPos.X, out newValueEnd, out endWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);

                        // If either end of an arc is chopped, its centre no longer fits the new
                        // endpoints, so the arc is replaced by a straight edge between the
                        // returned positions.
                        if (startWasChopped || endWasChopped)
                        {
                            startPos.X = newValueStart;
                            endPos.X = newValueEnd;

                            mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                        }
                        else
                        {
                            // When nothing is chopped, the shift is applied here by comparing the
                            // original endpoints with each origin. An arc moved whole keeps its
                            // shape. An arc with only one end moved becomes a straight line,
                            // because its centre no longer matches.
                            bool shiftEdgeToLine = false;

                            if (leftDistance != 0)
                            {
                                // The left rule is inclusive (>=). For example, with leftOrigin
                                // 100 and leftDistance 20, an arc from X=120 to X=150 moves whole
                                // to 140–170. An arc from X=80 to X=120 becomes a line from 80 to
                                // 140.
                                if (startPosX >= leftOrigin && endPosX >= leftOrigin)
                                {
                                    // Shift the whole edge
                                    startPos.X += leftDistance;
                                    centrePos.X += leftDistance;
                                    endPos.X += leftDistance;
                                }
                                else if (startPosX >= leftOrigin)
                                {
                                    // Start needs shift and result in an edge that starts on a line
                                    startPos.X += leftDistance;
                                    shiftEdgeToLine = true;
                                }
                                else if (endPosX >= leftOrigin)
                                {
                                    endPos.X += leftDistance;
                                    shiftEdgeToLine = true;
                                }
                            }

                            // The right rule is strict (>), so a point exactly on rightOrigin is
                            // not shifted. The left and right shifts both apply, so an arc past
                            // both origins moves by their sum.
                            if (rightDistance != 0)
                            {
                                if (startPosX  > rightOrigin && endPosX  > rightOrigin)
                                {
                                    // Shift the whole edge
                                    startPos.X += rightDistance;
                                    centrePos.X += rightDistance;
                                    endPos.X += rightDistance;
                                }
                                else if (startPosX  > rightOrigin)
                                {
                                    // Full shift start point
                                    startPos.X += rightDistance;
                                    shiftEdgeToLine = true;
                                }
                                else if (endPosX  > rightOrigin)
                                {
                                    // Full shift end point
                                    endPos.X += rightDistance;
                                    shiftEdgeToLine = true;
                                }
                            }

                            // Writing a fresh edge through SetEdge, rather than editing the
                            // fetched edge in place, lets the edge type change from arc to line.
                            if (shiftEdgeToLine)
                            {
                                mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                            }
                            else
                            {
                                mContour.SetEdge(edgeIdx, new ContourArcEdge(startPos, endPos, centrePos, arc.Direction));
                            }
                        }
                    }
                    else
                    {
                        // Straight edges have no centre to keep consistent, so each endpoint is
                        // simply replaced by the tool's result and a new line is stored.
                        double newValueStart;
                        double newValueEnd;
                        bool startWasChopped;
                        ChopExtendTool.ChopExtendPosition(startPos.X, out newValueStart, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        startPos.X = newValueStart;
                        ChopExtendTool.ChopExtendPosition(endPos.X, out newValueEnd, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        endPos.X = newValueEnd;

                        mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                    }
                }
            }
            else // direction == Vertical Axis
            {
                // Vertical axis: same rules as above on Y.
                for (int edgeIdx = 0; edgeIdx < mContour.Edges.Count; edgeIdx++)
                {
                    ContourEdge edge = mContour.Edges[edgeIdx];
                    Vector2 startPos = edge.Start;
                    Vector2 endPos = edge.End;

                    if (edge is ContourArcEdge)
                    {
                        ContourArcEdge arc = (ContourArcEdge)edge;
                        Vector2 centrePos = arc.Centre;

                        double newValueStart;
                        double newValueEnd;
                        double startPosY = startPos.Y;
                        double endPosY = endPos.Y;

                        bool startWasChopped;
                        bool endWasChopped;
                        ChopExtendTool.ChopExtendPosition(startPos.Y, out newValueStart, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        ChopExtendTool.ChopExtendPosition(endPos.Y, out newValueEnd, out endWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);

                        if (startWasChopped || endWasChopped)
                        {
                            startPos.Y = newValueStart;
                            endPos.Y = newValueEnd;

                            mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                        }
                        else
                        {
                            bool shiftEdgeToLine = false;

                            if (leftDistance != 0)
                            {
                                // Left rule on Y. Both ends at or past leftOrigin move the whole
                                // arc by leftDistance, and only the start past it turns the arc
                                // into a line.
                                if (startPosY >= leftOrigin && endPosY >= leftOrigin)
                                {
                                    // Shift the whole edge
                                    startPos.Y += leftDistance;
                                    centrePos.Y += leftDistance;
                                    endPos.Y += leftDistance;
                                }
                                else if (startPosY >= leftOrigin)
                                {
                                    // Start needs shift and result in an edge that starts on a line
                                    startPos.Y += leftDistance;
                                    shiftEdgeToLine = true;
                                }
                                else if (endPosY > leftOrigin)
                                {
                                    // End needs shift and result in an edge that ends on a line
                                    endPos.Y += leftDistance;
                                    shiftEdgeToLine = true;
                                }
                            }

                            if (rightDistance != 0)
                            {
                                // Right rule on Y with the strict comparison. One end past
                                // rightOrigin turns the arc into a line.
                                if (startPosY > rightOrigin && endPosY > rightOrigin)
                                {
                                    // Shift the whole edge
                                    startPos.Y += rightDistance;
                                    centrePos.Y += rightDistance;
                                    endPos.Y += rightDistance;
                                }
                                else if (startPosY > rightOrigin)
                                {
                                    // Start needs shift and result in an edge that starts on a line
                                    startPos.Y += rightDistance;
                                    shiftEdgeToLine = true;
                                }
                                else if (endPosY > rightOrigin)
                                {
                                    // End needs shift and result in an edge that ends on a line
                                    endPos.Y += rightDistance;
                                    shiftEdgeToLine = true;
                                }
                            }

                            // An arc is kept as an arc only when neither rule moved just one of
                            // its ends.
                            if (shiftEdgeToLine)
                            {
                                mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                            }
                            else
                            {
                                mContour.SetEdge(edgeIdx, new ContourArcEdge(startPos, endPos, centrePos, arc.Direction));
                            }
                        }
                    }
                    else
                    {
                        // Each endpoint's Y is mapped through the tool on its own, and the chopped
                        // flag is not used for straight edges.
                        double newValueStart;
                        double newValueEnd;
                        bool startWasChopped;
                        // This call passes shiftLeftFeatures for the left shift flag.
                        ChopExtendTool.ChopExtendPosition(startPos.Y, out newValueStart, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        startPos.Y = newValueStart;
                        ChopExtendTool.ChopExtendPosition(endPos.Y, out newValueEnd, out startWasChopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        endPos.Y = newValueEnd;

                        mContour.SetEdge(edgeIdx, new ContourEdge(startPos, endPos));
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list with this part itself when numDashes is zero or less. Otherwise it
        /// returns new parts, one per dash piece, and leaves this part's own contour untouched.
        /// </summary>
        public List<ScribePart> CreatePartsForDashedContour(int numDashes, double minLength = 0, bool straightEdgesOnly = true)
        {
            var dashedParts = new List<ScribePart>();
            if (numDashes <= 0)
            {
                dashedParts.Add(this);
            }
            else
            {
                // Cut each edge up into equally sized dashes - intersecting rather than at the verticies.
                // This allows us to freely edit the corner intersections later so that the structure of corners (missing dash in the middle of a corner)
                // still works.

                List<ContourEdge> newEdges = new List<ContourEdge>();
                // Sizes are fractions of an edge's parameter range 0..1. For example, numDashes =
                // 4 gives a segment of 0.25, split into a 0.125 dash and a 0.125 gap.
                double parSegmentSize = 1.0 / (double)numDashes;
                double parDashSize = (parSegmentSize / 2.0);
                double parEmptySize = parSegmentSize - parDashSize;

                foreach (ContourEdge edge in mContour.Edges)
                {
                    // With straightEdgesOnly, each arc is passed through whole as a single piece.
                    if (edge.IsArc && straightEdgesOnly)
                    {
                        newEdges.Add(edge);
                        continue;
                    }

                    // Starting half a gap before 0 makes the first and last pieces half-length.
                    // With 4 dashes an edge yields 0–0.0625, 0.1875–0.3125, 0.4375–0.5625,
                    // 0.6875–0.8125 and 0.9375–1.0. The two half pieces meeting at a vertex read
                    // as one dash across the corner.
                    double startPar = -parEmptySize * .5;

                    while (startPar < 1.0)
                    {
                        double currStart = startPar;
                        double currDash = parEmptySize;

                        // A piece that would start before 0 is clipped to start at 0 and keeps
                        // only the part of its length that lies inside the edge.
                        if (startPar < 0.0)
                        {
                            currDash = currStart + parEmptySize;
                            currStart = 0.0;
                        }

                        // If we've passed the end, then shrink the dash so it fits within the edge
                        if (currStart + currDash > 1.0)
                        {
                            currDash = 1.0 - currStart;
                        }

                        // The parametric length is scaled by the length of the edge's
                        // DirectionVector before comparing with minLength. The test is strict, so
                        // with the default of 0 a zero-length piece is dropped.
                        if (currDash * edge.DirectionVector.Length > minLength)
                        {
                            Vector2 posAtStart = edge.GetPositionAlongEdge(currStart);
                            Vector2 posAtEnd = edge.GetPositionAlongEdge(currStart + currDash);

                            // Arc pieces keep the source arc's centre and direction, so each dash
                            // lies on the original curve.
                            if (edge.IsArc)
                            {
                                ContourArcEdge arc = edge as ContourArcEdge;
                                newEdges.Add(new ContourArcEdge(posAtStart, posAtEnd, arc.Centre, arc.Direction));
                            }
                            else
                            {
                                newEdges.Add(new ContourEdge(posAtStart, posAtEnd));
                            }
                        }

                        // The step is one gap plus one dash, which is the whole segment size, so
                        // pieces stay evenly spaced.
                        startPar += (parEmptySize + parDashSize);
                    }
                }

                // Each piece becomes its own part on the same parent and face, with this contour's
                // DSTV dimensional reference. The contour built by the constructor is replaced
                // here.
                foreach (ContourEdge edge in newEdges)
                {
                    ScribePart newPart = new ScribePart(mParentScribe);
                    newPart.Contour = new ScribeContour(mParentScribe.ParentPiece.OriginalPiece, PieceView.FaceTypeToStruCamFace[Face], Contour.DstvDimensionalReference);
                    newPart.Contour.AddEdge(edge);

                    dashedParts.Add(newPart);
                }
            }

            return dashedParts;
        }
    }

    /// <summary>
    /// Label shown with a part. A Name that is empty is treated throughout as no text at all.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ScribeText : IUnitsProvider
    {
        private string mName = string.Empty;
        /// <summary>
        /// Default text height used until Height is set.
        /// </summary>
        private double mHeight = 8;
        private bool mSelected;
        private Vector2 mPosition;
        /// <summary>
        /// Starts at Vector2.Zero and is only stored here. CopyFrom does not copy it.
        /// </summary>
        private Vector2 mRenderedSize = Vector2.Zero;

        private ScribePart mParent;
        private double mAngle;

        /// <summary>
        /// The Localized attributes supply resource keys for the property grid caption, category
        /// and description.
        /// </summary>
        [LocalizedDisplayName("TextContentCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextContentDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(1)]
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        [LocalizedDisplayName("TextSizeCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextSizeDescriptionCaption")]
        [ReadOnly(false)]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [PropertyOrder(2)]
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        [LocalizedDisplayName("TextRotationAngleCaption")]
        [LocalizedCategory("TextPropertiesCaption")]
        [LocalizedDescription("TextRotationAngleDescriptionCaption")]
        [ReadOnly(false)]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [PropertyOrder(3)]
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }

        /// <summary>
        /// Browsable(false) hides this and the following members from the property grid. Only Name,
        /// Height and Angle appear there.
        /// </summary>
        [Browsable(false)]
        public bool IsMovable
        {
            get { return true; }
        }

        [Browsable(false)]
        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        [Browsable(false)]
        public Vector2 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        [Browsable(false)]
        public Vector2 RenderedSize
        {
            get { return mRenderedSize; }
            set { mRenderedSize = value; }
        }

        [Browsable(false)]
        public FaceType Face
        {
            // Follows the owning part to its Scribe. It needs a non-null parent part that has a
            // parent Scribe.
            get { return mParent.ParentScribe.Face; }
        }

        /// <summary>
        /// The unit settings are plain auto-properties, hidden from the grid and from designer
        /// serialization, and are not set anywhere in these classes.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMeasurement Units { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMass UnitsOfMass { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfArea UnitsOfArea { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfVolume UnitsOfVolume { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImperialPrecision { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InchDisplayStyle InchesDisplayStyle { get; set; }

        public ScribeText(ScribePart parent)
        {
            mParent = parent;
        }


        /// <summary>
        /// Converts the text's own Position, rather than its part's, into global coordinates on the
        /// owning scribe's face.
        /// </summary>
        public Vector2 GetGlobalPosition()
        {
            return mParent.ParentScribe.ParentPiece.ConvertProfilePointToGlobalPoint(Face, Position);
        }

        /// <summary>
        /// Shallow copy of every field, including units and rendered size, with the parent
        /// re-pointed so Face resolves through the new part.
        /// </summary>
        internal ScribeText Clone(ScribePart newParent)
        {
            ScribeText clone = (ScribeText)MemberwiseClone();
            clone.mParent = newParent;

            return clone;
        }

        /// <summary>
        /// Copies only the content, placement, selection, height and angle. The parent, rendered
        /// size and unit settings of this instance stay as they were.
        /// </summary>
        public void CopyFrom(ScribeText otherScribeText)
        {
            Name = otherScribeText.Name;
            Position = otherScribeText.Position;
            Selected = otherScribeText.Selected;
            Height = otherScribeText.Height;
            Angle = otherScribeText.Angle;
        }
    }
}
