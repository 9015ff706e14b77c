/*
 * Registers cope patterns in this part of CopeLibrary: mitre end cuts, "None" patterns for every
 * face and span, and the edge and profile building blocks and variable delegates for square-corner
 * rathole notches. Each builder creates a CopePattern in the shared mBuildCopePattern field, adds
 * profile patterns, edge component expressions, variable mappings and delegates, then hands it to
 * AddPattern. The field is reassigned for the next pattern, so a pattern must be fully configured
 * before AddPattern is called. Match delegates get the extracted edges keyed by face and decide
 * whether a pattern fits. Get and set delegates move values between a CopeVariable and the edge
 * components named in the pattern.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using System.Linq;

namespace TALLENEX.Applications.Cam {
    //------------------------------------------------------------

    public partial class CopeLibrary {
        #region Clone Profiles
        /// <summary>
        /// Registers two mitre patterns that share the same delegates. IDEndMitreB covers only the
        /// web faces on the web coping axis. IDEndMitre also covers both flanges and maps a second
        /// angle variable.
        /// </summary>
        void Build_Standard_Mitre() {
            // First pattern: only the web front and rear faces, for the mProfilesB profile set.
            mBuildCopePattern = new CopePattern(IDEndMitreB, CutTypeFlags.Mitre, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));

            // Each string names an edge component (left of '=') and the face code, edge index and
            // property it reads. BuildNoneLibrary builds strings of the same form from
            // FaceTypeToFaceCode. DelegateGet_Mitre and DelegateSet_Mitre look these components up
            // by name, so the names here must match the ones used there.
            mBuildCopePattern.AddEdgeComponents("webAngle=wf0.angle",
                                                "webHeight=wf0.y");
            // Binds the first angle variable to the webAngle component. This pattern has no
            // flangeHeight component, which is why DelegateSet_Mitre checks for it before writing.
            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle", 0, false);

            // Runs before an edited face is resolved. For flanged pieces it decides whether web
            // faces bevel internal faces (see DelegatePreResolveEditedFace_EndMitre).
            mBuildCopePattern.AddDelegateDelegateResolveEditedFace(DelegatePreResolveEditedFace_EndMitre);
            // DelegateMatch_Mitre reads these three values in order as canBeAtEndOfLeft,
            // canBeAfterAnotherCope and atPieceOOMatch, and it throws if fewer than three are
            // given. With true, false, false the bond check always passes and the edges must be
            // slanted.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_Mitre, new List<ValueType> { true, false, false });
            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_Mitre, DelegateSet_Mitre);
            mBuildCopePattern.AddDelegateVariableBounds(Delegate_MitreVariableBounds);
            AddPattern(mBuildCopePattern);

            // Second pattern for the mProfilesIULMT profile set. It adds the top and bottom flange
            // faces and uses the mCopingAxisAll_WebFirst axis.
            mBuildCopePattern = new CopePattern(IDEndMitre, CutTypeFlags.Mitre, mProfilesIULMT, mSidesLeftRight, mCopingAxisAll_WebFirst, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineAny));

            // Adds flange angle and height components alongside the web ones. DelegateSet_Mitre
            // fills flangeHeight only when this component exists.
            mBuildCopePattern.AddEdgeComponents("webAngle=wf0.angle",
                                                "flangeAngle=bf0.angle",
                                                "webHeight=wf0.y",
                                                "flangeHeight=bf0.y");

            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle", 0, false);
            // The second angle variable drives flangeAngle. The B pattern above has no such
            // mapping.
            mBuildCopePattern.MapVariable(AngleVariableNames[1], 0, "flangeAngle", 0, false);

            mBuildCopePattern.AddDelegateDelegateResolveEditedFace(DelegatePreResolveEditedFace_EndMitre);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_Mitre, new List<ValueType> { true, false, false });
            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_Mitre, DelegateSet_Mitre);
            mBuildCopePattern.AddDelegateVariableBounds(Delegate_MitreVariableBounds);
            AddPattern(mBuildCopePattern);


        }
        /// <summary>
        /// Gives every mitre variable the same fixed range of -89 to 89, whatever variable is
        /// passed. It returns true, the same value DelegateBounds_SquareNotchRathole returns once
        /// it has set a range.
        /// </summary>
        bool Delegate_MitreVariableBounds(CopeVariable var, ref double min, ref double max) {
            min = -89;
            max = 89;
            return true;
        }
        /// <summary>
        /// On every set, webHeight and flangeHeight are rewritten from the original section's depth
        /// and width, whichever variable changed. Only then is the variable's own value copied into
        /// its angle component. A variable whose name is neither angle name updates only the
        /// heights.
        /// </summary>
        public void DelegateSet_Mitre(CopeVariable var) {
            var.EdgeComponents["webHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Depth);
            // Only IDEndMitre defines flangeHeight. Indexing the dictionary without this check
            // would fail for the web-only pattern.
            if (var.EdgeComponents.ContainsKey("flangeHeight")) {
                var.EdgeComponents["flangeHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Width);
            }
            if (var.NameIs(AngleVariableNames[0])) {
                var.EdgeComponents["webAngle"].SetComponentValue(var.Value);
            } else if (var.NameIs(AngleVariableNames[1])) {
                var.EdgeComponents["flangeAngle"].SetComponentValue(var.Value);
            }
        }
        /// <summary>
        /// Reverse of DelegateSet_Mitre, and only for the two angle variables. Heights are never
        /// read back into a variable, because the set delegate always derives them from the
        /// section.
        /// </summary>
        public void DelegateGet_Mitre(CopeVariable var) {
            if (var.NameIs(AngleVariableNames[0])) {
                double value;
                var.EdgeComponents["webAngle"].GetComponentValue(out value);
                var.SetValue(value);
            } else if (var.NameIs(AngleVariableNames[1])) {
                double value;
                var.EdgeComponents["flangeAngle"].GetComponentValue(out value);
                var.SetValue(value);
            }
        }
        /// <summary>
        /// Acts only on flanged pieces. It takes the angle of the first edge on the web front and
        /// on the bottom flange, where a non-line edge leaves the angle at 0.
        /// </summary>
        public void DelegatePreResolveEditedFace_EndMitre(Cope cope, FaceType editedFaceType, CopeSide editedCopeSide) {
            if (cope.PieceView.HasFlanges()) {
                ProfileParameters webFrontParams = cope.GetParametersForFace(editedCopeSide, FaceType.WebFront, CopeSpan.Full);
                ProfileParameters webRearParams = cope.GetParametersForFace(editedCopeSide, FaceType.WebRear, CopeSpan.Full);
                ProfileParameters botFlangeParams = cope.GetParametersForFace(editedCopeSide, FaceType.BotFlange, CopeSpan.Full);

                double webAngle = 0, flangeAngle = 0;
                var wfLine = webFrontParams.EdgeParameters[0] as LineEdgeParameters;
                var bfLine = botFlangeParams.EdgeParameters[0] as LineEdgeParameters;

                if (wfLine != null) webAngle = wfLine.AngleDegrees;
                if (bfLine != null) flangeAngle = bfLine.AngleDegrees;

                // Despite its name, the flag is true when either angle is zero, not when the
                // angles match. For example, web 30 and flange 0 gives true; web 30 and flange 15
                // gives false.
                bool equalAngles = ((webAngle == 0) || (flangeAngle == 0));

                // The web faces bevel internal faces only when one of the two angles is square.
                if (webFrontParams != null) webFrontParams.BevelsInternalFaces = equalAngles;
                if (webRearParams != null) webRearParams.BevelsInternalFaces = equalAngles;

                // When both faces are angled, the bottom flange's first edge gets fresh Bevel2D
                // objects for both bevels, replacing whatever bevels it had before.
                if (!equalAngles) {
                    botFlangeParams.EdgeParameters[0].FirstBevel = new Geometry.Bevel2D();
                    botFlangeParams.EdgeParameters[0].SecondBevel = new Geometry.Bevel2D();
                }
            }
        }
        /// <summary>
        /// Matches when three conditions all hold. End: an end vertex of the first edge on a
        /// checked face lies at the cope side's end of the piece. Angle: the edges must be slanted,
        /// unless canBeAtEndOfLeft is false. Bond: vertical bevels must be present or absent as the
        /// flags require. If PieceView is null, every condition stays false.
        /// </summary>
        public bool DelegateMatch_Mitre(Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams) {
            if (delegateParams.Count < 3) { throw new Exception("DelegateMatch_Mitre - Incorrect number of params"); }
            bool canBeAtEndOfLeft = (bool)delegateParams[0];
            bool canBeAfterAnotherCope = (bool)delegateParams[1];
            bool atPieceOOMatch = (bool)delegateParams[2];

            bool endConditionMet = false;
            bool angleConditionMet = false;
            bool bondConditionMet = false;

            PieceView pieceView = cope.PieceView;
            if (pieceView != null) {
                // A Left cope is measured against X = 0; every other side is measured against the
                // far end at PieceLength.
                double copeSideDist = (copeSide == CopeSide.Left) ? 0 : pieceView.PieceLength;

                if (pieceView.HasFlanges()) {
                    if (extractedCopeEdges.ContainsKey(FaceType.TopFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.TopFlange];
                        // Only the first edge of each face is tested, and any single vertex near
                        // the end is enough because of |=. For example, on a right cope with
                        // PieceLength 6000, an edge from X 5950 to X 6000 passes through its end
                        // vertex.
                        endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].StartVertex.Position.X, copeSideDist);
                        endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].EndVertex.Position.X, copeSideDist);
                    }
                    if (extractedCopeEdges.ContainsKey(FaceType.BotFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.BotFlange];
                        endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].StartVertex.Position.X, copeSideDist);
                        endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].EndVertex.Position.X, copeSideDist);
                    }
                }
                // The web front is checked on every piece, whether or not it has flanges.
                if (extractedCopeEdges.ContainsKey(FaceType.WebFront)) {
                    List<Edge2D> Edges = extractedCopeEdges[FaceType.WebFront];
                    endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].StartVertex.Position.X, copeSideDist);
                    endConditionMet |= PosWithinEndOfPieceTolerence(Edges[0].EndVertex.Position.X, copeSideDist);
                }

                // Tee pieces pass the end condition whatever their edge positions.
                if (pieceView.OriginalPiece.IsATee()) {
                    endConditionMet = true;
                }

                // An edge counts as slanted when its start and end X differ. The comparison is
                // exact, so a difference of any size counts.
                bool unequalAngles = false;
                if (extractedCopeEdges.ContainsKey(FaceType.WebFront)) {
                    List<Edge2D> Edges = extractedCopeEdges[FaceType.WebFront];
                    unequalAngles |= Edges[0].StartVertex.Position.X != Edges[0].EndVertex.Position.X;
                }
                if (extractedCopeEdges.ContainsKey(FaceType.WebRear)) {
                    List<Edge2D> Edges = extractedCopeEdges[FaceType.WebRear];
                    unequalAngles |= Edges[0].StartVertex.Position.X != Edges[0].EndVertex.Position.X;
                }
                if (pieceView.HasFlanges()) {
                    if (extractedCopeEdges.ContainsKey(FaceType.TopFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.TopFlange];
                        unequalAngles |= Edges[0].StartVertex.Position.X != Edges[0].EndVertex.Position.X;
                    }
                    if (extractedCopeEdges.ContainsKey(FaceType.BotFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.BotFlange];
                        unequalAngles |= Edges[0].StartVertex.Position.X != Edges[0].EndVertex.Position.X;
                    }
                }
                // The non-short-circuit | gives the same result as || here. With canBeAtEndOfLeft
                // false the condition is always met; with it true, at least one slanted first edge
                // is needed.
                angleConditionMet = !canBeAtEndOfLeft | unequalAngles;

                // Set when the first edge of any checked face has a nearside or farside bevel.
                bool hasVertBevel = false;
                if (extractedCopeEdges.ContainsKey(FaceType.WebFront)) {
                    List<Edge2D> Edges = extractedCopeEdges[FaceType.WebFront];
                    hasVertBevel |= Edges[0].HasNearsideBevel() || Edges[0].HasFarsideBevel();
                }
                if (extractedCopeEdges.ContainsKey(FaceType.WebRear)) {
                    List<Edge2D> Edges = extractedCopeEdges[FaceType.WebRear];
                    hasVertBevel |= Edges[0].HasNearsideBevel() || Edges[0].HasFarsideBevel();
                }
                if (pieceView.HasFlanges()) {
                    if (extractedCopeEdges.ContainsKey(FaceType.TopFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.TopFlange];
                        hasVertBevel |= Edges[0].HasNearsideBevel() || Edges[0].HasFarsideBevel();
                    }
                    if (extractedCopeEdges.ContainsKey(FaceType.BotFlange)) {
                        List<Edge2D> Edges = extractedCopeEdges[FaceType.BotFlange];
                        hasVertBevel |= Edges[0].HasNearsideBevel() || Edges[0].HasFarsideBevel();
                    }
                }

                // canBeAfterAnotherCope rejects bevelled edges, while atPieceOOMatch requires
                // them. If both are true, no input can meet the condition.
                bondConditionMet = true;
                if (canBeAfterAnotherCope && hasVertBevel) {
                    bondConditionMet = false;
                }
                if (atPieceOOMatch && !hasVertBevel) {
                    bondConditionMet = false;
                }
            }
            return endConditionMet && angleConditionMet && bondConditionMet;
        }
        #endregion
        #region EndNoCope
        /// <summary>
        /// Prefix for the None pattern IDs. Each ID appends the face and span enum names, for
        /// example "None" + "WebFront" + "Top".
        /// </summary>
        public static string IDNone { get { return "None"; } }

        /// <summary>
        /// Registers one uncut pattern per face for the Top and Bot spans on left and right sides,
        /// using a vertical-down line. It then registers one per face for the Mid span on top and
        /// bottom sides, using a horizontal-right line.
        /// </summary>
        void BuildNoneLibrary() {
            CopeSpan[] noSpans_LeftRight = { CopeSpan.Top, CopeSpan.Bot };
            foreach (FaceType faceType in Cope.AllFaces) {
                foreach (CopeSpan copeSpan in noSpans_LeftRight) {
                    // The coping axis argument is the face itself, so each of these patterns is
                    // bound to a single face.
                    mBuildCopePattern = new CopePattern(IDNone + faceType.ToString() + copeSpan.ToString(), CutTypeFlags.None, mProfilesAll, mSidesLeftRight, faceType, CopePattern.Flags.None);
                    mBuildCopePattern.AddProfilePattern(new ProfilePattern(faceType, copeSpan, false, mEdgeLineVerticalDown));

                    //orientation Top/Bot
                    string faceCode = FaceTypeToFaceCode[faceType];
                    // On left and right sides the cope edge runs vertically, so its Y position on
                    // the face's first edge is the component that varies.
                    string setY = faceCode + "0.y";
                    mBuildCopePattern.AddEdgeComponents("a0=" + setY);
                    // The first span variable drives a0 in every None pattern, so DelegateSet_None
                    // can write it without knowing the orientation.
                    mBuildCopePattern.MapVariable(SpanVariableNames[0], 1, "a0", 0, true);
                    mBuildCopePattern.AddDelegateMatch(DelegateMatch_NoneCope, null);
                    // No get delegate is given; values only flow from the variable into a0.
                    mBuildCopePattern.AddDelegateGetAndSet(null, DelegateSet_None);
                    AddPattern(mBuildCopePattern);
                }
            }
            // The Mid span is paired with top and bottom sides, the opposite orientation to the
            // loop above.
            CopeSpan[] noSpans_TopBot = { CopeSpan.Mid };
            foreach (FaceType faceType in Cope.AllFaces) {
                foreach (CopeSpan copeSpan in noSpans_TopBot) {
                    mBuildCopePattern = new CopePattern(IDNone + faceType.ToString() + copeSpan.ToString(), CutTypeFlags.None, mProfilesAll, mSidesTopBot, faceType, CopePattern.Flags.None);
                    mBuildCopePattern.AddProfilePattern(new ProfilePattern(faceType, copeSpan, false, mEdgeLineHorizRight));

                    //orientation Left/Right
                    string faceCode = FaceTypeToFaceCode[faceType];
                    // Here the edge is horizontal, so a0 binds to the X position of the face's
                    // first edge.
                    string setX = faceCode + "0.x";
                    mBuildCopePattern.AddEdgeComponents("a0=" + setX);
                    mBuildCopePattern.MapVariable(SpanVariableNames[0], 1, "a0", 0, true);
                    mBuildCopePattern.AddDelegateMatch(DelegateMatch_NoneCope, null);
                    mBuildCopePattern.AddDelegateGetAndSet(null, DelegateSet_None);
                    AddPattern(mBuildCopePattern);
                }
            }
        }

        /// <summary>
        /// Writes straight into a0, which is X or Y depending on how the pattern was built in
        /// BuildNoneLibrary.
        /// </summary>
        public void DelegateSet_None(CopeVariable var) {
            var.EdgeComponents["a0"].SetComponentValue(var.Value); //does not care about orientation
        }

        /// <summary>
        /// Starts as a match and ANDs in a tolerance check for each face the pattern has a profile
        /// for and that has extracted edges. Flanges are skipped on pieces without flanges. A null
        /// PieceView returns false.
        /// </summary>
        public bool DelegateMatch_NoneCope(Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams) {
            // Patterns that allow Top or Bot sides are the Mid-span ones, whose edges are checked
            // along Y. All others are checked along X.
            bool isConfigLeftRight = copePattern.SupportsCopeSide(CopeSide.Top) || copePattern.SupportsCopeSide(CopeSide.Bot);

            bool endConditionMet = false;

            PieceView pieceView = cope.PieceView;
            if (pieceView != null) {
                endConditionMet = true;

                foreach (FaceType faceType in Cope.AllFaces) {
                    if (faceType == FaceType.TopFlange || faceType == FaceType.BotFlange) {
                        if (!pieceView.HasFlanges()) {
                            continue;
                        }
                    }
                    if (copePattern.ProfilePatterns.ContainsKey(faceType)) {
                        ProfileSide profileSide = Cope.CopeSideToProfileSide(faceType, copeSide);
                        if (extractedCopeEdges.ContainsKey(faceType)) {
                            List<Edge2D> Edges = extractedCopeEdges[faceType];
                            if (isConfigLeftRight) {
                                // A profile-side Top is compared against Y = 0; otherwise the edge
                                // is compared against the profile height. Both vertices of the
                                // first edge must be within tolerance.
                                double copeSideDist = (profileSide == ProfileSide.Top) ? 0 : pieceView.GetProfileView(faceType).ProfileSize.Y;
                                endConditionMet &= PosWithinEndOfPieceTolerence(Edges.First().StartVertex.Position.Y, copeSideDist);
                                endConditionMet &= PosWithinEndOfPieceTolerence(Edges.First().EndVertex.Position.Y, copeSideDist);
                            } else {
                                // Along the length, a Left profile side is compared against 0 and
                                // any other side against PieceLength. The first edge is checked
                                // for Top-span patterns and the last edge for Bot-span patterns,
                                // according to the two ImplementsFaceAndSpan calls.
                                double copeSideDist = (profileSide == ProfileSide.Left) ? 0 : pieceView.PieceLength;
                                bool endAndBevel = copePattern.ImplementsFaceAndSpan(faceType, CopeSpan.Top, false);
                                bool endAndBevel2 = copePattern.ImplementsFaceAndSpan(faceType, CopeSpan.Bot, true);
                                if (endAndBevel) {
                                    endConditionMet &= PosWithinEndOfPieceTolerence(Edges.First().StartVertex.Position.X, copeSideDist);
                                    endConditionMet &= PosWithinEndOfPieceTolerence(Edges.First().EndVertex.Position.X, copeSideDist);
                                }
                                if (endAndBevel2) {
                                    endConditionMet &= PosWithinEndOfPieceTolerence(Edges.Last().StartVertex.Position.X, copeSideDist);
                                    endConditionMet &= PosWithinEndOfPieceTolerence(Edges.Last().EndVertex.Position.X, copeSideDist);
                                }
                            }
                        }
                    }
                }
            }
            return endConditionMet;
        }
        #endregion
        #region Notch/Rathole Public ID
        /// <summary>
        /// Public IDs for the square-corner rathole notch patterns. Each string equals the property
        /// name without its leading "ID".
        /// </summary>
        public static string IDNotchSquareRatholeWebFrontTop_B { get { return "NotchSquareRatholeWebFrontTop_B"; } }
        public static string IDNotchSquareRatholeWebFrontBot_B { get { return "NotchSquareRatholeWebFrontBot_B"; } }

        public static string IDNotchSquareRatholeWebFrontTop_I { get { return "NotchSquareRatholeWebFrontTop_I"; } }
        public static string IDNotchSquareRatholeWebFrontBot_I { get { return "NotchSquareRatholeWebFrontBot_I"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Full_I { get { return "NotchSquareRatholeBotFlangeTop_Full_I"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Full_I { get { return "NotchSquareRatholeBotFlangeBot_Full_I"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Partial_I { get { return "NotchSquareRatholeBotFlangeTop_Partial_I"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Partial_I { get { return "NotchSquareRatholeBotFlangeBot_Partial_I"; } }
        public static string IDNotchSquareRatholeTopFlangeTop_Partial_I { get { return "NotchSquareRatholeTopFlangeTop_Partial_I"; } }
        public static string IDNotchSquareRatholeTopFlangeBot_Partial_I { get { return "NotchSquareRatholeTopFlangeBot_Partial_I"; } }

        public static string IDNotchSquareRatholeBotFlangeOnlyTop_I { get { return "NotchSquareRatholeBotFlangeOnlyTop_I"; } }
        public static string IDNotchSquareRatholeBotFlangeOnlyBot_I { get { return "NotchSquareRatholeBotFlangeOnlyBot_I"; } }
        public static string IDNotchSquareRatholeTopFlangeOnlyTop_I { get { return "NotchSquareRatholeTopFlangeOnlyTop_I"; } }
        public static string IDNotchSquareRatholeTopFlangeOnlyBot_I { get { return "NotchSquareRatholeTopFlangeOnlyBot_I"; } }

        public static string IDNotchSquareRatholeWebFrontTop_U { get { return "NotchSquareRatholeWebFrontTop_U"; } }
        public static string IDNotchSquareRatholeWebFrontBot_U { get { return "NotchSquareRatholeWebFrontBot_U"; } }

        public static string IDNotchSquareRatholeBotFlangeOnlyBot_U { get { return "NotchSquareRatholeBotFlangeOnlyBot_U"; } }
        public static string IDNotchSquareRatholeTopFlangeOnlyTop_U { get { return "NotchSquareRatholeTopFlangeOnlyTop_U"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Partial_U { get { return "NotchSquareRatholeBotFlangeTop_Partial_U"; } }
        public static string IDNotchSquareRatholeTopFlangeBot_Partial_U { get { return "NotchSquareRatholeTopFlangeBot_Partial_U"; } }

        public static string IDNotchSquareRatholeWebFrontBot_L { get { return "NotchSquareRatholeWebFrontBot_L"; } }
        public static string IDNotchSquareRatholeWebFrontOnlyTop_L { get { return "NotchSquareRatholeWebFrontOnlyTop_L"; } }
        public static string IDNotchSquareRatholeBotFlangeTop_Partial_L { get { return "NotchSquareRatholeBotFlangeTop_Partial_L"; } }
        public static string IDNotchSquareRatholeTopFlangeOnlyTop_L { get { return "NotchSquareRatholeTopFlangeOnlyTop_L"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Full_UL { get { return "NotchSquareRatholeBotFlangeTop_Full_UL"; } }

        public static string IDNotchSquareRatholeWebFrontTop_T { get { return "NotchSquareRatholeWebFrontTop_T"; } }
        public static string IDNotchSquareRatholeWebFrontBot_T { get { return "NotchSquareRatholeWebFrontBot_T"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Full_T { get { return "NotchSquareRatholeBotFlangeTop_Full_T"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Full_T { get { return "NotchSquareRatholeBotFlangeBot_Full_T"; } }
        public static string IDNotchSquareRatholeBotFlangeTop_Partial_T { get { return "NotchSquareRatholeBotFlangeTop_Partial_T"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Partial_T { get { return "NotchSquareRatholeBotFlangeBot_Partial_T"; } }
        public static string IDNotchSquareRatholeBotFlangeOnlyTop_T { get { return "NotchSquareRatholeBotFlangeOnlyTop_T"; } }
        public static string IDNotchSquareRatholeBotFlangeOnlyBot_T { get { return "NotchSquareRatholeBotFlangeOnlyBot_T"; } }

        public static string IDNotchSquareRatholeBotFlangeTop_Full_M { get { return "NotchSquareRatholeBotFlangeTop_Full_M"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Full_M { get { return "NotchSquareRatholeBotFlangeBot_Full_M"; } }
        public static string IDNotchSquareRatholeWebFrontTop_Full_M { get { return "NotchSquareRatholeWebFrontTop_Full_M"; } }
        public static string IDNotchSquareRatholeWebFrontBot_Full_M { get { return "NotchSquareRatholeWebFrontBot_Full_M"; } }
        public static string IDNotchSquareRatholeBotFlangeTop_Partial_M { get { return "NotchSquareRatholeBotFlangeTop_Partial_M"; } }
        public static string IDNotchSquareRatholeBotFlangeBot_Partial_M { get { return "NotchSquareRatholeBotFlangeBot_Partial_M"; } }
        public static string IDNotchSquareRatholeTopFlangeTop_Partial_M { get { return "NotchSquareRatholeTopFlangeTop_Partial_M"; } }
        public static string IDNotchSquareRatholeTopFlangeBot_Partial_M { get { return "NotchSquareRatholeTopFlangeBot_Partial_M"; } }
        #endregion
        #region End Notch/Rathole
        /// <summary>
        /// Builds the shared edge sequences for the notch corners. The top sequence is a
        /// vertical-down line, a clockwise arc and a horizontal-left line; the bottom sequence is a
        /// horizontal-right line, a clockwise arc and a vertical-down line. These sequences are
        /// then wrapped into sixteen profile patterns: four faces, Top and Bot spans, each with and
        /// without cut-through.
        /// </summary>
        void BuildNotchSquareCornerRatholeComponents() {
            mNotchSquareRatholeTopEdgePattern = new List<EdgePattern> { mEdgeLineVerticalDown, mArcEdgeBRQuadrantCWRathole, mEdgeLineHorizLeft };
            mNotchSquareRatholeBotEdgePattern = new List<EdgePattern> { mEdgeLineHorizRight, mArcEdgeTRQuadrantCWRathole, mEdgeLineVerticalDown };

            // Replaces the arc entry of each list with the result of CloneAndSetOptional. The
            // mArcEdge fields themselves are not reassigned.
            mNotchSquareRatholeTopEdgePattern[1] = mNotchSquareRatholeTopEdgePattern[1].CloneAndSetOptional();
            mNotchSquareRatholeBotEdgePattern[1] = mNotchSquareRatholeBotEdgePattern[1].CloneAndSetOptional();

            // Every profile below shares the same two list instances, so changing either list
            // later would affect all sixteen profiles.
            mNotchSquareRatholeBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);
            mNotchSquareRatholeTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

            // The cut-through variants differ from the profiles above only in the third
            // constructor argument.
            mNotchSquareRatholeBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);
            mNotchSquareRatholeTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);

            mNotchSquareRatholeWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);
            mNotchSquareRatholeWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

            mNotchSquareRatholeWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);
            mNotchSquareRatholeWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
            mNotchSquareRatholeWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);
        }

        /// <summary>
        /// Runs the shared step first, then the per-profile-family builders in a fixed order.
        /// </summary>
        void BuildNotchSquareCornerRatholeLibrary() {
            Build_SquareNotchRathole_Shared();
            Build_SquareNotchRathole_B();
            Build_SquareNotchRathole_I();
            Build_SquareNotchRathole_U();
            Build_SquareNotchRathole_L();
            Build_SquareNotchRathole_T();
            Build_SquareNotchRathole_M();
        }

        /// <summary>
        /// Finds the range for one notch variable from its co-variables. The first span is at least
        /// the larger radius; the first radius is capped by web and flange size; the second span is
        /// at least the inner plate limit plus the radius. The depth-notch bounds are then applied
        /// on top. Names not handled here start with a range of 0 to 0.
        /// </summary>
        bool DelegateBounds_SquareNotchRathole(CopeVariable var, ref double min, ref double max) {
            bool result = false;

            CopeVariable dist0Var;
            var.GetCoVariable(SpanVariableNames[0], out dist0Var);
            CopeVariable dist1Var;
            var.GetCoVariable(SpanVariableNames[1], out dist1Var);
            CopeVariable dist2Var; //eg depth (for rathole)
            var.GetCoVariable(SpanVariableNames[2], out dist2Var);

            CopeVariable radiusVar;
            var.GetCoVariable(RadiusVariableNames[0], out radiusVar);
            CopeVariable radius2Var;
            var.GetCoVariable(RadiusVariableNames[1], out radius2Var);

            PieceView pieceView = var.Cope.PieceView;

            double scaleOrientation = 1;
            double webSize = dist0Var.Value * scaleOrientation;
            double flangeSize = dist1Var.Value * scaleOrientation;

            Vector2 otherCopeLimitsXY = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);

            min = max = 0;
            if (var.NameIs(SpanVariableNames[0])) {
                // The second radius is optional. For example, with radius 20 and second radius 30,
                // the first span's minimum is 30.
                min = (radius2Var == null) ? radiusVar.Value : Math.Max(radiusVar.Value, radius2Var.Value);
                // The span can reach neither past the piece length nor past the limit set by copes
                // on other sides.
                max = Math.Min(pieceView.PieceLength, otherCopeLimitsXY.X);
                result = true;
            } else {
                double lowerMinFlange, upperWeb;
                GetInternalPlateLimitsForVariableBounds(var, out lowerMinFlange, out upperWeb);

                if (var.NameIs(RadiusVariableNames[0])) {
                    // Only the maximum is set, so the minimum stays 0. For example, webSize 100,
                    // flangeSize 60 and lowerMinFlange 10 give a maximum of 50.
                    max = Math.Min(webSize, flangeSize - lowerMinFlange);
                    result = true;

                } else if (var.NameIs(SpanVariableNames[1])) {
                    min = lowerMinFlange + radiusVar.Value;

                    max = Math.Min(upperWeb, otherCopeLimitsXY.Y);
                    result = true;

                }
            }
            // Runs whatever branch ran above and gets the same min and max by reference, so it may
            // change them. The result is true if either step set bounds.
            result |= DelegateBounds_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1], ref min, ref max);

            return result;
        }

        /// <summary>
        /// Stores the notch with the radius taken off both spans. For example, first span 100,
        /// second span 60 and radius 15 store width 85, height 45 and radius 15.
        /// </summary>
        public void DelegateSet_SquareNotchRathole(CopeVariable var) {
            CopeVariable dist0;
            var.GetCoVariable(SpanVariableNames[0], out dist0);
            CopeVariable dist1;
            var.GetCoVariable(SpanVariableNames[1], out dist1);

            CopeVariable radiusVar;
            var.GetCoVariable(RadiusVariableNames[0], out radiusVar);

            var.EdgeComponents[NotchComponentRadius].SetComponentValue(radiusVar.Value);
            var.EdgeComponents[NotchComponentWidth].SetComponentValue(dist0.Value - radiusVar.Value);
            var.EdgeComponents[NotchComponentHeight].SetComponentValue(dist1.Value - radiusVar.Value);

            // The depth part of the notch is written after the square corner, using the first and
            // third span names and the second radius.
            DelegateSet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
        }

        /// <summary>
        /// Reverses DelegateSet_SquareNotchRathole by adding the radius back. In the example above,
        /// width 85 plus radius 15 gives 100. The radius is read first because both span cases need
        /// it.
        /// </summary>
        public void DelegateGet_SquareNotchRathole(CopeVariable var) {
            double radius;
            var.EdgeComponents[NotchComponentRadius].GetComponentValue(out radius);

            if (var.NameIs(RadiusVariableNames[0])) {
                var.SetValue(radius);
            } else if (var.NameIs(SpanVariableNames[0])) {
                double width;
                var.EdgeComponents[NotchComponentWidth].GetComponentValue(out width);
                var.SetValue(width + radius);
            } else if (var.NameIs(SpanVariableNames[1])) {
                double height;
                var.EdgeComponents[NotchComponentHeight].GetComponentValue(out height);
                var.SetValue(height + radius);
            }
            // Always called after the square-corner values, so the depth-notch getter can handle
            // variables not matched above.
            DelegateGet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
        }
        #endregion
    }
}
