using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Applications.Cam.Controls;
namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Describes the data used internally by CamControl and its sub classes to manipulate piece features
    /// </summary>
    public partial class PieceView : IUnitsProvider
    {
        #region Profile Matching Logic
        /// <summary>
        /// Method called for each cope which arranges to find the best cope pattern to fit all of the contours for all profiles
        /// </summary>
        /// <param name="copeSide"></param>
        public void AutoDetectCopeFromContours(CopeSide copeSide)
        {
            // Get dictionary of faces and associated edge lists
            Dictionary<FaceType, List<Edge2D>> edgesPerFace = mCope.ExtractCopeEdgesAndValidateEditable(copeSide);

            // Remove any zero length edges
            foreach (var edgeList in edgesPerFace.Values)
            {
                for (int e = 0; e < edgeList.Count; e++)
                {
                    Vector2 dir = edgeList[e].DirectionVector;
                    if (dir.Length == 0)
                    {
                        // Removing at index e shifts the next edge into slot e, so the index steps
                        // back one to avoid skipping it. Zero-length edges have no direction, so
                        // no edge pattern can match them.
                        edgeList.RemoveAt(e);
                        e--;
                    }
                }
            }


            // Dictionary of faces and index of current edge in matching contour
            Dictionary<FaceType, int> profileContourEdgeIndexMap = new Dictionary<FaceType, int>();

            // Lists to hold edges remaining to match, and a backup copy of them
            Dictionary<FaceType, List<Edge2D>> faceToContourEdges = new Dictionary<FaceType, List<Edge2D>>();
            // The backup keeps the full edge set per face, so top and bottom copes can restore the
            // working lists after each match. The unknown-cut step later counts its edges.
            Dictionary<FaceType, List<Edge2D>> faceToContourEdgesBU = new Dictionary<FaceType, List<Edge2D>>();

            // Pack up the dictionaries of lists of edges to match
            foreach (FaceType faceType in edgesPerFace.Keys)
            {
                // Each face starts matching from the first edge of its contour. For top and bottom
                // copes this index moves past edges that earlier matched patterns have used.
                profileContourEdgeIndexMap[faceType] = 0;

                faceToContourEdges[faceType] = new List<Edge2D>();
                faceToContourEdges[faceType].AddRange(edgesPerFace[faceType]);

                faceToContourEdgesBU[faceType] = new List<Edge2D>();
                faceToContourEdgesBU[faceType].AddRange(edgesPerFace[faceType]);
            }

            // Top and bottom copes keep iterating while further patterns match
            bool hackForSpecialCopeType = copeSide == CopeSide.Top || copeSide == CopeSide.Bot;
            bool continuingMatching = false;
            int loopCount = 0;
            List<CopePattern> matchedPatterns = new List<CopePattern>();

            do
            {
                // The flag is cleared each pass, so the loop ends on the first pass that adds no
                // pattern.
                continuingMatching = false;

                // For each 'fully known' pattern in library
                foreach (var copePattern in CopeLibrary.AllPatterns.Values)
                {
                    // Skip over other 'unknown' patterns, 'cos they dont exist yet
                    if (copePattern.IsUnknownCutPattern())
                        continue;

                    // Skip over patterns that dont support the shape type of this piece
                    if (!copePattern.SupportsShapeType(this.ShapeType))
                        continue;

                    // Skip over the pattern if it doesn't work for this cope side
                    if (!copePattern.SupportsCopeSide(copeSide))
                        continue;

                    // Skip over patterns that cannot live with the patterns already added to this cope side
                    bool skipPattern = false;
                    // Conflict checks are skipped for top and bottom copes, which match repeatedly
                    // and can stack patterns that would otherwise be refused.
                    if (!hackForSpecialCopeType)
                    {
                        foreach (CopePattern cp in matchedPatterns)
                        {
                            if (copePattern.ConflictsWith(cp))
                            {
                                skipPattern = true;
                                break;
                            }
                        }
                    }

                    // Can this pattern 'happily' match all the contours we have?, and has luck matched all up, with any missing optional edges added as well
                    if (!skipPattern && copePattern.MatchAndAddMissingOptionalEdges(profileContourEdgeIndexMap, edgesPerFace, faceToContourEdges, faceToContourEdgesBU, mCope, copeSide))
                    {

                        // Since we have added a 'fully known' pattern, try to match the pattern again with a fresh set of edges
                        matchedPatterns.Add(copePattern);

                        // A successful match asks for another pass, but the do-while only repeats
                        // for top and bottom copes. Left and right sides make a single pass over
                        // the library.
                        continuingMatching = true;
                        loopCount++;

                        if (hackForSpecialCopeType)
                        {
                            foreach (FaceType faceType in edgesPerFace.Keys)
                            {
                                if (copePattern.ProfilePatterns.ContainsKey(faceType))
                                    profileContourEdgeIndexMap[faceType] += copePattern.ProfilePatterns[faceType].EdgePatterns.Count;
                            }

                            foreach (FaceType faceType in faceToContourEdgesBU.Keys)
                            {
                                // New lists are made rather than cleared, because the old working
                                // list objects may still be held by the pattern that just matched.
                                faceToContourEdges[faceType] = new List<Edge2D>();
                                faceToContourEdges[faceType].AddRange(faceToContourEdgesBU[faceType]);
                            }
                        }
                        else
                        {
                            foreach (FaceType faceType in edgesPerFace.Keys)
                            {
                                // The working list is reset only if matching shrank it, so the
                                // next pattern in this pass sees the whole contour again.
                                if (faceToContourEdges[faceType].Count != edgesPerFace[faceType].Count)
                                {
                                    faceToContourEdges[faceType].Clear();
                                    faceToContourEdges[faceType].AddRange(edgesPerFace[faceType]);
                                }
                            }
                        }

                        if (Cope.DebugTextEnabled)
                        {
                            string output = copeSide.ToString() + " " + copePattern.CopingAxes[0].ToString() + " matched: " + copePattern.ID;
                        }
                    }
                }
            } while (hackForSpecialCopeType && continuingMatching);

            // Use the unknown cope for any of the profiles that havent been matched

            foreach (FaceType faceType in Cope.AllFaces)
            {
                // Flange faces only get copes when the piece has flanges
                if (!(faceType == FaceType.TopFlange
                   || faceType == FaceType.BotFlange)
                   || HasFlanges())
                {


                    // Should we add new cope because of unknown cut for this face
                    CopeSpan fillMatchingSpan = CopeSpan.Unknown;
                    // For top and bottom copes, any edges at all on the face count toward needing
                    // an unknown cut.
                    int totalMatchingEdges = 0;
                    if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
                    {
                        if (faceToContourEdgesBU.ContainsKey(faceType))
                            totalMatchingEdges += faceToContourEdgesBU[faceType].Count;

                        // An unknown cut fills the middle span only when no matched pattern has
                        // already set up the middle span of this face.
                        if (mCope.GetParametersForFace(copeSide, faceType, CopeSpan.Mid) == null)
                            fillMatchingSpan = CopeSpan.Mid;
                    }
                    else
                    {
                        var atLeastOneFullParamBlockExist = mCope.GetParametersForFace(copeSide, faceType, CopeSpan.Full) != null;
                        var atLeastOneTopParamBlockExist = mCope.GetParametersForFace(copeSide, faceType, CopeSpan.Top) != null;
                        var atLeastOneBotParamBlockExist = mCope.GetParametersForFace(copeSide, faceType, CopeSpan.Bot) != null;

                        // For left and right copes, a Full block covers the whole face, so nothing
                        // is filled. Otherwise the missing half is filled: no Top and no Bot gives
                        // Full, Top only gives Bot, Bot only gives Top, and both leaves Unknown.
                        if (!atLeastOneFullParamBlockExist)
                        {
                            if (!atLeastOneTopParamBlockExist && !atLeastOneBotParamBlockExist)
                                fillMatchingSpan = CopeSpan.Full;
                            if (atLeastOneTopParamBlockExist && !atLeastOneBotParamBlockExist)
                                fillMatchingSpan = CopeSpan.Bot;
                            if (!atLeastOneTopParamBlockExist && atLeastOneBotParamBlockExist)
                                fillMatchingSpan = CopeSpan.Top;
                        }

                        totalMatchingEdges = 0;
                        if (Cope.LeftRightSides.Contains(copeSide))
                        {
                            if (faceToContourEdgesBU.ContainsKey(faceType))
                            {
                                // Left copes sit at x = 0 and right copes at x = PieceLength.
                                // Straight edges lying at that end within tolerance are the plain
                                // square end and are not counted.
                                double targetEndPosition = copeSide == CopeSide.Left ? 0 : PieceLength;
                                foreach (var edge in faceToContourEdgesBU[faceType])
                                {
                                    // Arcs always count, since an arc cannot be the square end
                                    // line even when its ends lie on it.
                                    if (edge is ArcEdge2D
                                        || !(CopeLibrary.PosWithinEndOfPieceTolerence(edge.StartVertex.Position.X, targetEndPosition)
                                        && CopeLibrary.PosWithinEndOfPieceTolerence(edge.EndVertex.Position.X, targetEndPosition)))
                                        totalMatchingEdges++;
                                }
                            }
                        }
                        else
                        {
                            totalMatchingEdges = faceToContourEdgesBU.Count;
                        }
                    }
                    // An unknown cut is added when a span is still open or when edges are left
                    // that the square end cannot explain.
                    if (fillMatchingSpan != CopeSpan.Unknown || totalMatchingEdges != 0)
                    {
                        // The lookup always asks for the Full span, whatever fillMatchingSpan is.
                        // That value only decides whether the cut is added and appears in the
                        // error text.
                        CopePattern p = CopeLibrary.Impl.GetUnknownCutPatternFor(faceType, CopeSpan.Full);
                        // Every face needs an unknown cut pattern in the library, and a missing
                        // one stops detection with an exception instead of leaving the face
                        // uncoped.
                        if (p == null)
                            throw (new Exception("PieceView::AutoDetectCopeFromContours - Library does not contain unknown cut for " + faceType.ToString() + " | " + fillMatchingSpan.ToString()));

                        CopeParameters copeParameters = new CopeParameters(mCope, p, copeSide, Vector2.Zero, null, -1);

                        // The unknown cut matches against every contour from its first edge, so
                        // all start indices go back to zero.
                        profileContourEdgeIndexMap.Clear();
                        foreach (FaceType key in edgesPerFace.Keys)
                            profileContourEdgeIndexMap[key] = 0;

                        mCope.AddMatchedParameters(copeParameters, profileContourEdgeIndexMap, edgesPerFace, false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Header Mitres to Copes, supporting old DSTV versions with their mitre systems
        /// </summary>
        private void ConvertHeaderMitresToCopes()
        {
            // This runs only when the piece has no external contours, so the header mitres are the
            // only end shape data. Contoured pieces already carry their end geometry.
            if (!mOriginalPiece.HasExternalContours)
            {
                // lets make sure we can smell danger later 'cos its all backwards...
                mCope.PrepareToEdit();
                // Default "none" patterns go on all four sides first, so every side has a
                // parameter block before the mitres are applied.
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront.ToString() + CopeSpan.Top.ToString(), CopeSide.Left, true);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.BotFlange.ToString() + CopeSpan.Top.ToString(), CopeSide.Right, true);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront.ToString() + CopeSpan.Mid.ToString(), CopeSide.Top, true);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront.ToString() + CopeSpan.Mid.ToString(), CopeSide.Bot, true);
                // ResolveEdits closes the PrepareToEdit above. Each edit block in this file
                // follows the same Prepare, edit, Resolve order.
                mCope.ResolveEdits();

                double leftWebMitreAngle, righWebtMitreAngle, leftFlangeMitreAngle, righFlangetMitreAngle;
                // The web angles come back sign-inverted. This follows
                // PieceMitresToWebFlangeSkewAngles.
                PieceMitresToWebFlangeSkewAngles(mOriginalPiece, out leftWebMitreAngle, out righWebtMitreAngle, out leftFlangeMitreAngle, out righFlangetMitreAngle);

                HeaderMitreToCope(CopeSide.Left, leftWebMitreAngle, leftFlangeMitreAngle);
                HeaderMitreToCope(CopeSide.Right, righWebtMitreAngle, righFlangetMitreAngle);

                // A null control means only the cope and layout are refreshed. No CamControl is
                // notified.
                RefreshCopes(null);
            }
        }
        /// <summary>
        /// Convert the old, mitre system to the our current cope system
        /// This version does a midSpan solo cope for both web and flange
        /// </summary>
        /// <param name="copeSide"></param>
        /// <param name="webMitreAngle"></param>
        /// <param name="flangeMitreAngle"></param>
        private void HeaderMitreToCope(CopeSide copeSide, double webMitreAngle, double flangeMitreAngle)
        {
            // A zero angle on both web and flange means a square end, so no mitre pattern is
            // applied.
            if (webMitreAngle != 0 || flangeMitreAngle != 0)
            {
                // Angles of 90 degrees or more either way cannot form a skew cut. The user is
                // warned once and this side is left unchanged.
                if (webMitreAngle >= 90 || webMitreAngle <= -90
                   || flangeMitreAngle >= 90 || flangeMitreAngle <= -90)
                {
                    System.Windows.Forms.MessageBox.Show(CamViewerStrings.CopeInvalidSkewCutAngleHeaderCaption, CamViewerStrings.CopeInvalidParametersCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                // Plates use the B variant of the end mitre pattern. Only the non-plate pattern
                // gets the second, flange angle.
                string pattern = OriginalPiece.IsAPlate() ? CopeLibrary.IDEndMitreB : CopeLibrary.IDEndMitre;
                mCope.PrepareToEdit();
                mCope.ApplyPatternWithDefaults(pattern, copeSide, true);
                mCope.ResolveEdits();

                // The parameters are looked up again after ResolveEdits, since applying the
                // pattern may create the block. A null result means the pattern did not take, and
                // the angles are skipped.
                var parameters = mCope.GetParametersImplementingPattern(copeSide, pattern);
                if (parameters != null)
                {
                    mCope.PrepareToEdit();
                    mCope.SetVariable(parameters, CopeLibrary.AngleVariableNames[0], webMitreAngle);
                    mCope.ResolveEdits();

                    if (pattern == CopeLibrary.IDEndMitre)
                    {
                        mCope.PrepareToEdit();
                        mCope.SetVariable(parameters, CopeLibrary.AngleVariableNames[1], flangeMitreAngle);
                        mCope.ResolveEdits();
                    }
                }
            }
        }
        /// <summary>
        /// Convert CAM mitre settings to web and flange skew angles
        /// </summary>
        /// <param name="piece"></param>
        /// <param name="leftWebMitreAngle"></param>
        /// <param name="righWebtMitreAngle"></param>
        /// <param name="leftFlangeMitreAngle"></param>
        /// <param name="righFlangetMitreAngle"></param>
        private void PieceMitresToWebFlangeSkewAngles(Piece piece, out double leftWebMitreAngle, out double righWebtMitreAngle, out double leftFlangeMitreAngle, out double righFlangetMitreAngle)
        {
            // The web mitre sign is inverted between the piece and the cope: a piece web mitre of
            // 15 gives a skew of -15. Flange angles pass through unchanged.
            leftWebMitreAngle = -piece.WebMitres[0];
            righWebtMitreAngle = -piece.WebMitres[1];

            leftFlangeMitreAngle = piece.FlangeMitres[0];
            righFlangetMitreAngle = piece.FlangeMitres[1];
        }
        /// <summary>
        /// This is the inverse of PieceMitresToWebFlangeSkewAngles. A value that goes through both
        /// comes back unchanged.
        /// </summary>
        private void WebFlangeSkewAnglesToToPieceMitres(Piece piece, double leftWebMitreAngle, double righWebtMitreAngle, double leftFlangeMitreAngle, double righFlangetMitreAngle)
        {
            piece.WebMitres[0] = -leftWebMitreAngle;
            piece.WebMitres[1] = -righWebtMitreAngle;

            piece.FlangeMitres[0] = leftFlangeMitreAngle;
            piece.FlangeMitres[1] = righFlangetMitreAngle;
        }

        #region Notify Cam Control of Updates
        /// <summary>
        /// Updates all the profiles with "cached" dimensions following user input 
        /// with the actual points of the cut solid, and notifies the camControl of this change
        /// assumes ResolveEdits has been called.
        /// </summary>
        public void RefreshCopes(Controls.CamControl camControl)
        {
            if (mCope != null)
            {
                // The cope must already be resolved, because its cut geometry is copied into the
                // profile views before the layout is rebuilt.
                mCope.ApplyToProfileView();
                RefreshLayout();

                if (camControl != null)
                {
                    camControl.SolidUpdater.FlagPieceEdited();
                    camControl.OnAllFeaturesMoved();
                    camControl.Invalidate3DView();
                }
            }
        }
        #endregion Notify Cam Control of Updates

        #region Original Piece data to ProfileView Data conversions
        /// <summary>
        /// Converts picture data in piece to list of lists of points, edges and features in pieceView
        /// </summary>
        private void GatherStruCamProfileData(FaceType faceType, System.Collections.ObjectModel.ReadOnlyCollection<Profile> profiles, double profileYSize,
                                out List<List<Vector2>> profilePoints, out List<List<Bevel2D>> profileBevels,
                                out List<TALLENEX.StruCam.Profile.ProfileType> profileTypes, out List<ScribeType> scribeTypes)
        {
            // Record profiles on a per face basis for external contours
            profilePoints = new List<List<Vector2>>();
            profileBevels = new List<List<Bevel2D>>();
            profileTypes = new List<TALLENEX.StruCam.Profile.ProfileType>();
            scribeTypes = new List<ScribeType>();
            // -1 is not a named winding order, so it is used as a sentinel. Profiles whose
            // direction equals it fill the first, outer slot. All others are added after it as
            // inner profiles.
            Profile.WindingOrder faceWindingOrder = (Profile.WindingOrder)(-1);

            if (mOriginalPiece.HasExternalContours && profiles != null && profiles.Count > 0)
            {
                // The web front and bottom flange are stored with y running the other way, so
                // their points are mirrored as y' = size - y. With a size of 300, a point at y =
                // 20 becomes y = 280.
                bool flipPoints = faceType == FaceType.WebFront || faceType == FaceType.BotFlange;

                // fix for single web right header piece - where the head and flange have their coordinate systems 
                // tied together in the big 5/6 faced thing
                if (ShapeType == ShapeType.RightSquareAngle)
                {
                    // On right square angles, the top flange is mirrored instead of the bottom
                    // flange, because that shape joins web and flange in one coordinate system.
                    flipPoints = faceType == FaceType.WebFront || faceType == FaceType.TopFlange;
                }

                foreach (Profile profile in profiles)
                {
                    // leave the top/bot profiles alone for all the rest of the piece...
                    if (profile.ContourDirection == faceWindingOrder)
                    {
                        List<Vector2> points;
                        List<Bevel2D> bevels;

                        StruCamProfileToPointsAndBevels(profile, profileYSize, flipPoints, out points, out bevels);

                        profileTypes.Add(profile.ProfileTypeSetting);
                        scribeTypes.Add(profile.ScribeProfileType);
                        profileBevels.Add(bevels);
                        profilePoints.Add(points);
                    }
                }
            }
            else
            {
                // fake a profile of the current size given undefined profile on this face
                var sizeVect = GetProfileSizeForUndefinedFace(faceType);

                // special case for flanges of asymmetric beams
                double top = 0;
                double bot = sizeVect.Y;

                if (faceType == FaceType.TopFlange || faceType == FaceType.BotFlange)
                {
                    if (ShapeType == ShapeType.AsymmetricBeamSection)
                    {
                        // The flanges of an asymmetric beam are centred on the section width. With
                        // a width of 300 and a flange of 200, the flange spans y = 50 to 250.
                        top = 0.5f * (mOriginalPiece.Section.Width - sizeVect.Y);
                        bot = top + sizeVect.Y;
                    }
                }

                List<Vector2> points2 = new List<Vector2>();
                List<Bevel2D> bevels2 = new List<Bevel2D>();

                //top left
                points2.Add(new Vector2(0, top));
                points2.Add(new Vector2(0, bot));
                points2.Add(new Vector2(sizeVect.X, bot));
                points2.Add(new Vector2(sizeVect.X, top));

                // bevels are 1's are straight and hte rest will be 0's
                for (int b = 0; b < 4 * 2; b++)
                    bevels2.Add(new Bevel2D());

                profileTypes.Add(Profile.ProfileType.INVALID);
                scribeTypes.Add(ScribeType.Regular);
                profileBevels.Add(bevels2);
                profilePoints.Add(points2);
            }

            // Add other profiles, only the clockwise ones
            if (profiles != null && profiles.Count > 0)
            {
                bool flipPoints = faceType == FaceType.WebFront || faceType == FaceType.BotFlange;

                // fix for single web right header piece - where the head and flange have their coordinate systems 
                // tied together in the big 5/6 faced thing
                if (ShapeType == ShapeType.RightSquareAngle)
                {
                    flipPoints = faceType == FaceType.WebFront || faceType == FaceType.TopFlange;
                }

                foreach (Profile profile in profiles)
                {
                    // leave the top/bot profiles alone for all the rest of the piece...
                    if (profile.ContourDirection != faceWindingOrder)
                    {
                        Profile.WindingOrder orientation = profile.ContourDirection;
                        // The profile is turned temporarily to the face winding order so its
                        // points come out consistent. Its own direction is restored below, because
                        // the Profile object belongs to the original piece.
                        profile.SetRotation(faceWindingOrder);

                        List<Vector2> points;
                        List<Bevel2D> bevels;

                        StruCamProfileToPointsAndBevels(profile, profileYSize, flipPoints, out points, out bevels);

                        profileTypes.Add(profile.ProfileTypeSetting);
                        scribeTypes.Add(profile.ScribeProfileType);
                        profileBevels.Add(bevels);
                        profilePoints.Add(points);

                        profile.SetRotation(orientation);
                    }
                }
            }
        }
        /// <summary>
        /// Gets a list of vectors describing a profile and a list of bevels with piece coordinate space
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="profileSizeY"></param>
        /// <param name="flipPoints"></param>
        /// <returns></returns>
        private void StruCamProfileToPointsAndBevels(Profile profile, double profileSizeY, bool flipPoints, out List<Vector2> points, out List<Bevel2D> bevels)
        {
            // reverse selected profile points in local profile space
            if (flipPoints)
            {
                // The points are reversed before mirroring, because a y-flip alone would reverse
                // the winding. They are restored at the end, because the profile is shared with
                // the original piece.
                profile.ReverseProfilePoints();
            }

            // convert the profile points into points in piece space to produce the points we need to draw out profile.
            if (flipPoints)
            {
                points = (from x in profile.ProfilePoints select new Vector2(x.X, profileSizeY - x.Y)).ToList();
            }
            else
            {
                points = (from x in profile.ProfilePoints select new Vector2(x.X, x.Y)).ToList();
            }

            // Convert profiles bevel point data into profileView Vector2 Bevel2D data
            bevels = new List<Bevel2D>();

            // Each point gives two bevels, first then second, so bevel 2i and bevel 2i+1 belong to
            // point i.
            foreach (var p in profile.ProfilePoints)
            {
                bevels.Add(BevelFromProfilePoint(p, 0));
                bevels.Add(BevelFromProfilePoint(p, 1));
            }

            // restore reversed points
            if (flipPoints)
            {
                profile.ReverseProfilePoints();
            }
        }
        private Bevel2D BevelFromProfilePoint(ProfilePoint p, int bevelIndex)
        {
            Bevel2D bevel = new Bevel2D();

            // Points without bevel data get a default Bevel2D for both slots.
            if (p.HasBevelData)
            {
                if (bevelIndex == 0)
                {
                    bevel = new Bevel2D(p.FirstBevel.X, p.FirstBevel.Y, false);
                }
                else
                {
                    bevel = new Bevel2D(p.SecondBevel.X, p.SecondBevel.Y, false);
                }
            }

            return bevel;
        }
        private Vector2 GetProfileSizeForUndefinedFace(FaceType faceType)
        {
            // The cast to float drops precision from the piece length before it is widened back to
            // double.
            double sizeX = (float)mPieceLength;

            double sizeY;
            if (faceType == FaceType.BotFlange || faceType == FaceType.TopFlange)
            {
                // Flanges use the section width. Asymmetric beams take the top and bottom flange
                // widths from section parameters 1 and 2.
                sizeY = mOriginalPiece.Section.Width;

                if (ShapeType == ShapeType.AsymmetricBeamSection)
                {
                    if (faceType == FaceType.TopFlange)
                    {
                        sizeY = mOriginalPiece.Section.Parameters[1];
                    }
                    else if (faceType == FaceType.BotFlange)
                    {
                        sizeY = mOriginalPiece.Section.Parameters[2];
                    }
                }
            }
            else
            {
                sizeY = mOriginalPiece.Section.Depth;
            }

            return new Vector2(sizeX, sizeY);
        }
        private Vector2 GetDefaultProfileSize(TALLENEX.StruCam.Profile profile)
        {
            double bot, left, right, top;
            profile.GetProfileBounds(out left, out top, out right, out bot);

            // we should not be using this method when we have a valid profile
            // but we cant assume that they are valid so lets use the current approach for now.
            double y = profile.GetDepthOfFace();

            if (ShapeType == ShapeType.AsymmetricBeamSection)
            {
                if (profile.Face == TALLENEX.StruCam.Face.TopFlange)
                {
                    y = mOriginalPiece.Section.Parameters[1];
                }
                else if (profile.Face == TALLENEX.StruCam.Face.BotFlange)
                {
                    y = mOriginalPiece.Section.Parameters[2];
                }
            }

            // The width comes from the profile bounds, but the height comes from the face depth
            // rather than the bounds.
            return new Vector2(right - left, y);
        }
        private Vector2 GetProfileBoundsSize(TALLENEX.StruCam.Profile profile)
        {
            double bot, left, right, top;
            profile.GetProfileBounds(out left, out top, out right, out bot);

            return new Vector2(right - left, bot - top);
        }
        #endregion Original Piece data to ProfileView Data conversions

        #region Stuff converted from PieceViewStruCam
        /// <summary>
        /// Iterates through StruCam.Piece's SL data, converting appropriately to 2d points to 
        /// place in a list with other SpecialCuts
        /// </summary>
        private void ConstructSplits()
        {
            foreach (var polyLine in mOriginalPiece.SLPolyLines)
            {
                FaceType faceType = ConvertFaceType(polyLine.Face);

                ProfileView pView = GetProfileView(faceType);

                if (pView != null)
                {
                    // Split points are mirrored like profile points, against the size of the
                    // profile view, so they line up with the flipped outline.
                    bool flipPoints = pView.FaceType == FaceType.WebFront || pView.FaceType == FaceType.BotFlange;

                    Split split = new Split(this, faceType);

                    List<Vector2> vertices;
                    if (flipPoints)
                    {
                        vertices = (from x in polyLine.SLPoints select new Vector2(x.Point.X, pView.ProfileSize.Y - x.Point.Y)).ToList();
                    }
                    else
                    {
                        vertices = (from x in polyLine.SLPoints select new Vector2(x.Point.X, x.Point.Y)).ToList();
                    }

                    for (int index = 0; index < polyLine.SLPoints.Count; index++)
                    {
                        TALLENEX.DSTV.DstvUtility.SLPowerCode powerCode = TALLENEX.DSTV.DstvUtility.SLPowerCode.Plasma;

                        // Points that are not at full power are given the punching code. All
                        // others get plasma.
                        if (polyLine.SLPoints[index].FullPower == false)
                        {
                            powerCode = TALLENEX.DSTV.DstvUtility.SLPowerCode.Punching;
                        }

                        SplitPoint point = new SplitPoint(vertices[index], polyLine.SLPoints[index].Radius, powerCode);
                        split.Points.Add(point);
                    }

                    mSplits.Add(split);
                }
            }
        }
        private void ConstructScribes()
        {
            // StruCam.Piece doesnt contain flags that denote if a fitting was a part of group, its only records the fittings in the group
            // so to get the fittings onto the correct faces, we have to remember the ungrouped fittings, and then add the leftovers to the 
            // list at the end for processing.

            List<Fitting> allFittings = new List<Fitting>();
            allFittings.AddRange(mOriginalPiece.Fittings);

            foreach (var fittingGroup in mOriginalPiece.FittingGroups)
            {
                if (fittingGroup.Fittings.Count > 0)
                {
                    Scribe.GroupType groupType = Scribe.GroupType.Default;

                    ScribeData scribeData = null;

                    switch (fittingGroup.TypeOfGroup)
                    {
                        // Weld Marking Scribe Data
                        case FittingGroup.GroupType.WeldLineOdd:
                            FittingGroupWeldMarkingData weldData = fittingGroup.Data as FittingGroupWeldMarkingData;
                            if (weldData != null)
                            {
                                groupType = Scribe.GroupType.WeldMarking;
                                scribeData = new ScribeWWeldMarkingData(weldData.WeldGuid, weldData.PrimaryGuid, weldData.SecondaryGuid);
                            }
                            break;

                        // Layout Marking Scribe Data
                        case FittingGroup.GroupType.LayoutMark:
                            FittingGroupLayoutMarkingData layoutData = fittingGroup.Data as FittingGroupLayoutMarkingData;
                            if (layoutData != null)
                            {
                                groupType = Scribe.GroupType.LayoutMarking;
                                scribeData = new ScribeLayoutMarkingData(layoutData.PrimaryGuid, layoutData.SecondaryGuid);
                            }
                            break;

                        // Standard Scribe Group
                        case FittingGroup.GroupType.Standard:
                            groupType = Scribe.GroupType.Default;
                            break;
                    }

                    // A group scribe takes its face from its first fitting. Other fittings are
                    // still placed on their own face's profile view through AddFittingToScribe.
                    FaceType mostlyHere = ConvertFaceType(fittingGroup.Fittings[0].Face);
                    Scribe scribe = new Scribe(groupType, this, mostlyHere, scribeData);

                    foreach (var fitting in fittingGroup.Fittings)
                    {
                        allFittings.Remove(fitting);
                        AddFittingToScribe(scribe, fitting);
                    }

                    // The profile mark type of the whole group is taken from its first fitting.
                    scribe.TypeOfProfileMark = fittingGroup.Fittings[0].TypeOfProfileMark == Fitting.ProfileMarkType.None
                                                    ? Scribe.ProfileMarkType.None
                                                    : Scribe.ProfileMarkType.Cut;


                    mScribes.Add(scribe);
                }
            }

            foreach (var fitting in allFittings)
            {
                FaceType faceType = ConvertFaceType(fitting.Face);
                Scribe scribe = new Scribe(Scribe.GroupType.Default, this, faceType, null);
                scribe.TypeOfProfileMark = fitting.TypeOfProfileMark == Fitting.ProfileMarkType.None
                            ? Scribe.ProfileMarkType.None
                            : Scribe.ProfileMarkType.Cut;

                AddFittingToScribe(scribe, fitting);

                mScribes.Add(scribe);
            }
        }
        private void AddFittingToScribe(Scribe scribe, Fitting fitting)
        {
            FaceType oldFaceType = ConvertFaceType(fitting.Face);
            ProfileView pView = GetProfileView(oldFaceType);

            // Fittings on a face that has no profile view add no part to the scribe.
            if (pView != null)
            {
                ScribePart part = new ScribePart(scribe);

                bool flipPoints = pView.FaceType == FaceType.WebFront || pView.FaceType == FaceType.BotFlange;

                // mark text?
                if (fitting.MarkName != null && fitting.MarkName != string.Empty)
                {
                    part.Text = new ScribeText(part);
                    part.Text.Name = fitting.MarkName;
                    part.Text.Position = new Vector2(fitting.X, flipPoints ? pView.ProfileSize.Y - fitting.Y : fitting.Y);
                    part.Text.Angle = fitting.Angle;
                    part.Text.Height = fitting.Height;
                }

                foreach (ScribeContour scContour in fitting.Contours)
                {
                    // The contour is cloned before flipping, so the original piece's fitting keeps
                    // its own coordinates.
                    TALLENEX.StruCam.ScribeContour contour = (TALLENEX.StruCam.ScribeContour)scContour.Clone();

                    // if this face is upside down, the reflect scribe around the centreline
                    if (flipPoints)
                    {
                        contour.FlipInFaceYAxis();
                    }

                    // Each contour replaces the last, so a part keeps only the final contour of
                    // the fitting.
                    part.Contour = contour;
                }

                scribe.Parts.Add(part);
            }
        }
        private void ConstructHoles()
        {
            List<Hole> pieceHoles = new List<Hole>();
            pieceHoles.AddRange(mOriginalPiece.HoleList);

            // Add Stucam Groups to List 
            foreach (var _HoleGroup in mOriginalPiece.HoleGroups)
            {
                if (_HoleGroup.Holes.Count > 0)
                {
                    List<HoleView> _HoleViews = new List<HoleView>();

                    foreach (var _Hole in _HoleGroup.Holes)
                    {
                        // Grouped holes are taken out of the full list, so the loop below only
                        // handles ungrouped holes.
                        pieceHoles.Remove(_Hole);

                        if (_Hole.IsStamp)
                        {
                            // stamp group - this is always single stamp
                            FaceType faceType = StruCamFaceToFaceType[_Hole.Face];
                            mStampPosition = new Vector2(_Hole.X, _Hole.Y);
                            mStampFace = faceType;
                        }
                        else
                        {
                            HoleView hole = CamHoleToHoleView(_Hole);

                            if (hole != null)
                            {
                                ProfileView profile = GetProfileView(hole.Face);
                                profile.ParentPieceView.Holes.Add(hole);
                                _HoleViews.Add(hole);
                            }
                        }
                    }

                    // Detect hole array grouping from the holes of this group
                    HoleEditTool holeTool = new HoleEditTool();

                    HoleViewGroup holeGroup;
                    FaceType groupFaceType;
                    Vector2 holeGroupLocation;

                    // The group is only attached when the hole tool recognises the holes as an
                    // array. Otherwise they stay as single holes.
                    if (holeTool.DetectHoleArrayGroupsFromHoleList(_HoleViews, this, out holeGroup, out groupFaceType, out holeGroupLocation))
                    {
                        foreach (var hv in _HoleViews)
                        {
                            hv.Group = holeGroup;
                        }
                    }
                }
            }

            // Add any faces without groups.
            foreach (var _Hole in pieceHoles)
            {
                if (_Hole.IsStamp)
                {
                    FaceType faceType = StruCamFaceToFaceType[_Hole.Face];
                    mStampPosition = new Vector2(_Hole.X, _Hole.Y);
                    mStampFace = faceType;
                }
                else
                {
                    HoleView hole = CamHoleToHoleView(_Hole);

                    if (hole != null)
                    {
                        ProfileView profile = GetProfileView(hole.Face);
                        profile.ParentPieceView.Holes.Add(hole);
                    }
                }
            }
        }
        private HoleView CamHoleToHoleView(Hole hole)
        {
            HoleView newHole = null;
            FaceType oldFaceType = StruCamFaceToFaceType[hole.Face];

            ProfileView profile = GetProfileView(oldFaceType);

            if (profile != null)
            {
                // this can be optimised by a simple arith. calculation rather than bool calc each time
                bool flipPoints = FlipHoleVertically(oldFaceType);

                // Dims reference for the hole list must be copied after the view is good and constructed
                if (hole.DimReference != null)
                {
                    // Each hole that carries a dimension reference overwrites the face's
                    // reference, so the last such hole wins.
                    profile.HolesDimensionalReference = ConvertDimensionalReference(hole.DimReference);
                }

                // Virtual holes give no view and return null, as do holes on faces without a
                // profile view. Callers skip null.
                if (!hole.IsVirtual)
                {
                    double diam = hole.Diameter;
                    HoleType type = HoleType.Regular;
                    switch (hole.ToolType)
                    {
                        case ToolType.CounterSunk:
                            type = HoleType.CounterSunk;
                            break;

                        case ToolType.PopMark:
                            type = HoleType.PopMark;
                            break;

                        case ToolType.Regular:
                            type = HoleType.Regular;
                            break;

                        case ToolType.WeldAccess:
                            type = HoleType.Square;
                            break;

                        case ToolType.SquareHole:
                            type = HoleType.SquareSlot;
                            break;

                        case ToolType.JackholeTool:
                            type = HoleType.BlindHole;
                            break;

                        case ToolType.LeftThreaded:
                            type = HoleType.LeftThreaded;
                            break;

                        case ToolType.RightThreaded:
                            type = HoleType.RightThreaded;
                            break;

                        case ToolType.Polygon|ToolType.Polygon_RegionDefinition:
                        case ToolType.Stamp:
                            type = HoleType.Regular;
                            break;
                    }

                    // A slot overrides the tool mapping: square tools become square slots and all
                    // others become round slots.
                    if (hole.IsSlot)
                    {
                        if (hole.ToolType == ToolType.SquareHole)
                        {
                            type = HoleType.SquareSlot;
                        }
                        else
                        {
                            type = HoleType.Slot;
                        }
                    }

                    double depth = 0;
                    if (hole.Depth != null)
                    {
                        depth = hole.Depth.Value;
                    }

                    double headDiam = 0;
                    if (hole.HeadDiameter != null)
                    {
                        headDiam = hole.HeadDiameter.Value;
                    }

                    bool isCountersunk = false;
                    // isCountersunk is set only for a countersunk tool whose head differs from the
                    // diameter and whose countersink angle is zero.
                    if (type == HoleType.CounterSunk && headDiam != diam && hole.CounterSunkAngle == 0)
                        isCountersunk = true;

                    double slotLength = hole.SlotLength;
                    // The slot angle arrives in degrees and is stored in radians: 90 becomes about
                    // 1.571.
                    double slotAngle = hole.SlotAngle * (Math.PI / 180.0);
                    double height = hole.SlotHeight;

                    Vector2 position = new Vector2(hole.WorldX, hole.WorldY);
                    if (flipPoints)
                        position.Y = profile.ProfileSize.Y - position.Y;

                    newHole = new HoleView(profile.ParentPieceView, profile.FaceType, type,
                                                      diam, position,
                                                      slotLength, height, slotAngle,
                                                      depth, headDiam,
                                                      isCountersunk);

                    if (type == HoleType.CounterSunk)
                    {
                        // A countersink with no head diameter falls back to the hole diameter.
                        newHole.HeadDiameter = hole.HeadDiameter == null ? hole.Diameter : hole.HeadDiameter.Value;
                        newHole.CounterSunkAngle = hole.CounterSunkAngle;
                    }
                }
            }
            return newHole;
        }

        private void ConstructBends()
        {
            // Y Position of piece depth, bends only added to web
            double height = mOriginalPiece.Section.Depth;
            bool flipPoints = FlipHoleVertically(FaceType.WebFront);

            foreach (var stuBend in mOriginalPiece.Bends)
            {
                Vector2 s = flipPoints ? new Vector2(stuBend.BendAxisStart.X, height - stuBend.BendAxisStart.Y) : stuBend.BendAxisStart;
                Vector2 e = flipPoints ? new Vector2(stuBend.BendAxisEnd.X, height - stuBend.BendAxisEnd.Y) : stuBend.BendAxisEnd;

                BendView bView = new BendView(this, s, e, stuBend.BendAngle, stuBend.BendRadius);

                mBends.Add(bView);
            }
        }
        #endregion
    }
}
