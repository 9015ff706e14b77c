using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Converts the required cuts on each face of a piece to be machined as scribes instead of cuts.
    /// </summary>
    [Serializable]
    public class CutsToScribes
    {
        #region Fields
        protected PieceView mPieceView;
        protected Cope mCope;

        protected double mMinDistanceToHole = 5;
        protected double mMinDistanceToEdge = 5;
        protected double mToolSafetyMargin = 3;
        protected double mToolDiameter = 68;
        protected int mPreferredNumberOfLineDashesPerEdge = 1;
        protected bool mDrillHolesForNotchRoundingRadius = false;
        protected double mDefaultNotchRoundingRadiusWhereZero = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the converter.
        /// </summary>
        /// <param name="pieceView">The piece for which to convert cuts to scribes.</param>
        public CutsToScribes(PieceView pieceView)
        {
            //default System parameters
            double MinDistanceToHole             = 5;
            double MinDistanceToEdge             = 5;
            double ToolSafetyMargin              = 3;
            double ToolDiameter                  = 68;
            double DefaultNotchRoundingRadius    = 0;
            bool DrillHolesAtNotchRoundingRadius = false;
            // These defaults are used only when the settings file cannot be read. Once it is read,
            // every value comes from it.
            int UseDashedScribeLines             = 0;

            //see if we can find a settings file in the shared application data
            String hpoDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
            String iniFile = "BIMReviewOptions.xml";
            Shared.Utility.SettingsFile file = new Shared.Utility.SettingsFile(System.IO.Path.Combine(hpoDir, iniFile));
            if (file.Read())
            {
                // The explicit casts need each key to hold a double or a bool. A missing key or
                // one of another type throws here and stops the constructor.
                MinDistanceToHole = (double)file["MinimumHoleDistance"];
                MinDistanceToEdge = (double)file["MinimumEdgeDistance"];
                ToolDiameter = (double)file["ToolDiameter"];
                ToolSafetyMargin = (double)file["ToolSafetyMargin"];
                DefaultNotchRoundingRadius = (double)file["DefaultNotchRoundingRadius"];
                DrillHolesAtNotchRoundingRadius = (bool)file["DrillHolesAtNotchRoundingRadius"];
                // The setting only switches between 0 and 1 dashes per edge; other counts can only
                // be set through the property.
                UseDashedScribeLines = ((bool)file["UseDashedScribeLines"]) ? 1 : 0;
            }

            this.mPieceView = pieceView;
            this.mCope = pieceView.Cope;

            this.mMinDistanceToHole = MinDistanceToHole;
            this.mMinDistanceToEdge = MinDistanceToEdge;
            this.mToolSafetyMargin = ToolSafetyMargin;
            this.mToolDiameter = ToolDiameter;
            this.mPreferredNumberOfLineDashesPerEdge = UseDashedScribeLines;
            this.mDrillHolesForNotchRoundingRadius = DrillHolesAtNotchRoundingRadius;
            this.mDefaultNotchRoundingRadiusWhereZero = DefaultNotchRoundingRadius;
        }
        #endregion

        #region Properties
        public PieceView PieceView
        {
            get { return this.mPieceView; }
            set
            {
                this.mPieceView = value;
                // mCope follows the view; clearing the view also clears mCope, so the selected-cut
                // path does nothing.
                this.mCope = (this.mPieceView == null) ? null : this.mPieceView.Cope;
            }
        }

        /// <summary>
        /// The minimum permitted distance between a cut scribe edge and a hole.
        /// </summary>
        public double MinDistanceToHole
        {
            get { return this.mMinDistanceToHole; }
            set { this.mMinDistanceToHole = value; }
        }

        /// <summary>
        /// The minimum permitted distance between a cut scribe edge and the beam edge.
        /// </summary>
        public double MinDistanceToEdge
        {
            get { return this.mMinDistanceToEdge; }
            set { this.mMinDistanceToEdge = value; }
        }

        /// <summary>
        /// The ToolSafetyMargin is the extra clearance required around obstacles, for which the scribe and thus also the milling tool may not cross.
        /// </summary>
        public double ToolSafetyMargin
        {
            get { return this.mToolSafetyMargin; }
            set { this.mToolSafetyMargin = value; }
        }

        /// <summary>
        /// The diameter of the milling tool used to cut the scribes.
        /// </summary>
        public double ToolDiameter
        {
            get { return this.mToolDiameter; }
            set { this.mToolDiameter = value; }
        }

        /// <summary>
        /// Sets the preferred number of dashes per edge the scribe line should have.
        /// Dots will be introduced between these dashes is the scribe line has too many sections that don't fit in the dashed pattern.
        /// Line dashes close to a scribe hole are removed to avoid 'gaps' between dashes and hole cutouts.
        /// Set to >=5 for 'many dashes', ~1 for 'one dash if you can', 0 'zero dashes only', and -1 for 'dots only'.
        /// </summary>
        public int PreferredNumberOfLineDashesPerEdge
        {
            get { return this.mPreferredNumberOfLineDashesPerEdge; }
            set { this.mPreferredNumberOfLineDashesPerEdge = value; }
        }

        /// <summary>
        /// Whether or not to drill dummy holes in the profile where the cope cut is a notch with a square pattern with a radius.
        /// The centre of the hole will be located at the position where a tool will rotate.
        /// </summary>
        public bool DrillHolesForNotchRoundingRadius
        {
            get { return this.mDrillHolesForNotchRoundingRadius; }
            set { this.mDrillHolesForNotchRoundingRadius = value; }
        }

        /// <summary>
        /// The rounding radius applied to square notches whose radius is zero.
        /// A value of zero leaves the notches unchanged.
        /// </summary>
        public double DefaultNotchRoundingRadiusWhereZero
        {
            get { return this.mDefaultNotchRoundingRadiusWhereZero; }
            set { this.mDefaultNotchRoundingRadiusWhereZero = value; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// This should be called after editing cope settings.
        /// </summary>
        /// <param name="selectedCutsOnly">Whether to convert the selected cope cut only, or all cuts in the piece.</param>
        internal bool PerformOperation(bool selectedCutsOnly, out int numCutsFullyClippedByClash)
        {
            bool success = false;
            if (selectedCutsOnly)
            {
                success = RemoveSelectedCopeCutsAndScribeCutLines(out numCutsFullyClippedByClash);
            }
            else
            {
                success = RemoveAllCutsAndScribeCutLines(out numCutsFullyClippedByClash);
            }

            return success;
        }

        private bool RemoveSelectedCopeCutsAndScribeCutLines(out int numCutsFullyClippedByClash)
        {
            numCutsFullyClippedByClash = 0;
            bool success = false;
            if (this.mCope != null && this.mCope.Editable)
            {
                //key is the face on which we are going to 'scribe cut lines'
                Dictionary<FaceType, List<Edge2D>> scribeLines = new Dictionary<FaceType, List<Edge2D>>();

                //get the cope parameters and block the cope
                if (this.mCope.SelectedParameters == null)
                {
                    return success;
                }
                int paramUid = this.mCope.SelectedParameters.UID;
                CopeSide side = this.mCope.SelectedSide;
                FaceType face = this.mCope.SelectedFace;
                CopeSpan span = this.mCope.SelectedSpan;

                //fix any potential intersection issues with the cope (e.g. if default notch rounding radius is too big and notches intersect)
                success = this.mCope.SelectedParameters != null && HandleKnownCopeModifiers(paramUid);

                //refresh and re-block
                this.mCope.SetSelection(side, face, span, paramUid);

                //generate the profiles that we would scribe
                success = this.mCope.SelectedParameters != null;
                if (success)
                {
                    foreach (FaceType f in Cope.AllFaces)
                    {
                        //ignore faces that have plates on the web/flange
                        if (FaceIsPreferredToReceiveScribedCuts(f))
                        {
                            if (this.mCope.SelectedParameters.ProfileParameters.ContainsKey(f))
                            {
                                List<Edge2D> edges = this.mCope.SelectedParameters.ProfileParameters[f].GeneratedPartEdges; //local edge list on the face
                                success &= (edges != null);
                                if (edges != null)
                                {
                                    foreach (Edge2D e in edges)
                                    {
                                        //ignore edges that the beam outline - we don't want to create a scribe that follows the beam shape!
                                        if (!EdgeRunsAlongPieceBounds(f, e))
                                        {
                                            if (!scribeLines.ContainsKey(f))
                                            {
                                                scribeLines.Add(f, new List<Edge2D>());
                                            }
                                            scribeLines[f].Add(e.Clone());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (success)
                {
                    // Top and bottom copes are only converted for the mid span; other spans fail
                    // the operation before anything is changed.
                    if (side == CopeSide.Top || side == CopeSide.Bot)
                    {
                        success = (span == CopeSpan.Mid);
                    }

                    if (success)
                    {
                        // The none-cut pattern is applied before scribes are added, so the scribes
                        // mark the place of the cut that was removed. The edges were cloned
                        // earlier because this replaces the generated geometry.
                        string noneCutPatternName = CopeLibrary.Impl.GetNoneCutPatternFor(face, span).ID;
                        mPieceView.ApplyNewPatternToSelectedCope(noneCutPatternName, false);

                        Dictionary<FaceType, List<Scribe>> clippedScribes;
                        ClipScribesToPiece(scribeLines, out clippedScribes, out numCutsFullyClippedByClash, false);

                        foreach (List<Scribe> sc in clippedScribes.Values)
                        {
                            this.mPieceView.Scribes.AddRange(sc);
                        }
                    }
                }
            }

            return success;
        }

        private bool RemoveAllCutsAndScribeCutLines(out int numCutsFullyClippedByClash)
        {
            //key is the face on which we are going to 'scribe cut lines'
            Dictionary<FaceType, List<Edge2D>> scribeLines = new Dictionary<FaceType, List<Edge2D>>();

            numCutsFullyClippedByClash = 0;
            //generate the profiles that we would scribe
            bool success = HandleKnownCopeModifiers();
            if (success)
            {
                foreach (FaceType f in Cope.AllFaces)
                {
                    //ignore faces that have plates on the web/flange
                    if (FaceIsPreferredToReceiveScribedCuts(f))
                    {
                        ProfileView pv = this.mPieceView.GetProfileView(f);
                        if (pv != null)
                        {
                            foreach (Face2D face in pv.SolidGeometry.Faces)
                            {
                                foreach (Loop2D loop in face.Loops)
                                {
                                    //ignore loops that make up the beam outline - we don't want to create a scribe that follows the beam shape!
                                    if (loop.ProfileType != Profile.ProfileType.o) //o contours are outlines
                                    {
                                        List<Edge2D> edges = loop.Edges;
                                        success &= (edges != null);
                                        if (edges != null)
                                        {
                                            foreach (Edge2D e in edges)
                                            {
                                                //ignore edges that run along the beam outline - we don't want to create a scribe that follows the beam shape!
                                                if (!EdgeRunsAlongPieceBounds(f, e))
                                                {
                                                    if (!scribeLines.ContainsKey(f))
                                                    {
                                                        scribeLines.Add(f, new List<Edge2D>());
                                                    }
                                                    scribeLines[f].Add(e.Clone());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (success)
            {
                //now remove any cuts we've scribed
                this.mPieceView.RemoveAllCuts(false);

                Dictionary<FaceType, List<Scribe>> clippedScribes;
                ClipScribesToPiece(scribeLines, out clippedScribes, out numCutsFullyClippedByClash, false);

                foreach (List<Scribe> sc in clippedScribes.Values)
                {
                    this.mPieceView.Scribes.AddRange(sc);
                }
            }

            return success;
        }
        #endregion

        #region Internal Functions
        private bool HandleKnownCopeModifiers()
        {
            bool success = true;
            foreach (CopeSide side in Cope.AllSides)
            {
                SideParameters sideParams = this.mCope.GetSideParameters(side);
                // The UIDs are collected before any edit, because editing through
                // HandleKnownCopeModifiers(uid) may rebuild the side's parameter list while it is
                // being enumerated.
                List<int> uidList = new List<int>();
                foreach (CopeParameters cp in sideParams.CopeParameters)
                {
                    if (!cp.Pattern.IsNoneCutPattern())
                    {
                        uidList.Add(cp.UID);
                    }
                }

                foreach (int uid in uidList)
                {
                    // A failure on one UID does not stop the others; it only clears the overall
                    // result.
                    success &= HandleKnownCopeModifiers(uid);
                }
            }
            
            return success;
        }

        private bool HandleKnownCopeModifiers(int copeParamUid)
        {
            bool success = true;
            // Radius edits run only when a default notch radius is set. A zero value skips
            // straight to the optional hole drilling.
            if (success && this.mDefaultNotchRoundingRadiusWhereZero != 0)
            {
                //We need to check that edits regarding known exceptions are reverted
                CopeParameters param = this.mCope.GetParametersWithUID(copeParamUid);
                success &= (param != null && this.mCope != null && this.mCope.Editable);
                if (success)
                {
                    if (param.Pattern.IsNotchSquarePattern() && this.mDefaultNotchRoundingRadiusWhereZero != 0)
                    {
                        // RadiusVariableNames[0] and [1] are each raised from 0 to the default on
                        // their own. Each edit is resolved before the next, and the cope is
                        // refreshed after a successful resolve.
                        if (param.Variables.ContainsKey(CopeLibrary.RadiusVariableNames[0]) && param.Variables[CopeLibrary.RadiusVariableNames[0]].Value == 0)
                        {
                            this.mCope.PrepareToEdit();
                            this.mCope.SetVariable(param, CopeLibrary.RadiusVariableNames[0], this.mDefaultNotchRoundingRadiusWhereZero);
                            CopeVariable resultVariable;
                            this.mCope.GetVariable(param, CopeLibrary.RadiusVariableNames[0], out resultVariable);

                            if (this.mCope.ResolveEdits(false))
                            {
                                this.mPieceView.RefreshCopes(null);
                            }
                        }

                        //need to re-fetch again to get new hold wrapped around it
                        param = this.mCope.GetParametersWithUID(copeParamUid);
                        success &= (param != null);
                        if (success &&
                            param.Variables.ContainsKey(CopeLibrary.RadiusVariableNames[1]) && param.Variables[CopeLibrary.RadiusVariableNames[1]].Value == 0)
                        {
                            this.mCope.PrepareToEdit();
                            this.mCope.SetVariable(param, CopeLibrary.RadiusVariableNames[1], this.mDefaultNotchRoundingRadiusWhereZero);
                            CopeVariable resultVariable;
                            this.mCope.GetVariable(param, CopeLibrary.RadiusVariableNames[0], out resultVariable);

                            if (this.mCope.ResolveEdits(false))
                            {
                                this.mPieceView.RefreshCopes(null);
                            }
                        }
                    }
                }
                else
                {
                    success = false;
                }
            }

            // Drilling uses the parameters after the radius edits, so arcs added by the default
            // radius also get holes. A hole centred on the arc centre with the arc's diameter
            // matches the tool path around the corner.
            if (success && this.mDrillHolesForNotchRoundingRadius)
            {
                //get params again to be safe
                CopeParameters param = this.mCope.GetParametersWithUID(copeParamUid);
                success &= (param != null);
                if (success && param.Pattern.IsNotchSquarePattern())
                {
                    foreach (KeyValuePair<FaceType, ProfileParameters> kvp in param.ProfileParameters)
                    {
                        FaceType face = kvp.Key;

                        //ignore faces that have plates on the web/flange
                        if (FaceIsPreferredToReceiveScribedCuts(face))
                        {
                            List<Edge2D> edges = kvp.Value.GeneratedPartEdges;
                            if (edges != null)
                            {
                                foreach (Edge2D e in edges)
                                {
                                    if (e is ArcEdge2D)
                                    {
                                        ArcEdge2D arc = e as ArcEdge2D;
                                        // Zero-radius arcs carry no rounding, so no hole is added.
                                        if (arc.Radius > 0)
                                        {
                                            //get the correct location here because we know the geometry!
                                            double diameter = arc.Radius * 2;
                                            Vector2 position = arc.Centre;

                                            HoleView bi = new HoleView(mPieceView, face, HoleType.Regular,
                                                diameter, position,
                                                0, 0, 0, -1, diameter, false);

                                            this.mPieceView.Holes.Add(bi);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Whether scribed cuts may be placed on the given face.
        /// </summary>
        internal bool FaceIsPreferredToReceiveScribedCuts(FaceType face)
        {
            bool allowed = true;

            // Only shared faces are restricted. When both or neither face of the pair has internal
            // plates, WebFront and BotFlange are kept, so the scribe is not marked twice.
            if (mPieceView.IsSharedFace(face))
            {
                FaceType sharedFace = FaceTypeFunctions.GetSharedFaceType(face);

                // Plates on this face only: scribing goes to the partner face, which has none.
                if (this.mPieceView.FaceHasInternalPlates(face) && !this.mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    allowed = false;
                }
                //5.1.4 5633 also stop cuts being scribed on the top on faces like Twin channel bar assembly
                if (this.mPieceView.FaceHasInternalPlates(face) && this.mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    allowed = (face == FaceType.WebFront || face == FaceType.BotFlange);
                }
                if (!this.mPieceView.FaceHasInternalPlates(face) && !this.mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    allowed = (face == FaceType.WebFront || face == FaceType.BotFlange);
                }
            }

            return allowed;
        }

        /// <summary>
        /// Clips the scribe lines of each face away from internal plates, holes and the profile contours.
        /// </summary>
        public void ClipScribesToPiece(
            Dictionary<FaceType, List<Edge2D>> scribeLines, 
            out Dictionary<FaceType, List<Scribe>> clippedScribes, 
            out int numCutsFullyClippedByClash,
            bool bScribeOnAllFace = false)
        {
            numCutsFullyClippedByClash = 0;
            clippedScribes = new Dictionary<FaceType, List<Scribe>>();

            foreach (FaceType face in Cope.AllFaces)
            {
                // Non-preferred faces are skipped unless bScribeOnAllFace is set. Faces with no
                // scribe lines get no entry in the output.
                if (scribeLines.ContainsKey(face) && (FaceIsPreferredToReceiveScribedCuts(face) | bScribeOnAllFace))
                {
                    List<List<Vector2>> internalPlateClashPolys;
                    GetInternalPlateClashPolys(face, this.mToolSafetyMargin, this.mToolDiameter, out internalPlateClashPolys);

                    List<List<Vector2>> holeClashPolys;
                    List<Tuple<Vector2, double>> holeClashCircles;
                    GetHoleClashCirclesAndPolys(face, this.mMinDistanceToHole, out holeClashPolys, out holeClashCircles);

                    List<List<Vector2>> contourClashPolys;
                    List<List<Vector2>> contourEnclosingPolys;
                    GetContourClashAndEnclosingPolys(face, this.mMinDistanceToEdge, out contourClashPolys, out contourEnclosingPolys);

                    // Plate, contour and hole clash zones are combined, so one clip pass keeps
                    // clear of all of them. Only holes add circles.
                    List<Tuple<Vector2, double>> allClashCircles = new List<Tuple<Vector2, double>>();
                    List<List<Vector2>> allClashPolys = new List<List<Vector2>>();
                    allClashPolys.AddRange(internalPlateClashPolys);
                    allClashPolys.AddRange(contourClashPolys);
                    allClashPolys.AddRange(holeClashPolys);
                    allClashCircles.AddRange(holeClashCircles);

                    foreach (Edge2D scribeLine in scribeLines[face])
                    {
                        List<Edge2D> clippedEdges = ClipScribeEdge(allClashPolys, allClashCircles, scribeLine);
                        bool success = false;

                        if (clippedEdges.Count > 0)
                        {
                            List<Scribe> scribes = new List<Scribe>();
                            // Each clipped piece becomes its own single-edge scribe, so dashing
                            // and the inside test below apply per piece.
                            foreach (Edge2D edges in clippedEdges)
                            {
                                StruCam.ContourEdge cEdge = null;
                                //need to make a scribe for each edge in this scribe
                                if (edges is ArcEdge2D)
                                {
                                    ArcEdge2D arc = edges as ArcEdge2D;
                                    cEdge = new StruCam.ContourArcEdge(arc.StartVertex.Position, arc.EndVertex.Position, arc.Centre, (arc.Direction == CurveDirection.Clockwise) ? ArcDirection.Clockwise : ArcDirection.AntiClockwise);
                                }
                                else
                                {
                                    cEdge = new StruCam.ContourEdge(edges.StartVertex.Position, edges.EndVertex.Position);
                                }

                                Scribe scribe = new Scribe(Scribe.GroupType.Default, this.mPieceView, face, null);
                                ScribePart sp = new ScribePart(scribe);
                                sp.Contour = new ScribeContour(this.mPieceView.OriginalPiece, PieceView.FaceTypeToStruCamFace[face], DimensionReference.WorkFace);
                                sp.Contour.AddEdge(cEdge);
                                scribe.Parts.Add(sp);

                                scribes.Add(scribe);
                            }

                            //clipped scribes are that they may be remaining scribes that are out side the cut area.
                            //This check rejects them
                            foreach (Scribe scribeEdge in scribes)
                            {
                                if (IsScribeInsideProfileContours(scribeEdge, contourEnclosingPolys))
                                {
                                    success = true;
                                    // Dashes are only created for pieces that pass the containment
                                    // test. PreferredNumberOfLineDashesPerEdge comes from the
                                    // settings file as 0 or 1.
                                    scribeEdge.CreateDashesInContour(this.mPreferredNumberOfLineDashesPerEdge, 0, true);

                                    if (!clippedScribes.ContainsKey(face))
                                    {
                                        clippedScribes.Add(face, new List<Scribe>());
                                    }
                                    clippedScribes[face].Add(scribeEdge);
                                }
                            }
                        }

                        //we were unable to successfully scribe the line on this face
                        if (!success)
                        {
                            numCutsFullyClippedByClash++;
                        }
                    }
                }
            }
        }

        private bool IsScribeInsideProfileContours(Scribe scribe, List<List<Vector2>> contourEnclosingPolys)
        {
            // A scribe with no parts counts as outside, so the scribe is dropped. An empty
            // enclosing list places no limit on the scribe.
            bool inside = (scribe.Parts.Count > 0);
            bool insideAny = (contourEnclosingPolys.Count == 0);
            foreach (List<Vector2> poly in contourEnclosingPolys)
            {
                // Every edge end must be inside one enclosing polygon. The break only leaves the
                // edge loop; the other parts are still checked, but that polygon's result stays
                // false.
                bool insidePoly = true;
                foreach (ScribePart sp in scribe.Parts)
                {
                    foreach (StruCam.ContourEdge cEdge in sp.Contour.Edges)
                    {
                        if (!Shared.Geometry.Functions.PointInPoly2D(poly, cEdge.Start) || !Shared.Geometry.Functions.PointInPoly2D(poly, cEdge.End))
                        {
                            insidePoly = false;
                            break;
                        }
                    }
                }
                insideAny |= insidePoly;
            }

            return inside && insideAny;
        }

        /// <summary>
        /// Returns a list of rectangles on a given profile face that must be avoided by the milling cutter.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="toolSafetyMargin"></param>
        /// <param name="toolDiameter"></param>
        /// <param name="internalPlatePolys"></param>
        private void GetInternalPlateClashPolys(FaceType face, double toolSafetyMargin, double toolDiameter, out List<List<Vector2>> internalPlatePolys)
        {
            double flangeThickness = this.mPieceView.OriginalPiece.Section.FlangeThickness;
            double webThickness = this.mPieceView.OriginalPiece.Section.WebThickness;
            double length = this.mPieceView.PieceLength;
            double rootRadius = this.mPieceView.RootRadius;
            DSTV.DstvUtility.Shape dstvShape = TALLENEX.Applications.Cam.PieceView.StruCamShapeTypeToDSTVShapeType[this.mPieceView.ShapeType];

            internalPlatePolys = new List<List<Vector2>>();
            // Plate clash rectangles run the full piece length, from x=0 to PieceLength, and cover
            // OriginY..OriginY+SizeY across the face.
            double faceHeight = this.mPieceView.GetProfileView(face).ProfileSize.Y;
            StruCam.Face struCamFace = PieceView.FaceTypeToStruCamFace[face];

            //If this is a Tee the tool position and internal plate clash dimensions come from the Web, 
            //but internal plates are defined on Web perspective faces.
            if (dstvShape == DSTV.DstvUtility.Shape.T)
            {
                struCamFace = CamDstv.CamDstvPostProcessor.CamFaceToDstvTeeFace(struCamFace);
                flangeThickness = this.mPieceView.OriginalPiece.Section.WebThickness;
                webThickness = this.mPieceView.OriginalPiece.Section.FlangeThickness;
            }

            foreach (InternalPlateDimension internalPlateDim in PieceView.GetToolAndInternalPlateClashDimensionsForDSTVFace(
                dstvShape, struCamFace, faceHeight, flangeThickness, webThickness, rootRadius, toolSafetyMargin, toolDiameter))
            {
                List<Vector2> clashRect = new List<Vector2>();
                clashRect.Add(new Vector2(0, internalPlateDim.OriginY));
                clashRect.Add(new Vector2(length, internalPlateDim.OriginY));
                clashRect.Add(new Vector2(length, internalPlateDim.OriginY + internalPlateDim.SizeY));
                clashRect.Add(new Vector2(0, internalPlateDim.OriginY + internalPlateDim.SizeY));

                internalPlatePolys.Add(clashRect);
            }
        }

        /// <summary>
        /// Get a list of polys that expand out from the profile contour.
        /// Any scribe must stay within the poly boundaries to successfuly be clipped.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="minDistanceToEdge"></param>
        /// <returns></returns>
        private void GetContourClashAndEnclosingPolys(FaceType face, double minDistanceToEdge, out List<List<Vector2>> contourClashPolys, out List<List<Vector2>> contourEnclosingPolys)
        {
            contourClashPolys = new List<List<Vector2>>();
            contourEnclosingPolys = new List<List<Vector2>>();

            ProfileView view = this.mPieceView.GetProfileView(face);
            foreach (Face2D shapeFace in view.SolidGeometry.Faces)
            {
                foreach (Loop2D contourEdges in shapeFace.Loops)
                {
                    // The outline loop (o) becomes a single bounding rectangle, grown by
                    // minDistanceToEdge on every side. Scribes are clipped against it like any
                    // other clash.
                    if (contourEdges.ProfileType == Profile.ProfileType.o) //o=outline profile
                    {
                        //4.9 - invert the rectangle so that we can test for containment instead of enclosure
                        List<Edge2D> edges = contourEdges.Edges;

                        //get all vertices in the polygon and inflate/offset them by a few mm
                        Vector2[] bounds = edges[0].GetBounds();
                        foreach (Edge2D edge in edges)
                        {
                            Vector2[] b = edge.GetBounds();
                            bounds[0].X = Math.Min(bounds[0].X, b[0].X);
                            bounds[0].Y = Math.Min(bounds[0].Y, b[0].Y);
                            bounds[1].X = Math.Max(bounds[1].X, b[1].X);
                            bounds[1].Y = Math.Max(bounds[1].Y, b[1].Y);
                        }

                        // Growing the box on every side: an outline from 0..6000 by 0..300 with a
                        // margin of 5 becomes -5..6005 by -5..305.
                        bounds[0].X -= minDistanceToEdge;
                        bounds[0].Y -= minDistanceToEdge;
                        bounds[1].X += minDistanceToEdge;
                        bounds[1].Y += minDistanceToEdge;

                        List<Vector2> rect = new List<Vector2>();
                        rect.Add(new Vector2(bounds[0].X, bounds[0].Y));
                        rect.Add(new Vector2(bounds[1].X, bounds[0].Y));
                        rect.Add(new Vector2(bounds[1].X, bounds[1].Y));
                        rect.Add(new Vector2(bounds[0].X, bounds[1].Y));

                        contourClashPolys.Add(rect);
                    }
                    else
                    {
                        // Every inner contour edge becomes its own clash poly, and the contour's
                        // vertices form an enclosing polygon that kept scribes must lie within.
                        List<Edge2D> edges = contourEdges.Edges;

                        //expand each contour edge with an offset. Arcs may wrap around and cross themselves so serialise them.
                        List<Vector2> firstVerticesInEdges = new List<Vector2>();
                        for (int i = 0; i < edges.Count; i++)
                        {
                            Edge2D edge = edges[i];
                            List<Vector2> poly = new List<Vector2>();

                            if (edge is ArcEdge2D)
                            {
                                // An arc gets its padded bounding box instead of an exact offset
                                // band. Its tessellated points go into the enclosing polygon so
                                // the arc's curve is followed.
                                Vector2[] bounds = edge.GetBounds();

                                bounds[0].X -= minDistanceToEdge;
                                bounds[0].Y -= minDistanceToEdge;
                                bounds[1].X += minDistanceToEdge;
                                bounds[1].Y += minDistanceToEdge;

                                poly.Add(new Vector2(bounds[0].X, bounds[0].Y));
                                poly.Add(new Vector2(bounds[1].X, bounds[0].Y));
                                poly.Add(new Vector2(bounds[1].X, bounds[1].Y));
                                poly.Add(new Vector2(bounds[0].X, bounds[1].Y));

                                List<Vector2> tesselated = (edge as ArcEdge2D).GetTessellatedPositions();
                                firstVerticesInEdges.AddRange(tesselated);
                            }
                            else
                            {
                                // A straight edge becomes a rectangle grown by the margin both
                                // along the edge and across it. A 100-long edge with a margin of 5
                                // gives a 110 × 10 box centred on the edge.
                                Vector2 vec = edge.DirectionVector.GetNormalizedCopy() * minDistanceToEdge;
                                Vector2 offset1 = new Vector2(-vec.Y, vec.X);

                                Vector2 A = edge.StartVertex.Position - vec;
                                Vector2 B = edge.EndVertex.Position + vec;

                                poly.Add(A - offset1);
                                poly.Add(A + offset1);
                                poly.Add(B + offset1);
                                poly.Add(B - offset1);
                                firstVerticesInEdges.Add(edge.StartVertex.Position);
                            }

                            contourClashPolys.Add(poly);
                        }
                        // The enclosing polygon is the contour's own vertices with no offset, so
                        // scribes on the contour lines themselves may fail the PointInPoly2D test
                        // at their ends.
                        contourEnclosingPolys.Add(firstVerticesInEdges);
                    }
                }
            }
        }

        /// <summary>
        /// Get a list of rectangles and circles on a face that overlap with holes. 
        /// These holes need to be kept outside of a scribe line on a given face.
        /// </summary>
        private void GetHoleClashCirclesAndPolys(FaceType face, double minDistanceToHole, out List<List<Vector2>> holeClashPolys, out List<Tuple<Vector2, double>> holeClashCircles)
        {
            holeClashPolys = new List<List<Vector2>>();
            holeClashCircles = new List<Tuple<Vector2, double>>();
            foreach (HoleView h in this.mPieceView.Holes)
            {
                //profileThickness is 'wrong' but getting the web/flange direction right is much harder (19/03/2016)
                double profileThickness = 0;
                switch (face)
                {
                    case FaceType.WebFront:
                    case FaceType.WebRear:
                        {
                            profileThickness = this.mPieceView.OriginalPiece.Section.WebThickness;
                            break;
                        }
                    default:
                        {
                            profileThickness = this.mPieceView.OriginalPiece.Section.FlangeThickness;
                            break;
                        }
                }
                double faceHeight = this.mPieceView.GetProfileView(face).ProfileSize.Y;
                // Pop marks never count for the shared face. Blind holes count only when they are
                // at least as deep as the web or flange.
                bool canCreateHoleForFace = h.HoleType != HoleType.PopMark && (h.HoleType != HoleType.BlindHole || h.Depth >= profileThickness);

                FaceType hFacesShared = FaceTypeFunctions.GetSharedFaceType(h.Face);
                // A hole on the partner face of a shared pair is mirrored into this face's
                // coordinates below (y → faceHeight - y).
                bool holeIsOnSharedFace = (canCreateHoleForFace) && PieceView.IsSharedFace(face) && (face == hFacesShared);
                if (h.Face == face || holeIsOnSharedFace)
                {
                    if (h.HoleType == HoleType.Slot || h.HoleType == HoleType.SquareSlot)
                    {
                        //centre the slot hole
                        List<Vector2> clashRect = new List<Vector2>();
                        // Slot clash zones are built at the origin along +X, widened by the hole
                        // margin, then rotated by the slot angle and moved to the hole position. A
                        // 22 mm slot of length 50 with a margin of 5 gives a box of -5..55 by ±16,
                        // plus circles of radius 16 at both ends for round slots.
                        double regionWidth = (h.Diameter * 0.5) + minDistanceToHole;
                        double X = h.SlotLength;
                        double Y = 0;
                        Vector2 pos = h.Position;

                        clashRect.Add(new Vector2(X + minDistanceToHole, regionWidth));
                        clashRect.Add(new Vector2(0 - minDistanceToHole, regionWidth));
                        clashRect.Add(new Vector2(0 - minDistanceToHole, -(regionWidth) - Y));
                        clashRect.Add(new Vector2(X + minDistanceToHole, -(regionWidth) - Y));

                        Vector2 clash_leftCircle = new Vector2(0, Y * 0.50);
                        Vector2 clash_rightCircle = new Vector2(X, Y * 0.50);

                        double clashRotationAngle = h.SlotAngleRadians;

                        // regionWidth and minDistanceToHole come from the hole sizes and settings,
                        // so these sign flips depend on those values, not on the slot geometry.
                        if (clashRect[0].Y < 0) { clashRotationAngle = -clashRotationAngle; }
                        if (clashRect[0].X < 0) { clashRotationAngle = -clashRotationAngle; }

                        Matrix2 rot = Matrix2.Rotation(clashRotationAngle);
                        for (int i = 0; i < clashRect.Count; i++)
                        {
                            clashRect[i] = (rot * clashRect[i]) + pos;
                        }

                        clash_leftCircle = (rot * clash_leftCircle) + pos;
                        clash_rightCircle = (rot * clash_rightCircle) + pos;

                        if (!holeIsOnSharedFace)
                        {
                            holeClashPolys.Add(clashRect);

                            //indlude circles for Slots but not for SquareSlots
                            if (h.HoleType == HoleType.Slot)
                            {
                                holeClashCircles.Add(new Tuple<Vector2, double>(clash_leftCircle, regionWidth));
                                holeClashCircles.Add(new Tuple<Vector2, double>(clash_rightCircle, regionWidth));
                            }
                        }
                        else
                        {
                            //invert everything for reversed-shared-face
                            List<Vector2> mirrored = clashRect.Select(v => new Vector2(v.X, faceHeight - v.Y)).ToList();

                            clash_leftCircle = new Vector2(clash_leftCircle.X, faceHeight - clash_leftCircle.Y);
                            clash_rightCircle = new Vector2(clash_rightCircle.X, faceHeight - clash_rightCircle.Y);
                            holeClashPolys.Add(mirrored);

                            //indlude circles for Slots but not for SquareSlots
                            if (h.HoleType == HoleType.Slot)
                            {
                                holeClashCircles.Add(new Tuple<Vector2, double>(clash_leftCircle, regionWidth));
                                holeClashCircles.Add(new Tuple<Vector2, double>(clash_rightCircle, regionWidth));
                            }
                        }
                    }
                    else
                    {
                        //holes are easy...scribes need to stay away from these locations by a margin
                        Vector2 pos = h.Position;
                        // A round hole is kept clear by its radius plus the margin: a 22 mm hole
                        // with a margin of 5 gives a clash circle of radius 16.
                        double radius = (h.Diameter * 0.5) + minDistanceToHole;

                        if (!holeIsOnSharedFace)
                        {
                            holeClashCircles.Add(new Tuple<Vector2, double>(pos, radius));
                        }
                        else
                        {
                            //invert the circle to look at the other face
                            pos = new Vector2(pos.X, faceHeight - pos.Y);
                            holeClashCircles.Add(new Tuple<Vector2, double>(pos, radius));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clips a scribe edge to a number of rectangular areas and circular areas.
        /// Areas that the scribe edge overlaps are 'clipped away' to create remaining edges that don't overlap with clash zones.
        /// </summary>
        internal List<Edge2D> ClipScribeEdge(List<List<Vector2>> clashPolys, List<Tuple<Vector2, double>> clashCircles, Edge2D scribeEdge)
        {
            List<Edge2D> edges = new List<Edge2D>();
            ArcEdge2D arcScribeEdge = scribeEdge as ArcEdge2D;

            Vector2 ls = scribeEdge.StartVertex.Position;
            Vector2 le = scribeEdge.EndVertex.Position;

            //find all clash-to-line intersection points
            List<Tuple<double, bool>> allIntersectPoints;
            GetEdgeIntersectionDistances(scribeEdge, clashPolys, clashCircles, out allIntersectPoints);
            // Sort the crossings by their fraction along the scribe so the in/out walk below meets
            // them in path order; the per-clash lists are only sorted one clash at a time.
            allIntersectPoints = allIntersectPoints.OrderBy(x => x.Item1).ToList<Tuple<double, bool>>();
            //check whether it starts inside
            bool previousPointInside = PointInsideClash(clashPolys, -1, clashCircles, -1, ls);
            //remove any repeated points with the same inside/outside status as the one before
            List<Tuple<double, bool>> repeatExits = new List<Tuple<double, bool>>();
            bool lastStatus = previousPointInside;
            // Drop crossings that do not change state, e.g. entering a second clash while already
            // inside one. What is left alternates strictly between entry and exit.
            for (int i = 0; i < allIntersectPoints.Count; i++)
            {
                if (allIntersectPoints[i].Item2 == lastStatus)
                {
                    //same as the last known status, so this is a repeat
                    repeatExits.Add(allIntersectPoints[i]);
                }
                else
                {
                    lastStatus = allIntersectPoints[i].Item2;
                }
            }
            //remove the repeat ones
            foreach (Tuple<double, bool>rm in repeatExits)
            {
                allIntersectPoints.Remove(rm);
            }

            // With no crossings and a start outside every clash, the whole edge survives as one
            // copy.
            if (!previousPointInside && allIntersectPoints.Count == 0)
            {
                //the line does not intersect with any clashes
                edges.Add(scribeEdge.Clone());
            }
            else
            {
                //splice the edges with the intersect information
                Vector2 lp = ls; //last point
                // An entry (Item2 true) after an outside stretch closes a kept piece from the last
                // point to here. An exit only moves the start of the next piece.
                foreach (Tuple<double, bool> li in allIntersectPoints)
                {
                    if (!previousPointInside && li.Item2)
                    {
                        //we've intersected and are exiting a cut out box so we can add an edge now
                        Vector2 pos = scribeEdge.GetPositionAlongEdge(li.Item1);
                        if (arcScribeEdge != null)
                        {
                            // Arc pieces reuse the original centre and direction, so each kept
                            // piece lies on the same circle as the scribe.
                            edges.Add(new ArcEdge2D(new Vertex2D(lp), new Vertex2D(pos), arcScribeEdge.Centre, arcScribeEdge.Direction, new Bevel2D(), new Bevel2D()));
                        }
                        else
                        {
                            edges.Add(new Edge2D(new Vertex2D(lp), new Vertex2D(pos), new Bevel2D(), new Bevel2D()));
                        }
                    }
                    else
                    {
                        lp = scribeEdge.GetPositionAlongEdge(li.Item1);
                    }
                    previousPointInside = li.Item2;
                }

                //any remaining edges?
                if (!previousPointInside)
                {
                    if (arcScribeEdge != null)
                    {
                        edges.Add(new ArcEdge2D(new Vertex2D(lp), new Vertex2D(le), arcScribeEdge.Centre, arcScribeEdge.Direction, new Bevel2D(), new Bevel2D()));
                    }
                    else
                    {
                        edges.Add(new Edge2D(new Vertex2D(lp), new Vertex2D(le), new Bevel2D(), new Bevel2D()));
                    }
                }
            }

            return edges;
        }

        /// <summary>
        /// Moves along the scribe edge to compute a set of distances where the crosses in and out of a clash area.
        /// </summary>
        private void GetEdgeIntersectionDistances(Edge2D scribeEdge, List<List<Vector2>> clashPolys, List<Tuple<Vector2, double>> clashCircles, out List<Tuple<double, bool>> clashIntersectDistances)
        {
            clashIntersectDistances = new List<Tuple<double, bool>>();

            ArcEdge2D arcScribeEdge = scribeEdge as ArcEdge2D;
            Vector2 ls = scribeEdge.StartVertex.Position;
            Vector2 le = scribeEdge.EndVertex.Position;
            Vector2 dirVector = scribeEdge.DirectionVector;

            for (int i = 0; i < clashPolys.Count; i++)
            {
                List<Vector2> poly = clashPolys[i];
                //poly edge = lp+rd*mu
                //scribe edge = ls+rn*lambda
                double lambda, mu;
                List<double> intersections = new List<double>();
                bool polyStartsInside;

                if (arcScribeEdge != null)
                {
                    //arcs are a little more complex to solve, but use a similar approach as linear solutions.
                    //solve for circles of the 4 edges of the poly.
                    //thus solving for circle-to-circle intersects with the profile arc
                    List<double> arcIntersectDistances;
                    // An arc scribe is tested against each of the four sides of the clash poly,
                    // taking the poly points in order 0-1-2-3-0. Every clash poly built in this
                    // class has exactly four corners.
                    GetArcToEdgeIntersectionDistancesDownArc(arcScribeEdge, poly[0], poly[1], out arcIntersectDistances);
                    intersections.AddRange(arcIntersectDistances);

                    GetArcToEdgeIntersectionDistancesDownArc(arcScribeEdge, poly[1], poly[2], out arcIntersectDistances);
                    intersections.AddRange(arcIntersectDistances);

                    GetArcToEdgeIntersectionDistancesDownArc(arcScribeEdge, poly[2], poly[3], out arcIntersectDistances);
                    intersections.AddRange(arcIntersectDistances);

                    GetArcToEdgeIntersectionDistancesDownArc(arcScribeEdge, poly[3], poly[0], out arcIntersectDistances);
                    intersections.AddRange(arcIntersectDistances);
                }
                else
                {
                    //intersects side 0 -> 1
                    if (Shared.Geometry.Functions.LineLineIntersectionFractions2D(ls, le, poly[0], poly[1], out lambda, out mu, 0.0) &&
                        lambda >= 0.0 && lambda <= 1.0 &&
                        mu >= 0.0 && mu <= 1.0)
                    {
                        intersections.Add(lambda);
                    }

                    //intersects side 1 -> 2
                    if (Shared.Geometry.Functions.LineLineIntersectionFractions2D(ls, le, poly[1], poly[2], out lambda, out mu, 0.0) &&
                        lambda >= 0.0 && lambda <= 1.0 &&
                        mu >= 0.0 && mu <= 1.0)
                    {
                        intersections.Add(lambda);
                    }

                    //intersects side 2 -> 3 
                    if (Shared.Geometry.Functions.LineLineIntersectionFractions2D(ls, le, poly[2], poly[3], out lambda, out mu, 0.0) &&
                        lambda >= 0.0 && lambda <= 1.0 &&
                        mu >= 0.0 && mu <= 1.0)
                    {
                        intersections.Add(lambda);
                    }

                    //intersects side 3 -> 0
                    if (Shared.Geometry.Functions.LineLineIntersectionFractions2D(ls, le, poly[3], poly[0], out lambda, out mu, 0.0) &&
                        lambda >= 0.0 && lambda <= 1.0 &&
                        mu >= 0.0 && mu <= 1.0)
                    {
                        intersections.Add(lambda);
                    }
                }

                //intersections through polyEdge, sort them along scribe line direction
                intersections = intersections.OrderBy(x => x).ToList<double>();

                //alternate in and out
                polyStartsInside = Shared.Geometry.Functions.PointInPoly2D(poly, ls);
                // Each crossing of one clash toggles in/out, starting from whether the scribe
                // start lies in that poly.
                foreach (double d in intersections)
                {
                    if (polyStartsInside)
                    {
                        //generate a clipping point if the position is outside of another clash poly
                        //(eg. two notches close together, one notch half in half out of another)
                        Vector2 pos = scribeEdge.GetPositionAlongEdge(d);
                        // An exit is only recorded when the point is outside every other clash
                        // (this poly excluded by index i). Otherwise the scribe is still blocked
                        // and the poly stays marked as inside, so a later crossing counts as the
                        // true exit.
                        if (!PointInsideClash(clashPolys, i, clashCircles, -1, pos))
                        {
                            clashIntersectDistances.Add(new Tuple<double, bool>(d, false));
                            polyStartsInside = false;
                        }
                    }
                    else
                    {
                        //if we start outside and hit an intersection, we're going in so this is a clip point
                        clashIntersectDistances.Add(new Tuple<double, bool>(d, true));
                        polyStartsInside = true;
                    }
                }
            }

            for (int i = 0; i < clashCircles.Count; i++)
            {
                Vector2 pos = clashCircles[i].Item1;
                double radius = clashCircles[i].Item2;

                //hole center=cp, radius=radius
                //scribe edge= ls+rd*t
                //(rdx^2+rdy^2)*t^2 + 2(rdx*(xs-cx)+rdy*(ys-cy))*t + (xs^2+ys^2+cx^2+cy^2-2(xs*cx+ys*cy)-r^2)=0
                List<double> intersections = new List<double>();

                if (arcScribeEdge != null)
                {
                    List<double> arcIntersectDistances;
                    GetArcToCircleIntersectionDistancesDownArc(arcScribeEdge, pos, radius, out arcIntersectDistances);
                    intersections.AddRange(arcIntersectDistances);
                }
                else
                {
                    Vector2 result1, result2;
                    if (Shared.Geometry.Functions.LineIntersectsWithCircle(ls, dirVector, pos, radius, out result1, out result2))
                    {
                        // The intersection points are turned into fractions of the edge length. A
                        // point lies on the segment only when it lies between both ends along the
                        // edge direction. With a length of 10 and distances 3 and 7, the fraction
                        // is 0.3, so it is kept. With distances 12 and 2, it lies past the end, so
                        // it is dropped.
                        double len = scribeEdge.DirectionVector.Length;
                        double lenS1 = (result1 - ls).Length / len;
                        // The projections onto the edge direction decide whether the point lies
                        // between the ends.
                        if (((result1 - ls) % dirVector) >= 0.0 && ((result1 - le) % dirVector) <= 0.0)
                        {
                            intersections.Add(lenS1);
                        }

                        double lenS2 = (result2 - ls).Length / len;
                        if (((result2 - ls) % dirVector) >= 0.0 && ((result2 - le) % dirVector) <= 0.0)
                        {
                            intersections.Add(lenS2);
                        }
                    }
                }

                //generate a clipping point if the position is outside of another clash poly
                //(eg. a scribe that crosses a hole that sits up against another clash)
                intersections = intersections.OrderBy(x => x).ToList<double>();
                // The circle test uses the start point in the same way PointInPoly2D does for
                // polys, giving the first in/out state.
                bool polyStartsInside = Shared.Geometry.Functions.PointIntersectsWithCircle(ls, pos, radius);

                //alternate in and out
                foreach (double d in intersections)
                {
                    if (polyStartsInside)
                    {
                        //generate a clipping point if the position is outside of another clash circle
                        //(eg. a scribe that crosses a hole that sits up against another hole, or another circular clash)
                        Vector2 p = scribeEdge.GetPositionAlongEdge(d);
                        // Exits from a circle are only recorded when no other poly or circle
                        // covers the point, as with the polys above.
                        if (!PointInsideClash(clashPolys, -1, clashCircles, i, p))
                        {
                            clashIntersectDistances.Add(new Tuple<double, bool>(d, false));
                            polyStartsInside = false;
                        }
                    }
                    else
                    {
                        //if we start outside and hit an intersection, we're going in so this is a clip point
                        clashIntersectDistances.Add(new Tuple<double, bool>(d, true));
                        polyStartsInside = true;
                    }
                }
            }
        }

        /// <summary>
        /// Tests point containment to a collection of rectangles and circles.
        /// </summary>
        internal bool PointInsideClash(List<List<Vector2>> clashPolys, int excludeRectangleIndex, List<Tuple<Vector2, double>> clashCircles, int excludeCircleIndex, Vector2 p)
        {
            // The circle loop sits inside the null check on clashPolys, so circles are only tested
            // when a poly list is passed. The break only leaves the current loop; after a poly
            // hit, inside stays true whatever the circles give.
            bool inside = false;
            if (clashPolys != null)
            {
                for (int i = 0; i < clashPolys.Count; i++)
                {
                    if (i != excludeRectangleIndex)
                    {
                        List<Vector2> poly = clashPolys[i];
                        inside |= Shared.Geometry.Functions.PointInPoly2D(poly, p);
                        if (inside)
                        {
                            break;
                        }
                    }
                }

                for (int j = 0; j < clashCircles.Count; j++)
                {
                    if (j != excludeCircleIndex)
                    {
                        Vector2 pos = clashCircles[j].Item1;
                        double radius = clashCircles[j].Item2;

                        inside |= Shared.Geometry.Functions.PointIntersectsWithCircle(p, pos, radius);
                        if (inside)
                        {
                            break;
                        }
                    }
                }
            }

            return inside;
        }

        /// <summary>
        /// Returns a set of distances where an intersection occurs between [lineS] and [lineE].
        /// Distances returned is the distance travelled down the arc to the intersection point.
        /// </summary>
        internal void GetArcToEdgeIntersectionDistancesDownArc(ArcEdge2D arc, Vector2 lineS, Vector2 lineE, out List<double> intersectionDistances)
        {
            intersectionDistances = new List<double>();
            Vector2 result1;
            Vector2 result2;
            // The chord direction is normalised before the circle test. The dummy edge then limits
            // hits to the real segment from lineS to lineE, not the infinite line.
            Vector2 dir = (lineE - lineS).GetNormalizedCopy();

            if (Shared.Geometry.Functions.LineIntersectsWithCircle(lineS, dir, arc.Centre, arc.Radius, out result1, out result2))
            {
                Edge2D dummyLine = new Edge2D(new Vertex2D(lineS), new Vertex2D(lineE), new Bevel2D(), new Bevel2D());

                //line test
                if (arc.PointOnEdgeAndWithinExtents(result1) && dummyLine.PointOnEdgeAndWithinExtents(result1))
                {
                    // Angles are measured from the centre and mapped from (-π, π] to [0, 360)
                    // degrees, so the wrap-around below can take the difference modulo 360.
                    double startAngleDegrees = Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (startAngleDegrees < 0) { startAngleDegrees += (Math.PI * 2); }
                    startAngleDegrees = (startAngleDegrees * 180 / Math.PI);

                    double endAngleDegrees = Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (endAngleDegrees < 0) { endAngleDegrees += (Math.PI * 2); }
                    endAngleDegrees = (endAngleDegrees * 180 / Math.PI);

                    double thisAngleDegrees = Math.Atan2(result1.Y - arc.Centre.Y, result1.X - arc.Centre.X);
                    if (thisAngleDegrees < 0) { thisAngleDegrees += (Math.PI * 2); }
                    thisAngleDegrees = (thisAngleDegrees * 180 / Math.PI);

                    // The end angle computed above is not used; only AngleDegrees sets the
                    // fraction.
                    double arcAngleSpanDegrees = arc.AngleDegrees;
                    double intersectionDownArc;
                    // The sweep from the start to the hit runs in the arc's own direction. An
                    // anticlockwise arc starting at 350° with a hit at 10° gives 360 - 350 + 10 =
                    // 20°.
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        intersectionDownArc = (thisAngleDegrees > startAngleDegrees) ? thisAngleDegrees - startAngleDegrees : 360 - startAngleDegrees + thisAngleDegrees;
                    }
                    else
                    {
                        intersectionDownArc = (thisAngleDegrees < startAngleDegrees) ? startAngleDegrees - thisAngleDegrees : 360 - thisAngleDegrees + startAngleDegrees;
                    }

                    //ratio along the arc
                    double distanceToIntersectPoint = intersectionDownArc / arcAngleSpanDegrees;
                    intersectionDistances.Add(distanceToIntersectPoint);
                }
                if (arc.PointOnEdgeAndWithinExtents(result2) && dummyLine.PointOnEdgeAndWithinExtents(result2))
                {
                    double startAngleDegrees = Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (startAngleDegrees < 0) { startAngleDegrees += (Math.PI * 2); }
                    startAngleDegrees = (startAngleDegrees * 180 / Math.PI);

                    double endAngleDegrees = Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (endAngleDegrees < 0) { endAngleDegrees += (Math.PI * 2); }
                    endAngleDegrees = (endAngleDegrees * 180 / Math.PI);

                    double thisAngleDegrees = Math.Atan2(result2.Y - arc.Centre.Y, result2.X - arc.Centre.X);
                    if (thisAngleDegrees < 0) { thisAngleDegrees += (Math.PI * 2); }
                    thisAngleDegrees = (thisAngleDegrees * 180 / Math.PI);

                    double arcAngleSpanDegrees = arc.AngleDegrees;
                    double intersectionDownArc;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        intersectionDownArc = (thisAngleDegrees > startAngleDegrees) ? thisAngleDegrees - startAngleDegrees : 360 - startAngleDegrees + thisAngleDegrees;
                    }
                    else
                    {
                        intersectionDownArc = (thisAngleDegrees < startAngleDegrees) ? startAngleDegrees - thisAngleDegrees : 360 - thisAngleDegrees + startAngleDegrees;
                    }

                    //ratio along the arc
                    double distanceToIntersectPoint = intersectionDownArc / arcAngleSpanDegrees;
                    intersectionDistances.Add(distanceToIntersectPoint);
                }
            }
        }

        /// <summary>
        /// Returns a set of distances where an intersection occurs between the arc and a [circlePos/circleRadius].
        /// Distances returned is the distance travelled down the arc to the intersection point.
        /// </summary>
        internal void GetArcToCircleIntersectionDistancesDownArc(ArcEdge2D arc, Vector2 circlePos, double circleRadius, out List<double> intersectionDistances)
        {
            intersectionDistances = new List<double>();
            Vector2 result1;
            Vector2 result2;

            // Circle-to-circle hits are limited to the arc's own extent. The clash circle is a
            // full circle, so no second extent test is needed.
            if (Shared.Geometry.Functions.CircleIntersectsWithCircle(arc.Centre, arc.Radius, circlePos, circleRadius, out result1, out result2))
            {
                //line test
                if (arc.PointOnEdgeAndWithinExtents(result1))
                {
                    double startAngleDegrees = Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (startAngleDegrees < 0) { startAngleDegrees += (Math.PI * 2); }
                    startAngleDegrees = (startAngleDegrees * 180 / Math.PI);

                    double endAngleDegrees = Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (endAngleDegrees < 0) { endAngleDegrees += (Math.PI * 2); }
                    endAngleDegrees = (endAngleDegrees * 180 / Math.PI);

                    double thisAngleDegrees = Math.Atan2(result1.Y - arc.Centre.Y, result1.X - arc.Centre.X);
                    if (thisAngleDegrees < 0) { thisAngleDegrees += (Math.PI * 2); }
                    thisAngleDegrees = (thisAngleDegrees * 180 / Math.PI);

                    double arcAngleSpanDegrees = arc.AngleDegrees;
                    double intersectionDownArc;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        intersectionDownArc = (thisAngleDegrees > startAngleDegrees) ? thisAngleDegrees - startAngleDegrees : 360 - startAngleDegrees + thisAngleDegrees;
                    }
                    else
                    {
                        intersectionDownArc = (thisAngleDegrees < startAngleDegrees) ? startAngleDegrees - thisAngleDegrees : 360 - thisAngleDegrees + startAngleDegrees;
                    }

                    //ratio along the arc
                    double distanceToIntersectPoint = intersectionDownArc / arcAngleSpanDegrees;
                    intersectionDistances.Add(distanceToIntersectPoint);
                }
                if (arc.PointOnEdgeAndWithinExtents(result2))
                {
                    double startAngleDegrees = Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (startAngleDegrees < 0) { startAngleDegrees += (Math.PI * 2); }
                    startAngleDegrees = (startAngleDegrees * 180 / Math.PI);

                    double endAngleDegrees = Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (endAngleDegrees < 0) { endAngleDegrees += (Math.PI * 2); }
                    endAngleDegrees = (endAngleDegrees * 180 / Math.PI);

                    double thisAngleDegrees = Math.Atan2(result2.Y - arc.Centre.Y, result2.X - arc.Centre.X);
                    if (thisAngleDegrees < 0) { thisAngleDegrees += (Math.PI * 2); }
                    thisAngleDegrees = (thisAngleDegrees * 180 / Math.PI);

                    double arcAngleSpanDegrees = arc.AngleDegrees;
                    double intersectionDownArc;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        intersectionDownArc = (thisAngleDegrees > startAngleDegrees) ? thisAngleDegrees - startAngleDegrees : 360 - startAngleDegrees + thisAngleDegrees;
                    }
                    else
                    {
                        intersectionDownArc = (thisAngleDegrees < startAngleDegrees) ? startAngleDegrees - thisAngleDegrees : 360 - thisAngleDegrees + startAngleDegrees;
                    }

                    //ratio along the arc
                    double distanceToIntersectPoint = intersectionDownArc / arcAngleSpanDegrees;
                    intersectionDistances.Add(distanceToIntersectPoint);
                }
            }
        }

        private Scribe EdgeListToScribe(FaceType face, List<Edge2D> edges)
        {
            StruCam.Face cf = PieceView.FaceTypeToStruCamFace[face];
            ScribeContour sc = new ScribeContour(this.mPieceView.OriginalPiece, cf, DimensionReference.WorkFace);
            foreach (Edge2D edge in edges)
            {
                // Bevelled edges are left out. Arcs with zero radius and zero-length lines are
                // also dropped, so the contour can end up empty.
                if (!edge.HasFarsideBevel() && !edge.HasNearsideBevel())
                {
                    if (edge is ArcEdge2D)
                    {
                        ArcEdge2D arc = edge as ArcEdge2D;
                        if (arc.Radius > 0)
                        {
                            StruCam.ContourEdge cEdge = new StruCam.ContourArcEdge(arc.StartVertex.Position, arc.EndVertex.Position, arc.Centre, (arc.Direction == CurveDirection.Clockwise) ? ArcDirection.Clockwise : ArcDirection.AntiClockwise);
                            sc.AddEdge(cEdge);
                        }
                    }
                    else
                    {
                        //Don't add scribes with zero length
                        StruCam.ContourEdge cEdge = new StruCam.ContourEdge(edge.StartVertex.Position, edge.EndVertex.Position);
                        if (cEdge.DirectionVector.Length > 0)
                        {
                            sc.AddEdge(cEdge);
                        }
                    }
                }
            }

            Scribe scribe = new Scribe(Scribe.GroupType.Unknown, this.mPieceView, face, null);
            ScribePart sp = new ScribePart(scribe);
            sp.Contour = sc;
            scribe.Parts.Add(sp);

            return scribe;
        }

        private bool EdgeRunsAlongPieceBounds(FaceType face, Edge2D edge)
        {
            bool runsAlong = false;

            Vector2 start = edge.StartVertex.Position;
            Vector2 end = edge.EndVertex.Position;
            double pieceLeft = 0;
            double pieceRight = this.mPieceView.PieceLength;
            double faceBottom = this.mPieceView.GetProfileView(face).ProfileSize.Y;
            double faceTop = 0;

            double threshold = 0.1;
            // An edge runs along the piece bounds when both ends lie within 0.1 of the same
            // boundary line: the left end, the right end, the top (y=0) or the bottom (y = profile
            // height).
            runsAlong |= Math.Abs(start.X - pieceLeft) <= threshold && Math.Abs(end.X - pieceLeft) <= threshold;
            runsAlong |= Math.Abs(start.X - pieceRight) <= threshold && Math.Abs(end.X - pieceRight) <= threshold;
            runsAlong |= Math.Abs(start.Y - faceBottom) <= threshold && Math.Abs(end.Y - faceBottom) <= threshold;
            runsAlong |= Math.Abs(start.Y - faceTop) <= threshold && Math.Abs(end.Y - faceTop) <= threshold;

            //arcs are allowed in cut-outs
            if ((edge is ArcEdge2D) && (edge as ArcEdge2D).Radius > 0) { runsAlong = false; }

            return runsAlong;
        }

        /// <summary>
        /// Tests that it is possible to cross-cut a square profile.
        /// Applies where a notch has a non-zero radius, therefore it is a clip with an arc.
        /// </summary>
        private bool EdgesFormRightAngleNotchInAntiClockwiseContour(ContourEdge e1, ContourEdge e2, out Vector2 inVector)
        {
            bool success = false;
            Vector2 dirVector1 = e1.DirectionVector.GetNormalizedCopy();
            Vector2 dirVector2 = e2.DirectionVector.GetNormalizedCopy();

            //angle in degrees, if +90 both edges are pointing in 'to each other', which is correct
            double angle = Math.Acos(dirVector1 % dirVector2) * 180 / Math.PI;

            //anti-clockwise contours are -90, +inwards
            //clockwise contours are +90, -inwards
            bool clockwise = ((dirVector1.X * dirVector2.Y) - (dirVector1.Y * dirVector2.X) > 0);

            //floating point errors mean close-to-90 degree angles should be allowed
            double threshold = 0.01;
            if (clockwise && Math.Abs(Math.Abs(angle) - 90) < threshold)
            {
                success = true;
            }

            //normal to E1's direction vector
            Vector2 normal1 = new Vector2(-dirVector1.Y, dirVector1.X);
            Vector2 normal2 = new Vector2(-dirVector2.Y, dirVector2.X);

            // inVector bisects the left normals of both edges, and it is set even when the test
            // fails.
            inVector = (normal1 + normal2).GetNormalizedCopy();
            return success;
        }
        #endregion
    }
}
