/*
 * Holds the cut profile for one face of a cope as an ordered list of edge parameters and turns
 * them into concrete 2D part edges. The constructor takes the face's profile pattern from the cope
 * parameters' pattern and refuses to build the object if that face is absent. GenerateEdges walks
 * the edge parameters from an origin, starting each edge where the previous generated edge ended
 * and snapping near-boundary vertices onto the face rectangle. GetBounds and Clone then read the
 * stored edge list. SetDefaultEdges and ClearDefaultEdges overwrite the first line edge's vector
 * and record that in a flag, so the default can later be undone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class ProfileParameters
    {
        private FaceType mFaceType;
        private CopeParameters mCopeParameters;
        private ProfilePattern mPattern;
        /// <summary>
        /// Order matters: each edge is generated from the end point of the one before it, so
        /// reordering entries changes the resulting profile.
        /// </summary>
        private List<EdgeParameters> mEdgeParameters = new List<EdgeParameters>();
        private bool mBevelsInternalFaces;
        /// <summary>
        /// True while the first line edge's vector holds the value written by SetDefaultEdges;
        /// ClearDefaultEdges does nothing unless this is set.
        /// </summary>
        private bool mDefaultEdgesApplied;

        /// <summary>
        /// Filled by GenerateEdges or replaced wholesale by SetGeneratedPartEdges, which can leave
        /// it null; GetBounds and Clone both tolerate null here.
        /// </summary>
        List<Geometry.Edge2D> mGeneratedPartEdges = new List<Geometry.Edge2D>();

        /// <summary>
        /// Leaves every field at its default, including a null cope parameters reference, and can
        /// only be called from inside this class.
        /// </summary>
        private ProfileParameters()
        {
        }

        public ProfileParameters(FaceType faceType, CopeParameters copeParameters)
        {
            mFaceType = faceType;
            mCopeParameters = copeParameters;
            mBevelsInternalFaces = true;
            // Throwing here means no instance ever exists without a pattern for its own face.
            if (mCopeParameters.Pattern.ProfilePatterns.ContainsKey(faceType))
            {
                mPattern = mCopeParameters.Pattern.ProfilePatterns[faceType];
            }
            else
            {
                //somehow the profilepatterns have been corrupted !!!
                throw new Exception("ProfileParameters::Ctor - The pattern in the passed cope parameters does not include this face!");
            }
        }

        public FaceType FaceType
        {
            get
            {
                return mFaceType;
            }
        }

        public ProfilePattern Pattern
        {
            get
            {
                return mPattern;
            }
        }

        public CopeSide CopeSide
        {
            get
            {
                return mCopeParameters.CopeSide;
            }
        }

        public Cope Cope
        {
            get
            {
                return mCopeParameters.Cope;
            }
        }

        public CopeParameters CopeParameters
        {
            get
            {
                return mCopeParameters;
            }
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove entries change this profile
        /// directly.
        /// </summary>
        public List<EdgeParameters> EdgeParameters
        {
            get
            {
                return mEdgeParameters;
            }
        }
        public bool DefaultEdgesApplied
        {
            get
            {
                return mDefaultEdgesApplied;
            }
            set
            {
                mDefaultEdgesApplied = value;
            }
        }

        /// <summary>
        /// Net displacement from the start of the first edge to the end of the last. Example:
        /// deltas (10,0) and (0,5) give (10,5); an empty list gives zero.
        /// </summary>
        public Vector2 DeltaSumAllEdges
        {
            get
            {
                Vector2 ret = Vector2.Zero;
                foreach (EdgeParameters ep in mEdgeParameters)
                {
                    ret += ep.GetStartToEndDelta();
                }

                return ret;
            }
        }

        /// <summary>
        /// Chains the edges from a virtual start at zero and offsets each edge's reported bounds by
        /// the accumulated location. On the left side it keeps the smallest X, on the right the
        /// largest, then negates it. Because the running value starts at 0, a left-side result is
        /// never negative. Example: left side, first edge min X -4 with delta (-4,0), second edge
        /// min X -2, gives a candidate of -6 and a result of 6.
        /// </summary>
        public double EdgesOriginOffsetX
        {
            get
            {
                double ret = (double)0.0;
                Vector2 virtualLocation = Vector2.Zero;
                foreach (EdgeParameters ep in mEdgeParameters)
                {
                    Vector2[] epBounds;
                    ep.GetBounds(out epBounds);

                    if (mCopeParameters.CopeSide == CopeSide.Left)
                    {
                        ret = Math.Min(ret, virtualLocation.X + epBounds[0].X);
                    }
                    else
                    {
                        ret = Math.Max(ret, virtualLocation.X + epBounds[1].X);
                    }

                    virtualLocation += ep.GetStartToEndDelta();
                }

                ret = -ret;

                return ret;
            }
        }

        public bool BevelsInternalFaces
        {
            get
            {
                return mBevelsInternalFaces;
            }
            set
            {
                mBevelsInternalFaces = value;
            }
        }

        internal List<Geometry.Edge2D> GeneratedPartEdges
        {
            get
            {
                return mGeneratedPartEdges;
            }
        }

        /// <summary>
        /// Only the first edge is touched, and only when it is a line edge. Left and right sides
        /// get a vertical span; top and bottom sides get a horizontal span of the piece length. The
        /// flag is set in every case, including an empty list or a non-line first edge.
        /// </summary>
        public void SetDefaultEdges(ProfileSide profileSide)
        {
            double piecewidth = mCopeParameters.PieceView.OriginalPiece.Section.Width;
            double piecedepth = mCopeParameters.PieceView.OriginalPiece.Section.Depth;
            double piecelength = mCopeParameters.PieceView.PieceLength;

            if (mEdgeParameters.Count > 0)
            {
                LineEdgeParameters lep = mEdgeParameters[0] as LineEdgeParameters;

                if (lep != null)
                {
                    if (profileSide == ProfileSide.Left || profileSide == ProfileSide.Right)
                    {
                        // Web faces span the section depth; any other face spans the section
                        // width.
                        double val = mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear ? piecedepth : piecewidth;
                        lep.Vector = new Vector2(0.0, val); 
                    }
                    else if (profileSide == ProfileSide.Top || profileSide == ProfileSide.Bot)
                    {
                        lep.Vector = new Vector2(piecelength, 0);
                    }
                }
            }

            mDefaultEdgesApplied = true;
        }

        /// <summary>
        /// Undoes SetDefaultEdges by zeroing the first line edge's vector. Calling it twice is
        /// harmless because the flag is cleared the first time.
        /// </summary>
        public void ClearDefaultEdges()
        {
            if (mDefaultEdgesApplied)
            {
                if (mEdgeParameters.Count > 0)
                {
                    LineEdgeParameters lep = mEdgeParameters[0] as LineEdgeParameters;

                    if (lep != null)
                    {
                        lep.Vector = Vector2.Zero;
                    }
                }

                mDefaultEdgesApplied = false;
            }
        }

        /// <summary>
        /// Deep-copies the edge parameters and generated edges onto the given cope parameters. That
        /// argument's pattern must contain this face, or the constructor throws. A null edge list
        /// stays null in the clone.
        /// </summary>
        public ProfileParameters Clone(CopeParameters copeParameters)
        {
            ProfileParameters clone = new ProfileParameters(mFaceType, copeParameters);

            foreach (EdgeParameters ep in this.EdgeParameters)
            {
                clone.AddEdgeParameter(ep.Clone());
            }

            clone.DefaultEdgesApplied = mDefaultEdgesApplied;
            clone.BevelsInternalFaces = mBevelsInternalFaces;

            List<Geometry.Edge2D> geometryClone = null;
            if (mGeneratedPartEdges != null)
            {
                geometryClone = new List<Geometry.Edge2D>();
                foreach (Geometry.Edge2D gpe in mGeneratedPartEdges)
                {
                    geometryClone.Add(gpe.Clone());
                }
            }
            // Passing true skips the count check, so a clone keeps its edges even when their
            // number differs from the edge parameters.
            clone.SetGeneratedPartEdges(geometryClone, true);

            return clone;
        }

        /// <summary>
        /// Compares entries pairwise by index after the counts match. With both flags false, only
        /// the counts are compared. The first mismatch stops the loop.
        /// </summary>
        internal bool AreEdgeParametersSame(ProfileParameters otherParams, bool checkEdgeVectors, bool checkBevels)
        {
            bool ret = this.EdgeParameters.Count == otherParams.EdgeParameters.Count;

            if (ret)
            {
                for (int i = 0; i < this.EdgeParameters.Count; i++)
                {
                    if (checkEdgeVectors && !this.EdgeParameters[i].AreVectorsSame(otherParams.EdgeParameters[i]))
                    {
                        ret = false;
                        break;
                    }

                    if (checkBevels && !this.EdgeParameters[i].AreBevelsSame(otherParams.EdgeParameters[i]))
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        public void AddEdgeParameter(EdgeParameters param)
        {
            mEdgeParameters.Add(param);
        }

        /// <summary>
        /// Replaces the entry only when the index is below the count; a larger index leaves the
        /// list unchanged.
        /// </summary>
        public bool SetEdgeParameter(int index, EdgeParameters param)
        {
            bool ret = false;

            if (index < mEdgeParameters.Count)
            {
                mEdgeParameters[index] = param;
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the generated edges from scratch. An edge parameter that yields null makes the
        /// result false and adds nothing, and the next edge starts from the last successful end
        /// point. Example: with three parameters where the second fails, the third starts at the
        /// end of the first, and two edges are stored.
        /// </summary>
        public bool GenerateEdges(Vector2 faceSize, Vector2 origin, bool disablePieceBoundsCheck)
        {
            bool ret = true;

            mGeneratedPartEdges.Clear();

            if (this.EdgeParameters.Count > 0)
            {
                Cope.CopeSideToProfileSide(mFaceType, mCopeParameters.CopeSide);

                Vector2 loc = new Vector2(origin.X, origin.Y);
                for (int m_i = 0; m_i < this.EdgeParameters.Count; m_i++)
                {
                    Geometry.Edge2D ge = this.EdgeParameters[m_i].GenerateEdge(loc, faceSize, disablePieceBoundsCheck);

                    if (ge != null)
                    {
                        // Snapping both ends keeps vertices that land a hair off the face
                        // rectangle exactly on it, so the next edge starts from the snapped point.
                        ge.StartVertex.Position = ClampVertexToEdgeBoundsIfWithinTolerence(ge.StartVertex.Position, faceSize);
                        ge.EndVertex.Position = ClampVertexToEdgeBoundsIfWithinTolerence(ge.EndVertex.Position, faceSize);

                        mGeneratedPartEdges.Add(ge);
                        loc = ge.EndVertex.Position;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Snaps each coordinate that lies within 1e-6 of 0 or of the face size. Example: face
        /// (200,100) and position (199.9999995, 0.0000004) give (200,0). The face-size check runs
        /// second, so it wins when the face size itself is within tolerance of zero.
        /// </summary>
        public Vector2 ClampVertexToEdgeBoundsIfWithinTolerence(Vector2 pos, Vector2 faceSize)
        {
            double tolerance = 0.000001;

            double xpos = pos.X;
            double ypos = pos.Y;
            if (xpos < tolerance && xpos > -tolerance)
            {
                xpos = 0;
            }
            if (xpos > faceSize.X - tolerance && xpos < faceSize.X + tolerance)
            {
                xpos = faceSize.X;
            }
            if (ypos < tolerance && ypos > -tolerance)
            {
                ypos = 0;
            }
            if (ypos > faceSize.Y - tolerance && ypos < faceSize.Y + tolerance)
            {
                ypos = faceSize.Y;
            }

            return new Vector2(xpos, ypos);
        }

        /// <summary>
        /// For patterns that are not unknown-cut, and when not cloning, the list must hold exactly
        /// one edge per edge parameter or this throws. A null list skips the check. The list
        /// reference is stored as given, not copied.
        /// </summary>
        internal void SetGeneratedPartEdges(List<Geometry.Edge2D> edges, bool isCloning = false)
        {
            if (edges != null)
            {
                if (!mCopeParameters.Pattern.IsUnknownCutPattern() && !isCloning)
                {
                    //don't clone the edges as if their not an unknowncutpattern we have set the parameters up in a contrlled manner
                    if (edges.Count != mEdgeParameters.Count)
                    {
                        throw new Exception("ProfileParameters::SetGeneratedPartEdges - num edges != num edge parameters");
                    }
                }
            }

            mGeneratedPartEdges = edges;
        }

        /// <summary>
        /// Bounds start inverted, at max and min, so the first included edge sets them. The result
        /// is true when any generated edge exists. ignoreArcEdges leaves arc edges out of the
        /// extent.
        /// </summary>
        internal bool GetBounds(out Vector2[] bounds, bool ignoreArcEdges = false)
        {
            bool ret = false;
            bounds = new Vector2[] { new Vector2(double.MaxValue, double.MaxValue), new Vector2(double.MinValue, double.MinValue) };

            if (mGeneratedPartEdges != null)
            {
                ret = mGeneratedPartEdges.Count > 0;

                foreach (Geometry.Edge2D ge in mGeneratedPartEdges)
                {
                    if (!ignoreArcEdges || !(ge is Geometry.ArcEdge2D))
                    {
                        Vector2[] b = ge.GetBounds();
                        bounds[0].X = Math.Min(bounds[0].X, b[0].X);
                        bounds[0].Y = Math.Min(bounds[0].Y, b[0].Y);
                        bounds[1].X = Math.Max(bounds[1].X, b[1].X);
                        bounds[1].Y = Math.Max(bounds[1].Y, b[1].Y);
                    }
                }
            }

            //might not have any generated part edges because its an unknowncutpattern whos profile must come from a drawing, so we
            //give it the max and min extent of the drawing profile size for collision purposes
            if (!ret && mCopeParameters.Pattern.IsUnknownCutPattern() && mCopeParameters.PieceView.GetProfileView(mFaceType) != null &&
                mCopeParameters.PieceView.GetProfileView(mFaceType).HasGeometry())
            {
                // The fallback covers the drawing profile from zero to its profile size, but only
                // when no generated edges gave a result.
                ret = true;
                Vector2 max = mCopeParameters.PieceView.GetProfileView(mFaceType).ProfileSize;
                bounds[0] = Vector2.Zero;
                bounds[1] = new Vector2(max.X, max.Y);
            }

            return ret;
        }
    }

}
