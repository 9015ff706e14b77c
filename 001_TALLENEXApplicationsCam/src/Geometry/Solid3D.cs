/*
 * Builds a boundary-representation solid of a structural piece from its 2D profile views, then
 * drills the piece's holes into it. CreateSolidFromProfileViews records the piece and its DSTV
 * shape code, then turns each profile view into a BrepPlate. Round codes give a swept circle;
 * other codes sweep the view's loops through its bevel depths. Every 2D-to-3D mapping goes through
 * GetProfile2DToWorld3DTransformation, which places each face against the uncut bounding box of
 * the section. DrillTheSolid then maps each hole onto the plate it enters, ray-casts for its entry
 * and exit faces, cuts it and collects the resulting BrepHoles. PieceView must be set before
 * either step, since the bounds and face flips read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX;
using TALLENEX.DSTV;
using TALLENEX.Shared;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.StruCam;
using static TALLENEX.StruCam.Profile;
using Face = TALLENEX.Shared.Geometry.SolidModel.Face;



namespace TALLENEX.Applications.Cam.Geometry
{
	/// <summary>
	/// Holds the plates and holes produced for one piece. CreateSolidFromProfileViews must run
	/// before CreateBrepPlateFromProfile, the transform methods or DrillTheSolid are called on
	/// their own, because they read mOriginalPiece and the shape code that call sets.
	/// </summary>
	public class Solid3D
	{
        #region Constants


        public static bool                      msBevelsCutStrict = false; 
        private const float                     msDistanceBetweenSections = 50; 
        private const double                    msSnapTolerance = 50; 
    	
        private const int msNumDefaultFaces = 4;



        #endregion

        // **************************************************************************
        // Instance Fields
        // **************************************************************************

        // Piece
        TALLENEX.StruCam.Piece mOriginalPiece;
        /// <summary>
        /// DSTV shape code of the section, filled by CreateSolidFromProfileViews; it decides which
        /// faces get plates and where each face frame is placed.
        /// </summary>
        private string mOrignalShapeNameDSTV = string.Empty;

        // Piece view and parameters of piece
        private PieceView mPieceView;


        // Variables to store the outputs
        List<BrepPlate> mBrepPlates = new List<BrepPlate>();
        /// <summary>
        /// Stays null until DrillTheSolid builds a fresh list, so BrepHoles returns null before the
        /// first drilling.
        /// </summary>
        List<BrepHole>  mBrepHoles;
        double mMinimumXOrdinate;

        // Other miscallaneous
        private List<int>       mWorldMarkerIDs = new List<int>();


        #region Initial Solid Creation

        public Solid3D()
        {}

        internal List<BrepHole> BrepHoles
        {
            get { return mBrepHoles; }
        }

        internal List<BrepPlate> BrepPlates
        {
            get { return mBrepPlates; }
        }

        internal PieceView PieceView
		{
			get { return mPieceView; }
			set{ mPieceView = value; }
		}

        /// <summary>
        /// Bounding box of the section before any cuts: X spans the section depth, Y spans the
        /// width and Z runs from 0 to the piece length. Circular hollow sections use the depth for
        /// both X and Y. For example depth 300, width 150 and length 6000 give X −150..150, Y
        /// −75..75 and Z 0..6000.
        /// </summary>
        internal TALLENEX.Shared.Geometry.Box UnCutBounds
        {
            get
            {
                double pieceLength = mPieceView.PieceLength;

                double pieceWidth = (mPieceView.ShapeType == ShapeType.CircularHollowSection) ? mPieceView.OriginalPiece.Section.Depth : mPieceView.OriginalPiece.Section.Width;
                double pieceDepth = mPieceView.OriginalPiece.Section.Depth;

                Vector3 minPoint = Vector3.Zero;
                Vector3 maxPoint = Vector3.Zero;

                minPoint.Z = 0;
                maxPoint.Z = pieceLength;
                minPoint.X = -pieceDepth / 2;
                maxPoint.X = +pieceDepth / 2;
                minPoint.Y = -pieceWidth / 2;
                maxPoint.Y = +pieceWidth / 2;

                TALLENEX.Shared.Geometry.Box netBounds = new Box(minPoint, maxPoint);
                return netBounds;
            }
        }

        /// <summary>
        /// Entry point for building the solid; each view yields at most one plate. Plates are
        /// appended to mBrepPlates, which is not cleared here, so a second call adds to the plates
        /// already built.
        /// </summary>
        public void CreateSolidFromProfileViews(TALLENEX.StruCam.Piece originalPiece, List<ProfileView> profileViews)
        {
            mOriginalPiece          = originalPiece;

            // The shape code must be set before the loop below, since CreateBrepPlateFromProfile
            // and the face transforms branch on it.
            DSTV.DstvUtility.ConvertToDSTVShapeCode(mOriginalPiece.Section.Shape, out mOrignalShapeNameDSTV);
            
            // Calculate minimum X depth
            double maxXOrdinate;
            mOriginalPiece.CalculateXMaxMin(out maxXOrdinate, out mMinimumXOrdinate);

            // Clears debug markers left by an earlier run before new geometry is built.
            DebugRemoveAllWorldMarkers();

            // for each profile view
            foreach (ProfileView profileView in profileViews)
            {
                // Create a Brep Plate
                CreateBrepPlateFromProfile(profileView);
            }
        }


        /// <summary>
        /// Converts one profile view into a BrepPlate, or returns without adding anything when the
        /// shape code gets no plate for that face.
        /// </summary>
        public void CreateBrepPlateFromProfile(ProfileView profileView)
        {
            BrepSolid structuralSolid = null;

            // Rear web views are skipped for every code except "M"; the flange checks below drop
            // the top flange for L, B, RO and RU and the bottom flange for B, T, RO and RU.
            if (profileView.FaceType == FaceType.WebRear && mOrignalShapeNameDSTV != "M")
            {
                return;
            }

            if (profileView.FaceType == FaceType.TopFlange)
            {
                if (mOrignalShapeNameDSTV == "L" || mOrignalShapeNameDSTV == "B" || mOrignalShapeNameDSTV == "RO" || mOrignalShapeNameDSTV == "RU")
                {
                    return;
                }
            }
            if (profileView.FaceType == FaceType.BotFlange)
            {
                if (mOrignalShapeNameDSTV == "B" || mOrignalShapeNameDSTV == "T" || mOrignalShapeNameDSTV =="RO" || mOrignalShapeNameDSTV == "RU")
                {
                    return;
                }
            }

            // A solid circle of radius half the section depth is swept along world +Z for the
            // piece length. This gives a plain cylinder from the front web view only, with no
            // bevels or profile cut-outs applied.
            if (mOrignalShapeNameDSTV == "RU")  // only one face and no need to cut bevels
            {

                if (profileView.FaceType != FaceType.WebFront)
                    return;

                Face f = null;
                Construct.MakeCircleFace(mOriginalPiece.Section.Depth / 2.0f, ref f);
                Sweep.SweepFace(f, new Vector3(0,0, mPieceView.PieceLength), out structuralSolid);
                mBrepPlates.Add(new BrepPlate(structuralSolid, profileView.FaceType)); 
                return;
            }

            // Same sweep as the RU case but from a hollow circular face built from half the
            // section depth and the web thickness.
            if (mOrignalShapeNameDSTV == "RO") // only one face and no need to cut bevels
            {
                if (profileView.FaceType != FaceType.WebFront)
                    return;

                Face f = null;
                Construct.MakeCircleHollowFace(mOriginalPiece.Section.Depth / 2.0f,mOriginalPiece.Section.WebThickness, out f);
                Sweep.SweepFace(f, new Vector3(0,0, mPieceView.PieceLength), out structuralSolid);
                mBrepPlates.Add(new BrepPlate(structuralSolid, profileView.FaceType)); 
                return;
            }
             
            if (mOrignalShapeNameDSTV == "C" || mOrignalShapeNameDSTV == "SO" || mOrignalShapeNameDSTV.Length == 0)    // no bevels and not closed 
            {
                if (profileView.FaceType  != FaceType.WebFront)
                {
                    return;
                }
                throw new NotImplementedException("Profile face type not supported");
            }



            //======================================================




            Vector3 worldOrigin = Vector3.Zero;
            // Frame of this face in world space; its depth axis Z gives the sweep offsets and,
            // negated, the normal of the start plane.
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(profileView.FaceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            // Create a new Surface aligned with the origin of the profile face and with depth axis as the normal of this surface
            Plane s = new Plane(worldOrigin, -faceAxisZToWorld); // start from innerface (bevel centre lines)

            // Get bevel profile loops at all depths
            List<List<Loop2D>> profileLoopsAllBevels;
            // profileLoopsAllBevels[l] holds the loops found at bevelDepths[l]; the two lists are
            // read in step, so they must have the same length.
            List<double>       bevelDepths;

            profileView.GetProfileLoopsAtAllBevelDepths(out profileLoopsAllBevels, out bevelDepths);

            // When the view yields no bevel loops at all, no plate is added.
            if (profileLoopsAllBevels.Count>0)
            {
               // Each outer loop becomes its own shell; the count is taken from the first depth
               // and assumed to hold at every depth.
               int noOuterLoops = profileLoopsAllBevels[0].Where(x => x.ProfileType == Profile.ProfileType.Outside).ToList().Count;

                // holeMap[i] lists indices, into the Inside loops at depth 0, of the holes with
                // any vertex inside outer loop i. Those indices are reused at every depth, so each
                // depth must list its loops in the same order. A hole reaching into two outer
                // loops is added to both.
                List<List<int>> holeMap = new List<List<int>>();

                if (noOuterLoops > 0) // I or T shape
                {
                    // Create a new loop
                    for (int i = 0; i < noOuterLoops; i++)
                    {
                        List<Loop2D> outerLoops = profileLoopsAllBevels[0].Where(x => x.ProfileType == Profile.ProfileType.Outside).ToList();
                        List<Loop2D> holeLoops = profileLoopsAllBevels[0].Where(x => x.ProfileType == Profile.ProfileType.Inside).ToList();

                        List<int> holeCntrLineRef = new List<int>();
                        for (int j = 0; j < holeLoops.Count; ++j)
                        {
                            if (holeLoops[j].HasAnyVertexInsideOtherLoop(outerLoops[i]))
                            {
                                holeCntrLineRef.Add(j);
                            }
                        }
                        holeMap.Add(holeCntrLineRef);
                    }
                }

                // Now created loops at multiple depth
                List<Shell> shells = new List<Shell>();
                // For each outer loop, gather its boundary plus its holes at every bevel depth and
                // sweep them into one shell.
                for (int i = 0; i < noOuterLoops; i++)
                {
                    List<List<Loop>> loopsAlongBevels = new List<List<Loop>>();
                    List<Vector3> depthAxes = new List<Vector3>();

                    for (int l = 0; l < bevelDepths.Count; l++)
                    {
                        double surfaceDepth = bevelDepths[l];
                        var outerLoops = profileLoopsAllBevels[l].Where(x => x.ProfileType == Profile.ProfileType.Outside).ToList(); 
                        var holeLoops = profileLoopsAllBevels[l].Where(x => x.ProfileType == Profile.ProfileType.Inside).ToList(); 

                        List<Loop> loops = new List<Loop>();
                        
                        // Create the outer loop
                        Loop loop = Loop2DToLoop3D(profileView.FaceType, outerLoops[i]);
                        // The outer loop comes first in each list, followed by its holes.
                        loops.Add(loop);

                        // Create all Hole loops
                        foreach (int k in holeMap[i])
                        {
                            loop = Loop2DToLoop3D(profileView.FaceType, holeLoops[k]);
                            loops.Add(loop);
                        }

                        loopsAlongBevels.Add(loops);
                        // Each depth becomes an offset along the face depth axis; a bevel depth of
                        // 12 gives 12 × faceAxisZToWorld from the start plane.
                        depthAxes.Add(faceAxisZToWorld * surfaceDepth);
                    }

                    Face[] resultFaces;
                    // A failed sweep drops only that outer loop's shell; the shells that did sweep
                    // still go into the plate.
                    if (TALLENEX.Shared.Geometry.SolidModel.Sweep.SweepSurfaceUsingMultipleProfilesAtDepths(s, loopsAlongBevels, depthAxes,out resultFaces))
                    {
                        shells.Add(new Shell(resultFaces.ToArray()));
                    }
                }

                if (shells.Count > 0)
                {
                    // All shells of the view form one lump, so one view gives one BrepPlate; with
                    // no successful sweep nothing is added.
                    structuralSolid = new BrepSolid(new Lump(shells.ToArray()));

                    mBrepPlates.Add(new BrepPlate(structuralSolid, profileView.FaceType));
                }
            }    
        }


        /// <summary>
        /// Maps a 2D profile loop into a solid-model Loop on the face's zero-depth plane. The start
        /// vertex of each 2D edge becomes a 3D vertex, and edge i joins vertex i to vertex i+1,
        /// wrapping so that with four edges the last one joins vertex 3 to vertex 0. Straight edges
        /// keep no curve, while arc edges get an Arc.
        /// </summary>
        TALLENEX.Shared.Geometry.SolidModel.Loop Loop2DToLoop3D(FaceType faceType, Loop2D loop)
        {
            // Profile −Z mapped to the world; it serves as the arc axis so that anticlockwise arcs
            // in the profile keep their sense after mapping.
            Vector3 worldDepthDirection = this.TransformVectorProfile2DToWorld3D(faceType, new Vector3(0, 0, -1));

            // Works on a clone so the reversal below leaves the caller's loop untouched; Inside
            // loops are reversed so holes wind opposite to the outer boundary.
            Loop2D loop2D = loop.Clone();
            if (loop.ProfileType == Profile.ProfileType.Inside)
            {
                loop2D.Reverse();
            }

            int noVertices = loop2D.Edges.Count;

            TALLENEX.Shared.Geometry.SolidModel.Vertex[] vertices = new TALLENEX.Shared.Geometry.SolidModel.Vertex[noVertices];
            for (int i = 0; i < noVertices; ++i)
            {
                vertices[i] = new TALLENEX.Shared.Geometry.SolidModel.Vertex(this.TransformPosProfile2DToWorld3D(faceType, loop2D.Edges[i].StartVertex.Position));
            }

            TALLENEX.Shared.Geometry.SolidModel.Coedge[] coedges = new TALLENEX.Shared.Geometry.SolidModel.Coedge[noVertices];
            for (int i = 0; i < noVertices; ++i)
            {
                TALLENEX.Shared.Geometry.SolidModel.Edge edge = new TALLENEX.Shared.Geometry.SolidModel.Edge(vertices[i], vertices[(i + 1) % noVertices]);

                if (loop2D.Edges[i] is ArcEdge2D)
                {
                    ArcEdge2D arcLoop = (loop2D.Edges[i] as ArcEdge2D);
                    Vector3 centre = this.TransformPosProfile2DToWorld3D(faceType, arcLoop.Centre);
                    Vector3 axisDepth = (arcLoop.Direction == CurveDirection.AntiClockwise) ? worldDepthDirection : (-worldDepthDirection);
                    double radius = arcLoop.Radius;

                    TALLENEX.Shared.Geometry.SolidModel.Arc arc = new TALLENEX.Shared.Geometry.SolidModel.Arc(centre, axisDepth, radius);
                    edge.Curve = arc;
                }

                // The edge is registered only with the vertex it starts from.
                vertices[i].AddEdge(edge);

                // Coedges are created with no parent and in the forward direction, following the
                // loop order.
                coedges[i] = new TALLENEX.Shared.Geometry.SolidModel.Coedge(null, edge, TALLENEX.Shared.Geometry.SolidModel.Coedge.Direction.Forward);
            }

            return new TALLENEX.Shared.Geometry.SolidModel.Loop(coedges);

        }

        /// <summary>
        /// Gets the transformation to convert the vectors from the profile reference to world reference
        /// </summary>
        public Vector3 TransformVectorProfile2DToWorld3D(FaceType faceType, Vector3 profileVector)
        {
            // Direction mapping: the face origin is ignored and profile X, Y and Z are weighted
            // onto the face axes. Each call rebuilds the whole face frame.
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            return profileVector.X * faceAxisXToWorld + profileVector.Y * faceAxisYToWorld + profileVector.Z * faceAxisZToWorld;
        }

        /// <summary>
        /// Gets the transformation to convert the vectors from the profile reference to world reference
        /// </summary>
        public Vector3 TransformVectorProfile2DToWorld3D(FaceType faceType, Vector2 profileVector)
        {
            // The 2D overload has no depth component, so the result always lies in the face plane.
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            return profileVector.X * faceAxisXToWorld + profileVector.Y * faceAxisYToWorld;
        }

        /// <summary>
        /// Maps a point as the face origin plus the weighted axes, so a profile Z of 5 lands 5
        /// units along the face depth axis.
        /// </summary>
        public Vector3 TransformPosProfile2DToWorld3D(FaceType faceType, Vector3 profilePos)
        {
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            return worldOrigin + profilePos.X * faceAxisXToWorld + profilePos.Y * faceAxisYToWorld + profilePos.Z * faceAxisZToWorld;
        }

        /// <summary>
        /// Same mapping with the depth passed separately instead of as a Z component.
        /// </summary>
        public Vector3 TransformPosProfile2DToWorld3D(FaceType faceType, Vector2 profilePos, double profileDepth)
        {
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            return worldOrigin + profilePos.X * faceAxisXToWorld + profilePos.Y * faceAxisYToWorld + profileDepth * faceAxisZToWorld;
        }

        /// <summary>
        /// Maps a point onto the face's zero-depth plane.
        /// </summary>
        public Vector3 TransformPosProfile2DToWorld3D(FaceType faceType, Vector2 profilePos)
        {
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            return worldOrigin + profilePos.X * faceAxisXToWorld + profilePos.Y * faceAxisYToWorld;
        }

        /// <summary>
        /// Builds the world frame of one face. Profile X maps to world ±Z along the piece length,
        /// profile Y maps to world ±Y on flanges and ±X on webs, and the depth axis maps to world
        /// ±X on flanges and ±Y on webs. Origins sit on the uncut bounding box, so the piece and
        /// PieceView must be set.
        /// </summary>
        public void GetProfile2DToWorld3DTransformation(FaceType faceType, out Vector3 worldOrigin, out Vector3 faceAxisXToWorld, out Vector3 faceAxisYToWorld, out Vector3 faceAxisZToWorld)
        {
            double webThickness = mOriginalPiece.Section.WebThickness;
            double flangeThickness = mOriginalPiece.Section.FlangeThickness;
            TALLENEX.Shared.Geometry.Box unCutBounds = UnCutBounds;

            // Face X
            // ------
            bool faceXflip = false;
            bool faceYflip = false;
            // faceZflip is not changed below, so each face's depth axis is always the vector from
            // the false branch.
            bool faceZflip = false;

            // The flips come from where the view's origin marker lies: a marker past half the
            // profile size in X or Y flips that axis. With ProfileSize.X 6000 and marker X 5800,
            // faceXflip is true, so profile X starts at Z = 0 and runs +Z; otherwise it starts at
            // the piece length and runs −Z. With no view for the face, both flips stay false.
            ProfileView profileView = mPieceView.GetProfileView(faceType);
            if (profileView != null)
            {
                faceXflip = (profileView.OriginMarker.X > profileView.ProfileSize.X * 0.5);
                faceYflip = (profileView.OriginMarker.Y > profileView.ProfileSize.Y * 0.5);
            }

            // L and U codes invert the X flip after it has been read from the marker.
            if (mOrignalShapeNameDSTV == "L")
            {
                faceXflip = !faceXflip;
            }

            if (mOrignalShapeNameDSTV == "U")
            {
                faceXflip = !faceXflip;
            }

            // Get 2D Profile to World Transformation
            // --------------------------------------
            worldOrigin = Vector3.Zero;
            faceAxisXToWorld = Vector3.Zero;
            faceAxisYToWorld = Vector3.Zero;
            faceAxisZToWorld = Vector3.Zero;

            switch (faceType)
            {
                // Top flange: origin on the min-X side, with the depth axis pointing +X into the
                // section.
                case FaceType.TopFlange:
                    // width
                    worldOrigin.X = unCutBounds.MinPoint.X;
                    faceAxisZToWorld = (faceZflip) ? new Vector3(-1, 0, 0) : new Vector3(1, 0, 0); 

                    // length
                    worldOrigin.Y = faceYflip ? unCutBounds.MaxPoint.Y : unCutBounds.MinPoint.Y;
                    faceAxisYToWorld = (faceYflip) ? new Vector3(0, -1, 0) : new Vector3(0, 1, 0);

                    // vertical depth (this determines the normal of this plane and used for bevels)
                    worldOrigin.Z = (faceXflip) ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = (faceXflip) ? new Vector3(0, 0, 1) : new Vector3(0, 0, -1);
                    break;

                // Bottom flange: the depth axis points −X. For L and T the origin is the flange
                // thickness in from min X; for other codes it is on the max-X side.
                case FaceType.BotFlange:
                    // width
                    if (mOrignalShapeNameDSTV == "L") // to draw cut bevels on right end
                    {
                        worldOrigin.X = unCutBounds.MinPoint.X + flangeThickness;
                    }
                    else if (mOrignalShapeNameDSTV == "T")
                    {
                        worldOrigin.X = unCutBounds.MinPoint.X + flangeThickness;
                    }
                    else
                    {
                        worldOrigin.X = unCutBounds.MaxPoint.X;
                    }
                    faceAxisZToWorld = (faceZflip) ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0); 

                    // length
                    worldOrigin.Y = faceYflip ? unCutBounds.MaxPoint.Y : unCutBounds.MinPoint.Y;
                    faceAxisYToWorld = (faceYflip) ? new Vector3(0, -1, 0) : new Vector3(0, 1, 0);

                    // vertical depth (this determines the normal of this plane and used for bevels)
                    worldOrigin.Z = (faceXflip) ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = (faceXflip) ? new Vector3(0, 0, 1) : new Vector3(0, 0, -1);
                    break;

                case FaceType.WebFront:
                    // width
                    if (mOrignalShapeNameDSTV == "M" || mOrignalShapeNameDSTV == "RO" || mOrignalShapeNameDSTV == "RU")
                    {
                        worldOrigin.Y = unCutBounds.MaxPoint.Y;
                    }
                    else if (mOrignalShapeNameDSTV == "I" || mOrignalShapeNameDSTV == "T")    // Bottom
                    {
                        worldOrigin.Y = unCutBounds.MaxPoint.Y - ((unCutBounds.MaxPoint.Y - unCutBounds.MinPoint.Y) * 0.5) + webThickness * 0.5f;
                    }
                    else // B, L & U
                    {
                        worldOrigin.Y = unCutBounds.MinPoint.Y + webThickness;
                    }
                    faceAxisZToWorld = (faceZflip) ? new Vector3(0, 1, 0) : new Vector3(0, -1, 0); 

                    // length
                    worldOrigin.X = faceYflip ? unCutBounds.MaxPoint.X : unCutBounds.MinPoint.X;
                    faceAxisYToWorld = (faceYflip) ? new Vector3(-1, 0, 0) : new Vector3(1, 0, 0);

                    // vertical depth (this determines the normal of this plane and used for bevels)
                    worldOrigin.Z = (faceXflip) ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = (faceXflip) ? new Vector3(0, 0, 1) : new Vector3(0, 0, -1);
                    break;

                case FaceType.WebRear:
                    if (mOrignalShapeNameDSTV == "I" || mOrignalShapeNameDSTV == "T")    // Bottom
                    {
                        worldOrigin.Y = unCutBounds.MinPoint.Y + ((unCutBounds.MaxPoint.Y - unCutBounds.MinPoint.Y) * 0.5) - webThickness * 0.5f;
                    }
                    else
                    {
                        worldOrigin.Y = unCutBounds.MinPoint.Y;
                    }

                    // width
                    faceAxisZToWorld = (faceZflip) ? new Vector3(0, -1, 0) : new Vector3(0, 1, 0); 

                    // length
                    worldOrigin.X = faceYflip ? unCutBounds.MaxPoint.X : unCutBounds.MinPoint.X;
                    faceAxisYToWorld = (faceYflip) ? new Vector3(-1, 0, 0) : new Vector3(1, 0, 0);

                    // vertical depth (this determines the normal of this plane and used for bevels)
                    worldOrigin.Z = (faceXflip) ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = (faceXflip) ? new Vector3(0, 0, 1) : new Vector3(0, 0, -1);
                    break;

                // Any other face type returns the zeroed origin and axes, so every mapping through
                // it yields the zero vector.
                default:
                    return;
            }
        }

        /// <summary>
        /// Removes each debug world marker listed in mWorldMarkerIDs from the renderer and empties
        /// the list.
        /// </summary>
        private void DebugRemoveAllWorldMarkers()
        {
            foreach (int markerId in mWorldMarkerIDs)
            {
                Render.Impl.DebugRemovedWorldMarker(markerId);
            }

            mWorldMarkerIDs.Clear();
        }



        /// <summary>
        /// Casts a ray and returns the distance to the nearest bounding box of a planar face on
        /// plates of the hole's face family: flange holes test only flange plates and web holes
        /// only web plates. The face hit is returned through returnface. Hits are tested against
        /// face bounding boxes, not exact face outlines. When nothing is hit, both the distance and
        /// returnface are null.
        /// </summary>
        private double? FindHoleFaceAndDistance(Vector3 startpos, Vector3 direction, FaceType holeFace, out TALLENEX.Shared.Geometry.SolidModel.Face returnface)
        {
            bool parallel_to_profile = (holeFace == FaceType.TopFlange || holeFace == FaceType.BotFlange);

            Ray mRay =  new Ray(startpos, direction); 
            double mindist = 0; 
            double? returndist = null;
            returnface = null;

            // Find the closest surface plane to cut

            foreach (BrepPlate bp in mBrepPlates)
            {
                if (parallel_to_profile && (bp.FaceType == FaceType.WebFront || bp.FaceType == FaceType.WebRear)) continue;
                if (!parallel_to_profile && (bp.FaceType == FaceType.TopFlange || bp.FaceType == FaceType.BotFlange)) continue;

                foreach (Face bpface in bp.BrepSolid.FaceList)
                {
                    if (bpface.Surface is Plane)
                    {
                        Box bb = bpface.GetBoundingBox();
                        if (mRay.Intersects(bb, out mindist))
                        {
                            if (returndist == null) 
                            {
                                returndist = mindist;
                                returnface = bpface;
                            }
                            else if (mindist < returndist)
                            {
                                returndist = mindist;
                                returnface = bpface;
                            }
                        }
                    }
                }
            }
            return returndist;
        }


        /// <summary>
        /// Drills every hole into the plates built earlier and collects the results in a fresh
        /// mBrepHoles. A hole whose entry face cannot be found is skipped and makes the method
        /// return false, while the remaining holes are still drilled. The method returns true only
        /// if every hole found a face.
        /// </summary>
        public bool DrillTheSolid(List<HoleView> holes)
        {
            bool signal_success = true; 

            mBrepHoles = new List<BrepHole>();

            for (int c = 0; c < holes.Count; c++)
            {

                HoleView hole = holes[c];

                FaceType holeface = hole.Face;

                bool parallel_to_profile = (holeface == FaceType.TopFlange || holeface == FaceType.BotFlange);

                Section sec = mOriginalPiece.Section;
                // Flange holes go through the flange thickness and all others through the web
                // thickness.
                double thickness = (parallel_to_profile) ? sec.FlangeThickness : sec.WebThickness;

                HoleType holetype = hole.HoleType;

                bool hole_is_channel_and_is_slot = (holetype == HoleType.Slot || holetype == HoleType.SquareSlot);

                // height is how far the tool goes: the full thickness by default, the given depth
                // for blind holes and a shallow mark for pop marks. r1 is the radius at the exit
                // end and r2 the radius at the entry end.
                double height = thickness;
                double r1 = (double)hole.Diameter / 2;
                double r2 = (double)hole.Diameter / 2;
                double countersunk_depth = 0;
                bool countersunk_bored = false;

                switch (holetype)
                {
                    case HoleType.PopMark:
                        // A pop mark is at most 1 deep, so a thickness of 8 gives min(1, 0.8) =
                        // 0.8; its entry radius is capped at 10.
                        height = Math.Min(1, thickness * 0.1);
                        r2 = Math.Min(10, HoleView.CalculateCountersunkHeadDiameterFromDepthAndAngle(height, r1, 110) * 2);
                        break;

                    case HoleType.CounterSunk:
                        countersunk_depth = (double)hole.Depth;
                        double angle = hole.CounterSunkAngle;
                        countersunk_bored = (hole.CountersunkBored);
                        // The countersink head sets the entry radius, while the hole diameter
                        // stays at the exit.
                        r2 = (double)hole.HeadDiameter / 2;
                        break;
                    case HoleType.BlindHole:
                        height = (double)hole.Depth;
                        break;
                    default:
                        height = thickness;
                        break;
                }

                // Hole entry position (may be at the inner face of the side wall)

                Vector2 holeStartCentrePoint3D = hole.Position + hole.VectorFromPosToCentre;
                Vector3 holeCentre;
                Vector3 direction;


                GetGlobalHolePosition(holeStartCentrePoint3D, hole.ParentPiece.GetProfileView(hole.Face), out holeCentre, out direction);

                // A vector of length height along the drilling direction, not a point.
                Vector3 startpos = height * direction;

                Vector3 vectorthruholetop, vectorthruholebase, slotdirectionvector; 
                vectorthruholetop = vectorthruholebase = slotdirectionvector = Vector3.Zero; 
                double slotheight, slotlength;
                slotheight = slotlength = 0; 

                // For slots the tools also get the vector from the start centre to the slot end
                // centre. When SlotHeight is non-zero they also get the slot length, the height
                // and a unit vector toward Position + SlotXVector.
                if (hole_is_channel_and_is_slot) 
                {

                    Vector2 holeBaseCentrePoint = hole.SlotEndPosition + hole.VectorFromPosToCentre;
                    Vector3 holeBaseCentre;
                    Vector3 baseDIrection;

                    GetGlobalHolePosition(holeBaseCentrePoint, hole.ParentPiece.GetProfileView(hole.Face), out holeBaseCentre, out baseDIrection);

                    vectorthruholetop = holeBaseCentre - holeCentre;

                    if (hole.SlotHeight != 0)
                    {
                        slotheight = hole.SlotHeight;
                        slotlength = hole.SlotLength;

                        Vector2 holeSlotXCentrePoint = hole.Position + hole.SlotXVector + hole.VectorFromPosToCentre;
                        Vector3 holeSlotXCentre;
                        Vector3 slotXdir;

                        GetGlobalHolePosition(holeSlotXCentrePoint, hole.ParentPiece.GetProfileView(hole.Face), out holeSlotXCentre, out slotXdir);

                        slotdirectionvector = (holeSlotXCentre - holeCentre).GetNormalizedCopy();
                    }
                }

                Face ptr = null;
                // The ray starts 0.2 behind the centre so that a face lying exactly at the centre
                // is still hit in front of the ray origin.
                double? startpoffset = FindHoleFaceAndDistance(holeCentre - direction * 0.2f, direction, holeface, out ptr);

                // No plate face was hit, so the run is marked as failed and this hole is skipped.
                if (ptr == null)
                {
                    signal_success = false; 
                    continue; 
                } 

                // The hole is cut into the solid that owns the face that was hit.
                BrepSolid cutHoleT = ptr.ParentSolid;

                if (startpoffset.HasValue)
                {               
                    // Moves the centre onto the hit and undoes the 0.2 back-off: a hit at distance
                    // 3.2 moves it 3 along the direction.
                    holeCentre += direction * ((double)startpoffset - 0.2f);
                }

                Vector3 holeEndPos = holeCentre + startpos;

                // Blind holes shallower than the plate, and pop marks, end exactly height past the
                // entry.
                if ((hole.HoleType == HoleType.BlindHole && height < thickness) ||  hole.HoleType == HoleType.PopMark)
                {
                    holeEndPos = holeCentre + direction * height;
                }
                else
                {
                    // Through holes aim 0.2 past the expected exit, then cast back to land on the
                    // far face. With thickness 10 and a back hit at 0.2, the end lies 10 past the
                    // entry. If nothing is hit, the end stays 0.2 beyond.
                    holeEndPos = holeCentre +startpos  + direction * 0.2f;

                    Face ptr2 = null;
                    double? endpoffset = FindHoleFaceAndDistance(holeEndPos, -direction, holeface, out ptr2);
                    if (endpoffset.HasValue)
                    {
                        holeEndPos +=  -direction * ((double)endpoffset); 
                    }
                }

                // Square and SquareSlot holes use a square tool; every other type uses a round
                // one.
                TALLENEX.Shared.Geometry.SolidModel.Drill.Hole.HoleShape holeshape = (holetype == HoleType.Square || holetype == HoleType.SquareSlot) ? Drill.Hole.HoleShape.Square : Drill.Hole.HoleShape.Round;

                Vector3 hc1 = holeCentre;
                Vector3 hc2 = holeEndPos;

                // The two tools face each other: the top one sits at the entry pointing in with
                // radius r2, and the base one sits at the exit pointing back with radius r1.
                Drill.Hole holetool_top = new Drill.Hole(holeshape, hc1, direction, r2);
                Drill.Hole holetool_base = new Drill.Hole(holeshape, hc2, -direction, r1);

                if (hole_is_channel_and_is_slot)
                {
                    holetool_top.SlotVector = vectorthruholetop;
                    holetool_base.SlotVector = vectorthruholetop;
                    if (slotheight != 0)
                    {
                        holetool_top.SlotHeight = slotheight;
                        holetool_base.SlotHeight = slotheight;
                        holetool_top.SlotLength = slotlength;
                        holetool_base.SlotLength = slotlength;
                        holetool_top.SlotDirectionVector = slotdirectionvector;
                        holetool_base.SlotDirectionVector = slotdirectionvector;
                    }
                }

                bool mVerbose = true;

                // Blind holes and countersunk holes shallower than the plate use their own cuts,
                // and pop marks use theirs. Blind or countersunk holes at least as deep as the
                // plate, and every other type, fall through to a plain through hole.
                if (hole.HoleType == HoleType.BlindHole && height < thickness)
                {
                    Drill.DrillBlindHole(cutHoleT, holetool_top, height, mVerbose);
                }
                else if (hole.HoleType == HoleType.PopMark)
                {
                    Drill.DrillPopMark(cutHoleT, holetool_top, holetool_base, mVerbose);
                }
                else if (hole.HoleType == HoleType.CounterSunk && countersunk_depth < thickness)
                {
                    Drill.DrillCountersunkHole(cutHoleT, holetool_top, holetool_base, countersunk_depth, countersunk_bored, mVerbose);
                }
                else
                {
                    Drill.DrillHole(cutHoleT, holetool_top, holetool_base, mVerbose);

                }

                // The drilled body comes from Drill.LastHoleDrilled and has its faces reversed
                // before it is stored; no BrepHole is added when that call returns null.
                BrepSolid result = Drill.LastHoleDrilled();
                if (result != null)
                {
                    result.ReverseFaces();

                    bool holeViewClashesWithProfile = false;
                    // The clash flag comes from the PieceView's profile view for the hole's face
                    // and stays false when there is no such view.
                    ProfileView pv = mPieceView.GetProfileView(holeface);
                    if (pv != null)
                    {
                        holeViewClashesWithProfile = pv.HoleCentreLineIsClashing(hole);
                    }

                    mBrepHoles.Add(new BrepHole(result, hole, holeViewClashesWithProfile));
                }
            }
            return signal_success;
        }


        /// <summary>
        /// Maps a 2D hole point onto the face's zero-depth plane, like the Vector2 position
        /// transform, and also returns the face depth axis as the drilling direction.
        /// </summary>
        private void GetGlobalHolePosition(Vector2 holeStartCentrePoint, ProfileView profileView, out Vector3 solidStartPoint, out Vector3 axisDirectionVector)
        {
            Vector3 worldOrigin = Vector3.Zero;
            Vector3 faceAxisXToWorld = Vector3.Zero;
            Vector3 faceAxisYToWorld = Vector3.Zero;
            Vector3 faceAxisZToWorld = Vector3.Zero;

            // Get the Transformations
            GetProfile2DToWorld3DTransformation(profileView.FaceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);

            solidStartPoint = worldOrigin + holeStartCentrePoint.X * faceAxisXToWorld + holeStartCentrePoint.Y * faceAxisYToWorld;

            axisDirectionVector = faceAxisZToWorld;
        }

#endregion



    }
}
