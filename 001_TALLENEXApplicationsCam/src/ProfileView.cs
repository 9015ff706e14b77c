/*
 * Holds the flat 2D outline of one face (web or flange) of a steel piece, and edits, draws and
 * hit-tests it. A parent PieceView supplies section sizes, shape type, holes, scribes, splits,
 * cope and drawing scales, while this object keeps the face size, pick offset, a Solid2D outline,
 * internal plate bands, root radius lines and centre lines. ConstructFaceGeometry builds the
 * outline from point and bevel lists, and ConstructProfileInternalLines builds plate and root
 * radius lines. The flip, chop/extend and restore methods then rewrite the outline in place, and
 * the Draw and Pick methods read it. GetProfileLoopsAtAllBevelDepths turns bevelled edges into a
 * stack of loops, one layer per distinct depth, patched so that every layer's loop has matching
 * edge indices.
 */
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.DSTV;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace TALLENEX.Applications.Cam {
  /// <summary>
  /// Each instance covers one FaceType of its parent piece. Its geometry stays null until
  /// ConstructFaceGeometry runs or SolidGeometry is set, and most methods below read
  /// mSolidGeometry.Faces directly.
  /// </summary>
  public class ProfileView {
    #region Static functions

    /// <summary>
    /// Folds each "Inside" value onto its outer face, so TopFlangeInside and TopFlange both give
    /// FaceType.TopFlange. Any value not listed, such as Unknown, gives FaceType.Unknown.
    /// GetInternalPlateYPositions relies on this folding to match a plate by face, whichever side
    /// of the plate is meant.
    /// </summary>
    public static FaceType InternalFaceTypeToFaceType(InternalFaceType internalFaceType) {
      switch (internalFaceType) {
        case InternalFaceType.WebFront:
        case InternalFaceType.WebFrontInside:
          return FaceType.WebFront;

        case InternalFaceType.WebRear:
        case InternalFaceType.WebRearInside:
          return FaceType.WebRear;

        case InternalFaceType.TopFlange:
        case InternalFaceType.TopFlangeInside:
          return FaceType.TopFlange;

        case InternalFaceType.BottomFlange:
        case InternalFaceType.BottomFlangeInside:
          return FaceType.BotFlange;
      }
      return FaceType.Unknown;
    }

    /// <summary>
    /// Only ever returns the outer internal values, never an Inside one. Mapping a FaceType here
    /// and back with InternalFaceTypeToFaceType returns the same face for the four listed faces,
    /// but an Inside value does not survive the opposite round trip.
    /// </summary>
    public static InternalFaceType FaceTypeToInternalFaceType(FaceType faceType) {
      switch (faceType) {
        case FaceType.WebFront:
          return InternalFaceType.WebFront;

        case FaceType.WebRear:
          return InternalFaceType.WebRear;

        case FaceType.TopFlange:
          return InternalFaceType.TopFlange;

        case FaceType.BotFlange:
          return InternalFaceType.BottomFlange;
      }
      return InternalFaceType.Unknown;
    }

    /// <summary>
    /// True for exactly the four Inside values and false for all others, including Unknown.
    /// </summary>
    public static bool InternalFaceTypeIsInside(InternalFaceType internalFaceType) {
      switch (internalFaceType) {
        case InternalFaceType.WebFrontInside:
        case InternalFaceType.WebRearInside:
        case InternalFaceType.TopFlangeInside:
        case InternalFaceType.BottomFlangeInside:
          return true;
      }
      return false;
    }
    #endregion Static functions

    #region Private member data 
    /// <summary>
    /// Used as a threshold in three places: the smallest scribe text height that gets drawn, the
    /// smallest split arc radius drawn as an arc, and the last and loosest tolerance that FindEdge
    /// tries.
    /// </summary>
    private const double MINIMUMSCRIBEHEIGHT = 0.1;
    /// <summary>
    /// Default tolerance for PosWithinTolerence and for the line-line intersection in
    /// EdgeToFollowingEdgeIntersection. It is also the first tolerance FindEdge tries and the
    /// smallest slot length that gets an angled dimension.
    /// </summary>
    private const double POSITION_TOLERENCE = 0.000001;
    /// <summary>
    /// Angle limit, in degrees, for DirWithinTolerence. FindEdge also reuses the same number as one
    /// of its position tolerances.
    /// </summary>
    private const double PARALLEL_TOLERENCE_DEGREES = 0.01;

    /// <summary>
    /// X spans the face along the piece (DrawProfileDimensions labels it as the overall length) and
    /// Y spans its depth. Flips mirror coordinates as size minus value, FindEdge clamps into
    /// 0..size, and drawing uses it for the background rectangle and line lengths.
    /// </summary>
    private Vector2 mProfileSize;
    /// <summary>
    /// Subtracted from every pick rectangle so that hits are compared against a face origin of zero
    /// rather than the offset rendering space.
    /// </summary>
    private Vector2 mProfileOffset;
    
    private FaceType mFaceType;
    /// <summary>
    /// DrawProfile translates by this point before drawing the background and origin marker. A
    /// non-zero Y also tells DrawProfile to place the background rectangle above the origin.
    /// </summary>
    private System.Drawing.PointF mOriginMarker;

    private PieceView mParentPiece;

    /// <summary>
    /// Appended by AddProfile and exposed read-only. Nothing else in this class reads it.
    /// </summary>
    private List<Profile> mProfiles = new List<Profile>();
    /// <summary>
    /// Single source of the outline. Flip, ChopExtend and RestoreUncutGeometry replace edges or the
    /// whole solid, so references taken earlier through GetProfileLoops may no longer belong to the
    /// current geometry.
    /// </summary>
    private Geometry.Solid2D mSolidGeometry;

    /// <summary>
    /// Horizontal bands where another plate of the section meets this face, filled by
    /// ConstructProfileInternalLines. They are drawn, blanked in DrawLimits and counted as edges in
    /// the clash distance checks.
    /// </summary>
    private List<InternalPlateDef> mInternalPlates = new List<InternalPlateDef>();
    /// <summary>
    /// Y values of dotted lines, placed one root radius outside each internal plate band.
    /// </summary>
    private List<double> mRootRadiusLines = new List<double>();
    /// <summary>
    /// Y values of dashed symmetry lines. Callers fill this list through CentreLines, and
    /// DrawProfile draws each value across the full length.
    /// </summary>
    private List<float> mCentreLines = new List<float>();
    /// <summary>
    /// Chooses how DrawProfile shows plate bands: filled grey with a solid border when true, dashed
    /// outline only when false.
    /// </summary>
    private bool mInternalPlatesVisible;

    /// <summary>
    /// Starts true, so a new view is hidden unless the parent shows all faces or a caller clears
    /// this flag (see DisplayProfile).
    /// </summary>
    private bool mDummyProfile = true;
    private DimensionalReference mCutsDimensionalReference;
    private DimensionalReference mHolesDimensionalReference;

    /// <summary>
    /// Mid-cope parameter sets whose name has already been drawn in the current piece draw.
    /// BeginPieceDraw clears it, so a cope that spans several draw sections is labelled only once
    /// per draw.
    /// </summary>
    private List<ProfileParameters> mMidCopesWithDrawnCopeNames = new List<ProfileParameters>();
    #endregion Private member data

    #region Construction
    /// <summary>
    /// Only the parent and face are set here. Geometry, size and plates must be supplied afterwards
    /// before any drawing or geometry query.
    /// </summary>
    internal ProfileView(PieceView parent, FaceType faceType) {
      mParentPiece = parent;
      mFaceType = faceType;
    }
    #endregion Construction

    #region Simple properties

    internal PieceView ParentPieceView { get { return mParentPiece; } }

    internal Vector2 ProfileSize {
      get {return mProfileSize; }
      set { mProfileSize = value; }
    }

    /// <summary>
    /// Web faces use the section web thickness and all other faces the flange thickness. Several
    /// methods below repeat the same choice inline as pieceThickness.
    /// </summary>
    internal double PlateDepth {
      get {
        if (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear)
          return mParentPiece.OriginalPiece.Section.WebThickness;
        return mParentPiece.OriginalPiece.Section.FlangeThickness;
      }
    }

    internal Vector2 ProfileOffset {
      get { return mProfileOffset; }
      set { mProfileOffset = value; }
    }

    internal FaceType FaceType {
      get { return mFaceType; }
      set { mFaceType = value; }
    }

    internal System.Drawing.PointF OriginMarker {
      get { return mOriginMarker; }
      set { mOriginMarker = value; }
    }

    internal Geometry.Solid2D SolidGeometry {
      get {
        return mSolidGeometry;
      }
      set {
        mSolidGeometry = value;
      }
    }

    /// <summary>
    /// AsReadOnly wraps the live list, so callers see later changes made by
    /// ConstructProfileInternalLines but cannot add to it themselves.
    /// </summary>
    public ReadOnlyCollection<InternalPlateDef> InternalPlates { get { return mInternalPlates.AsReadOnly(); } }
    public int NumInternalPlates { get { return mInternalPlates.Count; } }

    internal ReadOnlyCollection<double> RootRadiusLines { get { return mRootRadiusLines.AsReadOnly(); } }
    /// <summary>
    /// Returns the list itself, not a read-only wrapper, because callers are expected to fill it;
    /// DrawProfile draws every value in it.
    /// </summary>
    internal List<float> CentreLines { get { return mCentreLines; } }
    
    internal ReadOnlyCollection<Profile> Profiles { get { return mProfiles.AsReadOnly(); } }

    internal bool InternalPlatesVisible {
      get { return mInternalPlatesVisible; }
      set { mInternalPlatesVisible = value; }
    }

    internal bool DummyProfile {
      get { return mDummyProfile; }
      set { mDummyProfile = value; }
    }

    /// <summary>
    /// Shown when the parent displays all faces, or when this face has been marked as a real
    /// profile by clearing DummyProfile.
    /// </summary>
    internal bool DisplayProfile { get { return mParentPiece.DisplayAllFaces || !mDummyProfile; } }

    internal DimensionalReference CutsDimensionalReference {
      get { return mCutsDimensionalReference; }
      set { mCutsDimensionalReference = value; }
    }

    internal DimensionalReference HolesDimensionalReference {
      get { return mHolesDimensionalReference; }
      set { mHolesDimensionalReference = value; }
    }
    #endregion Simple properties


    #region Temporary debug
    public void DebugTest() {

    }
    #endregion Temporary debug

    internal void AddProfile(Profile profile) {
      mProfiles.Add(profile);
    }

    /// <summary>
    /// Checks only the first face and its first loop. Geometry whose first loop is empty reports
    /// false even if later loops have edges.
    /// </summary>
    public bool HasGeometry() {
      bool hasGeometry = false;
      if (mSolidGeometry != null
        && mSolidGeometry.Faces != null && mSolidGeometry.Faces.Count > 0 
        && mSolidGeometry.Faces[0].Loops != null && mSolidGeometry.Faces[0].Loops.Count > 0
        && mSolidGeometry.Faces[0].Loops[0].Edges != null && mSolidGeometry.Faces[0].Loops[0].Edges.Count > 0) {
        hasGeometry = true;
      }
        return hasGeometry;
    }

    /// <summary>
    /// Hands each edge the face thickness so it can flip its own bevels. The thickness is chosen
    /// again for every edge but gives the same value each time.
    /// </summary>
    public void FlipSolidGeometryBevels() {
      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          foreach(Edge2D edge in loop.Edges) {
            double pieceThickness;
            if (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear)
              pieceThickness = mParentPiece.OriginalPiece.Section.WebThickness;
            else
              pieceThickness = mParentPiece.OriginalPiece.Section.FlangeThickness;
            edge.FlipBevels(pieceThickness);

          }
        }
      }
    }

    /// <summary>
    /// Point-reflects every vertex through the face centre: (x, y) becomes (sizeX - x, sizeY - y).
    /// With size 1000 x 200, a vertex at (100, 20) moves to (900, 180). This is a half turn, so arc
    /// direction and edge order are kept as they are.
    /// </summary>
    public void FlipSolidGeometryXY() {
      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
            Edge2D edge = loop.Edges[edgeIdx];
            Vector2 beforeStartPos = edge.StartVertex.Position;
            Vector2 beforeEndPos = edge.EndVertex.Position;
            // Each edge gets new vertex objects, so after this pass neighbouring edges no longer
            // share a Vertex2D even if they did before.
            Vector2 afterStartPos = new Vector2(mProfileSize.X - beforeStartPos.X, mProfileSize.Y - beforeStartPos.Y);
            Vector2 afterEndPos = new Vector2(mProfileSize.X - beforeEndPos.X, mProfileSize.Y - beforeEndPos.Y);

            // Bevels are cloned so that the replacement edge does not share bevel objects with the
            // edge it replaces.
            Bevel2D afterBevelA = edge.BevelA.Clone();
            Bevel2D afterBevelB = edge.BevelB.Clone();

            if (edge is ArcEdge2D) {
              ArcEdge2D arcEdge = (ArcEdge2D)edge;
              Vector2 beforeCentrePos = arcEdge.Centre;
              Vector2 afterCentrePos = new Vector2(mProfileSize.X - beforeCentrePos.X, mProfileSize.Y - beforeCentrePos.Y);
              loop.Edges[edgeIdx] = new ArcEdge2D(new Vertex2D(afterStartPos), new Vertex2D(afterEndPos), afterCentrePos, arcEdge.Direction, afterBevelA, afterBevelB);
            }
            else
              loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(afterStartPos), new Vertex2D(afterEndPos), afterBevelA, afterBevelB);
          }

        }
      }
    }

    /// <summary>
    /// Mirrors X only, about the line x = sizeX / 2: (x, y) becomes (sizeX - x, y). With sizeX
    /// 1000, (100, 20) moves to (900, 20). A mirror swaps the turning sense, which is why arcs
    /// change direction and each loop is reversed after its edges are rebuilt.
    /// </summary>
    public void FlipSolidGeometryY() {
      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
            Edge2D edge = loop.Edges[edgeIdx];
            Vector2 beforeStartPos = edge.StartVertex.Position;
            Vector2 beforeEndPos = edge.EndVertex.Position;
            Vector2 afterStartPos = new Vector2(mProfileSize.X - beforeStartPos.X, beforeStartPos.Y);
            Vector2 afterEndPos = new Vector2(mProfileSize.X - beforeEndPos.X, beforeEndPos.Y);

            Bevel2D afterBevelA = edge.BevelA.Clone();
            Bevel2D afterBevelB = edge.BevelB.Clone();

            if (edge is ArcEdge2D) {
              ArcEdge2D arcEdge = (ArcEdge2D)edge;
              // This changes the direction on the old arc object, and that changed Direction is
              // then read for the new arc built below.
              arcEdge.FlipDirection();

              Vector2 beforeCentrePos = arcEdge.Centre;
              Vector2 afterCentrePos = new Vector2(mProfileSize.X - beforeCentrePos.X, beforeCentrePos.Y);
              loop.Edges[edgeIdx] = new ArcEdge2D(new Vertex2D(afterStartPos), new Vertex2D(afterEndPos), afterCentrePos, arcEdge.Direction, afterBevelA, afterBevelB);
            }
            else
              loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(afterStartPos), new Vertex2D(afterEndPos), afterBevelA, afterBevelB);
          }
          // Runs once per loop, after all of its edges are replaced, so the traversal order
          // matches the mirrored shape.
          loop.Reverse();

        }
      }
    }

    // returns a list of external profiles foollowed by a list of profiles at all depths (which would normally be the bevel depths)
    public void GetProfileLoopsAtAllBevelDepths(out List<List<Loop2D>> allProfiles, out List<double> allProfileDepths) {
      // Produces one layer of loops per distinct cut depth, where a depth is measured as
      // pieceThickness minus a bevel's depth. Each layer clones every loop and moves vertices part
      // of the way along nearside or farside bevels. Layers are then patched at crossing corners
      // and gaps. On return, allProfileDepths is sorted ascending, and allProfiles holds one loop
      // list per depth and face pair, in that order, with equal edge counts per loop index.
      // Example: thickness 10 and a single 4 deep bevel give depths {0, 6, 10}, so three layers
      // for a one-face solid.
      string shapeCode;
      DstvUtility.ConvertToDSTVShapeCode(mParentPiece.OriginalPiece.Section.Shape, out shapeCode);
      double pieceThickness;
      if (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear)
        pieceThickness = mParentPiece.OriginalPiece.Section.WebThickness;
      else
        pieceThickness = mParentPiece.OriginalPiece.Section.FlangeThickness;

      // Bevel depths are compared with exact double equality here, so values that differ only by
      // rounding both get in; the snapping and second dedup below deal with values near 0 and near
      // the thickness.
      List<double> unsortedProfileDepths = new List<double>();

      // make a list of all the bevel depths
      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          foreach (Edge2D edge in loop.Edges) {
            if (edge.BevelA.IsValid) {
              // A valid bevel 4 deep on a 10 thick face records 6. A bevel deeper than the face
              // gives a negative value, which the snapping loop below turns into 0.
              double depth = pieceThickness - edge.BevelA.Depth;
              if (!unsortedProfileDepths.Contains(depth))
                unsortedProfileDepths.Add((depth));
            }
            if (edge.BevelB.IsValid) {
              double depth = pieceThickness - edge.BevelB.Depth;
              if (!unsortedProfileDepths.Contains(depth))
                unsortedProfileDepths.Add((depth));
            }
          }
        }
      }

      // at the cope surface, profile depth should be zero
      // at the centre of the profile, profile depth should be the width of the piece
      // if we don't yet have a 0 depth or "thickness depth" then add them in
      // we do this rather than relying on our profiles/geometery using bevels for all edges as this geometry is used elsewhere
      bool zeroDepthFound = false;
      bool thicknessDepthFound = false;
      double zeroEpsilon = 0.00001;
      // Snaps any value below 1e-5, including negatives, to exactly 0, and any value within 1e-5
      // of the thickness to exactly the thickness. With thickness 10, both 0.000004 and -0.0000001
      // become 0, and 9.999995 becomes 10.
      for (int depthIdx = 0; depthIdx < unsortedProfileDepths.Count; depthIdx++) {
        if (unsortedProfileDepths[depthIdx] < zeroEpsilon) {
          unsortedProfileDepths[depthIdx] = 0.0;
          zeroDepthFound = true;
        }
        if (Math.Abs(unsortedProfileDepths[depthIdx] - pieceThickness) < zeroEpsilon) {
          unsortedProfileDepths[depthIdx] = pieceThickness;
          thicknessDepthFound = true;
        }
      }
      // Zero and full thickness are always present after these two steps, so there are at least
      // two layers even when no edge has a bevel.
      if (!zeroDepthFound)
        unsortedProfileDepths.Add(0.0);

      if (!thicknessDepthFound)
        unsortedProfileDepths.Add(pieceThickness);

      // copy the list in a more deterministic way
      allProfileDepths = new List<double>();
      // Snapping can turn several entries into the same value, for example two tiny depths both
      // becoming 0, so this pass drops repeats while keeping first-seen order before sorting.
      foreach (double profileDepth in unsortedProfileDepths) {
        if (!allProfileDepths.Contains(profileDepth))
          allProfileDepths.Add(profileDepth);
      }

      // sort depths into ascending order
      allProfileDepths.Sort((x, y) => x.CompareTo(y));

      // Layers are added depth by depth and, within a depth, face by face. With one face, layer
      // index equals depth index.
      allProfiles = new List<List<Loop2D>>();
      for (int depthBevelIdx = 0; depthBevelIdx < allProfileDepths.Count; depthBevelIdx++) {
        double depth = allProfileDepths[depthBevelIdx];

        // A new list is started for every face at every depth, so two faces give two entries per
        // depth.
        foreach (Face2D face in mSolidGeometry.Faces) {
          List<Loop2D> allLoopsAtDepth = new List<Loop2D>();

          foreach (Loop2D loop in face.Loops) {
            // The clone has the same edges at the same indices, so edgeAtDepth is moved while the
            // original edge supplies the undisturbed geometry and bevels.
            Loop2D loopAtDepth = loop.Clone();
            bool isExternalPlate = loop.ProfileType == Profile.ProfileType.ExternalContour;

            for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
              Edge2D edge = loop.Edges[edgeIdx];
              Edge2D edgeAtDepth = loopAtDepth.Edges[edgeIdx];

              // Stays 0 when neither bevel applies at this depth, so unbevelled edges record zero
              // cut-in for the notch logic.
              double profileBevelDistance = 0;
              Bevel2D nearSideBevel = edge.NearsideBevel();
              if (nearSideBevel.IsValid) {
                // fraction of the way along the bevel. 1 if at cope surface (hence the reversing of the ratio, 0 if at the end curve of the bevel)
                double nsDepth = pieceThickness - nearSideBevel.Depth;
                // nsDepth is where the nearside bevel ends. With thickness 10 and a 4 deep
                // nearside bevel, nsDepth is 6: depth 0 gives 0, depth 3 gives 0.5, and depth 6
                // gives 1.
                double fraction = depth / nsDepth;

                // Depth at or past nsDepth (fraction 1 or more) leaves the edge where it is, and
                // so does a negative fraction. Inside the range the fraction is inverted, so depth
                // 0 moves by the full cut-in (factor 1) and depth 3 in the example by half (0.5).
                if (fraction >= 0 && fraction < 1) {
                  // get the displacement vector
                  fraction = 1 - fraction;

                  // Decides which side of the edge the cut-in lies on, based on contour kind and
                  // arc direction. This flag is passed to the bevel helper to get the inner
                  // contour points.
                  bool reversed = false;
                  if (edge is ArcEdge2D) {
                    ArcEdge2D arc = edge as ArcEdge2D;
                    if (isExternalPlate && arc.Direction == CurveDirection.Clockwise) {
                      // clockwise arcs on an external plate need to be adjusted so that they go cut outwards
                      reversed = !reversed;
                    }
                    else if (!isExternalPlate && arc.Direction == CurveDirection.AntiClockwise) {
                      // anticlockwise arcs on a hole or internal plate need to be adjusted so that they go cut inwards
                      reversed = !reversed;
                    }
                  }
                  else if (!isExternalPlate) {
                    // linears on a hole or internal plate need to be reversed so that they go cut inwards
                    reversed = !reversed;
                  }

                  Vector2 beforeStart = edge.StartVertex.Position;
                  Vector2 beforeEnd = edge.EndVertex.Position;
                  Vector2 cutInStart;
                  Vector2 cutInEnd;
                  edge.GetNearsideBevelInnerContourStartEnd(pieceThickness, reversed, out cutInStart, out cutInEnd);
                  // Start and end move by the same factor but along their own cut-in vectors, so
                  // an edge whose two cut-in vectors differ changes direction as well as position.
                  Vector2 startDisplacement = (cutInStart - beforeStart) * fraction;
                  Vector2 endDisplacement = (cutInEnd - beforeEnd) * fraction;

                  // Only the start displacement length is recorded. A farside bevel that also
                  // applies overwrites this value below.
                  profileBevelDistance = startDisplacement.Length;

                  edgeAtDepth.StartVertex.Position += startDisplacement;
                  edgeAtDepth.EndVertex.Position += endDisplacement;
                }
              }

              // fraction of the way along the bevel. 1 if at middle (dpeth is pieceWidth and t = 1) and 0 if at the surface of the cope
              Bevel2D farSideBevel = edge.FarsideBevel();
              if (farSideBevel.IsValid) {
                // calculate the  displacement factor
                double fsDepth = pieceThickness - farSideBevel.Depth; // for a radius 20 at x + 10, this is the depth of the cutoff of the curve
                // fsDepth is where the farside bevel begins. With thickness 10 and a 4 deep
                // farside bevel, fsDepth is 6: depth 8 gives t1 0.5 and depth 10 gives 1.
                double t1 = (depth - fsDepth) / farSideBevel.Depth;

                // The lower limit is strict, so the layer exactly at fsDepth is not moved by the
                // farside bevel, while the full-thickness layer (t1 = 1) is moved by the full
                // cut-in.
                if (t1 > 0 && t1 <= 1) {
                  // get the displacement vector
                  bool reversed = false;
                  if (edge is ArcEdge2D) {
                    ArcEdge2D arc = edge as ArcEdge2D;
                    if (isExternalPlate && arc.Direction == CurveDirection.Clockwise) {
                      // clockwise arcs on an external plate need to be adjusted so that they go cut outwards
                      reversed = !reversed;
                    }
                    else if (!isExternalPlate && arc.Direction == CurveDirection.AntiClockwise) {
                      // anticlockwise arcs on a hole or internal plate need to be adjusted so that they go cut inwards
                      reversed = !reversed;
                    }
                  }
                  else if (!isExternalPlate) {
                    // linears on a hole or internal plate need to be reversed so that they go cut inwards
                    reversed = !reversed;
                  }

                  Vector2 beforeStart = edge.StartVertex.Position;
                  Vector2 beforeEnd = edge.EndVertex.Position;
                  Vector2 cutInStart;
                  Vector2 cutInEnd;
                  edge.GetFarsideBevelInnerContourStartEnd(pieceThickness, reversed, out cutInStart, out cutInEnd);
                  Vector2 startDisplacement = (cutInStart - beforeStart) * t1;
                  Vector2 endDisplacement = (cutInEnd - beforeEnd) * t1;

                  profileBevelDistance = startDisplacement.Length;

                  edgeAtDepth.StartVertex.Position += startDisplacement;
                  edgeAtDepth.EndVertex.Position += endDisplacement;
                }
              }


              // Written for every edge of every layer, including 0 for unbevelled ones.
              // ProcessEdgeIntersect and HandleEdgesNotJoining compare these values across edges
              // and layers.
              edgeAtDepth.mStackedProfileBevelDistance = profileBevelDistance;
            }

            allLoopsAtDepth.Add(loopAtDepth);

          }
          allProfiles.Add(allLoopsAtDepth);
        }
      }

      // Removing zero-length edges can change edge counts per loop. The later steps index edges by
      // position across layers, so layers with equal counts line up edge for edge.
      foreach (List<Loop2D> loops in allProfiles) {
        foreach (Loop2D joinedProfileLoop in loops) {
          joinedProfileLoop.RemoveZeroLengthEdges();
        }
      }


      // now we have a set of profiles ordered by profile depth highest (when we project a vertical line) first and lowest last

      // handle intersecting edges first
      HandleIntersectingEdgesInProfileStack(allProfiles, 0.0001);

      // handle non join-points - this needs to occur after intersecting points so that we know this intersection is the solution
      HandleNonJoinedEdgesInProfileStack(allProfiles, out List<List<Loop2D>> joinedProfiles, 0.0001);
      // The patched copies replace the displaced layers. The original displaced loops may also
      // have been trimmed in place by HandleEdgesNotJoining.
      allProfiles = joinedProfiles;
    }

    /// <summary>
    /// For every edge of every loop in every layer, tests it against its previous and next
    /// neighbour (indices wrap, so edge 0's previous is the last edge). When a crossing is
    /// accepted, both edges' shared endpoints are moved to the crossing point. Edges are processed
    /// in order, so an end moved while handling edge i is already in place when edge i + 1 is
    /// handled.
    /// </summary>
    private void HandleIntersectingEdgesInProfileStack(List<List<Loop2D>> allProfiles, double tolerence) {
      for (int profileIdx = 0; profileIdx < allProfiles.Count; profileIdx++) {
        List<Loop2D> loops = allProfiles[profileIdx];
        for (int loopIdx = 0; loopIdx < loops.Count; loopIdx++) {
          Loop2D joinedLoop = loops[loopIdx];
          for (int edgeIdx = 0; edgeIdx < joinedLoop.Edges.Count; edgeIdx++) {
            // With 4 edges, edge 0 pairs with 3 and 1, and edge 3 pairs with 2 and 0.
            int prevEdgeIdx = edgeIdx == 0 ? joinedLoop.Edges.Count - 1 : edgeIdx - 1;
            int nextEdgeIdx = (edgeIdx + 1) % joinedLoop.Edges.Count;

            Edge2D prevEdge = joinedLoop.Edges[prevEdgeIdx];
            Edge2D edge = joinedLoop.Edges[edgeIdx];
            Edge2D nextEdge = joinedLoop.Edges[nextEdgeIdx];

            ProcessEdgeIntersect(edge, prevEdge, true, tolerence, out bool prevEdgeIntersect, out Vector2 prevEdgeIntersectPos);
            ProcessEdgeIntersect(edge, nextEdge, false, tolerence, out bool nextEdgeIntersect, out Vector2 nextEdgeIntersectPos);
            // Moves both the start of this edge and the end of the previous one, so the corner
            // stays closed even if the two edges held separate vertex objects.
            if (prevEdgeIntersect) {
              edge.StartVertex.Position = prevEdgeIntersectPos;
              prevEdge.EndVertex.Position = prevEdgeIntersectPos;
            }
            if (nextEdgeIntersect) {
              edge.EndVertex.Position = nextEdgeIntersectPos;
              nextEdge.StartVertex.Position = nextEdgeIntersectPos;
            }

          }
        }
      }
    }

    /// <summary>
    /// Decides whether two adjacent edges may be trimmed or extended to meet at their carrier
    /// intersection. The result depends on edge kinds and on Solid3D.msBevelsCutStrict.
    /// </summary>
    private void ProcessEdgeIntersect(Edge2D thisEdge, Edge2D otherEdge, bool otherIsPrevious, double tolerence, out bool edgesIntersect, out Vector2 intersectionPos) {
      edgesIntersect = false;
      intersectionPos = Vector2.Zero;

      // The earlier edge in loop order is always passed first, so the point picked is the one
      // nearest that edge's end, which is the shared corner.
      bool foundIntersectionPos = otherIsPrevious ? EdgeToFollowingEdgeIntersection(otherEdge, thisEdge, out intersectionPos) : EdgeToFollowingEdgeIntersection(thisEdge, otherEdge, out intersectionPos);
      if (foundIntersectionPos) {
        // Non-strict mode: two arcs must both contain the point, an arc and a line only need the
        // arc to contain it, and two lines accept it if either line segment contains it.
        if (!Solid3D.msBevelsCutStrict) {
          bool thisEdgeIsArc = thisEdge is ArcEdge2D;
          bool otherEdgeIsArc = otherEdge is ArcEdge2D;
          if (thisEdgeIsArc && otherEdgeIsArc) {
            // if they are both arcs then each bevel can stay on their respective arcs if they do cross
            edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
            edgesIntersect = edgesIntersect && otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
          }
          else if (thisEdgeIsArc) {
            // move the linear if the arc would be cut by bevel on the linear
            edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
          }
          else if (otherEdgeIsArc) {
            // move the linear if the arc would be cut by bevel on the linear
            edgesIntersect = otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
          }
          else {
            // both linears then move one of them if the point actually crosses the edge (not the line)
            edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
            edgesIntersect = edgesIntersect || otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
          }
        }
        else {
          // only adjust bevels if they cross - which may move over the other edge
          double profileDepthChangeDueToBevel = (otherEdge.mStackedProfileBevelDistance - thisEdge.mStackedProfileBevelDistance);
          if (profileDepthChangeDueToBevel <= tolerence) {
            // if otherEdge's depth change is greater than thisEdges's then intersectPoint can simply be used
            // else we have to mode the edge along its normal to satisfy the bevel

            edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
            edgesIntersect = edgesIntersect && otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
          }
        }
      }
    }

    /// <summary>
    /// Runs two passes. The first finds every corner whose previous edge end and this edge start
    /// are further apart than the tolerance, and asks HandleEdgesNotJoining for filler edges. It
    /// also records, per loop and edge index, the largest filler count across all layers. The
    /// second pass rebuilds each loop, inserting exactly that many edges before each original edge
    /// and padding with zero-length dummies, so matching indices mean the same place on every
    /// layer.
    /// </summary>
    private void HandleNonJoinedEdgesInProfileStack(List<List<Loop2D>> allProfiles, out List<List<Loop2D>> joinedProfiles, double tolerence) {
      List<List<List<NotchEdgesToAdd>>> notchProfiles = new List<List<List<NotchEdgesToAdd>>>();
      // Indexed by loop index and edge index, shared across all layers. This assumes loop i at one
      // depth is the same loop as loop i at every other depth, which the layer construction order
      // provides.
      List<List<int>> edgeCountsPerDepth = new List<List<int>>();

      for (int profileIdx = 0; profileIdx < allProfiles.Count; profileIdx++) {
        List<Loop2D> loops = allProfiles[profileIdx];
        notchProfiles.Add(new List<List<NotchEdgesToAdd>>());
        for (int loopIdx = 0; loopIdx < loops.Count; loopIdx++) {

          Loop2D joinedLoop = loops[loopIdx];
          notchProfiles[profileIdx].Add(new List<NotchEdgesToAdd>());
          if (loopIdx >= edgeCountsPerDepth.Count) {
            edgeCountsPerDepth.Add(new List<int>());
          }

          for (int edgeIdx = 0; edgeIdx < joinedLoop.Edges.Count; edgeIdx++) {
            int prevEdgeIdx = edgeIdx == 0 ? joinedLoop.Edges.Count - 1 : edgeIdx - 1;
            int nextEdgeIdx = (edgeIdx + 1) % joinedLoop.Edges.Count;
            Edge2D prevEdge = joinedLoop.Edges[prevEdgeIdx];
            Edge2D edge = joinedLoop.Edges[edgeIdx];
            Edge2D nextEdge = joinedLoop.Edges[nextEdgeIdx];

            // Only the join into this edge is tested. The join out of it is tested when the next
            // edge is visited, so each corner is checked once per layer.
            bool joinedOK = (prevEdge.EndVertex.Position - edge.StartVertex.Position).Length <= tolerence;

            NotchEdgesToAdd notchEdgesToAdd = new NotchEdgesToAdd();
            // A corner that already joins still gets an empty NotchEdgesToAdd, so every edge index
            // has an entry for the second pass.
            if (!joinedOK) {
              HandleEdgesNotJoining(profileIdx, loopIdx, prevEdgeIdx, edgeIdx, allProfiles, tolerence, out notchEdgesToAdd);
            }
            notchProfiles[profileIdx][loopIdx].Add(notchEdgesToAdd);
            // The first layer to reach an edge index creates the entry. Later layers can only
            // raise it, so the value ends as the maximum filler count for that corner over all
            // layers.
            if (edgeIdx >= edgeCountsPerDepth[loopIdx].Count) {
              edgeCountsPerDepth[loopIdx].Add(notchEdgesToAdd.mEdges.Count);
            } else if (edgeCountsPerDepth[loopIdx][edgeIdx] < notchEdgesToAdd.mEdges.Count) {
              edgeCountsPerDepth[loopIdx][edgeIdx] = notchEdgesToAdd.mEdges.Count;
            }
          }
        }
      }


      // duplicate the loops resulting from the above calls
      joinedProfiles = new List<List<Loop2D>>();
      // Example: if edge 3 needs two notch edges at depth 0 and none at depth 6, both rebuilt
      // loops get two edges before edge 3. At depth 6 they are zero-length edges at edge 3's
      // start.
      for (int profileIdx = 0; profileIdx < allProfiles.Count; profileIdx++) {
        List<Loop2D> loops = allProfiles[profileIdx];

        joinedProfiles.Add(new List<Loop2D>());

        for (int loopIdx = 0; loopIdx < loops.Count; loopIdx++) {
          Loop2D joinedLoop = loops[loopIdx];

          // Cloning and then clearing gives a loop of the same kind with an empty edge list to
          // rebuild into.
          Loop2D joinedProfileLoop = joinedLoop.Clone();
          joinedProfileLoop.Edges.Clear();

          for (int edgeIdx = 0; edgeIdx < joinedLoop.Edges.Count; edgeIdx++) {
            int numEdgesForDepth = edgeCountsPerDepth[loopIdx][edgeIdx];
            NotchEdgesToAdd notchEdgesToAdd = notchProfiles[profileIdx][loopIdx][edgeIdx];

            // The real filler edges for this layer come first, and dummies fill the rest up to the
            // shared count.
            for (int idx = 0; idx < numEdgesForDepth; idx++) {
              if (idx < notchEdgesToAdd.mEdges.Count) {
                // add the join edge for this depth
                joinedProfileLoop.Edges.Add(notchEdgesToAdd.mEdges[idx]);
              }
              else {
                // add a dummy edge
                Vertex2D dummyVertex = new Vertex2D(joinedLoop.Edges[edgeIdx].StartVertex.Position);
                // The same vertex object is used for both ends, so the dummy has zero length and
                // sits exactly at the original edge's start.
                joinedProfileLoop.Edges.Add(new Edge2D(dummyVertex, dummyVertex, new Bevel2D(), new Bevel2D()));
              }
            }

            // add the original edge
            joinedProfileLoop.Edges.Add(joinedLoop.Edges[edgeIdx].Clone());
          }

          joinedProfiles[profileIdx].Add(joinedProfileLoop);
        }
      }
    }

    /// <summary>
    /// Builds the edges that close the gap between badEdge0's end and badEdge1's start on one
    /// layer. Non-strict mode returns a single straight bridge. Strict mode builds a notch through
    /// a corner point taken from the layer where these edges are cut in least, and may trim
    /// badEdge0 or badEdge1 in place when the notch crosses them.
    /// </summary>
    private void HandleEdgesNotJoining(int badProfileIndex, int badLoopIndex, int badEdgeIndex0, int badEdgeIndex1, List<List<Loop2D>> allProfiles, double tolerence, out NotchEdgesToAdd edgesToAdd) {
      edgesToAdd = new NotchEdgesToAdd();
      Loop2D badLoop = allProfiles[badProfileIndex][badLoopIndex];
      Edge2D badEdge0 = badLoop.Edges[badEdgeIndex0];
      Edge2D badEdge1 = badLoop.Edges[badEdgeIndex1];

      // options to joining the edges are
      // make a linear from one end of the "bad" edge to the other
      // extending both out until they connect
      // extending one out until it connects with the other

      if (!Solid3D.msBevelsCutStrict) {
        // New vertices are made from the current positions, so the bridge does not share vertex
        // objects with the edges it connects.
        Vertex2D v0 = new Vertex2D(badEdge0.EndVertex.Position);
        Vertex2D v1 = new Vertex2D(badEdge1.StartVertex.Position);
        Edge2D addedEdge = new Edge2D(v0, v1, new Bevel2D(), new Bevel2D());
        edgesToAdd.mEdges.Add(addedEdge);

        return;
      }

      Edge2D notch0 = null;
      Edge2D notch1 = null;
      Edge2D bestNotch = null;

      // use the edges that stick out as far as possible
      Vector2 bestNotchPosition = Vector2.Zero;
      // Starting at MaxValue makes the first layer always set a candidate. The strict less-than
      // keeps the earliest layer on ties.
      double bestNotchProfileBevelDistance = double.MaxValue;
      // Scans the same loop and edge indices on every layer, comparing the recorded cut-in of both
      // edges. The smallest cut-in gives the corner: badEdge0's end or badEdge1's start on that
      // layer.
      for (int depthIdx = 0; depthIdx < allProfiles.Count; depthIdx++) {
        List<Loop2D> loops = allProfiles[depthIdx];
        Loop2D loop = loops[badLoopIndex];
        if (loop.Edges[badEdgeIndex0].mStackedProfileBevelDistance < bestNotchProfileBevelDistance) {
          bestNotchProfileBevelDistance = loop.Edges[badEdgeIndex0].mStackedProfileBevelDistance;
          bestNotchPosition = loop.Edges[badEdgeIndex0].EndVertex.Position;
        }
        if (loop.Edges[badEdgeIndex1].mStackedProfileBevelDistance < bestNotchProfileBevelDistance) {
          bestNotchProfileBevelDistance = loop.Edges[badEdgeIndex1].mStackedProfileBevelDistance;
          bestNotchPosition = loop.Edges[badEdgeIndex1].StartVertex.Position;
        }
      }

      // The notch runs from badEdge0's end to the chosen corner (notch0), then from the corner to
      // badEdge1's start (notch1).
      Vertex2D bestNotchVertex = new Vertex2D(bestNotchPosition);
      Vertex2D v0Vertex = new Vertex2D(badEdge0.EndVertex.Position);
      Vertex2D v1Vertex = new Vertex2D(badEdge1.StartVertex.Position);
      notch0 = new Edge2D(v0Vertex, bestNotchVertex, new Bevel2D(), new Bevel2D());

      notch1 = new Edge2D(bestNotchVertex, v1Vertex, new Bevel2D(), new Bevel2D());

      Vector2 bestNotchIntersectPoint = Vector2.Zero;
      // When notch0 actually crosses badEdge1 within both extents, badEdge1's start is pulled back
      // to the crossing. notch0 is then replaced by a single edge up to that point, provided the
      // move is larger than the tolerance.
      if (EdgeToFollowingEdgeIntersection(notch0, badEdge1, out bestNotchIntersectPoint) && badEdge1.PointOnEdgeAndWithinExtents(bestNotchIntersectPoint, tolerence) && notch0.PointOnEdgeAndWithinExtents(bestNotchIntersectPoint, tolerence)) {
        // adjust notch1 and notch0 to fit with bad0
        if ((bestNotchIntersectPoint - badEdge1.StartVertex.Position).Length > tolerence) {
          // This moves a vertex of an edge held in allProfiles, so the trim carries into the clone
          // taken by the second pass of HandleNonJoinedEdgesInProfileStack.
          badEdge1.StartVertex.Position = bestNotchIntersectPoint;
          v1Vertex = new Vertex2D(badEdge1.StartVertex.Position);
          notch1 = new Edge2D(bestNotchVertex, v1Vertex, new Bevel2D(), new Bevel2D());
          bestNotch = new Edge2D(v0Vertex, new Vertex2D(bestNotchIntersectPoint), new Bevel2D(), new Bevel2D());
        }
      }

      // Same test the other way round, between notch1 and badEdge0. If both tests succeed, this
      // one wins and the single edge runs directly between the two adjusted endpoints.
      if (EdgeToFollowingEdgeIntersection(notch1, badEdge0, out bestNotchIntersectPoint) && badEdge0.PointOnEdgeAndWithinExtents(bestNotchIntersectPoint, tolerence) && notch1.PointOnEdgeAndWithinExtents(bestNotchIntersectPoint, tolerence)) {
        // adjust notch1 and notch0 to fit with bad1
        if ((bestNotchIntersectPoint - badEdge0.EndVertex.Position).Length > tolerence) {
          // Like the trim above, this changes the layer's stored edge, and the caller clones it
          // later.
          badEdge0.EndVertex.Position = bestNotchIntersectPoint;
          v0Vertex = new Vertex2D(badEdge0.EndVertex.Position);
          notch0 = new Edge2D(v0Vertex, bestNotchVertex, new Bevel2D(), new Bevel2D());
          bestNotch = new Edge2D(v0Vertex, v1Vertex, new Bevel2D(), new Bevel2D());
        }
      }



      // A successful trim needs only one connecting edge. Otherwise the two-edge notch through the
      // corner point is returned.
      if (bestNotch != null) {
        edgesToAdd.mEdges.Add(bestNotch);
        return;
      }
      edgesToAdd.mEdges.Add(notch0);
      edgesToAdd.mEdges.Add(notch1);
    }

    private void AddDebugMarkerToWorld(Vector2 profilePos2D, double depth, Color color) {
    }

    /// <summary>
    /// Intersects the carrier curves of two edges: the full circle of an arc and the infinite line
    /// of a linear edge. Of two circle crossings, the one nearer e1's end vertex is returned,
    /// because that is where e1 meets the following edge. For arcs the point may lie outside the
    /// arc's sweep, so callers check extents with PointOnEdgeAndWithinExtents.
    /// </summary>
    private bool EdgeToFollowingEdgeIntersection(Edge2D e1, Edge2D e2, out Vector2 intersectPoint) {
      bool intersectFound = false;
      double tolerence = POSITION_TOLERENCE;
      intersectPoint = Vector2.Zero;
      Vector2 e1Start = e1.StartVertex.Position;
      Vector2 e1End = e1.EndVertex.Position;
      Vector2 e2Start = e2.StartVertex.Position;
      Vector2 e2End = e2.EndVertex.Position;

      double tAlongEdge0, tAlongEdge1;
      ArcEdge2D e1Arc = null, e2Arc = null;
      Vector2 nextEdgePoint = Vector2.Zero, nextEdgeDirection = Vector2.Zero;

      // When only one edge is an arc, that arc is always held in e1Arc and the line is described
      // by a point and unit direction. The distance test below still measures from the real e1's
      // end.
      if (e1 is ArcEdge2D && e2 is ArcEdge2D) {
        e1Arc = e1 as ArcEdge2D;
        e2Arc = e2 as ArcEdge2D;
      }
      else if (e1 is ArcEdge2D) {
        e1Arc = e1 as ArcEdge2D;

        nextEdgePoint = e2Start; nextEdgeDirection = (e2End - e2Start).GetNormalizedCopy();
      }
      else if (e2 is ArcEdge2D) {
        e1Arc = e2 as ArcEdge2D;

        nextEdgePoint = e1Start; nextEdgeDirection = (e1End - e1Start).GetNormalizedCopy();
      }

      if (e1Arc != null && e2Arc == null) {
        Vector2 point0, point1;
        if (Functions.LineIntersectsWithCircle(nextEdgePoint, nextEdgeDirection, e1Arc.Centre, e1Arc.Radius, out point0, out point1)) {
          // Example: crossings at 0.2 and 15 from e1's end pick the 0.2 point.
          intersectPoint = (point0 - e1End).Length < (point1 - e1End).Length ? point0 : point1;
          intersectFound = true;
        }
      }
      else if (e1Arc != null && e2Arc != null) {
        Vector2 point0, point1;
        if (Functions.CircleIntersectsWithCircle(e1Arc.Centre, e1Arc.Radius, e2Arc.Centre, e2Arc.Radius, out point0, out point1)) {
          intersectPoint = (point0 - e1End).Length < (point1 - e1End).Length ? point0 : point1;
          intersectFound = true;
        }
      }
      else if (Functions.LineLineIntersectionFractions2D(e1Start, e1End, e2Start, e2End, out tAlongEdge0, out tAlongEdge1, tolerence)) {
        // The line-line fraction is taken along e1, so the point is e1Start plus that fraction of
        // e1's vector. For example, e1 from (0,0) to (10,0) and a vertical e2 at x = 12 give
        // fraction 1.2 and point (12, 0).
        intersectPoint = e1Start + (e1End - e1Start) * tAlongEdge0;
        intersectFound = true;
      }

      return intersectFound;
    }

    /// <summary>
    /// Returns deep copies of every loop of every face, so callers can edit the result without
    /// touching mSolidGeometry. No depth-dependent change is made here.
    /// </summary>
    public List<Loop2D> GetLoopsAtDepth(double Depth) {
      List<Loop2D> loops = new List<Loop2D>();

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          Loop2D newLoop = loop.Clone();

          loops.Add(newLoop);
        }
      }

      return loops;

    }

    /// <summary>
    /// Returns the live loop objects, so edits through this list change mSolidGeometry directly.
    /// </summary>
    public List<Loop2D> GetProfileLoops() {
      List<Loop2D> loops = new List<Loop2D>();

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          loops.Add(loop);
        }
      }

      return loops;
    }

    /// <summary>
    /// Faces are kept but emptied, so later loops can be added back to the same faces.
    /// </summary>
    public void RemoveAllProfileLoops() {
      List<Loop2D> loops = new List<Loop2D>();

      foreach (Face2D face in mSolidGeometry.Faces) {
          face.Loops.Clear();
      }
    }


    /// <summary>
    /// Returns live references to every external contour loop, in face and loop order.
    /// </summary>
    public List<Loop2D> GetExternalProfileLoops() {
      List<Loop2D> loops = new List<Loop2D>();

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          if (loop.ProfileType == Profile.ProfileType.ExternalContour)
            loops.Add(loop);
        }
      }

      return loops;
    }

    /// <summary>
    /// Finds the external loop reaching furthest toward one side: smallest X for Left, largest X
    /// for Right, smallest Y for Top, largest Y for Bot. The running extreme is shared across
    /// loops, and a loop is taken when one of its vertices equals that extreme at the time it is
    /// visited. The last such loop wins, and null is returned when there are no external loops.
    /// </summary>
    public Loop2D GetExternalProfileLoop(ProfileSide alignSide) {
      Loop2D alignLoop = null;
      // Left and Top track a minimum, and Right and Bot a maximum, so Top here means the smallest
      // Y.
      double currentPos = alignSide == ProfileSide.Left || alignSide == ProfileSide.Top ? double.MaxValue : double.MinValue;

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          if (loop.ProfileType == Profile.ProfileType.ExternalContour) {
            bool foundEdgeOnAlignSide = false;
            foreach (Edge2D edge in loop.Edges) {
              if (alignSide == ProfileSide.Left) {
                currentPos = Math.Min(currentPos, edge.StartVertex.Position.X);
                currentPos = Math.Min(currentPos, edge.EndVertex.Position.X);
                // Exact equality works because currentPos was just produced by Math.Min from one
                // of these same coordinates. A later loop with min X 50, after one with min X 0,
                // is therefore not taken.
                foundEdgeOnAlignSide |= currentPos == edge.StartVertex.Position.X || currentPos == edge.EndVertex.Position.X;
              }
              else if (alignSide == ProfileSide.Right) {
                currentPos = Math.Max(currentPos, edge.StartVertex.Position.X);
                currentPos = Math.Max(currentPos, edge.EndVertex.Position.X);
                foundEdgeOnAlignSide |= currentPos == edge.StartVertex.Position.X || currentPos == edge.EndVertex.Position.X;
              }
              else if (alignSide == ProfileSide.Top) {
                currentPos = Math.Min(currentPos, edge.StartVertex.Position.Y);
                currentPos = Math.Min(currentPos, edge.EndVertex.Position.Y);
                foundEdgeOnAlignSide |= currentPos == edge.StartVertex.Position.Y || currentPos == edge.EndVertex.Position.Y;
              }
              else if (alignSide == ProfileSide.Bot) {
                currentPos = Math.Max(currentPos, edge.StartVertex.Position.Y);
                currentPos = Math.Max(currentPos, edge.EndVertex.Position.Y);
                foundEdgeOnAlignSide |= currentPos == edge.StartVertex.Position.Y || currentPos == edge.EndVertex.Position.Y;
              }
            }
            // A loop visited earlier that also matched is replaced, so when two loops share the
            // extreme the later one is returned.
            if (foundEdgeOnAlignSide)
              alignLoop = loop;
          }
        }
      }

      return alignLoop;
    }

    /// <summary>
    /// Strict less-than against POSITION_TOLERENCE, so a difference of exactly 1e-6 is not within.
    /// </summary>
    private bool PosWithinTolerence(double a, double b) {
      return Math.Abs(a - b) < POSITION_TOLERENCE;
    }

    private bool PosWithinTolerence(double a, double b, double tolerence) {
      return Math.Abs(a - b) < tolerence;
    }

    /// <summary>
    /// Compares the angles of two directions and is true when they differ by less than
    /// PARALLEL_TOLERENCE_DEGREES. A zero-length input gives NaN after normalising, so the
    /// comparison is false; FindEdge treats very short edges as suitable before calling this.
    /// </summary>
    private bool DirWithinTolerence(Vector2 v1, Vector2 v2) {
      v1 *= 1.0 / v1.Length;
      v2 *= 1.0 / v2.Length;

      // Atan2 is called with X first, so angles are measured from the Y axis. Since both vectors
      // use the same convention, the difference is still the angle between them.
      double d0 = Math.Atan2(v1.X, v1.Y);
      double d1 = Math.Atan2(v2.X, v2.Y);

      // Opposite directions differ by about 180 degrees and fail, so the caller's dir selects both
      // axis and sense.
      return Math.Abs((d0-d1) * (180.0/Math.PI)) < PARALLEL_TOLERENCE_DEGREES;
    }

    /// <summary>
    /// Returns the index of an edge with an end on the horizontal line y = axisPos, running along
    /// dir or very short. Among several, it picks the one furthest toward alignSide. Tolerances are
    /// tried from tightest to loosest and the search stops at the first tolerance that finds any
    /// edge; -1 means none was found even at the loosest.
    /// </summary>
    private int FindEdge(Loop2D profileLoop, ProfileSide alignSide, Vector2 dir, double axisPos) {
      int edgeIdx = -1;
      double bestAlignPos = 0;

      // use small and then larger tolerences
      double[] tolerences = new double[] {
                POSITION_TOLERENCE,
                0.00001,
                0.0001,
                0.001,
                PARALLEL_TOLERENCE_DEGREES,
                MINIMUMSCRIBEHEIGHT
            };
      // Edges shorter than this have no reliable direction, so they are accepted on position
      // alone.
      double TOLLERENCE_EDGELENGTH = 0.0001;

      int toleranceIdx = 0;
      // Example: an edge whose end lies at y = 0.004 against axisPos 0 fails the first four
      // tolerances and is found on the fifth (0.01).
      while (edgeIdx == -1 && toleranceIdx < tolerences.Length) {
        double TOLLERENCE = tolerences[toleranceIdx++];
        for (int edgeIdxNr = 0; edgeIdxNr < profileLoop.Edges.Count; edgeIdxNr++) {
          Edge2D edge = profileLoop.Edges[edgeIdxNr];
          Vector2 start = edge.StartVertex.Position;
          Vector2 end = edge.EndVertex.Position;

          // Coordinates are clamped into 0..size, so geometry lying slightly outside the face,
          // such as y = -0.00002, is tested as if it were on the boundary.
          start.X = Math.Min(start.X, mProfileSize.X);
          start.Y = Math.Min(start.Y, mProfileSize.Y);
          start.X = Math.Max(start.X, 0);
          start.Y = Math.Max(start.Y, 0);

          end.X = Math.Min(end.X, mProfileSize.X);
          end.Y = Math.Min(end.Y, mProfileSize.Y);
          end.X = Math.Max(end.X, 0);
          end.Y = Math.Max(end.Y, 0);

          bool suitable = false;

          // Either end on the axis is enough, so an edge that only touches the axis at one end
          // still qualifies.
          if (PosWithinTolerence(start.Y, axisPos, TOLLERENCE ) || PosWithinTolerence(end.Y, axisPos, TOLLERENCE)) {
            Vector2 edgeDir = end - start;
            // For an edge that is not short, the direction must match dir to within
            // PARALLEL_TOLERENCE_DEGREES.
            if (edgeDir.Length < TOLLERENCE_EDGELENGTH) {
              suitable = true;
            }
            else {
              suitable = DirWithinTolerence(edgeDir, dir);
            }
            if (suitable) {
              double minEdgeX = start.X < end.X ? start.X : end.X;
              double maxEdgeX = start.X > end.X ? start.X : end.X;
              double minEdgeY = start.Y < end.Y ? start.Y : end.Y;
              double maxEdgeY = start.Y > end.Y ? start.Y : end.Y;

              // The first suitable edge is taken and its extent on the align side becomes the
              // value that later candidates must beat or tie.
              if (edgeIdx == -1) {
                edgeIdx = edgeIdxNr;
                if (alignSide == ProfileSide.Left) {
                  bestAlignPos = minEdgeX;
                }
                else if (alignSide == ProfileSide.Right) {
                  bestAlignPos = maxEdgeX;
                }
                else if (alignSide == ProfileSide.Top) {
                  bestAlignPos = minEdgeY;
                }
                else if (alignSide == ProfileSide.Bot) {
                  bestAlignPos = maxEdgeY;
                }
              }
              else if (alignSide == ProfileSide.Left && minEdgeX <= bestAlignPos) {
                // On a tie in X, adjacency decides. On axis 0, a candidate directly after the
                // current best wins; on the other axis, one directly before it. Example: best edge
                // 5, candidate edge 6 with the same min X on axis 0, so edge 6 is taken. Wrapping
                // between the last and first index counts as adjacent.
                if (minEdgeX == bestAlignPos) {
                  // check above and below - one will be part of the other loop
                  bool aboveEdge = axisPos == 0;
                  // Adjacency is judged against the current best index, so it depends on scan
                  // order.
                  bool nextEdge = edgeIdxNr == edgeIdx + 1 || (edgeIdxNr == 0 && edgeIdx == profileLoop.Edges.Count - 1);
                  bool prevEdge = edgeIdxNr == edgeIdx - 1 || (edgeIdxNr == profileLoop.Edges.Count - 1 && edgeIdx == 0);

                  if ((aboveEdge && nextEdge) || (!aboveEdge && prevEdge)) {
                    // we trust that this is the part of the loop below
                    edgeIdx = edgeIdxNr;
                    bestAlignPos = minEdgeX;
                  }
                }
                else {
                  // this edge is the closest round to the left
                  edgeIdx = edgeIdxNr;
                  bestAlignPos = minEdgeX;
                }
              }
              else if (alignSide == ProfileSide.Right && maxEdgeX >= bestAlignPos) {
                // Same tie rule for Right, with axisPos equal to sizeY treated like axis 0 on the
                // Left.
                if (maxEdgeX == bestAlignPos) {
                  // check above and below - one will be part of the other loop
                  bool belowEdge = axisPos == mProfileSize.Y;
                  bool nextEdge = edgeIdxNr == edgeIdx + 1 || (edgeIdxNr == 0 && edgeIdx == profileLoop.Edges.Count - 1);
                  bool prevEdge = edgeIdxNr == edgeIdx - 1 || (edgeIdxNr == profileLoop.Edges.Count - 1 && edgeIdx == 0);

                  if ((belowEdge && nextEdge) || (!belowEdge && prevEdge)) {
                    // we trust that this is the part of the loop below
                    edgeIdx = edgeIdxNr;
                    bestAlignPos = maxEdgeX;
                  }
                }
                else {
                  edgeIdx = edgeIdxNr;
                  bestAlignPos = maxEdgeX;
                }
              }
              else if (alignSide == ProfileSide.Top && minEdgeY <= bestAlignPos) {
                // Top and Bot have no tie rule; the less-or-equal comparison lets the last tying
                // edge win.
                edgeIdx = edgeIdxNr;
                bestAlignPos = minEdgeY;
              }
              else if (alignSide == ProfileSide.Bot && maxEdgeY >= bestAlignPos) {
                edgeIdx = edgeIdxNr;
                bestAlignPos = maxEdgeY;
              }
            }
          }
        }
      }
      // Returns -1 only when no tolerance in the list found a suitable edge.
      return edgeIdx;
    }

    /// <summary>
    /// True as soon as any internal contour loop has an edge that intersects any of the given
    /// edges.
    /// </summary>
    public bool EdgesIntersectAnyInnerProfile(List<Edge2D> edges) {
      bool intersectsAnyInnerProfile = false;

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          if (loop.ProfileType == Profile.ProfileType.InteralContour && EdgesIntersectLoop(edges, loop)) {
            intersectsAnyInnerProfile = true;
            break;
          }
        }
      }

      return intersectsAnyInnerProfile;
    }

    public bool IsAnyInnerProfileFullyOnSideOfEdges(ProfileSide side, List<Edge2D> edges) {
      bool fullyOnSide = false;

      bool intersects = EdgesIntersectAnyInnerProfile(edges);

      return fullyOnSide;
    }

    /// <summary>
    /// Tests every loop edge against every given edge with zero tolerance. One intersection is
    /// enough to return true.
    /// </summary>
    public bool EdgesIntersectLoop(List<Edge2D> edges, Loop2D loop) {
      bool clash = false;
      double tolerence = 0;
      for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
        Edge2D edge = loop.Edges[edgeIdx];
        foreach (Edge2D edgeToFit in edges) {
          Vector2[] points = null;
          if (edgeToFit.IntersectsWith(edge, out points, tolerence)) {
            clash = true;
            break;
          }
        }
      }

      return clash;
    }

    /// <summary>
    /// Supports only Left and Right and throws for any other side. Left searches the external loop
    /// for a leftward edge on y = 0, and Right for a rightward edge on y = sizeY. The index
    /// returned is the edge after the one found, and false is returned when there is no external
    /// loop or no such edge.
    /// </summary>
    public bool FindCopeFirstEdgeIndex(ProfileSide side, out Loop2D profileLoop, out int index) {
      index = -1;

      if (side == ProfileSide.Left || side == ProfileSide.Right) {
        profileLoop = GetExternalProfileLoop(side);
        if (profileLoop != null) {
          // just remember, an "edge" looks like this: edgeIdx -> position
          //               __________D
          //              |
          //    edgeIdx   |edgeIdx+1
          //   A _________|
          //            B   C
          // an edge's normal is anti-clockwise about its vector
          // if a profile's loops are stored clockwise then an edge's normal points outwards from the profile

          // so for the left profile, we want the vector (starting at edgeIdx and ending at edgeIdx+1)
          //               __________D , B->D
          //              |
          //      dir==X  |dir==X        
          //   A -------->|
          //           X  B   C,  A->B
          // to be pointing generally in the positive X direction (as it's a left profile going round the piece clockwise)
          // and for the right profile, we want the vector (starting at edgeIdx and ending at edgeIdx+1)
          //               __________D , B->D
          //              |
          //     dir==<X  |dir==<X        
          // <------------|
          //          <X  B   C ,  A->B
          // to be pointing generally in the negative X direction (as it's a right profile going round the piece clockwise)

          // for a left profile, the first edge we're interested in is a vertical edge on the x==0 axis,
          // heading towards a larger X coordinate as you go up the piece (remember it's going clockwise) as figure B,C above. A is at a lower X coord that the both B and C.
          // so we search for an edge with start and end axis < than X
          // we choose the one which is not at the bottom of the piece, so that if external profile is C shape, and exists at the root radius (for example), then we
          // don't accidentally select that lower edge.

          // we could be clever and check the normal of the edge, but there have been occasions when edges have been broken into segements and the joins don't have vertices
          // and these joins have been considered as edges so we get failures - possibly not ever in a !single piece! - but in terms of individual edges, by not being strict.


          if (side == ProfileSide.Left) {
            // These are the opposite direction and axis to FindCopeLastEdgeIndex, so the first and
            // last searches find different edges of the same loop.
            index = FindEdge(profileLoop, side, new Vector2(-1, 0), 0);
          }
          else if (side == ProfileSide.Right) {
            index = FindEdge(profileLoop, side, new Vector2(1, 0), mProfileSize.Y);
          }

          // Example: with 8 edges, a found index of 7 becomes 0 and 3 becomes 4.
          if (index != -1) {
            // increment the edge idx and wrap it round if required to ensure that the end Y position and the profiles vertices are joined 
            // without breaking or adding a connection edge
            index = (index + 1) % profileLoop.Edges.Count;
          }
        }
      }
      else {
        // profileLoop is not assigned on this path, which is allowed only because the method
        // throws.
        throw new Exception("FindCopeFirstEdgeIndex - unsupported side: " + side.ToString());
      }

      return index != -1;
    }

    /// <summary>
    /// Mirror of FindCopeFirstEdgeIndex. Left searches rightward on y = sizeY and Right searches
    /// leftward on y = 0. The index returned is the edge before the one found, wrapping at 0, and
    /// Top or Bot throws.
    /// </summary>
    public bool FindCopeLastEdgeIndex(ProfileSide side, out Loop2D profileLoop, out int index) {
      index = -1;

      if (side == ProfileSide.Left || side == ProfileSide.Right) {
        profileLoop = GetExternalProfileLoop(side);
        if (profileLoop != null) {
          // we'll have made our copes so that the end is at X = feature size. 
          // the right edge of the feature is >  the left edge except where the shape narrows, and we want the smaller of the two edges for the left cope
          //		[edge3]	
          //		   |
          //		   |
          //	 [edge2]|
          //      |
          // [edge1]|
          //        | [loopIdx1]
          //		    |
          //        |[edge0] 
          //        |_____
          // [Loop0]		[edge2]
          // we want to find all the edges in the loop that cross the axis x=feature size and choose the first edge found with the largest minimum X extent.
          // so in the figure above, edge2 would be chosen as it has a greater minimum X than edge1.
          //
          // for the right profile, we want the smaller of the two edges on the X axis closest to x==0
          //        ________[edge3]
          //       |        |
          //       |        |
          //	     |   [edge2]
          //       |        |
          // [edge1]        |
          //          [loopIdx1]
          //       |        |
          //       |[edge0] 
          //       |_____ 
          // [Loop0]        
          // we want to find all the edges in the loop that cross the axis x=0
          // so in the figure above, edge1 would be chosen as it has a smaller minimum X than edge2.
          // or [edge0] having a smaller X extent than [edge2]
          if (side == ProfileSide.Left) {
            // The axis here is sizeY for Left, where FindCopeFirstEdgeIndex used 0.
            index = FindEdge(profileLoop, side, new Vector2(1, 0), mProfileSize.Y);
          }
          else if (side == ProfileSide.Right) {
            index = FindEdge(profileLoop, side, new Vector2(-1, 0), 0);
          }

          // Example: with 8 edges, 0 becomes 7 and 5 becomes 4. The modulo in the else branch
          // never changes the value, since index - 1 is already in range there.
          if (index != -1) {
            // decrement the edge idx and wrap it round if required to ensure that the end Y position and the profiles vertices are joined 
            // without breaking or adding a connection edge
            if (index == 0)
              index = profileLoop.Edges.Count - 1;
            else
              index = (index - 1) % profileLoop.Edges.Count;
          }

        }
      }
      else {
        throw new Exception("FindCopeLastEdgeIndex - unsupported side: " + side.ToString());
      }

      return index != -1;
    }

    /// <summary>
    /// Moves coordinates along one axis, X for XAxis and Y otherwise, by applying
    /// ChopExtendTool.ChopExtendPosition to every edge end. Linear edges simply take the returned
    /// values. Arcs follow separate rules that may turn them into straight edges. Every edge is
    /// replaced by a new object with fresh vertices and the cloned original bevels.
    /// </summary>
    public void ChopExtend(double leftOrigin, double leftDistance, double rightOrigin, double rightDistance, ChopExtendDirection direction) {
      if (direction == ChopExtendDirection.XAxis) {
        // along the length of the piece so going from left to right
        foreach (Face2D face in mSolidGeometry.Faces) {
          foreach (Loop2D loop in face.Loops) {
            for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
              Edge2D edge = loop.Edges[edgeIdx];
              Vector2 start = edge.StartVertex.Position;
              Vector2 end = edge.EndVertex.Position;

              // Bevels are cloned before the edge is replaced, so the new edge keeps the old bevel
              // settings without sharing objects.
              Bevel2D beforeBevelA = edge.BevelA.Clone();
              Bevel2D beforeBevelB = edge.BevelB.Clone();

              if (edge is ArcEdge2D) {
                ArcEdge2D arcEdge = (ArcEdge2D)edge;
                Vector2 centre = arcEdge.Centre;

                double newStartPos, newEndPos;
                double savedStart = start.X;
                double savedEnd = end.X;
                // Both ends are passed through the same tool call, and each call reports whether
                // that end was moved.
                ChopExtendTool.ChopExtendPosition(start.X, out newStartPos, out bool startMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                ChopExtendTool.ChopExtendPosition(end.X, out newEndPos, out bool endMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);

                // If the tool moved either end, the arc is replaced by a straight edge between the
                // new ends, so its curvature is lost.
                if (startMoved || endMoved) {
                  start.X = newStartPos;
                  end.X = newEndPos;
                  loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
                }
                else {
                  // Otherwise the shift is applied here. An arc with both ends at or past
                  // leftOrigin moves whole, centre included, and stays an arc. If only one end is
                  // past, only that end moves and the arc becomes straight. Example: leftOrigin
                  // 100, leftDistance 20, ends at 150 and 160 with centre at 155 give 170, 180 and
                  // 175. Ends at 90 and 110 give a line from 90 to 130.
                  bool changed = false;
                  if (leftDistance != 0) {
                    if (savedStart >= leftOrigin && savedEnd >= leftOrigin) {
                      start.X += leftDistance;
                      centre.X += leftDistance;
                      end.X += leftDistance;
                    }
                    else if (savedStart >= leftOrigin) {
                      start.X += leftDistance;
                      changed = true;
                    }
                    else if (savedEnd >= leftOrigin) {
                      end.X += leftDistance;
                      changed = true;
                    }
                  }
                  // The right rule uses strict greater-than against rightOrigin, so an end exactly
                  // at rightOrigin is not shifted, while the left rule includes an end exactly at
                  // leftOrigin.
                  if (rightDistance != 0) {
                    if (savedStart > rightOrigin && savedEnd > rightOrigin) {
                      start.X += rightDistance;
                      centre.X += rightDistance;
                      end.X += rightDistance;
                    }
                    else if (savedStart > rightOrigin) {
                      start.X += rightDistance;
                      changed = true;
                    }
                    else if (savedEnd > rightOrigin) {
                      end.X += rightDistance;
                      changed = true;
                    }
                  }

                  // Only a partial shift turns the arc into a line. A whole-arc shift, or no shift
                  // at all, rebuilds it as an arc with the same direction.
                  if (changed) {
                    loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
                  }
                  else {
                    loop.Edges[edgeIdx] = new ArcEdge2D(new Vertex2D(start), new Vertex2D(end), centre, arcEdge.Direction, beforeBevelA, beforeBevelB);
                  }
                }
              }
              else {
                // Linear edges apply the tool's values unconditionally; the moved flags are not
                // used here.
                ChopExtendTool.ChopExtendPosition(start.X, out double newStartPos, out bool startMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                start.X = newStartPos;
                ChopExtendTool.ChopExtendPosition(end.X, out double newEndPos, out bool endMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                end.X = newEndPos;
                loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
              }
            }
          }
        }

      }
      else {
        // across the depth of the profile, so going from up to bottom
        foreach (Face2D face in mSolidGeometry.Faces) {
          // Same rules as the X branch, applied to Y coordinates and the arc centre's Y.
          foreach (Loop2D loop in face.Loops) {
            for (int edgeIdx = 0; edgeIdx < loop.Edges.Count; edgeIdx++) {
              Edge2D edge = loop.Edges[edgeIdx];
              Vector2 start = edge.StartVertex.Position;
              Vector2 end = edge.EndVertex.Position;

              Bevel2D beforeBevelA = edge.BevelA.Clone();
              Bevel2D beforeBevelB = edge.BevelB.Clone();

              if (edge is ArcEdge2D) {
                ArcEdge2D arcEdge = (ArcEdge2D)edge;
                Vector2 centre = arcEdge.Centre;

                double savedStart = start.Y;
                double savedEnd = end.Y;
                // leftOrigin, leftDistance, rightOrigin and rightDistance are passed unchanged, so
                // in this branch they act on Y positions.
                ChopExtendTool.ChopExtendPosition(start.Y, out double newStartPos, out bool startMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                ChopExtendTool.ChopExtendPosition(end.Y, out double newEndPos, out bool endMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);

                if (startMoved || endMoved) {
                  start.Y = newStartPos;
                  end.Y = newEndPos;

                  loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
                }
                else {
                  bool changed = false;
                  if (leftDistance != 0) {
                    if (savedStart >= leftOrigin && savedEnd >= leftOrigin) {
                      start.Y += leftDistance;
                      centre.Y += leftDistance;
                      end.Y += leftDistance;
                    }
                    else if (savedStart >= leftOrigin) {
                      start.Y += leftDistance;
                      changed = true;
                    }
                    else if (savedEnd > leftOrigin) {
                      end.Y += leftDistance;
                      changed = true;
                    }
                  }
                  if (rightDistance != 0) {
                    if (savedStart > rightOrigin && savedEnd > rightOrigin) {
                      start.Y += rightDistance;
                      centre.Y += rightDistance;
                      end.Y += rightDistance;
                    }
                    else if (savedStart > rightOrigin) {
                      start.Y += rightDistance;
                      changed = true;
                    }
                    else if (savedEnd > rightOrigin) {
                      end.Y += rightDistance;
                      changed = true;
                    }
                  }

                  if (changed) {
                    loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
                  }
                  else {
                    loop.Edges[edgeIdx] = new ArcEdge2D(new Vertex2D(start), new Vertex2D(end), centre, arcEdge.Direction, beforeBevelA, beforeBevelB);
                  }
                }
              }
              else {
                ChopExtendTool.ChopExtendPosition(start.Y, out double newStartPos, out bool startMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                start.Y = newStartPos;
                ChopExtendTool.ChopExtendPosition(end.Y, out double newEndPos, out bool endMoved, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                end.Y = newEndPos;

                loop.Edges[edgeIdx] = new Edge2D(new Vertex2D(start), new Vertex2D(end), beforeBevelA, beforeBevelB);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds one closed figure per loop from all faces. Arcs are added with AddArc on the square
    /// bounding their circle and lines with AddLine. Within a figure GDI+ joins consecutive
    /// segments, so a skipped zero-radius arc is bridged by a straight join. The caller owns the
    /// returned path and must dispose it.
    /// </summary>
    internal GraphicsPath GetOutlinePath() {
      System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          graphicsPath.StartFigure();

          foreach (Edge2D edge in loop.Edges) {
            if (edge is ArcEdge2D) {
              ArcEdge2D arc = (ArcEdge2D)edge;


              double radius = arc.Radius;
              // A zero-radius arc would give an empty rectangle, so it adds nothing and the next
              // segment joins across it.
              if (radius != 0) {
                System.Drawing.RectangleF arcRect = new System.Drawing.RectangleF(arc.Centre, SizeF.Empty);
                arcRect.Inflate((float)radius, (float)radius);
                Vector2 vectorToArcStart = arc.StartVertex.Position - arc.Centre;

                // get the start angle
                double startAngle = Math.Atan2(vectorToArcStart.Y, vectorToArcStart.X);
                // GDI+ measures arc angles from +X toward +Y, which matches Atan2(Y, X) in these
                // coordinates. A start vector of (0, 5) gives 90 degrees.
                startAngle *= (180.0 / Math.PI);


                // The sweep is the arc's signed angle, so its sign sets the drawing direction.
                graphicsPath.AddArc(arcRect, (float)startAngle, (float)arc.SignedAngleDegrees);
              }
            }
            else {
              graphicsPath.AddLine(edge.StartVertex.Position, edge.EndVertex.Position);
            }
          }

          // Closing the figure adds a final segment back to its start if the loop's last edge does
          // not end there.
          graphicsPath.CloseFigure();
        }
      }

      return graphicsPath;
    }

    /// <summary>
    /// Fills the outline path with WhiteSmoke. With the path's default alternate fill mode,
    /// internal contour loops lying inside the external one stay unfilled.
    /// </summary>
    internal void FillOutlineGeometry(System.Drawing.Graphics graphics) {
      using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = GetOutlinePath()) {
        graphics.FillPath(System.Drawing.Brushes.WhiteSmoke, graphicsPath);
      }
    }

    /// <summary>
    /// Draws every edge of every loop. Edges with a nearside bevel first get a band between the
    /// surface outline and the bevel's inner contour filled with the bevel brush, and are then
    /// drawn in the bevelled edge colour.
    /// </summary>
    internal void DrawOutlineGeometry(System.Drawing.Graphics graphics) {
      // Width 0 makes GDI+ draw one-pixel lines whatever the current transform scale is.
      using (System.Drawing.Pen outlinePen = new System.Drawing.Pen(Palette.PieceEdge, 0f)) {
        using (System.Drawing.Pen outlineBevelledPen = new System.Drawing.Pen(Palette.PieceEdgeBevelled, 0f)) {
          foreach (Face2D face in mSolidGeometry.Faces) {
            foreach (Loop2D loop in face.Loops) {
              bool isExternal = loop.ProfileType == Profile.ProfileType.ExternalContour;
              foreach (Edge2D edge in loop.Edges) {
                bool reversed = false;
                if (edge is ArcEdge2D) {
                  ArcEdge2D arc = (ArcEdge2D)edge;


                  double radius = arc.Radius;
                  RectangleF arcRect = new RectangleF(arc.Centre, SizeF.Empty);
                  arcRect.Inflate((float)radius, (float)radius);
                  Vector2 vectorToArcStart = arc.StartVertex.Position - arc.Centre;

                  // get the start angle
                  double startAngle = arc.StartAngleDegrees;

                  // The arc cases that set reversed here are anticlockwise on external loops and
                  // clockwise on internal ones, the reverse of the pairing used in
                  // GetProfileLoopsAtAllBevelDepths.
                  if (edge.HasNearsideBevel()) {
                    if (isExternal && arc.Direction == CurveDirection.AntiClockwise) {
                      reversed = !reversed;
                    }
                    else if (!isExternal && arc.Direction == CurveDirection.Clockwise) {
                      reversed = !reversed;
                    }

                    // bevelled edge, so we need to fill the region between the surface and a depth of the bevel's cut-in

                    double pieceThickness;
                    if (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear)
                      pieceThickness = mParentPiece.OriginalPiece.Section.WebThickness;
                    else
                      pieceThickness = mParentPiece.OriginalPiece.Section.FlangeThickness;
                    // The inner arc uses the same centre with its radius reduced by the cut-in.
                    // Example: radius 20 and cut-in 3 give an inner circle of radius 17.
                    double cutInDistance = arc.GetNearsideBevelCutInDistance(pieceThickness, reversed);

                    RectangleF overlayRect = new RectangleF(arc.Centre, SizeF.Empty);
                    // Inflate is applied to a zero-size rectangle at the centre, so the result is
                    // a square of side twice the reduced radius.
                    overlayRect.Inflate((float)radius - (float)cutInDistance, (float)radius - (float)cutInDistance);

                    Vector2 beforeStart = edge.StartVertex.Position;
                    Vector2 beforeEnd = edge.EndVertex.Position;

                    Vector2 innerStart;
                    Vector2 innerEnd;
                    arc.GetNearsideBevelInnerContourStartEnd(pieceThickness, reversed, out innerStart, out innerEnd);

                    // The band runs along the outer arc, across to the inner end, back along the
                    // inner arc with the sweep negated, and across to the start. This makes one
                    // closed ring segment to fill.
                    using (System.Drawing.Drawing2D.GraphicsPath overlayPath = new System.Drawing.Drawing2D.GraphicsPath()) {
                      overlayPath.AddArc(arcRect, (float)startAngle, (float)arc.SignedAngleDegrees);
                      overlayPath.AddLine(beforeEnd, innerEnd);
                      overlayPath.AddArc(overlayRect, (float)(startAngle + arc.SignedAngleDegrees), (float)(-arc.SignedAngleDegrees));
                      overlayPath.AddLine(innerStart, beforeStart);

                      graphics.FillPath(Palette.BevelBrush, overlayPath);
                    }

                    // The edge itself is drawn after the band, so the line stays visible on top of
                    // the fill.
                    graphics.DrawArc(outlineBevelledPen, arcRect, (float)startAngle, (float)arc.SignedAngleDegrees);
                  }
                  else {
                    // inner profiles/holes need to be rendered as unfillable, the material isn't there!
                    if (arcRect.Size.Height <= 0 && arcRect.Size.Width <= 0)
                      continue;
                    graphics.DrawArc(outlinePen, arcRect, (float)startAngle, (float)arc.SignedAngleDegrees);
                  }
                }
                else {
                  // For straight edges only internal loops set reversed, which matches the rule
                  // for straight edges in GetProfileLoopsAtAllBevelDepths.
                  if (edge.HasNearsideBevel()) {
                    if (!isExternal) {
                      reversed = !reversed;
                    }

                    double pieceThickness;
                    if (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear)
                      pieceThickness = mParentPiece.OriginalPiece.Section.WebThickness;
                    else
                      pieceThickness = mParentPiece.OriginalPiece.Section.FlangeThickness;

                    Vector2 beforeStart = edge.StartVertex.Position;
                    Vector2 beforeEnd = edge.EndVertex.Position;

                    Vector2 innerStart;
                    Vector2 innerEnd;
                    // The bevel helper gives the inner contour ends; together with the surface
                    // ends they form the quadrilateral filled below.
                    edge.GetNearsideBevelInnerContourStartEnd(pieceThickness, reversed, out innerStart, out innerEnd);

                    // Order start, inner start, inner end, end makes a non-crossing quadrilateral
                    // between the edge and its inner contour.
                    using (System.Drawing.Drawing2D.GraphicsPath overlayPath = new System.Drawing.Drawing2D.GraphicsPath()) {
                      overlayPath.StartFigure();
                      overlayPath.AddLine(beforeStart, innerStart);
                      overlayPath.AddLine(innerStart, innerEnd);
                      overlayPath.AddLine(innerEnd, beforeEnd);
                      overlayPath.AddLine(beforeEnd, beforeStart);

                      overlayPath.CloseFigure();

                      graphics.FillPath(Palette.BevelBrush, overlayPath);
                    }

                    graphics.DrawLine(outlineBevelledPen, edge.StartVertex.Position, edge.EndVertex.Position);
                  }
                  else {
                    graphics.DrawLine(outlinePen, edge.StartVertex.Position, edge.EndVertex.Position);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Paints a white band inside the outline, plus along every internal plate edge, showing where
    /// hole centres may not be placed. Drawing is clipped to the outline intersected with the
    /// current clip, so only the inner half of the pen shows. That visible half-width is
    /// DistanceFromEdgeCoefficient times holeDiameter, the same distance HoleCentreIsClashing uses.
    /// Example: coefficient 1.5 and a 20 hole give a 60 wide pen and a 30 wide visible band.
    /// </summary>
    internal void DrawLimits(System.Drawing.Graphics graphics, double holeDiameter) {
      using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = GetOutlinePath()) {
        // Intersecting with the existing clip keeps any outer clipping, such as the visible draw
        // section, in effect.
        using (Region profileMask = new Region(graphicsPath)) {
          Region oldClip = graphics.Clip;
          profileMask.Intersect(oldClip);
          graphics.Clip = profileMask;

          using (System.Drawing.Pen whitePen = new Pen(Color.White)) {
            // The pen is centred on the path, so its width is twice the distance that should show
            // inside the outline.
            whitePen.Width = 2 * mParentPiece.DistanceFromEdgeCoefficient * (float)holeDiameter;
            whitePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            graphics.DrawPath(whitePen, graphicsPath);

            // "blank" the lines for internal plates, they're not to be drilled
            foreach (double lineY in mInternalPlates.SelectMany(x => new double[] { x.Positions.First, x.Positions.Second})) {
              // Each plate gives two full-length lines, at its start and end Y, drawn with the
              // same wide pen.
              float lineYF = (float)lineY;
              graphics.DrawLine(whitePen, 0, lineYF, (float)mProfileSize.X, lineYF);
            }
          }

          // The caller's clip is put back so later drawing is not confined to this outline.
          graphics.Clip = oldClip;
        }
      }
    }

    internal void ClearDebugPoints() {
    }

    internal void AddDebugPoint(Vector2 pos, Color color, double radius = -1.0) {
    }

    internal void DrawDebugRenderPrimitives(System.Drawing.Graphics graphics, List<PieceViewDebugRenderPrimitive> debugRenderPrimitives) {
    }

    [Conditional("DEBUG")]
    internal void DrawDebug(System.Drawing.Graphics graphics) {
    }

    /// <summary>
    /// Draws in this order: background rectangle and optional origin marker (both translated to
    /// OriginMarker), outline fill, centre lines, plate bands and root radius lines (clipped to the
    /// outline), and finally the outline edges on top. The transform and graphics state are
    /// restored between stages, so each stage uses the caller's coordinates unless noted.
    /// </summary>
    internal void DrawProfile(System.Drawing.Graphics graphics, bool drawOriginMarker) {

      // Translate the graphics context so that the top left corner of the profile is the origin for all following drawing operations.
      System.Drawing.Drawing2D.Matrix oldTransform = graphics.Transform;
      // The translation affects only the background rectangle and origin marker, because the old
      // transform is restored before the outline fill.
      graphics.TranslateTransform(mOriginMarker.X, mOriginMarker.Y);


      // A non-zero origin Y moves the background to above the origin. With Y extents 0..200, the
      // rectangle starts at y = -200 with height 200.
      bool xFlippedForDrawing = OriginMarker.Y != 0;
      GetYExtents(out double profileMinSizeY, out double profileMaxSizeY);
      RectangleF profileRect;
      // The height always comes from GetYExtents, so asymmetric beam flanges get a band narrower
      // than the section width, matching their outline.
      if (xFlippedForDrawing)
        profileRect = new RectangleF(0, (float)(profileMinSizeY - (profileMaxSizeY - profileMinSizeY)), (float)mProfileSize.X, (float)(profileMaxSizeY - profileMinSizeY));
      else
        profileRect = new RectangleF(0, (float)profileMinSizeY, (float)mProfileSize.X, (float)(profileMaxSizeY - profileMinSizeY));
      // The background is filled before the outline, so areas outside the outline keep this
      // colour.
      graphics.FillRectangle(Brushes.MintCream, profileRect);

      using (Pen defaultPen = new Pen(Palette.RemovedMaterialEdges, 0f)) {
        graphics.DrawRectangle(defaultPen, profileRect);
      }

      // Draw an origin marker
      if (drawOriginMarker) {
        // Half marker size scales with DrawingScale. With DrawingScale 3000 it is 10, giving two
        // filled 10 x 10 squares in opposite quadrants and a 20 x 20 outline centred on the
        // origin.
        float m_halfMarkerSize = mParentPiece.DrawingScale / 300f;
        graphics.FillRectangle(Brushes.Green, 0, 0, m_halfMarkerSize, m_halfMarkerSize);
        graphics.FillRectangle(Brushes.Green, -m_halfMarkerSize, -m_halfMarkerSize, m_halfMarkerSize, m_halfMarkerSize);
        using (System.Drawing.Pen markerPen = new Pen(Color.Green, 0f)) {
          graphics.DrawRectangle(markerPen, -m_halfMarkerSize, -m_halfMarkerSize, 2 * m_halfMarkerSize, 2 * m_halfMarkerSize);
        }
      }

      // From here on, drawing uses the caller's transform without the origin translation.
      graphics.Transform = oldTransform;

      // Filled before centre lines and plates, so those are drawn over the outline fill.
      FillOutlineGeometry(graphics);


      // draw profile centre lines for indicating symmetry of the section
      using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Black, 0f)) {
        // Centre lines reach past both ends of the face by DrawingScale / 150.
        float overReach = mParentPiece.DrawingScale / 150f;
        pen.DashPattern = mParentPiece.ChainPattern;

        foreach (float centreLine in mCentreLines) {
          graphics.DrawLine(pen, -overReach, centreLine, (float)mProfileSize.X + overReach, centreLine);
        }
      }

      // Smoothing and pixel offset are reset for the plate and root radius lines, and the saved
      // state is restored afterwards.
      System.Drawing.Drawing2D.GraphicsState oldGraphicsState = graphics.Save();
      graphics.SmoothingMode = SmoothingMode.Default;
      graphics.PixelOffsetMode = PixelOffsetMode.Default;

      using (System.Drawing.Pen backMarkerPen = new System.Drawing.Pen(Color.FromArgb(128, 64, 64), 0f)) {
        using (System.Drawing.Pen gapMarkerPen = new System.Drawing.Pen(Color.Black, 0f)) {
          gapMarkerPen.DashPattern = mParentPiece.DashPattern;
          using (System.Drawing.Pen platePen = new System.Drawing.Pen(Color.Black, 0f)) {
            Region oldClip = graphics.Clip;

            // dash the above and below worlds

            using (GraphicsPath graphicsPath = GetOutlinePath()) {
              // Clipping to the outline means plate bands and root radius lines appear only where
              // material remains.
              using (Region profileMask = new Region(graphicsPath)) {
                profileMask.Intersect(oldClip);
                graphics.Clip = profileMask;

                foreach (InternalPlateDef plate in mInternalPlates) {
                  float startPosition = (float)plate.Positions.First;
                  float endPosition = (float)plate.Positions.Second;
                  float plateLength = Math.Abs(endPosition - startPosition);

                  RectangleF plateArea = new RectangleF(0, startPosition, (float)mProfileSize.X, endPosition - startPosition);

                  System.Drawing.StringFormat stringFormat = new StringFormat();
                  stringFormat.Alignment = StringAlignment.Center;
                  stringFormat.LineAlignment = StringAlignment.Center;
                  stringFormat.FormatFlags = StringFormatFlags.NoClip;

                  // Visible plates are filled grey with a solid border; hidden ones get only a
                  // dashed rectangle.
                  if (mInternalPlatesVisible) {
                    graphics.FillRectangle(Brushes.LightGray, plateArea);
                    graphics.DrawRectangle(platePen, plateArea);
                  }
                  else {
                    graphics.DrawRectangle(gapMarkerPen, plateArea);
                  }
                }

                // The dot pattern is set on the pen here, once, before drawing every root radius
                // line.
                backMarkerPen.DashPattern = mParentPiece.DotPattern;
                foreach (double rootRadius in mRootRadiusLines) {
                  float rootRadiusF = (float)rootRadius;
                  graphics.DrawLine(backMarkerPen, 0, rootRadiusF, (float)mProfileSize.X, rootRadiusF);
                }

                // done rendering, recover clipping area to the original
                graphics.Clip = oldClip;
              }
            }
          }
        }
      }

      // Restores smoothing and pixel offset before the outline is drawn.
      graphics.Restore(oldGraphicsState);

      // Outline edges are drawn last so that plate fills and lines never cover them.
      DrawOutlineGeometry(graphics);
    }

    /// <summary>
    /// Draws the marker for one hole at a given centre. Viewed from the rear, left and right
    /// threads are swapped. The symbol size comes from holeSize, enlarged by 1.25 for countersunk
    /// and 1.5 for other types. Types not named in the switch draw nothing.
    /// </summary>
    private void DrawHoleSymbol(System.Drawing.Graphics graphics, System.Drawing.Pen pen, PointF position, float holeSize, HoleType holeType, bool rearSide) {
      if (rearSide) {
        if (holeType == HoleType.RightThreaded) {
          holeType = HoleType.LeftThreaded;
        }
        else if (holeType == HoleType.LeftThreaded) {
          holeType = HoleType.RightThreaded;
        }
      }

      // Example: holeSize 20 gives cross arms reaching 15 from the centre, or 12.5 for a
      // countersunk hole.
      float radius = holeSize / 2f;
      if (holeType == HoleType.CounterSunk) {
        radius *= 1.25f;
      }
      else {
        radius *= 1.5f;
      }

      switch (holeType) {
        // Types that have a simple cross symbol           
        case HoleType.Regular:
        case HoleType.PopMark:
        case HoleType.Slot:
        case HoleType.SquareSlot:
        case HoleType.Square:
        case HoleType.BlindHole:
          graphics.DrawLine(pen, position.X - radius, position.Y, position.X + radius, position.Y);
          graphics.DrawLine(pen, position.X, position.Y - radius, position.X, position.Y + radius);
          break;

        case HoleType.CounterSunk:
          // A rear countersunk hole gets a full X, and a front one only a single diagonal.
          if (rearSide) {
            graphics.DrawLine(pen, position.X + radius, position.Y - radius, position.X - radius, position.Y + radius);
            graphics.DrawLine(pen, position.X - radius, position.Y - radius, position.X + radius, position.Y + radius);
          }
          else
            graphics.DrawLine(pen, position.X + radius, position.Y - radius, position.X - radius, position.Y + radius);

          break;

        case HoleType.LeftThreaded:
        case HoleType.RightThreaded:
          // Thread ticks use the plain hole radius, not the enlarged one. With holeSize 20, r is
          // 10 and each tick runs 5 diagonally outward from a point on the hole circle. The slant
          // direction depends on thread hand.
          float r = holeSize / 2.0f;
          float smallR = r * 0.5f;
          if (holeType == HoleType.LeftThreaded) {
            graphics.DrawLine(pen, position.X + r, position.Y, position.X + r + smallR, position.Y + smallR);
            graphics.DrawLine(pen, position.X - r, position.Y, position.X - r - smallR, position.Y - smallR);
            graphics.DrawLine(pen, position.X, position.Y + r, position.X - smallR, position.Y + r + smallR);
            graphics.DrawLine(pen, position.X, position.Y - r, position.X + smallR, position.Y - r - smallR);
          }
          else {
            graphics.DrawLine(pen, position.X + r, position.Y, position.X + r + smallR, position.Y - smallR);
            graphics.DrawLine(pen, position.X - r, position.Y, position.X - r - smallR, position.Y + smallR);
            graphics.DrawLine(pen, position.X, position.Y + r, position.X + smallR, position.Y + r + smallR);
            graphics.DrawLine(pen, position.X, position.Y - r, position.X - smallR, position.Y - r - smallR);
          }

          break;
      }
    }

    /// <summary>
    /// Decides whether holes on the paired opposite face are shown through this face. Beams and
    /// channels show them only on web faces, hollow sections never, and all other shapes on every
    /// face.
    /// </summary>
    internal bool HoleVisibleFromOtherSide() {
      switch (mParentPiece.ShapeType) {
        case (ShapeType.UniversalBeam):
        case (ShapeType.UniversalColumn):
        case (ShapeType.AsymmetricBeamSection):
        case (ShapeType.RolledSteelChannels):
        case (ShapeType.ParallelFlangeChannels):
          return (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear);
        case (ShapeType.SquareHollowSection):
        case (ShapeType.RectangularHollowSection):
          return false;
        default:
          return true;
      }
    }

    /// <summary>
    /// Draws the stamp only on the parent's stamp face and only when the text is not empty. The
    /// transform is saved and restored so the stamp's rotation does not affect later drawing.
    /// </summary>
    internal void DrawStamp(System.Drawing.Graphics graphics) {
      if (!string.IsNullOrEmpty(mParentPiece.StampText) && mFaceType == mParentPiece.StampFace) {
        System.Drawing.Drawing2D.Matrix oldTransform = graphics.Transform;
        // Translation comes before rotation, so the text turns about its own anchor point rather
        // than the face origin.
        graphics.TranslateTransform((float)mParentPiece.StampPosition.X, (float)mParentPiece.StampPosition.Y);
        graphics.RotateTransform((float)-mParentPiece.StampTextAngle);
        graphics.DrawString(mParentPiece.StampText, mParentPiece.DrawFont, Brushes.Black, System.Drawing.PointF.Empty);
        graphics.Transform = oldTransform;
      }
    }

    /// <summary>
    /// Draws scribes belonging to this face: text parts first, then contour lines. Text is rotated
    /// about its own position, and its measured size is stored back on the scribe text. PickScribes
    /// uses that stored size, so text can only be picked accurately after it has been drawn.
    /// </summary>
    internal void DrawScribes(System.Drawing.Graphics graphics) {
      float textSrinkPixelAmount = 5 / mParentPiece.ViewScale;

      using (System.Drawing.Pen defaultPen = new Pen(Palette.Scribe)) {
        using (System.Drawing.Pen selectedPen = new Pen(Palette.Selected, 2)) {
          using (System.Drawing.Pen allSelectedPen = new Pen(Palette.Selected)) {
            defaultPen.LineJoin = LineJoin.Bevel;
            selectedPen.LineJoin = LineJoin.Bevel;
            allSelectedPen.LineJoin = LineJoin.Bevel;

            // Scribes are filtered by face, so scribes on other faces are ignored here.
            var scribesForFace = mParentPiece.Scribes.Where(x => x.Face == this.FaceType);
            foreach (Scribe scribe in scribesForFace) {
              foreach (ScribePart scribePart in scribe.Parts) {
                if (scribePart.Text != null && !string.IsNullOrEmpty(scribePart.Text.Name)) {
                  if (!scribePart.Text.Name.StartsWith("$")) // all text scribes that start with a $ are auto-generated by a machine profile
                  {
                    // Text at or below MINIMUMSCRIBEHEIGHT is neither drawn nor measured, so its
                    // RenderedSize keeps whatever value it had before.
                    if (scribePart.Text.Height > MINIMUMSCRIBEHEIGHT) {
                      System.Drawing.Drawing2D.Matrix oldMatrix = graphics.Transform;

                      System.Drawing.Font font = new Font(mParentPiece.FontFamily, (float)scribePart.Text.Height, GraphicsUnit.World);

                      Brush scribeTextBrush = Palette.ScribeBrush;
                      if (scribePart.Selected || scribe.Selected) {
                        scribeTextBrush = Palette.SelectedBrush;
                      }

                      graphics.TranslateTransform((float)scribePart.Text.Position.X, (float)scribePart.Text.Position.Y);
                      graphics.RotateTransform(-(float)scribePart.Text.Angle);
                      graphics.DrawString(scribePart.Text.Name, font, scribeTextBrush, System.Drawing.PointF.Empty);

                      // Measured in the rotated text space, so the size is unrotated width and
                      // height, matching how PickScribes rebuilds the rotated rectangle.
                      SizeF renderedSize = graphics.MeasureString(scribePart.Text.Name, font);
                      scribePart.Text.RenderedSize = new Vector2(renderedSize.Width, renderedSize.Height);

                      graphics.Transform = oldMatrix;
                    }
                  }
                }
                // The contour is drawn even for parts whose text was skipped. A part with no
                // contour edges draws only its text.
                if (scribePart.Contour.Edges.Count > 0) {
                  PointF[] contourPoints = scribePart.Contour.GetTessellatedPoints().Select(x => new PointF((float)x.X, (float)x.Y)).ToArray();
                  // A selected part uses the 2-wide selection pen. When the whole scribe is
                  // selected, its parts use the thin selection pen.
                  if (scribePart.Selected)
                    graphics.DrawLines(selectedPen, contourPoints);
                  else if (scribe.Selected)
                    graphics.DrawLines(allSelectedPen, contourPoints);
                  else
                    graphics.DrawLines(defaultPen, contourPoints);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Draws each split on this face as a polyline through its points. Each segment is an arc when
    /// the start point's radius magnitude exceeds MINIMUMSCRIBEHEIGHT and a centre can be found,
    /// otherwise a straight line. The start point's power code chooses the solid or the dashed
    /// purple pen.
    /// </summary>
    internal void DrawSplits(System.Drawing.Graphics graphics) {
      float pointSize = 5 / mParentPiece.ViewScale;

      using (System.Drawing.Pen defaultNormalLinePen = new System.Drawing.Pen(System.Drawing.Color.Purple, 2)) {
        using (System.Drawing.Pen defaultSplitLinePen = new System.Drawing.Pen(System.Drawing.Color.Purple, 2)) {
          using (System.Drawing.Pen defaultPointPen = new System.Drawing.Pen(System.Drawing.Color.DarkBlue)) {
            defaultSplitLinePen.DashStyle = DashStyle.Dash;

            var splitsForFace = mParentPiece.Splits.Where(x => x.Face == this.FaceType);
            foreach (Split split in splitsForFace) {
              // A split needs at least two points to form a segment, so single-point splits draw
              // nothing.
              if (split.Points.Count > 1) {
                PointF[] splitPoints = split.Points.Select(x => new PointF((float)x.Position.X, (float)x.Position.Y)).ToArray();

                for (int segmentIdx = 0; segmentIdx < splitPoints.Count() - 1; segmentIdx++) {
                  // The segment's style comes from its start point, so the last point's power code
                  // is never used.
                  Pen pen = split.Points[segmentIdx].PowerCode == DstvUtility.SLPowerCode.NormalCut ? defaultNormalLinePen : defaultSplitLinePen;

                  // depends on the radius
                  double absRad = Math.Abs(split.Points[segmentIdx].Radius);
                  // Small radii, including 0, are drawn as straight lines.
                  if (absRad > MINIMUMSCRIBEHEIGHT) {
                    if (StruCam.Geometry.FindCentreFromRadiusAndTwoPoints(split.Points[segmentIdx].Position.X, split.Points[segmentIdx].Position.Y, split.Points[segmentIdx + 1].Position.X, split.Points[segmentIdx + 1].Position.Y, split.Points[segmentIdx].Radius, out double circleCentreX, out double circleCentreY)) {
                      double theta1 = Math.Atan2(split.Points[segmentIdx].Position.Y - circleCentreY, split.Points[segmentIdx].Position.X - circleCentreX);
                      double theta2 = Math.Atan2(split.Points[segmentIdx + 1].Position.Y - circleCentreY, split.Points[segmentIdx + 1].Position.X - circleCentreX);

                      // The radius sign sets the sweep direction, and angles are unwrapped across
                      // the ±π seam. Negative radius, theta1 -170 degrees and theta2 170 degrees
                      // give theta1 190 degrees and a -20 degree sweep. Positive radius, theta1
                      // 170 degrees and theta2 -170 degrees give theta2 190 degrees and a +20
                      // degree sweep.
                      if (split.Points[segmentIdx].Radius < 0) {
                        if (theta1 < theta2 && theta1 * theta2 < 0) {
                          theta1 += 2 * Math.PI;
                        }
                        else if (Math.Abs(theta2 - Math.PI) < 0.001 && theta1 > -0.001) {
                          theta2 = -Math.PI;
                        }
                      }
                      else {
                        if (theta1 > theta2 && theta1 * theta2 < 0) {
                          theta2 += 2 * Math.PI;
                        }
                        else if (Math.Abs(theta1 - Math.PI) < 0.001 && theta2 > -0.001) {
                          theta1 = -Math.PI;
                        }
                      }
                      double startAngle = theta1;
                      double sweepAngle = theta2 - theta1;

                      // clamp the start values and distances to integers to avoid error accumulations
                      int circX = (int)(circleCentreX - absRad);
                      int circY = (int)(circleCentreY - absRad);
                      int circWidth = (int)(2 * absRad);
                      int circHeight = (int)(2 * absRad);

                      // Start angle and end angle are truncated to whole degrees separately, and
                      // the sweep is their difference. theta1 0.5 rad (28.6 degrees) becomes 28.
                      int intAngle = (int)(theta1 * (180.0 / Math.PI));
                      int intSweep = (int)(theta2 * (180.0 / Math.PI)) - intAngle;

                      graphics.DrawArc(pen, circX, circY, circWidth, circHeight, intAngle, intSweep);
                    }
                    else {
                      graphics.DrawLine(pen, splitPoints[segmentIdx], splitPoints[segmentIdx + 1]);
                    }
                  }
                  else {
                    graphics.DrawLine(pen, splitPoints[segmentIdx], splitPoints[segmentIdx + 1]);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds a mirrored copy of a hole from the paired face, as seen from this face's side. Y
    /// becomes sizeY minus Y, slot height and slot angle are negated, and the copy is assigned the
    /// shared face type. Square holes whose origin is the top right corner are moved down by one
    /// diameter. Example: sizeY 200, Y 50 gives 150, or 172 for a 22 square. The original hole is
    /// not changed.
    /// </summary>
    private HoleView RearHole(HoleView hole) {
      FaceType rearFace = FaceTypeFunctions.GetSharedFaceType(mFaceType);
      Vector2 position = hole.Position;
      // Position is a struct copy, so changing it does not move the original hole.
      position.Y = mProfileSize.Y - position.Y;

      // get rear face hole direction - NOT SURE ABOUT THIS!!!!!
      double slotHeight = -hole.SlotHeight;
      // Negating the angle together with the height keeps the slot aligned after the Y mirror.
      double slotAngleRad = -hole.SlotAngleRadians;

      // DrawHole undoes this shift for the symbol, drawing it at PositionY minus the diameter, so
      // the mark lands at the mirrored origin.
      if (hole.HoleType == HoleType.Square && DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.TopRight) {
        position.Y += hole.Diameter;
      }

      return new HoleView(mParentPiece, rearFace, hole.HoleType, hole.Diameter, position, hole.SlotLength, slotHeight, slotAngleRad, hole.Depth, hole.HeadDiameter, hole.CountersunkBored);
    }

    /// <summary>
    /// Draws this face's holes and then, if HoleVisibleFromOtherSide allows, mirrored holes from
    /// the paired face without pop marks. Front holes are coloured by selection state, and by clash
    /// state when limits are displayed. Rear holes use the rear-face colours, or not-selectable
    /// colours when the original hole is selected as part of an array.
    /// </summary>
    internal void DrawHoles(System.Drawing.Graphics graphics) {
      System.Drawing.Brush selectableBrush = Palette.SelectableBrush;
      System.Drawing.Brush selectableRearFaceBrush = Palette.SelectableRearFaceBrush;
      System.Drawing.Brush selectedBrush = Palette.SelectedBrush;
      System.Drawing.Brush partialSelectedBrush = Palette.PartialSelectedBrush;
      System.Drawing.Brush notSelectableBrush = Palette.NotSelectableBrush;
      System.Drawing.Brush hiLightedBrush = Palette.HiLightedBrush;
      using (System.Drawing.Pen selectablePen = new System.Drawing.Pen(Palette.Selectable, 0f)) {
        using (System.Drawing.Pen selectableRearFacePen = new System.Drawing.Pen(Palette.SelectableRearFace, 0f)) {
          using (System.Drawing.Pen notSelectablePen = new System.Drawing.Pen(Palette.NotSelectable, 0f)) {
            using (System.Drawing.Pen partialSelectedPen = new System.Drawing.Pen(Palette.PartialSelected, 0f)) {
              using (System.Drawing.Pen selectedPen = new System.Drawing.Pen(Palette.Selected, 0f)) {
                using (System.Drawing.Pen hiLightedPen = new System.Drawing.Pen(Palette.HiLighted, 0f)) {
                  var holesForFace = mParentPiece.Holes.Where(x => x.Face == mFaceType);
                  foreach (HoleView hole in holesForFace) {
                    System.Drawing.Brush brush;
                    System.Drawing.Pen pen;

                    // With the old edit tool any selection is shown as full. With the new tool, a
                    // hole selected through grouping, or not as a whole array, is shown as
                    // partial.
                    if (hole.Selected) {
                      if (!CamForm.UseNewHoleEditTool) {
                        // old style - whole hole selection
                        brush = selectedBrush;
                        pen = selectedPen;
                      }
                      else if (hole.WasSelectedDueToGrouping || !hole.SelectedArray) {
                        brush = partialSelectedBrush;
                        pen = partialSelectedPen;
                      }
                      else {
                        brush = selectedBrush;
                        pen = selectedPen;
                      }
                    }
                    else if (mParentPiece.DisplayLimits && HoleCentreLineIsClashing(hole)) {
                      // The clash highlight applies only to unselected holes while limits are
                      // displayed, and uses the centre test rather than the full-circle test.
                      brush = hiLightedBrush;
                      pen = hiLightedPen;
                    }
                    else {
                      brush = selectableBrush;
                      pen = selectablePen;
                    }

                    DrawHole(graphics, hole, brush, pen, false);
                  }


                  // If this returns false, no rear hole is drawn at all.
                  bool seeHolesFromOtherSide = HoleVisibleFromOtherSide();
                  if (seeHolesFromOtherSide) {
                    FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mFaceType);
                    var holesForOppositeFace = mParentPiece.Holes.Where(x => x.Face == oppositeFace && x.HoleType != HoleType.PopMark);
                    foreach (HoleView hole in holesForOppositeFace) {
                      // Only the mirrored copy is drawn; selection state is read from the original
                      // hole.
                      HoleView rearHole = RearHole(hole);


                      System.Drawing.Brush brush;
                      System.Drawing.Pen pen;
                      // SelectedArray is read from the original hole, not from the copy.
                      if (hole.SelectedArray) {
                        brush = notSelectableBrush;
                        pen = notSelectablePen;
                      }
                      else {
                        brush = selectableRearFaceBrush;
                        pen = selectableRearFacePen;
                      }

                      if (seeHolesFromOtherSide) {
                        pen.DashStyle = DashStyle.Solid;
                      }
                      else {
                        pen.DashStyle = DashStyle.Dot;
                      }

                      // Passing rearSide true swaps thread hands and draws countersunk holes as a
                      // full X.
                      DrawHole(graphics, rearHole, brush, pen, true);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills the hole's area and then draws its symbol. Slots are filled in a local frame
    /// translated to the slot centre and rotated by the negated slot angle. Square holes are filled
    /// as squares, other types except pop marks as circles, and pop marks get only a fixed-size
    /// symbol.
    /// </summary>
    private void DrawHole(System.Drawing.Graphics graphics, HoleView hole, System.Drawing.Brush brush, System.Drawing.Pen pen, bool rearSide) {
      if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot) {
        System.Drawing.Drawing2D.Matrix oldMatrix = graphics.Transform;

        float angleDeg = (float)-hole.SlotAngleDegrees;
        float slotLength = (float)hole.SlotLength;
        float slotHeight = (float)hole.SlotHeight;
        float holeDiameter = (float)hole.Diameter;

        // The fill is placed at CentrePos, while symbols below are placed at Position and
        // SlotEndPosition.
        Vector2 startPos = hole.CentrePos;
        // channels have a flip about Y, hence the need to fip the angle of the slot
        if (hole.ParentPiece.ShapeType == ShapeType.ParallelFlangeChannels)
          angleDeg = -angleDeg;

        // Translation comes before rotation, so the slot turns about its own centre.
        graphics.TranslateTransform((float)startPos.X, (float)startPos.Y);
        graphics.RotateTransform(angleDeg);

        // A round slot is filled as two crossing rectangles plus four circles at the corners of
        // the length-by-height grid. Diameter 20, length 40 and height 0 give a 40 x 20 rectangle
        // with circles at x = ±20, which forms a stadium shape.
        if (hole.HoleType == HoleType.Slot) {
          float totalWidth = holeDiameter + slotLength;
          float totalHeight = holeDiameter + Math.Abs(slotHeight);

          graphics.FillRectangle(brush, -slotLength / 2, -totalHeight / 2, Math.Abs(slotLength), Math.Abs(totalHeight));
          graphics.FillRectangle(brush, -totalWidth / 2, -Math.Abs(slotHeight / 2), Math.Abs(totalWidth), Math.Abs(slotHeight));
          graphics.FillCircle(brush, new PointF(-slotLength / 2, -slotHeight / 2), holeDiameter);
          graphics.FillCircle(brush, new PointF(slotLength / 2, -slotHeight / 2), holeDiameter);
          graphics.FillCircle(brush, new PointF(-slotLength / 2, slotHeight / 2), holeDiameter);
          graphics.FillCircle(brush, new PointF(slotLength / 2, slotHeight / 2), holeDiameter);
        }
        else {
          // A square slot is a single rectangle of slot length by absolute slot height.
          graphics.FillRectangle(brush, -(slotLength / 2), -Math.Abs(slotHeight) / 2, slotLength, Math.Abs(slotHeight));
        }

        graphics.Transform = oldMatrix;
      }
      else if (hole.HoleType != HoleType.PopMark) {
        // Pop marks fall through both branches and get no fill.
        if (hole.HoleType == HoleType.Square) {
          Vector2 pos = hole.CentrePos;
          graphics.FillSquare(brush, pos, hole.Diameter);

        }
        else {
          graphics.FillCircle(brush, hole.Position, hole.Diameter);
        }
      }

      // Round slots get four symbols: one at each end, plus each end offset by slot height along
      // the angle, or by slot length when the length is not positive.
      if (hole.HoleType == HoleType.Slot) {
        Vector2 centre1 = hole.Position;
        Vector2 centre2 = hole.SlotEndPosition;

        DrawHoleSymbol(graphics, pen, centre1, hole.Diameter, HoleType.Slot, rearSide);
        DrawHoleSymbol(graphics, pen, centre2, hole.Diameter, HoleType.Slot, rearSide);

        float xOffset = 0;
        float yOffset = 0;
        float angleRad = (float)hole.SlotAngleRadians;

        // Example: height 10 at angle 0 gives offset (0, 10), so the extra symbols are drawn 10
        // above each end in Y.
        if (hole.SlotLength > 0) {
          xOffset = (float)(hole.SlotHeight * Math.Sin(angleRad));
          yOffset = (float)(hole.SlotHeight * Math.Cos(angleRad));
        }
        else {
          xOffset = (float)(hole.SlotLength * Math.Cos(angleRad));
          yOffset = (float)(hole.SlotLength * Math.Sin(angleRad));
        }

        DrawHoleSymbol(graphics, pen, new PointF((float)centre1.X - xOffset, (float)centre1.Y - yOffset), hole.Diameter, HoleType.Slot, rearSide);
        DrawHoleSymbol(graphics, pen, new PointF((float)centre2.X - xOffset, (float)centre2.Y - yOffset), hole.Diameter, HoleType.Slot, rearSide);
      }
      else if (hole.HoleType == HoleType.PopMark) {
        // Pop marks ignore the hole diameter and use a fixed symbol size of 14.
        DrawHoleSymbol(graphics, pen, hole.Position, 14, HoleType.PopMark, rearSide);
      }
      else {
        // This subtracts the diameter that RearHole added, so the symbol sits at the mirrored
        // position. In the RearHole example, 172 minus 22 gives 150.
        if (rearSide && hole.HoleType == HoleType.Square && DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.TopRight) {
          DrawHoleSymbol(graphics, pen, new PointF((float)hole.Position.X, (float)(hole.PositionY - hole.Diameter)), hole.Diameter, hole.HoleType, rearSide);
        }
        else if (hole.HoleType == HoleType.SquareSlot) {
          // A square slot's symbol is half of its smaller side, so a 40 x 12 slot gets a symbol
          // size of 6.
          float symbolSize = (float)(Math.Min(hole.SlotLength, hole.SlotHeight) * 0.5);
          DrawHoleSymbol(graphics, pen, hole.Position, symbolSize, hole.HoleType, rearSide);
        }
        else {
          DrawHoleSymbol(graphics, pen, hole.Position, hole.Diameter, hole.HoleType, rearSide);
        }
      }
    }

    /// <summary>
    /// Dimensions the selected holes on this face, then the rear-selected holes of the paired face
    /// mirrored into this view. The parent's Baseline flag chooses per-hole dimensions from the
    /// face edges or chained dimensions.
    /// </summary>
    internal void DrawHoleDimensions(System.Drawing.Graphics graphics) {
      var selectedHoles = mParentPiece.Holes.Where(x => x.Face == mFaceType && x.Selected).ToList();
      if (mParentPiece.Baseline) {
        DrawHoleDimensionsBaseLine(graphics, selectedHoles);
      }
      else {
        DrawHoleDimensionsContinuous(graphics, selectedHoles);
      }

      bool seeHolesFromOtherSide = HoleVisibleFromOtherSide();
      if (seeHolesFromOtherSide) {
        FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mFaceType);
        // Rear holes are filtered on RearSelected, not Selected, and pop marks are excluded,
        // matching DrawHoles.
        var rearSelectedHoles = mParentPiece.Holes.Where(x => x.Face == oppositeFace && x.RearSelected && x.HoleType != HoleType.PopMark).ToList();
        for (int idx = 0; idx < rearSelectedHoles.Count; idx++)
          rearSelectedHoles[idx] = RearHole(rearSelectedHoles[idx]);

        if (mParentPiece.Baseline) {
          DrawHoleDimensionsBaseLine(graphics, rearSelectedHoles);

        }
        else {
          DrawHoleDimensionsContinuous(graphics, rearSelectedHoles);

        }
      }
    }

    /// <summary>
    /// Each hole is dimensioned on its own from the face edges, with no chaining between holes.
    /// </summary>
    private void DrawHoleDimensionsBaseLine(System.Drawing.Graphics graphics, List<HoleView> selectedHoles) {
      foreach (HoleView hole in selectedHoles) {
        DrawHoleDimensions(graphics, hole);
      }
    }

    /// <summary>
    /// Chains dimensions through distinct hole rows and columns. Vertically it runs from the
    /// (sizeX, 0) corner through each distinct Y to (0, sizeY). Horizontally it runs from (0, 0)
    /// through each distinct X to (sizeX, 0). Dimension lines sit beyond the face by DrawingScale /
    /// 100.
    /// </summary>
    private void DrawHoleDimensionsContinuous(System.Drawing.Graphics graphics, List<HoleView> selectedHoles) {
      if (selectedHoles.Any()) {
        // The usual offset from the hole centres to the dimension line
        float offset = (float)mProfileSize.X + (mParentPiece.DrawingScale / 100f);
        float verticalOffset = (float)mProfileSize.Y + (mParentPiece.DrawingScale / 100f);

        // The X then Y sort makes the first hole of each X group the one with the smallest Y.
        var horzsortedSelectedHoles = selectedHoles.OrderBy(x => x.CentrePos.X).ThenBy(x => x.CentrePos.Y).ToList();
        foreach (var hole in horzsortedSelectedHoles) {
          // Rounding is written back to the hole objects themselves. Holes within rounding of each
          // other, such as 10.004 and 10.001, share a group key below.
          hole.PositionX = Math.Round(hole.PositionX, 2);
          hole.PositionY = Math.Round(hole.PositionY, 2);
        }

        // One hole per distinct X. Distinct is applied after grouping has already made the keys
        // unique.
        var xsortedSelectedHoles = (from x in horzsortedSelectedHoles
                                    group x by x.CentrePos.X into g
                                    select g.First()).Distinct().ToList();

        var vertsortedSelectedHoles = selectedHoles.OrderBy(x => x.CentrePos.Y).ThenBy(x => x.CentrePos.X).ToList();

        var ysortedSelectedHoles = (from x in vertsortedSelectedHoles
                                    group x by x.CentrePos.Y into g
                                    select g.First()).Distinct().ToList();

        // Example: rows at Y 30, 30 and 80 on a 200 deep face give chain points 0, 30, 80 and then
        // the closing dimension to 200.
        for (int idx = 0; idx < ysortedSelectedHoles.Count; idx++) {
          if (idx == 0)
            mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, 0), (PointF)ysortedSelectedHoles[idx].Position, offset, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular);
          else
            mParentPiece.DrawDimension(graphics, (PointF)ysortedSelectedHoles[idx - 1].Position, (PointF)ysortedSelectedHoles[idx].Position, offset, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular);

          // A slot gets its angled length dimension here and again in the column loop below, so it
          // can be dimensioned twice.
          if (ysortedSelectedHoles[idx].HoleType == HoleType.Slot || ysortedSelectedHoles[idx].HoleType == HoleType.SquareSlot) {
            if (ysortedSelectedHoles[idx].SlotLength > POSITION_TOLERENCE) {
              mParentPiece.DrawAngledDimension(graphics, (PointF)ysortedSelectedHoles[idx].Position, (PointF)ysortedSelectedHoles[idx].SlotEndPosition, (float)ysortedSelectedHoles[idx].Diameter * 0.75f);
            }
          }
        }
        for (int idx = 0; idx < xsortedSelectedHoles.Count; idx++) {
          if (idx == 0)
            mParentPiece.DrawDimension(graphics, new PointF(0, 0), (PointF)xsortedSelectedHoles[idx].Position, verticalOffset, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular);
          else
            mParentPiece.DrawDimension(graphics, (PointF)xsortedSelectedHoles[idx - 1].Position, (PointF)xsortedSelectedHoles[idx].Position, verticalOffset, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular);

          if (xsortedSelectedHoles[idx].HoleType == HoleType.Slot || xsortedSelectedHoles[idx].HoleType == HoleType.SquareSlot) {
            if (xsortedSelectedHoles[idx].SlotLength > POSITION_TOLERENCE) {
              mParentPiece.DrawAngledDimension(graphics, (PointF)xsortedSelectedHoles[idx].Position, (PointF)xsortedSelectedHoles[idx].SlotEndPosition, (float)xsortedSelectedHoles[idx].Diameter * 0.75f);
            }
          }

        }

        // These closing dimensions run from the last row and last column to the far edges. They
        // assume the lists are not empty, which the Any check above ensures.
        mParentPiece.DrawDimension(graphics, (PointF)ysortedSelectedHoles[ysortedSelectedHoles.Count - 1].Position, new PointF(0, (float)mProfileSize.Y), offset, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular);
        mParentPiece.DrawDimension(graphics, (PointF)xsortedSelectedHoles[xsortedSelectedHoles.Count - 1].Position, new PointF((float)mProfileSize.X, 0), verticalOffset, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular);
      }
    }

    private void DrawHoleDimensions(System.Drawing.Graphics graphics, HoleView hole) {
      // Whether the parent flips this hole's face for display picks the corner that the vertical
      // dimension starts from: (sizeX, sizeY) when flipped, (sizeX, 0) otherwise. The horizontal
      // dimension always starts at (0, sizeY).
      bool flippedForDisplay = mParentPiece.FlipHoleForDisplay(hole.Face);

      // The usual offset from the hole centres to the dimension line
      float offset = (float)mProfileSize.X + (mParentPiece.DrawingScale / 100f);
      float verticalOffset = (float)mProfileSize.Y + (mParentPiece.DrawingScale / 100f);

      // width dimensions next to hole
      mParentPiece.DrawDimension(graphics, new PointF(0, (float)mProfileSize.Y), (PointF)hole.Position, verticalOffset, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular);

      // height dimensions
      if (flippedForDisplay)
        mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, (float)mProfileSize.Y), (PointF)hole.Position, offset, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular);
      else
        mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, 0), (PointF)hole.Position, offset, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular);

      // Slot length must exceed POSITION_TOLERENCE for the angled length dimension, so zero-length
      // slots get none.
      if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot) {
        if (hole.SlotLength > POSITION_TOLERENCE) {
          mParentPiece.DrawAngledDimension(graphics, (PointF)hole.Position, (PointF)hole.SlotEndPosition, (float)hole.Diameter * 0.75f);
        }
      }
    }

    /// <summary>
    /// Adds the overall length dimension above the face, but only for the first displayed profile
    /// of the parent piece. Every displayed face gets a depth dimension on its left side. Circular
    /// sections show the depth with a diameter sign, and asymmetric beams shift it to match their
    /// centred flange extents.
    /// </summary>
    internal void DrawProfileDimensions(System.Drawing.Graphics graphics) {
      float textOffset = mParentPiece.DrawingScale / 100f;
      float miniTextOffset = mParentPiece.DrawingScale / 50f;

      System.Drawing.RectangleF widthFontRectF = new RectangleF(PointF.Empty, new SizeF((float)mProfileSize.X, (float)mProfileSize.Y));

      // if this is the first visible profile view, then add in the overal piece length dimension
      if (this == mParentPiece.ProfileViews.Where(x=>x.DisplayProfile).FirstOrDefault()) {
        // The label combines the section stock size with the face length taken from ProfileSize.X.
        string dimensionText = string.Format(CamViewerStrings.OverallLength, mParentPiece.OriginalPiece.Section.StockSize, mParentPiece.GetLengthString(widthFontRectF.Width));
        mParentPiece.DrawDimension(graphics, new PointF(widthFontRectF.Left, 0), new PointF(widthFontRectF.Right, 0), -miniTextOffset, DimensionDirection.Horizontal, DimensionTextPosition.Parallel, dimensionText);
      }

      // height dimensions
      string heightText = null;
      // For circular shapes the depth dimension is labelled as a diameter. For other shapes null
      // text is passed to DrawDimension.
      if (mParentPiece.ShapeType == ShapeType.CircularHollowSection || mParentPiece.ShapeType == ShapeType.CircularSection) {
        heightText = string.Format("Ø{0}", mParentPiece.GetLengthString(widthFontRectF.Height));
      }

      // Matches GetYExtents: section width 300 and face depth 250 give an offset of 25, so the
      // dimension runs from 25 to 275.
      double heightOffsetY = mParentPiece.ShapeType == ShapeType.AsymmetricBeamSection 
        ? 0.5 * (mParentPiece.OriginalPiece.Section.Width - mProfileSize.Y) 
        : 0.0;
      // A negative offset places the dimension on the left of the face.
      mParentPiece.DrawDimension(graphics, new PointF(0, (float)heightOffsetY + widthFontRectF.Top)
        , new PointF(0, (float)heightOffsetY + widthFontRectF.Bottom)
        , -textOffset, DimensionDirection.Vertical, DimensionTextPosition.Parallel, heightText);
    }

    /// <summary>
    /// Places the localised face name centred over the face and bottom-aligned just above it. The
    /// centre uses the parent's shrunk position of the face length, not the raw length.
    /// </summary>
    internal void DrawFaceNameLabel(System.Drawing.Graphics graphics) {
      float textOffset = mParentPiece.DrawingScale / 400f;

      System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
      stringFormat.Alignment = System.Drawing.StringAlignment.Center;
      stringFormat.LineAlignment = System.Drawing.StringAlignment.Far;

      // LineAlignment Far puts the text's bottom at this point, so the name sits above y =
      // -textOffset.
      PointF position = new PointF((float)mParentPiece.GetShrunkPosition(mProfileSize.X) / 2f, -textOffset);

      graphics.DrawString(SystemStringHandler.GetLocalisedEnumValue(mFaceType), mParentPiece.DrawFont, Brushes.Black, position, stringFormat);
    }


    /// <summary>
    /// Must be called once at the start of each piece draw, before DrawCopeLabels, so that mid-cope
    /// names are drawn again in the new draw.
    /// </summary>
    internal void BeginPieceDraw() {
      mMidCopesWithDrawnCopeNames.Clear();
    }

    /// <summary>
    /// Draws cope brackets and names around the face. Left and right copes get two vertical
    /// brackets outside the face ends, covering the top and bottom halves of the depth. Top and
    /// bottom copes get one horizontal bracket per mid-cope span above or below the face. Names are
    /// drawn when nothing is selected or when they belong to the selected pattern.
    /// </summary>
    internal void DrawCopeLabels(System.Drawing.Graphics graphics, CopeSide[] sidesToDraw) {
      float bracketDepth = mParentPiece.DrawingScale / 180f;
      float textOffset = bracketDepth / 1.0f;
      float textOffsetFromBracket = bracketDepth * 2f;

      // All sides come from the parent's single Cope object. Selection state is read from it and
      // never changed here.
      Cope cope = mParentPiece.Cope;

      // Left and right copes are profile dependent
      foreach (CopeSide side in Cope.LeftRightSides) {
        // Only the sides in sidesToDraw are processed, so a caller can draw one side at a time.
        if (sidesToDraw.Contains(side)) {
          ProfileSide profileSide = Cope.CopeSideToProfileSide(mFaceType, side);
          System.Drawing.Color color = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableCopeLabel : Palette.NotSelectable;
          System.Drawing.Brush brush = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableBrushCopeLabel : Palette.NotSelectableBrush;

          // Despite its name this value is a Y position, half the face depth, where the two
          // vertical brackets meet.
          float copeLabelXPos = (float)(mProfileSize.Y * 0.50);
          float bracketXStart = profileSide == ProfileSide.Left ? -textOffsetFromBracket : (float)mParentPiece.GetShrunkPosition(mProfileSize.X) + textOffsetFromBracket;
          PointF middlePosition = new PointF(bracketXStart, copeLabelXPos); ;

          float copeTopXPos = (float)(mProfileSize.Y * 0.250);
          PointF topPosition = new PointF(bracketXStart, copeTopXPos);

          float copeBotXPos = (float)(mProfileSize.Y * 0.750);
          PointF botPosition = new PointF(bracketXStart, copeBotXPos);

          System.Drawing.Color topColor = color, botColor = color;
          System.Drawing.Brush topBrush = brush, botBrush = brush;

          ProfileParameters topCopeParams = null, botCopeParams = null;
          // A full-depth cope, when present, supplies both halves, so both labels and brackets
          // show the same pattern.
          ProfileParameters fullCopeParams = cope.GetParametersForFace(side, mFaceType, CopeSpan.Full);

          // Without a full cope, the halves are looked up separately. The UID reads below need
          // both of them to be present.
          if (fullCopeParams == null) {
            topCopeParams = cope.GetParametersForFace(side, mFaceType, CopeSpan.Top);
            botCopeParams = cope.GetParametersForFace(side, mFaceType, CopeSpan.Bot);
          }
          else {
            topCopeParams = botCopeParams = fullCopeParams;
            fullCopeParams = null;
          }

          // Exact selection and pattern selection both give the selected colour. Only exact
          // selection also gives the solid bar in DrawCopeBracket.
          bool topSelected = cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Top, topCopeParams.CopeParameters.UID);
          bool topPatternSelected = cope.IsPartOfSelectedPattern(topCopeParams.CopeParameters.UID);
          topColor = topSelected ? Palette.Selected : topPatternSelected ? Palette.Selected : color;
          topBrush = topSelected ? Palette.SelectedBrush : topPatternSelected ? Palette.SelectedBrush : brush;
          bool botSelected = cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Bot, botCopeParams.CopeParameters.UID);
          bool botPatternSelected = cope.IsPartOfSelectedPattern(botCopeParams.CopeParameters.UID);
          botColor = botSelected ? Palette.Selected : botPatternSelected ? Palette.Selected : color;
          botBrush = botSelected ? Palette.SelectedBrush : botPatternSelected ? Palette.SelectedBrush : brush;


          System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
          stringFormat.Alignment = profileSide == ProfileSide.Left ? StringAlignment.Far : StringAlignment.Near;
          stringFormat.LineAlignment = StringAlignment.Center;

          // move text out of the bracket to the edge if the bracket overlap text positions
          // we're looking for +- slight difference
          if (Math.Abs(topPosition.Y - botPosition.Y) < bracketDepth * 2.0f) {
            // Top and bottom labels sit at 25% and 75% of the depth, so they are nudged apart only
            // when the depth is below four bracket depths. With a bracket depth of 10 and a depth
            // of 30, the gap of 15 is under 20, so each moves out by 5.
            topPosition.Y -= bracketDepth * 0.5f;
            botPosition.Y += bracketDepth * 0.5f;
          }

          // The label is pushed one further bracket depth plus text offset outward. With a bracket
          // depth of 10, a left label ends at x = -40, outside a bracket spine at -30.
          if (cope.SelectedSide == CopeSide.Unknown || topPatternSelected) {
            PointF labelPosition = topPosition;
            if (profileSide == ProfileSide.Left)
              labelPosition.X -= bracketDepth + textOffset;
            else
              labelPosition.X += bracketDepth + textOffset;

            string patternDebugName = topCopeParams.CopeParameters.Pattern.DisplayName;
            graphics.DrawString(patternDebugName, mParentPiece.DrawFont, topBrush, labelPosition, stringFormat);
          }

          if (cope.SelectedSide == CopeSide.Unknown || botPatternSelected) {
            PointF labelPosition = botPosition;
            if (profileSide == ProfileSide.Left)
              labelPosition.X -= bracketDepth + textOffset;
            else
              labelPosition.X += bracketDepth + textOffset;

            string patternDebugName = botCopeParams.CopeParameters.Pattern.DisplayName;
            graphics.DrawString(patternDebugName, mParentPiece.DrawFont, botBrush, labelPosition, stringFormat);
          }

          // Both brackets start at the middle: the top one runs half the depth upward (negative
          // length), the bottom one half the depth downward.
          DrawCopeBracket(graphics, profileSide, bracketDepth, topSelected, topPatternSelected, topColor, middlePosition, (float)(-mProfileSize.Y * 0.5));
          DrawCopeBracket(graphics, profileSide, bracketDepth, botSelected, botPatternSelected, botColor, middlePosition, (float)(mProfileSize.Y * 0.5));
        }
      }


      // Top and bottom copes move off the edge
      foreach (CopeSide side in Cope.TopBotSides) {
        // Top and bottom copes can have several spans along the face, each taken in the order the
        // side parameters give for this face.
        if (sidesToDraw.Contains(side)) {
          ProfileSide profileSide = Cope.CopeSideToProfileSide(mFaceType, side);

          SideParameters sideParams = cope.GetSideParameters(side);
          // Each entry is one mid-cope span with its own bounds, selection state and label.
          var orderedParams = sideParams.GetOrderedParametersForFace(mFaceType);

          foreach (ProfileParameters profileParams in orderedParams) {
            bool showName = true;

            string name =  profileParams.CopeParameters.Pattern.DisplayName;
            Vector2[] bounds = new Vector2[] { Vector2.Zero, Vector2.Zero };
            // If bounds are not available, the bracket falls back to zero length at x = 0.
            if (profileParams.GetBounds(out Vector2[] tempBounds, showName))
              bounds = tempBounds;

            System.Drawing.Color color = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableCopeLabel : Palette.NotSelectable;
            System.Drawing.Brush brush = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableBrushCopeLabel : Palette.NotSelectableBrush;

            // Top brackets sit above the face at negative Y, bottom ones below sizeY, both two
            // bracket depths out.
            float textYPos = profileSide == ProfileSide.Top ? -textOffsetFromBracket : (float)mProfileSize.Y + textOffsetFromBracket;
            float bracketXStart = (float)bounds[0].X;
            PointF bracketPosition = new PointF(bracketXStart, textYPos);
            float bracketLength = (float)(bounds[1].X - bounds[0].X);

            System.Drawing.Color colorByOutlineWidth = color;
            System.Drawing.Brush brushByOutlineWidth = brush;

            // Queried with the Mid span, unlike the left and right sides, which use Top and Bot.
            bool exactSelection = cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Mid, profileParams.CopeParameters.UID);
            bool patternSelection = cope.IsPartOfSelectedPattern(profileParams.CopeParameters.UID);
            colorByOutlineWidth = exactSelection ? Palette.Selected : patternSelection ? Palette.Selected : color;
            brushByOutlineWidth = exactSelection ? Palette.SelectedBrush : patternSelection ? Palette.SelectedBrush : brush;
            // Each parameter set is labelled at most once per piece draw, tracked in
            // mMidCopesWithDrawnCopeNames.
            if ((cope.SelectedSide == CopeSide.Unknown || patternSelection) && !mMidCopesWithDrawnCopeNames.Contains(profileParams)) {
              StringFormat textAlignment = new StringFormat();
              textAlignment.Alignment = StringAlignment.Center;
              textAlignment.LineAlignment = StringAlignment.Center;

              // By default the label is centred over the bracket.
              PointF labelPos = new PointF((float)(bounds[0].X + ((float)bracketLength) * 0.5), bracketPosition.Y);
              

              // if the text is in frame, draw it!
              double startView = mParentPiece.ActiveDrawSection.Start;
              double endView = mParentPiece.ActiveDrawSection.End;
              // A span partly in the visible section is recorded as drawn, and its label is kept
              // inside the view. A span fully outside is still drawn here but not recorded, so a
              // later section can place its label. Example: bounds 500..1200 and view 1000..2000
              // give a centre of 850, so the label moves to 1000 and is left-aligned.
              if ((bounds[0].X >= startView && bounds[0].X <= endView) || (bounds[1].X >= startView && bounds[1].X <= endView)) {
                mMidCopesWithDrawnCopeNames.Add(profileParams);

                // if the middle isn't on screen, we have to move the text to the start or end of the visible in the visible area
                if (labelPos.X < mParentPiece.ActiveDrawSection.Start) {
                  labelPos.X = (float)mParentPiece.ActiveDrawSection.Start;
                  textAlignment.Alignment = StringAlignment.Near;
                }
                else if (labelPos.X > mParentPiece.ActiveDrawSection.End) {
                  labelPos.X = (float)mParentPiece.ActiveDrawSection.End;
                  textAlignment.Alignment = StringAlignment.Far;
                }
              }

              // The label moves one more bracket depth plus text offset away from the face, clear
              // of the bracket.
              if (profileSide == ProfileSide.Top)
                labelPos.Y -= bracketDepth + textOffset;
              else
                labelPos.Y += bracketDepth + textOffset;

              int startEdgeIdx = 0;
              profileParams.CopeParameters.GetStartingEdgeIndexForMidCope(mFaceType, out startEdgeIdx);
              var baselineLabel = profileParams.CopeParameters.MidOrigin;
              graphics.DrawString(name, mParentPiece.DrawFont, brushByOutlineWidth, labelPos, textAlignment);
            }

            // The bracket is drawn for every span, whether or not its name was drawn.
            DrawCopeBracket(graphics, profileSide, bracketDepth, exactSelection, patternSelection, colorByOutlineWidth, bracketPosition, bracketLength);
          }
        }
      }
    }

    /// <summary>
    /// Draws one bracket opening toward the face. The origin is pushed one bracket depth outward,
    /// and the end ticks point back by the same distance. An exact selection is drawn as a solid
    /// bar filling the bracket, otherwise a spine with two end ticks, 2 wide when part of a
    /// selected pattern and hairline otherwise. Example: Left, depth 10, origin (-20, 100), length
    /// 50 gives a spine from (-30, 100) to (-30, 150) and ticks to x = -20.
    /// </summary>
    private void DrawCopeBracket(System.Drawing.Graphics graphics, ProfileSide side, float bracketDepth, bool exactSelection, bool partofSelection, System.Drawing.Color color, PointF origin, float bracketLength) {
      if (side == ProfileSide.Left)
        origin.X -= bracketDepth;
      else if (side == ProfileSide.Right)
        origin.X += bracketDepth;
      else if (side == ProfileSide.Top)
        origin.Y -= bracketDepth;
      else if (side == ProfileSide.Bot)
        origin.Y += bracketDepth;

      // Left and Top use a positive depth, Right and Bot a negative one. Since the origin moved
      // outward, this always points the ticks back toward the face.
      float depth;
      switch (side) {
        case ProfileSide.Left:
        case ProfileSide.Top:
          depth = bracketDepth;
          break;
        default:
          depth = -bracketDepth;
          break;
      }
      float length = depth;
      bool horizontal = side == ProfileSide.Top || side == ProfileSide.Bot;

      // The bar's pen width equals the bracket depth, and it is drawn along the midline between
      // spine and tick ends, so it covers the whole bracket area.
      if (exactSelection) {
        using (System.Drawing.Pen pen = new System.Drawing.Pen(color, Math.Abs(length))) {

          System.Drawing.PointF lineStart, lineEnd;
          if (horizontal) {
            lineStart = new PointF(origin.X, origin.Y + length * 0.5f);
            lineEnd = new PointF(origin.X + bracketLength, origin.Y + length * 0.5f);
          }
          else {
            lineStart = new PointF(origin.X + length * 0.5f, origin.Y);
            lineEnd = new PointF(origin.X + length * 0.5f, origin.Y + bracketLength);
          }
          graphics.DrawLine(pen, lineStart, lineEnd);
        }
      }
      else {
        // Pen width 0 gives a one-pixel hairline; 2 is used for brackets in a selected pattern.
        using (System.Drawing.Pen pen = new System.Drawing.Pen(color, partofSelection ? 2 : 0)) {
          System.Drawing.PointF firstStart, firstEnd, secondStart, secondEnd, thirdStart, thirdEnd;
          if (horizontal) {
            firstStart = new PointF(origin.X, origin.Y);
            firstEnd = new PointF(origin.X + bracketLength, origin.Y);

            secondStart = new PointF(origin.X + bracketLength, origin.Y);
            secondEnd = new PointF(origin.X + bracketLength, origin.Y + length);

            thirdStart = new PointF(origin.X, origin.Y);
            thirdEnd = new PointF(origin.X, origin.Y + length);

          }
          else {
            firstStart = new PointF(origin.X, origin.Y);
            firstEnd = new PointF(origin.X, origin.Y + bracketLength);

            secondStart = new PointF(origin.X, origin.Y + bracketLength);
            secondEnd = new PointF(origin.X + length, origin.Y + bracketLength);

            thirdStart = new PointF(origin.X, origin.Y);
            thirdEnd = new PointF(origin.X + length, origin.Y);

          }
          graphics.DrawLine(pen, firstStart, firstEnd);
          graphics.DrawLine(pen, secondStart, secondEnd);
          graphics.DrawLine(pen, thirdStart, thirdEnd);

        }
      }
    }

    internal void DrawCopeEdges(System.Drawing.Graphics graphics) {
    }

    /// <summary>
    /// Draws a red debug rectangle around the stitched edges generated for one cope side. X spans
    /// edges on all four faces, while Y spans only edges on this face. Nothing is drawn when the
    /// piece has no cope.
    /// </summary>
    internal void DrawCopeBounds(System.Drawing.Graphics graphics, CopeSide copeSide) {
      Cope cope = mParentPiece.Cope;
      if (cope != null) {
        // X starts at the face end for the chosen side. Y starts with sizeY as the minimum and 0
        // as the maximum, so any edge on this face sets the Y range to its own extent. With no
        // edges on this face the height comes out negative.
        Vector2 topLeft = new Vector2(copeSide == CopeSide.Left ? 0 : mProfileSize.X, mProfileSize.Y);
        Vector2 botRight = new Vector2(copeSide == CopeSide.Left ? 0 : mProfileSize.X, 0);

        Dictionary<FaceType, List<Edge2D>> stitchedEdges = cope.GetSideParameters(copeSide).GeneratedStitchedEdges;

        // Faces are visited in a fixed order, and only those present in the dictionary contribute.
        foreach (FaceType adjacentFace in new[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear }) {
          if (stitchedEdges.ContainsKey(adjacentFace)) {
            var edges = stitchedEdges == null ? null : stitchedEdges[adjacentFace];
            if (edges != null) {
              foreach (Edge2D edge in edges) {
                // left / right
                topLeft.X = Math.Min(edge.StartVertex.Position.X, topLeft.X);
                botRight.X = Math.Max(edge.StartVertex.Position.X, botRight.X);

                topLeft.X = Math.Min(edge.EndVertex.Position.X, topLeft.X);
                botRight.X = Math.Max(edge.EndVertex.Position.X, botRight.X);

                // we only care about vertical bounds at the selected side.
                if (adjacentFace == mFaceType) {
                  // only for selected face
                  topLeft.Y = Math.Min(edge.StartVertex.Position.Y, topLeft.Y);
                  botRight.Y = Math.Max(edge.StartVertex.Position.Y, botRight.Y);

                  topLeft.Y = Math.Min(edge.EndVertex.Position.Y, topLeft.Y);
                  botRight.Y = Math.Max(edge.EndVertex.Position.Y, botRight.Y);
                }
              }
            }
          }
        }

        Vector2 topLeftRender = topLeft;

        float lengthX = (float)(botRight.X - topLeft.X);
        float lengthY = (float)(botRight.Y - topLeft.Y);

        // Pen width 1 is in world units, so the line thickness scales with the view.
        using (System.Drawing.Pen minmaxPen = new System.Drawing.Pen(Color.Red, 1)) {
          graphics.DrawRectangle(minmaxPen, (float)topLeftRender.X, (float)topLeftRender.Y, lengthX, lengthY);
        }


      }
    }

    /// <summary>
    /// Selects the first cope whose pick area contains the top-left corner of the rectangle,
    /// whatever the pick type. Top and bottom spans are tried first, with areas from their bounds
    /// stretched toward the face's mid-depth. Then four fixed quarter areas are tried for the left
    /// and right halves, with the Full cope used when a half has no span of its own.
    /// </summary>
    internal void PickCopes(System.Drawing.RectangleF rectangle, View2DControl.PickType pickType) {
      rectangle.X -= (float)this.mProfileOffset.X; // we need to compare to a plate origin of zero, and the local rendering space has an additional offset
      rectangle.Y -= (float)this.mProfileOffset.Y;

      float heightOffset = 15 / mParentPiece.ViewScale;
      bool done = false;
      Cope cope = mParentPiece.Cope;
      // just check top and bot, left and right are profile dependent
      foreach (CopeSide side in Cope.TopBotSides) {
        // Only the mapped profile side is used, to decide whether the pick area lies above or
        // below the face.
        ProfileSide profileSide = Cope.CopeSideToProfileSide(mFaceType, side);

        SideParameters sideParams = cope.GetSideParameters(side);
        foreach (ProfileParameters profileParams in sideParams.GetOrderedParametersForFace(mFaceType)) {
          // Spans without bounds cannot be picked and are skipped.
          if (!profileParams.GetBounds(out Vector2[] bounds, false))
            continue;


          CopeSpan copeSpan = profileParams.Pattern.Span;
          // The label area above or below the face is included by stretching six bracket depths
          // past the bounds (DrawingScale / 180, the same ratio DrawCopeLabels uses).
          double heightOffsetAbs = mParentPiece.DrawingScale / 180 * 6;

          // A top span's area runs from above its bounds down to mid-depth; a bottom span's from
          // mid-depth to below its bounds.
          if (profileSide == ProfileSide.Top) {
            bounds[0].Y -= heightOffsetAbs;
            bounds[1].Y = mProfileSize.Y * 0.5;
          }
          else {
            bounds[0].Y = mProfileSize.Y * 0.5;
            bounds[1].Y += heightOffsetAbs;
          }

          Vector2 picPos2D = (Vector2)rectangle.Location;

          // The first matching span is selected and both loops stop, so overlapping spans resolve
          // to the earliest in order.
          if (picPos2D.X >= bounds[0].X && picPos2D.X <= bounds[1].X && picPos2D.Y >= bounds[0].Y && picPos2D.Y <= bounds[1].Y) {
            cope.SetSelection(side, mFaceType, copeSpan, profileParams.CopeParameters.UID);
            done = true;
            break;
          }
        }
        if (done)
          break;
      }

      // Check the left and right, side is dependent on the profile so this is a little more complicated
      if (!done) {
        // These areas reach twenty bracket depths beyond the face end, much wider than the drawn
        // bracket, so clicks on the label also hit.
        float bracketDepth = mParentPiece.DrawingScale / 180 * 20;
        CopeSpan[] copeSpans = new CopeSpan[] { CopeSpan.Top, CopeSpan.Bot };
        foreach (CopeSide copeSide in Cope.LeftRightSides) {
          foreach (CopeSpan span in copeSpans) {
            Vector2[] bounds = new Vector2[] { Vector2.Zero, Vector2.Zero };
            // Left covers from beyond x = 0 to mid-length and Right from mid-length to beyond
            // sizeX. Top and bottom halves split the depth at sizeY / 2.
            if (copeSide == CopeSide.Left) {
              bounds[1].X = mProfileSize.X * 0.5;
              bounds[0].X = -bracketDepth;
            }
            else {
              bounds[0].X = mProfileSize.X * 0.5;
              bounds[1].X = mProfileSize.X + bracketDepth;
            }

            if (span == CopeSpan.Top) {
              bounds[0].Y = 0;
              bounds[1].Y = (float)(ProfileSize.Y * 0.5);
            }
            else {
              bounds[0].Y = ProfileSize.Y * 0.5f;
              bounds[1].Y = ProfileSize.Y;
            }

            Vector2 picPos2D = (Vector2)rectangle.Location;

            if (picPos2D.X >= bounds[0].X && picPos2D.X <= bounds[1].X && picPos2D.Y >= bounds[0].Y && picPos2D.Y <= bounds[1].Y) {
              // A half without its own span falls back to the Full cope. If neither exists,
              // nothing is selected and the search continues.
              ProfileParameters profileParams = cope.GetParametersForFace(copeSide, mFaceType, span);
              if (profileParams == null)
                profileParams = cope.GetParametersForFace(copeSide, mFaceType, CopeSpan.Full);

              if (profileParams != null) {
                cope.SetSelection(copeSide, mFaceType, span, profileParams.CopeParameters.UID);
                done = true;
                break;
              }
            }
          }

          if (done)
            break;
        }
      }
    }

    /// <summary>
    /// Collects scribe parts on this face hit by the pick. Text is tested as its rotated rendered
    /// rectangle, and contour edges by distance or containment. A part can be added more than once,
    /// once for its text and once per matching edge, so the result may contain repeats.
    /// </summary>
    internal IEnumerable<ScribePart> PickScribes(System.Drawing.RectangleF rectangle, View2DControl.PickType pickType) {
      List<ScribePart> pickList = new List<ScribePart>();
      // The distance tolerance is 15 divided by the view scale, so the same on-screen distance
      // applies at any zoom.
      double tolerence = 15.0 / mParentPiece.ViewScale;

      rectangle.X -= (float)this.mProfileOffset.X; // we need to compare to a plate origin of zero, and the local rendering space has an additional offset
      rectangle.Y -= (float)this.mProfileOffset.Y;

      // Only scribes on this face are tested.
      foreach (Scribe scribe in mParentPiece.Scribes) {
        if (scribe.Face != this.FaceType) {
          continue;
        }

        foreach (ScribePart scribePart in scribe.Parts) {
          // test the text as a rectangle first
          if (scribePart.Text != null && !string.IsNullOrEmpty(scribePart.Text.Name) && !scribePart.Text.Name.StartsWith("$")) {
            if (pickType == View2DControl.PickType.Point) {
              // for points we make it a small rectangle around the point, so that the result of the intersection is guaranteed to be consistent
              RectangleF pickRectangle = new RectangleF((int)scribePart.Text.Position.X, (int)scribePart.Text.Position.Y, (int)scribePart.Text.RenderedSize.X, (int)scribePart.Text.RenderedSize.Y);
              // The text rectangle uses truncated integers from the position and the size stored
              // by DrawScribes. Position (12.7, 5.2) and size (30.9, 8.6) give (12, 5, 30, 8). Its
              // angle is converted from degrees to radians and negated to match the drawing
              // rotation.
              if (Functions.RotatedRectanglesIntersect(rectangle, pickRectangle, 0, -scribePart.Text.Angle * (Math.PI / 180.0)))
                pickList.Add(scribePart);
            }
            else if (pickType == View2DControl.PickType.Rectangle) {
              RectangleF pickRectangle = new RectangleF((int)scribePart.Text.Position.X, (int)scribePart.Text.Position.Y, (int)scribePart.Text.RenderedSize.X, (int)scribePart.Text.RenderedSize.Y);
              if (Functions.RotatedRectanglesIntersect(rectangle, pickRectangle, 0, -scribePart.Text.Angle * (Math.PI / 180.0)))
                pickList.Add(scribePart);
            }
            else if (pickType == View2DControl.PickType.Window) {
              // Window picking needs all four rotated corners of the text rectangle inside the
              // window.
              RectangleF pickRectangle = new RectangleF((int)scribePart.Text.Position.X, (int)scribePart.Text.Position.Y, (int)scribePart.Text.RenderedSize.X, (int)scribePart.Text.RenderedSize.Y);
              Matrix2 transform = Matrix2.Rotation(-scribePart.Text.Angle * (Math.PI / 180.0));

              Vector2[] vecs = new Vector2[4];

              vecs[0] = (Vector2)pickRectangle.Location + transform * new Vector2(0, 0);
              vecs[1] = (Vector2)pickRectangle.Location + transform * new Vector2(pickRectangle.Width, 0);
              vecs[2] = (Vector2)pickRectangle.Location + transform * new Vector2(pickRectangle.Width, pickRectangle.Height);
              vecs[3] = (Vector2)pickRectangle.Location + transform * new Vector2(0, pickRectangle.Height);

              // Corners are built by rotating the rectangle's offsets about its location, the same
              // pivot DrawScribes rotates text about.
              if (rectangle.Contains(vecs[0]) && rectangle.Contains(vecs[1]) && rectangle.Contains(vecs[2]) && rectangle.Contains(vecs[3])) {
                pickList.Add(scribePart);
              }
            }
          }

          // also test the individual edges of the contour
          // first if the contour intersects the point, then the rectangle is redundant
          if (pickType == View2DControl.PickType.Point) {

            // A point pick hits an edge within tolerance of the rectangle's location. Every
            // matching edge adds the part again.
            for (int edgeIdx = 0; edgeIdx < scribePart.Contour.Edges.Count; edgeIdx++) {
              Vector2 s = scribePart.Contour.Edges[edgeIdx].Start;
              Vector2 d = scribePart.Contour.Edges[edgeIdx].End;

              double f = 0;
              // The fraction along the edge is filled by the call and not used here.
              if(Functions.PointLineIntersection2D((Vector2)rectangle.Location, s, d, ref f, tolerence))
                pickList.Add(scribePart);
            }
          }
          else if (pickType == View2DControl.PickType.Rectangle) {
            // The pick rectangle is truncated to integers for the crossing test.
            Rectangle rect = new Rectangle((int)(rectangle.Location).X, (int)(rectangle.Location).Y, (int)rectangle.Width, (int)rectangle.Height);
            for (int edgeIdx = 0; edgeIdx < scribePart.Contour.Edges.Count; edgeIdx++) {
              Vector2 s = scribePart.Contour.Edges[edgeIdx].Start;
              Vector2 d = scribePart.Contour.Edges[edgeIdx].End;

              double f = 0;
              // An edge counts if it crosses the rectangle or passes near its top-left corner.
              if (Functions.LineCrossRectangle(s.X, s.Y, d.X, d.Y, rect) || Functions.PointLineIntersection2D((Vector2)rectangle.Location, s, d, ref f, tolerence))
                pickList.Add(scribePart);
            }
          }
          else if (pickType == View2DControl.PickType.Window) {
                          // A part with no edges is never window-picked. Otherwise every edge's
                          // two ends must lie inside the window.
                          var windowAreaOK = scribePart.Contour.Edges.Count > 0;
                          foreach (ContourEdge edge in scribePart.Contour.Edges) {
                            windowAreaOK &= (rectangle).Contains(edge.Start) && (rectangle).Contains(edge.End);                            
                          }

                          if (windowAreaOK) {
                            pickList.Add(scribePart);
                          }
          }
        }
      }

      // The list is returned as it is, repeats included.
      return pickList.AsEnumerable();
    }

    /// <summary>
    /// Tests this face's holes against the pick, shifted into face space. Point picks use only the
    /// rectangle location, Rectangle picks any overlap, and Window picks full containment, as
    /// decided by the hole's own tests.
    /// </summary>
    internal IEnumerable<HoleView> PickHoles(System.Drawing.RectangleF rectangle, View2DControl.PickType pickType) {
      List<HoleView> pickList = new List<HoleView>();
      rectangle.X -= (float)this.mProfileOffset.X; // we need to compare to a plate origin of zero, and the local rendering space has an additional offset
      rectangle.Y -= (float)this.mProfileOffset.Y;
      var holesForFace = mParentPiece.Holes.Where(x => x.Face == mFaceType);
      foreach (HoleView hole in holesForFace) {
        if (pickType == View2DControl.PickType.Point) {
          if (hole.Intersects(rectangle.Location))
            pickList.Add(hole);
        }
        else if (pickType == View2DControl.PickType.Rectangle) {
          if (hole.Intersects(rectangle))
            pickList.Add(hole);
        }
        else if (pickType == View2DControl.PickType.Window) {
          if (hole.ContainedBy(rectangle))
            pickList.Add(hole);
        }
      }

      return pickList.AsEnumerable();
    }

    /// <summary>
    /// Tests mirrored copies of the paired face's holes but returns the original holes, so a
    /// selection made here lands on the other face. Returns nothing when this face cannot see
    /// through to the paired face.
    /// </summary>
    internal IEnumerable<HoleView> PickRearHoles(System.Drawing.RectangleF rectangle, View2DControl.PickType pickType) {
      List<HoleView> pickList = new List<HoleView>();
      bool seeRearHoles = HoleVisibleFromOtherSide();
      if (seeRearHoles) {
        FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mFaceType);

        rectangle.X -= (float)this.mProfileOffset.X; // we need to compare to a plate origin of zero, and the local rendering space has an additional offset
        rectangle.Y -= (float)this.mProfileOffset.Y;
        var holesForFace = mParentPiece.Holes.Where(x => x.Face == oppositeFace && x.HoleType != HoleType.PopMark);
        foreach (HoleView hole in holesForFace) {
          // The mirrored copy is built fresh for each test and then discarded.
          var rearHole = RearHole(hole);
          if (pickType == View2DControl.PickType.Point) {
            if (rearHole.Intersects(rectangle.Location))
              pickList.Add(hole);
          }
          else if (pickType == View2DControl.PickType.Rectangle) {
            if (rearHole.Intersects(rectangle))
              pickList.Add(hole);
          }
          else if (pickType == View2DControl.PickType.Window) {
            if (rearHole.ContainedBy(rectangle))
              pickList.Add(hole);
          }
        }
      }
      return pickList.AsEnumerable();
    }

    /// <summary>
    /// Rebuilds mSolidGeometry as one face holding a loop per point list. If the point and bevel
    /// list counts differ, nothing is changed, and the old geometry is kept. profileTypes and
    /// scribeTypes are indexed per loop, so they must be at least as long as profilePoints.
    /// </summary>
    internal void ConstructFaceGeometry(List<List<Vector2>> profilePoints, List<List<Bevel2D>> profileBevels, List<Profile.ProfileType> profileTypes, List<ScribeType> scribeTypes) {
      int numLoopsToConstruct = profilePoints.Count;
      // When the counts match, the old solid is always replaced, even if profilePoints is empty,
      // which leaves a solid with no faces.
      if (profilePoints.Count == profileBevels.Count) {
        mSolidGeometry = new Solid2D();

        // All loops go into one face, so external and internal contours live side by side in
        // Faces[0].
        if (profilePoints.Count > 0) {
          // all loops get stored as part of the same face
          Face2D outFace = mSolidGeometry.AddFace();

          for (int loopIdx = 0; loopIdx < profilePoints.Count; loopIdx++) {
            List<Vector2> points = profilePoints[loopIdx];
            List<Bevel2D> bevels = profileBevels[loopIdx];
            Profile.ProfileType profileType = profileTypes[loopIdx];
            ScribeType scribeType = scribeTypes[loopIdx];

            // Each point needs exactly two bevels, A then B. A loop whose bevel count is not twice
            // its point count is skipped without notice.
            if (points.Count * 2 == bevels.Count) {
              Loop2D outLoop = outFace.AddLoop(profileType, scribeType);

              Vertex2D startVertex = null;
              Vertex2D lastVertex = null;
              Bevel2D bevelStart = null;
              Bevel2D bevelEnd = null;
              for (int pointIdx = 0; pointIdx < points.Count; pointIdx++) {
                Vector2 pos = points[pointIdx];

                Bevel2D bevelA = bevels[pointIdx * 2].Clone();
                Bevel2D bevelB = bevels[pointIdx * 2 + 1].Clone();

                Vertex2D currentVertex = new Vertex2D(pos);
                // The first vertex is kept so the closing edge can return to it.
                if (startVertex == null)
                  startVertex = currentVertex;

                // Edge i runs from point i to point i + 1 and takes point i's bevels. Consecutive
                // edges share the vertex object between them.
                if (lastVertex != null) {
                  outLoop.AddEdge(new Edge2D(lastVertex, currentVertex, bevelStart, bevelEnd));
                }

                // Point i's bevels are held until the edge starting at point i is created on the
                // next step, or by the closing edge.
                lastVertex = currentVertex;
                bevelStart = bevelA;
                bevelEnd = bevelB;
              }

              // add the last edge
              outLoop.AddEdge(new Edge2D(lastVertex, startVertex, bevelStart, bevelEnd));

              // Runs of short straight edges are replaced by arcs once the loop is closed.
              outLoop.ConvertPieceWiseLinearCurvesIntoArcs();
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the plate bands and root radius lines for this face from the section and shape. On
    /// flange faces of I-shapes the web appears as a band centred at width / 2 ± web thickness / 2.
    /// On web faces the flanges appear as bands at each edge. Centre lines are not touched. Shapes
    /// with no case here get no plates and keep their previous InternalPlatesVisible value.
    /// </summary>
    internal void ConstructProfileInternalLines(StruCam.Section pieceSection, ShapeType shapeType, double rootRadius) {
      // Both lists are cleared first, so calling this again replaces the old bands instead of
      // adding to them.
      mRootRadiusLines.Clear(); 
      mInternalPlates.Clear();

      // We need to produce a set of plate positions to mark the open piece plates
      var faceType = FaceType;
      bool topSelected = faceType == FaceType.TopFlange;
      bool botSelected = faceType == FaceType.BotFlange;
      bool webFrontSelected = faceType == FaceType.WebFront;
      bool webRearSelected = faceType == FaceType.WebRear;

      // Face width comes from the section width, and face depth from the section depth, not from
      // ProfileSize.
      double profileSizeX = pieceSection.Width;
      double profileSizeY = pieceSection.Depth;

      double profileCentreX = profileSizeX / 2;
      double profileCentreY = this.ProfileSize.Y / 2;

      double webThickness = pieceSection.WebThickness;
      double flangeThickness = pieceSection.FlangeThickness;

      // Example: width 200 and web 10 give a web band from 95 to 105.
      double cutFromCentre = webThickness / 2;

      // Root radius lines are drawn only for a positive radius.
      bool drawRootRadii = rootRadius > 0;
      switch (shapeType) {
        case ShapeType.UniversalBeam:
        case ShapeType.UniversalColumn:
        case ShapeType.AsymmetricBeamSection:
          // Beam flange faces show the web band but hide it (dashed), while web faces show flange
          // bands filled. Front and rear web faces list outer and inside flange sides in opposite
          // order.
          if (topSelected) {
            this.InternalPlatesVisible = false;
            AddInternalPlateMarkers(InternalFaceType.WebRear, profileCentreX - cutFromCentre, InternalFaceType.WebFront, profileCentreX + cutFromCentre);
          }
          else if (botSelected) {
            this.InternalPlatesVisible = false;
            AddInternalPlateMarkers(InternalFaceType.WebFront, profileCentreX - cutFromCentre, InternalFaceType.WebRear, profileCentreX + cutFromCentre);
          }
          else {
            // On web faces the order of plates depends on front or rear. WebFront puts the top
            // flange at Y = 0, and WebRear the bottom flange.
            this.InternalPlatesVisible = true;
            if (webFrontSelected) {
              AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
              AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, profileSizeY - flangeThickness, InternalFaceType.BottomFlange, profileSizeY);
            }
            else {
              AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
              AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, profileSizeY - flangeThickness, InternalFaceType.TopFlange, profileSizeY);
            }
          }
          break;

        // Channels place the web at one edge of each flange face, and the plates are filled only
        // on WebFront.
        case ShapeType.RolledSteelChannels:
        case ShapeType.ParallelFlangeChannels:
          if (botSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebFront, webThickness);
          }
          else if (topSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebFront, profileSizeX - webThickness, InternalFaceType.WebRear, profileSizeX);
          }
          else if (webRearSelected) {
            AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
            AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, profileSizeY - flangeThickness, InternalFaceType.BottomFlange, profileSizeY);
          }
          else {
            AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
            AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, profileSizeY - flangeThickness, InternalFaceType.TopFlange, profileSizeY);
          }

          // Set after the switch on face, so every channel face gets a value, whichever branch
          // ran.
          this.InternalPlatesVisible = this.FaceType == FaceType.WebFront;
          break;

        // Angles get one band per face. Faces other than the four checked leave
        // InternalPlatesVisible unchanged.
        case ShapeType.RightSquareAngle:
          if (topSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebFront, profileSizeX - webThickness, InternalFaceType.WebRear, profileSizeX);
            InternalPlatesVisible = false;
          }
          else if (botSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebFront, webThickness);
            InternalPlatesVisible = true;
          }
          else if (this.FaceType == FaceType.WebFront) {
            AddInternalPlateMarkers(InternalFaceType.BottomFlange, profileSizeY - flangeThickness, InternalFaceType.BottomFlangeInside, profileSizeY);
            InternalPlatesVisible = true;
          }
          else if (this.FaceType == FaceType.WebRear) {
            AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
            InternalPlatesVisible = false;
          }
          break;

        // Hollow sections get a band at each edge on every face, and the bands are always hidden
        // (dashed).
        case ShapeType.SquareHollowSection:
        case ShapeType.RectangularHollowSection:
          InternalPlatesVisible = false;
          if (topSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebRearInside, webThickness);
            AddInternalPlateMarkers(InternalFaceType.WebFrontInside, profileSizeX - webThickness, InternalFaceType.WebFront, profileSizeX);
          }
          else if (botSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebFront, 0, InternalFaceType.WebFrontInside, webThickness);
            AddInternalPlateMarkers(InternalFaceType.WebRearInside, profileSizeX - webThickness, InternalFaceType.WebRear, profileSizeX);
          }
          else if (webFrontSelected) {
            AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
            AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, profileSizeY - flangeThickness, InternalFaceType.BottomFlange, profileSizeY);
          }
          else {
            AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
            AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, profileSizeY - flangeThickness, InternalFaceType.TopFlange, profileSizeY);
          }
          break;

        // Tees get the web band on flange faces and a single flange band on web faces. They are
        // hidden only on the top flange face.
        case ShapeType.TeeSection:
          if (topSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebRear, profileCentreX - cutFromCentre, InternalFaceType.WebFront, profileCentreX + cutFromCentre);
          }
          else if (botSelected) {
            AddInternalPlateMarkers(InternalFaceType.WebFront, profileCentreX - cutFromCentre, InternalFaceType.WebRear, profileCentreX + cutFromCentre);
          }
          else if (this.FaceType == FaceType.WebFront) {
            AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
          }
          else if (this.FaceType == FaceType.WebRear) {
            AddInternalPlateMarkers(InternalFaceType.BottomFlange, profileSizeY - flangeThickness, InternalFaceType.BottomFlangeInside, profileSizeY);
          }

          this.InternalPlatesVisible = this.FaceType != FaceType.TopFlange; // tee normally drawn through flange centreline
          break;
      }

      // Each plate gets one line a root radius before its start and one after its end. With the 95
      // to 105 web band and radius 12, the lines are at 83 and 117.
      if (drawRootRadii) {
        foreach (var plate in InternalPlates) {
          mRootRadiusLines.Add(plate.Positions.First - rootRadius);
          mRootRadiusLines.Add(plate.Positions.Second + rootRadius);
        }
      }
    }

    /// <summary>
    /// Appends without checking for duplicates, so callers must clear the list first, as
    /// ConstructProfileInternalLines does.
    /// </summary>
    internal void AddInternalPlateMarkers(InternalFaceType faceTypeMin, double yMin, InternalFaceType faceTypeMax, double yMax) {
      mInternalPlates.Add(new InternalPlateDef(this, faceTypeMin, yMin, faceTypeMax, yMax));
    }

    /// <summary>
    /// Compares exact internal values, so TopFlange and TopFlangeInside are different here, unlike
    /// in GetInternalPlateYPositions.
    /// </summary>
    public bool HasInternalFaceType(InternalFaceType faceType) {
      bool hasInternalFaceType = false;
      foreach (InternalPlateDef plate in mInternalPlates) {
        if (plate.FaceTypes.First == faceType || plate.FaceTypes.Second == faceType) {
          hasInternalFaceType = true;
          break;
        }
      }
      return hasInternalFaceType;
    }

    /// <summary>
    /// Returns the band of the first plate that touches faceType on either side, with inside and
    /// outside treated alike. Failing that, and if the parent marks the face as shared, it tries
    /// the shared face type. yMin and yMax are 0 and the result is false when nothing matches.
    /// </summary>
    public bool GetInternalPlateYPositions(FaceType faceType, out double yMin, out double yMax) {
      bool foundPlate = false;

      yMin = yMax = 0;

      // First match wins, so with two bands for one face only the first listed is returned.
      foreach (InternalPlateDef plate in mInternalPlates) {
        if (InternalFaceTypeToFaceType(plate.FaceTypes.First) == faceType || InternalFaceTypeToFaceType(plate.FaceTypes.Second) == faceType) {
          yMin = plate.Positions.First;
          yMax = plate.Positions.Second;
          foundPlate = true;
          break;
        }
      }

      // check the shared faces too
      if (!foundPlate) {
        // The shared-face retry runs only after the direct search finds nothing.
        if (mParentPiece.IsSharedFace(faceType)) {
          FaceType sharedFace = FaceTypeFunctions.GetSharedFaceType(faceType);

          foreach (InternalPlateDef plate in mInternalPlates) {
            if (InternalFaceTypeToFaceType(plate.FaceTypes.First) == sharedFace || InternalFaceTypeToFaceType(plate.FaceTypes.Second) == sharedFace) {
              yMin = plate.Positions.First;
              yMax = plate.Positions.Second;
              foundPlate = true;
              break;
            }
          }
        }
      }

      return foundPlate;
    }

    /// <summary>
    /// Reads only the first plate, which is enough when all plates on a face have the same
    /// thickness; 0 means there are no plates.
    /// </summary>
    public double GetInternalPlateThickness() {
      double thickness = 0;
      if (mInternalPlates.Count > 0) {
        thickness = mInternalPlates[0].Thickness;
      }
      return thickness;
    }

    /// <summary>
    /// True when the first band does not start exactly at either face edge. The 95 to 105 web band
    /// on a flange face gives true, and a flange band starting at 0 on a web face gives false. The
    /// comparison is exact.
    /// </summary>
    public bool InternalPlateIsInCentreOfProfile() {
      bool internalPlateIsInCentre = false;
      if (mInternalPlates.Count > 0) {
        internalPlateIsInCentre = mInternalPlates[0].Positions.First != 0 && mInternalPlates[0].Positions.First != mProfileSize.Y;
      }
      return internalPlateIsInCentre;
    }

    /// <summary>
    /// Replaces the outline with a plain rectangle over the full length and the Y extents from
    /// GetYExtents. Internal contour loops are kept, as the same objects, unless
    /// removeInternalCutsAlso is true. All bevels and external cuts are dropped.
    /// </summary>
    internal void RestoreUncutGeometry(bool removeInternalCutsAlso = false) {
      double profileMinY, profileMaxY;
      GetYExtents(out profileMinY, out profileMaxY);

      List<Loop2D> internalProfileLoops = new List<Loop2D>();
      // Internal loops are collected before the solid is replaced, because the old faces are no
      // longer reachable afterwards.
      if (!removeInternalCutsAlso) {
        foreach (Face2D inFace in mSolidGeometry.Faces) {
          List<Loop2D> internalLoops = inFace.Loops.Where(x => x.ProfileType == Profile.ProfileType.InteralContour).ToList();
          if (internalLoops.Count > 0)
            internalProfileLoops.AddRange(internalLoops);
        }
      }

      // just a simple piece outline
      Solid2D uncutGeometry = new Solid2D();

      Face2D face = uncutGeometry.AddFace();
      Loop2D loop = face.AddLoop(Profile.ProfileType.ExternalContour, ScribeType.InternalNormal);

      // The corners are (0, minY), (sizeX, minY), (sizeX, maxY) and (0, maxY). Asymmetric beam
      // flanges get a raised minY here.
      Vertex2D v0 = new Vertex2D(new Vector2(0, profileMinY));
      Vertex2D v1 = new Vertex2D(new Vector2(mProfileSize.X, profileMinY));
      Vertex2D v2 = new Vertex2D(new Vector2(mProfileSize.X, profileMaxY));
      Vertex2D v3 = new Vertex2D(new Vector2(0, profileMaxY));

      // The loop runs up the left end, along maxY, down the right end and back along minY, and
      // each corner vertex is shared by its two edges.
      loop.AddEdge(new Edge2D(v0, v3, new Bevel2D(), new Bevel2D()));
      loop.AddEdge(new Edge2D(v3, v2, new Bevel2D(), new Bevel2D()));
      loop.AddEdge(new Edge2D(v2, v1, new Bevel2D(), new Bevel2D()));
      loop.AddEdge(new Edge2D(v1, v0, new Bevel2D(), new Bevel2D()));

      if (!removeInternalCutsAlso) {
        // re-add in any internal profiles (ie cut profiles) that we need to have exactly the correct material removals
        foreach (Loop2D profileLoop in internalProfileLoops) {
          face.AddLoop(profileLoop);
        }
      }

      // The new solid has exactly one face holding the rectangle and any kept internal loops.
      mSolidGeometry = uncutGeometry;
    }

    /// <summary>
    /// Changes only the length. The geometry is not rescaled, so callers must rebuild or edit the
    /// outline to match.
    /// </summary>
    internal void ResetProfile(double xExtent) {
      mProfileSize.X = xExtent;
    }

    /// <summary>
    /// Applies arc fitting to every loop already in the solid, as ConstructFaceGeometry does for
    /// each new loop.
    /// </summary>
    internal void ConvertPieceWiseLinearCurvesIntoArcs() {
      foreach (Face2D face in mSolidGeometry.Faces) {
        foreach (Loop2D loop in face.Loops) {
          loop.ConvertPieceWiseLinearCurvesIntoArcs();
        }
      }
    }

    /// <summary>
    /// Asymmetric beam flange faces are narrower than the section width and are centred within it.
    /// Section width 300 and face depth 250 give 25 to 275. All other faces run from 0 to sizeY.
    /// </summary>
    internal void GetYExtents(out double yMin, out double yMax) {
      double profileY = mProfileSize.Y;
      if (mParentPiece.ShapeType == ShapeType.AsymmetricBeamSection) {
        if (mFaceType == FaceType.TopFlange || mFaceType == FaceType.BotFlange) {
          yMin = 0.5 * (mParentPiece.OriginalPiece.Section.Width - profileY);
          yMax = yMin + profileY;
          return;
        }
      }
      yMin = 0;
      yMax = profileY;
    }

    /// <summary>
    /// Returns the squared distance from a point to the straight segment between an edge's ends, so
    /// arcs are measured by their chord. The projection fraction is clamped to 0..1, so points
    /// beyond the ends measure to the nearer end.
    /// </summary>
    private double GetClosestDistanceToEdgeSquared(Vector2 position, Edge2D edge) {
      Vector2 x0 = edge.StartVertex.Position;
      Vector2 dir = edge.EndVertex.Position - x0;

      // This numerator, divided by the squared length, gives the projection fraction along the
      // edge.
      double delta = (position - x0) % (dir);
      delta /= (dir.LengthSquared());
      // Clamping makes a point past the end, for example at fraction 1.4, measure to the end
      // vertex.
      delta = MathHelper.Clamp(delta, 0, 1);

      Vector2 closestPoint = x0 + dir * delta;

      return (position - closestPoint).LengthSquared();
    }

    /// <summary>
    /// Plate edges and root radius lines are horizontal, so only the Y difference counts.
    /// </summary>
    private double GetClosestDistanceToLine(Vector2 position, double line) {
      return Math.Abs(position.Y - line);
    }

    /// <summary>
    /// Takes the nearest distance over every solid edge and over both boundaries of every internal
    /// plate band. Enumerable.Min throws on an empty sequence, so the solid must have at least one
    /// edge.
    /// </summary>
    private double GetClosestDistanceToEdge(Vector2 position) {
      double distEdges = Math.Sqrt(mSolidGeometry.Edges.Min(x => this.GetClosestDistanceToEdgeSquared(position, x)));
      // Plate boundaries are included only when there are plates, because Min would throw on an
      // empty list.
      if (mInternalPlates.Count > 0) {
        double distPlates = mInternalPlates.SelectMany(x => new double[] { x.Positions.First, x.Positions.Second }).Min(y => this.GetClosestDistanceToLine(position, y));
        return Math.Min(distEdges, distPlates);
      }

      return distEdges;
    }

    /// <summary>
    /// Min throws when there are no root radius lines, so this needs ConstructProfileInternalLines
    /// to have produced them first.
    /// </summary>
    private double GetClosestDistanceToRootRadius(Vector2 position) {
      return mRootRadiusLines.Min(x => GetClosestDistanceToLine(position, x));
    }

    /// <summary>
    /// A circle clashes when its centre is outside the solid, or when the gap between its rim and
    /// the nearest edge is at most coefficient x diameter. Example: coefficient 0.5, radius 10,
    /// centre 25 from an edge gives a gap of 15 against a limit of 10, so no clash. At 18 the gap
    /// is 8, so it clashes.
    /// </summary>
    private bool CircleIsClashing(Vector2 position, double radius) {
      if (!mSolidGeometry.PointInsideSolid(position)) {
        return true;
      }
      // this is reversed - see anti-tolerence note in Piece.CalcRootRadius
      if (this.GetClosestDistanceToEdge(position) - radius <= mParentPiece.DistanceFromEdgeCoefficient * 2 * radius) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Like CircleIsClashing but measured from the centre: the centre must be more than coefficient
    /// x diameter from every edge. Example: coefficient 0.75 and radius 10 give a limit of 15. This
    /// is the distance DrawLimits paints.
    /// </summary>
    private bool HoleCentreIsClashing(Vector2 position, double radius) {
      if (!mSolidGeometry.PointInsideSolid(position)) {
        return true;
      }
      // Less-or-equal means a centre exactly at the limit counts as clashing.
      if (this.GetClosestDistanceToEdge(position) <= mParentPiece.DistanceFromEdgeCoefficient * 2 * radius) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tests the hole circle at its centre and, for slots, also at the slot end. The area between
    /// the two ends is not tested.
    /// </summary>
    public bool HoleIsClashing(HoleView hole) {
      if (CircleIsClashing(hole.Position, hole.Diameter / 2))
        return true;

      if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot) {
        return CircleIsClashing(hole.SlotEndPosition, hole.Diameter / 2);
      }

      return false;
    }

    /// <summary>
    /// Centre-only version used by DrawHoles to highlight holes when limits are shown. Slots also
    /// test their end centre.
    /// </summary>
    public bool HoleCentreLineIsClashing(HoleView hole) {
      if (HoleCentreIsClashing(hole.Position, hole.Diameter / 2))
        return true;

      if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot) {
        return HoleCentreIsClashing(hole.SlotEndPosition, hole.Diameter / 2);
      }

      return false;
    }
  }


}
