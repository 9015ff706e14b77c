/*
 * Holds an ordered list of edges outlining part of one face of a piece, together with the piece,
 * face, contour type and a DSTV dimension reference. Edges come from a profile's consecutive
 * points or are added one at a time. Translate and flip methods change the edges in place through
 * each edge's own methods. The tessellation methods replace arcs with chains of straight edges.
 * The DSTV list keeps arcs but splits those sweeping over 180 degrees. Flips mirror across the
 * face size, which comes from the piece length and the section width or depth.
 */
using TALLENEX.StruCam;
using TALLENEX.StruCam.Utility;
using TALLENEX.Shared.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A contour is a section of outline on a faceplan, which can be combined together to make up the full faceplan outline.
    /// </summary>
    [Serializable]
    public class Contour
    {

        #region Members

        /// <summary>
        /// Order matters: tessellated points, flips and FlipDirection all rely on the list running
        /// from one edge to the next.
        /// </summary>
        protected List<ContourEdge> mEdges = new List<ContourEdge>();

        protected Piece mPiece;
        protected Face mFace;
        private DimensionReference mDstvDimensionalReference;

        protected ContourType mContourType;

        #endregion

        #region Constructors

        private Contour()
        {
        }

        public Contour(ContourType contourType, Piece piece, Face face, DimensionReference dstvDimensionalReference)
        {
            this.mEdges = new List<ContourEdge>();
            this.mContourType = contourType;
            this.mPiece = piece;
            this.mFace = face;
            this.mDstvDimensionalReference = dstvDimensionalReference;
        }

        /// <summary>
        /// Takes piece, face and dimension reference from the profile, then makes one straight edge
        /// per pair of consecutive profile points. Five points give four edges, and no edge is
        /// added from the last point back to the first. A profile with fewer than two points gives
        /// no edges.
        /// </summary>
        public Contour(ContourType contourType, Profile profile)
        {

            this.mEdges = new List<ContourEdge>();
            this.mContourType = contourType;
            this.mPiece = profile.Piece;
            this.mFace = profile.Face;
            this.mDstvDimensionalReference = profile.GetDimensionalReference();

            //Set up edges
            this.mEdges = new List<ContourEdge>();
            for (int i = 1; i < profile.ProfilePoints.Count; i++)
            {
                Vector2 startPoint = new Vector2(profile.ProfilePoints[i - 1].Point.X, profile.ProfilePoints[i - 1].Point.Y);
                Vector2 endPoint = new Vector2(profile.ProfilePoints[i].Point.X, profile.ProfilePoints[i].Point.Y);
                ContourEdge newEdge = new ContourEdge(startPoint, endPoint);
                this.mEdges.Add(newEdge);
            }

        }

        #endregion
        #region Accessors
        public ReadOnlyCollection<ContourEdge> Edges { get { return this.mEdges.AsReadOnly(); } }
        public DimensionReference DstvDimensionalReference
        {
            get { return this.mDstvDimensionalReference; }
            set { this.mDstvDimensionalReference = value; }
        }
        public ContourType TypeOfContour { get { return this.mContourType; } }
        public Piece Piece { get { return this.mPiece; } }
        public Face Face { get { return this.mFace; } set { this.mFace = value; } }
        public Face WorldFace
        {
            get
            {
                // Maps the view letter for this face to a fixed face: T to Web, B to RearWeb, F to
                // TopFlange and R to BottomFlange. Any other letter falls back to Web.
                string side = Utility.Utility.FaceToView(Utility.Utility.GetViewFace(this.Face), this.mPiece.CurrentTopViewFace, this.mPiece.CurrentFrontViewFace);
                Face world = Face.Web;
                if (side == "T")
                {
                    world = Face.Web;
                }
                else if (side == "B")
                {
                    world = Face.RearWeb;
                }
                else if (side == "F")
                {
                    world = Face.TopFlange;
                }
                else if (side == "R")
                {
                    world = Face.BottomFlange;
                }
                return world;
            }
        }
        #endregion

        #region Edges
        public void AddEdge(ContourEdge edge)
        {
            this.mEdges.Add(edge);
        }
        public void RemoveAllEdges()
        {
            this.mEdges.Clear();
        }
        /// <summary>
        /// An index outside 0 to Count-1 is ignored without an error.
        /// </summary>
        public void SetEdge(int index, ContourEdge edge)
        {
            if (index >= 0 && index < this.mEdges.Count)
            {
                this.mEdges[index] = edge;
            }
        }
        #endregion

        /// <summary>
        /// X is always the piece length. Y is the section width for flanges and the section depth
        /// for webs, and it stays 0 for any other face.
        /// </summary>
        public Vector2 GetFaceSize()
        {
            Vector2 facePlanSize = new Vector2(this.mPiece.Length, 0);
            if ((this.Face == Face.TopFlange) || (this.Face == Face.BottomFlange))
            {
                facePlanSize.Y = this.mPiece.Section.Width;
            }
            else if ((this.Face == Face.Web) || (this.Face == Face.RearWeb))
            {
                facePlanSize.Y = this.mPiece.Section.Depth;
            }
            return facePlanSize;
        }
        /// <summary>
        /// Edges are changed in place through the read-only wrapper. Only the list is read-only,
        /// not the edge objects.
        /// </summary>
        public void TranslatePosition(Vector2 distance)
        {
            foreach (ContourEdge ed in this.Edges)
            {
                ed.Start = ed.Start + distance;
                ed.End = ed.End + distance;
            }
        }

        /// <summary>
        /// With the default false, the list is reversed here and again inside FlipDirection, so the
        /// edges end in their original order but each one is reversed. With true, the list order is
        /// reversed once and each edge keeps its direction.
        /// </summary>
        public void FlipInFaceYAxis(bool flipDirection = false)
        {
            Vector2 facePlanSize = GetFaceSize();
            foreach (ContourEdge ed in this.Edges)
            {
                ed.FlipInFaceYAxis(facePlanSize.Y);
            }
            this.mEdges.Reverse(); //Need to reverse the order of the points, to ensure centre is always first

            //Y-axis is not flipped if would reverse the edges and reverse the y axis, effectively nullifying the process
            if (flipDirection == false)
            {
                this.FlipDirection();
            }
        }
        /// <summary>
        /// Works like FlipInFaceYAxis but mirrors across the piece length (face size X) instead of
        /// the face height.
        /// </summary>
        public void FlipInFaceXAxis(bool flipDirection = false)
        {
            Vector2 facePlanSize = GetFaceSize();
            foreach (ContourEdge ed in this.Edges)
            {
                ed.FlipInFaceXAxis(facePlanSize.X);
            }
            this.mEdges.Reverse(); //Need to reverse the order of the points, to ensure centre is always first

            //X-axis is not flipped if would reverse the edges and reverse the y axis, effectively nullifying the process
            if (flipDirection == false)
            {
                this.FlipDirection();
            }
        }

        /// <summary>
        /// Reversing each edge and the list order together makes the contour run backwards from its
        /// old end to its old start.
        /// </summary>
        public void FlipDirection()
        {
            foreach (ContourEdge ed in this.Edges)
            {
                ed.FlipDirection();
            }
            this.mEdges.Reverse();
        }

        /// <summary>
        /// With no edges, the outputs stay at double.MaxValue and double.MinValue, so the minimum
        /// exceeds the maximum. Each edge supplies its own minimum and maximum corners.
        /// </summary>
        public void GetBounds(out double xMin, out double yMin, out double xMax, out double yMax)
        {
            xMin = double.MaxValue;
            yMin = double.MaxValue;
            xMax = double.MinValue;
            yMax = double.MinValue;

            foreach (ContourEdge edge in mEdges)
            {
                Vector2[] bounds = edge.GetBounds();
                xMin = Math.Min(xMin, bounds[0].X);
                yMin = Math.Min(yMin, bounds[0].Y);
                xMax = Math.Max(xMax, bounds[1].X);
                yMax = Math.Max(yMax, bounds[1].Y);
            }
        }
        /// <summary>
        /// Straight edges are cloned and arcs are replaced by their chains of straight segments.
        /// The result shares no edge objects with this contour.
        /// </summary>
        public List<ContourEdge> GetTessellatedEdges()
        {
            List<ContourEdge> edgeList = new List<ContourEdge>();
            foreach (ContourEdge edge in mEdges)
            {
                if (edge.IsArc == false)
                {
                    edgeList.Add(edge.Clone());
                }
                else
                {
                    List<ContourEdge> tempEdges = ((ContourArcEdge)edge).GetTessellatedEdges();
                    edgeList.AddRange(tempEdges);
                }
            }
            return edgeList;
        }

        /// <summary>
        /// Takes each edge's start plus the final edge's end, so n edges give n+1 points. No edges
        /// give an empty list.
        /// </summary>
        public List<Vector2> GetTessellatedPoints()
        {
            List<Vector2> pointList = new List<Vector2>();
            List<ContourEdge> edgeList = GetTessellatedEdges();
            for (int i = 0; i < edgeList.Count; i++)
            {
                pointList.Add(edgeList[i].Start);
                if (i == edgeList.Count - 1)
                {
                    pointList.Add(edgeList[i].End);
                }
            }
            return pointList;
        }

        /// <summary>
        /// Arcs whose absolute sweep is above 180 degrees are split. Arcs of 180 or less and
        /// straight edges are cloned. An arc with zero radius is not added at all.
        /// </summary>
        public List<ContourEdge> GetDSTVCompatibleEdgeList()
        {
            List<ContourEdge> edgeList = new List<ContourEdge>();
            foreach (ContourEdge edge in mEdges)
            {
                if (edge.IsArc == false)
                {
                    edgeList.Add(edge.Clone());
                    continue;
                }

                ContourArcEdge arcEdge = edge as ContourArcEdge;
                if (arcEdge.Radius > 0)
                {
                    double angle = Math.Abs(arcEdge.SignedAngleDegrees);
                    if (angle > 180)
                    {
                        //Split the edge into two
                        Vector2 oldStart = arcEdge.Start;
                        // The fraction 180/angle puts the split point exactly 180 degrees along
                        // the arc. For a 270-degree arc, 0.667 gives a 180-degree first piece and
                        // a 90-degree second piece, both with the original centre and direction.
                        Vector2 quarter = arcEdge.GetPositionAlongEdge(180 / angle);
                        Vector2 oldEnd = arcEdge.End;
                        ContourArcEdge arcEdge1 = new ContourArcEdge(oldStart, quarter, arcEdge.Centre, arcEdge.Direction);
                        ContourArcEdge arcEdge2 = new ContourArcEdge(quarter, oldEnd, arcEdge.Centre, arcEdge.Direction);

                        edgeList.Add(arcEdge1);
                        edgeList.Add(arcEdge2);
                    }
                    else
                    {
                        edgeList.Add(edge.Clone());
                    }
                }
            }
            return edgeList;
        }

        /// <summary>
        /// Edges are deep-copied through each edge's Clone. Piece, face and dimension reference are
        /// shared with the original.
        /// </summary>
        public virtual object Clone()
        {
            Contour clone = new Contour(this.mContourType, this.mPiece, this.mFace, this.mDstvDimensionalReference);
            foreach (ContourEdge edge in this.Edges)
            {
                clone.AddEdge(edge.Clone());
            }
            return clone;
        }
        #region Enums
        public enum ContourType
        {
            Unknown,
            Scribe
        }
        #endregion
    }
}
