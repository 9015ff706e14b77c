/*
 * Builds library cope patterns for hanging V-shape notches and rounded corners, the edge patterns
 * for bevelled double chamfers, and the get, set and bounds delegates those patterns call. Each
 * builder assigns a new CopePattern to the shared field mBuildCopePattern and adds its profile
 * patterns. A helper then registers edge components, variable mappings and delegates, and finishes
 * with AddPattern, so a pattern is only published once it is fully set up. At run time the get
 * delegates copy edge component values into cope variables and the set delegates copy them back.
 * The bounds delegate combines limits from other cope sides with limits from internal plates.
 * BuildRoundedCornerComponents must run before Build_RoundedCorners, because the latter reads the
 * profile pattern fields the former creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Fills a bevel angle or bevel depth variable from its edge component. The component key
        /// is built as "bevel", then the bevel index, then the edge index, then an A or B suffix.
        /// For example, bevelIndex 1 and edgeIndex 2 with an A-side primary component give
        /// "bevel12AngleA".
        /// </summary>
        private void DelegateGet_Bevel(CopeVariable var, int bevelIndex, int edgeIndex, string bevelAngleVariableName, string bevelDepthVariableName)
        {
            // Angle case: reads the angle component for the side of the bevel that owns the
            // variable's primary edge component.
            if (var.NameIs(bevelAngleVariableName))
            {
                CopeEdgeComponent.Component componentA = var.PrimaryEdgeComponent.ComponentType;
                // Side A is chosen when the primary component is either A-side type; every other
                // component type falls to side B.
                bool bevelAIsPrimaryEdge = componentA == CopeEdgeComponent.Component.BevelAngleA ||
                                            componentA == CopeEdgeComponent.Component.BevelDepthA;
                string componentName = "bevel" + bevelIndex.ToString() + edgeIndex.ToString() + (bevelAIsPrimaryEdge ? "AngleA" : "AngleB");
                double value;
                var.EdgeComponents[componentName].GetComponentValue(out value);
                var.SetValue(value);
            }
            // Depth case: both the depth and the angle are read, because the angle decides how the
            // stored depth is reported.
            if (var.NameIs(bevelDepthVariableName))
            {
                CopeEdgeComponent.Component componentA = var.PrimaryEdgeComponent.ComponentType;
                bool bevelAIsPrimaryEdge = componentA == CopeEdgeComponent.Component.BevelAngleA ||
                            componentA == CopeEdgeComponent.Component.BevelDepthA;
                // Both keys use the same A/B choice, so the depth is always paired with the angle
                // of the same side.
                string componentNameAngle = "bevel" + bevelIndex.ToString() + edgeIndex.ToString() + (bevelAIsPrimaryEdge ? "AngleA" : "AngleB");
                string componentNameDepth = "bevel" + bevelIndex.ToString() + edgeIndex.ToString() + (bevelAIsPrimaryEdge ? "DepthA" : "DepthB");
                double value;
                var.EdgeComponents[componentNameDepth].GetComponentValue(out value);
                double angle;
                var.EdgeComponents[componentNameAngle].GetComponentValue(out angle);
                // With a positive angle, the reported value is the material thickness left after
                // the bevel rather than the raw depth. For example, web thickness 10 and depth 3
                // report 7. With a zero or negative angle, the raw depth is reported unchanged.
                if (angle > 0)
                {
                    // Web faces subtract from the web thickness; every other coping face subtracts
                    // from the flange thickness.
                    switch (var.GetCopingFace())
                    {
                        case FaceType.WebFront:
                        case FaceType.WebRear:
                            value = var.Cope.PieceView.OriginalPiece.Section.WebThickness - value;
                            break;
                        default:
                            value = var.Cope.PieceView.OriginalPiece.Section.FlangeThickness - value;
                            break;
                    }
                }

                // Reached for both the positive-angle and the non-positive-angle cases; only the
                // value written differs.
                var.SetValue(value);
            }
        }

        #region Utility functions

        /// <summary>
        /// Narrows the usable Y range of the coping face's profile by its internal plates. The
        /// range starts as 0 to the profile height. Each plate is classed by whether it touches the
        /// low edge, the high edge or neither. Plates are handled in order and plain assignments
        /// are used, so a later plate of the same class overwrites an earlier one's limit.
        /// </summary>
        public void GetInternalPlateLimitsForVariableBounds(CopeVariable var, out double limitMinY, out double limitMaxY)
        {
            FaceType face = var.GetCopingFace();
            CopeSpan span = var.Pattern.CopePattern.ProfilePatterns[face].Span;
            CopeSide copingSide = var.CopeSide;
            ProfileView profileView = var.Cope.PieceView.GetProfileView(face);
            double profileSizeY = profileView.ProfileSize.Y;
            // Without internal plates the full profile height is returned unchanged.
            limitMinY = 0;
            limitMaxY = profileSizeY;

            foreach (InternalPlateDef plate in profileView.InternalPlates)
            {
                // Exact comparison against 0: a plate lies on the low edge only when its first
                // position is exactly 0.
                if (plate.Positions.First == 0)
                {
                    // Whether the low-edge plate limits the bottom or the top depends on the span.
                    // Full and Top spans, and Mid spans whose cope side maps to the profile's top
                    // side, treat it as the bottom. For example, a 20 thick plate raises limitMinY
                    // to 20.
                    if (span == CopeSpan.Full ||
                        span == CopeSpan.Top ||
                        (span == CopeSpan.Mid && Cope.CopeSideToProfileSide(face, copingSide) == ProfileSide.Top))
                    {
                        // We're defining the bottom
                        limitMinY = plate.Thickness;
                    }
                    else
                    {
                        // We're defining the top
                        limitMaxY = profileSizeY - plate.Thickness;
                    }
                }
                else if (plate.Positions.Second == profileSizeY)
                {
                    // The mirror of the low-edge case, using the same span test. For example, with
                    // height 300 and a 20 thick plate, limitMaxY becomes 280 for Full or Top
                    // spans.
                    if (span == CopeSpan.Full ||
                        span == CopeSpan.Top ||
                        (span == CopeSpan.Mid && Cope.CopeSideToProfileSide(face, copingSide) == ProfileSide.Top))
                    {
                        // We're defining the top
                        limitMaxY = profileSizeY - plate.Thickness;
                    }
                    else
                    {
                        // We're defining the bottom
                        limitMinY = plate.Thickness;
                    }
                }
                else
                {
                    // A plate touching neither edge is treated as centred. Whether the pattern has
                    // a web-front profile pattern decides which half stays usable.
                    if (var.Pattern.CopePattern.ProfilePatterns.ContainsKey(FaceType.WebFront))
                    {
                        // For example, height 300 and thickness 20 give limitMinY 160, or
                        // limitMaxY 140 in the other branch.
                        limitMinY = profileSizeY * 0.5 + plate.Thickness*0.5;
                    }
                    else
                    {
                        limitMaxY = profileSizeY * 0.5 - plate.Thickness*0.5;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest X and Y extents the coping variable may take before reaching cuts
        /// already defined on other cope sides or spans. Each axis keeps the smallest candidate
        /// found. A component still at double.MaxValue means nothing limited that axis. Only Left
        /// and Right coping sides produce limits; every other side returns both components
        /// unlimited.
        /// </summary>
        public Vector2 GetLimitsDefinedByOtherCopeSidesForVariableBounds(CopeVariable var,
            bool ForceAllFaces = false)
        {
            // double.MaxValue is the "no limit" start, so that Math.Min below takes the first real
            // bound.
            Vector2 limits = new Vector2(double.MaxValue, double.MaxValue);

            PieceView pieceView = var.Cope.PieceView;
            FaceType face = var.GetCopingFace();
            CopeSide copingSide = var.CopeSide;
            CopeSpan span = var.Pattern.CopePattern.ProfilePatterns[face].Span;
            Vector2 profileSize = pieceView.GetProfileView(face).ProfileSize;
            List<FaceType> faces = new List<FaceType>();

            // With ForceAllFaces the list is every face in Cope.AllFaces; otherwise it is just the
            // coping face. The loops below treat index 0 as the face whose span is used directly.
            if (ForceAllFaces)
            {
                faces.AddRange(Cope.AllFaces);
            }
            else
            {
                faces = new List<FaceType> { face };
            }

            // A cut-through profile also reaches the face on the other side of the material, so
            // that face's neighbouring cuts are checked too.
            if (var.Pattern.CopePattern.ProfilePattern(face).CutsThroughToOtherSide)
            {
                faces.Add(face.GetSharedFaceType());
            }


            if (Cope.LeftRightSides.Contains(copingSide))
            {
                // See if the neighbouring coping sides are this or the shared face

                CopeSide neighbourSide = copingSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left;

                // First pass: X limits from the opposite left/right side's cuts on each face.
                for (int i = 0; i < faces.Count; i++)
                {
                    FaceType eachFace = faces[i];

                    List<CopeSpan> spans = new List<CopeSpan> { CopeSpan.Full };

                    // A partial span checks Full and its own span on the first face. On later
                    // faces it checks Full and the opposite span: Top becomes Bot, and any other
                    // span becomes Top.
                    if (span != CopeSpan.Full)
                    {
                        spans.Add(i == 0 ? span : (span == CopeSpan.Top ? CopeSpan.Bot : CopeSpan.Top));
                    }
                    else
                    {
                        // A Full span can collide with neighbour cuts of any span, so Full, Top
                        // and Bot are all checked.
                        spans.Add(CopeSpan.Top);
                        spans.Add(CopeSpan.Bot);
                    }

                    foreach (CopeSpan eachSpan in spans)
                    {
                        ProfileParameters cutPattern = pieceView.Cope.GetParametersForFace(neighbourSide, eachFace, eachSpan);
                        Vector2[] boundsArray;

                        // Missing parameters, none-cut patterns and patterns that report no bounds
                        // are skipped, so they never tighten the limit.
                        if (cutPattern != null &&
                            !cutPattern.CopeParameters.Pattern.IsNoneCutPattern() &&
                            cutPattern.GetBounds(out boundsArray, false))
                        {
                            // A left cope is limited by the neighbour's low X bound. A right cope
                            // is limited by the distance from the neighbour's high X bound to the
                            // profile end. For example, width 500 and bounds[1].X 420 give 80.
                            if (copingSide == CopeSide.Left)
                            {
                                limits.X = Math.Min(limits.X, boundsArray[0].X);
                            }
                            else
                            {
                                limits.X = Math.Min(limits.X, profileSize.X - boundsArray[1].X);
                            }
                        }
                    }
                }
            }

            // Second pass: X limits from the Top and Bot cope sides that meet this cope's span on
            // each face.
            if (Cope.LeftRightSides.Contains(copingSide))
            {
                // Process the top / Bot limits

                for (int i = 0; i < faces.Count; i++)
                {
                    FaceType eachFace = faces[i];
                    List<CopeSide> neighbourSides = new List<CopeSide>();

                    // A Full span meets both the top and the bottom cope sides.
                    if (span == CopeSpan.Full)
                    {
                        neighbourSides.Add(CopeSide.Top);
                        neighbourSides.Add(CopeSide.Bot);
                    }
                    else
                    {
                        // On the first face the span's own integer value picks the side. On later
                        // faces a Top span picks 2 and any other span picks 1. Value 1 selects the
                        // cope side at the profile's top, and 2 the one at its bottom; other
                        // values add nothing.
                        int neighbourInt = i == 0 ? (int)span : (span == CopeSpan.Top ? 2 : 1);

                        if (neighbourInt == 1)
                        {
                            neighbourSides.Add(Cope.ProfileSideToCopeSide(eachFace, ProfileSide.Top));
                        }
                        if (neighbourInt == 2)
                        {
                            neighbourSides.Add(Cope.ProfileSideToCopeSide(eachFace, ProfileSide.Bot));
                        }
                    }

                    foreach (CopeSide eachSide in neighbourSides)
                    {
                        Vector2[] boundsArray;

                        // Unlike the first pass, this queries the whole side's parameters per face
                        // and passes true as the last GetBounds argument.
                        if (pieceView.Cope.GetSideParameters(eachSide).GetBounds(eachFace, out boundsArray, true))
                        {
                            // Same X rule as the first pass; the explicit Right test makes any
                            // other side leave X untouched.
                            if (copingSide == CopeSide.Left)
                            {
                                limits.X = Math.Min(limits.X, boundsArray[0].X);
                            }
                            else if (copingSide == CopeSide.Right)
                            {
                                limits.X = Math.Min(limits.X, profileSize.X - boundsArray[1].X);
                            }
                        }
                    }
                }
            }


            // Process the top / Bot limits
            // - - - - - - - - - - - - - - -
            if (Cope.LeftRightSides.Contains(copingSide))
            {
                // Third pass: Y limits, only for Top and Bot spans, taken from the same coping
                // side's cuts in the other half of the profile.
                if (span == CopeSpan.Top || span == CopeSpan.Bot)
                {
                    CopeSpan neighbourSpan = span == CopeSpan.Top ? CopeSpan.Bot : CopeSpan.Top;

                    for (int i = 0; i < faces.Count; i++)
                    {
                        FaceType eachFace = faces[i];
                        // On the first face the opposite span is checked. On later faces the same
                        // span is checked, matching the swap done for shared faces above.
                        CopeSpan neighbourSpanUsed = i == 0 ? neighbourSpan : span;
                        ProfileParameters cutPattern = pieceView.Cope.GetParametersForFace(copingSide, eachFace, neighbourSpanUsed);
                        Vector2[] boundsArray;

                        if (cutPattern != null && !cutPattern.CopeParameters.Pattern.IsNoneCutPattern() &&
                            cutPattern.GetBounds(out boundsArray, false))
                        {
                            // Top/Top - set the top position
                            // Top/Bot - set the top position
                            // Bot/Top - set the bot position
                            // Bot/Bot - set the bot position

                            if (span == CopeSpan.Top && (neighbourSpanUsed == CopeSpan.Bot))
                            {
                                // Measured from the low edge: the neighbour's low Y bound is the
                                // room left.
                                limits.Y = Math.Min(limits.Y, boundsArray[0].Y);
                            }
                            else if (span == CopeSpan.Top && (neighbourSpanUsed == CopeSpan.Top))
                            {
                                // Measured from the high edge. For example, height 300 and
                                // bounds[1].Y 260 leave 40.
                                limits.Y = Math.Min(limits.Y, profileSize.Y - boundsArray[1].Y);
                            }
                            else if (span == CopeSpan.Bot && (neighbourSpanUsed == CopeSpan.Top))
                            {
                                limits.Y = Math.Min(limits.Y, (profileSize.Y - boundsArray[1].Y));
                            }
                            else if (span == CopeSpan.Bot && (neighbourSpanUsed == CopeSpan.Bot))
                            {
                                limits.Y = Math.Min(limits.Y, boundsArray[0].Y);
                            }
                        }
                    }
                }
            }
            // Either component may still be double.MaxValue; callers combine it with Math.Min, so
            // an unlimited axis simply drops out.
            return limits;
        }

        #endregion

        #region Notch
        /// <summary>
        /// Pattern IDs for the hanging V-shape, one for each profile set passed to the builder
        /// below.
        /// </summary>
        public static string IDHangingVShapeWF_I { get { return "HangingVShapeWebFront_I"; } }
        public static string IDHangingVShapeWF_U { get { return "HangingVShapeWebFront_U"; } }
        public static string IDHangingVShapeWF_M { get { return "HangingVShapeWebFront_M"; } }
        public static string IDHangingVShapeWF_B { get { return "HangingVShapeWebFront_B"; } }

        /// <summary>
        /// Kept as a separate entry point so the library build calls one method per cope family.
        /// </summary>
        private void BuildHangingVShapeLibrary()
        {
            BuildHangingVShape();
        }

        /// <summary>
        /// Builds four read-only hanging V-shape patterns that share one edge pattern and one pair
        /// of cut-through web profile patterns.
        /// </summary>
        private void BuildHangingVShape()
        {
            // Two skew lines form the V. The same list and the same two profile pattern objects
            // are added to all four patterns.
            mHangingVShapeEdgePattern = new List<EdgePattern> { mEdgeLineSkewLeft, mEdgeLineSkewRight };
            mHangingVShapeWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mHangingVShapeEdgePattern);
            mHangingVShapeWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mHangingVShapeEdgePattern);

            // ReadOnly is passed to every hanging V-shape pattern, unlike the rounded corners,
            // which pass Flags.None.
            CopePattern.Flags flags = CopePattern.Flags.ReadOnly;

            // Versions where we need tf0 and tf1

            mBuildCopePattern = new CopePattern(IDHangingVShapeWF_I, CutTypeFlags.HangingVShape, mProfilesI, mSidesLeftRight, mCopingAxisWeb, flags);
            // The I, U and M variants also add full-span vertical-down edges on both flanges
            // before the shared web profiles are attached.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            AddHangingVShape();

            mBuildCopePattern = new CopePattern(IDHangingVShapeWF_U, CutTypeFlags.HangingVShape, mProfilesU, mSidesLeftRight, mCopingAxisWeb, flags);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            AddHangingVShape();

            mBuildCopePattern = new CopePattern(IDHangingVShapeWF_M, CutTypeFlags.HangingVShape, mProfilesM, mSidesLeftRight, mCopingAxisWeb, flags);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            AddHangingVShape();

            // The B variant gets only the two web profile patterns.
            mBuildCopePattern = new CopePattern(IDHangingVShapeWF_B, CutTypeFlags.HangingVShape, mProfilesB, mSidesLeftRight, mCopingAxisWeb, flags);
            AddHangingVShape();
        }

        /// <summary>
        /// Finishes whichever pattern mBuildCopePattern holds: shared web profiles, edge
        /// components, variable mappings, delegates, and then registration. Callers must assign
        /// mBuildCopePattern first.
        /// </summary>
        private void AddHangingVShape()
        {
            mBuildCopePattern.AddProfilePattern(mHangingVShapeWFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mHangingVShapeWRProfileCutThrough);
            // The names left of "=" (w0, h0, w1, h1) are the keys the get and set delegates below
            // look up in EdgeComponents.
            mBuildCopePattern.AddEdgeComponents("w0=-wf0.x", "h0=wf0.y", "w1=wf1.x", "h1=wf1.y");

            // The first four span variable names map one to one onto w0, h0, w1 and h1, each with
            // 0.5 as the second argument.
            mBuildCopePattern.MapVariable(SpanVariableNames[0], 0.5, "w0", 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[1], 0.5, "h0", 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[2], 0.5, "w1", 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[3], 0.5, "h1", 0, false);
            // Registers the get and set delegates together with a match delegate; only the match
            // delegate's name appears here.
            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_HangingVShape, DelegateSet_HangingVShape);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_CopingAxisEdgesMustCutThrough, null);

            // Registration comes last, so the pattern is complete when it is added to the library.
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Writes all four span variables into their edge components whichever variable is being
        /// set, so the four components are always updated together from the co-variables.
        /// </summary>
        public void DelegateSet_HangingVShape(CopeVariable var)
        {
            CopeVariable width0;
            var.GetCoVariable(SpanVariableNames[0], out width0);
            CopeVariable height0;
            var.GetCoVariable(SpanVariableNames[1], out height0);
            CopeVariable width1;
            var.GetCoVariable(SpanVariableNames[2], out width1);
            CopeVariable height1;
            var.GetCoVariable(SpanVariableNames[3], out height1);

            // The order of the four writes does not matter, since each targets a different
            // component.
            var.EdgeComponents["w0"].SetComponentValue(width0.Value);
            var.EdgeComponents["h0"].SetComponentValue(height0.Value);
            var.EdgeComponents["w1"].SetComponentValue(width1.Value);
            var.EdgeComponents["h1"].SetComponentValue(height1.Value);
        }

        /// <summary>
        /// Reads back only the one edge component that matches the variable's name; a name outside
        /// the first four span names leaves the variable unchanged.
        /// </summary>
        public void DelegateGet_HangingVShape(CopeVariable var)
        {
            if (var.NameIs(SpanVariableNames[0]))
            {
                double newWidth;
                var.EdgeComponents["w0"].GetComponentValue(out newWidth);
                var.SetValue(newWidth);
            }
            else if (var.NameIs(SpanVariableNames[1]))
            {
                double newHeight;
                var.EdgeComponents["h0"].GetComponentValue(out newHeight);
                var.SetValue(newHeight);
            }
            else if (var.NameIs(SpanVariableNames[2]))
            {
                double width;
                var.EdgeComponents["w1"].GetComponentValue(out width);
                var.SetValue(width);
            }
            else if (var.NameIs(SpanVariableNames[3]))
            {
                double height;
                var.EdgeComponents["h1"].GetComponentValue(out height);
                var.SetValue(height);
            }
        }
        #endregion

        #region Rounded corner

        /// <summary>
        /// Pattern IDs for rounded corners. Each ID is paired below with one profile set and one or
        /// two profile patterns.
        /// </summary>
        public static string IDRoundedCorner_BFTop_I { get { return "RoundedCornerBotFlangeTop_I"; } }
        public static string IDRoundedCorner_BFBot_I { get { return "RoundedCornerBotFlangeBot_I"; } }
        public static string IDRoundedCorner_TFTop_I { get { return "RoundedCornerTopFlangeTop_I"; } }
        public static string IDRoundedCorner_TFBot_I { get { return "RoundedCornerTopFlangeBot_I"; } }
        public static string IDRoundedCorner_TFTop_U { get { return "RoundedCornerTopFlangeTop_U"; } }
        public static string IDRoundedCorner_BFBot_U { get { return "RoundedCornerBotFlangeBot_U"; } }
        public static string IDRoundedCorner_BFBot_L { get { return "RoundedCornerBotFlangeBot_L"; } }
        public static string IDRoundedCorner_WFTop_L { get { return "RoundedCornerWebFrontTop_L"; } }
        public static string IDRoundedCorner_BFTop_T { get { return "RoundedCornerBotFlangeTop_T"; } }
        public static string IDRoundedCorner_BFBot_T { get { return "RoundedCornerBotFlangeBot_T"; } }
        public static string IDRoundedCorner_WFBot_T { get { return "RoundedCornerWebFrontBot_T"; } }
        public static string IDRoundedCorner_WFTop_B { get { return "RoundedCornerWebFrontTop_B"; } }
        public static string IDRoundedCorner_WFBot_B { get { return "RoundedCornerWebFrontBot_B"; } }

        /// <summary>
        /// Key of the single edge component that every rounded-corner pattern exposes, shared by
        /// AddRoundedCorner and the get and set delegates.
        /// </summary>
        public static string RoundedCornerComponentRadius { get { return "cornerRadius"; } }

        /// <summary>
        /// Creates every rounded-corner profile pattern as a field. Build_RoundedCorners reads
        /// these fields, so this must run first.
        /// </summary>
        private void BuildRoundedCornerComponents()
        {
            // Top spans use the arc edge pattern held in mArcEdgeTLQuadrantACW, and bottom spans
            // use the one in mArcEdgeBLQuadrantACW.
            mRoundedCornerTopPattern = new List<EdgePattern> { mArcEdgeTLQuadrantACW };

            mRoundedCornerBotPattern = new List<EdgePattern> { mArcEdgeBLQuadrantACW };

            // Sixteen profile patterns follow: bottom flange, top flange, web front and web rear,
            // each for Top and Bot spans. Each exists in a non-cut-through and a cut-through form,
            // selected by the third argument.
            mRoundedCornerBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mRoundedCornerTopPattern);
            mRoundedCornerBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mRoundedCornerBotPattern);
            mRoundedCornerTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mRoundedCornerTopPattern);
            mRoundedCornerTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mRoundedCornerBotPattern);

            // The cut-through forms are used for the L, T and B profile sets, where the cut also
            // appears on the shared face.
            mRoundedCornerBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mRoundedCornerTopPattern);
            mRoundedCornerBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mRoundedCornerBotPattern);
            mRoundedCornerTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mRoundedCornerTopPattern);
            mRoundedCornerTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mRoundedCornerBotPattern);

            mRoundedCornerWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mRoundedCornerTopPattern);
            mRoundedCornerWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mRoundedCornerBotPattern);
            mRoundedCornerWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mRoundedCornerTopPattern);
            mRoundedCornerWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mRoundedCornerBotPattern);

            mRoundedCornerWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mRoundedCornerTopPattern);
            mRoundedCornerWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mRoundedCornerBotPattern);
            mRoundedCornerWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mRoundedCornerTopPattern);
            mRoundedCornerWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mRoundedCornerBotPattern);
        }

        /// <summary>
        /// Kept as a separate entry point so the library build calls one method per cope family.
        /// </summary>
        private void BuildRoundedCornerLibrary()
        {
            Build_RoundedCorners();
        }

        private void Build_RoundedCorners()
        {
            // Each pattern is finished by AddRoundedCorner before the next one reassigns
            // mBuildCopePattern. The string argument differs between bottom-flange, top-flange and
            // web patterns.
            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFTop_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFTopProfile);
            AddRoundedCorner("bf0.radius");

            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfile);
            AddRoundedCorner("bf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_TFTop_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfile);
            AddRoundedCorner("tf0.radius");

            mBuildCopePattern = new CopePattern(IDRoundedCorner_TFBot_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFBotProfile);
            AddRoundedCorner("tf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_U, CutTypeFlags.CornerRounded, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfile);
            AddRoundedCorner("bf0.radius");

            mBuildCopePattern = new CopePattern(IDRoundedCorner_TFTop_U, CutTypeFlags.CornerRounded, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfile);
            AddRoundedCorner("tf0.radius");

            // Bottom-flange Bot paired with top-flange Top; the pattern uses the flange coping
            // axis field rather than a single face.
            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_L, CutTypeFlags.CornerRounded, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfileCutThrough);
            AddRoundedCorner("bf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_WFTop_L, CutTypeFlags.CornerRounded, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWRBotProfileCutThrough);
            AddRoundedCorner("wf0.radius");

            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFTop_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFBotProfileCutThrough);
            AddRoundedCorner("bf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfileCutThrough);
            AddRoundedCorner("bf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_WFBot_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWRTopProfileCutThrough);
            AddRoundedCorner("wf0.radius");

            mBuildCopePattern = new CopePattern(IDRoundedCorner_WFTop_B, CutTypeFlags.CornerRounded, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWRBotProfileCutThrough);
            AddRoundedCorner("wf0.radius");
            mBuildCopePattern = new CopePattern(IDRoundedCorner_WFBot_B, CutTypeFlags.CornerRounded, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mRoundedCornerWRTopProfileCutThrough);
            AddRoundedCorner("wf0.radius");
        }

        /// <summary>
        /// Adds the radius edge component, maps the first radius variable to it with
        /// mDefaultNotchRadius, attaches the get, set and bounds delegates, and registers the
        /// pattern. Callers must assign mBuildCopePattern first.
        /// </summary>
        private void AddRoundedCorner(string edgeComponent)
        {
            var coveredComponents = new string[] { RoundedCornerComponentRadius };

            // Builds an assignment string such as "cornerRadius=bf0.radius", making
            // RoundedCornerComponentRadius the lookup key for the radius.
            mBuildCopePattern.AddEdgeComponents(RoundedCornerComponentRadius + "=" + edgeComponent);
            // The covered-components array has one entry, so the radius variable drives only the
            // cornerRadius component.
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, coveredComponents, 0, false);

            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_RoundedCorner, DelegateSet_RoundedCorner);
            mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_RoundedCorner);

            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Only the first radius variable name is handled; any other variable passes through
        /// without a write.
        /// </summary>
        public void DelegateSet_RoundedCorner(CopeVariable var)
        {
            if (var.NameIs(RadiusVariableNames[0]))
            {
                var.EdgeComponents[RoundedCornerComponentRadius].SetComponentValue(var.Value);
            }
        }

        /// <summary>
        /// Mirror of the setter: copies the cornerRadius component into the first radius variable
        /// only.
        /// </summary>
        public void DelegateGet_RoundedCorner(CopeVariable var)
        {
            if (var.NameIs(RadiusVariableNames[0]))
            {
                double radius;
                var.EdgeComponents[RoundedCornerComponentRadius].GetComponentValue(out radius);
                var.SetValue(radius);
            }
        }

        /// <summary>
        /// Bounds delegate for the corner radius. It returns true only for the first radius
        /// variable, with min 0 and max set to the smallest of the X limit, the Y limit and the
        /// internal-plate upper Y limit.
        /// </summary>
        private bool DelegateBounds_RoundedCorner(CopeVariable var, ref double min, ref double max)
        {
            bool processed = false;
            Vector2 limits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var);
            // Both bounds are reset to 0 before the name check, so a variable with any other name
            // comes back as false with min and max both 0.
            min = max = 0;

            if (var.NameIs(RadiusVariableNames[0]))
            {
                double limitMinY;
                double limitMaxY;

                GetInternalPlateLimitsForVariableBounds(var, out limitMinY, out limitMaxY);

                if (var.NameIs(RadiusVariableNames[0]))
                {
                    // When neither other-side limit applies, both are double.MaxValue and max
                    // falls through to the plate limit. For example, X 80, Y unlimited and plate
                    // limit 280 give max 80.
                    max = Math.Min(limits.X, limits.Y);
                    // limitMaxY is at most the profile height, so max is never left at
                    // double.MaxValue.
                    max = Math.Min(limitMaxY, max);
                    processed = true;
                }
            }

            return processed;
        }

        #endregion

        #region Bevelled double chamfer

        public static string IDBevelledDoubleChamferBotFlangeTop_Full_I { get { return "BevelledDoubleChamferBotFlangeTop_Full_I"; } }

        #endregion

        #region Bulbous copes

        /// <summary>
        /// Edge component keys for bull-nose copes: arc angles, radius, centre, top, mid and bottom
        /// sizes, and bevel angles and depths for three bevels.
        /// </summary>
        public static string BullNoseComponentArcAngleStart { get { return "bullArcS"; } }
        public static string BullNoseComponentArcAngleEnd { get { return "bullArcE"; } }
        public static string BullNoseComponentArcRadius { get { return "bullRadius"; } }
        public static string BullNoseComponentCentreY { get { return "bullCentreY"; } }

        public static string BullNoseComponentTopWidth { get { return "bullTopWidth"; } }
        public static string BullNoseComponentTopHeight { get { return "bullTopHeight"; } }
        public static string BullNoseComponentMidHeight { get { return "bullMidHeight"; } }
        public static string BullNoseComponentBotWidth { get { return "bullBotWidth"; } }
        public static string BullNoseComponentBotHeight { get { return "bullBotHeight"; } }

        public static string BullNoseComponentBevelAngle1 { get { return "bullBevelAngle1"; } }
        public static string BullNoseComponentBevelAngle2 { get { return "bullBevelAngle2"; } }
        public static string BullNoseComponentBevelAngle3 { get { return "bullBevelAngle3"; } }
        public static string BullNoseComponentBevelDepth1 { get { return "bullBevelDepth1"; } }
        public static string BullNoseComponentBevelDepth2 { get { return "bullBevelDepth2"; } }
        public static string BullNoseComponentBevelDepth3 { get { return "bullBevelDepth3"; } }


        /// <summary>
        /// Keys for the inner-plate sizes of bull-nose copes; the string values are used exactly as
        /// written.
        /// </summary>
        public static string BullNoseComponentInnerPlateTopWidth { get { return "bullInnerPlayerTopWidth"; } }
        public static string BullNoseComponentInnerPlateTopHeight { get { return "bullInnerPlayerTopHeight"; } }
        public static string BullNoseComponentInnerPlateMidHeight { get { return "bullInnerPlayerMidHeight"; } }

        public static string BullNoseComponentInnerPlateBotWidth { get { return "bullInnerPlayerBotWidth"; } }
        public static string BullNoseComponentInnerPlateBotHeight { get { return "bullInnerPlayerBotHeight"; } }

        /// <summary>
        /// Builds the two edge pattern lists and eight full-span cut-through profile patterns used
        /// by the bevelled double chamfer builders.
        /// </summary>
        private void BuildBevelledDoubleChamferComponents()
        {
            mBevelledDoubleChamferdgePattern = new List<EdgePattern> { mEdgeLineSkewLeft,
                                                                    mEdgeLineVerticalDown,
                                                                    mEdgeLineSkewRight };

            // The main pattern is skew, vertical, skew, with the middle entry replaced by the
            // result of CloneAndSetOptional; the two skew entries remain the shared field objects.
            mBevelledDoubleChamferdgePattern[1] = mBevelledDoubleChamferdgePattern[1].CloneAndSetOptional();

            mBevelledDoubleChamferInternalFaceEdgePattern = new List<EdgePattern> { mEdgeLineSkewLeft,
                                                                    mEdgeLineVerticalDown,
                                                                    mEdgeLineSkewRight };

            // The internal-face variant reverses this: both skew ends are replaced with optional
            // versions, and the vertical middle stays the shared field object.
            mBevelledDoubleChamferInternalFaceEdgePattern[0] = mBevelledDoubleChamferInternalFaceEdgePattern[0].CloneAndSetOptional();
            mBevelledDoubleChamferInternalFaceEdgePattern[2] = mBevelledDoubleChamferInternalFaceEdgePattern[2].CloneAndSetOptional();

            // Each face gets one profile pattern from the main list and one from the internal-face
            // list, all full span and cut-through.
            mBevelledDoubleChamferTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
            mBevelledDoubleChamferBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
            mBevelledDoubleChamferWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
            mBevelledDoubleChamferWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);

            mBevelledDoubleChamferInternalPlateTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
            mBevelledDoubleChamferInternalPlateBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
            mBevelledDoubleChamferInternalPlateWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
            mBevelledDoubleChamferInternalPlateWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
        }

        /// <summary>
        /// Components must be built before the I-profile builder, which uses the fields they set.
        /// </summary>
        private void BuildBevelledDoubleChamferLibrary()
        {
            BuildBevelledDoubleChamferComponents();
            Build_BevelledDoubleChamfer_I();
        }


        #endregion

    }
}
